#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using static Wellarix.BrilaTra.Common.OperationLogData;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 操作ログ(ConMasManager の操作ログ一覧・CSV出力・削除)。
    /// </summary>
    public partial class OperationLog
    {
        /// <summary>一覧の列(log は operation_log の別名、並び順の指定で使う)</summary>
        private const string SELECT_LOG = "SELECT log.log_id, log.operation_type, log.operation_content, log.app_type, log.device_type,"
            + " log.user_id, log.user_name, log.term_id, log.physical_id, log.term_name, log.app_version, log.client_host_name,"
            + " log.client_ip_address, log.browser_name, log.session_id, log.log_time FROM operation_log log";

        /// <summary>
        /// 条件に合うログの件数を返します。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="whereData">検索条件</param>
        public int GetLogCount(DbCommand command, OperationLogData whereData)
        {
            command.CommandText = "SELECT COUNT(1) FROM operation_log log" + SetWhere(command, whereData);
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// 条件に合うログを返します。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="whereData">検索条件</param>
        /// <param name="sortString">ORDER BY(と OFFSET/LIMIT)の文</param>
        public List<OperationLogData> GetLog(DbCommand command, OperationLogData whereData, string sortString)
        {
            command.CommandText = SELECT_LOG + SetWhere(command, whereData) + " " + sortString;
            List<OperationLogData> list = new List<OperationLogData>();
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(new OperationLogData
                    {
                        log_id = row["log_id"].ToString(),
                        operation_type = row["operation_type"].ToString(),
                        operation_content = row["operation_content"].ToString(),
                        app_type = row["app_type"].ToString(),
                        device_type = row["device_type"].ToString(),
                        user_id = row["user_id"].ToString(),
                        user_name = row["user_name"].ToString(),
                        term_id = row["term_id"].ToString(),
                        physical_id = row["physical_id"].ToString(),
                        term_name = row["term_name"].ToString(),
                        app_version = row["app_version"].ToString(),
                        client_host_name = row["client_host_name"].ToString(),
                        client_ip_address = row["client_ip_address"].ToString(),
                        browser_name = row["browser_name"].ToString(),
                        session_id = row["session_id"].ToString(),
                        log_time = row["log_time"] is DBNull ? (DateTime?)null : (DateTime)row["log_time"],
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// 条件に合うログを一時フォルダのCSVファイルに書き、そのパスを返します。
        /// </summary>
        /// <param name="whereData">検索条件</param>
        /// <param name="sortString">ORDER BY(と LIMIT)の文</param>
        /// <param name="encoding">文字コード(コードページ)</param>
        /// <param name="header">見出し(処理日時、処理種別、処理内容、アプリ種別、デバイス種別、ユーザーID、ユーザー名、端末ID、ユニークID、端末名、端末Appバージョン、クライアントPC名、クライアントIPアドレス、ブラウザ名)</param>
        /// <param name="limit">出力する最大件数(0 以下は無制限)</param>
        public string WriteCsv(OperationLogData whereData, string sortString, int encoding, List<string> header, int limit)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var rows = GetLog(command, whereData, sortString).Select(log => new string[] {
                    FormatTime(log.log_time), LocalizeContent(log.operation_type), LocalizeContent(log.operation_content),
                    LocalizeContent(log.app_type), log.device_type, log.user_id, log.user_name, log.term_id, log.physical_id,
                    log.term_name, log.app_version, log.client_host_name, log.client_ip_address, log.browser_name });
                return WriteCsvFile(encoding, header, rows, limit);
            }
        }

        /// <summary>
        /// 指定日数より前のログを削除し、削除した件数を返します。
        /// </summary>
        /// <param name="delDays">残す日数(今日から数えて)</param>
        public int DeleteOperationLog(int delDays)
        {
            return DeleteOlderThan(cm, "operation_log", "log_time", delDays);
        }

        /// <summary>
        /// ログに記録した値(操作タイプ・内容・アプリ種別の名前)を表示用の文言にします(リソースに無ければそのまま)。
        /// </summary>
        public static string LocalizeContent(string content)
        {
            if (string.IsNullOrEmpty(content)) return content;
            return IRResource.ResourceManager.GetString(content, IRResource.Culture) ?? content;
        }

        /// <summary>検索条件から WHERE 文を作り、パラメータを設定します。</summary>
        private static string SetWhere(DbCommand command, OperationLogData whereData)
        {
            command.Parameters.Clear();
            StringBuilder where = new StringBuilder(" WHERE 1 = 1");
            SearchData search = whereData?.SearchChild ?? new SearchData();

            List<string> excluded = new List<string>();
            if (!search.OperationTypeLogin) excluded.Add(OperationType.Login.ToString());
            if (!search.OperationTypeLogout) excluded.Add(OperationType.Logout.ToString());
            AppendExclude(command, where, "log.operation_type", excluded, "ope");

            excluded = new List<string>();
            if (!search.AppTypeDesigner) excluded.Add(UserAccountOperationLogData.AppType.Designer.ToString());
            if (!search.AppTypeTablet) excluded.Add(UserAccountOperationLogData.AppType.Tablet.ToString());
            if (!search.AppTypeManager) excluded.Add(UserAccountOperationLogData.AppType.Manager.ToString());
            if (!search.AppTypeApi) excluded.Add(UserAccountOperationLogData.AppType.Api.ToString());
            AppendExclude(command, where, "log.app_type", excluded, "app");

            excluded = new List<string>();
            if (!search.DeviceTypeiPad) excluded.Add("iPad");
            if (!search.DeviceTypeWindows) excluded.Add("Windows");
            AppendExclude(command, where, "log.device_type", excluded, "dev");

            AppendLike(command, where, "log.user_id", search.UserId, "user_id");
            AppendLike(command, where, "log.user_name", search.UserName, "user_name");
            AppendLike(command, where, "log.term_name", search.TermName, "term_name");
            AppendTime(command, where, "log.log_time", search.TimeFrom, search.TimeTo);
            return where.ToString();
        }

        /// <summary>選択を外した値の行を除く条件を追加します(値が NULL の行は残す)。</summary>
        internal static void AppendExclude(DbCommand command, StringBuilder where, string column, List<string> excluded, string prefix)
        {
            if (excluded.Count == 0) return;
            List<string> names = new List<string>();
            for (int i = 0; i < excluded.Count; i++)
            {
                names.Add(":" + prefix + i);
                command.Parameters.Add(DbFactory.CreateParameter(prefix + i, excluded[i]));
            }
            where.AppendFormat(" AND ({0} IS NULL OR {0} NOT IN ({1}))", column, string.Join(", ", names));
        }

        /// <summary>部分一致の条件を追加します(値が空なら追加しない)。</summary>
        internal static void AppendLike(DbCommand command, StringBuilder where, string column, string value, string name)
        {
            if (string.IsNullOrEmpty(value)) return;
            where.AppendFormat(" AND {0} LIKE :{1}", column, name);
            command.Parameters.Add(DbFactory.CreateParameter(name, "%" + value.Trim() + "%"));
        }

        /// <summary>時刻の範囲の条件を追加します(To はその日の終わりまで)。</summary>
        internal static void AppendTime(DbCommand command, StringBuilder where, string column, DateTime? from, DateTime? to)
        {
            if (from.HasValue)
            {
                where.AppendFormat(" AND {0} >= :time_from", column);
                command.Parameters.Add(DbFactory.CreateParameter("time_from", from.Value));
            }
            if (to.HasValue)
            {
                where.AppendFormat(" AND {0} < :time_to", column);
                command.Parameters.Add(DbFactory.CreateParameter("time_to", to.Value.TimeOfDay == TimeSpan.Zero ? to.Value.AddDays(1) : to.Value.AddSeconds(1)));
            }
        }

        /// <summary>ログ時刻の表示形式</summary>
        internal static string FormatTime(DateTime? time)
        {
            return time.HasValue ? time.Value.ToString("yyyy/MM/dd HH:mm:ss") : string.Empty;
        }

        /// <summary>
        /// 見出しと行を一時フォルダのCSVファイル(全項目を「"」で囲む)に書き、そのパスを返します。
        /// limit が 0 より大きいときは、その件数までを書きます。
        /// </summary>
        internal static string WriteCsvFile(int encoding, List<string> header, IEnumerable<string[]> rows, int limit)
        {
            string directory = Path.Combine(TemporaryDirectory.DirectoryPath, "csv");
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".csv");
            if (limit > 0) rows = rows.Take(limit);
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.GetEncoding(encoding)))
            {
                writer.Write(ToCsvLine(header) + "\r\n");
                foreach (string[] row in rows)
                {
                    writer.Write(ToCsvLine(row) + "\r\n");
                }
            }
            return path;
        }

        /// <summary>CSVの1行</summary>
        private static string ToCsvLine(IEnumerable<string> values)
        {
            return string.Join(",", values.Select(value => "\"" + ConMasUtility.EscapeCsvValue(value) + "\""));
        }

        /// <summary>指定日数より前の行を削除し、削除した件数を返します。</summary>
        internal static int DeleteOlderThan(ConnectionManager cm, string table, string timeColumn, int delDays)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = string.Format("DELETE FROM {0} WHERE {1} < CURRENT_DATE - CAST(:del_days AS integer)", table, timeColumn);
                command.Parameters.Add(DbFactory.CreateParameter("del_days", delDays));
                return command.ExecuteNonQuery();
            }
        }
    }
}
