/*
 * Copies a finished job's CSV and XDW to destination folders, optionally on a network share
 * reached under other credentials. interfaceAWFM reads csvFolder, xdwFolder and an optional
 * sharedFolder block from the job XML. When credentials are given, impersonateValidUser logs on
 * through LogonUserA and DuplicateToken and impersonates that user, and Connect opens the UNC path
 * with WNetAddConnection2 before the files beside the PDF are copied. The _isConnect and
 * _impersonation flags set on the way are what Dispose reads to cancel the connection and undo
 * impersonation, so callers wrap the object in using. On non-Windows platforms logon and
 * connection are skipped.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 共有フォルダへ差分ファイルを渡す為のClass
    /// </summary>
    public class ConnectSharedFolder : IDisposable
    {
        // ==================================
        // Windows APIの定数
        // ==================================
        public const int LOGON32_LOGON_INTERACTIVE = 2;
        /// <summary>
        /// Both constants are passed to LogonUserA as the logon type and provider.
        /// </summary>
        public const int LOGON32_PROVIDER_DEFAULT = 0;
        // ==================================
        // Windows APIの構造体
        // ==================================
        internal struct NETRESOURCE
        {
            /// <summary>
            /// Field order and types follow the Win32 NETRESOURCE layout, because the struct is
            /// passed by ref to WNetAddConnection2; changing the order breaks marshalling.
            /// </summary>
            public int dwScope;

            public int dwType;

            public int dwDisplayType;

            public int dwUsage;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLocalName;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpRemoteName;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpComment;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpProvider;
        }

        /// <summary>
        /// Set only by a successful impersonateValidUser, and dereferenced by undoImpersonation.
        /// </summary>
        private WindowsImpersonationContext impersonationContext;

        private string _path;

        private string _usr;

        private string _psw;

        private string _domain;

        /// <summary>
        /// Set by Connect after the Windows connection calls have run; Dispose and DisConnect
        /// cancel only when it is set.
        /// </summary>
        private bool _isConnect;

        /// <summary>
        /// True only when the latest impersonateValidUser call reported success; Dispose undoes
        /// impersonation only in that case.
        /// </summary>
        private bool _impersonation;

        /// <summary>
        /// Windows以外(Mono/Linux)には mpr.dll / advapi32.dll / kernel32.dll が無いため、
        /// ログオン・偽装・ネットワーク接続は行わず、共有フォルダは既にマウント済みのフォルダとして扱う
        /// </summary>
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// 共有フォルダを閉める
        /// </summary>
        /// <param name="lpName"></param>
        /// <param name="dwFlags"></param>
        /// <param name="fForce"></param>
        /// <returns></returns>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetCancelConnection2")]

        private static extern int WNetCancelConnection2(string lpName, int dwFlags, bool fForce);

        /// <summary>
        /// 共有フォルダをOpenする
        /// </summary>
        /// <param name="lpNetResource"></param>
        /// <param name="lpPassword"></param>
        /// <param name="lpUsername"></param>
        /// <param name="dwFlags"></param>
        /// <returns></returns>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetAddConnection2")]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource, string lpPassword, string lpUsername, int dwFlags);

        /// <summary>
        /// 指定したユーザーでログオンする
        /// </summary>
        /// <param name="lpszUserName"></param>
        /// <param name="lpszDomain"></param>
        /// <param name="lpszPassword"></param>
        /// <param name="dwLogonType"></param>
        /// <param name="dwLogonProvider"></param>
        /// <param name="phToken"></param>
        /// <returns></returns>
        [DllImport("advapi32.dll")]
        public static extern int LogonUserA(String lpszUserName, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// トークンを複製する
        /// </summary>
        /// <param name="hToken"></param>
        /// <param name="impersonationLevel"></param>
        /// <param name="hNewToken"></param>
        /// <returns></returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        /// <summary>
        /// なりすましたスレッドを元に戻す
        /// </summary>
        /// <returns></returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool RevertToSelf();

        /// <summary>
        /// ハンドルを閉じる
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConnectSharedFolder()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">共有フォルダアドレス</param>
        /// <param name="username">ユーザー名</param>
        /// <param name="password">パスワード</param>
        public ConnectSharedFolder(string path, string username, string password)
        {
            // This constructor impersonates right away and records the result in _impersonation,
            // so Dispose undoes this impersonation.
            this._path = path;
            this._usr = username;
            this._psw = password;

            // The domain is passed as null here, so LogonUserA receives no domain.
            _impersonation = impersonateValidUser(_usr, null, password);
        }

        /// <summary>
        /// 切断
        /// </summary>
        public void Dispose()
        {
            // Each cleanup step swallows its own exception, so a failed cancel still lets the
            // impersonation undo run.
            try
            {
                if (_isConnect)
                {
                    WNetCancelConnection2(_path, 0, false);
                }
            }
            catch { }

            try
            {
                if (_impersonation)
                {
                    undoImpersonation();
                }
            }
            catch { }
        }

        /// <summary>
        /// 偽装
        /// </summary>
        /// <param name="domain">ドメイン名</param>
        /// <returns></returns>
        public void Impersonate(string domain = null)
        {
            // The domain is remembered, and _impersonation becomes true only when logon succeeded.
            _domain = domain;
            // Uses the stored _usr and _psw, so it only has credentials after the three-argument
            // constructor or after interfaceAWFM has set them.
            _impersonation = impersonateValidUser(_usr, _domain, _psw);
        }

        /// <summary>
        /// 共有フォルダに接続する
        /// </summary>
        public void Connect()
        {
            //NETRESOURCE構造体の作成
            NETRESOURCE nr = new NETRESOURCE();
            //****************************
            //共有名
            //****************************
            //データの種類：ディスク上の共有
            nr.dwType = 1;
            nr.dwScope = 0;
            nr.dwDisplayType = 0;
            nr.dwUsage = 0;
            // An empty local name makes the connection without assigning a drive letter.
            nr.lpLocalName = "";

            //UNC名
            nr.lpRemoteName = this._path;
            nr.lpProvider = "";

            //パスワード
            string pass = this._psw;

            //ユーザー名
            string user = this._usr;

            //****************************
            //オプション設定
            //****************************
            int flag = 0;

            // Returning here skips every mpr.dll call and leaves _isConnect false, so Dispose does
            // not call it either.
            if (!IsWindows)
            {
                return;
            }

            //****************************
            //接続済みであれば、切断
            //****************************
            WNetCancelConnection2(this._path, 0, true);

            //****************************
            //ネットワークドライブに接続
            //****************************
            WNetAddConnection2(ref nr, pass, user, flag);

            this._isConnect = true;
        }

        /// <summary>
        /// 共有フォルダから切断する
        /// </summary>
        public void DisConnect()
        {
            // _isConnect is not cleared here, so Dispose later sends the same cancel again.
            if (this._isConnect)
            {
                WNetCancelConnection2(this._path, 0, false);
            }
        }

        /// <summary>
        /// 偽装
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="domain"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool impersonateValidUser(String userName, String domain, String password)
        {
            WindowsIdentity tempWindowsIdentity;
            IntPtr token = IntPtr.Zero;
            IntPtr tokenDuplicate = IntPtr.Zero;

            if (!IsWindows)
            {
                // Returns before any advapi32.dll call, which leaves _impersonation false and
                // Dispose with nothing to undo.
                return false;
            }

            // DllImportで方法を提供したAdvapi32.dllのLogonUser関数を使用する
            // クローンのアカウントのセキュリティ例外に該当しないように、RevertToSelfメソッドを読んで、最初にその返値がTrueであることを確認する

            if (RevertToSelf())
            {
                // A nonzero return means logon succeeded and token holds the new handle.
                if (LogonUserA(userName, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref token) != 0)
                {
                    //impersonateValidUserという方法が、そのメソッドの使用者のユーザーのウィンドウズシステムのメカニズムにより偽装することを許できるトークンを得る
                    //システムトークンの属性 EXECUTIVE_TYPE.SecurityImpersonation がクローンのアカウントを許す

                    if (DuplicateToken(token, 2, ref tokenDuplicate) != 0)
                    {
                        tempWindowsIdentity = new WindowsIdentity(tokenDuplicate);

                        //impersonateValidUserという方法は、偽装されたユーザーのWindowsIdentityオブジェクトの再分解に記述を利用する

                        impersonationContext = tempWindowsIdentity.Impersonate();

                        // On success both handles are closed here, and the stored context is what
                        // undoImpersonation later reverses.
                        if (impersonationContext != null)
                        {
                            //トークンのハンドルを閉じる

                            CloseHandle(token);
                            CloseHandle(tokenDuplicate);
                            return true;
                        }
                    }
                }
            }

            // Any step that failed ends here, closing whichever handles were opened; RevertToSelf
            // may already have run, so the thread then runs as the process identity.
            if (token != IntPtr.Zero)
            {
                CloseHandle(token);
            }

            if (tokenDuplicate != IntPtr.Zero)
            {
                CloseHandle(tokenDuplicate);
            }

            return false;
        }

        /// <summary>
        /// 偽装取り消し
        /// </summary>
        private void undoImpersonation()
        {
            // Requires a non-null impersonationContext, which holds whenever _impersonation is
            // true.
            impersonationContext.Undo();
        }

        /// <summary>
        /// AWFMインターフェース
        /// </summary>
        /// <param name="xAwfm">XML</param>
        public void interfaceAWFM(XElement xAwfm)
        {
            try
            {
                //パースエラー対応
                if (xAwfm.Element("csvFolder") == null || xAwfm.Element("xdwFolder") == null)
                {
                    // Without both folder elements nothing is copied, but the caller still treats
                    // the job as successful.
                    return;
                }

                //CSVパス（引数） 
                string csvFolder = xAwfm.Element("csvFolder").Value;

                //XDWパス（引数） 
                string xdwFolder = xAwfm.Element("xdwFolder").Value;

                // Credentials come from the XML only when sharedFolder is present; this
                // impersonation is recorded in _impersonation, so Dispose undoes it.
                if (xAwfm.Element("sharedFolder") != null)
                {
                    //共有フォルダパス 
                    _path = xAwfm.Element("sharedFolder").Element("path").Value;

                    //ユーザー
                    _usr = xAwfm.Element("sharedFolder").Element("user").Value;

                    //パスワード
                    _psw = xAwfm.Element("sharedFolder").Element("pass").Value;

                    // Credentials from the XML replace any given to the constructor, and the
                    // result is recorded so Dispose can undo it.
                    _impersonation = impersonateValidUser(_usr, null, _psw);

                }

                //共有フォルダ接続
                if (!string.IsNullOrEmpty(_path))
                {
                    // An empty _path means the destination folders are used as local paths with no
                    // connection.
                    Connect();
                }

                //ファイルコピー（CSV) 

                if (csvFolder.Length > 0 && xAwfm.Element("variables").Element("pdfpath").Value.Length > 0 && xdwFolder.Length > 0)
                {
                    // The CSV copy needs a pdfpath, csvFolder and xdwFolder that are all
                    // non-empty; a missing destination folder is created first.
                    if (!System.IO.Directory.Exists(csvFolder))
                    {
                        System.IO.Directory.CreateDirectory(csvFolder);
                    }
                    // With a pdfpath of …/job1.pdf, the source is …/job1_dataoutput.csv and the
                    // target is csvFolder plus "job1.xdw.csv"; csvFolder is concatenated, so it
                    // must end with a separator, and an existing target is overwritten.
                    System.IO.File.Copy(System.IO.Path.ChangeExtension(xAwfm.Element("variables").Element("pdfpath").Value, null) + "_dataoutput.csv", csvFolder + System.IO.Path.ChangeExtension(System.IO.Path.GetFileName(xAwfm.Element("variables").Element("pdfpath").Value), ".xdw") + ".csv", true);

                }
                //ファイルコピー（XDW) 
                if (xAwfm.Element("variables").Element("pdfpath").Value.Length > 0 && xdwFolder.Length > 0)
                {
                    if (!System.IO.Directory.Exists(xdwFolder))
                    {
                        System.IO.Directory.CreateDirectory(xdwFolder);
                    }
                    // With a pdfpath of …/job1.pdf, …/job1.xdw is copied to xdwFolder plus
                    // "job1.xdw", overwriting any existing file.
                    System.IO.File.Copy(System.IO.Path.ChangeExtension(xAwfm.Element("variables").Element("pdfpath").Value, ".xdw"), xdwFolder + System.IO.Path.GetFileName(System.IO.Path.ChangeExtension(xAwfm.Element("variables").Element("pdfpath").Value, ".xdw")), true);
                }
            }
            catch (Exception e)
            {
                // Rethrown so the caller's catch logs the error and counts the job as a failure.
                throw e;
            }
        }
    }
}
