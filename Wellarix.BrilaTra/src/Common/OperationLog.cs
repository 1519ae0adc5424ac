#region using
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.SessionState;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Db;
using static Wellarix.BrilaTra.Common.OperationLogData;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 操作ログ(ログイン・ログアウト)を表 operation_log に記録します。
    /// </summary>
    public partial class OperationLog : IDisposable
    {
        /// <summary>コネクション</summary>
        private ConnectionManager cm;

        /// <summary>自分で開いたコネクションか(Dispose で閉じる)</summary>
        private bool ownConnection;

        /// <summary>
        /// connectionStrings["db"] に接続する OperationLog を作成します(Session_End などページの外から使う)。
        /// </summary>
        public OperationLog()
        {
            cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
            cm.GetConnection().Open();
            ownConnection = true;
        }

        /// <summary>
        /// 開いているコネクションを使う OperationLog を作成します。
        /// </summary>
        /// <param name="cm">ConnectionManager</param>
        public OperationLog(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// ConMasWeb(iPad/Designer)のログインを記録します。
        /// </summary>
        public void LogOnWeb(UserInfo userInfo, string client, string physicalId, string version, string platform,
            HttpSessionState session, HttpRequest request, OperationLoginContent content)
        {
            OperationLogData data = CreateData(OperationType.Login, content.ToString(), userInfo, session, request);
            data.app_type = (client == "Designer" ? UserAccountOperationLogData.AppType.Designer : UserAccountOperationLogData.AppType.Tablet).ToString();
            data.device_type = client;
            data.physical_id = physicalId;
            data.app_version = version;
            data.browser_name = platform;
            Insert(data);
        }

        /// <summary>
        /// ConMasWeb のログアウト(手動またはセッション終了)を記録します。ログインしていないセッションは記録しません。
        /// </summary>
        public void LogOffWeb(HttpSessionState session)
        {
            UserInfo userInfo = session["UserInfo"] as UserInfo;
            if (userInfo == null) return;

            string client = session["termType"] as string;
            OperationLogData data = CreateData(OperationType.Logout, LogoutContent(session), userInfo, session, null);
            data.app_type = (client == "Designer" ? UserAccountOperationLogData.AppType.Designer : UserAccountOperationLogData.AppType.Tablet).ToString();
            data.device_type = client;
            data.physical_id = session["physicalId"] as string;
            data.app_version = session["termVersion"] as string;
            data.browser_name = session["platform"] as string;
            Insert(data);
        }

        /// <summary>
        /// ConMasAPI のログインを記録します。
        /// </summary>
        public void LogOnApi(UserInfo userInfo, HttpSessionState session, HttpRequest request, OperationLoginContent content)
        {
            OperationLogData data = CreateData(OperationType.Login, content.ToString(), userInfo, session, request);
            data.app_type = UserAccountOperationLogData.AppType.Api.ToString();
            Insert(data);
        }

        /// <summary>
        /// ConMasAPI のログアウト(手動またはセッション終了)を記録します。
        /// </summary>
        public void LogOffApi(HttpSessionState session)
        {
            UserInfo userInfo = session["UserInfo"] as UserInfo;
            if (userInfo == null) return;

            OperationLogData data = CreateData(OperationType.Logout, LogoutContent(session), userInfo, session, null);
            data.app_type = UserAccountOperationLogData.AppType.Api.ToString();
            Insert(data);
        }

        /// <summary>
        /// ConMasManager のログインを記録します。
        /// </summary>
        public void LogOnManager(UserInfo userInfo, HttpSessionStateBase session, HttpRequestBase request, OperationLoginContent content)
        {
            OperationLogData data = CreateData(OperationType.Login, content.ToString(), userInfo, null, null);
            data.session_id = session?.SessionID;
            data.client_ip_address = request?.UserHostAddress;
            data.client_host_name = request?.UserHostName;
            data.browser_name = request?.Browser?.Browser;
            data.app_type = UserAccountOperationLogData.AppType.Manager.ToString();
            Insert(data);
        }

        /// <summary>
        /// ConMasManager のログアウトを記録します。
        /// </summary>
        public void LogOffManager(HttpSessionStateBase session)
        {
            UserInfo userInfo = session["UserInfo"] as UserInfo;
            if (userInfo == null) return;

            OperationLogData data = CreateData(OperationType.Logout,
                (session["manualLogout"] ?? OperationLogoutContent.Timeout).ToString(), userInfo, null, null);
            data.session_id = session.SessionID;
            data.app_type = UserAccountOperationLogData.AppType.Manager.ToString();
            Insert(data);
        }

        /// <summary>ログアウト内容(手動ログアウトは Session["manualLogout"]、無ければタイムアウト)</summary>
        private static string LogoutContent(HttpSessionState session)
        {
            return (session["manualLogout"] ?? OperationLogoutContent.Timeout).ToString();
        }

        /// <summary>共通項目を設定したログデータを作成します。</summary>
        private static OperationLogData CreateData(OperationType type, string content, UserInfo userInfo,
            HttpSessionState session, HttpRequest request)
        {
            OperationLogData data = new OperationLogData();
            data.operation_type = type.ToString();
            data.operation_content = content;
            data.user_id = userInfo?.UserId;
            data.user_name = userInfo?.UserName;
            if (session != null)
            {
                data.session_id = session.SessionID;
                data.term_id = session["termId"]?.ToString();
            }
            if (request != null)
            {
                data.client_ip_address = request.UserHostAddress;
                data.client_host_name = request.UserHostName;
            }
            return data;
        }

        /// <summary>ログを1行登録します(端末名は mst_terminal から)。コネクションが無い(ページが接続前に終わった)ときは記録しません。</summary>
        private void Insert(OperationLogData data)
        {
            if (cm == null) return;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "INSERT INTO operation_log (operation_type, operation_content, app_type, device_type,"
                    + " user_id, user_name, term_id, physical_id, term_name, app_version, client_host_name, client_ip_address,"
                    + " browser_name, session_id, log_time)"
                    + " VALUES (:operation_type, :operation_content, :app_type, :device_type, :user_id, :user_name, :term_id,"
                    + " :physical_id, (SELECT MAX(term_name) FROM mst_terminal WHERE term_type = :term_type AND physical_id = :term_physical_id AND deleted = 0),"
                    + " :app_version, :client_host_name, :client_ip_address, :browser_name, :session_id, now())";
                command.Parameters.Add(DbFactory.CreateParameter("operation_type", data.operation_type));
                command.Parameters.Add(DbFactory.CreateParameter("operation_content", data.operation_content));
                command.Parameters.Add(DbFactory.CreateParameter("app_type", data.app_type));
                command.Parameters.Add(DbFactory.CreateParameter("device_type", data.device_type));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", data.user_id));
                command.Parameters.Add(DbFactory.CreateParameter("user_name", data.user_name));
                command.Parameters.Add(DbFactory.CreateParameter("term_id", data.term_id));
                command.Parameters.Add(DbFactory.CreateParameter("physical_id", data.physical_id));
                command.Parameters.Add(DbFactory.CreateParameter("term_type", data.device_type));
                command.Parameters.Add(DbFactory.CreateParameter("term_physical_id", data.physical_id));
                command.Parameters.Add(DbFactory.CreateParameter("app_version", data.app_version));
                command.Parameters.Add(DbFactory.CreateParameter("client_host_name", data.client_host_name));
                command.Parameters.Add(DbFactory.CreateParameter("client_ip_address", data.client_ip_address));
                command.Parameters.Add(DbFactory.CreateParameter("browser_name", data.browser_name));
                command.Parameters.Add(DbFactory.CreateParameter("session_id", data.session_id));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 自分で開いたコネクションを閉じます。
        /// </summary>
        public void Dispose()
        {
            if (ownConnection && cm != null)
            {
                cm.Dispose();
            }
            cm = null;
        }
    }
}
