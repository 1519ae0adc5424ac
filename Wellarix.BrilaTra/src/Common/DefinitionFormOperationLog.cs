#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Wellarix.Standard.Db;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 様式編集(帳票定義)の操作ログ(表 definition_form_operation_log)の一覧・CSV出力・削除です。
    /// 一覧の行は OperationLogData(log_time = sys_update_time、user_id = sys_update_user、FormId/FormName = 帳票定義ID/名)。
    /// </summary>
    public class DefinitionFormOperationLog
    {
        /// <summary>コネクション</summary>
        protected ConnectionManager cm;

        /// <summary>ログの表</summary>
        protected virtual string TableName { get { return "definition_form_operation_log"; } }

        /// <summary>帳票定義・帳票の区分(列名の頭)</summary>
        protected virtual string DefRep { get { return "def"; } }

        /// <summary>
        /// 開いているコネクションを使うログを作成します。
        /// </summary>
        public DefinitionFormOperationLog(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// 条件に合うログの件数を返します。
        /// </summary>
        public int GetLogCount(DbCommand command, OperationLogData whereData)
        {
            command.CommandText = "SELECT COUNT(1) FROM " + TableName + " log" + SetWhere(command, whereData);
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// 条件に合うログを返します。
        /// </summary>
        /// <param name="sortString">ORDER BY(と OFFSET/LIMIT)の文</param>
        public List<OperationLogData> GetLog(DbCommand command, OperationLogData whereData, string sortString)
        {
            command.CommandText = "SELECT log.* FROM " + TableName + " log" + SetWhere(command, whereData) + " " + sortString;
            List<OperationLogData> list = new List<OperationLogData>();
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(ToData(row));
                }
            }
            return list;
        }

        /// <summary>
        /// 条件に合うログを一時フォルダのCSVファイルに書き、そのパスを返します。
        /// </summary>
        /// <param name="header">見出し(処理日時、処理種別、ID、名称、ユーザーID、入力帳票では自動採番の値・メッセージ)</param>
        /// <param name="limit">出力する最大件数(0 以下は無制限)</param>
        public string WriteCsv(OperationLogData whereData, string sortString, int encoding, List<string> header, int limit)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var rows = GetLog(command, whereData, sortString).Select(ToCsvRow);
                return OperationLog.WriteCsvFile(encoding, header, rows, limit);
            }
        }

        /// <summary>
        /// 指定日数より前のログを削除し、削除した件数を返します。
        /// </summary>
        public int DeleteOperationLog(int delDays)
        {
            return OperationLog.DeleteOlderThan(cm, TableName, "sys_update_time", delDays);
        }

        /// <summary>1行をログデータにします。</summary>
        protected virtual OperationLogData ToData(DataRow row)
        {
            return new OperationLogData
            {
                log_id = row["log_id"].ToString(),
                log_type = row["log_type"].ToString(),
                FormId = row[DefRep + "_top_id"] is DBNull ? (int?)null : Convert.ToInt32(row[DefRep + "_top_id"]),
                FormName = row[DefRep + "_top_name"].ToString(),
                user_id = row["sys_update_user"].ToString(),
                log_time = row["sys_update_time"] is DBNull ? (DateTime?)null : (DateTime)row["sys_update_time"],
            };
        }

        /// <summary>CSVの1行(見出しの順)</summary>
        protected virtual string[] ToCsvRow(OperationLogData log)
        {
            return new string[] { OperationLog.FormatTime(log.log_time), OperationLog.LocalizeContent(log.log_type),
                log.FormId?.ToString(), log.FormName, log.user_id };
        }

        /// <summary>検索条件から WHERE 文を作り、パラメータを設定します。</summary>
        private string SetWhere(DbCommand command, OperationLogData whereData)
        {
            command.Parameters.Clear();
            StringBuilder where = new StringBuilder(" WHERE 1 = 1");
            OperationLogData.SearchData search = whereData?.SearchChild ?? new OperationLogData.SearchData();
            if (!string.IsNullOrEmpty(search.LogType))
            {
                where.Append(" AND log.log_type = :log_type");
                command.Parameters.Add(DbFactory.CreateParameter("log_type", search.LogType));
            }
            if (search.FormId.HasValue)
            {
                where.AppendFormat(" AND log.{0}_top_id = :top_id", DefRep);
                command.Parameters.Add(DbFactory.CreateParameter("top_id", search.FormId.Value));
            }
            OperationLog.AppendLike(command, where, "log." + DefRep + "_top_name", search.FormName, "top_name");
            OperationLog.AppendLike(command, where, "log.sys_update_user", search.UserId, "user_id");
            OperationLog.AppendTime(command, where, "log.sys_update_time", search.TimeFrom, search.TimeTo);
            return where.ToString();
        }
    }
}
