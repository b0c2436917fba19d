using System;
using System.Runtime.ExceptionServices;
using System.Windows;

namespace Inner_Common
{
    /// <summary>
    /// KnFunWaitingBox.xaml 的交互逻辑
    /// </summary>
    public partial class KnFunWaitingBox : Window
    {
        private Action _Callback;
        private Exception _error;
        /// <summary>
        /// Reads and writes the label directly, so it must only be used after InitializeComponent,
        /// on the UI thread.
        /// </summary>
        public string MsgContent { get => lblMsg.Content.ToString(); set => lblMsg.Content = value; }

        /// <summary>
        /// Busy dialog that runs the callback on a thread-pool thread and closes itself when it
        /// completes.
        /// </summary>
        public KnFunWaitingBox(Action callback)
        {
            InitializeComponent();
            _Callback = callback;
            this.Loaded += WaitingBox_Loaded;
        }

        private void WaitingBox_Loaded(object sender, RoutedEventArgs e)
        {
            _Callback.BeginInvoke(OnCompleted, null);
        }

        private void OnCompleted(IAsyncResult ar)
        {
            // EndInvoke ends the call and rethrows what the callback threw; ShowDialog hands it on.
            try
            {
                _Callback.EndInvoke(ar);
            }
            catch (Exception ex)
            {
                _error = ex;
            }
            this.Dispatcher.Invoke(() =>
            {
                Close();
            });
        }

        /// <summary>
        /// Blocks the caller until the callback completes and rethrows what it threw; the dialog is
        /// centred over the main window.
        /// </summary>
        public static void ShowDialog(Action callback, string mes)
        {

            KnFunWaitingBox wbox = new KnFunWaitingBox(callback);
            var mWindow = Application.Current.MainWindow;
            wbox.Owner = mWindow;
            wbox.MsgContent = mes;
            var P = mWindow.PointToScreen(new Point());
            wbox.Left = P.X + (mWindow.ActualWidth - wbox.Width) / 2;
            wbox.Top = P.Y + (mWindow.ActualHeight - wbox.Height) / 2;
            wbox.ShowDialog();
            if (wbox._error != null)
                ExceptionDispatchInfo.Capture(wbox._error).Throw();
        }
    }
}
