/*
 * Modal dialog that picks the field and direction for sorting a report list, exchanged with the
 * caller as strings. The caller sets SortId and SortType before showing it, and Window_Loaded
 * checks the matching radio buttons. btnChangeOk_Click writes the checked buttons back and closes
 * with DialogResult true. There is no cancel button, so closing the window any other way leaves
 * both properties unchanged and ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient
{
    /// <summary>
    /// SortListWindow.xaml に対するインタラクション ロジック
    /// </summary>
    public partial class SortListWindow : Window
    {
        public string SortId    { get; set; }
        public string SortType   { get; set; }

        //Language
        private LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        public SortListWindow()
        {
            InitializeComponent();
            ReflectLanguage();
        }
        public void ReflectLanguage()
        {
            gbSortTarget.Header = La.GbSortTarget;
            rbtnSortReportName.Content = La.RbtnSortReportName;
            rbtnSortRegist.Content = La.RbtnSortRegist;
            rbtnSortUpdate.Content = La.RbtnSortUpdate;
            rbtnSortTopId.Content = La.RbtnSortTopId;
            gbSortType.Header = La.GbSortType;
            rbtnSortAsc.Content = La.RbtnSortAsc;
            rbtnSortDesc.Content = La.RbtnSortDesc;
            btnChangeOk.Content = La.ButtonDialogOk;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Comparisons are exact and case-sensitive, so "id", null or any unknown value selects
            // update. For example, a null SortId checks update, and OK then returns "update".
            if (this.SortId == "name")
            {
                rbtnSortReportName.IsChecked = true;
            }
            else if(this.SortId == "regist")
            {
                rbtnSortRegist.IsChecked = true;
            }
            else if (this.SortId == "ID")
            {
                rbtnSortTopId.IsChecked = true;
            }
            else
            {
                rbtnSortUpdate.IsChecked = true;
            }

            // Anything but "asc", including null, shows descending.
            if (this.SortType == "asc")
            {
                rbtnSortAsc.IsChecked = true;
            }
            else
            {
                rbtnSortDesc.IsChecked = true;
            }
        }
        /// <summary>
        /// Always writes both properties, so even an unset input leaves as one of the four field
        /// strings plus asc or desc.
        /// </summary>
        private void btnChangeOk_Click(object sender, RoutedEventArgs e)
        {
            if (rbtnSortReportName.IsChecked == true)
            {
                SortId = "name";
            }
            else if (rbtnSortRegist.IsChecked == true)
            {
                SortId = "regist";
            }
            else if (rbtnSortTopId.IsChecked == true)
            {
                SortId = "ID";
            }
            else
            {
                SortId = "update";
            }

            if (rbtnSortAsc.IsChecked == true)
            {
                SortType = "asc";
            }
            else
            {
                SortType = "desc";
            }

            this.DialogResult = true;
            this.Close();
        }
    }
}
