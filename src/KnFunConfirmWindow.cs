/*
 * Modal confirmation dialog. The caller sets TitleTip, TextInfo and ButtonName before showing it.
 * Window_Loaded copies them into the title, text block and button, and the button returns true
 * from ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;

namespace Inner_Common
{
    /// <summary>
    /// KnFunConfirmWindow.xaml 的交互逻辑
    /// </summary>
    public partial class KnFunConfirmWindow : Window
    {
        public KnFunConfirmWindow()
        {
            InitializeComponent();
        }

        public string TitleTip { get; set; }
        public string TextInfo { get; set; }
        public string ButtonName { get; set; }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Values are copied once on load, so changes made afterwards are not shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = TitleTip;
            textInfoTextblock.Text = TextInfo;
            confirmButton.Content = ButtonName;
        }
    }
}
