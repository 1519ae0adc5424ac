/*
 * Edits the client's connection and behaviour settings in a modal dialog and writes them to the
 * shared configuration. The constructor maps the stored values (integer 0/1 flags, booleans, proxy
 * data, timeout, login method, URL lock) onto the controls. OK checks the URL text, shows a
 * progress overlay and starts a BackgroundWorker; its DoWork reads the controls back through the
 * Dispatcher, checks the proxy fields, copies everything into LibConMasConfig.Instance and writes
 * it through IniXml, and its completion handler closes the dialog unless it was cancelled or
 * failed. The connection test builds its own ConMasWebClient from the current controls and saves
 * nothing. Importing a settings file replaces only the URL and the server credentials, which have
 * no controls and are carried in private fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Codeplex.Data;
using ConMasClient.Common;
using Infragistics.Windows.Controls;
using Microsoft.Win32;
using LibConMas;
using LibConMas.Utility;
using System.Reflection;
using System.IO;
using MessageBox = ConMasClient.Common.MessageBox;

namespace ConMasClient
{
    /// <summary>
    /// Setup.xaml の相互作用ロジック
    /// </summary>
    public partial class SetupWindow : Window
    {
        /// <summary>
        /// Items of the timeout combo box; the constructor also uses IndexOf on this list to decide
        /// whether a stored timeout can be selected as it is.
        /// </summary>
        public List<int> RequestTimeoutItem = new List<int>(new[] { 1, 2, 3, 4, 5 });

        /// <summary>
        /// Read only in Window_Loaded, so it must be set after construction and before the window
        /// loads; true hides the About tab.
        /// </summary>
        public bool firstSetting { get; set; }

        /// <summary>
        /// Created anew on each OK click and ended in worker_RunWorkerCompleted, which covers the
        /// success, cancel and error paths alike.
        /// </summary>
        private ConMasClient.Common.Progress progress;
        private bool ScanLimitedLicense;
        private bool EdgeOcrLimitedLicense;
        /// <summary>
        /// Source of every caption and message text shown by this dialog.
        /// </summary>
        private LanguageFile La = new LanguageFile();
        /// <summary>
        /// One worker is reused for every OK click; its handlers are attached once in the
        /// constructor.
        /// </summary>
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Server credentials have no control in this window: they come from the constructor or
        /// from an imported settings file and are written back unchanged on save.
        /// </summary>
        private string UserId = "";
        private string Password = "";

        /// <summary>
        /// Takes each setting in the form it is stored in: name check as 0/1/2, the three message
        /// options as 1 for on, everything else as booleans or text.
        /// </summary>
        public SetupWindow(
            string DefaultURL,
            string DefaultUserId,
            string DefaultPassword,
            int NameUnique,
            int NetworkMessage,
            int CarbonCopyMessage,
            int MoveCopyMessage,
            bool expect100Continue,
            bool excelFontCheck,
            bool excelInputMessageCheck,
            bool changeNewExcelFunction,
            bool settingVisible,
            bool ProxySetting,
            string ProxyServerIp,
            int ProxyPort,
            string ProxyUserId,
            string ProxyPassWord,
            int RequestTimeout,
            bool useADAuthentication,
            bool useMEIDAuthentication,
            bool ScanLimited,
            bool EdgeOcrLimited,
            bool UrlLock)
        {
            // Assigned before ReflectLanguage runs, because it picks the About title from these
            // two flags.
            ScanLimitedLicense = ScanLimited;
            EdgeOcrLimitedLicense = EdgeOcrLimited;
            // Must run before any control is touched; every named control below exists only after
            // InitializeComponent.
            InitializeComponent();
            // Fills all captions from the language file before any values are loaded.
            ReflectLanguage();
            // Both handlers are attached here, once, so repeated OK clicks do not attach them
            // again.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // コンボボックスに値リストを保存
            comboRequestTimeout.ItemsSource = RequestTimeoutItem;

            // Urlを設定
            textURL.Text = DefaultURL;

            // UserIdを設定
            UserId = DefaultUserId;

            // Passwordを設定
            Password = DefaultPassword;

            // 名前重複チェックを設定
            switch (NameUnique)
            {
                // Only 1 and 2 have their own button; any other value, for example 7, selects
                // "nothing" and is therefore saved back as 0.
                case 1: rbtnSheetOnly.IsChecked = true; break;
                case 2: rbtnAll.IsChecked = true; break;
                default: rbtnNothing.IsChecked = true; break;
            }

            // ビジネスウィンドウのメッセージを設定
            if (NetworkMessage == 1)
            {
                // Only the value 1 turns an option on; 0, 2 or -1 all leave it off, and saving
                // writes it back as 0 or 1.
                cbxNetworkMessage.IsChecked = true;
            }
            else
            {
                cbxNetworkMessage.IsChecked = false;
            }

            // 入力帳票の修正(上書き)コピーメッセージを設定
            if (CarbonCopyMessage == 1)
            {
                cbxCarbonCopyMessage.IsChecked = true;
            }
            else
            {
                cbxCarbonCopyMessage.IsChecked = false;
            }

            // 入力帳票の移動(別名保存)コピーメッセージを設定
            if (MoveCopyMessage == 1)
            {
                cbxMoveCopyMessage.IsChecked = true;
            }
            else
            {
                cbxMoveCopyMessage.IsChecked = false;
            }

            // Expect100Continueを設定
            if (expect100Continue)
            {
                cbxExpect100Continue.IsChecked = true;
            }
            else
            {
                cbxExpect100Continue.IsChecked = false;
            }

            // フォント名称チェックを設定
            if (excelFontCheck)
            {
                cbxExcelFontCheck.IsChecked = true;
            }
            else
            {
                cbxExcelFontCheck.IsChecked = false;
            }

            // 新機能を使用するを設定
            if (changeNewExcelFunction)
            {
                cbxChangeNewExcelFunction.IsChecked = true;
            }
            else
            {
                cbxChangeNewExcelFunction.IsChecked = false;
            }

            // 設定メニュー表示を設定
            if (settingVisible)
            {
                cbxSettingVisible.IsChecked = true;
            }
            else
            {
                cbxSettingVisible.IsChecked = false;
            }
            
            //プロキシ設定
            if (ProxySetting == true)
            {
                cbxProxySetting.IsChecked = true;
                // Proxy fields are filled only when the proxy is enabled, so a disabled proxy's
                // stored address and user are not shown and are saved as empty strings.
                txtProxyServerIp.Text = ProxyServerIp;

                // A port of 0 means no port, so the box stays empty instead of showing "0"; saving
                // an empty port gives 0 again.
                if(ProxyPort != 0)
                {
                    txtProxyServerPort.Text = ProxyPort.ToString();
                }
                txtUserId.Text = ProxyUserId;
                txtPassWord.Password = ProxyPassWord;
            }

            //タイムアウト設定
            if(RequestTimeoutItem.IndexOf(RequestTimeout) > -1)
            {
                // Only values in RequestTimeoutItem (1 to 5) are selected as stored; any other,
                // such as 0 or 10, falls back to LibConMasConfig.DefaultTimeout.
                comboRequestTimeout.SelectedItem = RequestTimeout;
            }
            else
            {
                comboRequestTimeout.SelectedItem = LibConMasConfig.DefaultTimeout;
            }

            //ユーザー認証方式
            if(useADAuthentication == true)
            {
                // AD is checked first, so when both AD and MEID flags are true the AD method is
                // shown and later saved.
                rbtnUseNormalAuthentication.IsChecked = false;
                rbtnUseADAuthentication.IsChecked = true;
                rbtnUseMEIDAuthentication.IsChecked = false;
            }
            else if (useMEIDAuthentication == true)
            {
                rbtnUseNormalAuthentication.IsChecked = false;
                rbtnUseADAuthentication.IsChecked = false;
                rbtnUseMEIDAuthentication.IsChecked = true;
            }
            else
            {
                rbtnUseNormalAuthentication.IsChecked = true;
                rbtnUseADAuthentication.IsChecked = false;
                rbtnUseMEIDAuthentication.IsChecked = false;
            }

            //URLロック
            if (UrlLock)
            {
                //ロック有りの場合コントロールを非活性化
                textURL.IsReadOnly = true;
                // The lock covers only the URL, the file import and the login method; proxy,
                // timeout, name check and message options stay editable.
                textURL.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
                btnLoadSettingFile.IsEnabled = false;
                rbtnUseNormalAuthentication.IsEnabled = false;
                rbtnUseADAuthentication.IsEnabled = false;
                rbtnUseMEIDAuthentication.IsEnabled = false;
            }
            else
            {
                //ロック無しの場合コントロールを活性化
                textURL.IsReadOnly = false;
                textURL.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                btnLoadSettingFile.IsEnabled = true;
                rbtnUseNormalAuthentication.IsEnabled = true;
                rbtnUseADAuthentication.IsEnabled = true;
                rbtnUseMEIDAuthentication.IsEnabled = true;
            }
        }

        // For i-ReporterEditorの新機能をライセンスにより選択可能にするため追記
        public void ReflectLanguage()
        {
            // The scan-limited licence takes precedence over the OCR-limited one, and the plain
            // title is used when neither flag is set; Window_Loaded applies the same choice again.
            if (ScanLimitedLicense)
            {
                lblAppTitle.Content = La.LblAppTitleForScan;
            }
            else if (EdgeOcrLimitedLicense)
            {
                lblAppTitle.Content = La.LblAppTitleForEdgeOCR;
            }
            else
            {
                lblAppTitle.Content = La.LblAppTitle;
            }
            lblCopyright.Content = La.LblCopyright;
            this.Title = La.TitleSetupWindow;
            btnSettingOk.Content = La.BtnSettingOk;
            btnSettingCancel.Content = La.BtnSettingCancel;
            this.tabItemSetting.Header = La.TabItemSetting;
            lblUrlSetting.Text = La.LblUrlSetting;
            cbxExpect100Continue.Content = La.CbxExpect100Continue;
            gboxLoginSetting.Header = La.GboxLoginSetting;
            lblLoginSetting.Text = La.LblLoginSetting;
            rbtnUseNormalAuthentication.Content = La.RbtnUseNormalAuthentication;
            rbtnUseADAuthentication.Content = La.RbtnUseADAuthentication;
            rbtnUseMEIDAuthentication.Content = La.RbtnUseMEIDAuthentication;
            cbxExcelFontCheck.Content = La.CbxExcelFontCheck;
            cbxChangeNewExcelFunction.Content = La.CbxChangeNewExcelFunction;
            cbxSettingVisible.Content = La.CbxSettingVisible;
            btnLoadSettingFile.Content = La.BtnLoadSettingFile;
            lblDisplayMessage.Text = La.LblDisplayMessage;
            cbxNetworkMessage.Content = La.ButtonNetworkMode;
            cbxCarbonCopyMessage.Content = La.ButtonCarbonCopyMode;
            cbxMoveCopyMessage.Content = La.ButtonMoveCopyMode;
            btnConnectTest.Content = La.BtnConnectTest;
            lblClusterNameCheck.Text = La.LblClusterNameCheck;
            rbtnNothing.Content = La.RbtnNothingNameCheck;
            rbtnSheetOnly.Content = La.RbtnSheetOnlyNameCheck;
            rbtnAll.Content = La.RbtnAllNameCheck;
            this.tabItemAbout.Header = La.TabItemAbout;
            textBlockLicenses.Text = La.TextBlockLicenses;
            cbxProxySetting.Content = La.CbxProxySetting;
            lblProxyIp.Text = La.LblProxyIp;
            lblProxyPort.Text = La.LblProxyPort;
            lblProxyUserId.Text = La.LblProxyUserId;
            lblProxyPasswordTitle.Text = La.LblProxyPasswordTitle;
            lblRequestTimeout.Text = La.LblRequestTimeout;
            lblLifeTimeMin.Text = La.LblLifeTimeMin;
        }

        /// <summary>
        /// Fills the About tab's version label and title, and hides that tab on a first setup.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // バージョンファイル表示
            try
            {
                // 表示用バージョン文字列を格納する変数
                string displayVersion = "(unknown)";

                // コマンドラインの引数を受け取る（結果的にファイルパスとなる）
                string exePath = System.Environment.GetCommandLineArgs()[0];
                // ファイルパスからディレクトリ名のみを切り出し
                var dir = Path.GetDirectoryName(exePath);

                // 2つの可能性: dir 自体と、その親ディレクトリを参照する。
                // 典型例としては、
                //   dir が C:/i-Reporter_Editor/bin/Debug のような場合、
                //   DisplayVersion.txt は dir と同じ場所にある場合と、
                //   親にある場合 (..\DisplayVersion.txt) がある。
                string[] candidatePaths =
                {
                    Path.Combine(dir, ".\\DisplayVersion.txt"),
                    Path.Combine(dir, "..\\DisplayVersion.txt"),
                };

                // Looks next to the executable first, then in its parent folder; the loop stops at
                // the first file found, so the executable's folder wins when both exist.
                foreach (string path in candidatePaths)
                {
                    if (File.Exists(path))
                    {
                        // テキストファイルを読み込み、前後の空白・改行を除去
                        displayVersion = File.ReadAllText(path).Trim();
                        break; // 最初に見つかったファイルを採用して終了
                    }
                }

                // 万が一、ファイル読み込みで空文字列になった場合のデフォルト値
                if (displayVersion == "")
                {
                    // A file that holds only whitespace trims to an empty string and is shown as
                    // "(unknown)", the same as no file or a read error.
                    displayVersion = "(unknown)";
                }

                // 画面ラベルに「Version <バージョン番号>」形式で表示
                labelVersion.Content = "Version " + displayVersion;
            }
            catch
            {
                // 例外（ファイルアクセスエラー等）が起きた場合は「(unknown)」を表示
                labelVersion.Content = "Version (unknown)";
            }

            // i-Reporter 用の表示制御
            if (Extensions.Has("i-Reporter"))
            {
                lblAppTitle.Content = La.LblAppTitle;
            }

            // For i-ReporterEditorの新機能をライセンスにより選択可能にするため追記
            if (ScanLimitedLicense)
            {
                lblAppTitle.Content = La.LblAppTitleForScan;
            }
            else if (EdgeOcrLimitedLicense)
            {
                lblAppTitle.Content = La.LblAppTitleForEdgeOCR;
            }
            else
            {
                lblAppTitle.Content = La.LblAppTitle;
            }

            // Hidden still takes up layout space.
            if (firstSetting)
            {
                tabItemAbout.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                tabItemAbout.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Checks only the raw URL text before saving; the worker trims it afterwards. For example,
        /// a URL of a single space passes the empty check but then fails the path check with
        /// SettingMessage8.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // An empty URL is rejected at once; nothing is saved and no worker starts.
            if (textURL.Text == "")
            {
                MessageBox.Error(La.SettingMessage1);
                return;
            }

            // Case-insensitive, and checked before the required path, so a URL whose path contains
            // ConMasManager gets SettingMessage7 even if it also contains the required path.
            if(textURL.Text.ToLower().Contains("conmasmanager"))
            {
                MessageBox.Error(La.SettingMessage7);
                return;
            }

            // The required path may appear anywhere in the URL, in any letter case.
            if (!textURL.Text.ToLower().Contains("rests/conmasireporter.aspx"))
            {
                MessageBox.Error(La.SettingMessage8);
                return;
            }

            // The overlay is started on gridRoot before the worker runs and is ended only in the
            // completion handler.
            progress = new ConMasClient.Common.Progress();
            progress.Start(gridRoot, "");

            // The controls are read later on the worker thread through the Dispatcher, not here.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs off the UI thread. Control values are copied into locals inside a single
        /// Dispatcher.Invoke, because only the UI thread may read the controls. The configuration
        /// is written only after that block has passed the proxy checks.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string serverURL = "";

            // 0 is the "nothing" name-check mode; it stays 0 unless one of the other two buttons
            // is checked.
            int mode = 0;

            int networkMessage = 0;
            int	carbonCopyMessage = 0;
            int moveCopyMessage = 0;

            bool expect100 = true;
            bool excelFontCheck = true;
            bool excelInputMessageCheck = false; //20230123 更新停止
            bool changeNewExcelFunction = true;

            bool settingVisible = false;

            int port = 0;
            bool proxySetting = false;
            string proxyIp = "";
            string proxyUserId = "";
            string proxyPassword = "";
            int requestTimeout = 0;

            bool useADAuthentication = false;
            bool useMEIDAuthentication = false;

            // A validation failure inside this block sets e.Cancel and returns from the lambda
            // only; the e.Cancel check after it then stops the method before anything is saved.
            Dispatcher.Invoke(new Action(() =>
            {
                serverURL = textURL.Text.Trim();

                if (rbtnSheetOnly.IsChecked == true)
                {
                    mode = 1;
                }
                else if (rbtnAll.IsChecked == true)
                {
                    mode = 2;
                }

                if (cbxNetworkMessage.IsChecked == true)
                {
                    networkMessage = 1;
                }

                if (cbxCarbonCopyMessage.IsChecked == true)
                {
                    carbonCopyMessage = 1;
                }

                if (cbxMoveCopyMessage.IsChecked == true)
                {
                    moveCopyMessage = 1;
                }

                if (cbxExpect100Continue.IsChecked == true)
                {
                    expect100 = true;
                }
                else
                {
                    expect100 = false;
                }

                if (cbxExcelFontCheck.IsChecked == true)
                {
                    excelFontCheck = true;
                }
                else
                {
                    excelFontCheck = false;
                }

                if (cbxChangeNewExcelFunction.IsChecked == true)
                {
                    changeNewExcelFunction = true;
                }
                else
                {
                    changeNewExcelFunction = false;
                }

                if (cbxSettingVisible.IsChecked == true)
                {
                    settingVisible = true;
                }
                else
                {
                    settingVisible = false;
                }

                if (cbxProxySetting.IsChecked == true)
                {
                    // The proxy checks run only when at least one of the four fields has text;
                    // with the proxy enabled and all four empty, it is saved as enabled with empty
                    // values and port 0.
                    if (txtProxyServerIp.Text != "" || txtProxyServerPort.Text != "" || txtUserId.Text != "" || txtPassWord.Password != "")
                    {
                        // Address and port must be given together. Only when neither is given are
                        // the user and password checked, and they must then be given together.
                        if (txtProxyServerIp.Text != "" || txtProxyServerPort.Text != "") //ポートかIP入力有なら
                        {
                            // Each message box runs on the UI thread inside the Invoke, and the
                            // save stops at the first missing field.
                            if (txtProxyServerIp.Text == "")
                            {
                                MessageBox.Error(La.ProxyMessage2);
                                e.Cancel = true; 
                                return;
                            }
                            else if (txtProxyServerPort.Text == "")
                            {
                                MessageBox.Error(La.ProxyMessage3);
                                e.Cancel = true;
                                return;
                       }
                            else
                            {
                                try
                                {
                                    // Only whether the text parses as an int is checked. For
                                    // example, "80a" fails with ProxyMessage4, while "8080" is
                                    // stored as 8080.
                                    port = int.Parse(txtProxyServerPort.Text);
                                }
                                catch
                                {
                                    MessageBox.Error(La.ProxyMessage4);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        else if(txtUserId.Text != "" || txtPassWord.Password != "") //ポートかIP入力なしかつユーザ名入力有ならば
                        {
                            // Here port stays 0, so a proxy given only with user and password is
                            // saved with port 0.
                            if (txtUserId.Text == "")
                            {
                                MessageBox.Error(La.ProxyMessage5);
                                e.Cancel = true;
                                return;
                            }
                            else if (txtPassWord.Password == "")
                            {
                                MessageBox.Error(La.ProxyMessage6);
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                    // Reached only when all checks passed; the address, user and password are
                    // stored exactly as typed, without trimming.
                    proxySetting = true;
                    proxyIp = txtProxyServerIp.Text;
                    proxyUserId = txtUserId.Text;
                    proxyPassword = txtPassWord.Password;
                }
                else
                {
                    // Unchecking the proxy clears every stored proxy value, not just the flag.
                    proxySetting = false;
                    proxyIp = "";
                    proxyUserId = "";
                    proxyPassword = "";
                }

                // Parses the combo's text. With nothing selected the text is empty, int.Parse
                // throws, and Dispatcher.Invoke passes that exception to this thread, so it ends
                // up in e.Error and is shown as SettingMessage2.
                requestTimeout = int.Parse(comboRequestTimeout.Text);

                // The casts need a non-null IsChecked; the constructor always sets one of the
                // three login buttons.
                useADAuthentication = (bool)rbtnUseADAuthentication.IsChecked;
                useMEIDAuthentication = (bool)rbtnUseMEIDAuthentication.IsChecked;
                
            }));

            // Cancellation here comes only from a failed proxy check; the completion handler sees
            // it as e.Cancelled and leaves the dialog open.
            if (e.Cancel)
            {
                return;
            }

            LibConMasConfig.Instance.ServerURL = serverURL;

            // A null credential is stored as an empty string.
            if(String.IsNullOrEmpty(UserId))
            {
                UserId = "";
            }
            LibConMasConfig.Instance.UserId = UserId;

            if(String.IsNullOrEmpty(Password))
            {
                Password = "";
            }
            LibConMasConfig.Instance.Password = Password;

            // Saved as 0 (nothing), 1 (sheet only) or 2 (all), the same values the constructor
            // maps back to the buttons.
            LibConMasConfig.Instance.NameUniqueMode = mode;

            LibConMasConfig.Instance.NetworkMessage = networkMessage;
            LibConMasConfig.Instance.CarbonCopyMessage = carbonCopyMessage;
            LibConMasConfig.Instance.MoveCopyMessage = moveCopyMessage;

            LibConMasConfig.Instance.Expect100Continue = expect100;

            LibConMasConfig.Instance.ExcelFontCheck = excelFontCheck;
            // No control feeds this value, so it stays false and saving always stores false,
            // whatever the constructor was given.
            LibConMasConfig.Instance.ExcelInputMessageCheck = excelInputMessageCheck;

            LibConMasConfig.Instance.ChangeNewExcelFunction = changeNewExcelFunction;

            LibConMasConfig.Instance.SettingVisible = settingVisible;

            LibConMasConfig.Instance.ProxySetting = proxySetting;
            LibConMasConfig.Instance.ProxyServerIp = proxyIp;
            LibConMasConfig.Instance.ProxyPort = port;
            LibConMasConfig.Instance.ProxyUserId = proxyUserId;
            LibConMasConfig.Instance.ProxyPassWord = proxyPassword;

            LibConMasConfig.Instance.RequestTimeout = requestTimeout;

            LibConMasConfig.Instance.UseADAuthentication = useADAuthentication;
            LibConMasConfig.Instance.UseMEIDAuthentication = useMEIDAuthentication;

            // All values are assigned to the shared instance first; SaveGlobal then receives a new
            // IniXml, and the file is written only by ini.Save.
            IniXml ini = new IniXml();
            LibConMasConfig.Instance.SaveGlobal(ini);
            ini.Save(LibConMas.LibConMas.CommonConfigFileName);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends on any path.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ends the overlay before any message box so the dialog can be used again after a
            // failed check or error.
            progress.End();

            // The proxy message was already shown during DoWork, so nothing more is shown here.
            if (e.Cancelled)
            {
                // キャンセルされた
                return;
            }

            if (e.Error != null)
            {
                // エラーが発生した
                MessageBox.Error(La.SettingMessage2, e.Error);
                return;
            }

            // Setting DialogResult closes the modal dialog and tells the caller the settings were
            // saved.
            this.DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching LibConMasConfig; values already saved by an earlier OK are
            // not rolled back.
            this.DialogResult = false;
        }

        /// <summary>
        /// Tests the values on the screen without saving them: a fresh ConMasWebClient gets the
        /// URL, proxy and Expect100 setting from the controls, logs on first when AD login is
        /// chosen, then asks for the library and expects the name "conmas". Any exception is
        /// reported as a failed connection.
        /// </summary>
        private void btnConnectTest_Click(object sender, RoutedEventArgs e)
        {
            string serverURL = "";

            this.Dispatcher.Invoke(new Action(() =>
            {
                if (textURL.Text == "")
                {
                    MessageBox.Error(La.SettingMessage1);
                    return;
                }
                serverURL = textURL.Text.Trim();
            }));

            // A client of its own, so a failed test leaves no trace in the saved configuration.
            ConMasWebClient con = new ConMasWebClient();

            try
            {
                con.ServerUrl = serverURL;

                if (cbxProxySetting.IsChecked == true)
                {
                    int port = 0;
                    if (txtProxyServerIp.Text != "" || txtProxyServerPort.Text != "" || txtUserId.Text != "" || txtPassWord.Password != "")
                    {
                        if (txtProxyServerIp.Text != "" || txtProxyServerPort.Text != "") //ポートかIP入力有なら
                        {
                            if (txtProxyServerIp.Text == "")
                            {
                                MessageBox.Error(La.ProxyMessage2);
                                return;
                            }
                            else if (txtProxyServerPort.Text == "")
                            {
                                MessageBox.Error(La.ProxyMessage3);
                                return;
                            }
                            else
                            {
                                try
                                {
                                    port = int.Parse(txtProxyServerPort.Text);
                                }
                                catch
                                {
                                    MessageBox.Error(La.ProxyMessage4);
                                    return;
                                }
                            }
                        }
                        else if (txtUserId.Text != "" || txtPassWord.Password != "") //ポートかIP入力なしかつユーザ名入力有ならば
                        {
                            if (txtUserId.Text == "")
                            {
                                MessageBox.Error(La.ProxyMessage5);
                                return;
                            }
                            else if (txtPassWord.Password == "")
                            {
                                MessageBox.Error(La.ProxyMessage6);
                                return;
                            }
                        }
                    }
                    // Uses the same proxy checks as saving but returns straight away on failure;
                    // port is 0 when only user and password were given.
                    con.ProxySetting(true, txtProxyServerIp.Text, port, txtUserId.Text, txtPassWord.Password);
                }
                else
                {
                     // With the proxy off, the typed address and user are still handed over,
                     // together with the false flag and port 0.
                     con.ProxySetting(false, txtProxyServerIp.Text, 0, txtUserId.Text, txtPassWord.Password);
                }

                con.Expect100Continue = (bool)cbxExpect100Continue.IsChecked;

                // Only the AD path logs on first, and only there is the timeout from the combo
                // applied to the client.
                if ((bool)rbtnUseADAuthentication.IsChecked)
                {
                    con.Expect100Continue = (bool)cbxExpect100Continue.IsChecked;
                    con.Command = "Login";
                    con.Client = "Designer";
                    con.AppVersion = "999.9.9999";
                    con.TermId = "Test";
                    // Throws on an empty combo text; that is caught below and reported as a failed
                    // connection.
                    con.Timeout = int.Parse(comboRequestTimeout.Text);
                    con.UseADAuthentication = true;

                    con.RequestLogon();
                }

                // Success means the root library's name is exactly "conmas"; any other name, or a
                // null result that throws, counts as a failed connection.
                if (con.RequestLibrary("", 0).Name.ToString() == "conmas")
                {
                    MessageBox.Info(La.SettingMessage3);
                }
                else
                {
                    MessageBox.Error(La.SettingMessage4);
                }
            }
            catch
            {
                // With an empty URL no failure message is shown in the catch.
                if (textURL.Text != "")
                {
                    MessageBox.Error(La.SettingMessage4);
                }
            }
        }

        /// <summary>
        /// Reads the licence text from the candidate paths around the executable and shows it in a
        /// modal TextWindow owned by this dialog.
        /// </summary>
        private void textBlockLicenses_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            /*
             * Due to the installation directory configuration,
             * there are multiple base directory options.
             * multiple path options are provided
             */

            string documentText = "";

            // コマンドラインの引数を受け取る（結果的にファイルパスとなる）
            string exePath = System.Environment.GetCommandLineArgs()[0];
            // ファイルパスからディレクトリ名のみを切り出し
            var dir = Path.GetDirectoryName(exePath);

            string[] candidatePaths =
            {
                Path.Combine(dir,"..\\doc\\license.txt"),           // start is in 'bin' or 'DEBUG'(Infra Structure, VS use if configuration is multi layers, ex. Infra)
                Path.Combine(dir,"..\\..\\..\\..\\license.txt"),      // start is in 'bin/DEBUG' or 'Debug'(Infra Structure)
                Path.Combine(dir,"..\\license.txt"),                // start is in 'DEBUG' (Visual Studio use if configuration is one layer)
                Path.Combine(dir,"..\\..\\license.txt")             // start is in 'GEBUG' (Visual Studio use if configuration is one layer)
            };

            // The loop has no break, so the last existing path in the list wins. For example, if
            // both "..\doc\license.txt" and "..\license.txt" exist, the latter is shown; if none
            // exist, the window opens empty.
            foreach (string path in candidatePaths)
            {
                if (File.Exists(path))
                {
                    // ライセンス文を読み込む
                    documentText = File.ReadAllText(path);
                }
            }

            // Owner is set before ShowDialog so that CenterOwner can place the window over this
            // dialog.
            TextWindow win = new TextWindow();
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.Text = documentText;
            win.Header = La.TxtAboutLicenses;
            win.ShowDialog();
        }
        
        private void txtbOnlineHelp_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Hands the help address from the language file to the shell, which opens it with its
            // default handler.
            System.Diagnostics.Process.Start(La.UrlOnlineHelp);
        }

        /// <summary>
        /// Lets the user pick a settings file and take its URL and credentials; a non-empty URL
        /// must first be confirmed for overwriting.
        /// </summary>
        private void btnLoadSettingFile_Click(object sender, RoutedEventArgs e)
        {
            // Clears any wait cursor so the confirmation is shown with the normal pointer.
            System.Windows.Input.Mouse.OverrideCursor = null;
            if (!string.IsNullOrEmpty(textURL.Text))
            {
                // Only asked when a URL is already entered; answering No leaves everything
                // unchanged.
                var result = MessageBox.YesNo(La.SettingMessage5);
                if (result.No)
                {
                    return;
                }
            }

            // The wait cursor stays on during the file dialog and the load, and is cleared again
            // on every path after a file is chosen or the dialog is cancelled.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            Microsoft.Win32.OpenFileDialog ofDialog = new Microsoft.Win32.OpenFileDialog();
            // Only files with the .ircf extension are offered.
            ofDialog.Filter = "(*.ircf)|*.ircf;";
            ofDialog.Title = La.ExcelMessage14;
            ofDialog.RestoreDirectory = true;

            if (ofDialog.ShowDialog() == true)
            {
                // Path.Combine with a single argument returns the chosen file name unchanged.
                LoadSettingFile(System.IO.Path.Combine(ofDialog.FileName));
            }

            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Parses the file as JSON and takes only the first entry of Server.Servers: its URL goes
        /// into the URL box, its UserID and Password into the private credential fields. All other
        /// settings on screen are left as they are, and nothing is saved until OK.
        /// </summary>
        private void LoadSettingFile(string stFilePath)
        {
            try
            {
                // The whole file is read as UTF-8 text; invalid JSON throws into the outer catch.
                var settingFile = DynamicJson.Parse(File.ReadAllText(@stFilePath, System.Text.Encoding.GetEncoding("utf-8")));
                // A missing Server or Servers key, or an empty Servers array, throws into the
                // outer catch before the URL box is changed.
                var setServer = settingFile.Server.Servers[0];
                var url = setServer.URL;
                textURL.Text = url;

                try
                {
                    // A missing key clears that credential, so a file without credentials removes
                    // the ones held before; an error while reading them clears both and keeps the
                    // URL already taken.
                    if (setServer.IsDefined("UserID"))
                    {
                        UserId = setServer.UserID;
                    }
                    else
                    {
                        UserId = "";
                    }

                    if (setServer.IsDefined("Password"))
                    {
                        Password = setServer.Password;
                    }
                    else
                    {
                        Password = "";
                    }
                }
                catch
                {
                    UserId = "";
                    Password = "";
                }
            }
            catch
            {
                // Clears the wait cursor before the error box, because btnLoadSettingFile_Click
                // clears it only after this method returns.
                System.Windows.Input.Mouse.OverrideCursor = null;
                MessageBox.Error(La.SettingMessage6);
            }
        }
    }

}
