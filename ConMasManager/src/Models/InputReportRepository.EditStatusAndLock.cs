/*
 * Saves a report's editing state in the database: which clusters are assigned to each cluster
 * group, the report's overall edit status, per-user lock rows, and the current report for each
 * organization. Every method builds a DbCommand on the connection from the shared cm field.
 * SaveCluster, AutoLock and UnAutoLock wrap their writes in a TransactionManager transaction on
 * cm. AdjustEditStatus and GetLock run without one, and InsertCurrent uses whatever command its
 * caller passes in. The lock methods share the rep_lock table: GetLock counts rows held by other
 * users, AutoLock adds a row for the caller, and UnAutoLock deletes the caller's rows registered
 * from this machine.
 */
using Wellarix.Standard.Db;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Web;
using Wellarix.BrilaTra.Biz;
using Ionic.Zip;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// 共連れ集計班の保存
        /// clusters内のチェックボックスがONであれば、REP_CLUSTER_ROLEのGROUP_IDに代表の班ID（clusterID）を保存し、OFFであればレコードを削除する
        /// REP_CLUSTER_ROLEのキーはREP_SHEET_ID、CLUSTER_ID
        /// </summary>
        /// <param name="model"></param>
        public void SaveCluster(InputReportEditClusterModel model, string userId)
        {
            // The transaction starts before the try block, so an exception thrown by
            // BeginTransaction reaches the caller without AbortTransaction being called.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                // sysdate is SQL expression text, not a parameter, and it is concatenated into the
                // statement. The registration and update columns therefore receive the same value.
                string sysdate = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                // This DELETE filters on REP_SHEET_ID and GROUP_ID only, so it removes every
                // cluster row of the group, not one cluster. For example, if a group holds
                // clusters A, B and C and only A and C are checked, one DELETE clears all three
                // rows and the insert loop then writes back A and C.
                cmd.CommandText = "DELETE FROM REP_CLUSTER_ROLE WHERE REP_SHEET_ID = :REP_SHEET_ID" +
                                  "  AND  GROUP_ID     = :GROUP_ID";
                                  
                foreach (var group  in model.clusterGroups)
                {

                    // One command object is reused for every statement, so parameters must be
                    // cleared before each execution; otherwise the previous iteration's values
                    // would be sent again.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", group.rep_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", group.group_id));
                    cmd.ExecuteNonQuery();
                }
                // 上記のDeleteで、チェックONになっている集計班のClusterIDで内容をInsertする
                cmd.CommandText = @"INSERT INTO REP_CLUSTER_ROLE(" +
                                    "  REP_SHEET_ID" +
                                    " ,CLUSTER_ID" +
                                    " ,GROUP_ID" +
                                    " ,SYS_REGIST_TERM" +
                                    " ,SYS_REGIST_USER" +
                                    " ,SYS_REGIST_TIME" +
                                    " ,SYS_UPDATE_TERM" +
                                    " ,SYS_UPDATE_USER" +
                                    " ,SYS_UPDATE_TIME" +
                                    ") VALUES (" +
                                    "  :REP_SHEET_ID" +
                                    " ,:CLUSTER_ID" +
                                    " ,:GROUP_ID" +
                                    " ,:SYS_REGIST_TERM" +
                                    " ,:SYS_REGIST_USER" +
                                    " , " + sysdate +
                                    " ,:SYS_UPDATE_TERM" +
                                    " ,:SYS_UPDATE_USER" +
                                    " , " + sysdate +
                                    ")";
                // This loop runs only after all deletes are done. An unchecked cluster therefore
                // ends with no row at all, while a checked cluster is written fresh with new
                // registration audit values.
                foreach(var group in model.clusterGroups)
                {

                    foreach (var cluster in group.clusters)
                    {
                       

                        // Unchecked clusters are skipped, so after the delete they stay absent
                        // from the table.
                        if (cluster.Chk)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", group.rep_sheet_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID", cluster.cluster_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", group.group_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                // The deletes and inserts are committed together. If any statement fails, the
                // catch block aborts the whole batch and rethrows the exception.
                tm.CommitTransaction(cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(cm);
                throw ex;
            }
        }
        /// <summary>
        /// REP_CLUSTER.INPUT_VALUEをもとに編集状態を更新する
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        public string AdjustEditStatus(int repTopId, string userId, bool isDbUpdate = true)
        {
            // No transaction is used here. The method returns the status it computed. It returns
            // an empty string when the report has no Approve clusters, and in that case it writes
            // nothing.
            try
            {
               string editStatus = string.Empty;

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                string sysdate = Common.GetNowSqlYYYYMMDDHHMISS(cm);
                StringBuilder sbQuery = new StringBuilder();

                sbQuery.Clear();
                sbQuery.Append(" SELECT");
                sbQuery.Append("  T2.input_value");
                sbQuery.Append(" FROM");
                sbQuery.Append("  REP_SHEET T1 INNER JOIN REP_CLUSTER T2 ON T1.rep_sheet_id = T2.rep_sheet_id");
                sbQuery.Append(" WHERE");
                // repTopId is an int formatted directly into the SQL text rather than bound as a
                // parameter.
                sbQuery.Append("     T1.rep_top_id = " + repTopId.ToString());
                sbQuery.Append(" AND T2.cluster_type = 'Approve'");

                cmd.Parameters.Clear();
                cmd.CommandText = sbQuery.ToString();
                // Only the first table of the returned DataSet is read: one row per Approve
                // cluster on any sheet of the report.
                using (var table = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                        // With no Approve clusters the method returns before building the UPDATE,
                        // so REP_TOP is left unchanged.
                        if (table.Rows.Count == 0)
                            return editStatus;

                        // The UPDATE is built once. Each branch below adds only the
                        // EDIT_REFER_STATUS parameter, after the three shared ones.
                        sbQuery.Clear();
                        sbQuery.Append("UPDATE REP_TOP");
                        sbQuery.Append(" SET   EDIT_REFER_STATUS  = :EDIT_REFER_STATUS");
                        sbQuery.Append("      ,SYS_UPDATE_TERM    = :SYS_UPDATE_TERM");
                        sbQuery.Append("      ,SYS_UPDATE_USER    = :SYS_UPDATE_USER");
                        sbQuery.Append("      ,SYS_UPDATE_TIME    = " + sysdate);
                        sbQuery.Append(" WHERE REP_TOP_ID = :REP_TOP_ID");

                        cmd.CommandText = sbQuery.ToString();
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("REP_TOP_ID", repTopId));
                        // The branches are tested in priority order: all rows '4', then any '3',
                        // then any '2', then any '0', and otherwise '1'. For example, inputs {4,4}
                        // give "4" if IsAllRequired passes and "1" if it does not; {4,3,2} gives
                        // "3"; {4,2,0} gives "2"; {4,1} gives "1". A null input_value never
                        // matches a Select filter, so a null row prevents the all-'4' case.
                        if (table.Select("input_value = '4' ").Length.Equals(table.Rows.Count))
                        {
                            //入力状態が承認処理済みのみのとき
                            if (IsAllRequired(repTopId, true))
                            {
                                //とりまとめシートのすべての必須ヘッダが入力済み
                                if (isDbUpdate)
                                {
                                    // When isDbUpdate is false, every branch still sets editStatus
                                    // but skips ExecuteNonQuery. This lets callers compute the
                                    // status without writing it.
                                    cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", "4"));
                                    cmd.ExecuteNonQuery();
                                }
                                editStatus = "4";
                            }
                            else
                            {
                                if (isDbUpdate)
                                {
                                    cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", "1"));
                                    cmd.ExecuteNonQuery();
                                }

                                editStatus = "1";
                            }
                        }
                        else if (table.Select("input_value = '3' ").Length > 0)
                        {
                            //入力状態が在庫照合済みが含まれていたとき
                            if (isDbUpdate)
                            {
                                // A single '3' row outranks any number of '2' or '0' rows.
                                cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", "3"));
                                cmd.ExecuteNonQuery();
                            }

                            editStatus = "3";
                        }
                        else if (table.Select("input_value = '2' ").Length > 0)
                        {
                            //入力状態が集計処理済みが含まれていたとき
                            if (isDbUpdate)
                            {
                                cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", "2"));
                                cmd.ExecuteNonQuery();
                            }
                            editStatus = "2";
                        }
                        else if (table.Select("input_value = '0' ").Length > 0)
                        {
                            //入力状態が未編集のとき
                            if (isDbUpdate)
                            {
                                // An all-unedited or mixed-with-'0' set is stored as "1", not "0".
                                cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", "1"));
                                cmd.ExecuteNonQuery();
                            }

                            editStatus = "1";
                        }
                        else
                        {
                            if (isDbUpdate)
                            {
                                // This branch also covers values that are not '0', '2', '3' or
                                // '4', and all-'4' sets that contain nulls. Each of these is
                                // stored as "1".
                                cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", "1"));
                                cmd.ExecuteNonQuery();
                            }

                            editStatus = "1";
                        }
                }
                return editStatus;
            }
            catch (Exception ex)
            {                      
                throw ex;
            }
        }

        /// <summary>
        /// ロック
        /// </summary>
        /// <param name="repTopId"></param>
        /// <param name="userId"></param>
        public bool GetLock(int repTopId, string userId)
        {
            try
            {
            // The result is true only when a rep_lock row for this report belongs to a different
            // user. The caller's own lock row is excluded by the user_id <> condition, so it never
            // counts.
            bool isLock = false;

            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = cm.GetConnection();

            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append(" SELECT count(1) FROM rep_lock");
            sbQuery.Append(" WHERE");
            sbQuery.Append("     rep_top_id = :rep_top_id");
            sbQuery.Append(" AND user_id <> :user_id");
            

            cmd.CommandText = sbQuery.ToString();

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));


            using (var table = CommandUtility.GetDataSet(cmd).Tables[0])
            {
            // count(1) always returns exactly one row. Its single value is parsed from its string
            // form.
            if (int.Parse(table.Rows[0][0].ToString())>0)
            {
                isLock = true;
            }
            }
            return isLock;
         }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 自動ロック
        /// </summary>
        /// <param name="repTopId"></param>
        /// <param name="userId"></param>
        public void AutoLock(int repTopId, string userId)
        {
            // The lock row is written in its own transaction on cm.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                string sysdate = Common.GetNowSqlYYYYMMDDHHMISS(cm);
                StringBuilder sbQuery = new StringBuilder();

                sbQuery.Append(" INSERT INTO rep_lock");
                sbQuery.Append(" (");
                sbQuery.Append("    rep_top_id");
                sbQuery.Append("  , user_id");
                sbQuery.Append("  , sys_regist_term");
                sbQuery.Append("  , sys_regist_user");
                sbQuery.Append("  , sys_regist_time");
                sbQuery.Append("  , sys_update_term");
                sbQuery.Append("  , sys_update_user");
                sbQuery.Append("  , sys_update_time");
                sbQuery.Append(" )");
                sbQuery.Append("  VALUES");
                sbQuery.Append(" (");
                sbQuery.Append("   :rep_top_id");
                sbQuery.Append("  ,:user_id");
                sbQuery.Append("  ,:sys_regist_term");
                sbQuery.Append("  ,:sys_regist_user");
                // The same SQL time expression is used for both the registration time and the
                // update time.
                sbQuery.Append("  ," + sysdate);
                sbQuery.Append("  ,:sys_update_term");
                sbQuery.Append("  ,:sys_update_user");
                sbQuery.Append("  ," + sysdate);
                sbQuery.Append(" )");


                cmd.CommandText = sbQuery.ToString();

                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));

                // If the INSERT fails, for example because the table rejects a duplicate row, the
                // catch block aborts the transaction and does not rethrow. The caller receives no
                // sign that the lock was not taken.
                cmd.ExecuteNonQuery();
                tm.CommitTransaction(cm);
            }
            catch
            {
                tm.AbortTransaction(cm);
            }
        }

        /// <summary>
        /// 自動ロック解除
        /// </summary>
        /// <param name="userId"></param>
        public void UnAutoLock(string userId)
        {
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                // Rows are deleted for every rep_top_id, not one report. Only rows that were both
                // registered by this user and locked by this user from this machine's name are
                // removed. The single USER_ID parameter is bound to both places it appears in the
                // SQL.
                cmd.CommandText = "DELETE FROM REP_LOCK WHERE user_id = :USER_ID AND sys_regist_user = :USER_ID AND sys_regist_term = :SYS_REGIST_TERM ";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("USER_ID", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", Environment.MachineName));
                cmd.ExecuteNonQuery();

                tm.CommitTransaction(cm);
            }
            catch
            {
                // As in AutoLock, a failure here is swallowed after the abort, so the lock rows
                // may remain without the caller being told.
                tm.AbortTransaction(cm);
            }
        }

        /// <summary>
        /// This method runs on the caller's command, connection and transaction and does not
        /// commit. It replaces the current report for orgId: it deletes that organization's rows
        /// and then inserts one new row, so afterwards this organization has a single row pointing
        /// to topId.
        /// </summary>
        private void InsertCurrent(DbCommand cmd, int topId, int orgId)
        {

            try
            {

                // The delete comes first so the insert does not add a second current row for the
                // same organization.
                cmd.CommandText = "DELETE FROM rep_current WHERE rep_top_org = :rep_top_org";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", orgId));
                cmd.ExecuteNonQuery();

                cmd.CommandText = "INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:rep_top_id, :rep_top_org)";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_org", orgId));

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown so the caller can abort its own transaction.
                throw ex;
            }

        }

    }
}
