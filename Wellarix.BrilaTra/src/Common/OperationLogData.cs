#region using
using System;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 操作ログ(ログイン・ログアウト)データクラスです。表 operation_log の1行を表します。
    /// </summary>
    [Serializable()]
    public class OperationLogData
    {
        /// <summary>ログID</summary>
        public string log_id { get; set; }

        /// <summary>操作タイプ(Login/Logout)</summary>
        public string operation_type { get; set; }

        /// <summary>内容(OperationLoginContent/OperationLogoutContent の名前)</summary>
        public string operation_content { get; set; }

        /// <summary>アプリケーションタイプ(UserAccountOperationLogData.AppType の名前)</summary>
        public string app_type { get; set; }

        /// <summary>デバイス種別(クライアント種別)</summary>
        public string device_type { get; set; }

        /// <summary>ユーザID</summary>
        public string user_id { get; set; }

        /// <summary>ユーザ名</summary>
        public string user_name { get; set; }

        /// <summary>端末ID</summary>
        public string term_id { get; set; }

        /// <summary>物理ID</summary>
        public string physical_id { get; set; }

        /// <summary>端末名</summary>
        public string term_name { get; set; }

        /// <summary>端末Appバージョン</summary>
        public string app_version { get; set; }

        /// <summary>クライアントPC名</summary>
        public string client_host_name { get; set; }

        /// <summary>ログインクライアントアドレス</summary>
        public string client_ip_address { get; set; }

        /// <summary>ブラウザ名(プラットフォーム)</summary>
        public string browser_name { get; set; }

        /// <summary>セッションID</summary>
        public string session_id { get; set; }

        /// <summary>ログ時刻</summary>
        public DateTime? log_time { get; set; }

        /// <summary>ログ種別(様式編集・入力帳票編集のログ)</summary>
        public string log_type { get; set; }

        /// <summary>帳票定義ID・帳票ID(様式編集・入力帳票編集のログ)</summary>
        public int? FormId { get; set; }

        /// <summary>帳票定義名・帳票名(様式編集・入力帳票編集のログ)</summary>
        public string FormName { get; set; }

        /// <summary>自動採番の値(入力帳票編集のログ)</summary>
        public string AutoNumberingValue { get; set; }

        /// <summary>自動採番のメッセージ(入力帳票編集のログ)</summary>
        public string AutoNumberingMessage { get; set; }

        /// <summary>検索条件</summary>
        public SearchData SearchChild { get; set; }

        /// <summary>
        /// コンストラクタ(検索条件はすべて選択された状態で作成)
        /// </summary>
        public OperationLogData()
        {
            SearchChild = new SearchData();
        }

        /// <summary>
        /// 検索条件データクラスです。選択を外した操作タイプ・アプリ種別・デバイス種別のログは除かれます。
        /// </summary>
        [Serializable()]
        public class SearchData
        {
            /// <summary>操作タイプ(ログイン)</summary>
            public bool OperationTypeLogin { get; set; } = true;

            /// <summary>操作タイプ(ログアウト)</summary>
            public bool OperationTypeLogout { get; set; } = true;

            /// <summary>アプリケーションタイプ(デザイナー)</summary>
            public bool AppTypeDesigner { get; set; } = true;

            /// <summary>アプリケーションタイプ(タブレット)</summary>
            public bool AppTypeTablet { get; set; } = true;

            /// <summary>アプリケーションタイプ(管理ツール)</summary>
            public bool AppTypeManager { get; set; } = true;

            /// <summary>アプリケーションタイプ(連携API)</summary>
            public bool AppTypeApi { get; set; } = true;

            /// <summary>デバイス種別(iPad)</summary>
            public bool DeviceTypeiPad { get; set; } = true;

            /// <summary>デバイス種別(Windows)</summary>
            public bool DeviceTypeWindows { get; set; } = true;

            /// <summary>ユーザID(部分一致)</summary>
            public string UserId { get; set; }

            /// <summary>ユーザ名(部分一致)</summary>
            public string UserName { get; set; }

            /// <summary>端末名(部分一致)</summary>
            public string TermName { get; set; }

            /// <summary>ログ種別(様式編集・入力帳票編集のログ)</summary>
            public string LogType { get; set; }

            /// <summary>帳票定義ID・帳票ID(様式編集・入力帳票編集のログ)</summary>
            public int? FormId { get; set; }

            /// <summary>帳票定義名・帳票名(部分一致、様式編集・入力帳票編集のログ)</summary>
            public string FormName { get; set; }

            /// <summary>ログ時刻From</summary>
            public DateTime? TimeFrom { get; set; }

            /// <summary>ログ時刻To</summary>
            public DateTime? TimeTo { get; set; }
        }

        /// <summary>操作タイプ</summary>
        public enum OperationType
        {
            Login,
            Logout,
        }

        /// <summary>ログイン内容(ConMasWeb、ConMasAPI、ConMasManager のログイン結果)</summary>
        public enum OperationLoginContent
        {
            // ConMasWeb Login
            Login,
            WrongPassword,
            OldVersion,
            StoppedServer,
            BeforeOperationDate,
            AccountLocked,
            UnknownFailure,
            // ConMasWeb FollowLogin
            LoginSuccess,
            LoginFailed,
            LoginFailed_Server,
            LoginFailed_Demo,
            LoginFailed_ClosedDevice,
            LoginFailed_Expired,
            LoginFailed_Strength,
            // ConMasAPI Login/FollowLogin
            LoginApiSuccess,
            LoginApiAuthError,
            LoginApiSystemError,
            LoginApiLockedAccount,
            PasswordExpire,
            MultiLogin,
            ConmasFail,
            // ConMasManager
            OPERATION_LOGIN_0,
            OPERATION_LOGIN_FAILURE,
            OPERATION_LOGIN_ACCOUNT_LOCK,
        }

        /// <summary>ログアウト内容(Session["manualLogout"] に手動ログアウトが入り、無ければタイムアウト)</summary>
        public enum OperationLogoutContent
        {
            /// <summary>セッションタイムアウト</summary>
            Timeout,
            /// <summary>ConMasWeb 手動ログアウト</summary>
            Manual,
            /// <summary>ConMasAPI ログアウト</summary>
            LogoutSuccess,
            /// <summary>ConMasManager ログアウト</summary>
            OPERATION_LOGOUT_0,
        }
    }
}
