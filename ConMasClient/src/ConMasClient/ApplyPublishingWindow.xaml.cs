/*
 * Collects a comment for a publishing request. Captions come from LanguageFile, and the caller
 * reads Comment after ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LibConMas;

namespace ConMasClient
{
    /// <summary>
    /// ApplyPublishingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ApplyPublishingWindow : Window
    {
        public static readonly string Section = "Apply publishing window";

        LanguageFile La = new LanguageFile();

        public ApplyPublishingWindow()
        {
            InitializeComponent();
            // Captions are set after InitializeComponent because the named controls exist only
            // once it has run.
            RequestWindow.Title = La.TitleApplyPublishingWindow;
            lblApplyPublishing1.Content = La.LblApplyPublishing1;
            lblApplyPublishing2.Content = La.LblApplyPublishing2;
            lblRequestComment.Content = La.LblRequestComment;
            btnRegist.Content = La.BtnRequest;
            btnCancel.Content = La.BtnRequestCancel;
        }

        public string Comment { get; set; }

        private void btnRegist_Click(object sender, RoutedEventArgs e)
        {
            // Comment is written only here, so after a cancel it keeps its earlier value, which is
            // null if it was never set. Setting DialogResult closes the dialog.
            Comment = txtComment.Text;
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtComment.Focus();
        }
	}
}
