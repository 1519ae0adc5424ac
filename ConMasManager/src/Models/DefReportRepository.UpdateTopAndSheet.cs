/*
 * Writes edits to a report definition: the top-level record (def_top), its option record, its
 * use-period dates, and one sheet with its reference rows. UpdateDefTop runs a single UPDATE on a
 * command the caller supplies and does not commit. UpdateLifetime and SaveSheet each open their
 * own transaction on the shared connection manager this.cm. After changing the rows, they rebuild
 * the definition XML with EditTopXmlData (SaveSheet then also calls EditSheetXmlData and
 * EditClusterXmlData) and store it with UpdateXmlData before committing. UpsertDefTopOption hands
 * the option record to its own Save method with the same cm.
 */
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// 項目定義Repositoryクラス
    /// </summary>
    public partial class DefReportRepository
    {
        /// <summary>
        /// 定義TOP更新
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="top"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        private int UpdateDefTop(DbCommand cmd, def_top top, string userId)
        {
            // Builds the full def_top UPDATE text. Each fragment begins with spaces or a comma
            // because Append adds no separator, so a new column line must keep that leading space
            // or it will run into the previous one.
            StringBuilder sb = new StringBuilder();
            sb.Clear();

            sb.Append(" UPDATE DEF_TOP");
            sb.Append("  SET   DEF_TOP_NAME       = :DEF_TOP_NAME");
            sb.Append("       ,AUTO_GEN           = :AUTO_GEN");
            sb.Append("       ,PUBLIC_STATUS      = :PUBLIC_STATUS");
            sb.Append("       ,AUTO_SELECT_GEN    = :AUTO_SELECT_GEN");
            sb.Append("       ,MOBILE_SAVE        = :MOBILE_SAVE");
            sb.Append("       ,MOBILE_REPORT_SAVE = :MOBILE_REPORT_SAVE");
            sb.Append("       ,REMARKS_EDIT       = :REMARKS_EDIT");
            sb.Append("       ,TOP_REMARKS_NAME1  = :TOP_REMARKS_NAME1");
            sb.Append("       ,TOP_REMARKS_NAME2  = :TOP_REMARKS_NAME2");
            sb.Append("       ,TOP_REMARKS_NAME3  = :TOP_REMARKS_NAME3");
            sb.Append("       ,TOP_REMARKS_NAME4  = :TOP_REMARKS_NAME4");
            sb.Append("       ,TOP_REMARKS_NAME5  = :TOP_REMARKS_NAME5");
            sb.Append("       ,TOP_REMARKS_NAME6  = :TOP_REMARKS_NAME6");
            sb.Append("       ,TOP_REMARKS_NAME7  = :TOP_REMARKS_NAME7");
            sb.Append("       ,TOP_REMARKS_NAME8  = :TOP_REMARKS_NAME8");
            sb.Append("       ,TOP_REMARKS_NAME9  = :TOP_REMARKS_NAME9");
            sb.Append("       ,TOP_REMARKS_NAME10 = :TOP_REMARKS_NAME10");
            sb.Append("       ,TOP_REMARKS1       = :TOP_REMARKS1");
            sb.Append("       ,TOP_REMARKS2       = :TOP_REMARKS2");
            sb.Append("       ,TOP_REMARKS3       = :TOP_REMARKS3");
            sb.Append("       ,TOP_REMARKS4       = :TOP_REMARKS4");
            sb.Append("       ,TOP_REMARKS5       = :TOP_REMARKS5");
            sb.Append("       ,TOP_REMARKS6       = :TOP_REMARKS6");
            sb.Append("       ,TOP_REMARKS7       = :TOP_REMARKS7");
            sb.Append("       ,TOP_REMARKS8       = :TOP_REMARKS8");
            sb.Append("       ,TOP_REMARKS9       = :TOP_REMARKS9");
            sb.Append("       ,TOP_REMARKS10      = :TOP_REMARKS10");
            sb.Append("       ,SYS_UPDATE_TERM    = :SYS_UPDATE_TERM");
            sb.Append("       ,SYS_UPDATE_USER    = :SYS_UPDATE_USER");
            // The user name is looked up by a scalar subquery that reuses the :SYS_UPDATE_USER
            // value. If no mst_user row matches, the subquery gives NULL and the name column is
            // cleared while the rest of the update still applies.
            sb.Append("       ,SYS_UPDATE_USER_NAME    = (SELECT user_name FROM mst_user WHERE user_id = :SYS_UPDATE_USER)");
            sb.Append("       ,SYS_UPDATE_TIME    = :SYS_UPDATE_TIME");
            sb.Append("       ,complete_mail      = :complete_mail");
            sb.Append("       ,finish_output     = :finish_output");
            sb.Append("       ,edit_output       = :edit_output");
            sb.Append("       ,pdf_auto_output_sheet_select       = :pdf_auto_output_sheet_select");
            sb.Append("       ,pdf_auto_output_sheet_select_no   = :pdf_auto_output_sheet_select_no");
            sb.Append("       ,can_send_mail_as_attachment       = :can_send_mail_as_attachment");
            sb.Append("       ,can_open_as_pdf                   = :can_open_as_pdf");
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
            sb.Append("       ,use_start_date    = :use_start_date");
            sb.Append("       ,use_end_date      = :use_end_date");
            sb.Append("       ,no_need_to_fill_type  = :no_need_to_fill_type");
            sb.Append("       ,no_need_to_fill_string  = :no_need_to_fill_string");
            sb.Append("       ,use_change_reason  = :use_change_reason");
            sb.Append("       ,edit_mail      = :edit_mail");
            sb.Append("       ,report_copy_enable  = :report_copy_enable");
            sb.Append("       ,calculate_mode      = :calculate_mode");
            sb.Append("       ,required_check_mode  = :required_check_mode");
            sb.Append("       ,required_save_mode   = :required_save_mode");
            sb.Append("       ,finish_output_files = :finish_output_files");
            sb.Append("       ,edit_output_files   = :edit_output_files");
            sb.Append("       ,use_identification   = :use_identification");
            // Only the row whose DEF_TOP_ID equals top.def_top_id changes. If no row matches,
            // nothing is updated and ExecuteNonQuery returns 0.
            sb.Append("  WHERE DEF_TOP_ID = :DEF_TOP_ID");

            // The command belongs to the caller and may already hold parameters from an earlier
            // statement. Clearing them first ensures only the values below are bound to this
            // UPDATE.
            cmd.CommandText = sb.ToString();
            cmd.Parameters.Clear();

            // The Add calls do not follow the column order of the statement; for example,
            // DEF_TOP_ID is added before finish_output. Each parameter name must match its
            // :placeholder exactly.
            cmd.Parameters.Add(DbFactory.CreateParameter("DEF_TOP_NAME", top.def_top_name));
            cmd.Parameters.Add(DbFactory.CreateParameter("AUTO_GEN", top.auto_gen));
            cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", top.public_status));
            cmd.Parameters.Add(DbFactory.CreateParameter("AUTO_SELECT_GEN", top.auto_select_gen));
            cmd.Parameters.Add(DbFactory.CreateParameter("MOBILE_SAVE", top.mobile_save));
            cmd.Parameters.Add(DbFactory.CreateParameter("MOBILE_REPORT_SAVE", top.mobile_report_save));
            cmd.Parameters.Add(DbFactory.CreateParameter("REMARKS_EDIT", top.remarks_edit));
            // The ten remark labels and ten remark values go through Common.Nvl with string.Empty
            // as the second argument, while the flag fields above are bound as they stand.
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME1", Common.Nvl(top.top_remarks_name1, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME2", Common.Nvl(top.top_remarks_name2, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME3", Common.Nvl(top.top_remarks_name3, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME4", Common.Nvl(top.top_remarks_name4, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME5", Common.Nvl(top.top_remarks_name5, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME6", Common.Nvl(top.top_remarks_name6, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME7", Common.Nvl(top.top_remarks_name7, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME8", Common.Nvl(top.top_remarks_name8, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME9", Common.Nvl(top.top_remarks_name9, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS_NAME10", Common.Nvl(top.top_remarks_name10, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS1", Common.Nvl(top.top_remarks1, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS2", Common.Nvl(top.top_remarks2, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS3", Common.Nvl(top.top_remarks3, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS4", Common.Nvl(top.top_remarks4, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS5", Common.Nvl(top.top_remarks5, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS6", Common.Nvl(top.top_remarks6, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS7", Common.Nvl(top.top_remarks7, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS8", Common.Nvl(top.top_remarks8, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS9", Common.Nvl(top.top_remarks9, string.Empty)));
            cmd.Parameters.Add(DbFactory.CreateParameter("TOP_REMARKS10", Common.Nvl(top.top_remarks10, string.Empty)));
            // SYS_UPDATE_TERM records the name of the machine running this code, not the end
            // user's device. SYS_UPDATE_TIME uses that machine's local clock.
            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", DateTime.Now));
            cmd.Parameters.Add(DbFactory.CreateParameter("complete_mail", top.complete_mail));
            cmd.Parameters.Add(DbFactory.CreateParameter("DEF_TOP_ID", top.def_top_id));
            // finish_output comes from the output_setting string. A null or empty value stores 1,
            // and "3" stores 3. A non-numeric value makes int.Parse throw FormatException; nothing
            // here catches it, so the exception reaches the caller's transaction handling before
            // the UPDATE runs.
            if (string.IsNullOrEmpty(top.output_setting))
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output", 1));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output", int.Parse(top.output_setting)));
            }

            // The file list is serialized only when output_setting is exactly "2". For any other
            // value, including null, the column is set to NULL, which discards any list stored
            // earlier.
            if (top.output_setting == "2")
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output_files", top.output_files.ToXml("finishOutputFiles").ToString()));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("finish_output_files", DBNull.Value));
            }

            // edit_output follows the same rules as finish_output: empty means 1, otherwise the
            // string is parsed as an integer.
            if (string.IsNullOrEmpty(top.edit_output_setting))
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output", 1));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output", int.Parse(top.edit_output_setting)));
            }

            // edit_output_files is written as XML only for edit_output_setting "2" and is set to
            // NULL otherwise.
            if (top.edit_output_setting == "2")
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output_files", top.edit_output_files.ToXml("editOutputFiles").ToString()));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("edit_output_files", DBNull.Value));
            }

            // A null PdfAutoOutputSheetSelect is replaced with an empty string on the top object
            // itself, so the caller sees that change after this method returns.
            if (string.IsNullOrEmpty(top.PdfAutoOutputSheetSelect))
            {
                top.PdfAutoOutputSheetSelect = string.Empty;
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("pdf_auto_output_sheet_select", top.PdfAutoOutputSheetSelect));

            // Same normalization for the sheet number, which also alters the caller's object.
            if (string.IsNullOrEmpty(top.PdfAutoOutputSheetSelectNo))
            {
                top.PdfAutoOutputSheetSelectNo = string.Empty;
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("pdf_auto_output_sheet_select_no", top.PdfAutoOutputSheetSelectNo));

            cmd.Parameters.Add(DbFactory.CreateParameter("can_send_mail_as_attachment", top.can_send_mail_as_attachment));
            cmd.Parameters.Add(DbFactory.CreateParameter("can_open_as_pdf", top.can_open_as_pdf));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_applicant_lock", top.use_applicant_lock));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_input_history", top.use_input_history));

            cmd.Parameters.Add(DbFactory.CreateParameter("use_init_input_judge", top.use_init_input_judge));
            // The judge colour is wrapped as useInitInputJudgeParameters/format/color and stored
            // as XML text. It is written even when use_init_input_judge is off. A null colour
            // yields an empty color element.
            XElement use_init_input_judge_parameters = new XElement("useInitInputJudgeParameters",
                                                                    new XElement("format",
                                                                        new XElement("color",
                                                                            top.InitInputJudgeColor
                                                                        )
                                                                    )
                                                                );
            cmd.Parameters.Add(DbFactory.CreateParameter("use_init_input_judge_parameters", use_init_input_judge_parameters.ToString()));

            cmd.Parameters.Add(DbFactory.CreateParameter("use_exclusive_mode", top.use_exclusive_mode));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_exclusive_mode_manager", top.use_exclusive_mode_manager));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key1", top.system_key1));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key2", top.system_key2));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key3", top.system_key3));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key4", top.system_key4));
            cmd.Parameters.Add(DbFactory.CreateParameter("system_key5", top.system_key5));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_start_date", top.use_start_date));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_end_date", top.use_end_date));
            cmd.Parameters.Add(DbFactory.CreateParameter("no_need_to_fill_type", top.no_need_to_fill_type));
            cmd.Parameters.Add(DbFactory.CreateParameter("no_need_to_fill_string", top.no_need_to_fill_string));
            cmd.Parameters.Add(DbFactory.CreateParameter("use_change_reason", top.use_change_reason));
            cmd.Parameters.Add(DbFactory.CreateParameter("edit_mail", top.edit_mail));
            cmd.Parameters.Add(DbFactory.CreateParameter("report_copy_enable", top.IsReportCopy));
            cmd.Parameters.Add(DbFactory.CreateParameter("calculate_mode", top.CalculateMode));
            cmd.Parameters.Add(DbFactory.CreateParameter("required_check_mode", top.required_check_mode));
            // The save mode is kept only when the check mode is 1. For example, check mode 0 with
            // save mode 2 stores save mode 1, while check mode 1 with save mode 2 stores 2.
            if (top.required_check_mode != 1)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("required_save_mode", 1));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("required_save_mode", top.required_save_mode));
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("use_identification", top.UseIdentification));
            
            // Returns the affected-row count, normally 1 or 0. Committing is left to whoever owns
            // the command's transaction.
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 定義トップレベルオプション情報更新
        /// </summary>
        /// <param name="topOption"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        private int UpsertDefTopOption(def_top_option topOption, string userId)
        {
            // Unlike UpdateDefTop, this takes no command: the option object saves itself through
            // the repository's connection manager, and its result is returned unchanged.
            return topOption.Save(this.cm, userId);
        }

        /// <summary>利用期間更新</summary>
        /// <param name="defTopData"></param>
        /// <returns>true：更新成功</returns>
        public bool UpdateLifetime(def_top defTopData)
        {
            // The transaction begins on this.cm before the try block. Everything inside, including
            // the XML rewrite, is committed together or aborted together.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    // The command uses the connection held by cm, the same object the transaction
                    // was begun on.
                    cmd.Connection = this.cm.GetConnection();

                    // nowDt is captured once and given to both EditTopXmlData and UpdateXmlData,
                    // so the two XML steps share one timestamp. The row's sys_update_time takes a
                    // separate DateTime.Now reading below, which can differ slightly.
                    DateTime nowDt = DateTime.Now;

                    StringBuilder sb = new StringBuilder();
                    sb.Clear();

                    // Only the two use-period dates and the audit columns change. All other
                    // def_top fields keep their stored values.
                    sb.Append(" UPDATE def_top");
                    sb.Append("  SET");
                    sb.Append("        use_start_date         = :use_start_date");
                    sb.Append("       ,use_end_date           = :use_end_date");
                    sb.Append("       ,sys_update_term        = :sys_update_term");
                    sb.Append("       ,sys_update_user        = :sys_update_user");
                    sb.Append("       ,sys_update_user_name   = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)");
                    sb.Append("       ,sys_update_time        = :sys_update_time");
                    sb.Append("  WHERE def_top_id = :def_top_id");

                    cmd.CommandText = sb.ToString();
                    cmd.Parameters.Clear();

                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    // The updating user comes from the LoginUserId property, because this method
                    // has no userId parameter.
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", LoginUserId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", DateTime.Now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("use_start_date", defTopData.use_start_date));
                    cmd.Parameters.Add(DbFactory.CreateParameter("use_end_date", defTopData.use_end_date));
                    cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopData.def_top_id));

                    // The affected-row count is not checked. If def_top_id matches no row, the
                    // method still goes on to rebuild the XML and can return true.
                    cmd.ExecuteNonQuery();

                    // The definition is read back after the UPDATE, replacing the argument. This
                    // way the XML is built from the stored row, with the new dates, rather than
                    // from whatever partial data the caller passed in.
                    defTopData = this.FindTop(defTopData.def_top_id, this.LoginUserId, Common.GetLocale(), true);

                    // The XML is regenerated from the re-read definition and saved inside the same
                    // transaction, so the stored XML matches the new dates.
                    string xml_data = EditTopXmlData(defTopData.def_top_id, this.LoginUserId, nowDt, defTopData);
                    UpdateXmlData(defTopData.def_top_id, xml_data, this.LoginUserId, nowDt);
                    tm.CommitTransaction(this.cm);
                }

                // true is returned only after the commit. Every failure path returns false instead
                // of throwing.
                return true;
            }
            catch (Exception e)
            {
                // Any exception from the UPDATE, the re-read or the XML steps rolls back all of
                // them. The error is logged and reported to the caller only as false.
                tm.AbortTransaction(cm);
                MvcApplication.logger.Error("error.", e);
                return false;
            }
        }

        /// <summary>シート情報保存</summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        public void SaveSheet(DefReportEditSheetModel model, string userId)
        {
            TransactionManager tm = new TransactionManager();
            // Begun before the try block, like UpdateLifetime. Any exception inside the try aborts
            // the whole sheet save.
            tm.BeginTransaction(this.cm);
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                // The command runs on cm's connection, the one the transaction was started on.
                cmd.Connection = this.cm.GetConnection();

                // dbNowDt is a string spliced directly into the SQL text as the SYS_UPDATE_TIME
                // value, so the rows take their time from that expression. nowDt is the
                // application server's clock and is used only for the XML steps.
                string dbNowDt = Common.GetNowSqlYYYYMMDDHHMISS(this.cm);
                DateTime nowDt = DateTime.Now;

                // 定義シート情報更新
                def_sheet updSheet = model.def_sheets[0];
                // Only model.def_sheets[0] is saved; any further sheets in the model are ignored.
                // An empty list throws here, before any write, and the transaction is aborted.
                // Unlike def_top, SYS_UPDATE_USER_NAME is not set here.
                cmd.CommandText = "UPDATE DEF_SHEET "
                                    + "SET   DEF_SHEET_NAME       = :DEF_SHEET_NAME "
                                        + ",AUTO_SELECT_GEN      = :AUTO_SELECT_GEN "
                                        + ",COPY_DISABLE         = :COPY_DISABLE "
                                        + ",SHEET_REMARKS_NAME1  = :SHEET_REMARKS_NAME1 "
                                        + ",SHEET_REMARKS_NAME2  = :SHEET_REMARKS_NAME2 "
                                        + ",SHEET_REMARKS_NAME3  = :SHEET_REMARKS_NAME3 "
                                        + ",SHEET_REMARKS_NAME4  = :SHEET_REMARKS_NAME4 "
                                        + ",SHEET_REMARKS_NAME5  = :SHEET_REMARKS_NAME5 "
                                        + ",SHEET_REMARKS_NAME6  = :SHEET_REMARKS_NAME6 "
                                        + ",SHEET_REMARKS_NAME7  = :SHEET_REMARKS_NAME7 "
                                        + ",SHEET_REMARKS_NAME8  = :SHEET_REMARKS_NAME8 "
                                        + ",SHEET_REMARKS_NAME9  = :SHEET_REMARKS_NAME9 "
                                        + ",SHEET_REMARKS_NAME10 = :SHEET_REMARKS_NAME10 "
                                        + ",SHEET_REMARKS1       = :SHEET_REMARKS1 "
                                        + ",SHEET_REMARKS2       = :SHEET_REMARKS2 "
                                        + ",SHEET_REMARKS3       = :SHEET_REMARKS3 "
                                        + ",SHEET_REMARKS4       = :SHEET_REMARKS4 "
                                        + ",SHEET_REMARKS5       = :SHEET_REMARKS5 "
                                        + ",SHEET_REMARKS6       = :SHEET_REMARKS6 "
                                        + ",SHEET_REMARKS7       = :SHEET_REMARKS7 "
                                        + ",SHEET_REMARKS8       = :SHEET_REMARKS8 "
                                        + ",SHEET_REMARKS9       = :SHEET_REMARKS9 "
                                        + ",SHEET_REMARKS10      = :SHEET_REMARKS10 "
                                        + ",SYS_UPDATE_TERM      = :SYS_UPDATE_TERM "
                                        + ",SYS_UPDATE_USER      = :SYS_UPDATE_USER "
                                        + ",SYS_UPDATE_TIME      =  " + dbNowDt + " "
                                + "WHERE DEF_SHEET_ID = :DEF_SHEET_ID";
                // Clearing the parameters first keeps this statement's bindings separate from the
                // reference updates that reuse the same command.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_NAME", updSheet.def_sheet_name));
                cmd.Parameters.Add(DbFactory.CreateParameter("AUTO_SELECT_GEN", updSheet.auto_select_gen));
                cmd.Parameters.Add(DbFactory.CreateParameter("COPY_DISABLE", updSheet.copy_disable));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME1", Common.Nvl(updSheet.sheet_remarks_name1, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME2", Common.Nvl(updSheet.sheet_remarks_name2, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME3", Common.Nvl(updSheet.sheet_remarks_name3, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME4", Common.Nvl(updSheet.sheet_remarks_name4, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME5", Common.Nvl(updSheet.sheet_remarks_name5, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME6", Common.Nvl(updSheet.sheet_remarks_name6, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME7", Common.Nvl(updSheet.sheet_remarks_name7, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME8", Common.Nvl(updSheet.sheet_remarks_name8, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME9", Common.Nvl(updSheet.sheet_remarks_name9, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS_NAME10", Common.Nvl(updSheet.sheet_remarks_name10, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS1", Common.Nvl(updSheet.sheet_remarks1, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS2", Common.Nvl(updSheet.sheet_remarks2, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS3", Common.Nvl(updSheet.sheet_remarks3, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS4", Common.Nvl(updSheet.sheet_remarks4, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS5", Common.Nvl(updSheet.sheet_remarks5, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS6", Common.Nvl(updSheet.sheet_remarks6, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS7", Common.Nvl(updSheet.sheet_remarks7, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS8", Common.Nvl(updSheet.sheet_remarks8, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS9", Common.Nvl(updSheet.sheet_remarks9, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS10", Common.Nvl(updSheet.sheet_remarks10, string.Empty)));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", updSheet.def_sheet_id));
                // The row count is ignored: an unknown DEF_SHEET_ID updates nothing, and the
                // method continues to the references.
                cmd.ExecuteNonQuery();

                //定義参照情報更新
                cmd.CommandText = "UPDATE DEF_REFERENCE "
                                 + "SET   REFERENCE_TYPE  = :referenceType "
                                     + ",REFERENCE_NAME  = :referenceName "
                                     + ",REFERENCE_VALUE = :referenceValue "
                                     + ",SYS_UPDATE_TERM = :sysUpdateTerm "
                                     + ",SYS_UPDATE_USER = :sysUpdateUser "
                                     + ",SYS_UPDATE_TIME =  " + dbNowDt + " "
                                + "WHERE DEF_SHEET_ID = :defSheetId "
                                +  " AND  REFERENCE_ID = :referenceId";
                // The statement text is set once and reused for every reference. Each row is
                // matched on its own def_sheet_id plus reference_id, not on updSheet's id. With no
                // references the loop does nothing; a reference with no matching row is silently
                // skipped, because nothing is inserted.
                foreach (def_reference defRef in model.def_references)
                {
                    // Parameters are rebuilt for each reference. Without this Clear, the names
                    // from the previous pass would be added again on every iteration.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("referenceType", defRef.reference_type));
                    cmd.Parameters.Add(DbFactory.CreateParameter("referenceName", defRef.reference_name));
                    cmd.Parameters.Add(DbFactory.CreateParameter("referenceValue", defRef.reference_value));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sysUpdateTerm", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sysUpdateUser", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("defSheetId", defRef.def_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("referenceId", defRef.reference_id));
                    cmd.ExecuteNonQuery();
                }

                // 定義トップ項目XMLデータ更新
                string xml_data = EditTopXmlData(updSheet.def_top_id, userId, nowDt, null);
                // 定義シート項目XMLデータ更新
                xml_data = EditSheetXmlData(updSheet, model.def_references, xml_data);
                // 定義階層項目XMLデータ更新
                xml_data = EditClusterXmlData(updSheet.def_sheet_id, userId, xml_data);
                // XMLデータ更新
                UpdateXmlData(updSheet.def_top_id, xml_data, userId, nowDt);

                // Commit comes only after the XML chain has been written by UpdateXmlData: top XML
                // (built with a null definition, unlike UpdateLifetime), then sheet XML using the
                // in-memory references, then cluster XML. This way the rows and the stored XML are
                // committed together.
                tm.CommitTransaction(this.cm);
                }
            }
            catch (Exception e)
            {
                // Unlike UpdateLifetime, nothing is logged here. The transaction is rolled back
                // and the exception is rethrown to the caller.
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }
    }
}
