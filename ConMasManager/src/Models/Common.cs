using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;

using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;

namespace ConMasManager.Models
{
    /// <summary>
    /// 管理画面共通処理
    /// </summary>
    public partial class Common
    {
        #region 定数

        /// <summary>Web.config の接続文字列名</summary>
        public const string DB_CONNECTION_NAME = "db";

        /// <summary>ルート（グループ・ラベル階層の最上位）。新しいラベルの ID(0)とは別の値</summary>
        public const int PATH_ROOT = -1;

        /// <summary>ID/名称パスの区切り文字</summary>
        public const string PATH_SEPARATE = "/";

        /// <summary>アイコンなしラベル</summary>
        public const int LABEL_NOT_ICON = 0;

        /// <summary>表示番号の初期値</summary>
        public const int DEFAULT_DISPLAY_NUMBER = 1;

        /// <summary>ロケールのセッションキー</summary>
        private const string SESSION_LOCALE = "localSessonKey";

        #endregion

        #region 列挙

        /// <summary>日付・時刻入力の不正種別</summary>
        public enum InvalidDateTimeFormats
        {
            /// <summary>時刻のみ入力（日付なし）</summary>
            DateIsEmpty,
            /// <summary>日付のみ入力（時刻なし）</summary>
            TimeIsEmpty,
            /// <summary>日付または時刻の書式エラー</summary>
            InvalidFormat
        }

        /// <summary>処理結果コード</summary>
        public enum ErrorCode
        {
            Success,
            Unknown,
            RoleError,
            PatchExcelFileNotExists,
            PatchExcelNotExcelFile
        }

        /// <summary>ライセンス種別</summary>
        public enum License
        {
            User,
            Designer,
            iPad,
            Type,
            Scandit
        }

        #endregion

        #region ユーザ・セッション

        /// <summary>
        /// 認証名からユーザIDを取得する（AD認証の「ドメイン\ユーザ」はユーザ部分）
        /// </summary>
        public static string GetUserID(string identityName)
        {
            if (string.IsNullOrEmpty(identityName)) return identityName;
            int index = identityName.LastIndexOf('\\');
            return index < 0 ? identityName : identityName.Substring(index + 1);
        }

        /// <summary>セッションのロケールを取得する</summary>
        public static string getLocal(HttpSessionStateBase session)
        {
            return session == null ? null : (string)session[SESSION_LOCALE];
        }

        /// <summary>現在のリクエストのセッションのロケールを取得する</summary>
        public static string GetLocale()
        {
            HttpSessionState session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            return session == null ? null : (string)session[SESSION_LOCALE];
        }

        /// <summary>ロケールをセッションに設定する</summary>
        public static void setLocaleSession(HttpSessionStateBase session, ConnectionManager cm)
        {
            session[SESSION_LOCALE] = SystemUtil.GetLocale(cm);
        }

        /// <summary>ロケールをセッションに設定する</summary>
        public static void setLocaleSession(HttpSessionState session, ConnectionManager cm)
        {
            setLocaleSession(new HttpSessionStateWrapper(session), cm);
        }

        /// <summary>セッション用作業ディレクトリ名</summary>
        public static string GetSessionDirectory(string sessionId)
        {
            return "ConMasManager_" + sessionId;
        }

        /// <summary>ユーザ名を取得する</summary>
        public static string GetUserName(string userId)
        {
            using (ConnectionManager cm = NewConnection())
            {
                return SystemUtil.GetUserName(cm, userId);
            }
        }

        /// <summary>ユーザ情報（MST_USER）を取得する。存在しない場合はnull</summary>
        public static mst_user UserInfo(string userId)
        {
            using (ConnectionManager cm = NewConnection())
            {
                return new AuthenticationRepository(cm).GetUser(userId);
            }
        }

        /// <summary>操作ログ等で使うユーザ情報を取得する</summary>
        public static UserInfo GetUserInfo(string userId, string locale)
        {
            mst_user user = UserInfo(userId);
            UserInfo info = new UserInfo();
            info.UserId = userId;
            info.CultureName = locale;
            if (user != null)
            {
                info.UserName = user.user_name;
                info.Email = user.e_mail;
                info.ApprovalSign = user.approval_sign;
                info.StartTime = user.use_start_time;
                info.EndTime = user.use_end_time;
            }
            return info;
        }

        /// <summary>ConMas管理者でログインしているか</summary>
        public static bool IsConMasAdminUser()
        {
            return GetUserID(HttpContext.Current.User.Identity.Name) == ConMasUtility.GetConmasAdminUserId();
        }

        /// <summary>システム管理（グループ管理権限）を持つユーザか</summary>
        public static bool IsSystemManagerAdmin(string userId)
        {
            return new GroupRoleManager().IsSystemManagerUser(userId);
        }

        /// <summary>
        /// ログインユーザの所属グループの権限（各権限の最大値）を取得する
        /// </summary>
        public static DataTable GetRole()
        {
            using (ConnectionManager cm = NewConnection())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                string[] roles = {
                    "role_mst_read", "role_mst_update", "role_mst_create", "role_mst_delete",
                    "role_def_approve", "role_def_read", "role_def_update", "role_def_create", "role_def_delete",
                    "role_rep_create", "role_rep_read", "role_rep_update", "role_rep_delete",
                    "role_library_read", "role_library_update", "role_library_create", "role_library_delete",
                    "role_schedule_read", "role_schedule_update", "role_schedule_create", "role_schedule_delete",
                    "role_custom_table_read", "role_custom_table_update", "role_custom_menu_read", "role_custom_menu_update",
                    "role_binder_read", "role_binder_update", "role_binder_delete",
                    "role_mst_user_read", "role_mst_user_update", "role_mst_user_create", "role_mst_user_delete",
                    "role_mst_terminal_read", "role_mst_terminal_update", "role_mst_terminal_create", "role_mst_terminal_delete",
                    "role_mst_system_read", "role_mst_system_update", "role_mst_system_create", "role_mst_system_delete",
                    "role_mst_data_read", "role_mst_data_update", "role_mst_data_create", "role_mst_data_delete",
                    "role_def_read_manager", "role_def_update_manager", "role_def_delete_manager",
                    "role_rep_read_manager", "role_rep_update_manager", "role_rep_delete_manager", "role_rep_super_manager",
                    "role_data_output", "role_auto_generate",
                    "role_label_read_manager", "role_label_create_manager", "role_label_update_manager", "role_label_delete_manager",
                    "role_api_execute" };
                // 所属なしの場合は0行（集計行を返さない）
                command.CommandText = "SELECT " + string.Join(", ", roles.Select(r => "MAX(grp." + r + ") AS " + r))
                    + " FROM mst_group grp"
                    + " WHERE grp.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)"
                    + " HAVING COUNT(*) > 0";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", GetUserID(HttpContext.Current.User.Identity.Name)));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// リクエストごとにシステム権限をセッションに設定する（グループ管理権限）
        /// </summary>
        public static void SetSessionSystemRole()
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx.User == null || string.IsNullOrEmpty(ctx.User.Identity.Name)) return;
            GroupRoleManager grpm = new GroupRoleManager();
            ctx.Session["ROLE_MST_READ"] = grpm.role_mst_read ? "1" : "0";
            ctx.Session["ROLE_MST_UPDATE"] = grpm.role_mst_update ? "1" : "0";
            ctx.Session["ROLE_MST_CREATE"] = grpm.role_mst_create ? "1" : "0";
            ctx.Session["ROLE_MST_DELETE"] = grpm.role_mst_delete ? "1" : "0";
        }

        public static bool IsLibraryRoleRead() { return new GroupRoleManager().role_library_read; }
        public static bool IsLibraryRoleCreate() { return new GroupRoleManager().role_library_create; }
        public static bool IsLibraryRoleUpdate() { return new GroupRoleManager().role_library_update; }
        public static bool IsLibraryRoleDelete() { return new GroupRoleManager().role_library_delete; }
        public static bool IsSchduleRoleRead() { return new GroupRoleManager().role_schedule_read; }
        public static bool IsSchduleRoleCreate() { return new GroupRoleManager().role_schedule_create; }
        public static bool IsSchduleRoleUpdate() { return new GroupRoleManager().role_schedule_update; }
        public static bool IsCustomTableRoleRead() { return new GroupRoleManager().role_custom_table_read; }
        public static bool IsCustomTableRoleMentenance(GroupRoleManager grpm = null) { return (grpm ?? new GroupRoleManager()).role_custom_table_update; }
        public static bool IsCustomMenuRoleRead() { return new GroupRoleManager().role_custom_menu_read; }
        public static bool IsCustomMenuRoleMentenance() { return new GroupRoleManager().role_custom_menu_update; }
        public static bool IsBinderRoleRead() { return new GroupRoleManager().role_binder_read; }
        public static bool IsBinderRoleSetting() { return new GroupRoleManager().role_binder_update; }
        public static bool IsBinderRoleDelete(GroupRoleManager grpm = null) { return (grpm ?? new GroupRoleManager()).role_binder_delete; }

        /// <summary>グループ自動設定（SYSTEM_ROLE_SETTING / ENABLE）が有効か</summary>
        public static bool GetSystemEnableRole()
        {
            return GetMstCommonValue("SYSTEM_ROLE_SETTING", "ENABLE") == "1";
        }

        /// <summary>ライセンス数・種別を取得する（未設定は0）</summary>
        public static int GetLicense(License license)
        {
            LicenseManager lm = new LicenseManager();
            switch (license)
            {
                case License.User: return lm.User ?? 0;
                case License.Designer: return lm.Designer ?? 0;
                case License.iPad: return lm.iPad ?? 0;
                case License.Scandit: return lm.ScanditTerminal ?? 0;
                default:
                    int type;
                    return int.TryParse(lm.Type, out type) ? type : 0;
            }
        }

        /// <summary>当ユーザのこの端末での自動ロック（帳票・定義）を解除する</summary>
        public static void UnAutoLock(string userId, ConnectionManager cm)
        {
            foreach (string table in new[] { "REP_LOCK", "DEF_LOCK" })
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();
                    cmd.CommandText = "DELETE FROM " + table + " WHERE user_id = :USER_ID AND sys_regist_user = :USER_ID AND sys_regist_term = :SYS_REGIST_TERM ";
                    cmd.Parameters.Add(DbFactory.CreateParameter("USER_ID", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", Environment.MachineName));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Cookieに値を保存する</summary>
        public static void SaveCookieValue(string key, string value)
        {
            HttpCookie cookie = new HttpCookie(key, value);
            cookie.Expires = DateTime.Now.AddYears(1);
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        /// <summary>IE8以前のブラウザか</summary>
        public static bool IsIE8Browser()
        {
            HttpBrowserCapabilities browser = HttpContext.Current.Request.Browser;
            return browser != null && browser.Browser == "IE" && browser.MajorVersion <= 8;
        }

        #endregion

        #region 共通マスタ

        /// <summary>
        /// 共通マスタ（MST_COMMON）を取得する。空の条件は絞り込まない
        /// </summary>
        public static List<mst_common> GetMstCommon(string comKey, string comIndex = "", string comName = "", string locale = "")
        {
            using (ConnectionManager cm = NewConnection())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT com_id, com_key, com_index, com_name, com_value, com_locale FROM mst_common WHERE com_key = :com_key";
                command.Parameters.Add(DbFactory.CreateParameter("com_key", comKey));
                if (!string.IsNullOrEmpty(comIndex))
                {
                    command.CommandText += " AND com_index = :com_index";
                    command.Parameters.Add(DbFactory.CreateParameter("com_index", int.Parse(comIndex)));
                }
                if (!string.IsNullOrEmpty(comName))
                {
                    command.CommandText += " AND com_name = :com_name";
                    command.Parameters.Add(DbFactory.CreateParameter("com_name", comName));
                }
                if (!string.IsNullOrEmpty(locale))
                {
                    command.CommandText += " AND com_locale = :com_locale";
                    command.Parameters.Add(DbFactory.CreateParameter("com_locale", locale));
                }
                command.CommandText += " ORDER BY com_index";
                List<mst_common> list = new List<mst_common>();
                foreach (DataRow row in CommandUtility.GetDataSet(command).Tables[0].Rows)
                {
                    list.Add(new mst_common
                    {
                        com_id = int.Parse(row["com_id"].ToString()),
                        com_key = row["com_key"].ToString(),
                        com_index = int.Parse(row["com_index"].ToString()),
                        com_name = row["com_name"].ToString(),
                        com_value = row["com_value"].ToString(),
                        com_locale = row["com_locale"].ToString(),
                    });
                }
                return list;
            }
        }

        /// <summary>
        /// 共通マスタの値を更新する（なければ登録する）。呼び出し元のトランザクション内で実行する
        /// </summary>
        public void UpdateMstCommonValue(ConnectionManager cm, string comKey, string comName, string comValue, int comIndex)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "UPDATE mst_common SET com_value = :com_value, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = CURRENT_TIMESTAMP"
                    + " WHERE com_key = :com_key AND com_name = :com_name";
                command.Parameters.Add(DbFactory.CreateParameter("com_value", comValue));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", GetUserID(HttpContext.Current.User.Identity.Name)));
                command.Parameters.Add(DbFactory.CreateParameter("com_key", comKey));
                command.Parameters.Add(DbFactory.CreateParameter("com_name", comName));
                if (command.ExecuteNonQuery() > 0) return;

                command.CommandText = "INSERT INTO mst_common (com_key, com_index, com_name, com_value, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:com_key, :com_index, :com_name, :com_value, :term, :user_id, CURRENT_TIMESTAMP, :term, :user_id, CURRENT_TIMESTAMP)";
                command.Parameters.Add(DbFactory.CreateParameter("com_index", comIndex));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>文字コードの選択リスト（既定値はロケールの ENCODING）</summary>
        public static SelectListEx GetEncodingList(ConnectionManager cm, string locale, string selectedValue = "")
        {
            var encodingList = new SelectListData(cm).GetList(SelectListData.Target.ENCODING_TYPE, true);
            if (string.IsNullOrEmpty(selectedValue))
                selectedValue = GetMstCommon("ENCODING", "", "", locale).First().com_value;
            return new SelectListEx(encodingList, "Value", "Text", selectedValue);
        }

        /// <summary>DBの現在日時（秒まで）を表すSQL式</summary>
        public static string GetNowSqlYYYYMMDDHHMISS(ConnectionManager cm)
        {
            return "TO_TIMESTAMP(TO_CHAR(CURRENT_TIMESTAMP, 'YYYYMMDDHH24MISS'), 'YYYYMMDDHH24MISS')";
        }

        #endregion

        #region 値の変換・チェック

        /// <summary>nullの場合は代替値を返す</summary>
        public static string Nvl(string value, string replace)
        {
            return value ?? replace;
        }

        /// <summary>nullを空文字に置き換える</summary>
        public static string ReplaceNullToEmpty(string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>改行コードをLFに揃える</summary>
        public static string ReplaceReturnCode(string value)
        {
            return value == null ? null : value.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        /// <summary>数値に変換する。変換できない場合は既定値を変換する</summary>
        public static int ParseInt(string value, string defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : int.Parse(defaultValue);
        }

        /// <summary>並び順の値（数値でない・未設定は最後）</summary>
        public static int GetSortVal(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : int.MaxValue;
        }

        /// <summary>数値かどうか</summary>
        public static bool IsNumber(string value)
        {
            decimal result;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>日付（yyyy/MM/dd）かどうか</summary>
        public static bool IsDate(string value)
        {
            DateTime result;
            return DateTime.TryParseExact(value, new[] { "yyyy/MM/dd", "yyyy/M/d" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }

        /// <summary>時刻（HH:mm）かどうか</summary>
        public static bool IsTime(string value)
        {
            DateTime result;
            return DateTime.TryParseExact(value, new[] { "HH:mm", "H:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }

        /// <summary>
        /// 日付・時刻の組を検査する。両方空または正しい場合はnull
        /// </summary>
        public static InvalidDateTimeFormats? ReturnInvalidDateTimeFormats(string date, string time)
        {
            bool dateEmpty = string.IsNullOrEmpty(date);
            bool timeEmpty = string.IsNullOrEmpty(time);
            if (dateEmpty && timeEmpty) return null;
            if (dateEmpty) return InvalidDateTimeFormats.DateIsEmpty;
            if (timeEmpty) return InvalidDateTimeFormats.TimeIsEmpty;
            if (!IsDate(date) || !IsTime(time)) return InvalidDateTimeFormats.InvalidFormat;
            return null;
        }

        /// <summary>日付・時刻の不正種別のメッセージ</summary>
        public static string ReturnErrorMessageForInvalidDateTimeFormats(InvalidDateTimeFormats? format)
        {
            switch (format)
            {
                case InvalidDateTimeFormats.DateIsEmpty: return IRResource.ErrorDateFormat;
                case InvalidDateTimeFormats.TimeIsEmpty: return IRResource.ErrorTimeFormat;
                default: return IRResource.errorNotDate;
            }
        }

        /// <summary>画像として読めるストリームか（読取位置は先頭に戻す）</summary>
        public static bool IsImage(Stream stream)
        {
            try
            {
                using (System.Drawing.Image.FromStream(stream, false, false)) { }
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            finally
            {
                stream.Position = 0;
            }
        }

        /// <summary>画像をbase64文字列にする</summary>
        public static string ImageToStr(Stream stream)
        {
            return Wellarix.BrilaTra.Common.ReportUtils.ImageToStr(stream);
        }

        /// <summary>URLを結合する</summary>
        public static string UrlCombine(string baseUrl, string relative)
        {
            return baseUrl.TrimEnd('/') + "/" + relative.TrimStart('/');
        }

        /// <summary>アクセス元端末のOS種別（windows / ios / other）</summary>
        public static string GetOsType()
        {
            string userAgent = HttpContext.Current.Request.UserAgent ?? string.Empty;
            if (Regex.IsMatch(userAgent, "iPad|iPhone|iPod")) return "ios";
            if (userAgent.Contains("Windows")) return "windows";
            return "other";
        }

        #endregion

        private static ConnectionManager NewConnection()
        {
            ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[DB_CONNECTION_NAME].ConnectionString);
            cm.GetConnection().Open();
            return cm;
        }

        private static string GetMstCommonValue(string comKey, string comName)
        {
            using (ConnectionManager cm = NewConnection())
            {
                return ConMasUtility.GetMstCommonValue(cm, comKey, comName);
            }
        }
    }

    /// <summary>
    /// Common の入力検査を拡張メソッドの形で呼ぶためのクラス（値.IsNumber() など）
    /// </summary>
    public static class CommonExtensions
    {
        public static bool IsNumber(this string value) { return Common.IsNumber(value); }
        public static bool IsDate(this string value) { return Common.IsDate(value); }
        public static bool IsTime(this string value) { return Common.IsTime(value); }
        public static Common.InvalidDateTimeFormats? ReturnInvalidDateTimeFormats(this string date, string time) { return Common.ReturnInvalidDateTimeFormats(date, time); }
        public static string ReturnErrorMessageForInvalidDateTimeFormats(this Common.InvalidDateTimeFormats? format) { return Common.ReturnErrorMessageForInvalidDateTimeFormats(format); }
    }
}
