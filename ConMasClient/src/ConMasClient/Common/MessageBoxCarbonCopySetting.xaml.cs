/*
 * Shows a modal copy-settings confirmation with three checkboxes and turns the answer into a
 * string. Show creates the window through the private constructor. The constructor picks the
 * message by mode, checks every box and shows the group-ID box only for two cluster types. After
 * the dialog closes, the Tag copied from the clicked button decides the result. Check is a second
 * entry point that forwards to Show.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient.Common
{
    /// <summary>
    /// MessageBoxCarbonCopySetting.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageBoxCarbonCopySetting : Window
    {
        public static readonly string DefaultTitle = "ConMas Designer";
        /// <summary>
        /// When set, this button gets focus on each activation. Show opens the dialog without
        /// assigning it.
        /// </summary>
        public Button DefaultButton { get; set; }

        LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// コンストラクタ ※ユーザーからのnewは禁止
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="type"></param>
        private MessageBoxCarbonCopySetting(int mode,LibConMas.ImageDb.ClusterType type)
        {
            InitializeComponent();

            // Mode 1 selects one message, and any other value, including 0 or negatives, selects
            // the other.
            if (mode == 1)
            {
                textBlockText.Text = La.ReportCopyMessage6;
            }
            else
            {
                textBlockText.Text = La.MainMessageEdit75;
            }
            this.Title =  La.MainMessageEdit74;
            cboxFontSetting.Content = La.MainMessageEdit76;
            cboxAllowNumSetting.Content = La.MainMessageEdit77;
            cboxGroupIdSetting.Content = La.MainMessageEdit114;
            btnYes.Content = La.MsgOk;
            btnNo.Content = La.MsgCancel;

            //常にチェックしておく
            cboxFontSetting.IsChecked = true;
            cboxAllowNumSetting.IsChecked = true;
            //グループIDは初期：表示しない
            cboxGroupIdSetting.IsChecked = true;
            // The group-ID box stays checked even while collapsed, so for other cluster types the
            // third result field is always "true".
            cboxGroupIdSetting.Visibility = System.Windows.Visibility.Collapsed;
            //編隊リーダか編隊メンバなら、グループID考慮が必要
            if (type == LibConMas.ImageDb.ClusterType.Check ||
                type == LibConMas.ImageDb.ClusterType.MultipleChoiceNumber)
            {
                cboxGroupIdSetting.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// ウインドウを生成して表示する (friend?)
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string Show(int mode,LibConMas.ImageDb.ClusterType type)
        {
            MessageBoxCarbonCopySetting win = new MessageBoxCarbonCopySetting(mode,type);

            System.Windows.Media.Imaging.BitmapImage src = null;
            src = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("../Images/icon_warning.png", System.UriKind.Relative));
            if (src != null)
            {
                win.image.Source = src;
            }

            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            // Blocks until button_Click closes the window. Closing from the title bar leaves Tag
            // null.
            win.ShowDialog();

            // Returns "0" for Cancel or a window closed without a button, and otherwise three
            // comma-separated flags in the order font, number, group ID, for example
            // "true,false,true".
            string ret = "0";
            if (win.Tag == null)
            {
                 ret = "0";
            }
            else if(win.Tag.ToString() == "0")
            {
                ret = "0";
            }
            else
            {
                // IsChecked is a nullable bool, so only an explicit true counts and null reads as
                // "false".
                if (win.cboxFontSetting.IsChecked == true)
                {
                    ret = "true";
                }
                else
                {
                    ret = "false";
                }
                ret += ",";
                if (win.cboxAllowNumSetting.IsChecked == true)
                {
                    ret += "true";
                }
                else
                {
                    ret += "false";
                }
                ret += ",";
                if (win.cboxGroupIdSetting.IsChecked == true)
                {
                    ret += "true";
                }
                else
                {
                    ret += "false";
                }
            }

            return ret;
        }

        public static string Check(int mode, LibConMas.ImageDb.ClusterType type)
        {
            return Show(mode, type);
        }

        /// <summary>
        /// Yes/No
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // The Tag set in XAML is the string "1" for OK or "0" for Cancel, and Show reads it
            // once the modal loop ends.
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
            // Focus can only move here if a DefaultButton has been assigned.
            if (DefaultButton != null)
            {
                DefaultButton.Focus();
            }
        }

    }
}
