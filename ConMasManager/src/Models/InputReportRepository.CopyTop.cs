/*
 * Copies registered reports (rep_top rows) as new revisions of their revision group, all inside
 * one database transaction. CopyTop first builds the INSERT ... SELECT statements. For each source
 * ID it then reads the source row and draws a new top ID, works out the next revision number and
 * public status, inserts the new top row, and copies the role, label, document and cover rows. It
 * then walks the source sheets, giving each a new sheet ID and copying its layer, reference,
 * cluster, permission and drawing rows. Finally it writes the patched XML back and hands the copy
 * to the report table, trigger and current-record steps. One DbCommand carries every statement,
 * and any exception rolls back every copy made by the call.
 */
namespace ConMasManager.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using Wellarix.Standard;
    using Wellarix.Standard.Db;
    using Wellarix.BrilaTra.API;
    using Wellarix.BrilaTra.API.Data;
    using Wellarix.BrilaTra.API.Xml.ReportXmlData;
    using Wellarix.BrilaTra.Common;
    using Wellarix.BrilaTra.Trigger;
    using Ionic.Zip;
    using log4net;
    using System.Xml.Linq;
    /// <summary>
    /// <para>概  要    ： 登録帳票リポジトリ。</para>
    /// </summary>
    public partial class InputReportRepository
    {
                /// <summary>
        /// <para>概  要    ： 登録帳票を複写する。</para>
        /// </summary>
        /// <param name="repTopIds">複写元TOP帳票IDのリスト。</param>
        /// <param name="userId">実行ユーザ。</param>
        /// <returns>最後に複写されたTOP帳票ID。</returns>
        public int CopyTop(List<string> repTopIds, string userId)
        {
            // One transaction covers every ID in repTopIds. A failure while copying the third ID
            // also undoes the first two, because the commit happens only once, after the loop has
            // finished. The transaction is begun on this.cm before any command exists, and the
            // command later takes its connection from that same object, so every statement in the
            // method runs inside it.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);

            // A single command object carries every query and insert in this method. Each step
            // overwrites CommandText and calls Parameters.Clear before adding its own parameters.
            // Without the clear, parameters left over from the previous statement would be sent
            // with the next one, alongside a placeholder set that no longer matches them.
            DbCommand cmd;
            string userName;
            StringBuilder sbSql;

            // These two plain strings drive the revision lookup. The first finds the highest
            // rev_no in a revision group. The second reads the public_status of the row holding
            // that revision in the same group.
            string chkRepTopMaxSql;
            string chkRepTopStatusSql;

            // Every SQL text below is assembled once, before the loop, and is then reused for each
            // source ID and each sheet. Only the bound parameter values change between executions,
            // so editing a statement here affects every copy made by the call.
            StringBuilder sbSqlInsertRepTop;
            StringBuilder sbSqlInsertRepRole;
            StringBuilder sbSqlInsertRepLabel;
            StringBuilder sbSqlInsertRepReportCustomDocument;
            StringBuilder sbSqlInsertRepReportCustomTable;
            StringBuilder sbSqlSelRepSheetSeq;
            StringBuilder sbSqlInsertRepSheet;
            StringBuilder sbSqlInsertRepLayer;
            StringBuilder sbSqlInsertRepReference;
            StringBuilder sbSqlInsertRepCluster;
            StringBuilder sbSqlInsertRepClusterRole;
            StringBuilder sbSqlInsertRepClusterRefer;
            StringBuilder sbSqlInsertRepLayerDraw;
            StringBuilder sbSqlInsertRepClusterDraw;
            StringBuilder sbSqlRepTopXmlDataUpdate;

            StringBuilder sbSqlRepTopStatusSel;
            StringBuilder sbSqlRepTopStatusUpd;
            StringBuilder sbSqlRevRepTopStatusSel;

            // Builder for copying the cover-sheet rows (rep_fd_sheet). These rows are keyed by a
            // top_id column instead of rep_top_id, which is why the statement uses its own
            // parameter names, top_id_new and top_id_org.
            StringBuilder sbSqlInsertRepFdSheet;

            // Each builder is created empty here. Most of them are also cleared again just before
            // they are filled, and each is filled exactly once per call.
            sbSqlInsertRepTop = new StringBuilder();
            sbSqlInsertRepLabel = new StringBuilder();
            sbSqlInsertRepReportCustomDocument = new StringBuilder();
            sbSqlInsertRepReportCustomTable = new StringBuilder();
            sbSqlInsertRepRole = new StringBuilder();
            sbSqlSelRepSheetSeq = new StringBuilder();
            sbSqlInsertRepSheet = new StringBuilder();
            sbSqlInsertRepLayer = new StringBuilder();
            sbSqlInsertRepReference = new StringBuilder();
            sbSqlInsertRepCluster = new StringBuilder();
            sbSqlInsertRepClusterRole = new StringBuilder();
            sbSqlInsertRepClusterRefer = new StringBuilder();
            sbSqlInsertRepLayerDraw = new StringBuilder();
            sbSqlInsertRepClusterDraw = new StringBuilder();
            sbSqlRepTopXmlDataUpdate = new StringBuilder();

            sbSqlRepTopStatusSel = new StringBuilder();
            sbSqlRepTopStatusUpd = new StringBuilder();
            sbSqlRevRepTopStatusSel = new StringBuilder();

            sbSqlInsertRepFdSheet = new StringBuilder();

            // Everything from here to the commit runs inside this try. A database error, an
            // integer parse failure, malformed XML or a missing XML element anywhere in the copy
            // sends control to the catch block, which logs the exception, rolls back and rethrows
            // it.
            try
            {
                // コマンド生成
                cmd = DbFactory.CreateCommand();
                // The command uses the connection held by this.cm, the object the transaction was
                // started on, so every statement below joins that transaction instead of opening a
                // separate unit of work.
                cmd.Connection = this.cm.GetConnection();

                // 処理日時（システム日付）
                DateTime systemTime;

                // ユーザ名の取得
                userName = string.Empty;
                cmd.CommandText = "SELECT user_name FROM mst_user WHERE user_id = :user_id";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        userName = dt.Rows[0][0].ToString();    // ユーザ名
                    }
                }

                // 登録帳票情報の複写元取得のSQLを構築する。
                sbSql = new StringBuilder();
                // This source query runs once per ID. In one round trip it returns the new top ID,
                // the source XML, the source public status and the revision group ID, and the rest
                // of the iteration depends on all four values.
                sbSql.Clear();
                sbSql.Append(" SELECT");
                // nextval is evaluated once per returned row, so a new top ID is consumed only
                // when the source row exists. A PostgreSQL sequence does not give back values
                // drawn inside a transaction that is later rolled back, so a failed call leaves
                // gaps in the IDs.
                sbSql.Append("  nextval('rep_top_rep_top_id_seq') AS rep_top_new");
                sbSql.Append(" ,rep_top.xml_data");
                sbSql.Append(" ,rep_top.public_status");
                // Yields the revision group ID. A row that stores a rep_top_org belongs to that
                // group, and a row with NULL there forms its own group. Example: source 100 with
                // rep_top_org NULL gives 100, and source 130 with rep_top_org 100 also gives 100,
                // so both copy into group 100.
                sbSql.Append(" ,COALESCE(rep_top.rep_top_org, rep_top.rep_top_id) AS rep_top_org");
                sbSql.Append(" FROM");
                // Because of the inner join, a source whose def_top_id has no def_top row returns
                // no row. That ID is then skipped without an error, and newTopId keeps the value
                // from the previous iteration.
                sbSql.Append("  rep_top INNER JOIN def_top ON rep_top.def_top_id = def_top.def_top_id");
                sbSql.Append(" WHERE");
                // rep_top_before is bound to the parsed source ID on each iteration. The name
                // marks it as the ID being copied, as opposed to the revision group ID.
                sbSql.Append("     rep_top_id = :rep_top_before");

                // 最新版管理番号を取得するSQL
                chkRepTopMaxSql = "SELECT COALESCE(MAX(rev_no),1) FROM rep_top WHERE rep_top_org = :rep_top_org";
                // 最新版の公開状態を取得する
                chkRepTopStatusSql = "SELECT public_status FROM rep_top WHERE rep_top_org = :rep_top_org AND rev_no = :rev_no";

                // 登録帳票情報を生成する。
                sbSqlInsertRepTop.Clear();
                // The new top row is built with INSERT ... SELECT from the source row, so every
                // column not bound to a parameter is copied unchanged from the source. The column
                // list and the select list are matched by position. Adding, removing or reordering
                // a column in one list without doing the same in the other shifts every following
                // value into the wrong column.
                sbSqlInsertRepTop.Append(" INSERT INTO rep_top");
                sbSqlInsertRepTop.Append(" (");
                sbSqlInsertRepTop.Append("     rep_top_id");
                sbSqlInsertRepTop.Append("   , def_top_id");
                sbSqlInsertRepTop.Append("   , rep_top_name");
                sbSqlInsertRepTop.Append("   , report_type");
                sbSqlInsertRepTop.Append("   , rep_sheet_count");
                sbSqlInsertRepTop.Append("   , auto_gen");
                sbSqlInsertRepTop.Append("   , mobile_save");
                sbSqlInsertRepTop.Append("   , remarks_edit");
                sbSqlInsertRepTop.Append("   , public_status");
                sbSqlInsertRepTop.Append("   , complete_mail");
                sbSqlInsertRepTop.Append("   , edit_mail");
                sbSqlInsertRepTop.Append("   , xml_data");
                sbSqlInsertRepTop.Append("   , top_remarks_name1");
                sbSqlInsertRepTop.Append("   , top_remarks_name2");
                sbSqlInsertRepTop.Append("   , top_remarks_name3");
                sbSqlInsertRepTop.Append("   , top_remarks_name4");
                sbSqlInsertRepTop.Append("   , top_remarks_name5");
                sbSqlInsertRepTop.Append("   , top_remarks_name6");
                sbSqlInsertRepTop.Append("   , top_remarks_name7");
                sbSqlInsertRepTop.Append("   , top_remarks_name8");
                sbSqlInsertRepTop.Append("   , top_remarks_name9");
                sbSqlInsertRepTop.Append("   , top_remarks_name10");
                sbSqlInsertRepTop.Append("   , top_remarks1");
                sbSqlInsertRepTop.Append("   , top_remarks2");
                sbSqlInsertRepTop.Append("   , top_remarks3");
                sbSqlInsertRepTop.Append("   , top_remarks4");
                sbSqlInsertRepTop.Append("   , top_remarks5");
                sbSqlInsertRepTop.Append("   , top_remarks6");
                sbSqlInsertRepTop.Append("   , top_remarks7");
                sbSqlInsertRepTop.Append("   , top_remarks8");
                sbSqlInsertRepTop.Append("   , top_remarks9");
                sbSqlInsertRepTop.Append("   , top_remarks10");
                // edit_refer_status is not copied from the source. Its select-list slot is a
                // parameter, and the loop always binds it to the string "1".
                sbSqlInsertRepTop.Append("   , edit_refer_status");
                sbSqlInsertRepTop.Append("   , deleted");
                // The four sys_regist columns are taken from the source row in the select list, so
                // the new top row keeps the source's registration terminal, user and time. The
                // sys_update columns receive this call's terminal, user and timestamp instead.
                sbSqlInsertRepTop.Append("   , sys_regist_term");
                sbSqlInsertRepTop.Append("   , sys_regist_user");
                sbSqlInsertRepTop.Append("   , sys_regist_user_name");
                sbSqlInsertRepTop.Append("   , sys_regist_time");
                sbSqlInsertRepTop.Append("   , sys_update_term");
                sbSqlInsertRepTop.Append("   , sys_update_user");
                sbSqlInsertRepTop.Append("   , sys_update_user_name");
                sbSqlInsertRepTop.Append("   , sys_update_time");
                sbSqlInsertRepTop.Append("   , rep_top_org");
                sbSqlInsertRepTop.Append("   , rev_no");
                sbSqlInsertRepTop.Append("   , auto_select_gen");
                sbSqlInsertRepTop.Append("   , thumbnail");
                sbSqlInsertRepTop.Append("   , csv_url");
                sbSqlInsertRepTop.Append("   , pdf_url");
                sbSqlInsertRepTop.Append("   , def_file");
                sbSqlInsertRepTop.Append("   , def_file_type");
                sbSqlInsertRepTop.Append("   , def_file_name");
                sbSqlInsertRepTop.Append("   , thumbnail_file");
                sbSqlInsertRepTop.Append("   , background_image_file");
                sbSqlInsertRepTop.Append("   , finish_output");
                sbSqlInsertRepTop.Append("   , edit_output");
                sbSqlInsertRepTop.Append("   , mobile_report_save");
                sbSqlInsertRepTop.Append("   , display_sheet_number");
                sbSqlInsertRepTop.Append("   , server_version");
                sbSqlInsertRepTop.Append("   , pic_original_resolution");
                sbSqlInsertRepTop.Append("   , image_size");
                sbSqlInsertRepTop.Append("   , excel_output");
                sbSqlInsertRepTop.Append("   , can_send_mail_as_attachment");
                sbSqlInsertRepTop.Append("   , can_open_as_pdf");
                sbSqlInsertRepTop.Append("   , report_copy_enable");
                sbSqlInsertRepTop.Append("   , mobile_edit_type");
                sbSqlInsertRepTop.Append("   , use_applicant_lock");
                sbSqlInsertRepTop.Append("   , use_input_history");
                sbSqlInsertRepTop.Append("   , use_init_input_judge");
                sbSqlInsertRepTop.Append("   , use_init_input_judge_parameters");
                sbSqlInsertRepTop.Append("   , use_exclusive_mode");
                sbSqlInsertRepTop.Append("   , use_exclusive_mode_manager");
                sbSqlInsertRepTop.Append("   , def_top_org");
                sbSqlInsertRepTop.Append("   , system_key1");
                sbSqlInsertRepTop.Append("   , system_key2");
                sbSqlInsertRepTop.Append("   , system_key3");
                sbSqlInsertRepTop.Append("   , system_key4");
                sbSqlInsertRepTop.Append("   , system_key5");
                sbSqlInsertRepTop.Append("   , no_need_to_fill_type");
                sbSqlInsertRepTop.Append("   , no_need_to_fill_string");
                sbSqlInsertRepTop.Append("   , use_change_reason");
                sbSqlInsertRepTop.Append("   , is_sort_report");
                sbSqlInsertRepTop.Append("   , journalizing_def_top_id");
                sbSqlInsertRepTop.Append("   , required_check_mode");
                sbSqlInsertRepTop.Append("   , required_save_mode");
                sbSqlInsertRepTop.Append("   , calculate_mode");
                sbSqlInsertRepTop.Append("   , pdf_auto_output_sheet_select");
                sbSqlInsertRepTop.Append("   , pdf_auto_output_sheet_select_no");
                sbSqlInsertRepTop.Append("   , auto_numbering_value");
                sbSqlInsertRepTop.Append("   , auto_numbering_message");
                sbSqlInsertRepTop.Append("   , auto_numbering_save_count");
                sbSqlInsertRepTop.Append("   , auto_numbering_display_save_count");
                sbSqlInsertRepTop.Append("   , fd_sheet_info");
                sbSqlInsertRepTop.Append("   , finish_output_files");
                sbSqlInsertRepTop.Append("   , edit_output_files");
                sbSqlInsertRepTop.Append("   , use_identification");
                sbSqlInsertRepTop.Append(" ) SELECT");
                // Positional counterpart of rep_top_id in the column list. It receives the
                // sequence value drawn by the source query, so the XML and all child rows can be
                // given the same ID afterwards.
                sbSqlInsertRepTop.Append("     :rep_top_new");
                sbSqlInsertRepTop.Append("   , def_top_id");
                // The name is not copied from the source column. It is read from the repTopName
                // element of the source XML after any name regeneration and bound just before the
                // insert runs.
                sbSqlInsertRepTop.Append("   , :rep_top_name");
                sbSqlInsertRepTop.Append("   , report_type");
                sbSqlInsertRepTop.Append("   , rep_sheet_count");
                sbSqlInsertRepTop.Append("   , auto_gen");
                sbSqlInsertRepTop.Append("   , mobile_save");
                sbSqlInsertRepTop.Append("   , remarks_edit");
                // public_status is bound to the status of the latest revision in the group, or to
                // the default of 2 when that lookup finds no row, rather than copied from the
                // source row.
                sbSqlInsertRepTop.Append("   , :public_status");
                sbSqlInsertRepTop.Append("   , complete_mail");
                sbSqlInsertRepTop.Append("   , edit_mail");
                // xml_data is first copied verbatim from the source row. It is overwritten near
                // the end of the iteration by the UPDATE on rep_top_new, once the XML carries the
                // new top ID, the new sheet IDs and the new stamps.
                sbSqlInsertRepTop.Append("   , xml_data");
                sbSqlInsertRepTop.Append("   , top_remarks_name1");
                sbSqlInsertRepTop.Append("   , top_remarks_name2");
                sbSqlInsertRepTop.Append("   , top_remarks_name3");
                sbSqlInsertRepTop.Append("   , top_remarks_name4");
                sbSqlInsertRepTop.Append("   , top_remarks_name5");
                sbSqlInsertRepTop.Append("   , top_remarks_name6");
                sbSqlInsertRepTop.Append("   , top_remarks_name7");
                sbSqlInsertRepTop.Append("   , top_remarks_name8");
                sbSqlInsertRepTop.Append("   , top_remarks_name9");
                sbSqlInsertRepTop.Append("   , top_remarks_name10");
                sbSqlInsertRepTop.Append("   , top_remarks1");
                sbSqlInsertRepTop.Append("   , top_remarks2");
                sbSqlInsertRepTop.Append("   , top_remarks3");
                sbSqlInsertRepTop.Append("   , top_remarks4");
                sbSqlInsertRepTop.Append("   , top_remarks5");
                sbSqlInsertRepTop.Append("   , top_remarks6");
                sbSqlInsertRepTop.Append("   , top_remarks7");
                sbSqlInsertRepTop.Append("   , top_remarks8");
                sbSqlInsertRepTop.Append("   , top_remarks9");
                sbSqlInsertRepTop.Append("   , top_remarks10");
                sbSqlInsertRepTop.Append("   , :edit_refer_status");
                sbSqlInsertRepTop.Append("   , deleted");
                // 登録端末
                sbSqlInsertRepTop.Append("   , sys_regist_term");
                // 登録ユーザＩＤ
                sbSqlInsertRepTop.Append("   , sys_regist_user");
                // 登録ユーザ名
                sbSqlInsertRepTop.Append("   , sys_regist_user_name");
                // 登録日時
                sbSqlInsertRepTop.Append("   , sys_regist_time");
                // 更新端末
                sbSqlInsertRepTop.Append("   , :sys_update_term");
                // 画面ユーザＩＤ
                sbSqlInsertRepTop.Append("   , :sys_update_user");
                // 画面ユーザ名
                sbSqlInsertRepTop.Append("   , (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)");
                // 変動日時
                sbSqlInsertRepTop.Append("   , :sys_update_time");
                // The group ID and revision number come from the revision lookup. rep_top_org
                // receives the group ID, and rev_no receives the latest revision plus one.
                sbSqlInsertRepTop.Append("   , :rep_top_org");
                sbSqlInsertRepTop.Append("   , :rev_no");
                sbSqlInsertRepTop.Append("   , auto_select_gen");
                sbSqlInsertRepTop.Append("   , thumbnail");
                sbSqlInsertRepTop.Append("   , csv_url");
                sbSqlInsertRepTop.Append("   , pdf_url");
                sbSqlInsertRepTop.Append("   , def_file");
                sbSqlInsertRepTop.Append("   , def_file_type");
                sbSqlInsertRepTop.Append("   , def_file_name");
                sbSqlInsertRepTop.Append("   , thumbnail_file");
                sbSqlInsertRepTop.Append("   , background_image_file");
                sbSqlInsertRepTop.Append("   , finish_output");
                sbSqlInsertRepTop.Append("   , edit_output");
                sbSqlInsertRepTop.Append("   , mobile_report_save");
                sbSqlInsertRepTop.Append("   , display_sheet_number");
                sbSqlInsertRepTop.Append("   , server_version");
                sbSqlInsertRepTop.Append("   , pic_original_resolution");
                sbSqlInsertRepTop.Append("   , image_size");
                sbSqlInsertRepTop.Append("   , excel_output");
                sbSqlInsertRepTop.Append("   , can_send_mail_as_attachment");
                sbSqlInsertRepTop.Append("   , can_open_as_pdf");
                sbSqlInsertRepTop.Append("   , report_copy_enable");
                sbSqlInsertRepTop.Append("   , mobile_edit_type");
                sbSqlInsertRepTop.Append("   , use_applicant_lock");
                sbSqlInsertRepTop.Append("   , use_input_history");
                sbSqlInsertRepTop.Append("   , use_init_input_judge");
                sbSqlInsertRepTop.Append("   , use_init_input_judge_parameters");
                sbSqlInsertRepTop.Append("   , use_exclusive_mode");
                sbSqlInsertRepTop.Append("   , use_exclusive_mode_manager");
                sbSqlInsertRepTop.Append("   , def_top_org");
                sbSqlInsertRepTop.Append("   , system_key1");
                sbSqlInsertRepTop.Append("   , system_key2");
                sbSqlInsertRepTop.Append("   , system_key3");
                sbSqlInsertRepTop.Append("   , system_key4");
                sbSqlInsertRepTop.Append("   , system_key5");
                sbSqlInsertRepTop.Append("   , no_need_to_fill_type");
                sbSqlInsertRepTop.Append("   , no_need_to_fill_string");
                sbSqlInsertRepTop.Append("   , use_change_reason");
                sbSqlInsertRepTop.Append("   , is_sort_report");
                sbSqlInsertRepTop.Append("   , journalizing_def_top_id");
                sbSqlInsertRepTop.Append("   , required_check_mode");
                sbSqlInsertRepTop.Append("   , required_save_mode");
                sbSqlInsertRepTop.Append("   , calculate_mode");
                sbSqlInsertRepTop.Append("   , pdf_auto_output_sheet_select");
                sbSqlInsertRepTop.Append("   , pdf_auto_output_sheet_select_no");
                // The four auto-numbering columns come from the numbering helper instead of the
                // source row. Each is bound to DBNull when the helper returns an empty string or,
                // for the save count, zero.
                sbSqlInsertRepTop.Append("   , :auto_numbering_value");
                sbSqlInsertRepTop.Append("   , :auto_numbering_message");
                sbSqlInsertRepTop.Append("   , :auto_numbering_save_count");
                sbSqlInsertRepTop.Append("   , :auto_numbering_display_save_count");
                sbSqlInsertRepTop.Append("   , fd_sheet_info");
                sbSqlInsertRepTop.Append("   , finish_output_files");
                sbSqlInsertRepTop.Append("   , edit_output_files");
                sbSqlInsertRepTop.Append("   , use_identification");
                // 登録帳票TBL
                sbSqlInsertRepTop.Append("  FROM rep_top");
                // Selecting FROM rep_top filtered by the source ID returns one row when the source
                // exists, so the statement inserts exactly one top row per copy.
                sbSqlInsertRepTop.Append("  WHERE");
                // 複写元
                sbSqlInsertRepTop.Append("      rep_top_id = :rep_top_before");

                // 登録帳票ロールを複写する。
                sbSqlInsertRepRole.Clear();
                // The source's role rows are duplicated under the new top ID. group_id and the
                // three permission flags are kept, and all six audit columns are set to this
                // call's terminal, user and timestamp.
                sbSqlInsertRepRole.Append(" INSERT INTO rep_role");
                sbSqlInsertRepRole.Append(" (");
                sbSqlInsertRepRole.Append("    rep_top_id");
                sbSqlInsertRepRole.Append("  , group_id");
                sbSqlInsertRepRole.Append("  , role_rep_read");
                sbSqlInsertRepRole.Append("  , role_rep_update");
                sbSqlInsertRepRole.Append("  , role_rep_delete");
                sbSqlInsertRepRole.Append("  , sys_regist_term");
                sbSqlInsertRepRole.Append("  , sys_regist_user");
                sbSqlInsertRepRole.Append("  , sys_regist_time");
                sbSqlInsertRepRole.Append("  , sys_update_term");
                sbSqlInsertRepRole.Append("  , sys_update_user");
                sbSqlInsertRepRole.Append("  , sys_update_time");
                sbSqlInsertRepRole.Append(" ) SELECT");
                sbSqlInsertRepRole.Append("    :rep_top_new");     // 登録帳票ＩＤ
                sbSqlInsertRepRole.Append("  , group_id");      // 複写元認可グループID
                sbSqlInsertRepRole.Append("  , role_rep_read");      // 複写元閲覧権限
                sbSqlInsertRepRole.Append("  , role_rep_update");      // 複写元編集権限
                sbSqlInsertRepRole.Append("  , role_rep_delete");      // 複写元削除権限
                sbSqlInsertRepRole.Append("  , :sys_regist_term"); // 登録端末
                sbSqlInsertRepRole.Append("  , :sys_regist_user"); // 登録者
                sbSqlInsertRepRole.Append("  , :sys_regist_time"); // 登録時間
                sbSqlInsertRepRole.Append("  , :sys_update_term"); // 変更端末
                sbSqlInsertRepRole.Append("  , :sys_update_user"); // 変更者
                sbSqlInsertRepRole.Append("  , :sys_update_time"); // 変更時間
                sbSqlInsertRepRole.Append("  FROM");
                sbSqlInsertRepRole.Append("   rep_role");
                sbSqlInsertRepRole.Append("  WHERE");
                // Here :rep_top_org is bound to repTopId, the ID being copied, not to the revision
                // group ID. The roles therefore come from the row being copied, even when that row
                // is a later revision.
                sbSqlInsertRepRole.Append("      rep_top_id = :rep_top_org");

                // 登録帳票利用効果ラベルを複写する。
                sbSqlInsertRepLabel.Clear();
                // Label rows are copied the same way as roles: one new row per source label, keyed
                // by the source top ID, with fresh audit columns. A source with no labels inserts
                // zero rows without an error.
                sbSqlInsertRepLabel.Append(" INSERT INTO rep_label");
                sbSqlInsertRepLabel.Append(" (");
                sbSqlInsertRepLabel.Append("     rep_top_id");        // 登録帳票ID
                sbSqlInsertRepLabel.Append("   , mst_label_id");      // マスタ利用効果ラベルID
                sbSqlInsertRepLabel.Append("   , sys_regist_term");   // 登録端末
                sbSqlInsertRepLabel.Append("   , sys_regist_user");   // 登録者
                sbSqlInsertRepLabel.Append("   , sys_regist_time");   // 登録時間
                sbSqlInsertRepLabel.Append("   , sys_update_term");   // 変更端末
                sbSqlInsertRepLabel.Append("   , sys_update_user");   // 変更者
                sbSqlInsertRepLabel.Append("   , sys_update_time");   // 変更時間
                sbSqlInsertRepLabel.Append(" ) SELECT");
                sbSqlInsertRepLabel.Append("     :rep_top_new");     // 登録帳票ＩＤ
                sbSqlInsertRepLabel.Append("   , mst_label_id");      // マスタ利用効果ラベルID
                sbSqlInsertRepLabel.Append("   , :sys_regist_term"); // 登録端末
                sbSqlInsertRepLabel.Append("   , :sys_regist_user"); // 登録者
                sbSqlInsertRepLabel.Append("   , :sys_regist_time"); // 登録時間
                sbSqlInsertRepLabel.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepLabel.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepLabel.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepLabel.Append("   FROM rep_label");
                sbSqlInsertRepLabel.Append("   WHERE");
                sbSqlInsertRepLabel.Append("       rep_top_id = :rep_top_org");

                // 登録帳票帳票帳票を複写する。
                sbSqlInsertRepReportCustomDocument.Clear();
                // Document links are copied from the source top ID, keeping document_id. When the
                // source has none, the INSERT ... SELECT inserts nothing and execution continues.
                sbSqlInsertRepReportCustomDocument.Append(" INSERT INTO rep_report_document");
                sbSqlInsertRepReportCustomDocument.Append(" (");
                sbSqlInsertRepReportCustomDocument.Append("    rep_top_id");
                sbSqlInsertRepReportCustomDocument.Append("  , document_id");
                sbSqlInsertRepReportCustomDocument.Append("  , sys_regist_term");
                sbSqlInsertRepReportCustomDocument.Append("  , sys_regist_user");
                sbSqlInsertRepReportCustomDocument.Append("  , sys_regist_time");
                sbSqlInsertRepReportCustomDocument.Append("  , sys_update_term");
                sbSqlInsertRepReportCustomDocument.Append("  , sys_update_user");
                sbSqlInsertRepReportCustomDocument.Append("  , sys_update_time");
                sbSqlInsertRepReportCustomDocument.Append(" ) SELECT");
                sbSqlInsertRepReportCustomDocument.Append("    :rep_top_new");
                sbSqlInsertRepReportCustomDocument.Append("  , document_id");
                sbSqlInsertRepReportCustomDocument.Append("  , :sys_regist_term");
                sbSqlInsertRepReportCustomDocument.Append("  , :sys_regist_user");
                sbSqlInsertRepReportCustomDocument.Append("  , :sys_regist_time");
                sbSqlInsertRepReportCustomDocument.Append("  , :sys_update_term");
                sbSqlInsertRepReportCustomDocument.Append("  , :sys_update_user");
                sbSqlInsertRepReportCustomDocument.Append("  , :sys_update_time");
                sbSqlInsertRepReportCustomDocument.Append("  FROM");
                sbSqlInsertRepReportCustomDocument.Append("   rep_report_document");
                sbSqlInsertRepReportCustomDocument.Append("  WHERE");
                sbSqlInsertRepReportCustomDocument.Append("      rep_top_id = :rep_top_org");

                // 登録帳票表帳票を複写する。
                sbSqlInsertRepReportCustomTable.Clear();
                sbSqlInsertRepReportCustomTable.Append(" INSERT INTO rep_report_custom_table");
                sbSqlInsertRepReportCustomTable.Append(" (");
                sbSqlInsertRepReportCustomTable.Append("    rep_top_id");
                sbSqlInsertRepReportCustomTable.Append("  , master_id");
                sbSqlInsertRepReportCustomTable.Append("  , sys_regist_term");
                sbSqlInsertRepReportCustomTable.Append("  , sys_regist_user");
                sbSqlInsertRepReportCustomTable.Append("  , sys_regist_time");
                sbSqlInsertRepReportCustomTable.Append("  , sys_update_term");
                sbSqlInsertRepReportCustomTable.Append("  , sys_update_user");
                sbSqlInsertRepReportCustomTable.Append("  , sys_update_time");
                sbSqlInsertRepReportCustomTable.Append(" ) SELECT");
                sbSqlInsertRepReportCustomTable.Append("    :rep_top_new");
                sbSqlInsertRepReportCustomTable.Append("  , master_id");
                sbSqlInsertRepReportCustomTable.Append("  , :sys_regist_term");
                sbSqlInsertRepReportCustomTable.Append("  , :sys_regist_user");
                sbSqlInsertRepReportCustomTable.Append("  , :sys_regist_time");
                sbSqlInsertRepReportCustomTable.Append("  , :sys_update_term");
                sbSqlInsertRepReportCustomTable.Append("  , :sys_update_user");
                sbSqlInsertRepReportCustomTable.Append("  , :sys_update_time");
                sbSqlInsertRepReportCustomTable.Append("  FROM");
                sbSqlInsertRepReportCustomTable.Append("   rep_report_custom_table");
                sbSqlInsertRepReportCustomTable.Append("  WHERE");
                sbSqlInsertRepReportCustomTable.Append("      rep_top_id = :rep_top_org");

                // シーケンスアイテムを取得する。
                sbSqlSelRepSheetSeq.Clear();
                // Maps each source sheet to a fresh sheet ID by calling nextval once per sheet row
                // of the source. Example: source sheets 501 and 502 might yield the pairs (9001,
                // 501) and (9002, 502). The sheet loop then copies every sheet-level table with
                // those pairs.
                sbSqlSelRepSheetSeq.Append("  SELECT");
                sbSqlSelRepSheetSeq.Append("     nextval('rep_sheet_rep_sheet_id_seq') AS rep_sheet_new");
                sbSqlSelRepSheetSeq.Append("   , rep_sheet_id AS rep_sheet_org");
                sbSqlSelRepSheetSeq.Append("   FROM rep_sheet");
                sbSqlSelRepSheetSeq.Append("   WHERE");
                sbSqlSelRepSheetSeq.Append("       rep_top_id = :rep_top_org");

                // 登録帳票シート情報を生成する。
                sbSqlInsertRepSheet.Clear();
                // Copies one sheet row per execution. The WHERE clause pins both the source top ID
                // and the source sheet ID, so each execution inserts at most one row.
                sbSqlInsertRepSheet.Append(" INSERT INTO rep_sheet");
                sbSqlInsertRepSheet.Append(" (");
                sbSqlInsertRepSheet.Append("     rep_sheet_id");
                sbSqlInsertRepSheet.Append("   , rep_top_id");
                sbSqlInsertRepSheet.Append("   , def_sheet_id");
                sbSqlInsertRepSheet.Append("   , rep_sheet_name");
                sbSqlInsertRepSheet.Append("   , rep_sheet_no");
                sbSqlInsertRepSheet.Append("   , background_image");
                sbSqlInsertRepSheet.Append("   , input_image");
                sbSqlInsertRepSheet.Append("   , thumbnail");
                sbSqlInsertRepSheet.Append("   , import_image");
                sbSqlInsertRepSheet.Append("   , xml_data");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name1");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name2");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name3");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name4");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name5");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name6");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name7");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name8");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name9");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name10");
                sbSqlInsertRepSheet.Append("   , sheet_remarks1");
                sbSqlInsertRepSheet.Append("   , sheet_remarks2");
                sbSqlInsertRepSheet.Append("   , sheet_remarks3");
                sbSqlInsertRepSheet.Append("   , sheet_remarks4");
                sbSqlInsertRepSheet.Append("   , sheet_remarks5");
                sbSqlInsertRepSheet.Append("   , sheet_remarks6");
                sbSqlInsertRepSheet.Append("   , sheet_remarks7");
                sbSqlInsertRepSheet.Append("   , sheet_remarks8");
                sbSqlInsertRepSheet.Append("   , sheet_remarks9");
                sbSqlInsertRepSheet.Append("   , sheet_remarks10");
                sbSqlInsertRepSheet.Append("   , sys_regist_term");
                sbSqlInsertRepSheet.Append("   , sys_regist_user");
                sbSqlInsertRepSheet.Append("   , sys_regist_time");
                sbSqlInsertRepSheet.Append("   , sys_update_term");
                sbSqlInsertRepSheet.Append("   , sys_update_user");
                sbSqlInsertRepSheet.Append("   , sys_update_time");
                sbSqlInsertRepSheet.Append("   , auto_select_gen");
                sbSqlInsertRepSheet.Append("   , copy_disable");
                sbSqlInsertRepSheet.Append("   , image_url");
                sbSqlInsertRepSheet.Append("   , background_image_file");
                sbSqlInsertRepSheet.Append("   , thumbnail_file");
                sbSqlInsertRepSheet.Append("   , input_image_file");
                sbSqlInsertRepSheet.Append("   , sheet_no_org");
                sbSqlInsertRepSheet.Append(" ) SELECT");
                sbSqlInsertRepSheet.Append("     :rep_sheet_new");   // 採番された登録帳票シートＩＤ
                sbSqlInsertRepSheet.Append("   , :rep_top_new");      // 新登録帳票ＩＤ
                sbSqlInsertRepSheet.Append("   , def_sheet_id");
                sbSqlInsertRepSheet.Append("   , rep_sheet_name");
                sbSqlInsertRepSheet.Append("   , rep_sheet_no");
                sbSqlInsertRepSheet.Append("   , background_image");
                sbSqlInsertRepSheet.Append("   , input_image");
                sbSqlInsertRepSheet.Append("   , thumbnail");
                sbSqlInsertRepSheet.Append("   , import_image");
                // xml_data is a parameter instead of a copied column, and the loop binds it to an
                // empty string. The new sheet row therefore does not receive the source sheet's
                // xml_data value.
                sbSqlInsertRepSheet.Append("   , :xml_data");    // 変更したＸＭＬ
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name1");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name2");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name3");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name4");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name5");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name6");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name7");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name8");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name9");
                sbSqlInsertRepSheet.Append("   , sheet_remarks_name10");
                sbSqlInsertRepSheet.Append("   , sheet_remarks1");
                sbSqlInsertRepSheet.Append("   , sheet_remarks2");
                sbSqlInsertRepSheet.Append("   , sheet_remarks3");
                sbSqlInsertRepSheet.Append("   , sheet_remarks4");
                sbSqlInsertRepSheet.Append("   , sheet_remarks5");
                sbSqlInsertRepSheet.Append("   , sheet_remarks6");
                sbSqlInsertRepSheet.Append("   , sheet_remarks7");
                sbSqlInsertRepSheet.Append("   , sheet_remarks8");
                sbSqlInsertRepSheet.Append("   , sheet_remarks9");
                sbSqlInsertRepSheet.Append("   , sheet_remarks10");
                sbSqlInsertRepSheet.Append("   , sys_regist_term");
                sbSqlInsertRepSheet.Append("   , sys_regist_user");
                sbSqlInsertRepSheet.Append("   , sys_regist_time");
                sbSqlInsertRepSheet.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepSheet.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepSheet.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepSheet.Append("   , auto_select_gen");
                sbSqlInsertRepSheet.Append("   , copy_disable");
                sbSqlInsertRepSheet.Append("   , image_url");
                sbSqlInsertRepSheet.Append("   , background_image_file");
                sbSqlInsertRepSheet.Append("   , thumbnail_file");
                sbSqlInsertRepSheet.Append("   , input_image_file");
                sbSqlInsertRepSheet.Append("   , sheet_no_org");
                sbSqlInsertRepSheet.Append("   FROM rep_sheet");
                sbSqlInsertRepSheet.Append("   WHERE");
                sbSqlInsertRepSheet.Append("       rep_top_id = :rep_top_org");
                // rep_sheet_org is the old ID taken from the sequence query. The source sheet is
                // still found by it even though the XML has already been rewritten to the new ID.
                sbSqlInsertRepSheet.Append("   AND rep_sheet_id = :rep_sheet_org");

                // 登録帳票シート利用レイヤを生成する。
                sbSqlInsertRepLayer.Append(" INSERT INTO rep_layer");
                // Layer rows carry both a sheet ID and a top ID, so both new IDs are bound. The
                // source rows are filtered by the source top ID and the old sheet ID together.
                sbSqlInsertRepLayer.Append(" (");
                sbSqlInsertRepLayer.Append("     rep_sheet_id");
                sbSqlInsertRepLayer.Append("   , layer_id");
                sbSqlInsertRepLayer.Append("   , rep_top_id");
                sbSqlInsertRepLayer.Append("   , rep_sheet_no");
                sbSqlInsertRepLayer.Append("   , image_file");
                sbSqlInsertRepLayer.Append("   , binary_file");
                sbSqlInsertRepLayer.Append("   , sys_regist_term");
                sbSqlInsertRepLayer.Append("   , sys_regist_user");
                sbSqlInsertRepLayer.Append("   , sys_regist_time");
                sbSqlInsertRepLayer.Append("   , sys_update_term");
                sbSqlInsertRepLayer.Append("   , sys_update_user");
                sbSqlInsertRepLayer.Append("   , sys_update_time");
                sbSqlInsertRepLayer.Append(" ) SELECT");
                sbSqlInsertRepLayer.Append("     :rep_sheet_new");
                sbSqlInsertRepLayer.Append("   , layer_id");
                sbSqlInsertRepLayer.Append("   , :rep_top_new");
                sbSqlInsertRepLayer.Append("   , rep_sheet_no");
                sbSqlInsertRepLayer.Append("   , image_file");
                sbSqlInsertRepLayer.Append("   , binary_file");
                sbSqlInsertRepLayer.Append("   , :sys_regist_term");
                sbSqlInsertRepLayer.Append("   , :sys_regist_user");
                sbSqlInsertRepLayer.Append("   , :sys_regist_time");
                sbSqlInsertRepLayer.Append("   , :sys_update_term");
                sbSqlInsertRepLayer.Append("   , :sys_update_user");
                sbSqlInsertRepLayer.Append("   , :sys_update_time");
                sbSqlInsertRepLayer.Append("  FROM");
                sbSqlInsertRepLayer.Append("   rep_layer");
                sbSqlInsertRepLayer.Append("  WHERE");
                sbSqlInsertRepLayer.Append("      rep_top_id = :rep_top_org");
                sbSqlInsertRepLayer.Append("  AND rep_sheet_id = :rep_sheet_org");

                // 登録帳票シート利用効果参考情報を生成する。
                sbSqlInsertRepReference.Clear();
                // Reference rows are selected by the old sheet ID alone. The new row takes
                // rep_top_id from the parameter and rep_sheet_no, type, name, value, display
                // number and document_id from the source row.
                sbSqlInsertRepReference.Append(" INSERT INTO rep_reference");
                sbSqlInsertRepReference.Append(" (");
                sbSqlInsertRepReference.Append("    rep_sheet_id");
                sbSqlInsertRepReference.Append("  , reference_id");
                sbSqlInsertRepReference.Append("  , rep_top_id");
                sbSqlInsertRepReference.Append("  , rep_sheet_no");
                sbSqlInsertRepReference.Append("  , reference_type");
                sbSqlInsertRepReference.Append("  , reference_name");
                sbSqlInsertRepReference.Append("  , reference_value");
                sbSqlInsertRepReference.Append("  , diplay_number");
                sbSqlInsertRepReference.Append("  , document_id");
                sbSqlInsertRepReference.Append("  , sys_regist_term");
                sbSqlInsertRepReference.Append("  , sys_regist_user");
                sbSqlInsertRepReference.Append("  , sys_regist_time");
                sbSqlInsertRepReference.Append("  , sys_update_term");
                sbSqlInsertRepReference.Append("  , sys_update_user");
                sbSqlInsertRepReference.Append("  , sys_update_time");
                sbSqlInsertRepReference.Append(" ) SELECT");
                sbSqlInsertRepReference.Append("    :rep_sheet_new");
                sbSqlInsertRepReference.Append("  , reference_id");
                sbSqlInsertRepReference.Append("  , :rep_top_new");
                sbSqlInsertRepReference.Append("  , rep_sheet_no");
                sbSqlInsertRepReference.Append("  , reference_type");
                sbSqlInsertRepReference.Append("  , reference_name");
                sbSqlInsertRepReference.Append("  , reference_value");
                sbSqlInsertRepReference.Append("  , diplay_number");
                sbSqlInsertRepReference.Append("  , document_id");
                sbSqlInsertRepReference.Append("  , :sys_regist_term");
                sbSqlInsertRepReference.Append("  , :sys_regist_user");
                sbSqlInsertRepReference.Append("  , :sys_regist_time");
                sbSqlInsertRepReference.Append("  , :sys_update_term");
                sbSqlInsertRepReference.Append("  , :sys_update_user");
                sbSqlInsertRepReference.Append("  , :sys_update_time");
                sbSqlInsertRepReference.Append("  FROM");
                sbSqlInsertRepReference.Append("   rep_reference");
                sbSqlInsertRepReference.Append("  WHERE");
                sbSqlInsertRepReference.Append("  rep_sheet_id = :rep_sheet_org");

                // 登録帳票シート利用クラスタを生成する。
                sbSqlInsertRepCluster.Clear();
                // Generic cluster copy, used when a sheet is not the auto-numbering display sheet.
                // Every cluster column, including input and display values, applicant and approver
                // fields, comments, GPS data and files, is copied unchanged under the new sheet
                // ID.
                sbSqlInsertRepCluster.Append(" INSERT INTO rep_cluster");
                sbSqlInsertRepCluster.Append(" (");
                sbSqlInsertRepCluster.Append("     rep_sheet_id");
                sbSqlInsertRepCluster.Append("   , cluster_id");
                sbSqlInsertRepCluster.Append("   , cluster_name");
                sbSqlInsertRepCluster.Append("   , cluster_type");
                sbSqlInsertRepCluster.Append("   , input_parameter");
                sbSqlInsertRepCluster.Append("   , left_position");
                sbSqlInsertRepCluster.Append("   , right_position");
                sbSqlInsertRepCluster.Append("   , top_position");
                sbSqlInsertRepCluster.Append("   , bottom_position");
                sbSqlInsertRepCluster.Append("   , input_value");
                sbSqlInsertRepCluster.Append("   , display_value");
                sbSqlInsertRepCluster.Append("   , applicant");
                sbSqlInsertRepCluster.Append("   , applicant_name");
                sbSqlInsertRepCluster.Append("   , applicant_comment");
                sbSqlInsertRepCluster.Append("   , applicant_date");
                sbSqlInsertRepCluster.Append("   , approver");
                sbSqlInsertRepCluster.Append("   , approver_name");
                sbSqlInsertRepCluster.Append("   , approver_date");
                sbSqlInsertRepCluster.Append("   , approver_comment");
                sbSqlInsertRepCluster.Append("   , approval_sign");
                sbSqlInsertRepCluster.Append("   , apply_mail");
                sbSqlInsertRepCluster.Append("   , approve_mail");
                sbSqlInsertRepCluster.Append("   , remand_mail");
                sbSqlInsertRepCluster.Append("   , change_mail");
                sbSqlInsertRepCluster.Append("   , sys_regist_term");
                sbSqlInsertRepCluster.Append("   , sys_regist_user");
                sbSqlInsertRepCluster.Append("   , sys_regist_time");
                sbSqlInsertRepCluster.Append("   , sys_update_term");
                sbSqlInsertRepCluster.Append("   , sys_update_user");
                sbSqlInsertRepCluster.Append("   , sys_update_time");
                sbSqlInsertRepCluster.Append("   , cell_addr");
                sbSqlInsertRepCluster.Append("   , image_file");
                sbSqlInsertRepCluster.Append("   , binary_file");
                sbSqlInsertRepCluster.Append("   , comment_value");
                sbSqlInsertRepCluster.Append("   , comment_input_parameters");
                sbSqlInsertRepCluster.Append("   , edit_user");
                sbSqlInsertRepCluster.Append("   , edit_user_name");
                sbSqlInsertRepCluster.Append("   , edit_time");
                sbSqlInsertRepCluster.Append("   , gps_lat");
                sbSqlInsertRepCluster.Append("   , gps_lon");
                sbSqlInsertRepCluster.Append("   , gps_alt");
                sbSqlInsertRepCluster.Append("   , cluster_remarks1");
                sbSqlInsertRepCluster.Append("   , cluster_remarks2");
                sbSqlInsertRepCluster.Append("   , cluster_remarks3");
                sbSqlInsertRepCluster.Append("   , cluster_remarks4");
                sbSqlInsertRepCluster.Append("   , cluster_remarks5");
                sbSqlInsertRepCluster.Append("   , cluster_remarks6");
                sbSqlInsertRepCluster.Append("   , cluster_remarks7");
                sbSqlInsertRepCluster.Append("   , cluster_remarks8");
                sbSqlInsertRepCluster.Append("   , cluster_remarks9");
                sbSqlInsertRepCluster.Append("   , cluster_remarks10");
                sbSqlInsertRepCluster.Append("   , verified");
                sbSqlInsertRepCluster.Append("   , change_reason");
                sbSqlInsertRepCluster.Append("   , binary_file_win");
                sbSqlInsertRepCluster.Append("   , binary_file_type");
                sbSqlInsertRepCluster.Append("   , pin_value");
                sbSqlInsertRepCluster.Append("   , is_hidden");
                sbSqlInsertRepCluster.Append("   , recording_file");
                sbSqlInsertRepCluster.Append("   , recording_file_extension");
                sbSqlInsertRepCluster.Append(" ) SELECT");
                // Only the sheet ID and the six audit columns are parameters. Everything else in
                // the cluster row is carried over from the source.
                sbSqlInsertRepCluster.Append("     :rep_sheet_new");
                sbSqlInsertRepCluster.Append("   , cluster_id");
                sbSqlInsertRepCluster.Append("   , cluster_name");
                sbSqlInsertRepCluster.Append("   , cluster_type");
                sbSqlInsertRepCluster.Append("   , input_parameter");
                sbSqlInsertRepCluster.Append("   , left_position");
                sbSqlInsertRepCluster.Append("   , right_position");
                sbSqlInsertRepCluster.Append("   , top_position");
                sbSqlInsertRepCluster.Append("   , bottom_position");
                sbSqlInsertRepCluster.Append("   , input_value");
                sbSqlInsertRepCluster.Append("   , display_value");
                sbSqlInsertRepCluster.Append("   , applicant");
                sbSqlInsertRepCluster.Append("   , applicant_name");
                sbSqlInsertRepCluster.Append("   , applicant_comment");
                sbSqlInsertRepCluster.Append("   , applicant_date");
                sbSqlInsertRepCluster.Append("   , approver");
                sbSqlInsertRepCluster.Append("   , approver_name");
                sbSqlInsertRepCluster.Append("   , approver_date");
                sbSqlInsertRepCluster.Append("   , approver_comment");
                sbSqlInsertRepCluster.Append("   , approval_sign");
                sbSqlInsertRepCluster.Append("   , apply_mail");
                sbSqlInsertRepCluster.Append("   , approve_mail");
                sbSqlInsertRepCluster.Append("   , remand_mail");
                sbSqlInsertRepCluster.Append("   , change_mail");
                sbSqlInsertRepCluster.Append("   , :sys_regist_term");
                sbSqlInsertRepCluster.Append("   , :sys_regist_user");
                sbSqlInsertRepCluster.Append("   , :sys_regist_time");
                sbSqlInsertRepCluster.Append("   , :sys_update_term");
                sbSqlInsertRepCluster.Append("   , :sys_update_user");
                sbSqlInsertRepCluster.Append("   , :sys_update_time");
                sbSqlInsertRepCluster.Append("   , cell_addr");
                sbSqlInsertRepCluster.Append("   , image_file");
                sbSqlInsertRepCluster.Append("   , binary_file");
                sbSqlInsertRepCluster.Append("   , comment_value");
                sbSqlInsertRepCluster.Append("   , comment_input_parameters");
                sbSqlInsertRepCluster.Append("   , edit_user");
                sbSqlInsertRepCluster.Append("   , edit_user_name");
                sbSqlInsertRepCluster.Append("   , edit_time");
                sbSqlInsertRepCluster.Append("   , gps_lat");
                sbSqlInsertRepCluster.Append("   , gps_lon");
                sbSqlInsertRepCluster.Append("   , gps_alt");
                sbSqlInsertRepCluster.Append("   , cluster_remarks1");
                sbSqlInsertRepCluster.Append("   , cluster_remarks2");
                sbSqlInsertRepCluster.Append("   , cluster_remarks3");
                sbSqlInsertRepCluster.Append("   , cluster_remarks4");
                sbSqlInsertRepCluster.Append("   , cluster_remarks5");
                sbSqlInsertRepCluster.Append("   , cluster_remarks6");
                sbSqlInsertRepCluster.Append("   , cluster_remarks7");
                sbSqlInsertRepCluster.Append("   , cluster_remarks8");
                sbSqlInsertRepCluster.Append("   , cluster_remarks9");
                sbSqlInsertRepCluster.Append("   , cluster_remarks10");
                sbSqlInsertRepCluster.Append("   , verified");
                sbSqlInsertRepCluster.Append("   , change_reason");
                sbSqlInsertRepCluster.Append("   , binary_file_win");
                sbSqlInsertRepCluster.Append("   , binary_file_type");
                sbSqlInsertRepCluster.Append("   , pin_value");
                sbSqlInsertRepCluster.Append("   , is_hidden");
                sbSqlInsertRepCluster.Append("   , recording_file");
                sbSqlInsertRepCluster.Append("   , recording_file_extension");
                sbSqlInsertRepCluster.Append("   FROM rep_cluster");
                sbSqlInsertRepCluster.Append("   WHERE");
                sbSqlInsertRepCluster.Append("       rep_sheet_id = :rep_sheet_org");

                // 登録帳票シート利用クラスタ権限を生成する。
                sbSqlInsertRepClusterRole.Clear();
                // Cluster permission rows are copied per sheet. cluster_id and group_id are kept,
                // and only the sheet ID and the audit columns are replaced.
                sbSqlInsertRepClusterRole.Append(" INSERT INTO rep_cluster_role");
                sbSqlInsertRepClusterRole.Append(" (");
                sbSqlInsertRepClusterRole.Append("     rep_sheet_id");      // 利用登録帳票シートID
                sbSqlInsertRepClusterRole.Append("   , cluster_id");        // クラスタID
                sbSqlInsertRepClusterRole.Append("   , group_id");          // 認可グループID
                sbSqlInsertRepClusterRole.Append("   , sys_regist_term");   // 登録端末
                sbSqlInsertRepClusterRole.Append("   , sys_regist_user");   // 登録者
                sbSqlInsertRepClusterRole.Append("   , sys_regist_time");   // 登録時間
                sbSqlInsertRepClusterRole.Append("   , sys_update_term");   // 変更端末
                sbSqlInsertRepClusterRole.Append("   , sys_update_user");   // 変更者
                sbSqlInsertRepClusterRole.Append("   , sys_update_time");   // 変更時間
                sbSqlInsertRepClusterRole.Append(" ) SELECT");
                sbSqlInsertRepClusterRole.Append("     :rep_sheet_new");           // 登録帳票シートＩＤ
                sbSqlInsertRepClusterRole.Append("   , cluster_id");
                sbSqlInsertRepClusterRole.Append("   , group_id");
                sbSqlInsertRepClusterRole.Append("   , :sys_regist_term"); // 登録端末
                sbSqlInsertRepClusterRole.Append("   , :sys_regist_user"); // 登録者
                sbSqlInsertRepClusterRole.Append("   , :sys_regist_time"); // 登録時間
                sbSqlInsertRepClusterRole.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepClusterRole.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepClusterRole.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepClusterRole.Append("   FROM rep_cluster_role");
                sbSqlInsertRepClusterRole.Append("   WHERE");
                sbSqlInsertRepClusterRole.Append("       rep_sheet_id = :rep_sheet_org");

                // 登録帳票シート利用クラスタ参照権限を生成する。
                sbSqlInsertRepClusterRefer.Clear();
                // Cluster reference-permission rows follow the same pattern as cluster roles,
                // reading from rep_cluster_refer by the old sheet ID.
                sbSqlInsertRepClusterRefer.Append(" INSERT INTO rep_cluster_refer");
                sbSqlInsertRepClusterRefer.Append(" (");
                sbSqlInsertRepClusterRefer.Append("     rep_sheet_id");      // 利用登録帳票シートID
                sbSqlInsertRepClusterRefer.Append("   , cluster_id");        // クラスタID
                sbSqlInsertRepClusterRefer.Append("   , group_id");          // 認可グループID
                sbSqlInsertRepClusterRefer.Append("   , sys_regist_term");   // 登録端末
                sbSqlInsertRepClusterRefer.Append("   , sys_regist_user");   // 登録者
                sbSqlInsertRepClusterRefer.Append("   , sys_regist_time");   // 登録時間
                sbSqlInsertRepClusterRefer.Append("   , sys_update_term");   // 変更端末
                sbSqlInsertRepClusterRefer.Append("   , sys_update_user");   // 変更者
                sbSqlInsertRepClusterRefer.Append("   , sys_update_time");   // 変更時間
                sbSqlInsertRepClusterRefer.Append(" ) SELECT");
                sbSqlInsertRepClusterRefer.Append("     :rep_sheet_new");           // 登録帳票シートＩＤ
                sbSqlInsertRepClusterRefer.Append("   , cluster_id");
                sbSqlInsertRepClusterRefer.Append("   , group_id");
                sbSqlInsertRepClusterRefer.Append("   , :sys_regist_term"); // 登録端末
                sbSqlInsertRepClusterRefer.Append("   , :sys_regist_user"); // 登録者
                sbSqlInsertRepClusterRefer.Append("   , :sys_regist_time"); // 登録時間
                sbSqlInsertRepClusterRefer.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepClusterRefer.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepClusterRefer.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepClusterRefer.Append("   FROM rep_cluster_refer");
                sbSqlInsertRepClusterRefer.Append("   WHERE");
                sbSqlInsertRepClusterRefer.Append("       rep_sheet_id = :rep_sheet_org");

                // 登録帳票シートレイヤ描画を生成する。
                sbSqlInsertRepLayerDraw.Append(" INSERT INTO rep_layer_draw");
                // Layer drawing images are copied per sheet, with key_id, image_no and image_file
                // kept as they are and the new sheet ID substituted.
                sbSqlInsertRepLayerDraw.Append(" (");
                sbSqlInsertRepLayerDraw.Append("     rep_sheet_id");      // 利用登録帳票シートＩＤ
                sbSqlInsertRepLayerDraw.Append("   , key_id");            // キーＩＤ
                sbSqlInsertRepLayerDraw.Append("   , image_no");          // 画像番号
                sbSqlInsertRepLayerDraw.Append("   , image_file");        // イメージファイル
                sbSqlInsertRepLayerDraw.Append("   , sys_regist_term");   // 登録端末
                sbSqlInsertRepLayerDraw.Append("   , sys_regist_user");   // 登録者
                sbSqlInsertRepLayerDraw.Append("   , sys_regist_time");   // 登録時間
                sbSqlInsertRepLayerDraw.Append("   , sys_update_term");   // 変更端末
                sbSqlInsertRepLayerDraw.Append("   , sys_update_user");   // 変更者
                sbSqlInsertRepLayerDraw.Append("   , sys_update_time");   // 変更時間
                sbSqlInsertRepLayerDraw.Append(" ) SELECT");
                sbSqlInsertRepLayerDraw.Append("     :rep_sheet_new");           // 登録帳票シートＩＤ
                sbSqlInsertRepLayerDraw.Append("   , key_id");
                sbSqlInsertRepLayerDraw.Append("   , image_no");
                sbSqlInsertRepLayerDraw.Append("   , image_file");
                sbSqlInsertRepLayerDraw.Append("   , :sys_regist_term"); // 登録端末
                sbSqlInsertRepLayerDraw.Append("   , :sys_regist_user"); // 登録者
                sbSqlInsertRepLayerDraw.Append("   , :sys_regist_time"); // 登録時間
                sbSqlInsertRepLayerDraw.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepLayerDraw.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepLayerDraw.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepLayerDraw.Append("  FROM");
                sbSqlInsertRepLayerDraw.Append("   rep_layer_draw");
                sbSqlInsertRepLayerDraw.Append("  WHERE");
                sbSqlInsertRepLayerDraw.Append("      rep_sheet_id = :rep_sheet_org");

                // 登録帳票シートクラスタ描画を生成する。
                sbSqlInsertRepClusterDraw.Clear();
                // Cluster drawing images have the same shape as layer drawings. They are read from
                // rep_cluster_draw by the old sheet ID.
                sbSqlInsertRepClusterDraw.Append(" INSERT INTO rep_cluster_draw");
                sbSqlInsertRepClusterDraw.Append(" (");
                sbSqlInsertRepClusterDraw.Append("     rep_sheet_id");      // 利用登録帳票シートＩＤ
                sbSqlInsertRepClusterDraw.Append("   , key_id");            // キーＩＤ
                sbSqlInsertRepClusterDraw.Append("   , image_no");          // 画像番号
                sbSqlInsertRepClusterDraw.Append("   , image_file");        // イメージファイル
                sbSqlInsertRepClusterDraw.Append("   , sys_regist_term");   // 登録端末
                sbSqlInsertRepClusterDraw.Append("   , sys_regist_user");   // 登録者
                sbSqlInsertRepClusterDraw.Append("   , sys_regist_time");   // 登録時間
                sbSqlInsertRepClusterDraw.Append("   , sys_update_term");   // 変更端末
                sbSqlInsertRepClusterDraw.Append("   , sys_update_user");   // 変更者
                sbSqlInsertRepClusterDraw.Append("   , sys_update_time");   // 変更時間
                sbSqlInsertRepClusterDraw.Append(" ) SELECT");
                sbSqlInsertRepClusterDraw.Append("     :rep_sheet_new");           // 登録帳票シートＩＤ
                sbSqlInsertRepClusterDraw.Append("   , key_id");
                sbSqlInsertRepClusterDraw.Append("   , image_no");
                sbSqlInsertRepClusterDraw.Append("   , image_file");
                sbSqlInsertRepClusterDraw.Append("   , :sys_regist_term"); // 登録端末
                sbSqlInsertRepClusterDraw.Append("   , :sys_regist_user"); // 登録者
                sbSqlInsertRepClusterDraw.Append("   , :sys_regist_time"); // 登録時間
                sbSqlInsertRepClusterDraw.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepClusterDraw.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepClusterDraw.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepClusterDraw.Append("  FROM");
                sbSqlInsertRepClusterDraw.Append("   rep_cluster_draw");
                sbSqlInsertRepClusterDraw.Append("  WHERE");
                sbSqlInsertRepClusterDraw.Append("      rep_sheet_id = :rep_sheet_org");

                // 登録帳票TBLのXMLTOP帳票を更新する。
                sbSqlRepTopXmlDataUpdate.Clear();
                // Final write of the patched XML onto the new top row. It replaces the verbatim
                // copy taken by the INSERT ... SELECT, so it must run after that insert and after
                // every XML edit made in the sheet loop.
                sbSqlRepTopXmlDataUpdate.Append(" UPDATE rep_top SET");
                sbSqlRepTopXmlDataUpdate.Append("  xml_data = :xml_data");
                sbSqlRepTopXmlDataUpdate.Append(" WHERE");
                sbSqlRepTopXmlDataUpdate.Append("     rep_top_id = :rep_top_new");

                // 登録帳票情報のXMLTOP帳票の取得SQLを構築する。
                sbSqlRepTopStatusSel.Clear();
                sbSqlRepTopStatusSel.Append(" SELECT");
                sbSqlRepTopStatusSel.Append("  xml_data");
                sbSqlRepTopStatusSel.Append(" FROM rep_top");
                sbSqlRepTopStatusSel.Append(" WHERE");
                sbSqlRepTopStatusSel.Append("     rep_top_id = :rep_top_org");

                // 帳票ステータスを更新する。
                sbSqlRepTopStatusUpd.Clear();
                sbSqlRepTopStatusUpd.Append(" UPDATE rep_top SET");
                sbSqlRepTopStatusUpd.Append("  public_status = " + 0.ToString());
                sbSqlRepTopStatusUpd.Append(" ,xml_data = :xml_data");
                // 更新端末
                sbSqlRepTopStatusUpd.Append(" ,sys_update_term = :sys_update_term");
                // 画面ユーザＩＤ
                sbSqlRepTopStatusUpd.Append(" ,sys_update_user = :sys_update_user");
                // 変動日時
                sbSqlRepTopStatusUpd.Append(" ,sys_update_time = :sys_update_time");
                sbSqlRepTopStatusUpd.Append(" WHERE");
                sbSqlRepTopStatusUpd.Append("     rep_top_id = :rep_top_org");

                // 同じ複写元を持つ他のTOP帳票を取得する
                sbSqlRevRepTopStatusSel.Clear();
                sbSqlRevRepTopStatusSel.Append(" SELECT");
                sbSqlRevRepTopStatusSel.Append("  rep_top_id");
                sbSqlRevRepTopStatusSel.Append(" ,xml_data");
                sbSqlRevRepTopStatusSel.Append(" FROM");
                sbSqlRevRepTopStatusSel.Append("  rep_top");
                sbSqlRevRepTopStatusSel.Append(" WHERE");
                sbSqlRevRepTopStatusSel.Append("     rep_top_org = :rep_top_org");
                sbSqlRevRepTopStatusSel.Append(" AND rep_top_id <> :rep_top_id");
                sbSqlRevRepTopStatusSel.Append(" AND public_status <> " + 0.ToString());

                //登録帳票表紙を複写する。
                sbSqlInsertRepFdSheet.Clear();
                // Cover-sheet rows are keyed by top_id. The source filter :top_id_org is bound to
                // the revision group ID rather than to the source ID, unlike the role, label and
                // document copies.
                sbSqlInsertRepFdSheet.Append(" INSERT INTO rep_fd_sheet");
                sbSqlInsertRepFdSheet.Append(" (");
                sbSqlInsertRepFdSheet.Append("     top_id");        // 登録帳票のTOP帳票ID
                sbSqlInsertRepFdSheet.Append("   , fd_sheet_no");
                sbSqlInsertRepFdSheet.Append("   , sheet_index");
                sbSqlInsertRepFdSheet.Append("   , pdf_file");
                sbSqlInsertRepFdSheet.Append("   , irfd_file");
                sbSqlInsertRepFdSheet.Append("   , sys_regist_term");   // 登録端末
                sbSqlInsertRepFdSheet.Append("   , sys_regist_user");   // 登録者
                sbSqlInsertRepFdSheet.Append("   , sys_regist_time");   // 登録時間
                sbSqlInsertRepFdSheet.Append("   , sys_update_term");   // 変更端末
                sbSqlInsertRepFdSheet.Append("   , sys_update_user");   // 変更者
                sbSqlInsertRepFdSheet.Append("   , sys_update_time");   // 変更時間
                sbSqlInsertRepFdSheet.Append(" ) SELECT");
                // The new top ID is written into top_id, so the copied cover rows belong to the
                // new revision.
                sbSqlInsertRepFdSheet.Append("     :top_id_new");    // 新登録帳票TOP帳票ID
                sbSqlInsertRepFdSheet.Append("   , fd_sheet_no");
                sbSqlInsertRepFdSheet.Append("   , sheet_index");
                sbSqlInsertRepFdSheet.Append("   , pdf_file");
                sbSqlInsertRepFdSheet.Append("   , irfd_file");
                sbSqlInsertRepFdSheet.Append("   , :sys_regist_term"); // 登録端末
                sbSqlInsertRepFdSheet.Append("   , :sys_regist_user"); // 登録者
                sbSqlInsertRepFdSheet.Append("   , :sys_regist_time"); // 登録時間
                sbSqlInsertRepFdSheet.Append("   , :sys_update_term"); // 変更端末
                sbSqlInsertRepFdSheet.Append("   , :sys_update_user"); // 変更者
                sbSqlInsertRepFdSheet.Append("   , :sys_update_time"); // 変更時間
                sbSqlInsertRepFdSheet.Append("  FROM");
                sbSqlInsertRepFdSheet.Append("   rep_fd_sheet");
                sbSqlInsertRepFdSheet.Append("  WHERE");
                sbSqlInsertRepFdSheet.Append("      top_id = :top_id_org");

                // One timestamp is taken before the loop. All copies made by this call, and all
                // their child rows, share the same registration and update time, both in the table
                // columns and in the XML stamps.
                systemTime = DateTime.Now;	

                // Holds the ID of the most recent copy. It stays -1 when repTopIds is empty or no
                // source ID matched; in that case the method still commits and returns -1.
                int newTopId = -1;
                // Source IDs are processed in list order, and each one produces a new top row. A
                // duplicate ID in the list is copied twice. The second lookup sees the first copy
                // inside the same transaction, so the two copies get consecutive revision numbers.
                foreach (string repTopIdStr in repTopIds)
                {
                    // IDs arrive as strings. A value that is not an integer throws
                    // FormatException, which rolls back every copy already made in this call.
                    int repTopId = int.Parse(repTopIdStr);
                    // 複写元を取得し、新しい登録帳票ＩＤを採番する。
                    cmd.CommandText = sbSql.ToString();
                    // The parameter list still holds whatever the previous iteration's last
                    // statement used, so it is cleared before the source ID is bound.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_before", repTopId));

                    // GetDataSet runs the source query on the shared command. The first table
                    // holds zero or one row, because the query filters on a single rep_top_id.
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        // When the source row or its definition row is missing, this iteration
                        // does nothing. No revision lookup or insert happens, and newTopId keeps
                        // the previous value.
                        if (dt.Rows.Count > 0)
                        {
                            // All later steps of this iteration read from this one row. xml_data
                            // is parsed into an XElement that is edited in place and written back
                            // at the end; a value that is not well-formed XML throws and aborts
                            // the whole call.
                            DataRow dr = dt.Rows[0];
                            // 新規採番された登録帳票ＩＤ
                            newTopId = int.Parse(dr["rep_top_new"].ToString());
                            // XMLをXElementに変換する
                            XElement oldXml = XElement.Parse(dr["xml_data"].ToString());

                            // ***************************
                            // 版管理関連パラメータ初期化（ここから）
                            // ***************************
                            // 複写元のオリジナルTOP帳票ID
                            int TopOrgRev = 1;
                            // 最新版管理番号
                            int chkRevNo = 1;
                            // 複写先TOP帳票の公開状態
                            int publicStatus = 2;

                            // 複写元のオリジナルTOP帳票ID（新版作成の場合、複写元は最新の値と限らないので）
                            TopOrgRev = int.Parse(dr["rep_top_org"].ToString());
                            // 最新版管理番号を取得する
                            cmd.CommandText = chkRepTopMaxSql;
                            // Revision lookup for the group. The COALESCE makes the aggregate
                            // return 1 when no row has this rep_top_org. Example: group 100 with
                            // copies at revisions 2 and 3 gives chkRevNo 3, so the new copy gets
                            // 4. A group 100 with no rows pointing to it gives 1, so the new copy
                            // gets 2.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", TopOrgRev));
                            using (DataTable dtRevNo = CommandUtility.GetDataSet(cmd).Tables[0])
                            {
                                // An aggregate without GROUP BY returns one row even when nothing
                                // matches, so in practice this branch always assigns chkRevNo.
                                if (dtRevNo.Rows.Count > 0) chkRevNo = int.Parse(dtRevNo.Rows[0][0].ToString());
                            }
                            // 最新版の公開状態
                            cmd.CommandText = chkRepTopStatusSql;
                            // Reads the public status of the row holding the latest revision in
                            // the group. When no row matches, publicStatus keeps its default of 2.
                            // This happens, for example, when chkRevNo fell back to 1 because no
                            // row has the group ID in rep_top_org.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", TopOrgRev));
                            cmd.Parameters.Add(DbFactory.CreateParameter("rev_no", chkRevNo));
                            using (DataTable dtRevStatus = CommandUtility.GetDataSet(cmd).Tables[0])
                            {
                                // The status is parsed from the column's text form, so a NULL
                                // public_status in the matched row would fail to parse and abort
                                // the call.
                                if (dtRevStatus.Rows.Count > 0) publicStatus = int.Parse(dtRevStatus.Rows[0][0].ToString());
                            }
                            // ***************************
                            // 版管理関連パラメータ初期化（ここまで）
                            // ***************************

                            // 登録帳票情報を採番する。
                            if (oldXml != null)
                            {
                                // Insert of the new top row. The parameters added next fill the
                                // fixed placeholders. The auto-numbering values and the name are
                                // added only after the numbering helper has run, because they
                                // depend on its result.
                                cmd.CommandText = sbSqlInsertRepTop.ToString();
                                cmd.Parameters.Clear();
                                // 採番した登録帳票ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));
                                // 編集位置連動有り
                                cmd.Parameters.Add(DbFactory.CreateParameter("edit_refer_status", "1"));
                                // 画面からパラメータ：更新端末名
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                // 複写対象データ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_before", repTopId));

                                // ***************************
                                // 版管理・オートナンバリング関連パラメータ入力（ここから）
                                // ***************************
                                // 複写元のオリジナル登録帳票ID
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", TopOrgRev));
                                // 最新版管理番号に＋1して新しい管理番号にする
                                cmd.Parameters.Add(DbFactory.CreateParameter("rev_no", chkRevNo + 1));
                                // 最新版の公開状態を設定
                                cmd.Parameters.Add(DbFactory.CreateParameter("public_status", publicStatus));

                                // The numbering helper is created from this.cm and the source
                                // XElement. That same XElement is later patched and saved as the
                                // copy's XML, so any change the helper makes to it is carried into
                                // the new revision.
                                AutoNumberingOperator numbering = new AutoNumberingOperator(this.cm, oldXml);
                                // All numbering steps inside this block are skipped when the
                                // helper is not enabled. The Get calls after the block still run,
                                // and their results decide whether each auto-numbering column is
                                // written as NULL.
                                if (numbering.IsEnabled)
                                {
                                    // Issuing a new number takes priority. Load is called only
                                    // when no new number has to be issued and the helper is
                                    // inheriting the number. When neither flag is set, neither
                                    // method is called.
                                    if (numbering.HasToIssue)
                                    {
                                        // 発行する場合
                                        numbering.Issue(systemTime, userId);
                                    }
                                    else if (numbering.IsInheritingAutonumber)
                                    {
                                        // 発行しない場合
                                        numbering.Load();
                                    }

                                    // The save-count increment depends only on UseSaveCount. It
                                    // happens whether the number was issued, loaded or left alone.
                                    if (numbering.UseSaveCount)
                                    {
                                        // 保存回数を更新する場合
                                        numbering.IncrementSaveCount();
                                    }

                                    // Cluster values are handled only when HasToSetClusterValue is
                                    // true. ClearValueToCluster is always called before
                                    // SetValueToCluster.
                                    if (numbering.HasToSetClusterValue)
                                    {
                                        // 値を確定させる場合
                                        numbering.ClearValueToCluster();
                                        numbering.SetValueToCluster();
                                    }
                                }

                                // An empty or null value is bound as DBNull rather than as empty
                                // text, so the column holds NULL for copies without a number.
                                string autoNumberingValue = numbering.GetAutoNumberingValue();
                                if (string.IsNullOrEmpty(autoNumberingValue))
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_value", System.DBNull.Value));
                                }
                                else
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_value", autoNumberingValue));
                                }

                                // The message follows the same rule as the value: null or empty
                                // becomes DBNull.
                                string autoNumberingMessage = numbering.GetAutoNumberingMessage();
                                if (string.IsNullOrEmpty(autoNumberingMessage))
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_message", System.DBNull.Value));
                                }
                                else
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_message", autoNumberingMessage));
                                }

                                // A count of zero is bound as DBNull, so a copy never stores 0 in
                                // auto_numbering_save_count. Any other integer is stored as is.
                                int autoNumberingSaveCount = numbering.GetAutoNumberingSaveCount();
                                if (autoNumberingSaveCount == 0)
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_save_count", System.DBNull.Value));
                                }
                                else
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_save_count", autoNumberingSaveCount));
                                }

                                // The display form of the save count is a string, and an empty
                                // string is stored as NULL.
                                string autoNumberingDisplaySaveCount = numbering.GetAutoNumberingDisplaySaveCount();
                                if (string.IsNullOrEmpty(autoNumberingDisplaySaveCount))
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_display_save_count", System.DBNull.Value));
                                }
                                else
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_numbering_display_save_count", autoNumberingDisplaySaveCount));
                                }

                                // The name is regenerated when either this class's
                                // IsNameRegenerate check or the helper's NeedsToNameRegenerate
                                // flag is true. One being true is enough.
                                if (IsNameRegenerate(oldXml) || numbering.NeedsToNameRegenerate)
                                {
                                    GenerateRepTopName(oldXml, systemTime);
                                }

                                // The name is read after any regeneration, so the inserted
                                // rep_top_name reflects it. A missing top or repTopName element
                                // throws NullReferenceException and rolls back the call.
                                string repTopName = oldXml.Element("top").Element("repTopName").Value;
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_name", repTopName));
                                // ***************************
                                // 版管理・オートナンバリング関連パラメータ入力（ここまで）
                                // ***************************
                                
                                cmd.ExecuteNonQuery();

                                //登録帳票ロールの複写を行う
                                cmd.CommandText = sbSqlInsertRepRole.ToString();
                                // Role copy for the new top row. rep_top_org is bound to repTopId,
                                // the ID being copied, and the audit parameters all use this
                                // call's terminal, user and timestamp.
                                cmd.Parameters.Clear();
                                // 新ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));

                                // 登録端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                // 更新端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                // 元登録帳票ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopId));

                                // Executes the role INSERT ... SELECT, which inserts one row for
                                // each role row of the source.
                                cmd.ExecuteNonQuery();

                                //登録帳票利用効果ラベルの複写を行う
                                cmd.CommandText = sbSqlInsertRepLabel.ToString();
                                // Label copy, with the same parameter set and the same source key
                                // as the role copy.
                                cmd.Parameters.Clear();
                                // 新ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));

                                // 登録端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                // 更新端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                // 元登録帳票ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopId));

                                // Inserts zero or more label rows, depending on how many the
                                // source has.
                                cmd.ExecuteNonQuery();


                                //登録帳票帳票帳票の複写を行う
                                cmd.CommandText = sbSqlInsertRepReportCustomDocument.ToString();
                                // Document-link copy, again keyed by the source ID through
                                // rep_top_org.
                                cmd.Parameters.Clear();
                                // 新ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));

                                // 登録端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                // 更新端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                // 元登録帳票ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopId));

                                // Executes the document copy. A source with no links inserts
                                // nothing.
                                cmd.ExecuteNonQuery();


                                //登録帳票表紙の複写を行う
                                cmd.CommandText = sbSqlInsertRepFdSheet.ToString();
                                // Cover-sheet copy. Its parameter names differ from the other
                                // statements: top_id_new for the new ID and top_id_org for the
                                // source key.
                                cmd.Parameters.Clear();
                                // 新ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("top_id_new", newTopId));

                                // 登録端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                // 更新端末
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                // 画面ユーザＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                // 処理日時
                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                // 複写元のオリジナル登録帳票ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("top_id_org", TopOrgRev));

                                // top_id_org was bound to TopOrgRev, so the copied cover rows are
                                // those of the revision group ID, not those of the source ID when
                                // the two differ.
                                cmd.ExecuteNonQuery();

                                // XMLのTOP情報を更新する。
                                oldXml.Element("top").Element("repTopId").Value = newTopId.ToString();
                                // When the source XML has no repTopOrg element under top, one is
                                // added. It is then set to the group ID, so every copy's XML
                                // points at its revision group.
                                if (oldXml.Element("top").Element("repTopOrg") == null) oldXml.Element("top").Add(new XElement("repTopOrg"));
                                oldXml.Element("top").Element("repTopOrg").Value = TopOrgRev.ToString();
                                // editStatus is fixed to "1" in every copy's XML, regardless of
                                // the source value.
                                oldXml.Element("top").Element("editStatus").Value = "1";
                                // The XML publicStatus comes from the source row, while the table
                                // column received the latest revision's status. The two differ
                                // when the source is not the latest revision of its group.
                                oldXml.Element("top").Element("publicStatus").Value = dr["public_status"].ToString();
                                // Both registration and update stamps in the XML use the single
                                // systemTime, written as year/month/day with a 24-hour time, and
                                // both user stamps use userId.
                                oldXml.Element("top").Element("registTime").Value = systemTime.ToString("yyyy/MM/dd HH:mm:ss");
                                oldXml.Element("top").Element("registUser").Value = userId;
                                oldXml.Element("top").Element("updateTime").Value = systemTime.ToString("yyyy/MM/dd HH:mm:ss");
                                oldXml.Element("top").Element("updateUser").Value = userId;

                                // シーケンス値を引く。
                                cmd.CommandText = sbSqlSelRepSheetSeq.ToString();
                                cmd.Parameters.Clear();
                                // Sheets are read by the source ID rather than the group ID, so
                                // the copy gets exactly the sheets of the row being copied.
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopId));

                                // 登録帳票シートＩＤ。
                                using (DataTable dtRepSheetSeq = CommandUtility.GetDataSet(cmd).Tables[0])
                                {
                                    // One pass per source sheet. Each row keeps the new and old
                                    // sheet IDs together, so every child copy below uses the same
                                    // pair.
                                    foreach (DataRow sheetRow in dtRepSheetSeq.Rows)
                                    {
                                        // 元XMLの複写元ID一致するXMLを取得
                                        XElement repSheetXml = oldXml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value.Equals(sheetRow["rep_sheet_org"].ToString())).First();
                                        if (repSheetXml != null)
                                        {
                                            // The old sheet ID is saved in ridId before the next
                                            // line overwrites it in the XML, because the
                                            // display-sheet branch later reads the source clusters
                                            // by this old ID.
                                            int ridId = int.Parse(repSheetXml.Element("repSheetId").Value);
                                            // 一致 取得したマスタの新シートIDで元XMLのシートIDを更新する
                                            repSheetXml.Element("repSheetId").Value = sheetRow["rep_sheet_new"].ToString();
                                            // 登録帳票シート情報を採番する。
                                            cmd.CommandText = sbSqlInsertRepSheet.ToString();
                                            // The sheet row is copied before its child rows, all
                                            // of which are then inserted under the same new sheet
                                            // ID. xml_data is bound to string.Empty.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));

                                            // 変更したＸＭＬ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("xml_data", string.Empty));

                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopId));
                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // Inserts the single sheet row selected by the source
                                            // top ID and the old sheet ID.
                                            cmd.ExecuteNonQuery();

                                            // 登録帳票シート利用レイヤの複写を行う
                                            cmd.CommandText = sbSqlInsertRepLayer.ToString();
                                            // Layer copy for this sheet. It binds both new IDs,
                                            // and filters the source by the source top ID and the
                                            // old sheet ID.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));

                                            // 登録端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopId));
                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // Inserts one layer row per source layer of this
                                            // sheet; a sheet without layers inserts nothing.
                                            cmd.ExecuteNonQuery();

                                            // 登録帳票シート利用効果参考情報を採番する。
                                            cmd.CommandText = sbSqlInsertRepReference.ToString();
                                            // Reference copy for this sheet. The source is matched
                                            // by the old sheet ID alone, so rep_top_org is not
                                            // bound here.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));

                                            // 登録端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // Executes the reference copy under the new sheet and
                                            // top IDs.
                                            cmd.ExecuteNonQuery();


                                            // 登録帳票シート利用クラスタを採番する。
                                            if (numbering.IsEnabled && numbering.DisplaySheetIs(repSheetXml))
                                            {
                                                // オートナンバリング初期値を設定するシートの場合
                                                IEnumerable<ClusterXmlData> displayCluster = numbering.GetDisplayCluster(repSheetXml);
                                                // Display-sheet path: clusters are read as records
                                                // by the old sheet ID and changed in memory, then
                                                // inserted one by one. This replaces the single
                                                // INSERT ... SELECT used for other sheets, so the
                                                // auto-numbering value can be placed into specific
                                                // clusters.
                                                IEnumerable<RepCluster> clusterRecords = RepClusterManager.Select(cmd, ridId);
                                                // Each record read from the old sheet is inserted
                                                // once under the new sheet, whether or not it is a
                                                // display cluster.
                                                foreach (RepCluster clusterRecord in clusterRecords)
                                                {
                                                    // The record is moved to the new sheet, and both its
                                                    // registration and update stamps are set to this
                                                    // call's terminal, user and time. This matches what
                                                    // the SQL path does with parameters.
                                                    clusterRecord.RepSheetId = int.Parse(sheetRow["rep_sheet_new"].ToString());
                                                    clusterRecord.SysRegistTerm = Environment.MachineName;
                                                    clusterRecord.SysRegistUser = userId;
                                                    clusterRecord.SysRegistTime = systemTime;
                                                    clusterRecord.SysUpdateTerm = Environment.MachineName;
                                                    clusterRecord.SysUpdateUser = userId;
                                                    clusterRecord.SysUpdateTime = systemTime;

                                                    // Only clusters whose ClusterId appears among the
                                                    // display clusters get the auto-numbering value,
                                                    // written to both input and display value. Every
                                                    // other cluster keeps its source values.
                                                    if (displayCluster.Any(c => c.ClusterId == clusterRecord.ClusterId))
                                                    {
                                                        // オートナンバリング初期値設定の場合
                                                        // 値に上書き
                                                        clusterRecord.InputValue = numbering.GetAutoNumberingValueWithEmbeddedSaveCount();
                                                        // 表示値に上書き
                                                        clusterRecord.DisplayValue = numbering.GetAutoNumberingValueWithEmbeddedSaveCount();
                                                    }

                                                    // RepClusterManager works through the shared
                                                    // command. The statements after this branch
                                                    // therefore set their own CommandText and parameters
                                                    // again before executing.
                                                    RepClusterManager.Insert(cmd, clusterRecord);
                                                }
                                            }
                                            else
                                            {
                                                // オートナンバリング初期値の設定でない場合
                                                cmd.CommandText = sbSqlInsertRepCluster.ToString();
                                                // Non-display path: one statement copies all
                                                // clusters of the old sheet under the new sheet ID,
                                                // with fresh audit values.
                                                cmd.Parameters.Clear();
                                                // 新ＩＤ＝採番された新ＩＤ
                                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));
                                                // 新シートのシスアップ日時
                                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                                // 元の登録帳票シートＩＤ
                                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                                // Inserts as many cluster rows as the old sheet has.
                                                // A sheet without clusters inserts nothing.
                                                cmd.ExecuteNonQuery();
                                            }

                                            // 登録帳票シート利用クラスタ権限を生成する。
                                            cmd.CommandText = sbSqlInsertRepClusterRole.ToString();
                                            // Cluster permission copy, run for every sheet after
                                            // whichever cluster path was taken.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));

                                            // 登録端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // Inserts the cluster role rows keyed by the new sheet
                                            // ID.
                                            cmd.ExecuteNonQuery();

                                            // 登録帳票シート利用クラスタ参照権限を生成する。
                                            cmd.CommandText = sbSqlInsertRepClusterRefer.ToString();
                                            // Cluster reference-permission copy with the same
                                            // parameters as the role copy.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));

                                            // 登録端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // Inserts the reference-permission rows for this
                                            // sheet.
                                            cmd.ExecuteNonQuery();

                                            // 登録帳票レイヤ描画の複写を行う
                                            cmd.CommandText = sbSqlInsertRepLayerDraw.ToString();
                                            // Layer drawing copy for this sheet, keyed by the old
                                            // sheet ID.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));

                                            // 登録端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // Inserts one drawing row per source layer drawing.
                                            cmd.ExecuteNonQuery();

                                            // 登録帳票クラスタ描画の複写を行う
                                            cmd.CommandText = sbSqlInsertRepClusterDraw.ToString();
                                            // Cluster drawing copy, the last per-sheet step.
                                            cmd.Parameters.Clear();
                                            // 新ＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_new", int.Parse(sheetRow["rep_sheet_new"].ToString())));

                                            // 登録端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", systemTime));
                                            // 更新端末
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                            // 画面ユーザＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                            // 処理日時
                                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", systemTime));

                                            // 元の登録帳票シートＩＤ
                                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_org", int.Parse(sheetRow["rep_sheet_org"].ToString())));
                                            // After this, the loop moves to the next source sheet
                                            // and its own old and new ID pair.
                                            cmd.ExecuteNonQuery();

                                        }
                                    }
                                }


                                // 新しい登録帳票のXMLを更新する。
                                cmd.CommandText = sbSqlRepTopXmlDataUpdate.ToString();
                                // Runs after all sheets have been processed, so the saved XML
                                // holds the new sheet IDs along with the new top ID, group ID,
                                // edit status and stamps.
                                cmd.Parameters.Clear();
                                // 新規採番された登録帳票ＩＤ
                                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_new", newTopId));
                                // 変更したＸＭＬ
                                cmd.Parameters.Add(DbFactory.CreateParameter("xml_data", oldXml.ToString()));

                                // Replaces the verbatim XML copied by the top-row insert with the
                                // patched XElement serialized to text.
                                cmd.ExecuteNonQuery();

                                // サムネイルを変更する場合、帳票データを更新する。
                                if (numbering.NeedsToUpdateThumbnail)
                                {
                                    // The thumbnail step runs only when the numbering helper asks
                                    // for it, after the new row and its XML have been written. The
                                    // editor is given the new ID, this.cm, the locale and the
                                    // user.
                                    using (PdfEditor editor = new PdfEditor(newTopId, cm, Common.GetLocale(), userId))
                                    {
                                        // UpdateThumbnail is called with true, and the editor is
                                        // disposed right afterwards.
                                        editor.UpdateThumbnail(true);
                                    }
                                }

                                // 帳票テーブルを登録する。
                                using (ReportTable report = new ReportTable(oldXml, cmd))
                                {
                                    // ReportTable is built from the patched XML and the shared
                                    // command, and it inserts through that command.
                                    report.Insert(cmd);
                                }

                                // 帳票作成後トリガインターフェース
                                List<InterfaceModel> tabels = new List<InterfaceModel>();
                                // The trigger manager receives one interface entry for the new
                                // copy, built from its ID and final XML, together with this.cm.
                                tabels.Add(new InterfaceRepTable(newTopId, oldXml));
                                using (TriggerManager triggerManager = new TriggerManager(tabels, cm))
                                {
                                    // The triggers run once per copy, inside the loop, before the
                                    // next source ID is processed.
                                    triggerManager.Interface();
                                }

                                // InsertCurrent receives the shared command, the new top ID and
                                // the revision group ID. It is the last step for each copy.
                                this.InsertCurrent(cmd, newTopId, TopOrgRev);
                            }

                        }
                    }
                }

                // Commit happens once, after every ID in the list has been processed.
                tm.CommitTransaction(this.cm);

                // Returns only the last copy's ID. The IDs of earlier copies in the same call are
                // not returned.
                return newTopId;
            }
            catch (Exception e)
            {
                // The exception is logged at Debug level before the rollback.
                MvcApplication.logger.Debug(e);
                // The rollback undoes every insert and update of this call, including the copies
                // of IDs processed before the failing one.
                tm.AbortTransaction(this.cm);
                // The exception is rethrown, so the caller sees the failure after the rollback.
                throw e;
            }
        }
    }
}
