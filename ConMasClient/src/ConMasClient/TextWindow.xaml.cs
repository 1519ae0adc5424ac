/*
 * Shows a text under a title in a wrapping, scrollable box and closes on OK; callers set Header
 * and Text after construction and can read Text back.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient
{
    /// <summary>
    /// TextWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class TextWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TextWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ヘッダーを設定する
        /// </summary>
        public string Header
        {
            set
            {
                // Header is write-only and sets both the title bar and the label above the text.
                this.Title = value;
                this.labelTitle.Content = value;
            }
        }

        /// <summary>
        /// テキストを設定または取得する
        /// </summary>
        public string Text
        {
            get
            {
                // Returns the box's current content, including anything the user typed.
                return this.textBox.Text;
            }
            set
            {
                this.textBox.Text = value;
            }
        }

        /// <summary>
        ///  閉じるボタンが押された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult.
            this.Close();
        }

        /// <summary>
        /// Windowロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
