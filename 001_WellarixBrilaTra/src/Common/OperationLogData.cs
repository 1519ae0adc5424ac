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
