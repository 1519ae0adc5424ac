/*
 * Shows a window holding one progress bar whose range is 0 to 100, starting at 0.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient
{
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            InitializeComponent();

            pgbExcelDirect.Minimum = 0;
            pgbExcelDirect.Maximum = 100;
            pgbExcelDirect.Value = 0;
        }

        public void ProbgressUp(int ProgressValue)
        {
        }
    }
}
