/*
 * Collects a new name for a group of input fields, with a sort order and an optional starting
 * number for sequence numbering. The caller sets ChangeClusterName before showing the window, and
 * Window_Loaded copies it into the text box and selects index sort. The OK handler checks the name
 * and the start number, stores ChangeClusterName, StartNumber and SortMode, and closes with a true
 * result. Cancel closes with a false result. All visible text comes from the language file, so
 * buttonAdd_Click compares the combo box text against the same localized strings.
 */
using System.Globalization;
using System.Windows;
using ConMasClient.Common;

namespace ConMasClient
{
    /// <summary>
    /// ChangeClusterNameWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ChangeClusterNameWindow : Window
    {
        /// <summary>
        /// Localized strings for every label, button and error message; the placeholder combo box
        /// is also compared against them.
        /// </summary>
        LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        public ChangeClusterNameWindow()
        {
            InitializeComponent();

            // ラベルの内容を上書き
            ReflectLanguage();
        }

        public void ReflectLanguage()
        {
            //ラベル名を言語ファイルの内容に差し替え

            lblChangeClusterName.Content = La.LblChangeClusterName;
            lblClusterName.Content = La.LblNameChangeClusterName;
            lblSortMode.Content = La.LblSortMode;

            CheckSortIndex.Content = La.CheckSortIndex;
            CheckSortLocation.Content = La.CheckSortLocation;

            itemCountUp.Content = La.ItemCountUp;
            itemIndex.Content = La.ItemIndex;

            lblStartNumber.Content = La.LblStartNumber;

            btnChangeOk.Content = La.ButtonDialogOk;
            btnChangeCancel.Content = La.ButtonDialogCancel;

            // Only the English start-number label gets the wider 280 column so it fits; every
            // other language keeps the 155 width that the markup also sets.
            if (La.LblStartNumber == "Starting value of sequence number")
            {
                colStartNumber.Width = new GridLength(280);
            }
            else
            {
                colStartNumber.Width = new GridLength(155);
            }
        }

        public string ChangeClusterName { get; set; }
        public int SortMode { get; set; }

        public double StartNumber { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtClusterName.Text = ChangeClusterName;
            CheckSortIndex.IsChecked = true;

            txtClusterName.Focus();
        }



        private void btnChangeOk_Click(object sender, RoutedEventArgs e)
        {
            if (txtClusterName.Text == "")
            {
                Common.MessageBox.Error(La.ChangeNameMessage1);
                return;
            }

            ChangeClusterName = txtClusterName.Text;


            try
            {
                var startNumberString = txtStartNumber.Text;

                // -1 marks that no starting number applies: either the field is blank or the name
                // has no {n} placeholder.
                if (string.IsNullOrEmpty(startNumberString))
                {
                    StartNumber = -1;
                }
                else if (!ChangeClusterName.Contains("{n}"))
                {
                    StartNumber = -1;
                }
                else if (!double.TryParse(startNumberString, NumberStyles.Any, null, out var outStart))
                {

                    Common.MessageBox.Error(La.ChangeNameMessage4);
                    return;

                }
                else
                {

                    // TryParse accepts any number style in the current culture, so a decimal point
                    // is rejected here to keep whole numbers; for example "2.5" stops with message
                    // 5.
                    if (startNumberString.Contains("."))
                    {
                        Common.MessageBox.Error(La.ChangeNameMessage5);
                        return;
                    }

                    // The default style used here is stricter than NumberStyles.Any, so input such
                    // as "(5)" passes TryParse but throws here and ends in the catch with message
                    // 7.
                    StartNumber = double.Parse(startNumberString);

                    if (StartNumber < 0)
                    {
                        Common.MessageBox.Error(La.ChangeNameMessage6);
                        return;
                    }

                    // This counts characters, not the value: "12345678901234567" (17 characters)
                    // is rejected.
                    if (startNumberString.Length > 16)
                    {
                        Common.MessageBox.Error(La.ChangeNameMessage7);
                        return;
                    }
                }
            }
            catch
            {
                Common.MessageBox.Error(La.ChangeNameMessage7);
                return;
            }

            DialogResult = true;
            // SortMode 1 means location order and 0 means index order.
            if (CheckSortLocation.IsChecked == true)
            {
                SortMode = 1;
            }
            else
            {
                SortMode = 0;
            }

            Close();
        }

        private void btnChangeCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // ComboBox.Text is the selected item's content, which ReflectLanguage set from La, so
            // these comparisons match: the ItemCountUp choice appends {n} and the ItemIndex choice
            // appends {i}.
            if (cmbClusterType.Text == La.ItemCountUp)
            {
                txtClusterName.Text = txtClusterName.Text + "{n}";
            }
            else if (cmbClusterType.Text == La.ItemIndex)
            {
                txtClusterName.Text = txtClusterName.Text + "{i}";
            }
        }
    }
}
