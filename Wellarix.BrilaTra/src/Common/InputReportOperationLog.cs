#region using
using System.Data;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 入力帳票編集の操作ログ(表 input_report_operation_log)の一覧・CSV出力・削除です。
    /// 様式編集のログに、帳票ID/名(rep_top_id/rep_top_name)と自動採番の値・メッセージが加わります。
    /// </summary>
    public class InputReportOperationLog : DefinitionFormOperationLog
    {
        /// <summary>ログの表</summary>
        protected override string TableName { get { return "input_report_operation_log"; } }

        /// <summary>帳票</summary>
        protected override string DefRep { get { return "rep"; } }

        /// <summary>
        /// 開いているコネクションを使うログを作成します。
        /// </summary>
        public InputReportOperationLog(Wellarix.Standard.Db.ConnectionManager cm) : base(cm)
        {
        }

        /// <summary>1行をログデータにします(自動採番の値・メッセージを含む)。</summary>
        protected override OperationLogData ToData(DataRow row)
        {
            OperationLogData data = base.ToData(row);
            data.AutoNumberingValue = row["auto_numbering_value"].ToString();
            data.AutoNumberingMessage = row["auto_numbering_message"].ToString();
            return data;
        }

        /// <summary>CSVの1行(見出しの順)</summary>
        protected override string[] ToCsvRow(OperationLogData log)
        {
            return new string[] { OperationLog.FormatTime(log.log_time), OperationLog.LocalizeContent(log.log_type),
                log.FormId?.ToString(), log.FormName, log.user_id, log.AutoNumberingValue, log.AutoNumberingMessage };
        }
    }
}
