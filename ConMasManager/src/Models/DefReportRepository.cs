/*
 * Loads one report definition header from DEF_TOP as a filled def_top entity, plus its definition
 * options. FindTop builds a single SELECT that joins the names of the registering and updating
 * users, the current-definition marker, the caller's highest update and delete rights over their
 * groups, and any edit lock. When asked, it also merges settings read from the definition XML. It
 * then adds reservation, operation and approval status through DefinitionBiz and DefApproveInfo.
 * Every helper is given the ConnectionManager passed to the constructor. LoginUserId is set at
 * construction, but FindTop filters roles by its own userId argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;

using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Xml;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using ReportXmlData = Wellarix.BrilaTra.API.Xml.ReportXmlData;

namespace ConMasManager.Models
{
    [Serializable]
    public partial class DefReportRepository
    {

        #region "メンバー"
        /// <summary>
        /// ConnectionManager
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// Ｐｒｏｐｅｒｔｙ：LoginUserId
        /// </summary>
        /// <value>The Login User Id</value>
        /// <returns>The Login User Id</returns>

        protected string LoginUserId { get; set; }
        #endregion

        #region "コンストラクタ"
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm"></param>
        public DefReportRepository(ConnectionManager cm)
        {
            // The connection manager is kept and passed to every helper created below, so all of
            // their queries use the same connection source.
            this.cm = cm;
            // LoginUserId comes from the name of the current request's authenticated identity,
            // mapped through Common.GetUserID. Because it reads HttpContext.Current, the
            // repository must be built inside an HTTP request; outside one, HttpContext.Current is
            // null and this line throws.
            this.LoginUserId = Common.GetUserID(HttpContext.Current.User.Identity.Name);
        }
        #endregion

        #region "公開関数"

        /// <summary>
        /// ﾚﾎﾟｰﾄ定義を検索します。
        /// </summary>
        /// <param name="def_top_id"></param>
        /// <param name="userId"></param>
        /// <param name="locale"></param>
        /// <param name="isXmlColumn"></param>
        /// <returns></returns>
        public def_top FindTop(int def_top_id, string userId, string locale, Boolean isXmlColumn = false)
        {
            // The command is disposed when the block ends. The connection is only borrowed from cm
            // and is not closed here.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                cmd.Parameters.Clear();
                XElement top = null;
                // The definition XML is fetched only when isXmlColumn is true. Otherwise top stays
                // null, the XML-driven block further down is skipped, and those entity fields keep
                // their defaults.
                if (isXmlColumn)
                {
                    // 定義XMLを取得
                    ConMasUtility util = new ConMasUtility(this.cm);
                    // The XML is loaded before the SQL runs, so its settings are on hand when each
                    // row is mapped.
                    top = util.GetTopXml(def_top_id, "def");
                }
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                sb.Append(" SELECT");
                sb.Append("  t1.DEF_TOP_ID");
                sb.Append(" ,t1.DEF_TOP_ORG");
                sb.Append(" ,t1.REV_NO");
                sb.Append(" ,t1.DEF_TOP_NAME");
                sb.Append(" ,t1.REPORT_TYPE");
                sb.Append(" ,t1.DEF_SHEET_COUNT");
                sb.Append(" ,t1.AUTO_GEN");
                sb.Append(" ,t1.PUBLIC_STATUS");
                sb.Append(" ,t1.AUTO_SELECT_GEN");
                sb.Append(" ,t1.MOBILE_SAVE");
                sb.Append(" ,t1.REMARKS_EDIT");
                sb.Append(" ,t1.TOP_REMARKS_NAME1");
                sb.Append(" ,t1.TOP_REMARKS_NAME2");
                sb.Append(" ,t1.TOP_REMARKS_NAME3");
                sb.Append(" ,t1.TOP_REMARKS_NAME4");
                sb.Append(" ,t1.TOP_REMARKS_NAME5");
                sb.Append(" ,t1.TOP_REMARKS_NAME6");
                sb.Append(" ,t1.TOP_REMARKS_NAME7");
                sb.Append(" ,t1.TOP_REMARKS_NAME8");
                sb.Append(" ,t1.TOP_REMARKS_NAME9");
                sb.Append(" ,t1.TOP_REMARKS_NAME10");
                sb.Append(" ,t1.TOP_REMARKS1");
                sb.Append(" ,t1.TOP_REMARKS2");
                sb.Append(" ,t1.TOP_REMARKS3");
                sb.Append(" ,t1.TOP_REMARKS4");
                sb.Append(" ,t1.TOP_REMARKS5");
                sb.Append(" ,t1.TOP_REMARKS6");
                sb.Append(" ,t1.TOP_REMARKS7");
                sb.Append(" ,t1.TOP_REMARKS8");
                sb.Append(" ,t1.TOP_REMARKS9");
                sb.Append(" ,t1.TOP_REMARKS10");
                sb.Append(" ,t1.SYS_REGIST_TERM");
                sb.Append(" ,t1.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                sb.Append(" ,t1.SYS_REGIST_USER");
                sb.Append(" ,t1.SYS_REGIST_TIME");
                sb.Append(" ,t1.SYS_UPDATE_TERM");
                sb.Append(" ,t1.SYS_UPDATE_USER");
                sb.Append(" ,t1.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                sb.Append(" ,t1.SYS_UPDATE_TIME");
                // Each enum-driven CASE expression from GenerateCaseClauseFromEnum is added as its
                // own column with a *_NAME alias. The mapping loop reads REPORT_TYPE_NAME,
                // AUTO_GEN_NAME, PUBLIC_STATUS_NAME, AUTO_SELECT_GEN_NAME and REMARKS_EDIT_NAME by
                // those aliases, so renaming an alias also means changing the matching read.
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.PublicStatusOptions), "t1.PUBLIC_STATUS", false) + " as PUBLIC_STATUS_NAME");
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.ReportTypeOptions), "t1.REPORT_TYPE", false) + " as REPORT_TYPE_NAME");
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.AutoGenOptions), "t1.AUTO_GEN", false) + " as AUTO_GEN_NAME");
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.AutoSelectGenOptions), "t1.AUTO_SELECT_GEN", false) + " as AUTO_SELECT_GEN_NAME");
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.MobileSaveOptions), "t1.MOBILE_SAVE", false) + " as MOBILE_SAVE_NAME");
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.RemarksEditOptions), "t1.REMARKS_EDIT", false) + " as REMARKS_EDIT_NAME");
                sb.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                sb.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");
                // COALESCE gives 0 when the caller belongs to no group with a def_role row for
                // this definition, so ROLE_UPDATE and ROLE_DELETE are never null strings.
                sb.Append(" ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                sb.Append(" ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
                // LOCKED is '1' whenever a def_lock row exists with a non-null user_id, and '0'
                // when there is none. For example, a lock held by any user gives '1'.
                sb.Append(" ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                // The lock time is formatted in SQL with a two-digit year, month and day, then the
                // hour in 24-hour form and the minutes. lock_date therefore holds display text
                // rather than a DateTime.
                sb.Append(" ,to_char(t4.sys_update_time, 'yy/mm/dd hh24:mi') AS LOCK_DATE");
                sb.Append(" ,t4.user_id as LOCK_USER_ID");
                sb.Append(" ,t5.user_name as LOCK_USER_NAME");
                sb.Append(" ,t1.complete_mail AS COMPLETE_MAIL");
                sb.Append(" ,COALESCE(t1.finish_output) AS finish_output");
                sb.Append(" ,COALESCE(t1.edit_output) AS edit_output");
                sb.Append(" ,COALESCE(t1.pdf_auto_output_sheet_select, '0') AS pdf_auto_output_sheet_select");
                sb.Append(" ,t1.pdf_auto_output_sheet_select_no");
                // CURRENT_FLG is '1' only when def_current holds a row for this definition. The
                // loop copies it into CurrentFlg, which later decides whether IsOperatingDef is
                // queried.
                sb.Append(" ,CASE WHEN cur.def_top_id IS NOT NULL THEN '1' ELSE '0' END AS CURRENT_FLG");
                sb.Append(" ,COALESCE(t1.role_create_mode, 0) AS role_create_mode");
                // A null MOBILE_REPORT_SAVE is read as 1. The same COALESCE expression is fed to
                // the CASE builder on the next line, so the name column describes the defaulted
                // value.
                sb.Append(" ,COALESCE(t1.MOBILE_REPORT_SAVE, 1) AS MOBILE_REPORT_SAVE");
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.MobileSaveOptions), "COALESCE(t1.MOBILE_REPORT_SAVE, 1)", false) + " as MOBILE_REPORT_SAVE_NAME");
                sb.Append(" ,COALESCE(t1.use_applicant_lock, 0) AS use_applicant_lock");
                sb.Append(" ,COALESCE(t1.use_input_history, 0) AS use_input_history");
                sb.Append(" ,COALESCE(t1.use_init_input_judge, 0) AS use_init_input_judge");
                sb.Append(" ,t1.use_init_input_judge_parameters");
                sb.Append(" ,COALESCE(t1.use_exclusive_mode, 0) AS use_exclusive_mode");
                sb.Append(" ,COALESCE(t1.use_exclusive_mode_manager, 0) AS use_exclusive_mode_manager");
                sb.Append(" ,t1.system_key1");
                sb.Append(" ,t1.system_key2");
                sb.Append(" ,t1.system_key3");
                sb.Append(" ,t1.system_key4");
                sb.Append(" ,t1.system_key5");
                sb.Append(" ,t1.use_start_date");
                sb.Append(" ,t1.use_end_date");

                sb.Append(" ,t1.no_need_to_fill_string");
                sb.Append(" ,t1.no_need_to_fill_type");
                sb.Append(" ,COALESCE(t1.use_change_reason, 0) AS use_change_reason");
                sb.Append(" ,t1.edit_mail");

                sb.Append(" ,t1.calculate_mode");
                sb.Append(" ,t1.is_sort_report");
                sb.Append(" ,t1.journalizing_def_top_id");
                sb.Append(" ,COALESCE(t1.required_check_mode, 0) AS required_check_mode");
                sb.Append(" ,COALESCE(t1.required_save_mode, 0) AS required_save_mode");
                sb.Append(" ,COALESCE(t1.work_report_type, 0) AS work_report_type");
                sb.Append(" ,COALESCE(t1.deleted, 0) AS deleted");

                // 該当ﾚﾎﾟｰﾄ帳票出力情報
                sb.Append(" ,t1.finish_output_files");
                sb.Append(" ,t1.edit_output_files");

                //帳票認証機能を使用するか
                sb.Append(" ,COALESCE(t1.use_identification, 0) AS use_identification");

                // Flag columns wrapped in COALESCE(…, 0) here and above are the ones later passed
                // straight to int.Parse, so a null in the table cannot reach the parser as an
                // empty string.
                sb.Append(" ,COALESCE(t1.cooperation_table, 0) AS cooperation_table");

                sb.Append(" From");
                sb.Append("  DEF_TOP t1 ");
                // Both user joins are LEFT joins, so the definition row is still returned when the
                // registering or updating user is missing from mst_user. The display-name helper
                // then gets an empty master name.
                sb.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                sb.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");

                // If def_current or def_lock produced several rows for one definition, the query
                // would return several rows. The loop below would overwrite the entity each time,
                // and the last row's values would remain.
                sb.Append("  LEFT JOIN def_current cur ON t1.def_top_id =  cur.def_top_id");

                // This subquery takes the highest role_def_update and role_def_delete across every
                // group the :user_id user belongs to. For example, one group with update 0 and
                // another with update 1 gives role_update 1.
                sb.Append(" LEFT OUTER JOIN ( ");
                sb.Append("                  SELECT ");
                sb.Append("                    def_top_id ");
                sb.Append("                  , MAX(role_def_update) AS role_update ");
                sb.Append("                  , MAX(role_def_delete) AS role_delete ");
                sb.Append("                  FROM def_role ");
                sb.Append("                  WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id) ");
                sb.Append("                  GROUP BY def_top_id ");
                sb.Append("                 ) t3 ON t1.def_top_id = t3.def_top_id ");
                sb.Append(" LEFT OUTER JOIN   def_lock t4 ON t1.def_top_id = t4.def_top_id ");
                sb.Append(" LEFT OUTER JOIN   mst_user t5 ON t4.user_id = t5.user_id ");
                // The definition is selected by primary identifier alone. Public status, the
                // deleted flag and the use date range are returned as columns, not used as
                // filters.
                sb.Append(" WHERE t1.DEF_TOP_ID = :DEF_TOP_ID");

                cmd.CommandText = sb.ToString();
                // Parameters are added in the order their placeholders appear in the SQL, user_id
                // first and DEF_TOP_ID second. Keep that order if placeholders are added, because
                // a provider that binds by position would otherwise pair them wrongly.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("DEF_TOP_ID", def_top_id));

                // The entity is created before the query runs. If no row matches def_top_id, it is
                // returned with its default values after the later status lookups still run.
                def_top entity = new def_top();

                // Only the first table of the returned DataSet is read, and it is disposed when
                // the mapping ends.
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // SelectListData is used only to turn the initial-input judge color into a
                    // display name.
                    SelectListData selectListData = new SelectListData(this.cm);

                    foreach (DataRow row in dataTable.Rows)
                    {
                        // These fields are parsed from ToString. A DBNull column becomes an empty
                        // string, and int.Parse would throw FormatException, so these source
                        // columns must be non-null.
                        entity.def_top_id = int.Parse(row["DEF_TOP_ID"].ToString());
                        entity.def_top_org = int.Parse(row["DEF_TOP_ORG"].ToString());
                        entity.rev_no = int.Parse(row["REV_NO"].ToString());
                        entity.def_top_name = row["DEF_TOP_NAME"].ToString();

                        entity.report_type = int.Parse(row["REPORT_TYPE"].ToString());
                        entity.def_sheet_count = int.Parse(row["DEF_SHEET_COUNT"].ToString());
                        entity.auto_gen = int.Parse(row["AUTO_GEN"].ToString());
                        entity.public_status = int.Parse(row["PUBLIC_STATUS"].ToString());
                        entity.auto_select_gen = int.Parse(row["AUTO_SELECT_GEN"].ToString());
                        entity.mobile_save = int.Parse(row["MOBILE_SAVE"].ToString());
                        entity.remarks_edit = int.Parse(row["REMARKS_EDIT"].ToString());
                        entity.top_remarks_name1 = row["TOP_REMARKS_NAME1"].ToString();
                        entity.top_remarks_name2 = row["TOP_REMARKS_NAME2"].ToString();
                        entity.top_remarks_name3 = row["TOP_REMARKS_NAME3"].ToString();
                        entity.top_remarks_name4 = row["TOP_REMARKS_NAME4"].ToString();
                        entity.top_remarks_name5 = row["TOP_REMARKS_NAME5"].ToString();
                        entity.top_remarks_name6 = row["TOP_REMARKS_NAME6"].ToString();
                        entity.top_remarks_name7 = row["TOP_REMARKS_NAME7"].ToString();
                        entity.top_remarks_name8 = row["TOP_REMARKS_NAME8"].ToString();
                        entity.top_remarks_name9 = row["TOP_REMARKS_NAME9"].ToString();
                        entity.top_remarks_name10 = row["TOP_REMARKS_NAME10"].ToString();
                        entity.top_remarks1 = row["TOP_REMARKS1"].ToString();
                        entity.top_remarks2 = row["TOP_REMARKS2"].ToString();
                        entity.top_remarks3 = row["TOP_REMARKS3"].ToString();
                        entity.top_remarks4 = row["TOP_REMARKS4"].ToString();
                        entity.top_remarks5 = row["TOP_REMARKS5"].ToString();
                        entity.top_remarks6 = row["TOP_REMARKS6"].ToString();
                        entity.top_remarks7 = row["TOP_REMARKS7"].ToString();
                        entity.top_remarks8 = row["TOP_REMARKS8"].ToString();
                        entity.top_remarks9 = row["TOP_REMARKS9"].ToString();
                        entity.top_remarks10 = row["TOP_REMARKS10"].ToString();
                        entity.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                        entity.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        // The timestamp goes to text and back through DateTime.Parse, so the text
                        // must be parseable under the current culture.
                        entity.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        entity.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                        entity.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        entity.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                        entity.report_type_name = row["REPORT_TYPE_NAME"].ToString();
                        entity.auto_gen_name = row["AUTO_GEN_NAME"].ToString();
                        entity.public_status_name = row["PUBLIC_STATUS_NAME"].ToString();
                        entity.auto_select_gen_name = row["AUTO_SELECT_GEN_NAME"].ToString();
                        // The display name is chosen from the numeric flag: only 0 gives "No", and
                        // any other value gives "Yes".
                        entity.mobile_save_name = IRResource.YES_NO_STATE_YES;
                        if (entity.mobile_save == 0) entity.mobile_save_name = IRResource.YES_NO_STATE_NO;
                        entity.remarks_edit_name = row["REMARKS_EDIT_NAME"].ToString();
                        // The helper receives three values: the name stored on the definition row
                        // (the *_ORG alias), the current mst_user name and the user id. Which one
                        // is shown is decided inside GetUserNameDisplay.
                        entity.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_REGIST_USER_NAME_ORG"].ToString(), row["SYS_REGIST_USER_NAME"].ToString(), entity.sys_regist_user);
                        entity.sys_update_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_UPDATE_USER_NAME_ORG"].ToString(), row["SYS_UPDATE_USER_NAME"].ToString(), entity.sys_update_user);
                        entity.role_update = row["ROLE_UPDATE"].ToString();
                        entity.role_delete = row["ROLE_DELETE"].ToString();
                        entity.locked = row["LOCKED"].ToString();
                        entity.lock_user_id = row["LOCK_USER_ID"].ToString();
                        entity.lock_user_name = row["LOCK_USER_NAME"].ToString();
                        entity.lock_date = row["LOCK_DATE"].ToString();
                        entity.complete_mail = row["COMPLETE_MAIL"].ToString();
                        entity.CurrentFlg = row["CURRENT_FLG"].ToString();
                        // finish_output is compared as text. A null column becomes "", which is
                        // not "0", so the name stays "Yes". Only a stored "0" yields "No".
                        entity.output_setting = row["finish_output"].ToString();
                        entity.output_setting_name = IRResource.YES_NO_STATE_YES;
                        // The output-file list is built from the raw column text, which is an
                        // empty string when the column is null.
                        entity.output_files = new ReportXmlData.OutputFilesXmlData(row["finish_output_files"].ToString());
                        entity.PdfAutoOutputSheetSelect = row["pdf_auto_output_sheet_select"].ToString();  //PDF出力条件に関する項目
                        entity.PdfAutoOutputSheetSelectNo = row["pdf_auto_output_sheet_select_no"].ToString();//PDF出力条件に関する項目
                        if (entity.output_setting == "0") entity.output_setting_name = IRResource.YES_NO_STATE_NO;
                        entity.edit_output_setting = row["edit_output"].ToString();
                        entity.edit_output_setting_name = IRResource.YES_NO_STATE_YES;
                        entity.edit_output_files = new ReportXmlData.OutputFilesXmlData(row["edit_output_files"].ToString());
                        if (entity.edit_output_setting == "0") entity.edit_output_setting_name = IRResource.YES_NO_STATE_NO;
                        // Mode text maps to a name: "1" is group only, "2" is over group, and "3"
                        // is over and under group. Any other value, including "0", keeps the "all"
                        // name.
                        entity.role_create_mode = row["role_create_mode"].ToString();
                        entity.role_create_name = IRResource.SELECTED_CREATE_ROLE_STATE_ALL;
                        if (entity.role_create_mode == "1")
                        {
                            entity.role_create_name = IRResource.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY;
                        }
                        else if (entity.role_create_mode == "2")
                        {
                            entity.role_create_name = IRResource.SELECTED_CREATE_ROLE_STATE_OVER_GROUP;
                        }
                        else if (entity.role_create_mode == "3")
                        {
                            entity.role_create_name = IRResource.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP;
                        }
                        entity.mobile_report_save = int.Parse(row["MOBILE_REPORT_SAVE"].ToString());
                        entity.mobile_report_save_name = IRResource.YES_NO_STATE_YES;
                        if (entity.mobile_report_save == 0) entity.mobile_report_save_name = IRResource.YES_NO_STATE_NO;
                        entity.use_applicant_lock = int.Parse(row["use_applicant_lock"].ToString());
                        entity.use_input_history = int.Parse(row["use_input_history"].ToString());
                        entity.use_init_input_judge = int.Parse(row["use_init_input_judge"].ToString());
                        // The judge parameters are parsed only when present. The color comes from
                        // a format/color path under the root element.
                        if (!string.IsNullOrEmpty(row["use_init_input_judge_parameters"].ToString()))
                        {
                            try
                            {
                                // Malformed XML, or a format element without a color child, throws
                                // inside this try. The empty catch then leaves InitInputJudgeColor
                                // and its name unset, and mapping continues.
                                XElement xef = XElement.Parse(row["use_init_input_judge_parameters"].ToString());
                                if (xef.Element("format") != null)
                                {
                                    entity.InitInputJudgeColor = xef.Element("format").Element("color").Value;
                                    entity.InitInputJudgeColorName = selectListData.GetColorName(entity.InitInputJudgeColor);
                                }
                            }
                            catch
                            {

                            }
                        }
                        entity.use_exclusive_mode = int.Parse(row["use_exclusive_mode"].ToString());
                        entity.use_exclusive_mode_manager = int.Parse(row["use_exclusive_mode_manager"].ToString());
                        // The XML block reads settings from the top child of the definition XML.
                        // Each setting uses a default when its element is missing or empty, as
                        // traced below.
                        if (top != null)
                        {
                            // 帳票の場合
                            XElement m = top.Element("top");
                            // A missing or empty canSendMailAsAttachment counts as 1, so
                            // attachment mail is allowed. Only an explicit 0 sets the "not
                            // available" name.
                            entity.can_send_mail_as_attachment = (m.Element("canSendMailAsAttachment") == null || string.IsNullOrEmpty(m.Element("canSendMailAsAttachment").Value)) ? 1 : int.Parse(m.Element("canSendMailAsAttachment").Value);
                            entity.can_send_mail_as_attachment_name = IRResource.SELECTED_AVAILABLE_YES;
                            if (entity.can_send_mail_as_attachment == 0) entity.can_send_mail_as_attachment_name = IRResource.SELECTED_AVAILABLE_NO;
                            // canOpenAsPdf defaults to 0. Only the value 1 gives the "available"
                            // name, so a stored 2 still shows as not available.
                            entity.can_open_as_pdf = (m.Element("canOpenAsPdf") == null || string.IsNullOrEmpty(m.Element("canOpenAsPdf").Value)) ? 0 : int.Parse(m.Element("canOpenAsPdf").Value);
                            entity.can_open_as_pdf_name = IRResource.SELECTED_AVAILABLE_NO;
                            if (entity.can_open_as_pdf == 1) entity.can_open_as_pdf_name = IRResource.SELECTED_AVAILABLE_YES;

                            // IsReportCopy starts at 1 and reportCopyType at 0. They are
                            // overwritten only by non-empty XML values, which must then be
                            // integers.
                            entity.IsReportCopy = 1;
                            if (m.Element("isReportCopy") != null && !string.IsNullOrEmpty(m.Element("isReportCopy").Value)) entity.IsReportCopy = int.Parse(m.Element("isReportCopy").Value);
                            entity.reportCopyType = 0;
                            if (m.Element("reportCopyType") != null && !string.IsNullOrEmpty(m.Element("reportCopyType").Value)) entity.reportCopyType = int.Parse(m.Element("reportCopyType").Value);

                            // 仕訳機能　項目
                            if (m.Element("pinCooperationSelectCluster") != null && !string.IsNullOrEmpty(m.Element("pinCooperationSelectCluster").Value))
                            {
                                // The value is read as "sheetNo,clusterId". For "2,15" the sheet
                                // is "2" and the cluster is "15". A single part such as "2" leaves
                                // both fields unset, and parts after the second are ignored.
                                List<string> selectedCluster = m.Element("pinCooperationSelectCluster").Value.Split(',').ToList();
                                if (selectedCluster.Count > 1)
                                {
                                    entity.shiwake_sheet_no = selectedCluster[0];
                                    entity.shiwake_cluster_id = selectedCluster[1];
                                }
                            }
                            if (m.Element("indexType") != null && !string.IsNullOrEmpty(m.Element("indexType").Value))
                            {
                                // indexType is set only when present and non-empty. Otherwise
                                // IndexType keeps its default.
                                entity.IndexType = int.Parse(m.Element("indexType").Value);
                            }

                            if (m.Element("voiceInputEndTime") != null && !string.IsNullOrEmpty(m.Element("voiceInputEndTime").Value))
                            {
                                // 音声入力自動終了の設定と設定値
                                entity.VoiceInputEndTime = m.Element("voiceInputEndTime").Value;
                                // This branch runs only for a non-empty value, so
                                // UseVoiceInputEndTime is always true here. It stays at its
                                // default when the element is absent.
                                entity.UseVoiceInputEndTime = !string.IsNullOrEmpty(entity.VoiceInputEndTime);
                            }

                            if (m.Element("noNeedToFillOutMode") != null && !string.IsNullOrEmpty(m.Element("noNeedToFillOutMode").Value))
                            {
                                // noNeedToFillOutMode must be an integer when present. When
                                // absent, the entity field is left as it was.
                                entity.no_need_to_fill_out_mode = int.Parse(m.Element("noNeedToFillOutMode").Value);
                            }


                            // ダイレクト
                            if (Direct.isLinked(this.cm))
                            {
                                // Direct template settings are read only when Direct.isLinked
                                // reports a link for this connection. Otherwise edit_direct and
                                // complete_direct stay unset.
                                Direct direct = new Direct(this.cm);
                                if (m.Element("management") != null && m.Element("management").Element("editDirect") != null && !string.IsNullOrEmpty(m.Element("management").Element("editDirect").Value))
                                {
                                    // The comma-separated keys are filtered to templates that
                                    // still exist, and the names are joined in the same order. For
                                    // example, "a,b" where b no longer exists gives edit_direct
                                    // ["a"] and only a's name.
                                    entity.edit_direct = m.Element("management").Element("editDirect").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.Direct, s)).ToArray();
                                    entity.edit_direct_name = string.Join(",", entity.edit_direct.Select(s => direct.GetTemplateName(TemplateKey.Direct, s)));
                                }
                                if (m.Element("management") != null && m.Element("management").Element("completeDirect") != null && !string.IsNullOrEmpty(m.Element("management").Element("completeDirect").Value))
                                {
                                    // Completion templates follow the same filtering, but are
                                    // checked under TemplateKey.CompleteDirect, not
                                    // TemplateKey.Direct.
                                    entity.complete_direct = m.Element("management").Element("completeDirect").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.CompleteDirect, s)).ToArray();
                                    entity.complete_direct_name = string.Join(",", entity.complete_direct.Select(s => direct.GetTemplateName(TemplateKey.CompleteDirect, s)));
                                }
                            }
                            // ウェブフック
                            if (Webhook.isLinked(this.cm))
                            {
                                // Webhook settings hold a single template id, not a list, and are
                                // read only when Webhook.isLinked is true.
                                Webhook webhook = new Webhook(this.cm);
                                if (m.Element("management") != null && m.Element("management").Element("editWebhook") != null && !string.IsNullOrEmpty(m.Element("management").Element("editWebhook").Value))
                                {
                                    entity.edit_webhook = m.Element("management").Element("editWebhook").Value;
                                    // The stored id must be an integer, since it is parsed before
                                    // looking up the template name.
                                    entity.edit_webhook_name = webhook.GetTemplateName(int.Parse(entity.edit_webhook));
                                }
                                if (m.Element("management") != null && m.Element("management").Element("completeWebhook") != null && !string.IsNullOrEmpty(m.Element("management").Element("completeWebhook").Value))
                                {
                                    entity.complete_webhook = m.Element("management").Element("completeWebhook").Value;
                                    entity.complete_webhook_name = webhook.GetTemplateName(int.Parse(entity.complete_webhook));
                                }
                            }

                            // 自動採番
                            if (m.Element("useAutoNumbering") != null && m.Element("useAutoNumbering").Value == "1" && m.Element("autoNumbering") != null)
                            {
                                XElement autoNumberingXml = m.Element("autoNumbering");

                                // 自動採番情報
                                entity.AutoNumberingSetting = new Wellarix.BrilaTra.API.Xml.ReportXmlData.AutoNumberingXmlData(autoNumberingXml);
                            }


                            //生体認証機能の利用可否の値設定又は追加
                            if (m.Element("useBiometrics") != null)
                            {
                                // Unlike the neighboring settings, UseBiometrics is copied
                                // whenever the element exists, even when its value is empty.
                                entity.UseBiometrics = m.Element("useBiometrics").Value;
                            }

                            if (m.Element("audioRecordingFileFormat") != null && !string.IsNullOrEmpty(m.Element("audioRecordingFileFormat").Value))
                            {
                                // "1" selects wav, and any other non-empty value selects m4a. A
                                // missing or empty element leaves AudioRecordingFileFormat at its
                                // default.
                                entity.AudioRecordingFileFormat = m.Element("audioRecordingFileFormat").Value == "1" ? "wav" : "m4a";
                            }

                            // ネットワーク時回答者補正
                            if (m.Element("networkAnswerbackMode") != null && !string.IsNullOrEmpty(m.Element("networkAnswerbackMode").Value))
                            {
                                // Only "1" turns the mode on. Any other non-empty value becomes 0.
                                entity.NetworkAnswerbackMode = (m.Element("networkAnswerbackMode").Value == "1" ? 1 : 0);
                            }
                        }

                        // The five system keys are copied as text. Null columns become empty
                        // strings.
                        entity.system_key1 = row["system_key1"].ToString();
                        entity.system_key2 = row["system_key2"].ToString();
                        entity.system_key3 = row["system_key3"].ToString();
                        entity.system_key4 = row["system_key4"].ToString();
                        entity.system_key5 = row["system_key5"].ToString();
                        // The use period bounds are optional. An empty column leaves the matching
                        // date at its default instead of being parsed.
                        if (!string.IsNullOrEmpty(row["use_start_date"].ToString())) entity.use_start_date = DateTime.Parse(row["use_start_date"].ToString());
                        if (!string.IsNullOrEmpty(row["use_end_date"].ToString())) entity.use_end_date = DateTime.Parse(row["use_end_date"].ToString());

                        // A null no_need_to_fill_type becomes 0 before parsing, since this column
                        // is not wrapped in COALESCE in the SQL.
                        entity.no_need_to_fill_type = (string.IsNullOrEmpty(row["no_need_to_fill_type"].ToString())) ? 0 : int.Parse(row["no_need_to_fill_type"].ToString());
                        entity.no_need_to_fill_string = row["no_need_to_fill_string"].ToString();
                        entity.use_change_reason = int.Parse(row["use_change_reason"].ToString());
                        entity.edit_mail = row["edit_mail"].ToString();

                        entity.CalculateMode = 0;
                        // CalculateMode is set to 0 first, so a null calculate_mode keeps 0.
                        if (!string.IsNullOrEmpty(row["calculate_mode"].ToString())) entity.CalculateMode = int.Parse(row["calculate_mode"].ToString());
                        // A null sort flag becomes "0". A null journalizing_def_top_id becomes ""
                        // in shiwake_def_top_id.
                        entity.is_sort_report = string.IsNullOrEmpty(row["is_sort_report"].ToString()) ? "0" : row["is_sort_report"].ToString();
                        entity.shiwake_def_top_id = string.IsNullOrEmpty(row["journalizing_def_top_id"].ToString()) ? "" : row["journalizing_def_top_id"].ToString();

                        // required_check_mode is coalesced to 0 in SQL. A null therefore takes the
                        // first branch, and required_save_mode is forced to 1 whatever is stored.
                        entity.required_check_mode = int.Parse(row["required_check_mode"].ToString());
                        if (entity.required_check_mode == 0)
                        {
                            // 未入力ﾁｪｯｸ=無効の場合は、上位定義も無条件保存可能です。
                            entity.required_save_mode = 1;
                        }
                        else
                        {
                            // 未入力ﾁｪｯｸ=有効の場合は、ﾚﾎﾟｰﾄ表ごとの設定が正となります。 
                            entity.required_save_mode = int.Parse(row["required_save_mode"].ToString());
                        }

                        // 帳票データ共有：都度指定時の種別変更禁止
                        entity.work_report_type = int.Parse(row["work_report_type"].ToString());

                        // deleted, use_identification and cooperation_table are coalesced to 0 in
                        // SQL, so these parses see "0" and not an empty string when the column is
                        // null.
                        entity.deleted = int.Parse(row["deleted"].ToString());

                        entity.UseIdentification = int.Parse(row["use_identification"].ToString());

                        //定義別協業可否の項目追加
                        entity.CooperationTable = int.Parse(row["cooperation_table"].ToString());
                    }
                }

                //上位定義が予約定義か否か（True:予約定義）
                DefinitionBiz defBiz = new DefinitionBiz();
                // DefinitionBiz is given the same connection manager. Its lookups run after the
                // data table is released and use whatever def_top_id the mapping left on the
                // entity.
                defBiz.ConnectionManager = this.cm;
                entity.IsReservedDef = defBiz.GetReserveDef(entity.def_top_id);

                //上位定義の更新対象の定義ID
                entity.OperatingDefId = defBiz.GetOperationDef(entity.def_top_id);

                //上位定義が運用中定義か否か（True:運用中定義）
                if (entity.CurrentFlg != "1") entity.IsOperatingDef = defBiz.IsOperatingDef(entity.def_top_id);
                // The same command, still holding this query's text and both parameters, is then
                // passed to the approval-info loader before the using block disposes it.
                defBiz = null;

                //定義承認情報
                entity.DefApproveInfo.LoadDefinitionApproveInfo(cmd, entity.def_top_id);

                // The entity is returned whether or not a row matched, so callers cannot use a
                // null result to detect a missing definition.
                return entity;
            }
        }


        /// <summary>
        /// ﾚﾎﾟｰﾄ定義ｵﾌﾟｼｮﾝを検索します。
        /// </summary>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public def_top_option FindTopOption(int defTopId)
        {
            // The options are loaded by definition id through def_top_option.Load with the shared
            // connection manager. Neither LoginUserId nor any user filter is applied here.
            return def_top_option.Load(this.cm, defTopId);
        }
        #endregion
    }
}
