/*
 * Writes a report header's edited settings back to its REP_TOP row, saves the related option
 * record, and compares two text values as dates. UpdateRepTop builds a parameterized UPDATE whose
 * SET list depends on the model's completion flags. It binds values taken from the top object,
 * normalizing some of them, and runs the statement on the command the caller passes in. It also
 * writes a few normalized values back into top, so the caller's object reflects what was stored.
 * UpsertRepTopOption hands saving to the option object, and CompareDate reports whether two
 * strings differ once any date text is reduced to its day.
 */
#region Namespace
using System;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard;
using Wellarix.Standard.Db;
#endregion

namespace ConMasManager.Models
{
    public partial class InputReportRepository 
    {
        /// <summary>
        /// 申請書レポート帳票更新フラグ設定
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <param name="model">申請書情報モデルクラス</param>
        /// <param name="top">申請書帳票クラス</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>更新件数</returns>
        private int UpdateRepTop(DbCommand cmd, InputReportEditTopModel model, rep_top top, string userId)
        {
            
            // The statement is built as text so that optional columns appear only when the model
            // flags ask for them. Each optional column added here needs a matching parameter added
            // further down under the same condition, or the statement names a parameter that is
            // never bound.
            StringBuilder sb = new StringBuilder();
            sb.Clear();
            sb.Append("UPDATE REP_TOP");
            sb.Append(" SET   REP_TOP_NAME       = :REP_TOP_NAME");
            sb.Append("      ,MOBILE_REPORT_SAVE   = :MOBILE_REPORT_SAVE");
            // The review status column is written when either completion flag is set. With both
            // flags false, the stored status is left as it was.
            if (model.IsComplete || model.IsCompleteSuperManager)
                sb.Append("      ,edit_refer_status  = :edit_refer_status");
            // Super-manager completion also records the finish reason. It sets
            // finish_compulsory_type to the literal 1 in the SQL itself, so no parameter is bound
            // for that column.
            if (model.IsCompleteSuperManager)
            {
                sb.Append("      ,finish_reason           = :finish_reason");
                sb.Append("      ,finish_compulsory_type  = 1");
            }
            sb.Append("      ,TOP_REMARKS1       = :TOP_REMARKS1");
            sb.Append("      ,TOP_REMARKS2       = :TOP_REMARKS2");
            sb.Append("      ,TOP_REMARKS3       = :TOP_REMARKS3");
            sb.Append("      ,TOP_REMARKS4       = :TOP_REMARKS4");
            sb.Append("      ,TOP_REMARKS5       = :TOP_REMARKS5");
            sb.Append("      ,TOP_REMARKS6       = :TOP_REMARKS6");
            sb.Append("      ,TOP_REMARKS7       = :TOP_REMARKS7");
            sb.Append("      ,TOP_REMARKS8       = :TOP_REMARKS8");
            sb.Append("      ,TOP_REMARKS9       = :TOP_REMARKS9");
            sb.Append("      ,TOP_REMARKS10      = :TOP_REMARKS10");
            sb.Append("      ,SYS_UPDATE_TERM    = :SYS_UPDATE_TERM");
            sb.Append("      ,SYS_UPDATE_USER    = :SYS_UPDATE_USER");
            // The user name is looked up in mst_user with the same :SYS_UPDATE_USER parameter, so
            // the id and the name stay consistent. If no user row matches, the subquery yields
            // null for the name.
            sb.Append("      ,SYS_UPDATE_USER_NAME    = (SELECT user_name FROM mst_user WHERE user_id = :SYS_UPDATE_USER)");
            // The timestamp comes from the database server's clock, not the application's.
            sb.Append("      ,SYS_UPDATE_TIME    = LOCALTIMESTAMP");
            sb.Append("      ,complete_mail      = :complete_mail");
            sb.Append("      ,edit_mail          = :edit_mail");
            sb.Append("      ,finish_output      = :finish_output");            
            sb.Append("      ,edit_output        = :edit_output");
            sb.Append("       ,pdf_auto_output_sheet_select       = :pdf_auto_output_sheet_select");
            sb.Append("       ,pdf_auto_output_sheet_select_no   = :pdf_auto_output_sheet_select_no");
            sb.Append("       ,use_applicant_lock                = :use_applicant_lock");
            sb.Append("       ,use_input_history                 = :use_input_history");
            sb.Append("       ,use_init_input_judge              = :use_init_input_judge");
            sb.Append("       ,use_init_input_judge_parameters   = :use_init_input_judge_parameters");
            sb.Append("       ,use_exclusive_mode                = :use_exclusive_mode");
            sb.Append("       ,use_exclusive_mode_manager        = :use_exclusive_mode_manager");
            sb.Append("       ,system_key1       = :system_key1");
            sb.Append("       ,system_key2       = :system_key2");
            sb.Append("       ,system_key3       = :system_key3");
            sb.Append("       ,system_key4       = :system_key4");
            sb.Append("       ,system_key5       = :system_key5");
            sb.Append("       ,no_need_to_fill_type  = :no_need_to_fill_type");
            sb.Append("       ,no_need_to_fill_string  = :no_need_to_fill_string");
            sb.Append("       ,use_change_reason  = :use_change_reason");
            sb.Append("       ,report_copy_enable  = :report_copy_enable");
            sb.Append("       ,calculate_mode      = :calculate_mode");
            sb.Append("       ,required_check_mode  = :required_check_mode");
            sb.Append("       ,required_save_mode   = :required_save_mode");
            sb.Append("       ,finish_output_files = :finish_output_files");
            sb.Append("       ,edit_output_files   = :edit_output_files");
            // Only the row whose id matches top.rep_top_id is touched.
            sb.Append(" WHERE REP_TOP_ID = :REP_TOP_ID");
           
            cmd.CommandText = sb.ToString();
            // The command comes from the caller and may still hold parameters from an earlier
            // statement, so they are cleared before binding.
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("REP_TOP_NAME", top.rep_top_name));
            cmd.Parameters.Add(DbFactory.CreateParameter("MOBILE_REPORT_SAVE", top.mobile_report_save));
            if (model.IsComplete || model.IsCompleteSuperManager)
            {
                // The status is always the fixed 確認済み value, not whatever top held. It is also
                // written back into top so the in-memory object matches the row.
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_refer_status", (int)EditReferStatus.確認済み));
                top.edit_refer_status = (int)EditReferStatus.確認済み;
            }
            if (model.IsCompleteSuperManager)
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_reason", top.finish_reason));
            // Each remark goes through Common.Nvl with an empty-string fallback before it is
            // bound.
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS1",Common.Nvl(top.top_remarks1, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS2", Common.Nvl(top.top_remarks2, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS3", Common.Nvl(top.top_remarks3, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS4", Common.Nvl(top.top_remarks4, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS5", Common.Nvl(top.top_remarks5, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS6", Common.Nvl(top.top_remarks6, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS7", Common.Nvl(top.top_remarks7, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS8", Common.Nvl(top.top_remarks8, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS9", Common.Nvl(top.top_remarks9, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS10", Common.Nvl(top.top_remarks10, string.Empty)));
            // The terminal recorded is the machine name of the process running this code.
            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM",System.Environment.MachineName));
            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
            cmd.Parameters.Add(DbFactory.CreateParameter("complete_mail", top.complete_mail));
            cmd.Parameters.Add(DbFactory.CreateParameter("edit_mail", top.edit_mail));
            cmd.Parameters.Add(DbFactory.CreateParameter("REP_TOP_ID", top.rep_top_id));
            // An empty or null output setting falls back to FinishOutput.既定帳票. Any other text is
            // parsed with int.Parse, which throws on non-numeric text and aborts the update before
            // it runs.
            if (string.IsNullOrEmpty(top.output_setting))
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output", (int)FinishOutput.既定帳票));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output", int.Parse(top.output_setting)));
            }
            // The finish file list is stored only when the setting text is exactly "2". It is
            // serialized as XML under a finishOutputFiles root. For any other setting the column
            // is set to database null, which clears a list saved earlier.
            if (top.output_setting == "2")
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output_files", top.output_files.ToXml("finishOutputFiles").ToString()));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output_files", DBNull.Value));
            }
            // Same rule as finish_output: an empty setting maps to EditOutput.既定帳票, and other text
            // is parsed as an integer.
            if (string.IsNullOrEmpty(top.edit_output_setting))
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output", (int)EditOutput.既定帳票));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output", int.Parse(top.edit_output_setting)));
            }
            // Same rule as the finish file list: the XML root is editOutputFiles and the list is
            // kept only for the text "2".
            if (top.edit_output_setting == "2")
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output_files", top.edit_output_files.ToXml("editOutputFiles").ToString()));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output_files", DBNull.Value));
            }
            
            // Null is turned into an empty string on top itself, not only in the parameter. After
            // this call the caller sees an empty string instead of null.
            if (string.IsNullOrEmpty(top.PdfAutoOutputSheetSelect))
            {
                top.PdfAutoOutputSheetSelect = string.Empty;
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("pdf_auto_output_sheet_select", top.PdfAutoOutputSheetSelect));
            if (string.IsNullOrEmpty(top.PdfAutoOutputSheetSelectNo))
            {
                top.PdfAutoOutputSheetSelectNo = string.Empty;
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("pdf_auto_output_sheet_select_no", top.PdfAutoOutputSheetSelectNo));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_applicant_lock", top.use_applicant_lock));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_input_history", top.use_input_history));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_init_input_judge", top.use_init_input_judge));
            // Produces useInitInputJudgeParameters/format/color with the color as text. If the
            // color is null, LINQ to XML ignores the null content and the color element is written
            // empty.
            XElement encFormat_color = new XElement("useInitInputJudgeParameters",
                                              new XElement("format", new XElement("color", top.InitInputJudgeColor)));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_init_input_judge_parameters", encFormat_color.ToString()));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_exclusive_mode", top.use_exclusive_mode));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_exclusive_mode_manager", top.use_exclusive_mode_manager));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key1", top.system_key1));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key2", top.system_key2));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key3", top.system_key3));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key4", top.system_key4));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key5", top.system_key5));
            cmd.Parameters.Add(DbFactory.CreateParameter("no_need_to_fill_type", top.no_need_to_fill_type));
            cmd.Parameters.Add(DbFactory.CreateParameter("no_need_to_fill_string", top.no_need_to_fill_string));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_change_reason", top.use_change_reason));
            // The report_copy_enable column is filled from IsReportCopy, not from a field with a
            // matching name.
            cmd.Parameters.Add(DbFactory.CreateParameter("report_copy_enable", top.IsReportCopy));
            cmd.Parameters.Add(DbFactory.CreateParameter("calculate_mode", top.CalculateMode));
            cmd.Parameters.Add(DbFactory.CreateParameter("required_check_mode", top.required_check_mode));
            // The stored save mode counts only when required checking is on. For any other check
            // mode it is forced to 警告して保存可, whatever top.required_save_mode holds.
            if (top.required_check_mode != (int)RequiredCheckMode.チェックする)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("required_save_mode", (int)RequiredSaveMode.警告して保存可))
;
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("required_save_mode", top.required_save_mode));
            }
            // Returns the affected row count: 0 when no row has the given id, 1 for a single
            // matching row.
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 申請書帳票設定更新(Upsert)
        /// </summary>
        /// <param name="topOption">申請書帳票設定クラス</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>更新件数</returns>
        private int UpsertRepTopOption(rep_top_option topOption, string userId)
        {
            // The count returned by Save is passed back unchanged. Whether it inserts or updates
            // is decided inside Save.
            return topOption.Save(cm, userId);            
        }

        /// <summary>
        /// 型安全を担保した文字の比較
        /// 
        /// DateTimeも変換して比較
        /// 
        /// </summary>
        private bool CompareDate(string value1, string value2)
        {
            try {
                bool ret = false;
                // Null and empty inputs are both mapped to an empty string, so a null compared
                // with an empty string counts as equal.
                if (string.IsNullOrEmpty(value1)) value1 = string.Empty;
                if (string.IsNullOrEmpty(value2)) value2 = string.Empty;
                
                //DateTimeに変換して比較
                DateTime dateTime;
                // Parsing uses the current culture. Formatting as yyyy/MM/dd drops the time of day
                // and any zero-padding, so two texts naming the same day at different times become
                // equal.
                if (DateTime.TryParse(value1, out dateTime))
                    value1 = dateTime.ToString("yyyy/MM/dd");
                // Text that does not parse as a date is compared as it stands. A date compared
                // with non-date text therefore always counts as different.
                if (DateTime.TryParse(value2, out dateTime))
                    value2 = dateTime.ToString("yyyy/MM/dd");

                // The result is true when the normalized values differ and false when they match.
                if (value1 != value2) ret = true;
                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
