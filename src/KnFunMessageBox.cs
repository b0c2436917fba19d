/*
 * Modal message dialog with two buttons. One returns true from ShowDialog. The other returns false
 * and sets IsConPrint, which lets callers tell that button apart from simply closing the window,
 * which also gives false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Inner_Common
{
    /// <summary>
    /// KnFunMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class KnFunMessageBox : Window
    {
        bool isConPrint;
        string _title = "", _content = "";
        public KnFunMessageBox()
        {
            InitializeComponent();
        }
        public string TitleTip { get => _title; set => _title = value; }
        public string Content { get => _content; set => _content = value; }
        public bool IsConPrint { get => isConPrint; set => isConPrint = value; }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            IsConPrint = true;
            this.DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = TitleTip;
            contentTextblock.Text = Content;
        }
    }
}
