#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Db;
using static Wellarix.BrilaTra.Common.UserAccountOperationLogData;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ユーザーアカウントの操作ログ(ConMasManager のユーザー登録・更新、ログ一覧・CSV出力)。
    /// </summary>
    public partial class UserAccountOperationLog
    {
        /// <summary>
        /// 更新前後の比較に使う、ユーザーの所属グループ(group_id の昇順をカンマでつないだもの)を取得します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        public string GetUserGroupInfo(string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id ORDER BY group_id";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return string.Join(",", dt.Rows.Cast<DataRow>().Select(row => row["group_id"].ToString()));
                }
            }
        }

        /// <summary>
        /// ConMasManager でのユーザー登録を記録します。
        /// </summary>
        /// <param name="user">登録したユーザー(ユーザーID・ユーザー名)</param>
        /// <param name="request">リクエスト</param>
        /// <param name="updateUserId">登録したユーザーID</param>
        public void CreateUserManager(UserInfo user, HttpRequestBase request, string updateUserId)
        {
            Insert(OperationType.Insert, OperationLoginContent.RegistUser, AppType.Manager, user, null, null,
                request?.UserHostAddress, updateUserId);
        }

        /// <summary>
        /// ConMasManager でのユーザー更新を、変わった項目ごとに記録します(利用期間は未設定だと取得時刻になるため比べない)。
        /// </summary>
        /// <param name="before">更新前のユーザー情報(GetUserInfo)</param>
        /// <param name="request">リクエスト</param>
        /// <param name="updateUserId">更新したユーザーID</param>
        /// <param name="beforeGroupInfo">更新前の所属グループ(GetUserGroupInfo)</param>
        public void UpdateUserManager(UserInfo before, HttpRequestBase request, string updateUserId, string beforeGroupInfo)
        {
            if (before == null) return;
            UserInfo after = GetUserInfo(before.UserId);
            if (after == null) return;

            List<OperationLoginContent> contents = new List<OperationLoginContent>();
            if (before.UserName != after.UserName) contents.Add(OperationLoginContent.UpdatetUserName);
            if (before.PassWd != after.PassWd) contents.Add(OperationLoginContent.UpdatetUserPassWd);
            if (before.Email != after.Email) contents.Add(OperationLoginContent.UpdatetUserEmail);
            if (before.ApprovalSign != after.ApprovalSign) contents.Add(OperationLoginContent.UpdatetUserApprovalSign);
            if (before.AmiVoiceEnable != after.AmiVoiceEnable) contents.Add(OperationLoginContent.UpdatetUserAmiVoiceEnable);
            if (beforeGroupInfo != GetUserGroupInfo(before.UserId)) contents.Add(OperationLoginContent.UpdatetUserGroup);

            foreach (OperationLoginContent content in contents)
            {
                Insert(OperationType.Update, content, AppType.Manager, after, null, null, request?.UserHostAddress, updateUserId);
            }
        }

        /// <summary>
        /// 条件に合うログの件数を返します。
        /// </summary>
        public int GetLogCount(DbCommand command, UserAccountOperationLogData whereData)
        {
            command.CommandText = "SELECT COUNT(1) FROM user_account_operation_log log" + SetWhere(command, whereData);
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// 条件に合うログを返します。
        /// </summary>
        /// <param name="sortString">ORDER BY(と OFFSET/LIMIT)の文</param>
        public List<UserAccountOperationLogData> GetLog(DbCommand command, UserAccountOperationLogData whereData, string sortString)
        {
            command.CommandText = "SELECT log.* FROM user_account_operation_log log" + SetWhere(command, whereData) + " " + sortString;
            List<UserAccountOperationLogData> list = new List<UserAccountOperationLogData>();
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(new UserAccountOperationLogData
                    {
                        log_id = row["log_id"].ToString(),
                        operation_type = row["operation_type"].ToString(),
                        operation_content = row["operation_content"].ToString(),
                        app_type = row["app_type"].ToString(),
                        user_id = row["user_id"].ToString(),
                        user_name = row["user_name"].ToString(),
                        term_id = row["term_id"].ToString(),
                        physical_id = row["physical_id"].ToString(),
                        term_name = row["term_name"].ToString(),
                        client_ip_address = row["client_ip_address"].ToString(),
                        log_time = row["log_time"] is DBNull ? (DateTime?)null : (DateTime)row["log_time"],
                        update_user_id = row["update_user_id"].ToString(),
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// 条件に合うログを一時フォルダのCSVファイルに書き、そのパスを返します。
        /// </summary>
        /// <param name="header">見出し(処理日時、処理種別、処理内容、ユーザーID、ユーザー名、端末ID、ユニークID、端末名、クライアントIPアドレス、アプリ種別、最終更新者)</param>
        /// <param name="limit">出力する最大件数(0 以下は無制限)</param>
        public string WriteCsv(UserAccountOperationLogData whereData, string sortString, int encoding, List<string> header, int limit)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var rows = GetLog(command, whereData, sortString).Select(log => new string[] {
                    OperationLog.FormatTime(log.log_time), OperationLog.LocalizeContent(log.operation_type),
                    OperationLog.LocalizeContent(log.operation_content), log.user_id, log.user_name, log.term_id, log.physical_id,
                    log.term_name, log.client_ip_address, OperationLog.LocalizeContent(log.app_type), log.update_user_id });
                return OperationLog.WriteCsvFile(encoding, header, rows, limit);
            }
        }

        /// <summary>
        /// 検索条件から WHERE 文を作り、パラメータを設定します。
        /// 操作タイプは選択したものだけ、アプリ種別は1つも選ばなければすべて、選べば選んだものだけを対象にします。
        /// </summary>
        private static string SetWhere(DbCommand command, UserAccountOperationLogData whereData)
        {
            command.Parameters.Clear();
            StringBuilder where = new StringBuilder(" WHERE 1 = 1");
            SearchData search = whereData?.SearchChild ?? new SearchData();

            List<string> types = new List<string>();
            if (search.OperationTypeInsert) types.Add(OperationType.Insert.ToString());
            if (search.OperationTypeUpdate) types.Add(OperationType.Update.ToString());
            if (search.OperationTypeDelete) types.Add(OperationType.Delete.ToString());
            AppendIn(command, where, "log.operation_type", types, "ope");

            List<string> apps = new List<string>();
            if (search.AppTypeDesigner) apps.Add(AppType.Designer.ToString());
            if (search.AppTypeTablet) apps.Add(AppType.Tablet.ToString());
            if (search.AppTypeManager) apps.Add(AppType.Manager.ToString());
            if (search.AppTypeApi) apps.Add(AppType.Api.ToString());
            if (apps.Count > 0) AppendIn(command, where, "log.app_type", apps, "app");

            OperationLog.AppendLike(command, where, "log.user_id", search.UserId, "user_id");
            OperationLog.AppendLike(command, where, "log.user_name", search.UserName, "user_name");
            OperationLog.AppendLike(command, where, "log.term_id", search.TermId, "term_id");
            OperationLog.AppendLike(command, where, "log.physical_id", search.PhysicalId, "physical_id");
            OperationLog.AppendLike(command, where, "log.term_name", search.TermName, "term_name");
            OperationLog.AppendLike(command, where, "log.client_ip_address", search.ClientAddress, "client_ip_address");
            OperationLog.AppendLike(command, where, "log.update_user_id", search.UpdateUserId, "update_user_id");
            OperationLog.AppendTime(command, where, "log.log_time", WithHour(search.TimeFrom, search.TimeFromHour), WithHour(search.TimeTo, search.TimeToHour));
            return where.ToString();
        }

        /// <summary>日付に時刻(別入力)を合わせます。</summary>
        private static DateTime? WithHour(DateTime? date, DateTime? hour)
        {
            if (!date.HasValue) return null;
            return hour.HasValue ? date.Value.Date + hour.Value.TimeOfDay : date.Value.Date;
        }

        /// <summary>選んだ値の行だけにする条件を追加します(1つも無ければ該当なし)。</summary>
        private static void AppendIn(DbCommand command, StringBuilder where, string column, List<string> values, string prefix)
        {
            if (values.Count == 0)
            {
                where.Append(" AND 1 = 0");
                return;
            }
            List<string> names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                names.Add(":" + prefix + i);
                command.Parameters.Add(DbFactory.CreateParameter(prefix + i, values[i]));
            }
            where.AppendFormat(" AND {0} IN ({1})", column, string.Join(", ", names));
        }
    }
}
