/*
 * Shows an about dialog. On load it fills in the version label and, for one extension, swaps the
 * title and hides a credit label. Clicking the licence text opens a modal text window with a
 * licence file found near the executable.
 */
using ConMasClient.Common;
using LibConMas;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace ConMasClient
{
    /// <summary>
    /// AboutWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutWindow : Window
    {
        /// <summary>
        /// バージョン情報ダイアログのインスタンスを初期化します。
        /// </summary>
        public AboutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OKボタンがクリックされた時の処理です。ダイアログを閉じます。
        /// </summary>
        /// <param name="sender">フォームフィールド。</param>
        /// <param name="e">:buttonOk_Click EventArgs</param>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// ウィンドウがロードされた直後の処理です。
        /// </summary>
        /// <param name="sender">ウィンドウインスタンスへの参照。</param>
        /// <param name="e">:Window_Loaded EventArgs</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            labelVersion.Content = "Version " + Global.Instance.VersionString;
            // When Extensions.Has returns true for the checked name, the title is replaced and the
            // credit label is collapsed so it takes no space in the grid.
            if (Extensions.Has("i-Reporter"))
			{
                labelTitle.Content = "ConMas Designer";
                labelPoweredByVelrelia.Visibility = Visibility.Collapsed;
			}
        }

        private void textBlockLicenses_MouseDown(object sender, MouseButtonEventArgs e)
        {
            string licenses = "";
            string[] paths = new string[] { @"..\doc\license.txt", @"..\..\..\..\license.txt", @"..\license.txt", @"..\..\license.txt" };
            // The paths are relative to the folder of the running executable, taken from the first
            // command line argument.
            string exedir = System.IO.Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
            foreach (string path in paths)
			{
                string filepath = System.IO.Path.Combine(exedir, path);
                // The loop does not stop at a match, so when several files exist the last one in
                // the array wins; if none exists, the window shows empty text.
                if (System.IO.File.Exists(filepath))
				{
                    licenses = System.IO.File.ReadAllText(filepath);
				}
            }
            // Owner and CenterOwner place the licence window over this dialog, and ShowDialog
            // blocks until it closes.
            new TextWindow() { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Text = licenses , Header="ライセンスについて" }.ShowDialog();
        }
    }
}
