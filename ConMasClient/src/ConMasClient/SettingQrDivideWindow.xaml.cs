/*
 * Lets the user choose how a scanned code is split into fields and which text encoding it uses.
 * The caller passes a mode to the constructor, which picks the title, then sets delimiterType and
 * encodeType before showing the window. Window_Loaded turns those numbers into checked controls,
 * and the OK handler turns the controls back into numbers and closes with DialogResult true.
 * Delimiters are coded 0 comma, 1 tab, 2 bytes and 3 GS1, and encodings are 0 shift_jis and 1
 * utf-8. Cancel leaves both properties as the caller set them.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient
{
    /// <summary>
    /// SettingQrDivideWindow.xaml に対するインタラクション ロジック
    /// </summary>
    public partial class SettingQrDivideWindow : Window
    {
        public int delimiterType { get; set; }
        public int encodeType { get; set; }

        private LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// Set once in the constructor. Only mode 0 offers GS1, while modes 1 and 2 choose their
        /// own titles.
        /// </summary>
        private int DivideMode;

        public SettingQrDivideWindow(int mode)
        {
            InitializeComponent();
            DivideMode = mode;
            ReflectLanguage();            
        }

        public void ReflectLanguage()
        {
            btnSaveSelectMaster.Content = La.ButtonDialogOk;
            btnCancelSelectMaster.Content = La.ButtonDialogCancel;

            if (DivideMode == 1)
            {
                lblTitle.Content = La.DcDivideSettingTitle;
            } else if (DivideMode == 2)
            {
                lblTitle.Content = La.DpmDivideSetting4;
            }
            else
            {
                lblTitle.Content = La.QrDivideSetting5;
            }
            
            
            rbtnComma.Content = La.QrDivideSetting6;
            rbtnTab.Content = La.QrDivideSetting7;
            rbtnBytes.Content = La.QrDivideSetting8;
            rbtnGsOne.Content = La.QrDivideSetting11;
            lblEncode.Content = La.QrDivideSetting9;
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (DivideMode == 0)
            {
                rbtnGsOne.Visibility = Visibility.Visible;
            } else
            {
                rbtnGsOne.Visibility = Visibility.Collapsed;
            }
            // A stored 3 is honoured only while GS1 is visible. For example, mode 1 with
            // delimiterType 3 checks comma, and OK then saves 0. Any value outside 1 to 3 also
            // shows as comma.
            if (delimiterType == 1)
            {
                rbtnTab.IsChecked = true;
            } else if (delimiterType == 2)
            {
                rbtnBytes.IsChecked = true;
            }
            else if (delimiterType == 3 && rbtnGsOne.Visibility == Visibility.Visible)
            {
                rbtnGsOne.IsChecked = true;
            }
            else
            {
                rbtnComma.IsChecked = true;
            }

            if (encodeType == 1)
            {
                cmbEncode.SelectedIndex = 1;
            } else
            {
                cmbEncode.SelectedIndex = 0;
            }
        }
        private void btnSaveIntermission_Click(object sender, RoutedEventArgs e)
        {
            if(rbtnTab.IsChecked == true)
            {
                delimiterType = 1;
            } else if (rbtnBytes.IsChecked == true)
            {
                delimiterType = 2;
            } else if (rbtnGsOne.IsChecked == true)
            { 
                delimiterType = 3;
            }
            else
            {
                delimiterType = 0;
            }

            // Compares the displayed item text, so this depends on the ComboBoxItem content
            // staying exactly utf-8. Anything else, including shift_jis, saves 0.
            if(cmbEncode.Text == "utf-8")
            {
                encodeType = 1;
            } else
            {
                encodeType = 0;
            }
            
            DialogResult = true;
            Close();
        }

        private void btnCancelIntermission_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
