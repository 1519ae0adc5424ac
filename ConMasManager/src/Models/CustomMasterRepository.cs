/*
 * Reads and writes custom table masters, along with their label links, linked form-definition and
 * report-form rows, group role rows and download log. It also answers permission checks and purges
 * the deleted-record table. Every method gets its connection from the ConnectionManager passed to
 * the constructor, and the save and link methods wrap their statements in a TransactionManager
 * transaction that is aborted before any exception is rethrown. The list methods collect " AND
 * ..." filter fragments, run a COUNT query through a string.Format template to size a
 * PaginatedList, then rerun that template with a field list, ORDER BY and OFFSET/LIMIT.
 * GetMasterData builds one master by calling GetDefTopList or GetRepTopList for each linked form
 * row. DeleteCustomRecordDeleteSub removes old deleted-record rows in batches of 1000, one
 * transaction per batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// カスタムマスターリポジトリークラス
    /// </summary>
    [Serializable]
    public class CustomMasterRepository
    {

        #region フィールド
        /// <summary>
        /// コネクションマネージャ
        /// </summary>
        protected ConnectionManager cm;
        #endregion フィールド

        #region コンストラクタ
        /// <summary>
        /// CustomMasterRepositoryクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="cm">コネクションマネージャ</param>
        public CustomMasterRepository(ConnectionManager cm) 
        {
            // The manager is the only state the repository keeps. Every query, and every
            // transaction begun through TransactionManager, gets its connection from it.
            this.cm = cm;
        }
        #endregion コンストラクタ


        /// <summary>カスタム帳票テーブル保存処理</summary>
        /// <param name="masterId">帳票ID</param>
        public void SaveMaster(mst_custom_master master, List<Label> labels, LabelList.ReportMode mode, CustomMasterEditModel.DetailModeType detailsType, string userId, List<mst_group> groupList = null, bool isRoleNone = false)
        {
            //トランザクション開始
            var tm = new TransactionManager();
            // The transaction is begun before any statement runs. An exception from any step below
            // (the master UPDATE, the link deletes and inserts, the label rows or the version
            // update) reaches the catch, which calls AbortTransaction and then rethrows.
            tm.BeginTransaction(cm);
            try
            {
                // One command is reused for every statement in this save. Each step clears
                // Parameters before adding its own, because a value left over from the previous
                // statement would otherwise be bound to the next one.
                var cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection(); 
                // The time is captured once, so every registration and update time written in this
                // save, and the time passed to SetMasterVersion, are the same value.
                DateTime now = DateTime.Now;

                    #region カスタム帳票テーブルの更新

                    //テーブル名
                    string table = "mst_custom_table";

                    //ＳＱＬ文格納用ＳＢ
                    StringBuilder sb = new StringBuilder();

                    //UPDATE文
                    sb.Append(" UPDATE {0} SET");
                    // The UPDATE rewrites only the name, mobile-save, expiry, life time, download
                    // type and the update audit columns. master_key, master_type and the
                    // registration audit columns keep their stored values.
                    sb.Append("      master_name=:master_name");
                    sb.Append("     ,mobile_save=:mobile_save");
                    sb.Append("     ,expire=:expire");
                    sb.Append("     ,life_time=:life_time");
                    sb.Append("     ,download_type =:download_type");
                    sb.Append("     ,sys_update_term=:sys_update_term");
                    sb.Append("     ,sys_update_user=:sys_update_user");
                    sb.Append("     ,sys_update_time=:sys_update_time");
                    sb.Append(" WHERE");
                    // The row is matched only by master_id. If no row has this id, the UPDATE
                    // changes nothing and the method goes on to write link and label rows, because
                    // the count returned by ExecuteNonQuery is not checked.
                    sb.Append("     master_id=:master_id");

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_name", master.master_name));
                    cmd.Parameters.Add(DbFactory.CreateParameter("mobile_save", master.mobile_save));
                    cmd.Parameters.Add(DbFactory.CreateParameter("expire", master.expire));
                    // The manual-download flag is stored as download_type 1, and 0 otherwise.
                    // GetMasterData reads it back the same way.
                    if (master.document_manual_download)
                        cmd.Parameters.Add(DbFactory.CreateParameter("download_type", 1));
                    else
                        cmd.Parameters.Add(DbFactory.CreateParameter("download_type", 0));
                    // Converts the life time to minutes before it is bound, and GetMasterData
                    // converts it back with SetLifeTimeDay. Skipping this would store the
                    // unconverted value.
                    master.SetLifeTimeMinuite();
                    cmd.Parameters.Add(DbFactory.CreateParameter("life_time", master.life_time));

                    // Environment.MachineName is the host name of the machine running this code.
                    // It is recorded as the terminal for every row written here.
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                    // string.Format fills the single {0} slot with the table name. Any other brace
                    // added to this SQL text would be read as a format item and make Format throw.
                    cmd.CommandText = string.Format(sb.ToString(), table);

                    //ターゲットテーブルのアップデートを実行
                    cmd.ExecuteNonQuery();
                    #endregion カスタム帳票テーブルの更新

                    // ▲詳細保存の場合
                    if (mode == LabelList.ReportMode.RepMas)
                    {
                        #region Table REP_TOP
                        //テーブル名
                        string tableDetailReport = "def_report_custom_table";
                        // The two link tables are keyed by master_id. The first holds def_top_id
                        // values taken from master.DefTop and the second holds rep_top_id values
                        // taken from master.RepTop.
                        string tableReport = "rep_report_custom_table";

                        //テーブル名
                        string labelIdDetailReport = "def_top_id";
                        // These column names go into slot {1} of the shared INSERT text built
                        // below, so one template writes both link tables.
                        string labelIdReport = "rep_top_id";


                        // 1.親データを削除する。
                        sb.Clear();
                        // Linked forms are replaced, not merged. All existing rows for the table
                        // are deleted and then the current lists are reinserted.
                        sb.Append(" DELETE FROM {0} WHERE master_id = :master_id");

                        // The same DELETE text is formatted once per link table. Both deletes run
                        // before any insert, so an id that is kept on the page is reinserted once
                        // rather than added beside its old row.
                        cmd.CommandText = string.Format(sb.ToString(), tableDetailReport);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                        // This removes every definition link row for the master. If master.DefTop
                        // is empty, nothing is reinserted and the master is left with no
                        // definition links.
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = string.Format(sb.ToString(), tableReport);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                        cmd.ExecuteNonQuery();

                        // 3.リストに格納されたデータを挿入する
                        sb.Clear();
                        // The INSERT template is built once and formatted again on each loop pass
                        // with the table and the id column. The :top_id value comes from
                        // def_top_id or rep_top_id depending on which loop is running.
                        sb.Append(" INSERT INTO {0}");
                        sb.Append(" (");
                        // {1} is the id column name, so the same INSERT text serves both
                        // def_top_id and rep_top_id.
                        sb.Append("      {1}");
                        sb.Append("     ,master_id");
                        sb.Append("     ,add_rep");
                        sb.Append("     ,sys_regist_term");
                        sb.Append("     ,sys_regist_user");
                        sb.Append("     ,sys_regist_time");
                        sb.Append("     ,sys_update_term");
                        sb.Append("     ,sys_update_user");
                        sb.Append("     ,sys_update_time");
                        sb.Append(" )");
                        sb.Append(" VALUES");
                        sb.Append(" (");
                        sb.Append("      :top_id");
                        sb.Append("     ,:master_id");
                        sb.Append("     ,:add_rep");
                        sb.Append("     ,:sys_regist_term");
                        sb.Append("     ,:sys_regist_user");
                        sb.Append("     ,:sys_regist_time");
                        sb.Append("     ,:sys_update_term");
                        sb.Append("     ,:sys_update_user");
                        sb.Append("     ,:sys_update_time");
                        sb.Append(" )");

                        // In RepMas mode, master.DefTop and master.RepTop must be lists. An empty
                        // list simply adds no rows, but foreach over null throws, and that aborts
                        // the whole save.
                        foreach (var row in master.DefTop)
                        {
                            #region DetailReport
                            // CommandText is reassigned on every pass with the same arguments, so
                            // the command always holds the definition-table INSERT inside this
                            // loop.
                            cmd.CommandText = string.Format(sb.ToString(), tableDetailReport, labelIdDetailReport);

                            // The previous row's parameters are cleared before this row's set is
                            // added.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("top_id", row.def_top_id));
                            // Form-definition links have no add flag, so add_rep is always NULL
                            // for them.
                            cmd.Parameters.Add(DbFactory.CreateParameter("add_rep", DBNull.Value));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                            // Each DefTop entry becomes one row. A def_top_id listed twice is
                            // inserted twice, unless a table constraint rejects the second copy,
                            // which would abort the save.
                            cmd.ExecuteNonQuery();
                            #endregion
                        }

                        // Report-form links are written after definition links, using the same
                        // INSERT template pointed at rep_report_custom_table and rep_top_id.
                        foreach (var row in master.RepTop)
                        {
                            #region Report
                            //ターゲットテーブル名をフォーマット指定
                            cmd.CommandText = string.Format(sb.ToString(), tableReport, labelIdReport);

                            // The definition loop's parameters are cleared so this row binds only
                            // its own values.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("top_id", row.rep_top_id));
                            // AddNew is 1 only when the stored add_rep was "1"; see GetMasterData.
                            cmd.Parameters.Add(DbFactory.CreateParameter("add_rep", row.AddNew));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                            // Each RepTop entry becomes one row carrying its AddNew value in
                            // add_rep. A repeated rep_top_id behaves as it does in the definition
                            // loop.
                            cmd.ExecuteNonQuery();
                            #endregion
                        }
                        #endregion Table REP_TOP
                    }
                    #region ラベルの更新

                    //共通マスター or 請負マスターにより、切り替え
                    string tableLabel = string.Empty;
                    // Only ComMas writes the common label table. Any other mode, RepMas included,
                    // writes report_custom_table_label.
                    if (mode == LabelList.ReportMode.ComMas)
                    {
                        tableLabel = "common_custom_table_label";
                    }
                    else
                    {
                        tableLabel = "report_custom_table_label";
                    }
            
                    //ラベル削除
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE master_id = :master_id", tableLabel);
                    // Label links are replaced, not merged. Every link row for the master is
                    // removed before the checked labels are reinserted.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                    // This delete runs even when no label is checked, so saving with nothing
                    // checked clears all label links for the master.
                    cmd.ExecuteNonQuery();

                    //ラベル
                    sb.Clear();
                    // The label INSERT is formatted once before the loop, because only the
                    // parameter values change from label to label.
                    sb.Append(" INSERT INTO {0}");
                    sb.Append(" (");
                    sb.Append("      master_id");
                    sb.Append("     ,mst_label_id");
                    sb.Append("     ,sys_regist_term");
                    sb.Append("     ,sys_regist_user");
                    sb.Append("     ,sys_regist_time");
                    sb.Append("     ,sys_update_term");
                    sb.Append("     ,sys_update_user");
                    sb.Append("     ,sys_update_time");
                    sb.Append(" )");
                    sb.Append(" VALUES");
                    sb.Append(" (");
                    sb.Append("      :master_id");
                    sb.Append("     ,:mst_label_id");
                    sb.Append("     ,:sys_regist_term");
                    sb.Append("     ,:sys_regist_user");
                    sb.Append("     ,:sys_regist_time");
                    sb.Append("     ,:sys_update_term");
                    sb.Append("     ,:sys_update_user");
                    sb.Append("     ,:sys_update_time");
                    sb.Append(" )");

                    //ターゲットテーブル名をフォーマット指定
                    cmd.CommandText = string.Format(sb.ToString(), tableLabel);

                    // labels must be a list. An empty list leaves the master with no label links
                    // after the delete above.
                    foreach (var label in labels)
                    {
                        // Only checked labels are written. For example, three labels with two
                        // checked give two rows.
                        if (!label.Chk)
                            continue;

                        // The parameters are reset for each label, because the command still holds
                        // the previous label's values.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("master_id", master.master_id));
                        // Label IDs arrive as strings. A non-numeric one throws and rolls back the
                        // whole save.
                        cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", int.Parse(label.ID)));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                        //ターゲットテーブルのインサートを実行
                        cmd.ExecuteNonQuery();
                    }
                    #endregion ラベルの更新

                    //マスター基準日時の更新
                    ConMasUtility.SetMasterVersion(cmd.Connection, Environment.MachineName, userId, now);

                //トランザクションコミット
                tm.CommitTransaction(cm);
            }
            catch (Exception e)
            {
                //トランザクションアボート
                tm.AbortTransaction(cm);
                // "throw e" resets the stack trace to this line.
                throw e;
            }
        }

        /// <summary>カスタム帳票テーブル保存処理</summary>
        /// <param name="cmd">コネクションマネージャ</param>
        /// <param name="groupList">グループリスト</param>
        /// <param name="masterId">カスタム帳票ID</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="now">現在の日時</param>
        public void SaveCustomMasterRole(DbCommand cmd, List<mst_group> groupList, bool isRoleNone, int masterId, string userId, DateTime now, LabelList.ReportMode mode)
        {
            //トランザクション開始
            var tm = new TransactionManager();
            // A transaction is begun on the manager here as well, covering the role delete and
            // inserts below. Any failure aborts it before rethrowing.
            tm.BeginTransaction(cm);
            try
            {
                //ターゲットテーブル名
                string tableRole = "mst_custom_table_role";

                // The command comes from the caller, and this method sets only its text and
                // parameters, so the caller must supply a command that is already bound to a
                // connection. Deleting first makes the saved role set equal the checked groups
                // exactly.
                cmd.CommandText = string.Format("DELETE FROM {0} WHERE master_id = :master_id", tableRole);
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                cmd.ExecuteNonQuery();

                // If every group in the list is unchecked, nothing is inserted, and the table
                // likewise ends up open to all groups.
                if (groupList.Count > 0 && !isRoleNone)
                {
                    // When isRoleNone is true or groupList is empty, the method stops after the
                    // delete. No role rows remain, which the visibility checks in GetMasterList
                    // and HasCustomMasterRole read as a table open to all groups.
                    StringBuilder sb = new StringBuilder();

                    sb.Append(" INSERT INTO {0} (");
                    sb.Append("  master_id");
                    sb.Append(" ,group_id");
                    sb.Append(" ,sys_regist_term");
                    sb.Append(" ,sys_regist_user");
                    sb.Append(" ,sys_regist_time");
                    sb.Append(" ,sys_update_term");
                    sb.Append(" ,sys_update_user");
                    sb.Append(" ,sys_update_time");
                    sb.Append("  ) VALUES (");
                    sb.Append("  :master_id");
                    sb.Append(" ,:group_id");
                    sb.Append(" ,:sys_regist_term");
                    sb.Append(" ,:sys_regist_user");
                    sb.Append(" ,:sys_regist_time");
                    sb.Append(" ,:sys_update_term");
                    sb.Append(" ,:sys_update_user");
                    sb.Append(" ,:sys_update_time");
                    sb.Append(" )");

                    // The INSERT text is set once, and each group only rebinds parameters.
                    cmd.CommandText = string.Format(sb.ToString(), tableRole);

                    // Only groups with IsReferRole set are inserted. For example, four groups with
                    // two checked give two role rows.
                    foreach (var child in groupList.Where(child => child.IsReferRole))
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("group_id", child.group_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                        // One row is inserted per checked group. A group_id that appears twice in
                        // the list is inserted twice, unless a constraint rejects it.
                        cmd.ExecuteNonQuery();

                    }
                }
                //コミット
                tm.CommitTransaction(cm);
            }
            catch (Exception e)
            {
                //トランザクションアボート
                tm.AbortTransaction(cm);
                throw e;
            }
        }

        /// <summary>
        /// 帳票マスターリストを取得
        /// </summary>
        /// <returns></returns>
        public def_top GetDefTopList(int id, string locale)
        {
            // The try/catch only rethrows. Exceptions from the query or from parsing reach the
            // caller unchanged in type.
            try
            {
                //ＳＱＬ情報取得////////////////////
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    // The using block disposes only the command. The connection belongs to the
                    // manager and is not closed here.
                    cmd.Connection = cm.GetConnection();

                    //ＳＱＬＢ設定
                    StringBuilder sb = new StringBuilder();

                    //SELECT文
                    sb.Clear();
                    // Each code column is paired with a localized name from MST_COMMON, looked up
                    // by COM_KEY and the requested locale. The joins are LEFT JOINs, so a code
                    // with no entry still returns the form row, with a null name.
                    sb.Append(" SELECT");
                    sb.Append("  t1.DEF_TOP_ID");
                    sb.Append(" ,t1.DEF_TOP_ORG");
                    sb.Append(" ,t1.REV_NO");
                    // A null name is shown as "..".
                    sb.Append(" ,COALESCE(t1.DEF_TOP_NAME, '..') AS DEF_TOP_NAME");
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
                    sb.Append(" ,t1.SYS_REGIST_USER");
                    sb.Append(" ,t1.SYS_REGIST_TIME");
                    sb.Append(" ,t1.SYS_UPDATE_TERM");
                    sb.Append(" ,t1.SYS_UPDATE_USER");
                    sb.Append(" ,t1.SYS_UPDATE_TIME");
                    sb.Append(" ,t2.com_name as PUBLIC_STATUS_NAME");
                    sb.Append(" ,t6.com_name as REPORT_TYPE_NAME");
                    sb.Append(" ,t7.com_name as AUTO_GEN_NAME");
                    sb.Append(" ,t8.com_name as AUTO_SELECT_GEN_NAME");
                    sb.Append(" ,t9.com_name as MOBILE_SAVE_NAME");
                    sb.Append(" ,t10.com_name as REMARKS_EDIT_NAME");
                    sb.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                    sb.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");
                    // A null mobile_report_save is treated as 1 both in the value and in its name
                    // lookup.
                    sb.Append(" ,COALESCE(t1.MOBILE_REPORT_SAVE, 1) AS MOBILE_REPORT_SAVE");
                    sb.Append(" ,t20.com_name as MOBILE_REPORT_SAVE_NAME");
                    sb.Append(" From");
                    sb.Append("  DEF_TOP t1 Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'PUBLIC_STATUS' AND COM_LOCALE = :locale) t2");
                    // to_char with 'fm9' formats the code as a single digit with no padding so it
                    // matches the text com_value. A code of 10 or more would not format as a
                    // single digit and would find no name.
                    sb.Append("             On to_char(t1.public_status, 'fm9') = t2.com_value");
                    // Report type, auto-generation, auto-select, mobile-save and remarks-edit
                    // names follow the same key-and-locale lookup as the public status.
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'REPORT_TYPE' AND COM_LOCALE = :locale) t6");
                    sb.Append("             On to_char(t1.report_type, 'fm9') = t6.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'AUTO_GEN' AND COM_LOCALE = :locale) t7");
                    sb.Append("             On to_char(t1.auto_gen, 'fm9') = t7.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'AUTO_SELECT_GEN' AND COM_LOCALE = :locale) t8");
                    sb.Append("             On to_char(t1.auto_select_gen, 'fm9') = t8.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'MOBILE_SAVE' AND COM_LOCALE = :locale) t9");
                    sb.Append("             On to_char(t1.mobile_save, 'fm9') = t9.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'REMARKS_EDIT' AND COM_LOCALE = :locale) t10");
                    sb.Append("             On to_char(t1.remarks_edit, 'fm9') = t10.com_value");
                    // The mobile-report-save name is looked up under the MOBILE_SAVE key, so it
                    // uses the same wording as mobile save.
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'MOBILE_SAVE' AND COM_LOCALE = :locale) t20");
                    sb.Append("             On to_char(COALESCE(t1.mobile_report_save, 1), 'fm9') = t20.com_value");
                    // Registering and updating user names come from mst_user. If a user is
                    // missing, the name column is null and is read as an empty string.
                    sb.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                    sb.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");
                    // At most one form is expected. If no row matches, the loop below never runs,
                    // and a new, unfilled def_top is returned rather than null.
                    sb.Append(" WHERE t1.DEF_TOP_ID = :id");

                    //Where句設定
                    cmd.CommandText = sb.ToString();

                    //パラメータクリア
                    cmd.Parameters.Clear();

                    //パラメータ設定
                    cmd.Parameters.Add(DbFactory.CreateParameter("locale", locale));
                    // One locale parameter fills every :locale placeholder in the seven lookup
                    // joins.
                    cmd.Parameters.Add(DbFactory.CreateParameter("id", id));

                    //返却値
                    def_top dr = new def_top();
                    //SQL実行////////////////////
                    using (DataTable ds = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        //リストに格納
                        foreach (DataRow row in ds.Rows)
                        {
                            // Numeric columns are parsed from their text form. A NULL becomes an
                            // empty string and int.Parse throws FormatException, so each of these
                            // columns must be non-null.
                            dr.def_top_id = int.Parse(row["DEF_TOP_ID"].ToString());
                            dr.def_top_org = int.Parse(row["DEF_TOP_ORG"].ToString());
                            dr.rev_no = int.Parse(row["REV_NO"].ToString());
                            // The name is never empty here, because the SELECT replaces NULL with
                            // "..".
                            dr.def_top_name = row["DEF_TOP_NAME"].ToString();
                            dr.report_type = int.Parse(row["REPORT_TYPE"].ToString());
                            dr.def_sheet_count = int.Parse(row["DEF_SHEET_COUNT"].ToString());
                            dr.auto_gen = int.Parse(row["AUTO_GEN"].ToString());
                            dr.public_status = int.Parse(row["PUBLIC_STATUS"].ToString());
                            dr.auto_select_gen = int.Parse(row["AUTO_SELECT_GEN"].ToString());
                            dr.mobile_save = int.Parse(row["MOBILE_SAVE"].ToString());
                            dr.remarks_edit = int.Parse(row["REMARKS_EDIT"].ToString());
                            // Remark names and remark values may be NULL. DBNull.ToString gives an
                            // empty string, so they come back as "" rather than null.
                            dr.top_remarks_name1 = row["TOP_REMARKS_NAME1"].ToString();
                            dr.top_remarks_name2 = row["TOP_REMARKS_NAME2"].ToString();
                            dr.top_remarks_name3 = row["TOP_REMARKS_NAME3"].ToString();
                            dr.top_remarks_name4 = row["TOP_REMARKS_NAME4"].ToString();
                            dr.top_remarks_name5 = row["TOP_REMARKS_NAME5"].ToString();
                            dr.top_remarks_name6 = row["TOP_REMARKS_NAME6"].ToString();
                            dr.top_remarks_name7 = row["TOP_REMARKS_NAME7"].ToString();
                            dr.top_remarks_name8 = row["TOP_REMARKS_NAME8"].ToString();
                            dr.top_remarks_name9 = row["TOP_REMARKS_NAME9"].ToString();
                            dr.top_remarks_name10 = row["TOP_REMARKS_NAME10"].ToString();
                            dr.top_remarks1 = row["TOP_REMARKS1"].ToString();
                            dr.top_remarks2 = row["TOP_REMARKS2"].ToString();
                            dr.top_remarks3 = row["TOP_REMARKS3"].ToString();
                            dr.top_remarks4 = row["TOP_REMARKS4"].ToString();
                            dr.top_remarks5 = row["TOP_REMARKS5"].ToString();
                            dr.top_remarks6 = row["TOP_REMARKS6"].ToString();
                            dr.top_remarks7 = row["TOP_REMARKS7"].ToString();
                            dr.top_remarks8 = row["TOP_REMARKS8"].ToString();
                            dr.top_remarks9 = row["TOP_REMARKS9"].ToString();
                            dr.top_remarks10 = row["TOP_REMARKS10"].ToString();
                            dr.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                            dr.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                            // DateTime.Parse runs on the value's string form, so it depends on the
                            // current culture's date format.
                            dr.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                            dr.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                            dr.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                            dr.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                            // These name columns are empty when no MST_COMMON entry matched the
                            // code and locale.
                            dr.report_type_name = row["REPORT_TYPE_NAME"].ToString();
                            dr.auto_gen_name = row["AUTO_GEN_NAME"].ToString();
                            dr.public_status_name = row["PUBLIC_STATUS_NAME"].ToString();
                            dr.auto_select_gen_name = row["AUTO_SELECT_GEN_NAME"].ToString();
                            // The mobile-save name comes from resources, not from the
                            // MOBILE_SAVE_NAME column. Any value other than 0 reads as "yes".
                            dr.mobile_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES;
                            if (dr.mobile_save == 0) dr.mobile_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO;
                            dr.remarks_edit_name = row["REMARKS_EDIT_NAME"].ToString();
                            dr.sys_regist_user_name = row["SYS_REGIST_USER_NAME"].ToString();
                            dr.sys_update_user_name = row["SYS_UPDATE_USER_NAME"].ToString();

                            // COALESCE in the SELECT turns NULL into 1, so this parse does not see
                            // an empty value. Only 0 maps to the "no" resource text.
                            dr.mobile_report_save = int.Parse(row["MOBILE_REPORT_SAVE"].ToString());
                            dr.mobile_report_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES;
                            if (dr.mobile_report_save == 0) dr.mobile_report_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO;
                        }

                    }
                    // With several matching rows, each row overwrites the same object, so the last
                    // row read is the one returned.
                    return dr;
                }
            }
            catch (Exception e)
            {
                // The exception is rethrown to the caller. Nothing is rolled back, because this
                // method only reads.
                throw e;
            }
        }

        /// <summary>
        /// Same as GetDefTopList for a report form. Its public status names use the
        /// PUBLIC_STATUS_REPORT key.
        /// </summary>
        public rep_top GetRepTopList(int id, string locale)
        {
            try
            {
                //ＳＱＬ情報取得////////////////////
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    // The command is disposed by the using block, and the connection stays with
                    // the manager.
                    cmd.Connection = cm.GetConnection();

                    //ＳＱＬＢ設定
                    StringBuilder sb = new StringBuilder();

                    //SELECT文
                    sb.Clear();
                    sb.Append(" SELECT");
                    sb.Append("  t1.REP_TOP_ID");
                    sb.Append(" ,t1.REP_TOP_ORG");
                    sb.Append(" ,t1.REV_NO");
                    // As with definitions, a null form name comes back as "..".
                    sb.Append(" ,COALESCE(t1.REP_TOP_NAME, '..') AS REP_TOP_NAME");
                    sb.Append(" ,t1.REPORT_TYPE");
                    sb.Append(" ,t1.REP_SHEET_COUNT");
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
                    sb.Append(" ,t1.SYS_REGIST_USER");
                    sb.Append(" ,t1.SYS_REGIST_TIME");
                    sb.Append(" ,t1.SYS_UPDATE_TERM");
                    sb.Append(" ,t1.SYS_UPDATE_USER");
                    sb.Append(" ,t1.SYS_UPDATE_TIME");
                    sb.Append(" ,t2.com_name as PUBLIC_STATUS_NAME");
                    sb.Append(" ,t6.com_name as REPORT_TYPE_NAME");
                    sb.Append(" ,t7.com_name as AUTO_GEN_NAME");
                    sb.Append(" ,t8.com_name as AUTO_SELECT_GEN_NAME");
                    sb.Append(" ,t9.com_name as MOBILE_SAVE_NAME");
                    sb.Append(" ,t10.com_name as REMARKS_EDIT_NAME");
                    sb.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                    sb.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");
                    sb.Append(" ,COALESCE(t1.MOBILE_REPORT_SAVE, 1) AS MOBILE_REPORT_SAVE");
                    sb.Append(" ,t20.com_name as MOBILE_REPORT_SAVE_NAME");
                    sb.Append(" From");
                    // Only the public status name lookup differs from GetDefTopList. It uses the
                    // PUBLIC_STATUS_REPORT key, while the other code lookups use the same keys.
                    sb.Append("  REP_TOP t1 Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'PUBLIC_STATUS_REPORT' AND COM_LOCALE = :locale) t2");
                    sb.Append("             On to_char(t1.public_status, 'fm9') = t2.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'REPORT_TYPE' AND COM_LOCALE = :locale) t6");
                    sb.Append("             On to_char(t1.report_type, 'fm9') = t6.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'AUTO_GEN' AND COM_LOCALE = :locale) t7");
                    sb.Append("             On to_char(t1.auto_gen, 'fm9') = t7.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'AUTO_SELECT_GEN' AND COM_LOCALE = :locale) t8");
                    sb.Append("             On to_char(t1.auto_select_gen, 'fm9') = t8.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'MOBILE_SAVE' AND COM_LOCALE = :locale) t9");
                    sb.Append("             On to_char(t1.mobile_save, 'fm9') = t9.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'REMARKS_EDIT' AND COM_LOCALE = :locale) t10");
                    sb.Append("             On to_char(t1.remarks_edit, 'fm9') = t10.com_value");
                    sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'MOBILE_SAVE' AND COM_LOCALE = :locale) t20");
                    sb.Append("             On to_char(COALESCE(t1.mobile_report_save, 1), 'fm9') = t20.com_value");
                    sb.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                    sb.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");
                    sb.Append(" WHERE t1.REP_TOP_ID = :id");

                    //Where句設定
                    cmd.CommandText = sb.ToString();

                    //パラメータクリア
                    cmd.Parameters.Clear();

                    //パラメータ設定
                    cmd.Parameters.Add(DbFactory.CreateParameter("locale", locale));
                    // The single :locale parameter serves every lookup join, and :id selects the
                    // report form.
                    cmd.Parameters.Add(DbFactory.CreateParameter("id", id));

                    //返却値
                    rep_top dr = new rep_top();
                    //SQL実行////////////////////
                    using (DataTable ds = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        //リストに格納
                        foreach (DataRow row in ds.Rows)
                        {
                            // Each numeric column must be non-null, or int.Parse throws on the
                            // empty string produced by DBNull.
                            dr.rep_top_id = int.Parse(row["REP_TOP_ID"].ToString());
                            dr.rep_top_org = int.Parse(row["REP_TOP_ORG"].ToString());
                            dr.rev_no = int.Parse(row["REV_NO"].ToString());
                            dr.rep_top_name = row["REP_TOP_NAME"].ToString();
                            dr.report_type = int.Parse(row["REPORT_TYPE"].ToString());
                            dr.rep_sheet_count = int.Parse(row["REP_SHEET_COUNT"].ToString());
                            dr.auto_gen = int.Parse(row["AUTO_GEN"].ToString());
                            dr.public_status = int.Parse(row["PUBLIC_STATUS"].ToString());
                            dr.auto_select_gen = int.Parse(row["AUTO_SELECT_GEN"].ToString());
                            dr.mobile_save = int.Parse(row["MOBILE_SAVE"].ToString());
                            dr.remarks_edit = int.Parse(row["REMARKS_EDIT"].ToString());
                            dr.top_remarks_name1 = row["TOP_REMARKS_NAME1"].ToString();
                            dr.top_remarks_name2 = row["TOP_REMARKS_NAME2"].ToString();
                            dr.top_remarks_name3 = row["TOP_REMARKS_NAME3"].ToString();
                            dr.top_remarks_name4 = row["TOP_REMARKS_NAME4"].ToString();
                            dr.top_remarks_name5 = row["TOP_REMARKS_NAME5"].ToString();
                            dr.top_remarks_name6 = row["TOP_REMARKS_NAME6"].ToString();
                            dr.top_remarks_name7 = row["TOP_REMARKS_NAME7"].ToString();
                            dr.top_remarks_name8 = row["TOP_REMARKS_NAME8"].ToString();
                            dr.top_remarks_name9 = row["TOP_REMARKS_NAME9"].ToString();
                            dr.top_remarks_name10 = row["TOP_REMARKS_NAME10"].ToString();
                            dr.top_remarks1 = row["TOP_REMARKS1"].ToString();
                            dr.top_remarks2 = row["TOP_REMARKS2"].ToString();
                            dr.top_remarks3 = row["TOP_REMARKS3"].ToString();
                            dr.top_remarks4 = row["TOP_REMARKS4"].ToString();
                            dr.top_remarks5 = row["TOP_REMARKS5"].ToString();
                            dr.top_remarks6 = row["TOP_REMARKS6"].ToString();
                            dr.top_remarks7 = row["TOP_REMARKS7"].ToString();
                            dr.top_remarks8 = row["TOP_REMARKS8"].ToString();
                            dr.top_remarks9 = row["TOP_REMARKS9"].ToString();
                            dr.top_remarks10 = row["TOP_REMARKS10"].ToString();
                            dr.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                            dr.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                            dr.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                            dr.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                            dr.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                            dr.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                            dr.report_type_name = row["REPORT_TYPE_NAME"].ToString();
                            dr.auto_gen_name = row["AUTO_GEN_NAME"].ToString();
                            dr.public_status_name = row["PUBLIC_STATUS_NAME"].ToString();
                            dr.auto_select_gen_name = row["AUTO_SELECT_GEN_NAME"].ToString();
                            dr.mobile_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES;
                            if (dr.mobile_save == 0) dr.mobile_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO;
                            dr.remarks_edit_name = row["REMARKS_EDIT_NAME"].ToString();
                            dr.sys_regist_user_name = row["SYS_REGIST_USER_NAME"].ToString();
                            dr.sys_update_user_name = row["SYS_UPDATE_USER_NAME"].ToString();
                            // The COALESCE in the SELECT makes this column 1 when it is stored as
                            // NULL, so only a stored 0 yields the "no" text.
                            dr.mobile_report_save = int.Parse(row["MOBILE_REPORT_SAVE"].ToString());
                            dr.mobile_report_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES;
                            if (dr.mobile_report_save == 0) dr.mobile_report_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO;
                        }

                    }
                    // A new, unfilled rep_top is returned when no row matches the id.
                    return dr;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// カスタム帳票マスター一覧情報を取得する
        /// </summary>
        /// <param name="searchString">検索文字列</param>
        /// <returns></returns>
        public List<Label> GetLabelLevel(string searchString, LabelList.ReportMode mode)
        {
            // The try/catch only rethrows.
            try
            {
                //共通マスター or 請負マスターにより、切り替え
                LabelList list = new LabelList(cm);
                // The empty list is replaced at once by the result of GetLabelList.
                List<Label> labels = new List<Label>();

                // mode is passed through, so labels are listed for common or report mode in
                // hierarchy form.
                labels = list.GetLabelList(mode, LabelList.LabelMode.Hierarchy, string.Empty, searchString,false);

                // The list is returned exactly as LabelList built it. The empty third argument
                // applies no master filter, and the last argument is false.
                return labels;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>カスタム帳票詳細情報を取得する（ナビゲーション）</summary>
        /// <param name="searchString">検索文字列</param>
        /// <returns></returns>
        public List<Label> GetLabelNavi(string searchString, LabelList.ReportMode mode)
        {
            //共通マスター
            LabelList list = new LabelList(cm);
            // Always lists common-mode labels. The mode argument is ignored.
            return list.GetLabelList(LabelList.ReportMode.ComMas, LabelList.LabelMode.Navigation, string.Empty, searchString, false);
          
        }

        /// <summary>カスタム帳票、カスタム帳票明細取得処理</summary>
        /// <param name="id">カスタム帳票ID</param>
        /// <returns>カスタム帳票ビューモデル</returns>
        public mst_custom_master GetMasterData(int masterId, string locale, string searchRecordKey = "", string searchRecordValue = "", string userId = "", bool isExactMatchSearch = false)
        {
            // The business object is given this repository's manager, so its queries use the same
            // connection source.
            CustomMasterBiz biz = new CustomMasterBiz();
            biz.ConnectionManager = cm;

            //共通
            mst_custom_master master = new mst_custom_master();
            using (var cmd = DbFactory.CreateCommand())
            {
                //Where句
                string sqlWhere = " AND mst.master_id = :master_id";

                // Only master_id is bound here. The three table readers below use this command and
                // the " AND mst.master_id = :master_id" fragment.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));

                // All three readers share one command and the master_id parameter set above, so
                // the filter must stay the same for each.
                using (var dt = biz.GetMasterDataTable(cmd, sqlWhere))
                using (var repDt = biz.GetRepCustomMasterDt(cmd, sqlWhere))
                using (var defDt = biz.GetDefCustomMasterDt(cmd, sqlWhere))
                {

                    // When no master row exists, the new mst_custom_master is returned as
                    // constructed. DefTop, RepTop, record count and XML are not filled in.
                    if (dt.Rows.Count > 0)
                    {
                        // The master row's numeric columns are parsed from text, so master_id,
                        // mobile_save and download_type must be non-null here.
                        master.master_id = int.Parse(dt.Rows[0]["master_id"].ToString());
                        master.master_name = dt.Rows[0]["master_name"].ToString();
                        master.master_key = dt.Rows[0]["master_key"].ToString();
                        master.master_type = dt.Rows[0]["master_type"].ToString();
                        master.mobile_save = int.Parse(dt.Rows[0]["mobile_save"].ToString());
                        master.mobile_save_name = master.mobile_save == 0 ? Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO : Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES;
                        // Any download_type other than 1 leaves document_manual_download at its
                        // default, matching the 1-or-0 value SaveMaster writes.
                        master.download_type = int.Parse(dt.Rows[0]["download_type"].ToString());
                        if (master.download_type == 1)
                            master.document_manual_download = true;

                        // life_time and expire may be NULL. They are set only when present, and
                        // life_time is then converted back to days.
                        if (!string.IsNullOrEmpty(dt.Rows[0]["life_time"].ToString()))
                            master.life_time = int.Parse(dt.Rows[0]["life_time"].ToString());
                        // SetLifeTimeDay runs whether or not life_time was read from the row, so
                        // it also converts whatever value the new model holds by default.
                        master.SetLifeTimeDay();

                        // expire is set only when the column has text. Otherwise the model keeps
                        // its default.
                        if (!string.IsNullOrEmpty(dt.Rows[0]["expire"].ToString()))
                            master.expire = DateTime.Parse(dt.Rows[0]["expire"].ToString());
                        // The update time is parsed with the current culture, in the same way as
                        // the other dates in this class.
                        if (!string.IsNullOrEmpty(dt.Rows[0]["sys_update_time"].ToString())) master.sys_update_time = DateTime.Parse(dt.Rows[0]["sys_update_time"].ToString());

                        //▼詳細対応による追加
                        //詳細帳票取得
                        master.DefTop = new List<def_top>();
                        // Each linked definition costs a separate GetDefTopList query. For
                        // example, five links mean five extra round trips.
                        foreach (DataRow row in defDt.Rows)
                        {
                            def_top top = GetDefTopList(int.Parse(row["def_top_id"].ToString()), locale);
                            if (top != null) 
                                master.DefTop.Add(top);
                        }

                        //請負帳票取得
                        //帳票データ取得
                        master.RepTop = new List<rep_top>();
                        // Each report link is loaded through GetRepTopList in the same way, and
                        // the link row's add_rep flag is copied onto the loaded form.
                        foreach (DataRow row in repDt.Rows)
                        {
                            rep_top top = GetRepTopList(int.Parse(row["rep_top_id"].ToString()), locale);
                            // top is dereferenced before the null check below, so that check does
                            // not protect this line.
                            if (row["add_rep"].ToString() == "1")
                                top.AddNew = 1;
                            if (top != null)
                                master.RepTop.Add(top);
                        }

                        //レコード数取得
                        master.RecordCount = biz.GetRecordCount(cmd, master.master_id);

                        // One parameter object drives both the master XML and the record XML calls
                        // below, so both see the same filters, limit and user.
                        CustomUserMasterParameter param = new CustomUserMasterParameter();
                        param.MasterId = master.master_id;
                        param.IsColumn = true;
                        param.IgnoreExpire = true;          //期限切れを無視する
                        // Only the top 10 records are loaded, and expiry is ignored so that
                        // expired tables still show data.
                        param.Max = 10;                     //トップ
                        param.WithImage = true;
                        param.MasterType = CustomMasterBiz.CustomMasterType.CustomTable;
                        // Search filters are added only when at least one of the key or value is
                        // non-empty. Otherwise FieldSearchDic is left unset.
                        if (!string.IsNullOrEmpty(searchRecordKey) || !string.IsNullOrEmpty(searchRecordValue))
                        {
                            param.FieldSearchDic = new Dictionary<int, string>();
                            // Field number -1 searches the record key and 0 searches the record
                            // value. The two may be used together.
                            if (!string.IsNullOrEmpty(searchRecordKey)) param.FieldSearchDic.Add(-1, searchRecordKey); //キー検索の場合は FieldNo を -1 で指定する
                            if (!string.IsNullOrEmpty(searchRecordValue)) param.FieldSearchDic.Add(0, searchRecordValue); //値検索の場合は FieldNo を 0 で指定する
                        }
                        // The user id and the exact-match flag are passed through unchanged to
                        // both XML queries.
                        param.UserId = userId;
                        param.IsExactMatchSearch = isExactMatchSearch;

                        // 必要な項目のみ取得する
                        master.XMaster = new XElementEx(biz.GetCumstomMasterListMain(param));

                        // 必要な項目のみ取得する
                        master.XRecord = new XElementEx(biz.GetCumstomMasterRecordMain(param, true));
                    }
                }
            }
            // The filled master is returned. If no master row was found, it is the default object
            // created at the top.
            return master;
        }

        /// <summary>
        /// Pages the download log with optional filters. With no sort given, it defaults to log_id
        /// DESC, newest first.
        /// </summary>
        public PaginatedList<log_master> GetLogMaster(log_master_where whereInfo, string userId, string locale)
        {
            // The try/catch only rethrows. Parsing and query errors reach the caller unchanged.
            try
            {
                //ＳＱＬ情報取得////////////////////
                DbCommand command = DbFactory.CreateCommand();
                // This command is not wrapped in using, and it uses the manager's connection for
                // both the count query and the page query.
                command.Connection = cm.GetConnection();

                //ターゲットテーブル名
                string targetLogMaster = "log_custom_table_download log";

                //ＳＱＬ文格納用ＳＢ
                StringBuilder sb = new StringBuilder();

                //パラメータクリア
                command.Parameters.Clear();

                //カスタム帳票ID
                if (whereInfo.master_id > 0)
                {
                    // A master_id of 0 or below means no master filter.
                    sb.Append(" AND log.master_id = :master_id");
                    command.Parameters.Add(DbFactory.CreateParameter("master_id", whereInfo.master_id));
                }

                //ログ日付
                if (whereInfo.log_dateFrom != null)
                {
                    // Both date bounds are inclusive, and each is added only when it is set.
                    sb.Append(" AND log.log_date >= :logDateFrom");
                    command.Parameters.Add(DbFactory.CreateParameter("logDateFrom", whereInfo.log_dateFrom));
                }

                if (whereInfo.log_dateTo != null)
                {
                    // With only log_dateTo set, every log on or before that value matches.
                    sb.Append(" AND log.log_date <= :logDateTo");
                    command.Parameters.Add(DbFactory.CreateParameter("logDateTo", whereInfo.log_dateTo));
                }

                //ユーザID
                if (!string.IsNullOrEmpty(whereInfo.log_user))
                {
                    // The user and terminal ids must match exactly, unlike the name filters, which
                    // match any part.
                    sb.Append(" AND log.log_user = :log_user");
                    command.Parameters.Add(DbFactory.CreateParameter("log_user", whereInfo.log_user));
                }

                //ユーザ名(部分一致)
                if (!string.IsNullOrEmpty(whereInfo.log_user_name))
                {
                    sb.Append(" AND log.log_user_name LIKE :log_user_name");
                    // User and terminal names match any part of the text. The input is not
                    // escaped, so any % or _ in it also acts as a LIKE wildcard.
                    command.Parameters.Add(DbFactory.CreateParameter("log_user_name", "%" + whereInfo.log_user_name + "%"));
                }

                //端末ID
                if (!string.IsNullOrEmpty(whereInfo.log_term))
                {
                    // The terminal id is compared for equality.
                    sb.Append(" AND log.log_term = :log_term");
                    command.Parameters.Add(DbFactory.CreateParameter("log_term", whereInfo.log_term));
                }

                //端末名(部分一致)
                if (!string.IsNullOrEmpty(whereInfo.log_term_name))
                {
                    sb.Append(" AND log.log_term_name LIKE :log_term_name");
                    command.Parameters.Add(DbFactory.CreateParameter("log_term_name", "%" + whereInfo.log_term_name + "%"));
                }

                //GPS位置情報 高度
                if (!string.IsNullOrEmpty(whereInfo.log_gps_alt))
                {
                    // This condition uses the column without the "log." alias, unlike the others.
                    // It works only because there is a single table.
                    sb.Append(" AND log_gps_alt = :log_gps_alt");
                    command.Parameters.Add(DbFactory.CreateParameter("log_gps_alt", whereInfo.log_gps_alt));
                }

                //GPS位置情報 緯度
                if (!string.IsNullOrEmpty(whereInfo.log_gps_lat))
                {
                    // GPS latitude and longitude are compared as exact values, so a coordinate
                    // written differently does not match.
                    sb.Append(" AND log.log_gps_lat = :log_gps_lat");
                    command.Parameters.Add(DbFactory.CreateParameter("log_gps_lat", whereInfo.log_gps_lat));
                }

                //GPS位置情報 経度
                if (!string.IsNullOrEmpty(whereInfo.log_gps_lon))
                {
                    sb.Append(" AND log.log_gps_lon = :log_gps_lon");
                    command.Parameters.Add(DbFactory.CreateParameter("log_gps_lon", whereInfo.log_gps_lon));
                }


                //ソート
                if (string.IsNullOrEmpty(whereInfo.SortColumn))
                    whereInfo.SortColumn = "log_id";
                // The defaults are written back into whereInfo, so after the call the caller's
                // model shows the sort that was used.
                if (string.IsNullOrEmpty(whereInfo.SortDirection))
                    whereInfo.SortDirection = "DESC";


                //ＳＱＬ文
                StringBuilder sbSql = new StringBuilder();

                //Order by
                string columnName = BuildSortTerm(whereInfo.SortColumn, whereInfo.SortDirection);
                // BuildSortTerm throws ArgumentException on an unaccepted column or direction
                // before any query runs. The catch below rethrows it.
                string orderBy = "ORDER BY " + columnName;


                // Slot {0} receives the table name together with its alias "log", which the filter
                // and field fragments rely on.
                sbSql = new StringBuilder();
                //基本SQL作成
                sbSql.Append(" SELECT");
                sbSql.Append("  {1}");
                sbSql.Append(" FROM");
                sbSql.Append("  {0}");
                sbSql.Append(" WHERE");
                // "1=1" lets every collected filter begin with " AND", and it also holds when no
                // filter was added.
                sbSql.Append("       1=1");
                // Slot {2} holds the collected filters, {3} the ORDER BY, and {4} the paging
                // clause. The count query leaves the last two empty so it counts every matching
                // row.
                sbSql.Append("   {2}");
                sbSql.Append("   {3}");
                sbSql.Append("   {4}");

                int recordCount = 0;
                // The count query fills {1} with COUNT(1), keeps the filters, and leaves ORDER BY
                // and paging empty.
                command.CommandText = string.Format(sbSql.ToString(),
                                                    targetLogMaster,
                                                    " COUNT(1) AS REC_CNT",
                                                    sb.ToString(), string.Empty, string.Empty);

                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // COUNT always returns one row, so Rows[0][0] is the total number of matches.
                    recordCount = int.Parse(dt.Rows[0][0].ToString());
                }


                //ページング処理用にPaginatedListをnewする
                PaginatedList<log_master> page = new PaginatedList<log_master>(recordCount, whereInfo.PageIndex, whereInfo.PageSize);

                // The page query's field list qualifies every column with the log alias.
                StringBuilder sbField = new StringBuilder();
                sbField.Clear();
                sbField.Append("   log.log_id");
                sbField.Append("  ,log.master_id");
                sbField.Append("  ,log.master_key");
                sbField.Append("  ,log.master_name");
                sbField.Append("  ,log.log_date");
                sbField.Append("  ,log.log_user");
                sbField.Append("  ,log.log_user_name");
                sbField.Append("  ,log.log_term");
                sbField.Append("  ,log.log_term_name");
                sbField.Append("  ,log.log_gps_lat");
                sbField.Append("  ,log.log_gps_lon");
                sbField.Append("  ,log.log_gps_alt");
                sbField.Append("  ,log.sys_regist_term");
                sbField.Append("  ,log.sys_regist_user");
                sbField.Append("  ,log.sys_regist_time");
                sbField.Append("  ,log.sys_update_term");
                sbField.Append("  ,log.sys_update_user");
                sbField.Append("  ,log.sys_update_time");

                // The page query reuses the template and the filter parameters already on the
                // command, adding ORDER BY and the OFFSET/limit taken from the PaginatedList.
                command.CommandText = string.Format(sbSql.ToString(),
                                                    targetLogMaster,
                                                    sbField.ToString(),
                                                    sb.ToString(), 
                                                    orderBy,
                                                    " OFFSET " + page.FromIndex.ToString() + " limit " + page.ToIndex.ToString());


                //返却値
                List<log_master> logMasterList = new List<log_master>();
                // Only the current page's rows are read into log_master objects.
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    //リストに格納
                    foreach (DataRow row in dt.Rows)
                    {
                        log_master logMaster = new log_master();
                        // LogKbn is not a column. It is copied from the filter onto every row.
                        logMaster.LogKbn = whereInfo.LogKbn;
                        // log_id and master_id must be non-null, because int.Parse throws on the
                        // empty string produced by DBNull.
                        logMaster.log_id = int.Parse(row["log_id"].ToString());
                        logMaster.master_id = int.Parse(row["master_id"].ToString());
                        logMaster.master_key = row["master_key"].ToString();
                        logMaster.master_name = row["master_name"].ToString();
                        // log_date may be NULL and stays null, while the audit times below are
                        // parsed and must be present.
                        logMaster.log_date = row["log_date"] != DBNull.Value ? (DateTime?)row["log_date"] : null;
                        logMaster.log_user = row["log_user"].ToString();
                        logMaster.log_user_name = row["log_user_name"].ToString();
                        logMaster.log_term = row["log_term"].ToString();
                        logMaster.log_term_name = row["log_term_name"].ToString();
                        logMaster.log_gps_lat = row["log_gps_lat"].ToString();
                        logMaster.log_gps_lon = row["log_gps_lon"].ToString();
                        logMaster.log_gps_alt = row["log_gps_alt"].ToString();
                        logMaster.sys_regist_term = row["sys_regist_term"].ToString();
                        logMaster.sys_regist_user = row["sys_regist_user"].ToString();
                        // The registration and update times are parsed from their string form
                        // under the current culture.
                        logMaster.sys_regist_time = DateTime.Parse(row["sys_regist_time"].ToString());
                        logMaster.sys_update_term = row["sys_update_term"].ToString();
                        logMaster.sys_update_user = row["sys_update_user"].ToString();
                        logMaster.sys_update_time = DateTime.Parse(row["sys_update_time"].ToString());
                        logMasterList.Add(logMaster);
                    }

                }

                //ページングに使うエンティティをセットする
                page.SetDataSource(logMasterList.AsQueryable<log_master>());

                // The page holds the total count from the first query and only the current page's
                // rows.
                return page;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #region コミットモード

        #region ラベル紐付け
        /// <summary>ラベルひも付け処理 カスタム</summary>
        /// <param name="defTopIds">マスターID</param>
        /// <param name="labels">ラベルID</param>
        /// <param name="status">追加 or 削除</param>
        /// <returns></returns>
        public void LinkLabel(List<string> defTopIds, List<string> labels, string status, LabelList.ReportMode mode, string userId)
        {
            //トランザクション開始
            var tm = new TransactionManager();
            // Additions and deletions across all master and label pairs, plus the version update,
            // run inside this one transaction.
            tm.BeginTransaction(cm);
            try
            {
                // One command is reused for every check, insert and delete below.
                var cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection(); 
                // The same timestamp goes to every inserted row and to SetMasterVersion.
                DateTime now = DateTime.Now;

                //共通マスター or 請負マスターにより、切り替え
                string table = string.Empty;
                // ComMas selects the common label link table. Any other mode uses the report
                // table.
                if (mode == LabelList.ReportMode.ComMas)
                {
                    table = "common_custom_table_label";
                }
                else
                {
                    table = "report_custom_table_label";
                }
                // Only "add" and "delete" change link rows. Any other status skips both branches
                // but still updates the master version and commits.
                if (status == "add")
                {
                    //SELECT文作成
                    string selectSql = "SELECT 'X' FROM  {0} WHERE master_id   = :master_id  AND  MST_LABEL_ID = :label_id";

                    // The existence check and the insert use different parameter sets, so the
                    // command's parameters are rebuilt before the insert runs.
                    string insertSql = @"INSERT INTO {0}(
                                      master_id
                                     ,MST_LABEL_ID
                                     ,SYS_REGIST_TERM
                                     ,SYS_REGIST_USER
                                     ,SYS_REGIST_TIME
                                     ,SYS_UPDATE_TERM
                                     ,SYS_UPDATE_USER
                                     ,SYS_UPDATE_TIME) 
                              VALUES (
                                      :master_id
                                     ,:label_id
                                     ,:SYS_REGIST_TERM
                                     ,:SYS_REGIST_USER
                                     ,:SYS_REGIST_TIME
                                     ,:SYS_UPDATE_TERM
                                     ,:SYS_UPDATE_USER
                                     ,:SYS_UPDATE_TIME)";

                    // Every master is paired with every label. For example, two masters and three
                    // labels give six existence checks and up to six inserts.
                    foreach (var defTopId in defTopIds)
                    {
                        foreach (var label in labels)
                        {
                            cmd.Parameters.Clear();
                                // defTopIds holds master ids despite its name. int.Parse throws on
                                // non-numeric input, and that rolls back the whole batch.
                                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", int.Parse(defTopId)));
                                // The label is bound as the string it arrives as, while the master
                                // id is parsed to an integer.
                                cmd.Parameters.Add(DbFactory.CreateParameter("label_id", label));

                            //ターゲットテーブル名をフォーマット指定
                            cmd.CommandText = string.Format(selectSql, table);

                            //INSERT時のみ。SELECTで既に同一データが存在する場合には以下の手順を処理しない。
                            if (CommandUtility.GetDataSet(cmd).Tables[0].Rows.Count == 0)
                            {
                                // The insert runs only when the check found no row for the pair,
                                // so repeating an add creates no duplicate.
                                cmd.CommandText = string.Format(insertSql, table);

                                // The check's parameters are cleared because the insert needs the
                                // full set of eight values.
                                cmd.Parameters.Clear();
                                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", int.Parse(defTopId)));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("label_id", label));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", now));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", now));

                                    //ターゲットテーブルのインサートを実行
                                    cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
                else if (status == "delete")
                {
                    //削除
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE master_ID   = :master_ID  AND  MST_LABEL_ID = :LabelId", table);

                    // Every master and label pair gets its own DELETE, using the text set once
                    // above.
                    foreach (var defTopId in defTopIds)
                    {
                        foreach (var label in labels)
                        {
                            cmd.Parameters.Clear();
                            // The master id is parsed to an integer here as in the add branch, so
                            // a non-numeric id aborts all deletions.
                            cmd.Parameters.Add(DbFactory.CreateParameter("master_ID", int.Parse(defTopId)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                            // A pair with no link row deletes nothing and raises no error.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                //マスター基準日時の更新
                ConMasUtility.SetMasterVersion(cmd.Connection, Environment.MachineName, userId, now);

                //トランザクションコミット
                tm.CommitTransaction(cm);
            }
            catch (Exception e)
            {
                //トランザクションアボート
                tm.AbortTransaction(cm);
                // The transaction has already been aborted when the exception is rethrown.
                throw e;
            }
        }
        #endregion ラベル紐付け


        /// <summary>
        /// Master名から該当するラベル群をリストで返却
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <returns></returns>
        public List<Label> FindLabel(int masterId, LabelList.ReportMode mode)
        {
            // Labels come from LabelList in navigation form, filtered to this master's id.
            LabelList list = new LabelList(cm);

            //共通ラベルのみ提供
            if (mode == LabelList.ReportMode.ComMas)
            {
                // The master id is passed as a string in the third argument. GetLabelLevel leaves
                // that argument empty.
                return list.GetLabelList(LabelList.ReportMode.ComMas, LabelList.LabelMode.Navigation, masterId.ToString(), string.Empty, false);
            }
            else
            {
                // Any mode other than ComMas asks for report-mode labels.
                return list.GetLabelList(LabelList.ReportMode.RepMas, LabelList.LabelMode.Navigation, masterId.ToString(), string.Empty, false);
            }
        }

        /// <summary>
        /// Master名から該当する権限リストを掲示する。
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <returns></returns>
        public List<DefRoleWithGroupNamePath> FindRole(bool isDetail, int def_top_id, int group_id = -1)
        {
            // The try/catch only rethrows.
            try
            {
                //ＳＱＬ情報取得////////////////////
                DbCommand command = DbFactory.CreateCommand();
                // The command is not disposed here, and it uses the manager's connection.
                command.Connection = cm.GetConnection();

                // Extra conditions collect in sqlSubWhere, and each one begins with " AND".
                string sqlSubWhere = string.Empty;

                //権限が設定されているもの
                if (isDetail)
                {
                    // Because the join is a LEFT JOIN, a group with no DEF_ROLE row for this form
                    // has a NULL B.GROUP_ID. This condition therefore keeps only groups that have
                    // a role row.
                    sqlSubWhere += " AND B.GROUP_ID IS NOT NULL";
                }

                //特定のグループを検索する場合
                if(group_id != -1)
                {
                    // group_id and def_top_id are ints, so putting them into the SQL text can add
                    // only digits and a sign.
                    sqlSubWhere += " AND B.GROUP_ID = " + group_id.ToString();
                }

                //ターゲットテーブル名をフォーマット指定
                command.CommandText = "SELECT A.GROUP_ID"
                                     + "      ,A.GROUP_NAME_PATH"
                                     + "      ,COALESCE(B.ROLE_DEF_READ   ,0) AS ROLE_DEF_READ"
                                     + "      ,COALESCE(B.ROLE_DEF_UPDATE ,0) AS ROLE_DEF_UPDATE"
                                     + "      ,COALESCE(B.ROLE_DEF_DELETE ,0) AS ROLE_DEF_DELETE"
                                     + "      ,COALESCE(B.ROLE_REP_CREATE ,0) AS ROLE_REP_CREATE"
                                     + "      ,COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ"
                                     + "      ,COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE"
                                     + "      ,COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE" 
                                     + " FROM  MST_GROUP AS A LEFT JOIN DEF_ROLE AS B"
                                     + "       ON A.GROUP_ID = B.GROUP_ID"
                                     + "       AND B.DEF_TOP_ID = " + def_top_id.ToString()
                                     + " WHERE A.GROUP_ID > " + (-999).ToString()
                                     + sqlSubWhere                                     
                                     + " ORDER BY A.GROUP_NAME_PATH";

                //返却値
                List<DefRoleWithGroupNamePath> masterRoles = new List<DefRoleWithGroupNamePath>();

                // Every group that passes the filters is returned. A group with no role row gets 0
                // for each flag through COALESCE, and so comes back with all flags false.
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    //リストに格納
                    foreach (DataRow row in dt.Rows)
                    {
                        DefRoleWithGroupNamePath role = new DefRoleWithGroupNamePath();
                        // def_top_id is taken from the argument, not from the row, so it is set
                        // even for groups with no role row.
                        role.def_top_id = def_top_id;
                        // GROUP_ID is never null here, because it comes from MST_GROUP, the left
                        // side of the join.
                        role.group_id = int.Parse(row["GROUP_ID"].ToString());
                        role.group_name_path = row["GROUP_NAME_PATH"].ToString();
                        // Only the value "1" counts as granted. Any other value is false.
                        role.role_def_read = row["ROLE_DEF_READ"].ToString() == "1" ? true : false;
                        role.role_def_update = row["ROLE_DEF_UPDATE"].ToString() == "1" ? true : false;
                        role.role_def_delete = row["ROLE_DEF_DELETE"].ToString() == "1" ? true : false;
                        role.role_rep_create = row["ROLE_REP_CREATE"].ToString() == "1" ? true : false;
                        role.role_rep_read = row["ROLE_REP_READ"].ToString() == "1" ? true : false;
                        role.role_rep_update = row["ROLE_REP_UPDATE"].ToString() == "1" ? true : false;
                        role.role_rep_delete = row["ROLE_REP_DELETE"].ToString() == "1" ? true : false;
                        masterRoles.Add(role);
                    }
                }

                // The list is ordered by group name path, as the SQL specifies.
                return masterRoles;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion コミットモード

        #region private

        /// <summary>
        /// カスタム帳票マスターリストを取得
        /// </summary>
        /// <param name="model">カスタム帳票インデックスModel</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>カスタム帳票マスターリスト</returns>
        public PaginatedList<CustomMasterData> GetMasterList(CustomMasterIndexModel model, string userId, string locale)
        {
            //ＳＱＬ情報取得
            DbCommand command = DbFactory.CreateCommand();
            // One command carries the count query, the page query and the per-master label queries
            // in turn. The parameters added while building the filters serve the first two.
            command.Connection = cm.GetConnection();
            //コンマスー権限ユーザIDを取得
            string conmasAdminUserId = ConMasUtility.GetConmasAdminUserId();

            //ターゲットテーブル名
            string targetMaster = "mst_custom_table";
            // This role table decides, for non-administrators, which masters are visible.
            string targetMasterRole = "mst_custom_table_role";
            string targetLabel = string.Empty;
            string commonCommonLabel = string.Empty;

            //共通マスター or 請負マスターにより、切り替え
            if (model.Mode == LabelList.ReportMode.ComMas)
            {
                // In ComMas mode, label rows come from the common label master and the common link
                // table.
                targetLabel = "mst_label_common_custom_table";
                commonCommonLabel = "common_custom_table_label";
            }
            else
            {
                // Any other mode uses the report label master and the report link table.
                targetLabel = "mst_label_report_custom_table";
                commonCommonLabel = "report_custom_table_label";
            }

            #region where生成
            //Table名
            string sqlWhere = string.Empty;

            //ラベル絞込み
            sqlWhere += GetLabelWhere(model.LabelID, userId, commonCommonLabel);

            //利用終了
            string today = DateTime.Now.ToString("yyyy/MM/dd") + " 00:00:00";
            // "0" excludes masters whose expiry is before today's midnight, and a NULL expiry
            // counts as active. "1" adds nothing. "2" keeps only expired masters. Any other value
            // also adds nothing. For example, a master expiring at 09:00 today still counts as
            // active under "0".
            if (!string.IsNullOrEmpty(model.UseEndDate))
            {
                switch (model.UseEndDate)
                {
                    //終了済み以外
                    case "0":
                        // A NULL expiry is tested explicitly, because comparing NULL with the
                        // timestamp would drop those rows.
                        sqlWhere += " AND (   A.expire IS NULL";
                        sqlWhere += "      OR A.expire >= TO_TIMESTAMP('" + today + "', 'YYYY/MM/DD HH24:MI:SS')";
                        sqlWhere += "     )";
                        break;
                    //全て
                    case "1":
                        break;
                    //利用終了済みのみ
                    case "2":
                        // Masters with a NULL expiry never appear under "2", because the
                        // comparison is not true for NULL.
                        sqlWhere += " AND A.expire < TO_TIMESTAMP('" + today + "', 'YYYY/MM/DD HH24:MI:SS')";
                        break;
                }
            }

            //カスタム帳票名
            if (! string.IsNullOrWhiteSpace(model.SearchMasterName))
            {
                sqlWhere += " AND A.master_name ILIKE :master_name";
                // The search string is escaped but not wrapped in '%', so ILIKE matches the whole
                // value case-insensitively unless EscapeLikeString adds wildcards.
                command.Parameters.Add(DbFactory.CreateParameter("master_name", ConMasUtility.EscapeLikeString(model.SearchMasterName.Trim())));
            }

            //帳票コード
            if (!string.IsNullOrWhiteSpace(model.SearchMasterKey))
            {
                // The master key search follows the same escaped, case-insensitive ILIKE rule as
                // the name search.
                sqlWhere += " AND A.master_key ILIKE :master_key";
                command.Parameters.Add(DbFactory.CreateParameter("master_key", ConMasUtility.EscapeLikeString(model.SearchMasterKey.Trim())));
            }

            //モバイル端末へのスキャン
            if (!string.IsNullOrWhiteSpace(model.SearchMobileSave))
            {
                // The mobile-save filter is matched by equality.
                sqlWhere += " AND A.mobile_save = :mobile_save";
                // int.Parse throws if the mobile-save filter is not numeric.
                command.Parameters.Add(DbFactory.CreateParameter("mobile_save", int.Parse(model.SearchMobileSave.Trim())));
            }

            //登録者
            if (!string.IsNullOrWhiteSpace(model.SearchRegistUser))
            {
                // The one :register_user parameter is used twice, so the text matches either the
                // user id or the joined user name from alias C.
                sqlWhere += " AND (A.SYS_REGIST_USER ILIKE :register_user";
                sqlWhere += "      OR C.USER_NAME ILIKE :register_user)";
                command.Parameters.Add(DbFactory.CreateParameter("register_user", ConMasUtility.EscapeLikeString(model.SearchRegistUser.Trim())));
            }

            //登録日時FROM
            if (model.SearchRegistTimeFrom != null)
            {
                // The FROM date is widened to 00:00:00 and the TO date to 23:59:59 of the given
                // day, so both ends include the whole day.
                sqlWhere += " AND A.SYS_REGIST_TIME >= TO_TIMESTAMP('" +  model.SearchRegistTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
            }

            //登録日時To
            if (model.SearchRegistTimeTo != null)
            {
                sqlWhere += " AND A.SYS_REGIST_TIME <= TO_TIMESTAMP('" + model.SearchRegistTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
            }

            //更新者
            if (!string.IsNullOrWhiteSpace(model.SearchUpdateUser))
            {
                // The update user search checks the update user id and the joined name from alias
                // D, in the same way.
                sqlWhere += " AND (A.SYS_UPDATE_USER ILIKE :update_user";
                sqlWhere += "      OR D.USER_NAME ILIKE :update_user)";
                command.Parameters.Add(DbFactory.CreateParameter("update_user", ConMasUtility.EscapeLikeString(model.SearchUpdateUser.Trim())));
            }

            //更新日時FROM
            if (model.SearchUpdateTimeFrom != null)
            {
                // The update-time bounds are widened to whole days, in the same way as the
                // registration bounds.
                sqlWhere += " AND A.SYS_UPDATE_TIME >= TO_TIMESTAMP('" + model.SearchUpdateTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
            }

            //更新日時To
            if (model.SearchUpdateTimeTo != null)
            {
                sqlWhere += " AND A.SYS_UPDATE_TIME <= TO_TIMESTAMP('" + model.SearchUpdateTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
            }

            //▼詳細対応
            if (model.Mode == LabelList.ReportMode.RepMas)
            {
                // This block adds its fragment to sqlWhere, which later becomes part of the base
                // query's WHERE under alias A.
                StringBuilder sbSql = new StringBuilder();

                // Report-mode lists show only master_type 1. Within those, a user sees a table if
                // one of the user's groups has a def_role or rep_role row for a linked form, or if
                // the table has no linked forms at all.
                sbSql.Append("  AND A.master_type = 1");
                sbSql.Append("  AND (");
                //  定型＋ロールの条件チェック
                // 権限条件１ ( 定型帳票権限＋定型帳票ロールに参照可能ファイルの権限がある)
                sbSql.Append("      EXISTS (");
                sbSql.Append("              SELECT 1 FROM def_report_custom_table mas");
                sbSql.Append("              WHERE mas.master_id = A.master_id");
                sbSql.Append("                AND EXISTS (");
                // The group subquery reads the user's groups from mst_group_affiation. It uses the
                // same :user_id as the later administrator check, so one parameter serves both.
                sbSql.Append("                      SELECT 1 FROM def_role rl WHERE mas.def_top_id = rl.def_top_id AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                sbSql.Append("                           )");
                sbSql.Append("             )");


                // 権限条件２（請負帳票権限＋請負帳票ロールで参照可能ファイルの権限がある）
                sbSql.Append("   OR EXISTS (");
                sbSql.Append("              SELECT 1 FROM rep_report_custom_table mas");
                sbSql.Append("              WHERE mas.master_id = A.master_id");
                sbSql.Append("                AND EXISTS (");
                sbSql.Append("                      SELECT 1 FROM rep_role rl WHERE mas.rep_top_id = rl.rep_top_id AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                sbSql.Append("                           )");
                sbSql.Append("             )");

                // 権限条件３（定型帳票権限＋定型帳票ロールがなく、かつ請負帳票権限+請負帳票ロールが存在しない）
                sbSql.Append("   OR (   NOT EXISTS (");
                sbSql.Append("              SELECT 1 FROM def_report_custom_table mas");
                sbSql.Append("              WHERE mas.master_id = A.master_id");
                sbSql.Append("                 )");
                sbSql.Append("      AND NOT EXISTS (");
                sbSql.Append("              SELECT 1 FROM rep_report_custom_table mas");
                sbSql.Append("              WHERE mas.master_id = A.master_id");
                sbSql.Append("      )          )");
                sbSql.Append("      )");

                // The report-mode visibility conditions are added to the shared WHERE fragment.
                sqlWhere += sbSql.ToString();
                // user_id is added here, so the check in the non-administrator block finds it and
                // does not add it again.
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            }
            else
            {
                //定型帳票
                sqlWhere += " AND A.master_type = 0";
            }


            // Users other than the administrator see only tables granted to one of their groups,
            // or tables with no group rows at all. A table with no role rows is visible to
            // everyone.
            if (conmasAdminUserId != userId)
            {
                // The block applies to every user except the one GetConmasAdminUserId returns.
                // That user sees all masters of the chosen type.
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("  AND (");
                sbSql.Append("      EXISTS (");
                sbSql.Append("              SELECT 1 FROM {0} rl");
                sbSql.Append("              WHERE A.master_id = rl.master_id");
                // A master is visible when any of the user's groups has a role row for it.
                sbSql.Append("                AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                sbSql.Append("             )");
                sbSql.Append("   OR NOT EXISTS (");
                sbSql.Append("              SELECT 1 FROM {0} rl");
                sbSql.Append("              WHERE A.master_id = rl.master_id");
                sbSql.Append("                 )");
                sbSql.Append("     )");
                // Both {0} slots become mst_custom_table_role. Formatting happens before the
                // fragment is added to sqlWhere, so no brace reaches the later Format calls.
                sqlWhere += string.Format(sbSql.ToString(), targetMasterRole);
                // The RepMas branch may have added user_id already. Adding it twice would give a
                // duplicate parameter.
                if (!command.Parameters.Contains("user_id"))
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            }
            #endregion where生成

            //Ordery By句を設定
            string orderBy = "A." + BuildSortTerm(model.SortColumn, model.SortDirection);

            //基本SQL作成
            string sqlbase = GetListBaseQuery(sqlWhere, userId, locale);

            // The count wraps the base query as a subquery, so it counts exactly the rows the page
            // query can return.
            int recordCount = 0;
            StringBuilder sbSqlCount = new StringBuilder();
            sbSqlCount.Clear();
            sbSqlCount.Append(" SELECT COUNT(1) AS RECORD_COUNT FROM");
            sbSqlCount.Append(" (");
            sbSqlCount.Append(sqlbase);
            sbSqlCount.Append(" ) t1");
            // {0} becomes empty in the count query, so only A.master_id is selected, and {1}
            // becomes the table name.
            command.CommandText = string.Format(sbSqlCount.ToString(), string.Empty, targetMaster);
            // The count comes from the single row that COUNT returns.
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                recordCount = int.Parse(dt.Rows[0][0].ToString());
            }

            //ページング処理用にPaginatedListをnewする
            PaginatedList<CustomMasterData> page = new PaginatedList<CustomMasterData>(recordCount, model.PageIndex, model.PageSize);

            // The page query fills {0} with this list, so each master row carries its display
            // fields and its registering and updating user names.
            StringBuilder sbField = new StringBuilder();
            sbField.Clear();
            // Each field starts with a comma because it is appended after A.master_id in the base
            // query.
            sbField.Append("       ,COALESCE(A.master_key, '..') AS master_key");
            sbField.Append("       ,COALESCE(A.master_name, '..') AS master_name");
            sbField.Append("       ,COALESCE(A.master_type, 0) AS master_type");
            // expire and life_time are not coalesced, and the read loop below checks them for
            // DBNull.
            sbField.Append("       ,A.expire");
            sbField.Append("       ,COALESCE(A.mobile_save, 1) AS mobile_save");
            sbField.Append("       ,COALESCE(A.download_type, 0) AS download_type");
            sbField.Append("       ,A.life_time");
            sbField.Append("       ,A.record_key_name");
            sbField.Append("       ,A.record_value_name");
            sbField.Append("       ,A.remark");
            sbField.Append("       ,A.SYS_REGIST_TIME");
            sbField.Append("       ,A.SYS_REGIST_USER");
            sbField.Append("       ,C.USER_NAME AS SYS_REGIST_USER_NAME");
            sbField.Append("       ,A.SYS_UPDATE_TIME");
            sbField.Append("       ,A.SYS_UPDATE_USER");
            sbField.Append("       ,D.USER_NAME AS SYS_UPDATE_USER_NAME");

            // OFFSET is FromIndex and LIMIT is ToIndex. The result is a correct page only if
            // PaginatedList's ToIndex holds a row count, not an end index.
            command.CommandText = string.Format(sqlbase, sbField.ToString(), targetMaster) + " ORDER BY " + orderBy + " OFFSET " + page.FromIndex.ToString() + " limit " + page.ToIndex.ToString();


            //返却値
            List<CustomMasterData> customMasterList = new List<CustomMasterData>();
            // Only the current page of masters is read here. Labels are attached in the next step.
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                //リストに格納
                foreach (DataRow row in dt.Rows)
                {
                    CustomMasterData customMasters = new CustomMasterData();
                    // master_id, download_type and mobile_save must be non-null text for
                    // int.Parse. The COALESCE calls in the field list cover the last two.
                    customMasters.master_id = int.Parse(row["master_id"].ToString());
                    customMasters.master_key = row["master_key"].ToString();
                    customMasters.master_name = row["master_name"].ToString();
                    // master_type is kept as a string, and COALESCE turns NULL into "0".
                    customMasters.master_type = row["master_type"].ToString();
                    customMasters.download_type = int.Parse(row["download_type"].ToString());
                    customMasters.mobile_save = int.Parse(row["mobile_save"].ToString());
                    // The list view uses the SELECTED_AVAILABLE texts, not the YES_NO texts used
                    // on detail screens. Only 0 maps to "no".
                    customMasters.mobile_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_AVAILABLE_YES;
                    if (customMasters.mobile_save == 0) customMasters.mobile_save_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_AVAILABLE_NO;
                    // life_time and expire are set only when present. expire is cast directly from
                    // the row, so the column must come back as a DateTime.
                    if (!(row["life_time"]  == DBNull.Value)) customMasters.life_time = int.Parse(row["life_time"].ToString());
                    if (!(row["expire"] == DBNull.Value)) customMasters.expire = (DateTime)row["expire"] ;

                    customMasters.remark = row["remark"].ToString();
                    // The registration and update times are parsed with the current culture.
                    customMasters.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                    customMasters.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                    customMasters.sys_regist_user_name = row["SYS_REGIST_USER_NAME"].ToString();
                    customMasters.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                    customMasters.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                    customMasters.sys_update_user_name = row["SYS_UPDATE_USER_NAME"].ToString();
                    customMasterList.Add(customMasters);
                }
            }

            // In this query, A is the master-to-label link table and B is the label master, a
            // different use of the aliases than in the base query. The comma join with the WHERE
            // acts as an inner join, so only labels that still exist are returned.
            StringBuilder sbSqlLabel = new StringBuilder();
            sbSqlLabel.Append(" SELECT B.*");
            sbSqlLabel.Append(" FROM  {1}     AS A");
            sbSqlLabel.Append("      ,{0} AS B");
            sbSqlLabel.Append(" WHERE A.MST_LABEL_ID = B.MST_LABEL_ID");
            sbSqlLabel.Append("   AND A.master_id   = :master_id");
            sbSqlLabel.Append(" ORDER BY B.DIPLAY_NUMBER");

            // The same command is reused for every row on the page, so the label query runs once
            // per listed table.
            command.CommandText = string.Format(sbSqlLabel.ToString(), targetLabel, commonCommonLabel);

            foreach (var row in customMasterList)
            {
                // A new parameter is created for each master, because the Clear below removes the
                // previous one.
                DbParameter param = DbFactory.CreateParameter("master_id", row.master_id);
                //パラメータクリア
                command.Parameters.Clear();
                command.Parameters.Add(param);
                // Each query returns that master's labels in display-number order.
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    //リストに格納
                    foreach (DataRow lrow in dt.Rows)
                    {
                        mst_label_def labels = new mst_label_def();
                        // MST_LABEL_ID and DIPLAY_NUMBER must be non-null for int.Parse.
                        labels.mst_label_id = int.Parse(lrow["MST_LABEL_ID"].ToString());
                        // A null upper label maps to Common.PATH_ROOT, and a null icon maps to
                        // Common.LABEL_NOT_ICON.
                        labels.upper_label_id = lrow["UPPER_LABEL_ID"] == DBNull.Value ? Common.PATH_ROOT : int.Parse(lrow["UPPER_LABEL_ID"].ToString());
                        labels.label_name = lrow["LABEL_NAME"].ToString();
                        labels.label_id_path = lrow["LABEL_ID_PATH"].ToString();
                        labels.label_name_path = lrow["LABEL_NAME_PATH"].ToString();
                        labels.label_icon_id = lrow["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : int.Parse(lrow["LABEL_ICON_ID"].ToString());
                        labels.label_back_color = lrow["LABEL_BACK_COLOR"].ToString();
                        labels.label_fore_color = lrow["LABEL_FORE_COLOR"].ToString();
                        labels.label_remarks = lrow["LABEL_REMARKS"].ToString();
                        labels.diplay_number = int.Parse(lrow["DIPLAY_NUMBER"].ToString());
                        // row.labels must already be a list on each CustomMasterData, or adding to
                        // it throws.
                        row.labels.Add(labels);
                    }
                }
            }
            //ページングに使うエンティティをセットする
            page.SetDataSource(customMasterList.AsQueryable<CustomMasterData>());

            // The page holds the total count and the current page's masters with their labels
            // attached.
            return page;
        }

        /// <summary>
        /// カスタム帳票マスターリストを取得
        /// </summary>
        /// <param name="model">カスタム帳票履歴IndexModel</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>カスタム帳票履歴マスターリスト</returns>
        public List<def_top> GetDefHistoryList(int defTopId, string userId, string locale, bool isDeleted = false)
        {
            // The try/catch only rethrows.
            try
            {
                //返却値
                List<def_top> historyDefTopList = new List<def_top>();

                //ＳＱＬ情報取得////////////////////
                DbCommand cmd = DbFactory.CreateCommand();
                // The command is not disposed here, and it runs on the manager's connection.
                cmd.Connection = cm.GetConnection();

                //ＳＱＬＢ設定
                StringBuilder sb = new StringBuilder();

                //SELECT文
                sb.Append(" SELECT");
                // Each revision row carries its localized public status name and its registering
                // and updating user names.
                sb.Append("  top.def_top_id");
                sb.Append(" ,top.def_top_name");
                sb.Append(" ,top.def_top_org");
                sb.Append(" ,top.rev_no");
                sb.Append(" ,com.com_name AS public_status_name");
                sb.Append(" ,top.sys_regist_time");
                sb.Append(" ,top.sys_regist_user");
                sb.Append(" ,userR.user_name AS sys_regist_user_name");
                sb.Append(" ,top.sys_update_time");
                sb.Append(" ,top.sys_update_user");
                sb.Append(" ,userU.user_name AS sys_update_user_name");
                sb.Append(" ,top.public_status");
                sb.Append(" ,top.deleted");
                sb.Append(" FROM");
                sb.Append("  def_top top");
                sb.Append("          LEFT JOIN mst_user userR ON top.sys_regist_user = userR.user_id");
                sb.Append("          LEFT JOIN mst_user userU ON top.sys_update_user = userU.user_id");
                // The status name lookup uses the PUBLIC_STATUS key and the requested locale in
                // the join condition, so a missing entry gives a null name rather than dropping
                // the revision.
                sb.Append("          LEFT JOIN mst_common com ON TO_CHAR(top.public_status, 'fm9') = com.com_value");
                sb.Append("                                  AND com.com_key = 'PUBLIC_STATUS'");
                sb.Append("                                  AND com.com_locale = :locale");
                sb.Append(" WHERE");
                // Every revision that shares def_top_org with the given id is returned, including
                // the given form itself.
                sb.Append("      top.def_top_org IN (SELECT def_top_org FROM def_top WHERE def_top_id = :def_top_id)");
                // An empty userId applies no role filter, so all revisions in the family are
                // listed.
                if (!string.IsNullOrEmpty(userId))
                {
                    sb.Append("  AND top.def_top_id IN (");
                    sb.Append("                         SELECT");
                    sb.Append("                          def_top_id");
                    sb.Append("                         FROM def_role");
                    sb.Append("                         WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    // A revision counts as readable when any of the user's groups has
                    // role_def_read above 0.
                    sb.Append("                         GROUP BY def_top_id HAVING MAX(role_def_read) > 0");
                    sb.Append("                       )");

                }
                // By default only rows with deleted = 0 are listed. Passing true includes deleted
                // revisions as well.
                if (!isDeleted)
                {
                    sb.Append("  AND top.deleted = 0");
                }
                // Revisions are listed by revision number, with def_top_id breaking ties.
                sb.Append(" ORDER BY");
                sb.Append("  top.rev_no");
                sb.Append(" ,top.def_top_id");

                //Where句設定
                cmd.CommandText = sb.ToString();

                //パラメータクリア
                cmd.Parameters.Clear();

                //パラメータ設定
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                // user_id is bound only when the role subquery that uses it was added.
                if (!string.IsNullOrEmpty(userId))
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                // locale is always bound, because the status join always uses it.
                cmd.Parameters.Add(DbFactory.CreateParameter("locale", locale));

                //SQL実行////////////////////
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    //リストに格納
                    foreach (DataRow row in dt.Rows)
                    {
                        def_top historyDefTop = new def_top();
                        // def_top_id must be non-null for int.Parse.
                        historyDefTop.def_top_id = int.Parse(row["def_top_id"].ToString());
                        historyDefTop.def_top_name = row["def_top_name"].ToString();
                        // A NULL def_top_org falls back to the row's own id.
                        historyDefTop.def_top_org = row["def_top_org"] != DBNull.Value ? int.Parse(row["def_top_org"].ToString()) : historyDefTop.def_top_id;
                        // A NULL revision number is read as 1.
                        historyDefTop.rev_no = row["rev_no"] != DBNull.Value ? int.Parse(row["rev_no"].ToString()) : 1;
                        historyDefTop.public_status_name = row["public_status_name"].ToString();
                        historyDefTop.sys_regist_time = DateTime.Parse(row["sys_regist_time"].ToString());
                        historyDefTop.sys_regist_user = row["sys_regist_user"].ToString();
                        historyDefTop.sys_regist_user_name = row["sys_regist_user_name"].ToString();
                        historyDefTop.sys_update_time = DateTime.Parse(row["sys_update_time"].ToString());
                        historyDefTop.sys_update_user = row["sys_update_user"].ToString();
                        historyDefTop.sys_update_user_name = row["sys_update_user_name"].ToString();
                        historyDefTop.public_status = row["public_status"] != null ? int.Parse(row["public_status"].ToString()) : 0;
                        historyDefTop.deleted = row["public_status"] != null ? int.Parse(row["deleted"].ToString()) : 0;
                        historyDefTopList.Add(historyDefTop);
                    }
                }

                // The list is in the query's order, by revision number.
                return historyDefTopList;
            }
            catch (Exception e)
            {

                // The exception is rethrown to the caller unchanged in type.
                throw e;
            }

        }


        /// <summary>
        /// 絞込みに使うWHEREを取得
        /// </summary>
        /// <param name="labelId">ラベルID</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>where句</returns>
        public string GetLabelWhere(string labelId, string userId, string labelTabel)
        {
            // The fragment returned here refers to alias A, so it only works inside a query whose
            // master table is aliased A, such as GetListBaseQuery.
            try
            {
                //WHERE句
                string whereSql = string.Empty;

                //StringBuilder
                StringBuilder sb = new StringBuilder();
                // Each branch starts from an empty builder before appending its fragment.
                sb.Clear();

                //すべて
                if (string.IsNullOrEmpty(labelId) || labelId == "All")
                {
                    //そのまま
                }
                //ラベルなし
                else if (labelId == "NoLabel")
                {
                    // "NoLabel" keeps only masters that have no row in the given link table.
                    sb.Clear();
                    sb.Append(" AND NOT EXISTS");
                    sb.Append("     (");
                    sb.Append("       SELECT 1 FROM {0} B");
                    sb.Append("       WHERE A.master_id = B.master_id");
                    sb.Append("     )");
                    // The link table goes into {0}, and the formatted text is added to the result.
                    whereSql += string.Format(sb.ToString(), labelTabel);
                }
                //ラベル単独
                else
                {
                    // For example, labelId "12" with the report table gives an EXISTS subquery on
                    // report_custom_table_label with B.MST_LABEL_ID = 12.
                    sb.Clear();
                    sb.Append(" AND EXISTS");
                    sb.Append("     (");
                    sb.Append("       SELECT 1 FROM {0} B");
                    sb.Append("       WHERE A.master_id = B.master_id");
                    // The label id is put into the SQL as text. int.Parse limits it to an integer,
                    // which also rejects non-numeric input.
                    sb.Append("       AND   B.MST_LABEL_ID = " + int.Parse(labelId).ToString());
                    sb.Append("     )");
                    // With a single label, the result is one EXISTS condition. A non-numeric
                    // labelId throws FormatException before this line.
                    whereSql += string.Format(sb.ToString(), labelTabel);
                }

                // Empty or "All" returns an empty string, so no label condition is applied.
                return whereSql;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// カスタム帳票マスター一覧を取得するSQLを生成する
        /// </summary>
        /// <returns></returns>
        public string GetListBaseQuery(string sqlWhere, string userId, string locale)
        {
            // The try/catch only rethrows.
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.Clear();
                sb.Append(" SELECT");
                    // The returned text still contains {0} and {1}. The caller fills {0} with
                    // extra fields (each starting with a comma, or empty for a count) and {1} with
                    // the master table.
                    sb.Append("        A.master_id");
                    sb.Append("        {0}");
                sb.Append(" FROM  {1} A");
                // Aliases C and D are the user joins that the user-name search filters in
                // GetMasterList refer to.
                sb.Append("         LEFT JOIN MST_USER C ON A.SYS_REGIST_USER = C.USER_ID");
                sb.Append("         LEFT JOIN MST_USER D ON A.SYS_UPDATE_USER = D.USER_ID");
                sb.Append(" WHERE 1 = 1");
                // sqlWhere is added as it stands, and the caller later passes the whole text
                // through string.Format. Any brace left in a filter fragment would therefore be
                // read as a format item.
                sb.Append(sqlWhere);

              
                // The template is returned unformatted, so the count query and the page query can
                // format it differently.
                return sb.ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// カスタム帳票に設定されているすべてのグループを取得
        /// </summary>
        /// <param name="masterId">カスタム帳票ID</param>
        /// <returns>List<mst_group></returns>
        public List<mst_group> GetCustomMasterRole(int masterId, LabelList.ReportMode mode)
        {
            // The try/catch only rethrows.
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    // The command is disposed by the using block, and the connection is left to
                    // the manager.
                    cmd.Connection = cm.GetConnection();
                    //共通マスター or 請負マスターにより、切り替え
                    string targetMasterRole = "mst_custom_table_role";

                    StringBuilder sb = new StringBuilder();

                        sb.Append(" SELECT");
                        sb.Append("  mst.group_id");
                        sb.Append(" ,mst.group_name");
                        sb.Append(" ,mst.group_id_path");
                        sb.Append(" ,mst.group_name_path");
                        // A group counts as granted when the table has no role rows at all, or
                        // when this group has a role row. The -999 group is always left out.
                        sb.Append(" ,CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS master_role");
                        sb.Append(" FROM");
                        sb.Append("  mst_group mst LEFT JOIN (");
                        sb.Append("                               SELECT grp.group_id");
                        sb.Append("                               FROM mst_group grp");
                        sb.Append("                               WHERE");
                        sb.Append("                                  1=1");
                        sb.Append("                               AND (");
                        sb.Append("                                      NOT EXISTS");
                        sb.Append("                                      (");
                        sb.Append("                                       SELECT 1 FROM {0} rl");
                        sb.Append("                                       WHERE rl.master_id = :master_id");
                        sb.Append("                                      )");
                        sb.Append("                                   OR EXISTS");
                        sb.Append("                                      (");
                        sb.Append("                                       SELECT 1 FROM {0} rl");
                        sb.Append("                                       WHERE rl.master_id = :master_id");
                        sb.Append("                                       ANd rl.group_id = grp.group_id");
                        sb.Append("                                      )");
                        sb.Append("                                   )");
                        // The -999 group is excluded both inside the role subquery and in the
                        // outer query.
                        sb.Append("                               AND grp.group_id <> -999 ");
                        sb.Append("                              ) role ON mst.group_id = role.group_id");
                        sb.Append(" WHERE mst.group_id <> -999 ");
                        // Ordering by group name path and then group id gives a fixed order even
                        // when paths tie.
                        sb.Append(" ORDER BY mst.group_name_path, mst.group_id ");
                    

                    // Both {0} slots become mst_custom_table_role.
                    cmd.CommandText = string.Format(sb.ToString(), targetMasterRole);
                    cmd.Parameters.Clear();
                    // The one :master_id parameter fills both subqueries.
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));

                    List<mst_group> customMasterRole = new List<mst_group>();

                    // Every group other than -999 is returned once, with its granted flag set from
                    // master_role.
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            mst_group role = new mst_group();
                            role.group_id = int.Parse(row["group_id"].ToString());
                            role.group_name = row["group_name"].ToString();
                            role.group_id_path = row["group_id_path"].ToString();
                            role.group_name_path = row["group_name_path"].ToString();
                            // master_role is "0" or "1". Only "0" reads as not granted.
                            role.IsReferRole = row["master_role"].ToString() == "0" ? false : true;
                            customMasterRole.Add(role);
                        }
                    }

                    // The list follows the query's order by name path and id.
                    return customMasterRole;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// カスタム帳票に設定されているすべてのグループを取得
        /// </summary>
        /// <param name="masterId">カスタム帳票ID</param>
        /// <returns>List<mst_group></returns>
        public PaginatedList<mst_group> GetCustomMasterRolePage(int masterId, LabelList.ReportMode mode, PageIndexModel pageData, GropuSearchModel groupSearchData)
        {
            // The try/catch only rethrows.
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    // The same command runs the count query and then the page query, keeping its
                    // parameters between them.
                    cmd.Connection = cm.GetConnection();
                    //共通マスター or 請負マスターにより、切り替え
                    string targetMasterRole = "mst_custom_table_role";


                    string sqlWhere = string.Empty;

                    // Parameters are cleared before the optional filters add theirs.
                    cmd.Parameters.Clear();
                    if (groupSearchData.GroupId != null)
                    {
                        // The group id filter is added only when GroupId has a value.
                        sqlWhere += " AND mst.group_id = :group_id";
                        cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupSearchData.GroupId));
                    }

                    if (!string.IsNullOrWhiteSpace(groupSearchData.GroupName))
                    {
                        // The group name search matches against the full name path with ILIKE,
                        // after ConMasUtility.EscapeLikeString. The input is not trimmed, unlike
                        // the searches in GetMasterList.
                        sqlWhere += " AND mst.group_name_path ILIKE :group_name";
                        string groupName = ConMasUtility.EscapeLikeString(groupSearchData.GroupName);
                        cmd.Parameters.Add(DbFactory.CreateParameter("group_name", groupName));
                    }

                    // The count uses the same base query with an empty ORDER BY slot, so its
                    // filters match the page query.
                    cmd.CommandText = string.Format(BuildMasterRoleBaseQuery(), targetMasterRole, " COUNT(1) AS RECORD_COUNT", sqlWhere, string.Empty);

                    int recordCount = 0;
                    // master_id is added after the filter parameters. The count and page queries
                    // share this parameter list.
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        // COUNT returns one row, so Rows[0][0] holds the total number of groups
                        // that pass the filters.
                        recordCount = int.Parse(dt.Rows[0][0].ToString());
                    }


                    //ページング処理用にPaginatedListをnewする
                    PaginatedList<mst_group> page = new PaginatedList<mst_group>(recordCount, pageData.PageIndex, pageData.PageSize);

                    // Ordering by group_id as well as group_name_path keeps the order stable when
                    // paths tie, so pages neither repeat nor skip rows.
                    cmd.CommandText = string.Format(BuildMasterRoleBaseQuery(), targetMasterRole, BuilMasterRoleFieldQuery(), sqlWhere, " ORDER BY mst.group_name_path, mst.group_id OFFSET " + page.FromIndex.ToString() + " LIMIT " + page.ToIndex.ToString());

                    // SetMasterRole maps the page rows in the same way GetCustomMasterRole does.
                    List<mst_group> customMasterRole = SetMasterRole(CommandUtility.GetDataSet(cmd).Tables[0]);
                    //ページングに使うエンティティをセットする
                    page.SetDataSource(customMasterRole.AsQueryable<mst_group>());

                    // The page holds the total from the count query and the current slice of
                    // groups.
                    return page;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Template slots: {0} is the role table, {1} is the select list, {2} is extra " AND"
        /// filters, and {3} is ORDER BY with paging.
        /// </summary>
        private string BuildMasterRoleBaseQuery()
        {
            // The template is rebuilt on each call and returned unformatted, so the count query
            // and the page query can each format their own copy.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append(" {1}");
            sb.Append(" FROM");
            sb.Append("  mst_group mst LEFT JOIN (");
            sb.Append("                               SELECT grp.group_id");
            sb.Append("                               FROM mst_group grp");
            sb.Append("                               WHERE");
            sb.Append("                                  1=1");
            sb.Append("                               AND (");
            sb.Append("                                      NOT EXISTS");
            sb.Append("                                      (");
            sb.Append("                                       SELECT 1 FROM {0} rl");
            sb.Append("                                       WHERE rl.master_id = :master_id");
            sb.Append("                                      )");
            sb.Append("                                   OR EXISTS");
            sb.Append("                                      (");
            sb.Append("                                       SELECT 1 FROM {0} rl");
            sb.Append("                                       WHERE rl.master_id = :master_id");
            sb.Append("                                       ANd rl.group_id = grp.group_id");
            sb.Append("                                      )");
            sb.Append("                                   )");
            // The -999 group is left out inside the subquery and again in the outer WHERE.
            sb.Append("                               AND grp.group_id <> -999 ");
            sb.Append("                              ) role ON mst.group_id = role.group_id");
            sb.Append(" WHERE mst.group_id <> -999 ");
            // Slot {2} takes the optional filters, each beginning with " AND".
            sb.Append(" {2} ");
            sb.Append(" {3} ");
            return sb.ToString();
        }

        /// <summary>
        /// Returns "column direction" for use after ORDER BY. For example, ("log_id", "desc") gives
        /// "log_id DESC", and ("sys_update_time", "") gives "sys_update_time ".
        /// </summary>
        private static string BuildSortTerm(string column, string direction)
        {
            string col = (column ?? string.Empty).Trim();
            // Only a bare or one-dot-qualified identifier is accepted, because the result is
            // concatenated straight into ORDER BY. Anything else throws.
            if (!Regex.IsMatch(col, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
                throw new ArgumentException("column", "column");
            string dir = (direction ?? string.Empty).Trim().ToUpperInvariant();
            // An empty direction is allowed and leaves the database's default ascending order.
            // Anything other than ASC or DESC (case-insensitive) throws.
            if (dir != string.Empty && dir != "ASC" && dir != "DESC")
                throw new ArgumentException("direction", "direction");
            // For example, ("master_name", "asc") gives "master_name ASC", and GetMasterList then
            // prefixes "A." to it.
            return col + " " + dir;
        }

        /// <summary>
        /// This select list has the same columns and master_role expression as GetCustomMasterRole,
        /// so SetMasterRole can read rows from either query by name.
        /// </summary>
        private string BuilMasterRoleFieldQuery()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("  mst.group_id");
            sb.Append(" ,mst.group_name");
            sb.Append(" ,mst.group_id_path");
            sb.Append(" ,mst.group_name_path");
            // master_role is 1 when the role subquery matched the group, and 0 otherwise.
            sb.Append(" ,CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS master_role");
            return sb.ToString();
        }

        /// <summary>
        /// Rows are mapped in table order, with one mst_group per row.
        /// </summary>
        private List<mst_group> SetMasterRole(DataTable dt)
        {
            List<mst_group> customMasterRole = new List<mst_group>();

            foreach (DataRow row in dt.Rows)
            {
                mst_group role = new mst_group();
                // group_id must be non-null for int.Parse.
                role.group_id = int.Parse(row["group_id"].ToString());
                role.group_name = row["group_name"].ToString();
                role.group_id_path = row["group_id_path"].ToString();
                role.group_name_path = row["group_name_path"].ToString();
                // Any master_role other than "0" sets IsReferRole.
                role.IsReferRole = row["master_role"].ToString() == "0" ? false : true;
                customMasterRole.Add(role);
            }
            return customMasterRole;
        }

        /// <summary>
        /// カスタム帳票詳細にグループが1つも登録されていないかどうか
        /// </summary>
        /// <param name="masterId">カスタム帳票ID</param>
        /// <returns>bool</returns>
        public bool IsCustomMasterRoleNone(int masterId)
        {
            // The try/catch only rethrows.
            try
            {
                // The method starts by assuming that no role rows exist, and only a found row
                // changes the answer.
                bool isNone = true;

                //ＳＱＬ情報取得////////////////////
                DbCommand cmd = DbFactory.CreateCommand();
                // This command is not disposed here, and it runs on the manager's connection.
                cmd.Connection = cm.GetConnection();

                //共通マスター or 請負マスターにより、切り替え
                string targetMasterRole = "mst_custom_table_role";

                //ＳＱＬＢ設定
                StringBuilder sb = new StringBuilder();

                //SELECT文
                sb.Append(" SELECT");
                sb.Append("  group_id");
                sb.Append(" FROM");
                sb.Append("  {0}");
                sb.Append(" WHERE master_id = :master_id ");

                //Where句設定
                cmd.CommandText = string.Format(sb.ToString(), targetMasterRole);

                //パラメータクリア
                cmd.Parameters.Clear();

                //パラメータ設定
                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));

                //SQL実行////////////////////
                using (DataTable ds = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // One role row is enough to return false. The group ids themselves are not
                    // examined.
                    if (ds.Rows.Count > 0)
                        isNone = false;

                }

                return isNone;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// カスタム帳票にグループが1つも登録されていなかったら一応ログインユーザのグループが登録されているか確認する
        /// </summary>
        /// <param name="masterId">カスタム帳票ID</param>
        /// <returns>bool</returns>
        public bool IsCurrentCustomMasterRoleNone(int masterId)
        {
            // The try/catch only rethrows.
            try
            {
                // The method starts by assuming that none of the user's groups is granted, and a
                // match below clears this.
                bool isNone = true;
                //コンマス管理権限ユーザ
                string conmasAdminUserId = ConMasUtility.GetConmasAdminUserId();
                //コンマス管理権限ユーザはすべて権限を持つ
                if (Common.GetUserID(HttpContext.Current.User.Identity.Name) == conmasAdminUserId)
                {
                    // The administrator never counts as lacking a role. The user comes from
                    // HttpContext.Current, so this method must run inside an ASP.NET request.
                    return false;
                }

                // The role rows and the current user's group memberships are read separately and
                // compared in memory.
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();

                    //共通マスター or 請負マスターにより、切り替え
                    string targetMasterRole = "mst_custom_table_role";

                    //ＳＱＬＢ設定
                    StringBuilder sb = new StringBuilder();

                    //SELECT文
                    sb.Append(" SELECT");
                    sb.Append("  group_id");
                    sb.Append(" FROM");
                    sb.Append("  {0}");
                    sb.Append(" WHERE master_id = :master_id ");

                    //Where句設定
                    cmd.CommandText = string.Format(sb.ToString(), targetMasterRole);

                    //パラメータクリア
                    cmd.Parameters.Clear();

                    //パラメータ設定
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));

                    //SQL実行////////////////////
                    using (DataTable ds = CommandUtility.GetDataSet(cmd).Tables[0])
                    using (DataTable grpAffiationDt = ConMasUtility.GetGroupAffiation(Common.GetUserID(HttpContext.Current.User.Identity.Name)))
                    {
                        //帳票にグループ権限が割り当てられていない場合
                        if (ds.Rows.Count == 0)
                        {
                            //すべてユーザに権限が有るとみなす
                            return false;
                        }
                        //ユーザがグループを持っていない
                        if (grpAffiationDt.Rows.Count == 0)
                        {
                            // The user belongs to no group while the master has role rows, so the
                            // method answers true, meaning no role applies to this user.
                            return isNone;
                        }
                        //帳票に割り当てられたグループをループ
                        if (grpAffiationDt.Rows.Count > 0)
                        {
                            // Group ids are compared as strings. For example, a user in groups 2
                            // and 7 and a master granted to group 7 match on 7, and the method
                            // returns false.
                            foreach (DataRow grpDr in grpAffiationDt.Rows)
                            {
                                //ユーザのｸﾞﾙｰﾌﾟがある場合、
                                if (ds.Rows.OfType<DataRow>().Where(child => child["group_id"].ToString() == grpDr["group_id"].ToString()).Count() > 0)
                                {
                                    // One matching group is enough, so the loop stops at the first
                                    // match.
                                    isNone = false;
                                    break;
                                }
                            }
                        }
                    }
                    // The method returns true only when the master has role rows and none of them
                    // belongs to one of the user's groups.
                    return isNone;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 　チェックしているユーザがカスタム帳票に参照権限があるかを調べる
        /// </summary>
        /// <param name="masterId">カスタム帳票ID</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>bool</returns>
        public bool HasCustomMasterRole(int masterId, string userId)
        {
            //コンマス管理権限ユーザ
            string conmasAdminUserId = ConMasUtility.GetConmasAdminUserId();

            //コンマス管理権限ユーザはすべて権限を持つ
            if (userId == conmasAdminUserId)
                return true;

            //ＳＱＬ情報取得////////////////////
            DbCommand cmd = DbFactory.CreateCommand();
            // The command is not disposed, and it uses the manager's connection.
            cmd.Connection = cm.GetConnection();

            // The first EXISTS also checks ga.user_id, so only the user's own memberships match.
            // The open-table branch checks the user id again for the same reason.
            cmd.CommandText = 
              @"
                SELECT group_id FROM mst_group_affiation ga
                WHERE
                  EXISTS
                  (
                    SELECT master_id FROM mst_custom_table_role ctr
                    WHERE ctr.group_id = ga.group_id AND ctr.master_id = :master_id AND ga.user_id = :user_id
                  )
                  OR
                  (
                    NOT EXISTS
                    (
                      SELECT master_id FROM mst_custom_table_role ctr
                      WHERE ctr.master_id = :master_id
                    )
                    AND ga.user_id = :user_id
                  )";

            // master_id and user_id are each bound once and fill every placeholder with that name.
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
            // Rows come from mst_group_affiation, so a user with no group membership gets no rows
            // and false, even for a master with no role rows.
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            //SQL実行////////////////////
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                // Any returned row means access. The group ids themselves are not used.
                return dt != null && dt.Rows.Count > 0;
            }
        }

        #region
        /// <summary>
        /// 削除済みカスタム帳票レコードを全件削除
        /// </summary>
        /// <returns>件数</returns>
        public int DeleteAllCustomRecordDelete()
        {
            // The count is read before the truncate, because afterwards the table is empty.
            int cnt = GetCustomRecordDeleteCount();

            // The table is emptied with TRUNCATE, and this method begins no transaction of its own
            // around it.
            TruncateCustomRecordDelete();

            // The returned count is the figure read before the truncate, not a count of rows
            // actually removed.
            return cnt;
        }

        /// <summary>
        /// カスタム帳票削除レコードを全件削除
        /// </summary>
        private void TruncateCustomRecordDelete()
        {
            // The command is disposed at the end of the block.
            using (var command = DbFactory.CreateCommand())
            {
                //削除SQL
                string truncateSql = @"TRUNCATE TABLE custom_record_delete";

                //コネクション設定
                command.Connection = cm.GetConnection();

                //コネクションをオープン
                command.Connection.Open();

                //SQL設定
                command.CommandText = truncateSql;

                // TRUNCATE removes all rows without a WHERE clause or row-by-row deletion.
                command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// カスタム帳票削除レコード行数
        /// </summary>
        /// <returns>件数</returns>
        private int GetCustomRecordDeleteCount()
        {
            // -1 is only the starting value. It is either replaced by the query result or lost
            // when an exception is thrown.
            int count = -1;

            using (var command = DbFactory.CreateCommand())
            {
                //行数取得SQL
                string countSql = @"SELECT n_live_tup FROM pg_stat_user_tables WHERE relname = 'custom_record_delete'";

                //コネクション設定
                command.Connection = cm.GetConnection();

                //SQL設定
                command.CommandText = countSql;

                // The figure is read from PostgreSQL's pg_stat_user_tables view through
                // n_live_tup, not by counting rows with COUNT.
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // If the view has no entry for the table, Rows[0] throws.
                    count = int.Parse(dt.Rows[0][0].ToString());
                }
            }

            return count;
        }


        /// <summary>
        /// 削除指定以前の削除済みカスタム帳票レコード削除
        /// </summary>
        /// <param name="delDays">経過日数</param>
        /// <returns>件数</returns>
        public int DeleteCustomRecordDelete(int delDays)
        {
            // The total starts at zero and stays zero when nothing is past the cutoff.
            int cnt = 0;

            // The command is disposed only after every recursive batch has finished, because the
            // same command is passed down to each call.
            using (var command = DbFactory.CreateCommand())
            {
                // The sub method returns the total of all its batches.
                cnt = DeleteCustomRecordDeleteSub(delDays, command);
            }


            // The sum covers every batch that was committed.
            return cnt;
        }


        /// <summary>
        /// 削除指定以前の削除済みカスタム帳票レコード削除
        /// </summary>
        /// <param name="delDays">経過日数</param>
        /// <returns>件数</returns>
        protected virtual int DeleteCustomRecordDeleteSub(int delDays, DbCommand command)
        {
            // This call's own deleted count is added to any counts from recursive calls below.
            int cnt = 0;

            // Opens the shared connection only when it is not already open, because
            // BeginTransaction needs an open connection.
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                // The connection is opened here only when needed. Later recursive calls find it
                // already open and skip this step.
                cm.GetConnection().Open();
            }

            // Each call begins its own transaction on the shared connection. The recursive call
            // runs after this one commits, so the transactions never overlap.
            using (var transaction = cm.GetConnection().BeginTransaction())
            {
                //SELECT文
                StringBuilder selectSql = new StringBuilder();
                // Builds a sortable key from the update time to the millisecond plus the record id
                // padded to ten digits, so string order matches time order with id as a tie-break.
                // For example, a time of 2:03:04.005 and record 42 end in "…020304005" followed by
                // "0000000042". The DELETE rebuilds the same expression, so the two must stay
                // identical.
                selectSql.Append("SELECT to_char(sys_update_time, 'yyyyMMddHH24MISSMS') || to_char(record_id, 'FM0000000000') as key");
                // Only the composed key is selected, one column per row, and it is later used as
                // the DELETE bound.
                selectSql.Append(" FROM custom_record_delete ");
                // Takes at most 1000 of the oldest rows past the cutoff, ordered the same way as
                // the key, so the last row read marks the upper bound of this batch.
                selectSql.Append(" WHERE sys_update_time < current_timestamp + '-{0} days' ORDER BY sys_update_time, record_id OFFSET 0 LIMIT {1}");

                // The day count and batch size are put into the SQL text itself, not passed as
                // parameters. delDays is an int, so only digits and a possible minus sign can
                // appear.
                command.CommandText = string.Format(selectSql.ToString(), delDays, 1000);

                // Clearing removes the :key parameter left by an earlier batch's DELETE, since the
                // same command is passed down. For example, delDays 30 turns the interval into
                // '-30 days', so only rows updated more than 30 days before now are read.
                command.Parameters.Clear();

                try
                {
                    // Each batch rebinds the command to its own transaction and connection,
                    // replacing the binding from the previous batch.
                    command.Connection = transaction.Connection;
                    command.Transaction = transaction;

                    // The key list is read inside the transaction, before anything is deleted.
                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        // With no rows past the cutoff, nothing is deleted or committed, and the
                        // method returns zero.
                        if (dt.Rows.Count > 0)
                        {
                            //DELETE文
                            StringBuilder deleteSql = new StringBuilder();
                            deleteSql.Append("DELETE FROM custom_record_delete ");
                            // The DELETE compares the same composed key text. Since that key sorts
                            // by time and then by id, the comparison selects rows in the same
                            // order the SELECT read them.
                            deleteSql.Append(" WHERE to_char(sys_update_time, 'yyyyMMddHH24MISSMS') || to_char(record_id, 'FM0000000000') <= :key");

                            // The command switches from the key SELECT to the DELETE within the
                            // same transaction.
                            command.CommandText = deleteSql.ToString();

                            command.Parameters.Clear();
                            // The last row holds the largest key in the batch, so "<= key" deletes
                            // this batch and every older row, and nothing newer.
                            command.Parameters.Add(DbFactory.CreateParameter("key", dt.Rows[dt.Rows.Count - 1][0].ToString()));

                            // cnt holds the number of rows this batch deleted.
                            cnt = command.ExecuteNonQuery();

                            // Commits before the recursive call, so each batch of 1000 is its own
                            // transaction, and a later failure leaves earlier batches deleted.
                            transaction.Commit();

                            // A full batch of 1000 means more rows may remain past the cutoff, so
                            // the method calls itself again and adds that count. A short batch
                            // means this is the final one.
                            if (dt.Rows.Count >= 1000)
                            {
                                // For example, 2,500 rows past the cutoff run as three calls:
                                // 1000, 1000, then 500, and the short last batch stops the
                                // recursion. Exactly 2,000 rows need a third call that finds
                                // nothing.
                                cnt += DeleteCustomRecordDeleteSub(delDays, command);
                            }
                        }
                    }
                }
                catch
                {
                    // Rolls back only the current batch. Batches committed earlier stay deleted,
                    // and the exception is rethrown.
                    command.Transaction.Rollback();
                    // The original exception is rethrown with its stack trace kept.
                    throw;
                }
            }
            // The count covers this batch and every batch after it.
            return cnt;
        }


        #endregion

        #endregion private
    }
}
