/*
 * Asks in a modal Yes/No dialog which of two conversion options to apply and returns the choice as
 * an int: 0 for No or a window closed without a button, 1 for the first radio button and 2 for the
 * second. Show creates the window, preselects the first option and reads the clicked button's Tag
 * after ShowDialog returns. Check forwards to Show.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient.Common
{
    /// <summary>
    /// MessageBoxCheckMixed.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageBoxCheckMixed : Window
    {
        public static readonly string DefaultTitle = "ConMas Designer";
        public Button DefaultButton { get; set; }

        LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// コンストラクタ ※ユーザーからのnewは禁止
        /// </summary>
        private MessageBoxCheckMixed()
        {
            InitializeComponent();

            this.Title =  La.MainMessageEdit58;
            textBlockText.Text = La.MainMessageEdit59;
            this.rbtnTextToDraw.Content = La.MainMessageEdit60;
            this.rbtnDrawToText.Content = La.MainMessageEdit61;
            btnYes.Content = La.MsgYes;
            btnNo.Content = La.MsgNo;
        }

        /// <summary>
        /// ウインドウを生成して表示する (friend?)
        /// </summary>
        /// <returns></returns>
        public static int Show()
        {
            MessageBoxCheckMixed win = new MessageBoxCheckMixed();

            System.Windows.Media.Imaging.BitmapImage src = null;
            src = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("../Images/icon_warning.png", System.UriKind.Relative));
            if (src != null)
            {
                win.image.Source = src;
            }
            // Both radio buttons share a parent, so they form one group, and preselecting the
            // first means a Yes answer always has one option chosen.
            win.rbtnTextToDraw.IsChecked = true;

            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            win.ShowDialog();

            int ret = 0;

            // Closing from the title bar leaves Tag null, which counts the same as No.
            if (win.Tag == null || win.Tag.ToString() == "0")
            {
                ret = 0;
            }
            else
            {
                // Anything other than an explicit check on the first option gives 2.
                if (win.rbtnTextToDraw.IsChecked == true)
                {
                    ret = 1;
                }
                else
                {
                    ret = 2;
                }
            }
            return ret;
        }

        public static int Check()
        {
            return Show();
        }

        /// <summary>
        /// Yes/No
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // The Tag is the string "1" for Yes or "0" for No, taken from the XAML.
            this.Tag = btn.Tag;
            Close();
        }

        /// <summary>
        /// ウインドウが最前面に来たときデフォルトボタンにフォーカスを設定する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Activated(object sender, System.EventArgs e)
        {
            if (DefaultButton != null)
            {
                DefaultButton.Focus();
            }
        }

    }
}
