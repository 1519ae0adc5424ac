/*
 * Tells that the server is older than this client (mode 1, with the server's version) or gives no
 * version (mode 0). The dialog answers false, so LoginDesigner closes with CloseURL 2 (アプリ終了).
 */
using System.Windows;
using LibConMas;

namespace ConMasClient
{
	public partial class UpdateServerWindow : Window
	{
		private readonly int mode;
		private readonly string serverVersion;
		private LanguageFile La = new LanguageFile();

		public UpdateServerWindow(int mode, string serverVersion)
		{
			InitializeComponent();
			this.mode = mode;
			this.serverVersion = serverVersion;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.Title = La.LblAppTitle;
			this.textMessage.Text = mode == 1
				? string.Format("{0}\n[{1}]", La.CheckVersionMessage2, serverVersion)
				: La.CheckVersionMessage2;
		}

		private void buttonOk_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
	}
}
