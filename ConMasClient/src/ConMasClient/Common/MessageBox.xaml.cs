/*
 * Shows a modal dialog with an icon, a message and one to three localized buttons, then reports
 * which button was pressed. Every entry point builds a fresh window through the private
 * constructor and fills the captions from a MessageBoxButtons set. Each visible button is tagged
 * with its caption index, and the call then blocks in ShowDialog. A click copies the button's tag
 * into the window's Tag and closes the window. After ShowDialog returns, that Tag becomes the
 * Result of the same MessageBoxButtons object that was passed in, and Window_Activated moves focus
 * to DefaultButton whenever the dialog becomes active.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using LibConMas;

namespace ConMasClient.Common
{
    /// <summary>
    /// MessageBox.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageBox : Window
    {
        //--------------------------------------------------
        // 定数/定義
        //--------------------------------------------------

        public static readonly string DefaultTitle = "Designer";
        /// <summary>
        /// Result values by position: 0 is the first caption (OK or Yes) and 1 is the second
        /// (Cancel in the OK/Cancel set, No in the Yes/No sets).
        /// </summary>
        private const int ButtonOkValue = 0;
        private const int ButtonCancelValue = 1;

        /// <summary>
        /// 質問アイコンパス
        /// </summary>
        private const string IconQuestionPath = "../Images/icon_question.png";

        /// <summary>
        /// ダイアログ表示時に選択されているボタン
        /// </summary>
        public Button DefaultButton { get; set; }


        //--------------------------------------------------
        // メソッド
        //--------------------------------------------------
        #region コンストラクタ
        private MessageBox()
        {
            // The constructor is private, so every dialog is created by one of the static helpers
            // below.
            InitializeComponent();
        }
        #endregion

        #region ダイアログの表示

        #region 汎用

        /// <summary>
        /// Only the number of captions in buttons decides the layout. defaultButton picks the
        /// focused button and is also the result reported when the dialog is closed without a
        /// click, for example from the title bar. The passed object gets its Result set and is
        /// returned, so the caller reads the answer from it.
        /// </summary>
        public static MessageBoxButtons Show(string title, string text, MessageBoxIcon icon, MessageBoxButtons buttons, int defaultButton)
        {
            var window = new MessageBox();
            window.Focus();

            // Buttons fill the right-hand slots: one caption uses the middle button, two use the
            // last two, and three use all of them. Hidden buttons still take up layout space, so a
            // single button keeps an empty slot to its right.
            var buttonLength = buttons.Captions.Length;
            if (buttonLength == 1)
            {
                // OKのみ
                window.button1.Visibility = Visibility.Hidden;
                window.button2.Visibility = Visibility.Visible;
                window.button3.Visibility = Visibility.Hidden;
                window.button2.Tag = ButtonOkValue;
                window.button2.Content = buttons.Captions[0];
                // With one button, defaultButton does not change focus; the OK button always gets
                // it.
                window.DefaultButton = window.button2;
            }
            else if (buttonLength == 2)
            {
                // Yes/NO/OK/Cancel
                window.button1.Visibility = Visibility.Hidden;
                window.button2.Visibility = Visibility.Visible;
                window.button3.Visibility = Visibility.Visible;
                window.button2.Tag = 0;
                window.button3.Tag = 1;
                window.button2.Content = buttons.Captions[0];
                window.button3.Content = buttons.Captions[1];
                // Any value other than 0 focuses the second visible button; for example, 1 and 5
                // both select button3.
                if (defaultButton == 0)
                {
                    window.DefaultButton = window.button2;
                }
                else
                {
                    window.DefaultButton = window.button3;
                }
            }
            else if (buttonLength == 3)
            {
                // 全てはい、はい、キャンセルなど
                window.button1.Visibility = Visibility.Visible;
                window.button2.Visibility = Visibility.Visible;
                window.button3.Visibility = Visibility.Visible;
                window.button1.Tag = 0;
                window.button2.Tag = 1;
                window.button3.Tag = 2;
                window.button1.Content = buttons.Captions[0];
                window.button2.Content = buttons.Captions[1];
                window.button3.Content = buttons.Captions[2];
                // 0 and 1 pick the first and second buttons; every other value, such as 2 or -1,
                // picks the third.
                if (defaultButton == 0)
                {
                    window.DefaultButton = window.button1;
                }
                else if (defaultButton == 1)
                {
                    window.DefaultButton = window.button2;
                }
                else
                {
                    window.DefaultButton = window.button3;
                }
            }
            else
            {
                new ArgumentException("Button Count");
            }
            // Preset to defaultButton so that closing the window without pressing a button reports
            // that value. For YesNoCancel with 2, this reads as Cancel.
            window.Tag = defaultButton;

            BitmapImage icon_type = null;
            // Any icon value not listed here leaves the image empty.
            switch (icon)
            {
                case MessageBoxIcon.Warning:
                    icon_type = new BitmapImage(new Uri("../Images/icon_warning.png", UriKind.Relative));
                    break;
                case MessageBoxIcon.Error:
                    icon_type = new BitmapImage(new Uri("../Images/icon_error.png", UriKind.Relative));
                    break;
                case MessageBoxIcon.Info:
                    icon_type = new BitmapImage(new Uri("../Images/icon_info.png", UriKind.Relative));
                    break;
                case MessageBoxIcon.Question:
                    icon_type = new BitmapImage(new Uri(IconQuestionPath, UriKind.Relative));
                    break;
            }
            if (icon_type != null)
            {
                window.image.Source = icon_type;
            }

            window.Title = title;
            window.textBlockText.Text = text;

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Blocks until button_Click or the title bar closes the window.
            window.ShowDialog();

            window.Focus();
            // Tag holds a boxed int here, either the pressed button's tag or the preset
            // defaultButton, so the cast yields a caption index.
            buttons.Result = (int)window.Tag;
            return buttons;
        }

        #endregion 汎用

        #region 1,2,3ボタン

        /// <summary>
        /// The single-button helpers pass ButtonOkValue, so the result is 0 whether OK is clicked
        /// or the dialog is closed.
        /// </summary>
        public static MessageBoxButtons Info(string text)
        {
            return Show(DefaultTitle, text, MessageBoxIcon.Info, MessageBoxButtons.ButtonsOk, ButtonOkValue);
        }

        public static MessageBoxButtons Error(string text)
        {
            return Show(DefaultTitle, text, MessageBoxIcon.Error, MessageBoxButtons.ButtonsOk, ButtonOkValue);
        }

        /// <summary>
        /// The text shown is the one built by Except.MakeMessage from text and the exception.
        /// </summary>
        public static MessageBoxButtons Error(string text, Exception exception)
        {
            return Show(DefaultTitle, Except.MakeMessage(text, exception), MessageBoxIcon.Error, MessageBoxButtons.ButtonsOk, ButtonOkValue);
        }

        public static MessageBoxButtons Warning(string text)
        {
            return Show(DefaultTitle, text, MessageBoxIcon.Warning, MessageBoxButtons.ButtonsOk, ButtonOkValue);
        }

        /// <summary>
        /// Builds the OK/Cancel dialog directly instead of calling Show. It always uses the
        /// question icon and focuses OK. It presets the window Tag to ButtonCancelValue, so closing
        /// from the title bar reports Cancel.
        /// </summary>
        public static MessageBoxButtons OkCancel(string text)
        {
            var window = new MessageBox();
            window.Focus();
            window.Title = DefaultTitle;
            window.textBlockText.Text = text;
            MessageBoxButtons mb = MessageBoxButtons.ButtonsOkCancel;
            window.button1.Visibility = Visibility.Hidden;
            window.button2.Visibility = Visibility.Visible;
            window.button3.Visibility = Visibility.Visible;
            window.button2.Tag = ButtonOkValue;
            window.button3.Tag = ButtonCancelValue;
            window.button2.Content = mb.Captions[0];
            window.button3.Content = mb.Captions[1];
            window.DefaultButton = window.button2;
            window.Tag = ButtonCancelValue;
            window.image.Source = new BitmapImage(new Uri(IconQuestionPath, UriKind.Relative));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
            mb.Result = (int)window.Tag;
            return mb;
        }

        #endregion 1,2,3ボタン

        #region YesNo系

        /// <summary>
        /// Both the focused button and the close-without-click result are No (1).
        /// </summary>
        public static MessageBoxButtons YesNo(string text)
        {
            return Show(DefaultTitle, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNo, ButtonCancelValue);
        }

        /// <summary>
        /// Same as YesNo, except that the focus and the close-without-click result are Yes (0).
        /// </summary>
        public static MessageBoxButtons YesNo_y(string text)
        {
            return Show(DefaultTitle, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNo, ButtonOkValue);
        }

        public static MessageBoxButtons YesNoCancel(string text)
        {
            // 2 is the Cancel index, so Cancel is focused and closing the window reports Cancel.
            return Show(DefaultTitle, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNoCancel, 2);
        }

        public static MessageBoxButtons YesNoAllYes(string text)
        {
            // 1 focuses No, and closing without a click reports No.
            return Show(DefaultTitle, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNoAllYes, ButtonCancelValue);
        }

        #endregion YesNo系
        #endregion ダイアログの表示

        #region デフォルトボタン指定バージョン
        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons Info(string title, string text, int defaultButton)
        {
            // With a single OK button, defaultButton only sets the value reported when the window
            // is closed without a click; pressing OK still gives 0. For example, 1 makes Ok false
            // on close.
            return Show(title, text, MessageBoxIcon.Info, MessageBoxButtons.ButtonsOk, defaultButton);
        }

        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons Error(string title, string text, int defaultButton)
        {
            return Show(title, text, MessageBoxIcon.Error, MessageBoxButtons.ButtonsOk, defaultButton);
        }

        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons Warning(string title, string text, int defaultButton)
        {
            return Show(title, text, MessageBoxIcon.Warning, MessageBoxButtons.ButtonsOk, defaultButton);
        }

        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons OkCancel(string title, string text, int defaultButton)
        {
            // Unlike the one-argument OkCancel, this goes through Show, so defaultButton decides
            // the close-without-click result instead of it always being Cancel.
            return Show(title, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsOkCancel, defaultButton);
        }

        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons YesNo(string title, string text, int defaultButton)
        {
            return Show(title, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNo, defaultButton);
        }

        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons YesNoCancel(string title, string text, int defaultButton)
        {
            return Show(title, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNoCancel, defaultButton);
        }

        /// <summary>
        /// 指定デフォルトボタン表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="defaultButton">デフォルト選択されるボタン番号</param>
        /// <returns></returns>
        public static MessageBoxButtons YesNoAllYes(string title, string text, int defaultButton)
        {
            return Show(title, text, MessageBoxIcon.Question, MessageBoxButtons.ButtonsYesNoAllYes, defaultButton);
        }
        #endregion


        #region メソッド

        #region ボタンが押された
        /// <summary>
        /// ボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Every visible button carries an int caption index in its Tag, set by Show or
            // OkCancel before the dialog opens.
            var button = sender as Button;
            // The index travels back through the window's Tag, where the caller reads it after
            // ShowDialog returns.
            this.Tag = button.Tag;
            Close();
        }
        #endregion

        #region ダイアログが表示された
        /// <summary>
        /// ダイアログが開かれた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so focus returns to the default button each time the
            // dialog is reactivated after switching windows.
            if (DefaultButton != null)
            {
                DefaultButton.Focus();
            }
        }
        #endregion

        #endregion
    }
}
