/*
 * Shows a modal Yes/No question about copying to Excel and returns true for Yes and false for No.
 * The Closing handler cancels every close that does not come from one of the two buttons, so the
 * only way out of the window is to answer. Show then reads the Tag the clicked button copied onto
 * the window. Check forwards to Show.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient.Common
{
    /// <summary>
    /// MessageBoxCopyExcel.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageBoxCopyExcel : Window
    {
        public static readonly string DefaultTitle = "ConMas Designer";
        public Button DefaultButton { get; set; }

        /// <summary>
        /// Set only in button_Click just before Close, so it lets that one close through the
        /// Closing handler.
        /// </summary>
        bool btnClick = false;
        LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// コンストラクタ ※ユーザーからのnewは禁止
        /// </summary>
        private MessageBoxCopyExcel()
        {
            InitializeComponent();

            this.Title =  La.MainMessageEdit71;
            textBlockText.Text = La.MainMessageEdit70;
            btnYes.Content = La.MsgYes;
            btnNo.Content = La.MsgNo;
        }

        /// <summary>
        /// ウインドウを生成して表示する (friend?)
        /// </summary>
        /// <returns></returns>
        public static bool Show()
        {
            MessageBoxCopyExcel win = new MessageBoxCopyExcel();

            System.Windows.Media.Imaging.BitmapImage src = null;
            src = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("../Images/icon_question.png", System.UriKind.Relative));
            if (src != null)
            {
                win.image.Source = src;
            }

            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            win.ShowDialog();

            bool ret = true;
            // A button click is the only path that closes the window, so Tag holds "0" or "1"
            // here, and any value other than "0" gives true.
            if (win.Tag.ToString() == "0")
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        public static bool Check()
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

            this.Tag = btn.Tag;
            // This must happen before Close. Otherwise the Closing handler would cancel this close
            // as well.
            btnClick = true;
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

        /// <summary>
        /// ウインドウの閉じるボタンを無効にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowMessageBoxCopyExcel_Closing(object sender, CancelEventArgs e)
        {
            // Alt+F4, the title-bar close button and any other close all arrive here with the flag
            // still false, and are refused.
            if (btnClick == false)
            {
                // 閉じるボタンの無効化（Altキーによる終了、閉じるボタンなどでウィンドウが閉じわせない）
                e.Cancel = true;
            }
        }

    }
}
