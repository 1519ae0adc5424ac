/*
 * Builds and reads the SQL for one report header (REP_TOP), turning a result row and optional
 * template XML into a rep_top object. GetReportTopQuery returns SQL text that needs :user_id and
 * :rep_top_id bound. The row joins in registering and updating user names, the caller's
 * update/delete rights from their groups, the rep_lock holder and whether a rep_current row
 * exists. SetRepTopData reads only the first row, by the column names and aliases that query
 * defines, so the two must change together. The shared ConnectionManager cm is used for colour
 * names, common settings and Direct/Webhook template lookups.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Xml;
using ReportXmlData = Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票登録endpointのデータ処理
    /// </summary>
    [Serializable()]
    public partial class InputReportRepository
    {
        /// <summary>
        /// DB接続用ConnectionManager
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm">ConnectionManager</param>
        public InputReportRepository(ConnectionManager cm)
        {
            // Keeps the connection for later calls: SetRepTopData passes it to SelectListData,
            // Direct, Webhook and ConMasUtility.GetMstCommonValue.
            this.cm = cm;
        }

        #region 共通処理

        /// <summary>
        /// Returns SELECT text for a single REP_TOP row, with two named parameters: :user_id picks
        /// the groups whose rights are merged in, and :rep_top_id picks the report. Every alias
        /// here is a key that SetRepTopData reads, so renaming one means changing that method too.
        /// </summary>
        private string GetReportTopQuery()
        {
            // クエリー設定
            StringBuilder topWhere = new StringBuilder();
            topWhere.Append(" SELECT");
            topWhere.Append("  t1.REP_TOP_ID");
            // A NULL definition id comes back as -1, which lets SetRepTopData run int.Parse on it
            // without special handling.
            topWhere.Append(" ,COALESCE(t1.DEF_TOP_ID, -1) AS DEF_TOP_ID");
            topWhere.Append(" ,t1.REP_TOP_ORG");
            topWhere.Append(" ,t1.REV_NO");
            topWhere.Append(" ,t1.REP_TOP_NAME");
            topWhere.Append(" ,t1.REPORT_TYPE");
            topWhere.Append(" ,t1.REP_SHEET_COUNT");
            topWhere.Append(" ,t1.AUTO_GEN");
            topWhere.Append(" ,t1.AUTO_SELECT_GEN");
            topWhere.Append(" ,t1.MOBILE_SAVE");
            topWhere.Append(" ,t1.REMARKS_EDIT");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME1");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME2");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME3");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME4");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME5");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME6");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME7");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME8");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME9");
            topWhere.Append(" ,t1.TOP_REMARKS_NAME10");
            topWhere.Append(" ,t1.TOP_REMARKS1");
            topWhere.Append(" ,t1.TOP_REMARKS2");
            topWhere.Append(" ,t1.TOP_REMARKS3");
            topWhere.Append(" ,t1.TOP_REMARKS4");
            topWhere.Append(" ,t1.TOP_REMARKS5");
            topWhere.Append(" ,t1.TOP_REMARKS6");
            topWhere.Append(" ,t1.TOP_REMARKS7");
            topWhere.Append(" ,t1.TOP_REMARKS8");
            topWhere.Append(" ,t1.TOP_REMARKS9");
            topWhere.Append(" ,t1.TOP_REMARKS10");
            topWhere.Append(" ,t1.EDIT_REFER_STATUS");
            topWhere.Append(" ,t1.SYS_REGIST_TERM");
            topWhere.Append(" ,t1.SYS_REGIST_USER");
            // The user name stored on the row is kept under an _ORG alias, so the joined mst_user
            // name can use the plain alias. SetRepTopData passes both to
            // ConMasUtility.GetUserNameDisplay.
            topWhere.Append(" ,t1.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
            topWhere.Append(" ,t1.SYS_REGIST_TIME");
            topWhere.Append(" ,t1.SYS_UPDATE_TERM");
            topWhere.Append(" ,t1.SYS_UPDATE_USER");
            topWhere.Append(" ,t1.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
            topWhere.Append(" ,t1.SYS_UPDATE_TIME");
            // The update time is also returned pre-formatted as two-digit year/month/day and
            // 24-hour hours:minutes for display as the workflow lock date.
            topWhere.Append(" ,to_char(t1.SYS_UPDATE_TIME,'yy/mm/dd hh24:mi') AS WORKFLOW_LOCK_DATE");
            topWhere.Append(" ,t1.PUBLIC_STATUS");
            topWhere.Append(" ,t1.CSV_URL");
            topWhere.Append(" ,t1.PDF_URL");
            // Each ..._NAME column here is a SQL expression built by
            // ConMasUtility.GenerateCaseClauseFromEnum from the enum type and column given, placed
            // straight into the select list.
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(PublicStatusReportOptions), "t1.PUBLIC_STATUS", false) + " as PUBLIC_STATUS_NAME");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(ReportTypeOptions), "t1.REPORT_TYPE", false) + " as REPORT_TYPE_NAME");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "t1.AUTO_GEN", false) + " as AUTO_GEN_NAME");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoSelectGenOptions), "t1.AUTO_SELECT_GEN", false) + " as AUTO_SELECT_GEN_NAME");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "t1.MOBILE_SAVE", false) + " as MOBILE_SAVE_NAME");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(RemarksEditOptions), "t1.REMARKS_EDIT", false) + " as REMARKS_EDIT_NAME");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(EditReferStatusOptions), "t1.EDIT_REFER_STATUS", false) + " as EDIT_REFER_STATUS_NAME");
            // Names from mst_user come through LEFT JOINs, so they are NULL when the user id has
            // no master row. The _ORG columns still hold the stored names.
            topWhere.Append(" ,t12.user_name as SYS_REGIST_USER_NAME");
            topWhere.Append(" ,t13.user_name as SYS_UPDATE_USER_NAME");
            // Rights come from the grouped subquery t3. With no matching group row, both become 0.
            topWhere.Append(" ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
            topWhere.Append(" ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
            topWhere.Append(" ,COALESCE(t1.workflow_lock, 0) as WORKFLOW_LOCK");
            // LOCKED is '1' only when a rep_lock row joined. With no lock row, user_id is NULL,
            // COALESCE gives '0', and the CASE returns '0'.
            topWhere.Append(" ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
            topWhere.Append(" ,t4.user_id as LOCK_USER_ID");
            topWhere.Append(" ,t5.user_name as LOCK_USER_NAME");
            // LOCK_DATE uses the same short format as WORKFLOW_LOCK_DATE, but takes the rep_lock
            // row's update time. It is NULL when the report has no lock.
            topWhere.Append(" ,to_char(t4.sys_update_time, 'yy/mm/dd hh24:mi') AS LOCK_DATE");
            topWhere.Append(" ,t1.complete_mail");
            topWhere.Append(" ,t1.edit_mail");
            topWhere.Append(" ,COALESCE(t1.def_file_type, '') AS def_file_type");
            topWhere.Append(" ,COALESCE(t1.finish_output) AS finish_output");
            topWhere.Append(" ,COALESCE(t1.edit_output) AS edit_output");
            // An unset sheet-select flag reads as '0'.
            topWhere.Append(" ,COALESCE(t1.pdf_auto_output_sheet_select, '0') AS pdf_auto_output_sheet_select");
            topWhere.Append(" ,t1.pdf_auto_output_sheet_select_no");
            // CURRENT_FLG is '1' exactly when a rep_current row exists for this report id.
            topWhere.Append(" ,CASE WHEN cur.rep_top_id IS NOT NULL THEN '1' ELSE '0' END AS CURRENT_FLG");
            // A NULL MOBILE_REPORT_SAVE reads as 1. The CASE on the next line wraps the same
            // COALESCE, so the name matches the defaulted value.
            topWhere.Append(" ,COALESCE(t1.MOBILE_REPORT_SAVE, 1) AS MOBILE_REPORT_SAVE");
            topWhere.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "COALESCE(t1.MOBILE_REPORT_SAVE, 1)", false) + " as MOBILE_REPORT_SAVE_NAME");
            topWhere.Append(" ,t1.display_sheet_number");
            // These feature flags are coalesced to 0 because SetRepTopData calls int.Parse on them
            // directly. A NULL would otherwise reach it as an empty string.
            topWhere.Append(" ,COALESCE(t1.use_applicant_lock,0) AS use_applicant_lock");
            topWhere.Append(" ,COALESCE(t1.use_input_history,0) AS use_input_history");
            topWhere.Append(" ,COALESCE(t1.use_init_input_judge,0) AS use_init_input_judge");
            topWhere.Append(" ,t1.use_init_input_judge_parameters");
            topWhere.Append(" ,COALESCE(t1.use_exclusive_mode,0) AS use_exclusive_mode");
            topWhere.Append(" ,COALESCE(t1.use_exclusive_mode_manager,0) AS use_exclusive_mode_manager");
            topWhere.Append(" ,COALESCE(t1.finish_compulsory_type, 0) AS finish_compulsory_type");
            topWhere.Append(" ,t1.finish_reason");
            topWhere.Append(" ,t1.system_key1");
            topWhere.Append(" ,t1.system_key2");
            topWhere.Append(" ,t1.system_key3");
            topWhere.Append(" ,t1.system_key4");
            topWhere.Append(" ,t1.system_key5");
            topWhere.Append(" ,t1.no_need_to_fill_string");
            topWhere.Append(" ,t1.no_need_to_fill_type");
            topWhere.Append(" ,t1.is_sort_report");
            topWhere.Append(" ,t1.journalizing_def_top_id");
            topWhere.Append(" ,t1.calculate_mode");
            topWhere.Append(" ,COALESCE(t1.required_check_mode,0) AS required_check_mode");
            topWhere.Append(" ,COALESCE(t1.required_save_mode,0) AS required_save_mode");
            topWhere.Append(" ,COALESCE(t1.use_change_reason, 0) AS use_change_reason");
            // The {SAVE_COUNT} token is replaced by the display save count. For example,
            // 'No.{SAVE_COUNT}' with a display count of '12' yields 'No.12'. If the count is NULL,
            // the token becomes an empty string and 'No.' remains.
            topWhere.Append(" ,replace(t1.auto_numbering_value, '{SAVE_COUNT}', coalesce(t1.auto_numbering_display_save_count, '')) as auto_numbering_value");
            topWhere.Append(" ,t1.auto_numbering_message");
            topWhere.Append(" ,t1.auto_numbering_save_count");
            topWhere.Append(" ,t1.auto_numbering_display_save_count");
            // Deleted defaults to 0 so the int.Parse in SetRepTopData always gets a digit.
            topWhere.Append(" ,COALESCE(t1.deleted,0) AS deleted");
            topWhere.Append(" ,t1.finish_output_files");
            topWhere.Append(" ,t1.edit_output_files");
            topWhere.Append(" ,COALESCE(t1.use_identification, 0) AS use_identification"); // 本人確認機能を利用する or しない

            // The base table is REP_TOP aliased t1. Every join below is a LEFT join, so a report
            // still returns its row when no user, current, role or lock row matches.
            topWhere.Append(" From");
            topWhere.Append("  REP_TOP t1");
            topWhere.Append("  Left Join  mst_user t12 ON t1.sys_regist_user = t12.user_id ");
            topWhere.Append("  Left Join  mst_user t13 ON t1.sys_update_user = t13.user_id ");
            topWhere.Append("  LEFT JOIN rep_current cur ON t1.rep_top_id =  cur.rep_top_id");

            // 操作権限グループの重複が発生している可能性があるのでこのような処理を行っている
            topWhere.Append(" LEFT OUTER JOIN ( ");
            // Grouping by rep_top_id gives at most one t3 row per report, so the outer query keeps
            // one row. For example, a user in two groups with role_rep_update 0 and 1 gets
            // ROLE_UPDATE 1, because MAX takes the highest right.
            topWhere.Append("                  SELECT ");
            topWhere.Append("                    rep_top_id ");
            topWhere.Append("                  , MAX(role_rep_update) AS role_update ");
            topWhere.Append("                  , MAX(role_rep_delete) AS role_delete ");
            topWhere.Append("                  FROM rep_role ");
            // Only groups linked to :user_id in mst_group_affiation count. A user with no group
            // row gets no t3 match, and the COALESCE above turns that into 0.
            topWhere.Append("                  WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id) ");
            topWhere.Append("                  GROUP BY rep_top_id ");
            topWhere.Append("                 ) t3 ON t1.rep_top_id = t3.rep_top_id ");

            // ロック状態
            topWhere.Append(" LEFT OUTER JOIN   rep_lock t4 ON t1.rep_top_id = t4.rep_top_id ");
            // t5 supplies the lock holder's display name, matched on the user id stored in
            // rep_lock.
            topWhere.Append(" LEFT OUTER JOIN   mst_user t5 ON t4.user_id = t5.user_id ");

            // The filter is a single report id. SetRepTopData uses Rows[0] and ignores any further
            // rows.
            topWhere.Append(" WHERE t1.REP_TOP_ID = :rep_top_id");

            // Returns plain SQL text. The two named parameters are bound by whoever runs it.
            return topWhere.ToString();
        }

        /// <summary>
        ///帳票定義ヘッダの情報をセットする
        /// </summary>
        /// <param name="topDt">指定条件に該当した帳票定義ヘッダの情報</param>
        /// <param name="xConMas">帳票定義ヘッダのXML情報</param>
        /// <returns>帳票定義ヘッダ情報</returns>
        private rep_top SetRepTopData(DataTable topDt, XElement xConMas = null)
        {
            // 戻り値
            rep_top reportData = new rep_top();

            // 該当データがあるか判定する
            if (topDt.Rows.Count > 0)
            {
                // リスト取得
                SelectListData list = new SelectListData(cm);
                // 該当データ
                DataRow rep_top = topDt.Rows[0];

                // パラメータを設定
                reportData.rep_top_id = int.Parse(rep_top["REP_TOP_ID"].ToString());
                // int.Parse throws on an empty string. Columns read this way that the query does
                // not coalesce (REP_TOP_ORG, REV_NO, REPORT_TYPE and so on) must be non-NULL, or
                // the whole mapping fails.
                reportData.def_top_id = int.Parse(rep_top["DEF_TOP_ID"].ToString());
                reportData.rep_top_org = int.Parse(rep_top["REP_TOP_ORG"].ToString());
                reportData.rev_no = int.Parse(rep_top["REV_NO"].ToString());
                reportData.rep_top_name = rep_top["REP_TOP_NAME"].ToString();
                reportData.report_type = int.Parse(rep_top["REPORT_TYPE"].ToString());
                reportData.rep_sheet_count = int.Parse(rep_top["REP_SHEET_COUNT"].ToString());
                reportData.auto_gen = int.Parse(rep_top["AUTO_GEN"].ToString());
                reportData.auto_select_gen = int.Parse(rep_top["AUTO_SELECT_GEN"].ToString());
                reportData.mobile_save = int.Parse(rep_top["MOBILE_SAVE"].ToString());
                reportData.remarks_edit = int.Parse(rep_top["REMARKS_EDIT"].ToString());
                reportData.top_remarks_name1 = rep_top["TOP_REMARKS_NAME1"].ToString();
                reportData.top_remarks_name2 = rep_top["TOP_REMARKS_NAME2"].ToString();
                reportData.top_remarks_name3 = rep_top["TOP_REMARKS_NAME3"].ToString();
                reportData.top_remarks_name4 = rep_top["TOP_REMARKS_NAME4"].ToString();
                reportData.top_remarks_name5 = rep_top["TOP_REMARKS_NAME5"].ToString();
                reportData.top_remarks_name6 = rep_top["TOP_REMARKS_NAME6"].ToString();
                reportData.top_remarks_name7 = rep_top["TOP_REMARKS_NAME7"].ToString();
                reportData.top_remarks_name8 = rep_top["TOP_REMARKS_NAME8"].ToString();
                reportData.top_remarks_name9 = rep_top["TOP_REMARKS_NAME9"].ToString();
                reportData.top_remarks_name10 = rep_top["TOP_REMARKS_NAME10"].ToString();
                reportData.top_remarks1 = rep_top["TOP_REMARKS1"].ToString();
                reportData.top_remarks2 = rep_top["TOP_REMARKS2"].ToString();
                reportData.top_remarks3 = rep_top["TOP_REMARKS3"].ToString();
                reportData.top_remarks4 = rep_top["TOP_REMARKS4"].ToString();
                reportData.top_remarks5 = rep_top["TOP_REMARKS5"].ToString();
                reportData.top_remarks6 = rep_top["TOP_REMARKS6"].ToString();
                reportData.top_remarks7 = rep_top["TOP_REMARKS7"].ToString();
                reportData.top_remarks8 = rep_top["TOP_REMARKS8"].ToString();
                reportData.top_remarks9 = rep_top["TOP_REMARKS9"].ToString();
                reportData.top_remarks10 = rep_top["TOP_REMARKS10"].ToString();
                reportData.edit_refer_status = int.Parse(rep_top["EDIT_REFER_STATUS"].ToString());
                reportData.sys_regist_term = rep_top["SYS_REGIST_TERM"].ToString();
                reportData.sys_regist_user = rep_top["SYS_REGIST_USER"].ToString();
                // Timestamps go through ToString and then DateTime.Parse, so both conversions
                // follow the current culture's date format.
                reportData.sys_regist_time = DateTime.Parse(rep_top["SYS_REGIST_TIME"].ToString());
                reportData.sys_update_term = rep_top["SYS_UPDATE_TERM"].ToString();
                reportData.sys_update_user = rep_top["SYS_UPDATE_USER"].ToString();
                reportData.sys_update_time = DateTime.Parse(rep_top["SYS_UPDATE_TIME"].ToString());
                reportData.public_status = int.Parse(rep_top["PUBLIC_STATUS"].ToString());
                reportData.public_status_name = rep_top["PUBLIC_STATUS_NAME"].ToString();
                reportData.report_type_name = rep_top["REPORT_TYPE_NAME"].ToString();
                reportData.auto_gen_name = rep_top["AUTO_GEN_NAME"].ToString();
                // The _NAME values from the query's enum CASE expressions are copied as text, with
                // no lookup here.
                reportData.auto_select_gen_name = rep_top["AUTO_SELECT_GEN_NAME"].ToString();

                // The mobile save label is set from the numeric value, not from a query column.
                // Any value other than 0 shows YES, and 0 switches it to NO.
                reportData.mobile_save_name = IRResources.IRResource.YES_NO_STATE_YES;
                // 0：無効（スマートフォンでの保存不可）
                if (reportData.mobile_save == 0) reportData.mobile_save_name = IRResources.IRResource.YES_NO_STATE_NO;

                reportData.remarks_edit_name = rep_top["REMARKS_EDIT_NAME"].ToString();
                reportData.edit_refer_status_name = rep_top["EDIT_REFER_STATUS_NAME"].ToString();
                // Both the stored name (_ORG) and the master name are passed, along with the user
                // id. The text shown is whatever GetUserNameDisplay returns.
                reportData.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(rep_top["SYS_REGIST_USER_NAME_ORG"].ToString(), rep_top["SYS_REGIST_USER_NAME"].ToString(), reportData.sys_regist_user);
                reportData.sys_update_user_name = ConMasUtility.GetUserNameDisplay(rep_top["SYS_UPDATE_USER_NAME_ORG"].ToString(), rep_top["SYS_UPDATE_USER_NAME"].ToString(), reportData.sys_update_user);
                // Rights and lock flags stay as strings ('0'/'1'), because the query already
                // coalesced or CASEd them into those values.
                reportData.role_update = rep_top["ROLE_UPDATE"].ToString();
                reportData.role_delete = rep_top["ROLE_DELETE"].ToString();
                // WORKFLOW_LOCK comes from the coalesced t1.workflow_lock, so it is '0' when the
                // column is NULL.
                reportData.workflowLock = rep_top["WORKFLOW_LOCK"].ToString();
                reportData.workflow_lock_date = rep_top["WORKFLOW_LOCK_DATE"].ToString();
                reportData.locked = rep_top["LOCKED"].ToString();
                // Lock holder id and name are empty strings when LOCKED is '0', because
                // DBNull.ToString() gives an empty string.
                reportData.lock_user_id = rep_top["LOCK_USER_ID"].ToString();
                reportData.lock_user_name = rep_top["LOCK_USER_NAME"].ToString();
                reportData.csv_url = rep_top["CSV_URL"].ToString();
                reportData.pdf_url = rep_top["PDF_URL"].ToString();

                reportData.lock_date = rep_top["LOCK_DATE"].ToString();
                reportData.complete_mail = rep_top["complete_mail"].ToString();
                // Mail settings are copied as raw text, with no parsing.
                reportData.edit_mail = rep_top["edit_mail"].ToString();

                // 帳票出力形式
                reportData.def_file_type = rep_top["def_file_type"].ToString();
             
                // カレントフラグ
                reportData.CurrentFlg = rep_top["CURRENT_FLG"].ToString();

                // 帳票完成時に出力する
                reportData.output_setting = rep_top["finish_output"].ToString();
                // The label starts at YES and flips to NO only when the setting is exactly "0".
                // Any other value, including an empty string, keeps YES.
                reportData.output_setting_name = IRResources.IRResource.YES_NO_STATE_YES;
                // 情報として持っているのはPDFのカラーセットなので指定フォーマットPDFのみ
                reportData.output_files = new ReportXmlData.OutputFilesXmlData(rep_top["finish_output_files"].ToString());
                // Only the literal "0" means off. For example, "1" or "" both leave the label YES.
                if (reportData.output_setting == "0")
                {
                    reportData.output_setting_name = IRResources.IRResource.YES_NO_STATE_NO;
                }
                // 帳票修正時に出力する
                reportData.edit_output_setting = rep_top["edit_output"].ToString();
                // The edit-time output uses the same YES/NO rule as the finish-time output above.
                reportData.edit_output_setting_name = IRResources.IRResource.YES_NO_STATE_YES;
                // The edit output files column is handed to OutputFilesXmlData as text, the same
                // way as finish_output_files.
                reportData.edit_output_files = new ReportXmlData.OutputFilesXmlData(rep_top["edit_output_files"].ToString());
                // Already defaulted to '0' by the query. The sheet number beside it is copied
                // as-is and may be empty.
                reportData.PdfAutoOutputSheetSelect = rep_top["pdf_auto_output_sheet_select"].ToString();
                reportData.PdfAutoOutputSheetSelectNo = rep_top["pdf_auto_output_sheet_select_no"].ToString();
                if (reportData.edit_output_setting == "0")
                {
                    reportData.edit_output_setting_name = IRResources.IRResource.YES_NO_STATE_NO;
                }
                // スマートフォンからの更新保存を許可する
                reportData.mobile_report_save = int.Parse(rep_top["MOBILE_REPORT_SAVE"].ToString());
                // Only 0 gives NO. The query's default of 1 means a NULL column shows YES.
                reportData.mobile_report_save_name = IRResources.IRResource.YES_NO_STATE_YES;
                if (reportData.mobile_report_save == 0)
                {
                    reportData.mobile_report_save_name = IRResources.IRResource.YES_NO_STATE_NO;
                }
                // 表示用シート番号取得フィールド
                reportData.DisplaySheetNumber = rep_top["display_sheet_number"].ToString();

                // 入力者排他ロック機能
                reportData.use_applicant_lock = int.Parse(rep_top["use_applicant_lock"].ToString());
                // 入力履歴機能
                reportData.use_input_history = int.Parse(rep_top["use_input_history"].ToString());
                // 入力済み判別機能
                reportData.use_init_input_judge = int.Parse(rep_top["use_init_input_judge"].ToString());
                // 編集途中利用機能切り替え機能
                reportData.use_exclusive_mode = int.Parse(rep_top["use_exclusive_mode"].ToString());
                // 編集途中利用機能切り替え機能承認者制限
                reportData.use_exclusive_mode_manager = int.Parse(rep_top["use_exclusive_mode_manager"].ToString());
                // 強制完了の許可設定
                reportData.finish_compulsory_type = false;
                // Forced completion is allowed only for the text "1". Any other value, including
                // the coalesced 0, leaves it false.
                if (rep_top["finish_compulsory_type"].ToString() == "1") reportData.finish_compulsory_type = true;
                // 強制完了のコメントを必須にするかどうか
                reportData.finish_reason = rep_top["finish_reason"].ToString();

                // 入力済み判別
                if (!string.IsNullOrEmpty(rep_top["use_init_input_judge_parameters"].ToString()))
                {
                    // A parse error from bad XML, or a missing color element (a
                    // NullReferenceException on .Value), is caught and ignored.
                    // InitInputJudgeColor and its name then keep their defaults.
                    try
                    {
                        // The parameters column is expected to hold XML whose root may have a
                        // format child containing a color child.
                        var use_init_input_judge_parameters = XElement.Parse(rep_top["use_init_input_judge_parameters"].ToString());
                        // Without a format element, the colour is left unset and nothing is
                        // thrown.
                        if (use_init_input_judge_parameters.Element("format") != null)
                        {
                            reportData.InitInputJudgeColor = use_init_input_judge_parameters.Element("format").Element("color").Value;
                            // The colour name comes from the SelectListData made at the top of
                            // this branch, looked up by the raw colour value.
                            reportData.InitInputJudgeColorName = list.GetColorName(reportData.InitInputJudgeColor);
                        }
                    }
                    catch
                    {
                    }
                }
                // テンプレート設定
                if (xConMas != null)
                {
                    // When xConMas is given it must have a top child element. Otherwise topXml is
                    // null and every following Element call throws.
                    XElement topXml = xConMas.Element("top");

                    // 「メール送信の添付ファイルにできない」設定
                    reportData.can_send_mail_as_attachment = (topXml.Element("canSendMailAsAttachment") != null && !string.IsNullOrEmpty(topXml.Element("canSendMailAsAttachment").Value))
                                                               ? int.Parse(topXml.Element("canSendMailAsAttachment").Value)
                                                               : 1;
                    // A missing or empty canSendMailAsAttachment counts as 1 (allowed). Only a
                    // value of 0 switches the label to NO.
                    reportData.can_send_mail_as_attachment_name = IRResources.IRResource.SELECTED_AVAILABLE_YES;
                    // int.Parse above throws if the element holds non-numeric text, so only empty
                    // or missing values fall back to the default.
                    if (reportData.can_send_mail_as_attachment == 0)
                    {
                        reportData.can_send_mail_as_attachment_name = IRResources.IRResource.SELECTED_AVAILABLE_NO;
                    }

                    // JPGファイルをPDFで開く設定
                    reportData.can_open_as_pdf = (topXml.Element("canOpenAsPdf") != null && !string.IsNullOrEmpty(topXml.Element("canOpenAsPdf").Value))
                                                  ? int.Parse(topXml.Element("canOpenAsPdf").Value)
                                                  : 0;
                    // PDF opening defaults to 0, and the label shows YES only for exactly 1. For
                    // example, a value of 2 still shows NO.
                    reportData.can_open_as_pdf_name = IRResources.IRResource.SELECTED_AVAILABLE_NO;
                    if (reportData.can_open_as_pdf == 1)
                    {
                        reportData.can_open_as_pdf_name = IRResources.IRResource.SELECTED_AVAILABLE_YES;
                    }

                    // 帳票コピー機能
                    reportData.IsReportCopy = 1;
                    // Report copy is on (1) unless the element holds text. In that case its parsed
                    // number replaces the default.
                    if (topXml.Element("isReportCopy") != null && !string.IsNullOrEmpty(topXml.Element("isReportCopy").Value)) reportData.IsReportCopy = int.Parse(topXml.Element("isReportCopy").Value);

                    reportData.reportCopyType = 0;
                    // Copy type defaults to 0 when the element is missing or empty.
                    if (topXml.Element("reportCopyType") != null && !string.IsNullOrEmpty(topXml.Element("reportCopyType").Value)) reportData.reportCopyType = int.Parse(topXml.Element("reportCopyType").Value);

                    // 仕訳・仕訳形式専用①
                    if (topXml.Element("pinCooperationSelectCluster") != null && !string.IsNullOrEmpty(topXml.Element("pinCooperationSelectCluster").Value))
                    {
                        // The value is split on commas. The first part is the sheet number and the
                        // second is the cluster id.
                        List<string> shiwakeSheetNoClusterId = topXml.Element("pinCooperationSelectCluster").Value.Split(',').ToList();
                        // At least two parts are needed. For example, "2,15" gives sheet "2" and
                        // cluster "15", while "2" alone sets neither field.
                        if (shiwakeSheetNoClusterId.Count > 1)
                        {
                            reportData.shiwake_sheet_no = shiwakeSheetNoClusterId[0];
                            reportData.shiwake_cluster_id = shiwakeSheetNoClusterId[1];
                        }
                    }

                    //(画像貼付)
                    int type_drawingimage_num = topXml.Descendants("type").Where(x => x.Value == "DrawingImage").Count();
                    // Only top's descendant type elements with text DrawingImage are counted. The
                    // flag is set only when the count is exactly 1; zero or two matches leave it
                    // at its default.
                    if (type_drawingimage_num == 1) reportData.is_executable_sort_report = true;

                    //帳票索引ファイル登録情報
                    if (topXml.Element("indexType") != null && !string.IsNullOrEmpty(topXml.Element("indexType").Value))
                    {
                        // The index type is set only when the element has text. Otherwise the
                        // property keeps its default.
                        reportData.IndexType = int.Parse(topXml.Element("indexType").Value);
                    }

                    // The default 1 is overwritten only when reportCopySetting is exactly "0". A
                    // missing element or any other text keeps 1.
                    reportData.ReportCopySetting = 1; // 再コピーを許可する
                    if (topXml.Element("reportCopySetting") != null && topXml.Element("reportCopySetting").Value == "0") reportData.ReportCopySetting = 0; // 常に初めにコピーした帳票をベースとする

                    //音声入力
                    if (topXml.Element("voiceInputEndTime") != null && !string.IsNullOrEmpty(topXml.Element("voiceInputEndTime").Value))
                    {
                        // The end time is stored as raw text.
                        reportData.VoiceInputEndTime = topXml.Element("voiceInputEndTime").Value;
                        // Inside this branch the value is never empty, so the flag is true here.
                        // When the element is missing or empty, both properties keep their
                        // defaults.
                        reportData.UseVoiceInputEndTime = !string.IsNullOrEmpty(reportData.VoiceInputEndTime);
                    }

                    if (topXml.Element("noNeedToFillOutMode") != null && !string.IsNullOrEmpty(topXml.Element("noNeedToFillOutMode").Value))
                    {
                        // The no-need-to-fill mode is parsed only when present and non-empty, and
                        // it throws on non-numeric text.
                        reportData.no_need_to_fill_out_mode = int.Parse(topXml.Element("noNeedToFillOutMode").Value);
                    }


                    // 外部システム連携機能
                    if (Direct.isLinked(cm))
                    {
                        // Direct lookups run only when Direct.isLinked(cm) is true. Otherwise
                        // edit_direct and complete_direct keep their defaults.
                        Direct direct = new Direct(cm);

                        // 帳票修正時に連携する外部システム設定
                        if (topXml.Element("management") != null && topXml.Element("management").Element("editDirect") != null && !string.IsNullOrEmpty(topXml.Element("management").Element("editDirect").Value))
                        {
                            // The comma list is filtered to ids for which IsExistTemplate returns
                            // true for the Edit key. For example, "3,7" where only 7 exists
                            // becomes ["7"].
                            reportData.edit_direct = topXml.Element("management").Element("editDirect").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.Edit, s)).ToArray();
                            // Names are joined with commas in the filtered order, so the name list
                            // matches edit_direct item for item.
                            reportData.edit_direct_name = string.Join(",", reportData.edit_direct.Select(s => direct.GetTemplateName(TemplateKey.Edit, s)));
                        }

                        // 帳票完成出力時に連携する外部システム設定
                        if (topXml.Element("management") != null && topXml.Element("management").Element("completeDirect") != null && !string.IsNullOrEmpty(topXml.Element("management").Element("completeDirect").Value))
                        {
                            // Same filtering as for edit, but with the Complete key, so an id
                            // valid only for edit is dropped here.
                            reportData.complete_direct = topXml.Element("management").Element("completeDirect").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.Complete, s)).ToArray();
                            // The complete names follow the filtered complete_direct order.
                            reportData.complete_direct_name = string.Join(",", reportData.complete_direct.Select(s => direct.GetTemplateName(TemplateKey.Complete, s)));
                        }
                    }

                    // Webhook
                    if (Webhook.isLinked(cm))
                    {
                        // Webhook settings are read only when Webhook.isLinked(cm) is true.
                        Webhook webhook = new Webhook(cm);
                        // 帳票修正時に実行する外部システム設定
                        if (topXml.Element("management") != null && topXml.Element("management").Element("editWebhook") != null && !string.IsNullOrEmpty(topXml.Element("management").Element("editWebhook").Value))
                        {
                            // The raw element text is stored as the setting. It must be an
                            // integer, because the next line parses it.
                            reportData.edit_webhook = topXml.Element("management").Element("editWebhook").Value;
                            // The template name is looked up by the parsed integer id. Non-numeric
                            // text makes int.Parse throw.
                            reportData.edit_webhook_name = webhook.GetTemplateName(int.Parse(reportData.edit_webhook));
                        }

                        // 帳票完成出力時に実行する外部システム設定
                        if (topXml.Element("management") != null && topXml.Element("management").Element("completeWebhook") != null && !string.IsNullOrEmpty(topXml.Element("management").Element("completeWebhook").Value))
                        {
                            // The completion webhook follows the same rule as the edit webhook:
                            // raw text is kept and then parsed as an integer id.
                            reportData.complete_webhook = topXml.Element("management").Element("completeWebhook").Value;
                            // The name lookup uses the integer parsed from complete_webhook.
                            reportData.complete_webhook_name = webhook.GetTemplateName(int.Parse(reportData.complete_webhook));
                        }
                    }

                    // バイオメトリックログイン(生体認証ログイン)
                    if (topXml.Element("useBiometrics") != null)
                    {
                        // The value is copied whenever the element exists, even if it is empty.
                        // That differs from most settings here, which also need non-empty text.
                        reportData.UseBiometrics = topXml.Element("useBiometrics").Value; 
                    }

                    // 音声ファイル形式の取得
                    if (topXml.Element("audioRecordingFileFormat") != null && !string.IsNullOrEmpty(topXml.Element("audioRecordingFileFormat").Value))
                    {
                        // "1" maps to wav. Any other non-empty value maps to m4a, and a missing or
                        // empty element leaves the format unset.
                        reportData.AudioRecordingFileFormat = topXml.Element("audioRecordingFileFormat").Value == "1" ? "wav" : "m4a";
                    }
                    
                    //ネットワーク状態を取得
                    if (topXml.Element("networkAnswerbackMode") != null && !string.IsNullOrEmpty(topXml.Element("networkAnswerbackMode").Value))
                    {
                        // Only "1" enables the mode. Any other non-empty text gives 0.
                        reportData.NetworkAnswerbackMode = topXml.Element("networkAnswerbackMode").Value == "1" ? 1 : 0;
                    }
                }

                // The five system keys are copied as text. A NULL column becomes an empty string.
                reportData.system_key1 = rep_top["system_key1"].ToString();
                reportData.system_key2 = rep_top["system_key2"].ToString();
                reportData.system_key3 = rep_top["system_key3"].ToString();
                reportData.system_key4 = rep_top["system_key4"].ToString();
                reportData.system_key5 = rep_top["system_key5"].ToString();

                // 未記入部分の色塗りタイプ
                reportData.no_need_to_fill_type = string.IsNullOrEmpty(rep_top["no_need_to_fill_type"].ToString()) ? 0 : int.Parse(rep_top["no_need_to_fill_type"].ToString());

                // 未記入部分のパラメータ指定
                reportData.no_need_to_fill_string = rep_top["no_need_to_fill_string"].ToString();

                // ソートキー設定
                reportData.is_sort_report = string.IsNullOrEmpty(rep_top["is_sort_report"].ToString()) ? "0" : rep_top["is_sort_report"].ToString();
                // ピン二部法のID
                reportData.shiwake_def_top_id = string.IsNullOrEmpty(rep_top["journalizing_def_top_id"].ToString()) ? "" : rep_top["journalizing_def_top_id"].ToString();

                // 必須チェック呼び出しタイプ
                reportData.required_check_mode = int.Parse(rep_top["required_check_mode"].ToString());

                // 必須チェック呼び出し後の完了ボタン保存模様
                if (reportData.required_check_mode == 0)
                {
                    // The stored required_save_mode column is not read in this case, so its
                    // database value has no effect while required_check_mode is 0.
                    reportData.required_save_mode = 1; // 必須チェック完了ボタン呼び出しタイプが独立の場合は必須チェックなしを選択することはできないので、常に保存にする
                }
                else
                {
                    // For any non-zero check mode, the stored value is used. The query coalesced
                    // it to 0.
                    reportData.required_save_mode = int.Parse(rep_top["required_save_mode"].ToString());
                }

                // 帳票保存時に変更理由開く
                reportData.use_change_reason = int.Parse(rep_top["use_change_reason"].ToString());
                // 変更理由入力指定取得
                String change_reason_enable = ConMasUtility.GetMstCommonValue(cm, "HISTORY_SETTING", "ENABLE", string.Empty);
                // The system-wide HISTORY_SETTING/ENABLE value decides which rule applies. For "1"
                // or "2", the report can only add the prompt on top of the global
                // CHANGE_REASON_ENABLE setting.
                if (change_reason_enable == "1" || change_reason_enable == "2")
                {
                    // システムパラメータの情報取得
                    if (ConMasUtility.GetMstCommonValue(cm, "HISTORY_SETTING", "CHANGE_REASON_ENABLE", string.Empty) == "1") reportData.UseChangeReasonShow = 1;
                    else reportData.UseChangeReasonShow = 0;

                    // 帳票定義情報取得
                    if (int.Parse(rep_top["use_change_reason"].ToString()) == 1) reportData.UseChangeReasonShow = 1;
                }
                else
                {
                    // For any other ENABLE value, including an empty result, the report's own flag
                    // alone decides. For example, ENABLE "0" with use_change_reason 1 gives 1.
                    reportData.UseChangeReasonShow = reportData.use_change_reason;
                }

                // A NULL or empty calculate_mode column keeps this default of 0.
                reportData.CalculateMode = 0; // 規定値はデフォルト（保存のみによって再計算する）
                // A non-empty column replaces the default with its parsed value.
                if (rep_top["calculate_mode"] != null && !string.IsNullOrEmpty(rep_top["calculate_mode"].ToString())) reportData.CalculateMode = int.Parse(rep_top["calculate_mode"].ToString());


                // 自動採番
                reportData.auto_numbering_value = rep_top["auto_numbering_value"].ToString();
                // The auto-numbering value already has {SAVE_COUNT} substituted by the query. The
                // message is copied unchanged.
                reportData.auto_numbering_message = rep_top["auto_numbering_message"].ToString();
                // The save count is parsed only when the column has text, so a NULL leaves the
                // property's default in place.
                if (rep_top["auto_numbering_save_count"] != null && !string.IsNullOrEmpty(rep_top["auto_numbering_save_count"].ToString()))
                {
                    // int.Parse throws here if the column holds non-numeric text.
                    reportData.auto_numbering_save_count = int.Parse(rep_top["auto_numbering_save_count"].ToString());
                }
                // The display save count is also kept as raw text, separate from the numeric save
                // count above.
                reportData.auto_numbering_display_save_count = rep_top["auto_numbering_display_save_count"].ToString();

                // 削除フィールド
                reportData.deleted = int.Parse(rep_top["deleted"].ToString());
                // 本人確認機能を利用する or しない
                reportData.UseIdentification = Int32.Parse(rep_top["use_identification"].ToString());
            }
            // With zero rows, this is a freshly constructed rep_top whose fields are all defaults,
            // so callers cannot tell "not found" from the returned object alone except by those
            // defaults.
            return reportData;
        }
        #endregion
    }
}
