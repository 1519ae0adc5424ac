/*
 * Runs the designer client's login dialog. It fills the form from the shared configuration, hiding
 * the user and password fields when MEID sign-in is configured, and picks a display language. On
 * the button or Return key, Login_Designer asks the server for its authentication type through
 * CheckAuthenticationType, which may fetch an ID token interactively through MeidAuthentication.
 * It then sends a Login request on a fresh ConMasWebClient and acts on the numeric result code,
 * covering terminal registration, server version, license and MEID account cleanup. Finally it
 * saves credentials and language to the common config file. The client kept in the wc field is the
 * one the caller reads through Wc and ServerSettings once the dialog closes.
 */
using LibConMas;
using LibConMas.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConMasClient.Common;
using Microsoft.Identity.Client;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Xml.Linq;

namespace ConMasClient
{
	/// <summary>
	/// LoginDesigner.xaml の相互作用ロジック
	/// </summary>
	public partial class LoginDesigner : Window
	{
		/// <summary>
		/// Set by MeidAuthentication and read by RemoveAccount in mode 1, which keeps the cached
		/// account whose home account id matches this result.
		/// </summary>
		private AuthenticationResult AuthResult = null;
		/// <summary>
		/// Holds the localized window title after ReflectLanguage and is passed as the log section
		/// when MeidAuthentication logs an exception.
		/// </summary>
		public string Section = null;
		/// <summary>
		/// Replaced twice per login attempt: CheckAuthenticationType disposes the old client and
		/// creates one, and Login_Designer then disposes that one and creates the client used for
		/// Login, Logout, RegistTerminal and GetLicense.
		/// </summary>
		private ConMasWebClient wc = null;
		/// <summary>
		/// Every label and message text comes from this instance, and cmbxLanguage_Change replaces
		/// it after the language setting changes.
		/// </summary>
		LanguageFile La = new LanguageFile();

		/// <summary>
		/// Minimum server version for CheckServerVersion, compared part by part as
		/// major.minor.build.
		/// </summary>
		readonly string ServerVersion = "8.0.16432";

		/// <summary>
		/// SessionTimesOut is reset before the form is filled, so a caller that wants
		/// session-timeout behaviour must set it after construction.
		/// </summary>
		public LoginDesigner()
		{
			this.InitializeComponent();
			this.SessionTimesOut = false;
			this.ReflectLoginData();
			this.ReflectLanguage();
		}

		/// <summary>
		/// Copies texts from the current La into the title, labels, buttons and checkbox, and is
		/// called again whenever the language changes.
		/// </summary>
		public void ReflectLanguage()
		{
			this.Section = this.La.TitleLoginWindow;

			this.LoginWindow.Title = this.La.TitleLoginWindow;

			this.lblUserId.Content = this.La.LblUserId;
			this.lblPassword.Content = this.La.LblPassword;
			this.btnLogin.Content = this.La.BtnLogin;
			this.btnCancel.Content = this.La.BtnLoginCancel;
			this.cbxSaveUserIdPassword.Content = this.La.CbxSaveUserIdPassword;
			this.lblMeidLogin.Content = this.La.LblMeidLogin;
		}

		/// <summary>
		/// Chooses the layout from the configured sign-in mode and fills the form with the saved
		/// user id, password and language.
		/// </summary>
		public void ReflectLoginData()
		{
			// Setup is called on the configuration singleton before any of its values are read
			// here.
			LibConMasConfig.Instance.Setup();

			//MEID認証、通常認証の判定
			if (LibConMasConfig.Instance.UseMEIDAuthentication)
			{
				//MEID
				this.txtUser.Text = "";
				this.txtUser.Visibility = System.Windows.Visibility.Hidden;
				this.lblUserId.Visibility = System.Windows.Visibility.Hidden;

				this.txtPassWord.Password = "";
				this.txtPassWord.Visibility = System.Windows.Visibility.Hidden;
				this.lblPassword.Visibility = System.Windows.Visibility.Hidden;

				// Unchecking the box means Login_Designer later writes empty strings for the saved
				// user id and password.
				this.cbxSaveUserIdPassword.IsChecked = false;
				this.cbxSaveUserIdPassword.Visibility = System.Windows.Visibility.Hidden;

				this.lblMeidLogin.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				//通常
				this.txtUser.Visibility = System.Windows.Visibility.Visible;
				this.lblUserId.Visibility = System.Windows.Visibility.Visible;
				this.txtPassWord.Visibility = System.Windows.Visibility.Visible;
				this.lblPassword.Visibility = System.Windows.Visibility.Visible;
				this.cbxSaveUserIdPassword.Visibility = System.Windows.Visibility.Visible;

				this.lblMeidLogin.Visibility = System.Windows.Visibility.Hidden;

				// A saved user id also checks the save box, so the next successful login keeps
				// storing credentials unless the user unchecks it.
				if (!String.IsNullOrEmpty(LibConMasConfig.Instance.UserId))
				{
					this.txtUser.Text = LibConMasConfig.Instance.UserId;
					this.cbxSaveUserIdPassword.IsChecked = true;
				}
				if (!String.IsNullOrEmpty(LibConMasConfig.Instance.Password))
				{
					this.txtPassWord.Password = LibConMasConfig.Instance.Password;
				}
			}

			// With no saved language, the current culture decides: "ja-JP" gives japanese, "en-US"
			// gives english, "zh-CN" gives chinese. Any other culture, such as "fr-FR", or any
			// exception gives japanese.
			if (String.IsNullOrEmpty(LibConMasConfig.Instance.Language))
			{
				try
				{
					var _culture = System.Threading.Thread.CurrentThread.CurrentCulture;
					if (_culture.Name == "ja-JP")
					{
						this.cmbxLanguage.Text = "japanese";
					}
					else if (_culture.Name.Contains("en-"))
					{
						this.cmbxLanguage.Text = "english";
					}
					else if (_culture.Name.Contains("zh-"))
					{
						this.cmbxLanguage.Text = "chinese";
					}
					else
					{
						this.cmbxLanguage.Text = "japanese";
					}
				}
				catch
				{
					this.cmbxLanguage.Text = "japanese";
				}
			}
			else
			{
				this.cmbxLanguage.Text = LibConMasConfig.Instance.Language;
			}
		}

		/// <summary>
		/// Copied into the web client's ServerUrl for every request, and refreshed from the
		/// configuration after the settings window is confirmed.
		/// </summary>
		public string serverURL
		{
			get;
			set;
		}

		/// <summary>
		/// Copied to the web client before the authentication-type, Login and GetLicense requests.
		/// </summary>
		public Boolean Expect100Continue
		{
			get;
			set;
		}

		public Boolean ExcelFontCheck
		{
			get;
			set;
		}

		public Boolean ExcelInputMessageCheck
		{
			get;
			set;
		}
		/// <summary>
		/// Excel内処理機能変更フラグ
		/// </summary>
		public Boolean ChangeNewExcelFunction
		{
			get;
			set;
		}

		public Boolean SettingVisible
		{
			get;
			set;
		}

		public Boolean ExcelLicense
		{
			get;
			set;
		}

		public Boolean ScanLimitedLicense
		{
			get;
			set;
		}

		/// <summary>
		/// Edge OCR ライセンスの有効無効フラグ
		/// </summary>
		public Boolean EdgeOcrLimitedLicense
		{
			get;
			set;
		}

		public string UserId
		{
			get;
			set;
		}

		/// <summary>
		/// This and the following settings are handed to SetupWindow unchanged and reloaded from
		/// the configuration when that window returns true.
		/// </summary>
		public int NameUnique
		{
			get;
			set;
		}

		public int NetworkMessage
		{
			get;
			set;
		}

		public int CarbonCopyMessage
		{
			get;
			set;
		}

		public int MoveCopyMessage
		{
			get;
			set;
		}

		public string PassWord
		{
			get;
			set;
		}

		public Boolean ProxySetting
		{
			get;
			set;
		}

		public string ProxyServerIp
		{
			get;
			set;
		}

		public int ProxyPort
		{
			get;
			set;
		}

		public string ProxyUserId
		{
			get;
			set;
		}

		public string ProxyPassWord
		{
			get;
			set;
		}

		public Boolean UseADAuthentication
		{
			get;
			set;
		}
		
		public Boolean UseMEIDAuthentication
		{
			get;
			set;
		}

		/// <summary>
		/// Filled by MeidAuthentication from the server's scope list and passed as the scopes for
		/// interactive token acquisition.
		/// </summary>
		public string[] MeidScopes
		{
			get;
			set;
		}

		/// <summary>
		/// Reset to false when the window loads and set to true only after RegistTerminal returns
		/// 0.
		/// </summary>
		public Boolean Regist
		{
			get;
			set;
		}

		/// <summary>
		/// Copied to the web client's Timeout in CheckAuthenticationType and Login_Designer.
		/// </summary>
		public int RequestTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// When true, Login_Designer sends a fixed AppVersion string and skips the server version
		/// check, and Cancel closes with DialogResult true instead of false.
		/// </summary>
		public Boolean SessionTimesOut
		{
			get;
			set;
		}

		/// <summary>
		/// 0:スキップ 1:更新 2:アプリ終了
		/// </summary>
		public int CloseURL
		{
			// Reset to 0 on load; UpdateMessage sets 1 and ServerUpdateMessage sets 2 when their
			// dialogs return false, just before closing this window.
			get;
			set;
		}
		/// <summary>
		/// ログインしたセッションの通信クラス（メイン画面が使う）
		/// </summary>
		public ConMasWebClient Wc
		{
			get { return wc; }
		}

		/// <summary>
		/// Reads through wc, so it can only be used after a login attempt has created a client.
		/// </summary>
		public ServerCommon ServerSettings
		{
			get { return wc.ServerSettings; }
		}

		public void Dispose()
		{
			this.wc.Dispose();
		}

		//「認証」ボタンクリック
		private void btnLogin_Click(object sender, RoutedEventArgs e)
		{
			this.Login_Designer();
		}

		/// <summary>
		/// The Return key runs the same login path as the login button.
		/// </summary>
		private void Login_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				this.Login_Designer();
			}
		}

		/// <summary>
		/// Maps a server error code to a localized message. Any code without its own case, such as
		/// 0 or 7, gets the same message as -1.
		/// </summary>
		private string GetCommonErrorMessage(int code)
		{
			switch (code)
			{
				case -1: // ディレクトリが存在しません
					return La.CustomMasterMessage27;
				case 1:
					return La.CustomMasterMessage28; ; // ファイルが存在しません
				case 2:
					return La.CustomMasterMessage29;  // 指定したディレクトリ名はすでに存在します
				case 3:
					return La.CustomMasterMessage30;  // 指定したファイル名は存在しています
				case 4:
					return La.CustomMasterMessage31;  // ファイル格納できるディレクトリの最大数を超えています
				case 5:
					return La.CustomMasterMessage32;  // ファイル格納できる容量を超えています
			}

			return La.CustomMasterMessage27;
		}
		/// <summary>
		/// ユーザ認証
		/// </summary>
		async private void Login_Designer()
		{
			// Typed credentials are required only for plain sign-in; AD and MEID sign-in go ahead
			// with empty fields.
			if (!this.UseADAuthentication && !this.UseMEIDAuthentication)
			{
				//ユーザ・パスワードチェック
				if (this.txtUser.Text == "")
				{
					Common.MessageBox.Error(La.LoginMessage1);
					this.txtUser.Focus();
					return;
				}
				if (this.txtPassWord.Password == "")
				{
					Common.MessageBox.Error(La.LoginMessage2);
					this.txtPassWord.Focus();
					return;
				}
			}

			// 端末IDクラスをインスタンス化する
			Boolean isNewTerminal = false;
			TerminalId terminalId;
			// If the terminal id cannot be read, the attempt stops before any request is sent.
			try
			{
				terminalId = new TerminalId();
			}
			catch (Exception e)
			{
				Common.MessageBox.Error(e.Message);
				return;
			}
			//認証接続時、Xmlにて結果取得
			string stResultXml = "";

			try
			{
				string stIdToken = "";

				//認証タイプリクエスト
				string stAuthenticationResult = await CheckAuthenticationType();
				if (stAuthenticationResult == "-1")
				{
					return;
				}
				if (this.UseMEIDAuthentication)
				{
					stIdToken = stAuthenticationResult;
				}

				System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

				string stCompName = System.Net.Dns.GetHostName();

				int result = -1;

				//WEB APIクラスを利用する
				if (wc != null) wc.Dispose();
				wc = new ConMasWebClient();

				wc.Expect100Continue = this.Expect100Continue;
				wc.ServerUrl = serverURL;
				wc.Command = "Login";
				if (this.UseMEIDAuthentication)
				{
					wc.TokenText = stIdToken;
				}
				else
				{
					wc.UserId = txtUser.Text;
					wc.Password = txtPassWord.Password;
				}
				wc.Client = "Designer";
				wc.Timeout = this.RequestTimeout;
				wc.UseADAuthentication = this.UseADAuthentication;
				wc.UseMeidAuthentication = this.UseMEIDAuthentication;
				// The real version is sent only on a normal login; after a session timeout a fixed
				// version string goes instead.
				if (!this.SessionTimesOut)
				{
					wc.AppVersion = Global.Instance.VersionString;
				}
				else
				{
					wc.AppVersion = "999.9.9999";
				}

				// 端末GUIDが使用可能ならそれを、そうでなければPC名をセットする
				wc.TermId = terminalId.IsAvailable ? terminalId.Guid : stCompName;

				wc.ProxySetting(this.ProxySetting, this.ProxyServerIp, this.ProxyPort, this.ProxyUserId, this.ProxyPassWord);

				// XML生成
				var resultElm = wc.RequestLogonXml();
				stResultXml = resultElm.ToString();

				// Without a loginResult element the reply is treated as an error: the remark text
				// is shown if present, else the localized text for the code. A non-numeric code
				// makes int.Parse throw into the outer catch.
				if (resultElm.Element("loginResult") == null)
				{
					var errorElm = resultElm.Element("error");
					string msg = string.Empty;
					if (errorElm.Element("remarks").Element("remark") == null)
					{
						msg = GetCommonErrorMessage(int.Parse(errorElm.Element("code").Value));
					}
					else
					{
						msg = errorElm.Element("remarks").Element("remark").Value;
					}
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(String.Format("{0}\n[{1}]", msg, errorElm.Element("code").Value));
					return;
				}
				var loginResultElm = resultElm.Element("loginResult");

				// 認証結果取得
				string szResult = loginResultElm.Element("code").Value;
				// An empty result code is treated the same as a server error (-1).
				if (szResult != "")
				{
					result = int.Parse(szResult);
				}
				else
				{
					result = -1;
				}

				// An expired password ends the attempt before the result code is examined, even
				// when the code is 0.
				if (resultElm.Element("passwordSetting") != null && resultElm.Element("passwordSetting").Element("passwordExpiration") != null
					&& resultElm.Element("passwordSetting").Element("passwordExpiration").Value == "1")
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.MainMessageLogin10);
					return;
				}

				System.Windows.Input.Mouse.OverrideCursor = null;
				//認証コード判定           
				//サーバ側エラー
				if (result == -1)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.LoginMessage3 + "\n[-1]");
					return;
				}
				//ユーザ名・パスワード異常
				if (result == 1)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					if (this.UseMEIDAuthentication)
					{
						Common.MessageBox.Error(La.LoginMessage13 + "\n[1]");
						return;
					}
					else
					{
						Common.MessageBox.Error(La.LoginMessage4 + "\n[1]");
						return;
					}
				}
				//メッセージ送信(URL応答)
				if (result == 2)
				{
					string szURL;
					if (loginResultElm.Element("remark") != null)
					{
						szURL = loginResultElm.Element("remark").Value;
						this.UpdateMessage(szURL);
					}
					return;
				}
				//新規端末登録
				if (result == 3)
				{
					if (Common.MessageBox.YesNo(La.LoginMessage6).Yes == true)
					{
						RegistTerminal registterminal = new RegistTerminal();
						registterminal.Owner = this;
						registterminal.WindowStartupLocation = WindowStartupLocation.CenterOwner;
						bool? ret = registterminal.ShowDialog();
						if (ret == true)
						{
							try
							{
								// 強制ログアウトロジック
								System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

								// The logout runs on the same client, and any nonzero result ends
								// the attempt with a message for codes -1 to 4 or silently for
								// others.
								wc.Command = "Logout";
								wc.ProxySetting(this.ProxySetting, this.ProxyServerIp, this.ProxyPort, this.ProxyUserId, this.ProxyPassWord);

								int logoutResult = wc.RequestLogout();
								if (logoutResult != 0)
								{
									System.Windows.Input.Mouse.OverrideCursor = null;
									// エラー
									if (logoutResult == -1)
									{
										Common.MessageBox.Error(La.LogoutMessage1 + "\n[-1]");
										return;
									}
									else if (logoutResult == 1)
									{
										Common.MessageBox.Error(La.LogoutMessage2 + "\n[1]");
										return;
									}
									else if (logoutResult == 2)
									{
										Common.MessageBox.Error(La.LogoutMessage3 + "\n[2]");
										return;
									}
									else if (logoutResult == 3)
									{
										Common.MessageBox.Error(La.LogoutMessage4 + "\n[3]");
										return;
									}
									else if (logoutResult == 4)
									{
										Common.MessageBox.Error(La.LogoutMessage5 + "\n[4]");
										return;
									}
									return;
								}

								wc.Command = "Login";
								// The GUID is used from here on even if the first login sent the
								// host name.
								wc.TermId = terminalId.Guid;
								var resultLoginElm = wc.RequestLogonXml();
								// A missing loginResult element throws here and lands in the catch
								// below, which shows LoginMessage9.
								if (int.TryParse(resultLoginElm.Element("loginResult").Element("code").Value, out result) == false)
								{ result = -1; }

								// Any result other than 3 on the second login, including 0, counts
								// as a failed registration.
								if (result != 3)
								{
									System.Windows.Input.Mouse.OverrideCursor = null;
									Common.MessageBox.Error(La.LoginMessage8);
									return;
								}

								wc.ServerUrl = serverURL;
								wc.Command = "RegistTerminal";
								wc.Comment = registterminal.Comment;
								int resultRegist = wc.RequestRegistTerminal();
								System.Windows.Input.Mouse.OverrideCursor = null;
								if (resultRegist == 0)
								{
									System.Windows.Input.Mouse.OverrideCursor = null;
									Common.MessageBox.Info(La.LoginMessage7);
									isNewTerminal = true;
									Regist = true;
									//リジストのあとはrogout
									this.DialogResult = false;
								}
								else
								{
									System.Windows.Input.Mouse.OverrideCursor = null;
									Common.MessageBox.Error(La.LoginMessage8);
									return;
								}
							}
							catch
							{
								System.Windows.Input.Mouse.OverrideCursor = null;
								Common.MessageBox.Error(La.LoginMessage9);
								return;
							}
							finally
							{
								System.Windows.Input.Mouse.OverrideCursor = null;
							}
						}
						else
						{
							return;
						}
					}
					else
					{
						return;
					}
				}
				//other user
				if (result == 4)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Info(La.LoginMessage10 + "\n[4]");
					return;
				}
				//有効ユーザ情報以外
				if (result == 5)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.MainMessageLogin8 + "\n[5]");
					return;
				}
				//もう使われていない端末
				if (result == 6)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.LoginMessage22 + "\n[6]");
					return;
				}
				//ライセンス切れ
				if (result == 7)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.LoginMessage23 + "\n[7]");
					return;
				}
				//端末の申請中
				if (result == 8)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.LoginMessage14 + "\n[8]");
					return;
				}
				//端末が申請されていない
				if (result == 9)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.LoginMessage24 + "\n[9]");
					return;
				}
				//認証成功
				if (result == 0 && !this.SessionTimesOut)
				{
					//サーババージョンをチェック
					try
					{
						if (loginResultElm.Element("serverVersion") != null)
						{
							var stServerVersion = loginResultElm.Element("serverVersion").Value;
							if (!this.CheckServerVersion(stServerVersion))
							{
								System.Windows.Input.Mouse.OverrideCursor = null;
								//メッセージ送信(URL応答)
								this.ServerUpdateMessage(1, stServerVersion);
								return;
							}
						}
						else
						{
							System.Windows.Input.Mouse.OverrideCursor = null;
							//メッセージ送信(URL応答)
							this.ServerUpdateMessage(0, "");
							return;
						}
					}
					catch
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(La.CheckVersionMessage3);
						return;
					}
				}
				//認証成功
				if (result == 0)
				{
					// On success the license is fetched on the same session. The license flags are
					// reset to their defaults first, so a previous attempt's values do not carry
					// over.
					wc.Expect100Continue = this.Expect100Continue;
					wc.ServerUrl = serverURL;
					wc.Command = "GetLicense";

					var licenseResult = wc.GetLicense();
					this.ExcelLicense = true;
					this.ScanLimitedLicense = false;
					this.EdgeOcrLimitedLicense = false;

					if (licenseResult.Element("license") == null)
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(La.LoginMessage11 + "\n[LE]"); //　エラー表示を共通エラーにする
						return;
					}

					LicenseStatus ls = new LicenseStatus();
					ls.Excel = true;
					ls.ScanditLimitted = false;
					ls.EdgeOcrLimitted = false;
					ls = wc.GetLicenseStatus(licenseResult);
					if (!ls.Excel)
					{
						this.ExcelLicense = false;
					}
					if (ls.ScanditLimitted)
					{
						this.ScanLimitedLicense = true;
					}
					if (ls.EdgeOcrLimitted)
					{
						this.EdgeOcrLimitedLicense = true;
					}

					// When both limited licenses are reported, the dialog stays open and nothing
					// is saved.
					if (this.ScanLimitedLicense && this.EdgeOcrLimitedLicense)
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(La.LicenseMessage4);
						return;
					}

					// Closes the dialog as successful; the code below still runs to clean up MEID
					// accounts and save settings.
					this.DialogResult = true;
				}
				//MEID認証時、Login画面から一時認証した分をログアウト
				if (this.UseMEIDAuthentication)
				{
					if (result != 0)
					{
						//ログイン失敗
						RemoveAccount(0);
					}
					else
					{
						//ログイン成功
						//ログイン時にMEIDの個別アカウント情報を削除する。
						RemoveAccount(1);
					}
				}
				// With the save box unchecked, empty strings are stored, which erases any
				// previously saved user id and password.
				this.UserId = txtUser.Text;
				this.PassWord = txtPassWord.Password;
				string stSaveUser = "";
				string stSavePassWord = "";
				if (cbxSaveUserIdPassword.IsChecked == true)
				{
					stSaveUser = this.UserId;
					stSavePassWord = this.PassWord;
				}

				LibConMasConfig.Instance.Setup();
				LibConMasConfig.Instance.UserId = stSaveUser;
				LibConMasConfig.Instance.Password = stSavePassWord;
				LibConMasConfig.Instance.Language = this.cmbxLanguage.Text;

				// A terminal without a usable GUID stores the host name, or an empty string if it
				// was just registered.
				if (!terminalId.IsAvailable)     // 端末GUIDが使用不可だった時PC名を登録する
				{
					if (isNewTerminal)
					{
						terminalId.Save("");
					}
					else
					{
						terminalId.Save(stCompName);
					}
				}

				//CommonFile保存
				IniXml ini = new IniXml();
				LibConMasConfig.Instance.SaveGlobal(ini);
				ini.Save(LibConMas.LibConMas.CommonConfigFileName);
			}
			catch (Exception ex)
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
				Common.MessageBox.Error(LibConMas.Except.MakeMessage(La.LoginMessage11, ex));
				
				if (stResultXml != "")
				{
					System.Windows.Forms.MessageBox.Show(
						stResultXml,
						"Error",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Hand
						);
				}
				
				return;
			}
			finally
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// 認証タイプチェック
		/// </summary>
		async private Task<string> CheckAuthenticationType()
		{
			//認証タイプのチェックXml
			string stResultAuthenticationTypeXml = "";

			try
			{
				System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

				//WEB APIクラスを利用する
				if (wc != null) wc.Dispose();
				wc = new ConMasWebClient();
				wc.Expect100Continue = this.Expect100Continue;
				wc.ServerUrl = serverURL;
				wc.Timeout = this.RequestTimeout;
				wc.UseADAuthentication = this.UseADAuthentication;
				wc.UseMeidAuthentication = this.UseMEIDAuthentication;

				wc.Command = "GetAuthenticationType";
				wc.ProxySetting(this.ProxySetting, this.ProxyServerIp, this.ProxyPort, this.ProxyUserId, this.ProxyPassWord);

				//XML取得
				var resultAuthenticationTypeXml = wc.GetAuthenticationType();
				stResultAuthenticationTypeXml = resultAuthenticationTypeXml.ToString();

				if (resultAuthenticationTypeXml.Element("authenticationType") == null)
				{
					var errorElm = resultAuthenticationTypeXml.Element("error");
					string msg = string.Empty;
					if (errorElm.Element("remarks").Element("remark") == null)
					{
						msg = GetCommonErrorMessage(int.Parse(errorElm.Element("code").Value));
					}
					else
					{
						msg = errorElm.Element("remarks").Element("remark").Value;
					}
					// Error code 1 lets plain or AD sign-in continue as "0", but with MEID
					// configured it stops with a message naming the MEID option.
					if (errorElm.Element("code").Value == "1")
					{
						if (!this.UseMEIDAuthentication)
						{
							//通常認証対応
							return "0";
						}
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(String.Format(La.LoginMessage15, La.RbtnUseMEIDAuthentication));
						return "-1";
					}
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(String.Format("{0}\n[{1}]", msg, errorElm.Element("code").Value));
					return "-1";
				}
				// Value 0 means plain, 1 AD and 2 MEID. A mismatch with the configured mode stops
				// with a message naming the mode the server expects, and any other value is
				// rejected.
				string stAT = resultAuthenticationTypeXml.Element("authenticationType").Value;

				//普通認証
				if (stAT == "0")
				{
					if (this.UseADAuthentication || this.UseMEIDAuthentication)
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(String.Format(La.LoginMessage16, La.RbtnUseNormalAuthentication));
						return "-1";
					}
				}
				//AD認証
				else if (stAT == "1")
				{
					if (!this.UseADAuthentication)
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(String.Format(La.LoginMessage16, La.RbtnUseADAuthentication));
						return "-1";
					}
				}
				//MEID認証
				else if (stAT == "2")
				{
					if (!this.UseMEIDAuthentication)
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(String.Format(La.LoginMessage16, La.RbtnUseMEIDAuthentication));
						return "-1";
					}
					// Only the MEID case returns from inside the try; matching plain and AD cases
					// fall through to the final return "0".
					return await MeidAuthentication(resultAuthenticationTypeXml);
				}
				//不明な指定
				else
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
					Common.MessageBox.Error(La.LoginMessage17);
					return "-1";
				}

			}

			catch (System.Exception ex)
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
				Common.MessageBox.Error(LibConMas.Except.MakeMessage(La.LoginMessage18, ex));
				
				if (stResultAuthenticationTypeXml != "")
				{
					System.Windows.Forms.MessageBox.Show(
						stResultAuthenticationTypeXml,
						"Error",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Hand
						);
				}
				
				return "-1";
			}
			finally
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
			}
			return "0";
		}

		/// <summary>
		/// Reads the meIdSetting block, stores client id, tenant id and SSO flag on App, and
		/// acquires a token interactively with this window as parent. It returns the ID token, or
		/// "-1" on cancel, error or null result.
		/// </summary>
		async private Task<string> MeidAuthentication(XElement resultXml)
		{
			try
			{
				//MEIDトークン取得
				App.ClientId = resultXml.Element("meIdSetting").Element("clientId").Value;
				App.TenantId = resultXml.Element("meIdSetting").Element("tenantId").Value;
				string allowSso = resultXml.Element("meIdSetting").Element("allowSso").Value;
				var scopes = resultXml.Element("meIdSetting").Element("scopes").Elements("scope").Select(elements => elements);

				// The array is sized from the number of scope elements, for example three scope
				// elements give a three-slot array filled in document order.
				this.MeidScopes = new string[scopes.Count()];
				if (scopes.Count() > 0)
				{
					int i = 0;
					foreach (var element in scopes)
					{
						this.MeidScopes[i] = element.Value;
						i++;
					}
				}

				App.AllowSso = allowSso;

				// The public client app is built only when App holds none, so later attempts reuse
				// the existing instance.
				if (App.PublicClientApp == null)
				{
					App.App_SetClientApp();
				}

				AuthResult = null;
				IEnumerable<IAccount> accounts;

				accounts = await App.PublicClientApp.GetAccountsAsync();
				IAccount iniFirstAccount = accounts.FirstOrDefault();

				try
				{
					//MEID認可
					if (allowSso == "1")
					{
						AuthResult = await App.PublicClientApp.AcquireTokenInteractive(this.MeidScopes)
							.WithAccount(iniFirstAccount)
							.WithPrompt(Prompt.SelectAccount)
							.WithParentActivityOrWindow(new WindowInteropHelper(this).Handle)
							.ExecuteAsync();
					}
					else
					{
						IAccount firstAccount = (await App.PublicClientApp.GetAccountsAsync()).FirstOrDefault();

						AuthResult = await App.PublicClientApp.AcquireTokenInteractive(this.MeidScopes)
							.WithAccount(firstAccount)
							.WithPrompt(Prompt.ForceLogin)
							.WithParentActivityOrWindow(new WindowInteropHelper(this).Handle)
							.ExecuteAsync();
					}
				}
				catch (MsalException ex)
				{
					// A user-cancelled sign-in returns "-1" without a message; other MSAL errors
					// show their error code.
					if (ex.ErrorCode != "authentication_canceled")
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
						Common.MessageBox.Error(String.Format(La.LoginMessage19, ex.ErrorCode));
					}

					return "-1";
				}

				if (AuthResult == null)
				{
					return "-1";
				}
				return AuthResult.IdToken;
			}
			catch (Exception ex)
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
				LibConMas.Log.Exception(Section, ex);
				Common.MessageBox.Error(La.LoginMessage20, ex);
				return "-1";
			}
		}

		/// <summary>
		/// MEIDアカウントの削除
		/// </summary>
		async private void RemoveAccount(int mode)
		{
			try
			{
				IEnumerable<IAccount> accounts = await App.PublicClientApp.GetAccountsAsync();
				//認証が成功したら、競合するすべてのアカウントを初期化
				foreach (IAccount account in accounts)
				{
					if (mode == 0 || (mode == 1 && !AuthResult.Account.HomeAccountId.Identifier.Equals(account.HomeAccountId.Identifier)))
					{
						await App.PublicClientApp.RemoveAsync(account);
					}
				}
			}
			catch (Exception ex)
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
				Common.MessageBox.Error(La.LoginMessage21, ex);
			}
		}

		//サーバのバージョンをチェック
		private bool CheckServerVersion(string stServerVersion)
		{
			var server = stServerVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

			var client = ServerVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

			//MAJORがサーバの方が大きい
			if (int.Parse(server[0]) > int.Parse(client[0]))
			{
				return true;
			}
			else if (int.Parse(server[0]) == int.Parse(client[0]))
			{
				//MINORがサーバの方が大きい
				if (int.Parse(server[1]) > int.Parse(client[1]))
				{
					return true;
				}
				else if (int.Parse(server[1]) == int.Parse(client[1]))
				{
					if (int.Parse(server[2]) >= int.Parse(client[2]))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 「キャンセル」ボタンクリック
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			if (this.SessionTimesOut)
			{
				this.DialogResult = true;
			}
			else
			{
				this.DialogResult = false;
			}
		}

		/// <summary>
		/// 画面表示時、処理
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.Regist = false;

			this.CloseURL = 0;

			this.txtUser.Focus();

			if (this.UseADAuthentication)
			{
				this.Login_Designer();
			}
		}

		/// <summary>
		/// 設定ボタン押下時、設定画面を開く
		/// </summary>
		private void imageSetting_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.UserId = this.txtUser.Text;
			this.PassWord = this.txtPassWord.Password;

			bool? ret = new SetupWindow(this.serverURL, this.UserId, this.PassWord, this.NameUnique, this.NetworkMessage,
				this.CarbonCopyMessage, this.MoveCopyMessage, this.Expect100Continue, this.ExcelFontCheck,
				this.ExcelInputMessageCheck, this.ChangeNewExcelFunction,
				this.SettingVisible, this.ProxySetting, this.ProxyServerIp, this.ProxyPort, this.ProxyUserId, this.ProxyPassWord, this.RequestTimeout,
				this.UseADAuthentication, this.UseMEIDAuthentication, this.ScanLimitedLicense, this.EdgeOcrLimitedLicense, false)
			{
				Owner = this,
				firstSetting = false,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
			}.ShowDialog();

			if (ret == true)
			{
				LibConMasConfig.Instance.Setup();

				this.serverURL = LibConMasConfig.Instance.ServerURL;
				// An empty saved user id or password leaves the value just typed in place.
				if (!String.IsNullOrEmpty(LibConMasConfig.Instance.UserId))
				{
					this.UserId = LibConMasConfig.Instance.UserId;
				}
				if (!String.IsNullOrEmpty(LibConMasConfig.Instance.Password))
				{
					this.PassWord = LibConMasConfig.Instance.Password;
				}
				this.txtUser.Text = this.UserId;
				this.txtPassWord.Password = this.PassWord;
				this.NameUnique = LibConMasConfig.Instance.NameUniqueMode;
				this.NetworkMessage = LibConMasConfig.Instance.NetworkMessage;
				this.CarbonCopyMessage = LibConMasConfig.Instance.CarbonCopyMessage;
				this.MoveCopyMessage = LibConMasConfig.Instance.MoveCopyMessage;

				this.Expect100Continue = LibConMasConfig.Instance.Expect100Continue;
				this.ExcelFontCheck = LibConMasConfig.Instance.ExcelFontCheck;
				this.ExcelInputMessageCheck = LibConMasConfig.Instance.ExcelInputMessageCheck;
				this.ChangeNewExcelFunction = LibConMasConfig.Instance.ChangeNewExcelFunction;
				this.SettingVisible = LibConMasConfig.Instance.SettingVisible;

				this.ProxySetting = LibConMasConfig.Instance.ProxySetting;
				this.ProxyServerIp = LibConMasConfig.Instance.ProxyServerIp;
				this.ProxyPort = LibConMasConfig.Instance.ProxyPort;
				this.ProxyUserId = LibConMasConfig.Instance.ProxyUserId;
				this.ProxyPassWord = LibConMasConfig.Instance.ProxyPassWord;

				this.RequestTimeout = LibConMasConfig.Instance.RequestTimeout;
				this.UseADAuthentication = LibConMasConfig.Instance.UseADAuthentication;
				this.UseMEIDAuthentication = LibConMasConfig.Instance.UseMEIDAuthentication;

				//MEID認証、通常認証の判定
				if (this.UseMEIDAuthentication)
				{
					//MEID
					this.txtUser.Text = "";
					this.txtUser.Visibility = System.Windows.Visibility.Hidden;
					this.lblUserId.Visibility = System.Windows.Visibility.Hidden;
					this.txtPassWord.Password = "";
					this.txtPassWord.Visibility = System.Windows.Visibility.Hidden;
					this.lblPassword.Visibility = System.Windows.Visibility.Hidden;
					this.cbxSaveUserIdPassword.IsChecked = false;
					this.cbxSaveUserIdPassword.Visibility = System.Windows.Visibility.Hidden;

					this.lblMeidLogin.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					//通常
					this.txtUser.Visibility = System.Windows.Visibility.Visible;
					this.lblUserId.Visibility = System.Windows.Visibility.Visible;
					this.txtPassWord.Visibility = System.Windows.Visibility.Visible;
					this.lblPassword.Visibility = System.Windows.Visibility.Visible;
					this.cbxSaveUserIdPassword.Visibility = System.Windows.Visibility.Visible;

					this.lblMeidLogin.Visibility = System.Windows.Visibility.Hidden;
				}

				if (this.UseADAuthentication)
				{
					this.Login_Designer();
				}
			}
		}

		/// <summary>
		/// Shows the URL sent with login code 2; a false result marks CloseURL as 1 and closes this
		/// window.
		/// </summary>
		private void UpdateMessage(string stURL)
		{
			bool? ret = new ConMasClient.UpdateWindow(stURL, "")
			{
				Owner = this,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
			}.ShowDialog();

			if (ret == false)
			{
				this.CloseURL = 1;
				this.Close();
			}
		}

		/// <summary>
		/// Shows the update window for an unusable server version (mode 0 missing, mode 1 too old).
		/// For one language value a fixed English message appears instead and the window closes
		/// without changing CloseURL.
		/// </summary>
		private void ServerUpdateMessage(Int32 mode, string stServerVersion)
		{
			if (La.Language == "xCAPTR")
			{
				Common.MessageBox.Error("Client version is too old\nPlease download latest version.");
				this.Close();
				return;
			}

			bool? ret = new ConMasClient.UpdateServerWindow(mode, stServerVersion)
			{
				Owner = this,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
			}.ShowDialog();

			if (ret == false)
			{
				this.CloseURL = 2;
				this.Close();
			}
		}

		/// <summary>
		/// 言語切り替え
		/// </summary>
		private void cmbxLanguage_Change(object sender, SelectionChangedEventArgs e)
		{
			string stLanguage = "japanese";
			if (this.cmbxLanguage.SelectedValue.ToString() == "System.Windows.Controls.ComboBoxItem: english")
			{
				stLanguage = "english";
			}
			else if (this.cmbxLanguage.SelectedValue.ToString() == "System.Windows.Controls.ComboBoxItem: chinese")
			{
				stLanguage = "chinese";
			}
			else if (this.cmbxLanguage.SelectedValue.ToString() == "System.Windows.Controls.ComboBoxItem: traditionalChinese")
			{
				stLanguage = "traditionalChinese";
			}
			LibConMasConfig.Instance.Language = stLanguage;
			//CommonFile保存
			IniXml ini = new IniXml();
			LibConMasConfig.Instance.SaveGlobal(ini);
			ini.Save(LibConMas.LibConMas.CommonConfigFileName);

			//言語反映
			this.La = new LanguageFile();
			this.ReflectLanguage();
		}
	}
}
