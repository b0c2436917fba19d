/*
 * Runs a callback on a thread-pool thread via BeginInvoke while a modal window shows a message and
 * counts CountDownCnt down once a second. The window closes when the callback ends or the count
 * reaches zero, whichever comes first. If the count wins, ShowDialog returns while the callback
 * may still be running.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;

namespace Inner_Common
{
    /// <summary>
    /// KnFunCountdownWindow.xaml 的交互逻辑
    /// </summary>
    public partial class KnFunCountdownWindow : Window
    {
        private Action _Callback;
        private string errMsg;
        private Exception _error;
        /// <summary>
        /// Created in Window_Loaded; OnCompleted stops it through the dispatcher.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer cntTimer = null;
        public KnFunCountdownWindow(Action callback)
        {
            InitializeComponent();
            _Callback = callback;
        }
        /// <summary>
        /// Runs on the worker thread, so closing is marshalled to the UI thread with
        /// Dispatcher.Invoke.
        /// </summary>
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
                cntTimer.Stop();
                Close();
            });
        }

        /// <summary>
        /// Centres the dialog on the main window, whose screen position comes from PointToScreen;
        /// blocks until closed and rethrows what the callback threw if it finished by then.
        /// </summary>
        public static void ShowDialog(Action callback, string errMsg, int cnt)
        {
            KnFunCountdownWindow wbox = new KnFunCountdownWindow(callback);
            var mWindow = Application.Current.MainWindow;
            wbox.Owner = mWindow;
            wbox.CountDownCnt = cnt;
            wbox.ErrMsg = errMsg;
            var P = mWindow.PointToScreen(new Point());
            wbox.Left = P.X + (mWindow.ActualWidth - wbox.Width) / 2;
            wbox.Top = P.Y + (mWindow.ActualHeight - wbox.Height) / 2;
            wbox.ShowDialog();
            // An exception is only rethrown if the callback had already failed when the window
            // closed. One thrown after the countdown closed it is stored but never seen.
            if (wbox._error != null)
                ExceptionDispatchInfo.Capture(wbox._error).Throw();
        }

        public string ErrMsg { get => errMsg; set => errMsg = value; }
        public static readonly DependencyProperty CountDownCntProperty =
            DependencyProperty.Register("CountDownCnt", typeof(int), typeof(KnFunCountdownWindow), new PropertyMetadata(0));

        public int CountDownCnt
        {
            get { return (int)GetValue(CountDownCntProperty); }
            set { SetValue(CountDownCntProperty, value); }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            errMsgTextblock.Text = ErrMsg;
            cntTimer = new System.Windows.Threading.DispatcherTimer();
            cntTimer.Interval = TimeSpan.FromSeconds(1);
            cntTimer.Tick += CntTimer_Tick;
            cntTimer.Start();
            // Started from Loaded, after the timer, so the callback begins only once the window is
            // shown.
            _Callback.BeginInvoke(OnCompleted, null);
        }

        private void CntTimer_Tick(object sender, EventArgs e)
        {
            // E.g. a count of 3 reaches 0 on the third tick and the window closes about three
            // seconds in; a count of 0 or less closes it on the first tick.
            CountDownCnt--;
            if (CountDownCnt <= 0)
            {
                cntTimer.Stop();
                Close();
            }
        }
    }
}
