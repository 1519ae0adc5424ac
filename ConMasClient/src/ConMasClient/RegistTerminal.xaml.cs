/*
 * Asks for a free-text comment with a multi-line box that gets focus on load. Register copies the
 * box into Comment and closes with true; Cancel closes with false.
 */
using System.Windows;

namespace ConMasClient
{
    public partial class RegistTerminal : Window
    {
        //セクション名(config参照名)
        public static readonly string Section = "ConMas Designer Login";
        private LibConMas.Utility.ConMasWebClient wc;
        private LibConMas.LanguageFile La = new LibConMas.LanguageFile();
        public RegistTerminal()
        {
            InitializeComponent();
            wc = new LibConMas.Utility.ConMasWebClient();

            LoginRequestWindow.Title = La.TitleLoginRequestWindow;
            this.lblRequestComment.Content = La.LblRequestComment;
            this.btnRegist.Content = La.BtnRequest;
            this.btnCancel.Content = La.BtnRequestCancel;
        }

        /// <summary>
        /// Comment stays null unless Register was clicked, so read it only after a true
        /// DialogResult.
        /// </summary>
        public string Comment
        {
            get;
            set;
        }

        private void btnRegist_Click(object sender, RoutedEventArgs e)
        {
            Comment = txtComment.Text;
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtComment.Focus();
        }
    }
}
