/*
 * Tells that a newer client is published (login answer 2, remark = its URL). Update opens the URL and
 * answers false, so LoginDesigner closes with CloseURL 1; Skip answers true and the login goes on.
 */
using System.Diagnostics;
using System.Windows;
using LibConMas;

namespace ConMasClient
{
	public partial class UpdateWindow : Window
	{
		private readonly string url;
		private readonly string message;
		private LanguageFile La = new LanguageFile();

		public UpdateWindow(string url, string message)
		{
			InitializeComponent();
			this.url = url;
			this.message = message;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.Title = La.LblAppTitle;
			this.textMessage.Text = string.IsNullOrEmpty(message) ? La.CheckVersionMessage1 : message;
			this.textURL.Text = url;
			this.buttonSkip.Content = La.BtnCancel;
		}

		private void buttonUpdate_Click(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty(url))
			{
				Process.Start(url);
			}
			this.DialogResult = false;
		}

		private void buttonSkip_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
	}
}
