/*
 * Start of the designer: prepares the settings (Global), makes the local database when there is none
 * yet (NeedSetup), shows LoginDesigner and, after a successful login, the MainWindow. Holds the
 * Microsoft Entra ID (MSAL) client that LoginDesigner signs in through; ClientId, TenantId and
 * AllowSso come from the server's meIdSetting answer.
 */
using System.Diagnostics;
using System.Windows;
using ConMasClient.Common;
using Microsoft.Identity.Client;

namespace ConMasClient
{
	public partial class App : Application
	{
		public static string ClientId { get; set; }

		public static string TenantId { get; set; }

		/// <summary>
		/// "1":シングルサインオン許可
		/// </summary>
		public static string AllowSso { get; set; }

		public static IPublicClientApplication PublicClientApp { get; private set; }

		/// <summary>
		/// MEID認証クライアント作成
		/// </summary>
		public static void App_SetClientApp()
		{
			PublicClientApp = PublicClientApplicationBuilder.Create(ClientId)
				.WithAuthority(AzureCloudInstance.AzurePublic, TenantId)
				.WithDefaultRedirectUri()
				.Build();
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			var global = Global.Instance;
			// 新しいプロファイルではイメージデータベースを作成する
			if (global.NeedSetup)
			{
				LibConMas.ImageDb.ImageDb.Setup();
			}

			var login = new LoginDesigner();
			if (login.ShowDialog() != true)
			{
				Shutdown();
				return;
			}

			var mainWindow = new MainWindow(login);
			MainWindow = mainWindow;
			ShutdownMode = ShutdownMode.OnMainWindowClose;
			mainWindow.Show();
		}
	}
}
