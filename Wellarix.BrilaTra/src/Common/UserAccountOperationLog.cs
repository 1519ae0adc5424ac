#region using
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Web;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Db;
using static Wellarix.BrilaTra.Common.UserAccountOperationLogData;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ユーザーアカウントの操作ログ(表 user_account_operation_log)を記録します。
    /// </summary>
    public partial class UserAccountOperationLog : IDisposable
    {
        /// <summary>コネクション</summary>
        private ConnectionManager cm;

        /// <summary>自分で開いたコネクションか(Dispose で閉じる)</summary>
        private bool ownConnection;

        /// <summary>
        /// connectionStrings["db"] に接続する UserAccountOperationLog を作成します。
        /// </summary>
        public UserAccountOperationLog()
        {
            cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
            cm.GetConnection().Open();
            ownConnection = true;
        }

        /// <summary>
        /// 開いているコネクションを使う UserAccountOperationLog を作成します。
        /// </summary>
        public UserAccountOperationLog(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// 更新前後の比較に使うユーザー情報(パスワードを含む)を取得します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <returns>ユーザー情報(無い、または利用期間外は null)</returns>
        public UserInfo GetUserInfo(string userId)
        {
            AuthManager authManager = new AuthManager("STD");
            authManager.MyConnection = cm;
            return authManager.GetUserInfo(userId);
        }

        /// <summary>
        /// ConMasWeb(iPad/Designer)でのユーザー更新(パスワード変更)を、変わった項目ごとに記録します
        /// (利用期間は未設定だと取得時刻になるため比べない)。
        /// </summary>
        /// <param name="before">更新前のユーザー情報</param>
        public void UpdateUserWeb(UserInfo before, string client, string terminalId, string version, string platform, HttpRequest request)
        {
            UserInfo after = GetUserInfo(before.UserId);
            if (after == null) return;

            List<OperationLoginContent> contents = new List<OperationLoginContent>();
            if (before.UserName != after.UserName) contents.Add(OperationLoginContent.UpdatetUserName);
            if (before.PassWd != after.PassWd) contents.Add(OperationLoginContent.UpdatetUserPassWd);
            if (before.Email != after.Email) contents.Add(OperationLoginContent.UpdatetUserEmail);
            if (before.ApprovalSign != after.ApprovalSign) contents.Add(OperationLoginContent.UpdatetUserApprovalSign);
            if (before.AmiVoiceEnable != after.AmiVoiceEnable) contents.Add(OperationLoginContent.UpdatetUserAmiVoiceEnable);
            if (before.Group != after.Group) contents.Add(OperationLoginContent.UpdatetUserGroup);

            AppType appType = client == "Designer" ? AppType.Designer : AppType.Tablet;
            foreach (OperationLoginContent content in contents)
            {
                Insert(OperationType.Update, content, appType, after, client, terminalId, request?.UserHostAddress, after.UserId);
            }
        }

        /// <summary>ログを1行登録します(端末名は mst_terminal から)。</summary>
        private void Insert(OperationType type, OperationLoginContent content, AppType appType, UserInfo user,
            string client, string physicalId, string clientAddress, string updateUserId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "INSERT INTO user_account_operation_log (operation_type, operation_content, app_type, user_id, user_name,"
                    + " term_id, physical_id, term_name, client_ip_address, log_time, update_user_id)"
                    + " SELECT :operation_type, :operation_content, :app_type, :user_id, :user_name, MAX(term_id), :physical_id, MAX(term_name),"
                    + " :client_ip_address, now(), :update_user_id"
                    + " FROM (SELECT 1) d LEFT JOIN mst_terminal t ON t.term_type = :term_type AND t.physical_id = :physical_id AND t.deleted = 0";
                command.Parameters.Add(DbFactory.CreateParameter("operation_type", type.ToString()));
                command.Parameters.Add(DbFactory.CreateParameter("operation_content", content.ToString()));
                command.Parameters.Add(DbFactory.CreateParameter("app_type", appType.ToString()));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", user.UserId));
                command.Parameters.Add(DbFactory.CreateParameter("user_name", user.UserName));
                command.Parameters.Add(DbFactory.CreateParameter("physical_id", physicalId));
                command.Parameters.Add(DbFactory.CreateParameter("term_type", client));
                command.Parameters.Add(DbFactory.CreateParameter("client_ip_address", clientAddress));
                command.Parameters.Add(DbFactory.CreateParameter("update_user_id", updateUserId));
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
