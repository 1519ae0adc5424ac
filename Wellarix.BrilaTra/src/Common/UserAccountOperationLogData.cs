/*
 * A serializable record for one user-account operation log entry. It holds the user, the terminal
 * and physical ID, the client address and the application kind, plus the operation type, its
 * content and the time. A nested SearchData object carries the filter conditions for listing such
 * entries, and OrderString carries the sort order. The enums list the operation types, content
 * kinds and application kinds, but the record's fields hold plain strings, and nothing in this
 * class converts between the two.
 */
#region using
using System;
using System.Web;
using System.Xml.Serialization;
using Wellarix.Standard;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ログインデータクラスです。
    /// </summary>
    [Serializable()]
    public class UserAccountOperationLogData
    {
        /// <summary>ログインID</summary>
        public string log_id { get; set; }

        /// <summary>SQL発行操作タイプ</summary>
        public string operation_type { get; set; }

        /// <summary>内容</summary>
        public string operation_content { get; set; }

        /// <summary>
        /// アプリケーションタイプ
        /// </summary>
        public string app_type { get; set; }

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

        /// <summary>ログインクライアントアドレス</summary>
        public string client_ip_address { get; set; }

        /// <summary>ログイン時刻</summary>
        public DateTime? log_time { get; set; }

        /// <summary>
        /// 最終更新者
        /// </summary>
        public string update_user_id { get; set; }

        /// <summary>検索条件</summary>
        public SearchData SearchChild { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserAccountOperationLogData()
        {
            // SearchChild is created here so callers can set search flags without a null check. A
            // new record therefore starts with all three operation-type flags true, every app-type
            // flag false, and the text and date conditions null.
            SearchChild = new SearchData();
        }
        
        /// <summary>ソート順文字列</summary>
        public string OrderString { get; set; }

        /// <summary>操作タイプ</summary>
        public enum OperationType
        {
            /// <summary>
            /// The members take implicit values Insert=0, Update=1 and Delete=2. Because
            /// operation_type is a string, the class does not fix whether the name or the number is
            /// stored, and reordering these members would change their numbers.
            /// </summary>
            Insert,
            Update,
            Delete,
        }

        /// <summary>操作タイプ</summary>
        public enum OperationLoginContent
        {
            /// <summary>ユーザ登録</summary>
            RegistUser,
            /// <summary>ユーザ更新</summary>
            UpdatetUser,
            /// <summary>ユーザ名</summary>
            UpdatetUserName,
            /// <summary>パスワード</summary>
            UpdatetUserPassWd,
            /// <summary>メールアドレス</summary>
            UpdatetUserEmail,
            /// <summary>開始日</summary>
            UpdatetUserStartTime,
            /// <summary>終了日</summary>
            UpdatetUserEndTime,
            /// <summary>決裁者区分</summary>
            UpdatetUserApprovalSign,
            /// <summary>アミ・ボイス</summary>
            UpdatetUserAmiVoiceEnable,
            /// <summary>ユーザグループ</summary>
            UpdatetUserGroup,
            /// <summary>ユーザ削除</summary>
            DeleteUser
        }

        /// <summary>アプリケーションタイプ</summary>
        public enum AppType
        {
            /// <summary>デザイナー</summary>
            Designer,
            /// <summary>タブレット</summary>
            Tablet,
            /// <summary>管理ツール</summary>
            Manager,
            /// <summary>連携API</summary>
            Api
        }

        /// <summary>
        /// 検索条件データクラスです。
        /// </summary>
        public class SearchData
        {
            /// <summary>SQL発行操作タイプ(登録)</summary>
            public bool OperationTypeInsert { get; set; }

            /// <summary>SQL発行操作タイプ(更新)</summary>
            public bool OperationTypeUpdate { get; set; }

            /// <summary>SQL発行操作タイプ(削除)</summary>
            public bool OperationTypeDelete { get; set; }

            /// <summary>アプリケーションタイプ(デザイナー)</summary>
            public bool AppTypeDesigner { get; set; }

            /// <summary>アプリケーションタイプ(タブレット)</summary>
            public bool AppTypeTablet { get; set; }

            /// <summary>アプリケーションタイプ(管理ツール)</summary>
            public bool AppTypeManager { get; set; }

            /// <summary>アプリケーションタイプ(連携API)</summary>
            public bool AppTypeApi { get; set; }

            /// <summary>ユーザID</summary>
            public string UserId { get; set; }

            /// <summary>ユーザ名</summary>
            public string UserName { get; set; }

            /// <summary>端末ID</summary>
            public string TermId { get; set; }

            /// <summary>物理ID</summary>
            public string PhysicalId { get; set; }

            /// <summary>端末名</summary>
            public string TermName { get; set; }

            /// <summary>ログインクライアントアドレス</summary>
            public string ClientAddress { get; set; }

            /// <summary>ログイン時刻From</summary>
            public DateTime? TimeFrom { get; set; }

            /// <summary>ログイン時刻From</summary>
            public DateTime? TimeFromHour { get; set; }

            /// <summary>ログイン時刻To</summary>
            public DateTime? TimeTo { get; set; }

            /// <summary>ログイン時刻To</summary>
            public DateTime? TimeToHour { get; set; }

            /// <summary>
            /// 最終更新者
            /// </summary>
            public string UpdateUserId { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SearchData()
            {
                // Only the operation-type flags start as true, so a fresh search selects every SQL
                // operation type. The app-type flags keep their bool default of false, and every
                // string and DateTime? condition keeps null.
                OperationTypeInsert = true;
                OperationTypeUpdate = true;
                OperationTypeDelete = true;
            }
        }
    }
}
