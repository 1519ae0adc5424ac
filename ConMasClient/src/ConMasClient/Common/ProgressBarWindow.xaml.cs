/*
 * Shows a progress bar the user cannot close. Closing is cancelled until the value reaches 101,
 * one past the 0 to 100 progress range. WindowsClose raises the value to 101 and then sets
 * DialogResult, which ends the dialog, so the window must have been opened with ShowDialog.
 */
using System.Windows;

namespace ConMasClient.Common
{

    /// <summary>
    /// ProgressBarWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressBarWindow : Window
    {
        private int Mode;

        LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// 初期処理
        /// </summary>
        public ProgressBarWindow(int mode)
        {
            this.InitializeComponent();

            Mode = mode;
            if (mode == 1)
            {
                lblProgressBar.Text = La.LblProgress3;
            }
            else
            {
                lblProgressBar.Text = La.LblProgress1;
            }

            pgbExcelDirect.Minimum = 0;
            // Setting the maximum to 101 keeps a full 100 below the close threshold.
            pgbExcelDirect.Maximum = 101;
            pgbExcelDirect.Value = 0;
        }

        /// <summary>
        /// ウインドウを閉じる
        /// </summary>
        public void WindowsClose()
        {
            // The value has to reach 101 before DialogResult is set, or the Closing handler would
            // cancel the close.
            pgbExcelDirect.Value = 101;
            this.DialogResult = true;
        }

        /// <summary>
        /// プログレスバーの状態更新
        /// </summary>
        /// <param name="iChange"></param>
        public void ProgressBarChange(int iChange)
        {
            // ProgressBar limits Value to the 0 to 101 range, so passing 150 stores 101, which
            // also allows the window to close.
            pgbExcelDirect.Value = iChange;

            // In mode 1, the label switches only when the value is exactly 100.
            if (pgbExcelDirect.Value == 100 && Mode ==1)
            {
                lblProgressBar.Text = La.LblProgress2;
            }
        }


        /// <summary>
        /// ウインドウの閉じるボタンを無効にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressBar_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (pgbExcelDirect.Value < 101)
            {
                // 閉じるボタンの無効化（Altキーによる終了、閉じるボタンなどでウィンドウが閉じわせない）
                e.Cancel = true;
            }
        }

    }

}
