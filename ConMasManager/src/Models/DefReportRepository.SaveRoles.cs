/*
 * Saves role settings for a def_top record and for the clusters of its sheets, using the
 * transaction manager on the shared connection manager cm. SaveRole rewrites the topic's DEF_ROLE
 * rows and records roleMode on def_top. It then uses AdjustClusterRole, GetCluserRoleCount and the
 * two delete helpers to drop def_cluster_role and def_cluster_refer rows that no longer fit the
 * topic's roles. SaveCluster and UpdateClusterRole rewrite cluster-level rows directly from an
 * edit model. Each public method reuses one DbCommand, resetting CommandText and the parameter
 * list before every statement, and the private helpers run on the command handed to them inside
 * the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using Ionic.Zip;

using System.Web;
namespace ConMasManager.Models
{
    #region 分析(帳票管理)データアクセスクラス
    public partial class DefReportRepository
    {
        /// <summary>
        /// 指定目次IDへのロール保存
        /// </summary>
        /// <param name="topId">目次ID</param>
        /// <param name="roles">ロール</param>
        /// <param name="roleMode">ロール設定モード</param>
        public void SaveRole(int topId, List<DefRoleWithGroupNamePath> roles, int roleMode) {

            // SaveRole works in one transaction on cm. It replaces every DEF_ROLE row of topId,
            // stamps def_top with roleMode, prunes both cluster tables and calls InvestAdminRole
            // before committing, so a failure at any step inside the try undoes the earlier
            // deletes as well.
            TransactionManager tm = new TransactionManager();
            ConMasUtility cmUtility = new ConMasUtility(cm);
            tm.BeginTransaction(cm);

            // The user ID is taken from the current HTTP request's identity, so SaveRole needs an
            // active request context. The same value is written as both registering and updating
            // user on every row.
            string loginUser = Common.GetUserID(System.Web.HttpContext.Current.User.Identity.Name);

            try {

                using (DbCommand cmd = DbFactory.CreateCommand()) {
                    cmd.Connection = cm.GetConnection();

                    string now = Common.GetNowSqlYYYYMMDDHHMISS(cm);
                    // nowDate is read once, so every DEF_ROLE row, the def_top update and the
                    // InvestAdminRole call get the same timestamp.
                    DateTime nowDate = DateTime.Now;

                    // 指定目次に紐づくロール情報を削除
                    cmd.CommandText = "DELETE FROM DEF_ROLE WHERE DEF_TOP_ID = " + topId.ToString();
                    // All existing rows of the topic are removed first, so the inserts below form
                    // the complete new set and a group left out of roles loses its row. With an
                    // empty roles list the topic ends with no DEF_ROLE rows.
                    cmd.ExecuteNonQuery();

                    // ロール情報Insert文Set
                    cmd.CommandText = "INSERT INTO DEF_ROLE("
                                        + "  DEF_TOP_ID "
                                        + " ,GROUP_ID "
                                        + " ,ROLE_DEF_READ "
                                        + " ,ROLE_DEF_UPDATE "
                                        + " ,ROLE_DEF_DELETE "
                                        + " ,ROLE_REP_CREATE "
                                        + " ,ROLE_REP_READ "
                                        + " ,ROLE_REP_UPDATE "
                                        + " ,ROLE_REP_DELETE "
                                        + " ,SYS_REGIST_TERM "
                                        + " ,SYS_REGIST_USER "
                                        + " ,SYS_REGIST_TIME "
                                        + " ,SYS_UPDATE_TERM "
                                        + " ,SYS_UPDATE_USER "
                                        + " ,SYS_UPDATE_TIME "
                                        + " ,role_rep_inherit_type "
                                        + ") VALUES ("
                                        + "   " + topId.ToString()
                                        + " ,:GROUP_ID "
                                        + " ,:ROLE_DEF_READ "
                                        + " ,:ROLE_DEF_UPDATE "
                                        + " ,:ROLE_DEF_DELETE "
                                        + " ,:ROLE_REP_CREATE "
                                        + " ,:ROLE_REP_READ "
                                        + " ,:ROLE_REP_UPDATE "
                                        + " ,:ROLE_REP_DELETE "
                                        + " ,:sys_regist_term "
                                        + " ,:sys_regist_user "
                                        + " ,:sys_regist_time "
                                        + " ,:sys_update_term "
                                        + " ,:sys_update_user "
                                        + " ,:sys_update_time "
                                        + " ,:role_rep_inherit_type "
                                        + ")";

                        // The INSERT text stays fixed through the loop and only the parameters
                        // change per role. roles must not be null: foreach over null throws, which
                        // aborts the transaction.
                        foreach(DefRoleWithGroupNamePath r in roles)
                        {
                            // いずれの権限も持たない場合はスキップ
                            if (r.role_def_read == false
                                    && r.role_def_update == false
                                    && r.role_def_delete == false
                                    && r.role_rep_create == false
                                    && r.role_rep_read == false
                                    && r.role_rep_update == false
                                    && r.role_rep_delete == false
                                )
                            {
                                // Only the def_* and rep_* flags are checked, so
                                // role_rep_inherit_type alone does not keep a row. Example: a
                                // group with every flag false but inherit true gets no row.
                                continue;
                            }

                            // The command is reused, so without clearing, the previous role's
                            // parameters would still be attached when the new ones are added.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", r.group_id));
                            // Each permission flag is stored as 1 for true and 0 for false.
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_READ", (r.role_def_read ? 1 : 0)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_UPDATE", (r.role_def_update ? 1 : 0)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_DELETE", (r.role_def_delete ? 1 : 0)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_CREATE", (r.role_rep_create ? 1 : 0)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_READ", (r.role_rep_read ? 1 : 0)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_UPDATE", (r.role_rep_update ? 1 : 0)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_DELETE", (r.role_rep_delete ? 1 : 0)));
                            // Registration and update columns get the same terminal, user and
                            // time, since every row here is newly inserted.
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", System.Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", loginUser));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", nowDate));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", System.Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", loginUser));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));

                            // With roleMode 0 the inherit column is stored as NULL whatever the
                            // role holds; any other roleMode stores it as 1 or 0. Example:
                            // roleMode 2 with inherit true stores 1, while roleMode 0 with inherit
                            // true stores NULL.
                            if (roleMode != 0) {
                                cmd.Parameters.Add(DbFactory.CreateParameter("role_rep_inherit_type", (r.role_rep_inherit_type ? 1 : 0)));
                            }
                            else {
                                cmd.Parameters.Add(DbFactory.CreateParameter("role_rep_inherit_type", DBNull.Value));
                            }

                            cmd.ExecuteNonQuery();
                        }

                    StringBuilder strSQL = new StringBuilder();

                    // 目次情報更新文Set
                    strSQL.Append(" UPDATE def_top SET");
                    strSQL.Append("  role_create_mode = :role_create_mode");
                    strSQL.Append(" ,sys_update_term = :sys_update_term");
                    strSQL.Append(" ,sys_update_user = :sys_update_user");
                    // The user name is looked up in mst_user with the same :sys_update_user value,
                    // so it becomes NULL when that ID has no mst_user row. The parameter appears
                    // twice in the text but is added once below.
                    strSQL.Append(" ,sys_update_user_name = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)");
                    strSQL.Append(" ,sys_update_time = :sys_update_time");
                    strSQL.Append(" WHERE def_top_id = :def_top_id");

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
                    // roleMode is saved as role_create_mode. It is the same value that chose
                    // between NULL and 1/0 for the inherit column above.
                    cmd.Parameters.Add(DbFactory.CreateParameter("role_create_mode", roleMode));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", System.Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", loginUser));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));

                    cmd.CommandText = strSQL.ToString();
                    cmd.ExecuteNonQuery();

                    // 管理側クラスター・参照側クラスターのロール調整
                    AdjustClusterRole(cmd, topId, roles, "role");
                    // Both tables are pruned against the same roles list, and this must happen
                    // before the counts below so that they see the pruned rows. With an empty
                    // roles list AdjustClusterRole does nothing, so cluster rows stay even though
                    // all DEF_ROLE rows were deleted.
                    AdjustClusterRole(cmd, topId, roles, "refer");

                    // 不要な参照側クラスターをさがす（管理側クラスターでロールが0件だった場合に参照側ロールも0件だった場合）
                    using (DataTable dtParentCount = GetCluserRoleCount(cmd, topId, "role"))
                    {
                        // Each table holds one row per sheet and cluster that still has rows in
                        // its table, with record_count as that row count.
                        using (DataTable dtChildCount = GetCluserRoleCount(cmd, topId, "refer"))
                        {
                            foreach (DataRow drChild in dtChildCount.Rows)
                            {
                                // A grouped query only returns clusters that have rows, so
                                // record_count is at least 1 here and on the parent rows, and
                                // these count checks pass for every returned row.
                                if (int.Parse(drChild["record_count"].ToString()) > 0)
                                {
                                    // Sheet and cluster IDs are matched by their string form. cnt
                                    // is therefore 0 exactly when def_cluster_role has no rows for
                                    // this sheet and cluster.
                                    int cnt = dtParentCount.Rows.OfType<DataRow>().Where(child => child["def_sheet_id"].ToString() == drChild["def_sheet_id"].ToString()
                                                                                                    && child["cluster_id"].ToString() == drChild["cluster_id"].ToString()
                                                                                                    && int.Parse(child["record_count"].ToString()) > 0).Count();
                                    if (cnt == 0)
                                    {
                                        // Removes the cluster's refer rows for every group.
                                        // Example: refer has sheet 10, cluster 2 with 3 rows and
                                        // role has nothing for sheet 10, cluster 2, so all 3 refer
                                        // rows are deleted.
                                        DeleteClusterRoleCluster(cmd, drChild, "refer");
                                    }
                                }
                            }
                        }
                    }

                    // 管理者の調整のキック
                    cmUtility.InvestAdminRole("def", topId, nowDate);

                    tm.CommitTransaction(cm);
                }
            }
            catch (Exception ex) {
                // Rolls back every delete and insert made so far in this call, then passes the
                // exception on to the caller.
                tm.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// 指定された目次配下の管理側クラスター・参照側クラスターのロールグループが
        /// 目次に指定されているロールグループの不足かどうかを確認し
        /// 不足している場合は指定された外部テーブルの該当レコードを削除する
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        /// <param name="topId">目次ID</param>
        /// <param name="roles">目次に指定されたロール</param>
        /// <param name="table">テーブル名</param>
        private void AdjustClusterRole(DbCommand cmd, int topId, List<DefRoleWithGroupNamePath> roles, string table)
        {
            // Reads every row of the chosen cluster table for the sheets under topId and deletes
            // those whose group lacks create, read and update report rights in roles. A null or
            // empty roles list skips the whole step, so nothing is deleted.
            if (roles != null && roles.Count > 0)
            {
                StringBuilder strSQL = new StringBuilder();

                // 目次配下のある管理側ももしくは参照側クラスターに紐づくロールグループとロールを取得
                strSQL.Append(" SELECT");
                strSQL.Append("  rl.def_sheet_id");
                strSQL.Append(" ,rl.cluster_id");
                strSQL.Append(" ,rl.group_id");
                strSQL.Append(" FROM");
                strSQL.Append("     def_top top INNER JOIN def_sheet sh ON top.def_top_id = sh.def_top_id");
                strSQL.Append("                 INNER JOIN def_cluster_{0} rl ON sh.def_sheet_id = rl.def_sheet_id");
                strSQL.Append(" WHERE");
                strSQL.Append("     top.def_top_id = :top_id");

                // table fills the def_cluster_{0} placeholder; the callers pass "role" or "refer",
                // giving def_cluster_role or def_cluster_refer.
                cmd.CommandText = string.Format(strSQL.ToString(), table);
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));

                // The result is loaded into a disconnected DataTable before any delete runs.
                // DeleteClusterRole can therefore overwrite cmd's text and parameters while this
                // loop still walks dt.
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // とってきたレコードに対して指定された目次のロールに存在しないロールでかつ作成可能・参照可能・更新可能のないものを削除する
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only role_rep_create, role_rep_read and role_rep_update count;
                        // role_rep_delete and the def flags do not. Example: group 4 with only
                        // role_rep_delete loses all its cluster rows, while group 4 with
                        // role_rep_read keeps them. A NULL group_id gives an empty string, which
                        // int.Parse rejects with a FormatException.
                        if (!roles.Exists(child => (child.role_rep_create || child.role_rep_read || child.role_rep_update)
                                                && child.group_id == int.Parse(dr["group_id"].ToString())))
                        {
                            DeleteClusterRole(cmd, dr, table);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delete命令を発行
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        /// <param name="dr">DataRow</param>
        private void DeleteClusterRole(DbCommand cmd, DataRow dr, string table)
        {
            // Deletes exactly one sheet, cluster and group combination from def_cluster_{table}.
            // The IDs come from a row of AdjustClusterRole's query and are parsed through their
            // string form, so they must be integers.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Clear();
            strSQL.Append(" DELETE FROM def_cluster_{0} WHERE def_sheet_id = :sheet_id");
            strSQL.Append("                               AND cluster_id = :cluster_id");
            strSQL.Append("                               AND group_id = :group_id");

            cmd.CommandText = string.Format(strSQL.ToString(), table);

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(dr["def_sheet_id"].ToString())));
            cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(dr["cluster_id"].ToString())));
            cmd.Parameters.Add(DbFactory.CreateParameter("group_id", int.Parse(dr["group_id"].ToString())));
            cmd.ExecuteNonQuery();

        }
        /// <summary>
        /// Delete命令を発行
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        /// <param name="dr">DataRow</param>
        private void DeleteClusterRoleCluster(DbCommand cmd, DataRow dr, string table)
        {
            // Leaves out the group condition that DeleteClusterRole has, so it removes the rows of
            // every group for that sheet and cluster. The row needs def_sheet_id and cluster_id
            // columns, as GetCluserRoleCount returns.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Clear();
            strSQL.Append(" DELETE FROM def_cluster_{0} WHERE def_sheet_id = :sheet_id");
            strSQL.Append("                               AND cluster_id = :cluster_id");

            cmd.CommandText = string.Format(strSQL.ToString(), table);

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(dr["def_sheet_id"].ToString())));
            cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(dr["cluster_id"].ToString())));
            cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// クラスターとロールの数を取得
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        /// <param name="table">テーブル名</param>
        /// <returns>クラスターとロールの数</returns>
        private DataTable GetCluserRoleCount(DbCommand cmd, int topId, string table)
        {
            // Returns one row per sheet and cluster under topId that has rows in
            // def_cluster_{table}. A cluster with no rows is absent from the result rather than
            // listed with a count of 0. The caller disposes the returned table.
            StringBuilder strSQL = new StringBuilder();

            // クラスターに紐づくロールグループの数
            strSQL.Append(" SELECT");
            strSQL.Append("  rl.def_sheet_id");
            strSQL.Append(" ,rl.cluster_id");
            strSQL.Append(" ,Count(1) AS record_count");
            strSQL.Append(" FROM");
            strSQL.Append("     def_top top INNER JOIN def_sheet sh ON top.def_top_id = sh.def_top_id");
            strSQL.Append("                 INNER JOIN def_cluster_{0} rl ON sh.def_sheet_id = rl.def_sheet_id");
            strSQL.Append(" WHERE");
            strSQL.Append("     top.def_top_id = :top_id");
            strSQL.Append(" GROUP BY");
            strSQL.Append("  rl.def_sheet_id");
            strSQL.Append(" ,rl.cluster_id");

            cmd.CommandText = string.Format(strSQL.ToString(), table);
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));

            // Only the first table of the returned set is used.
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// DB保存処理
        /// </summary>
        /// <param name="model">モデル</param>
        public void SaveCluster(DefReportEditClusterModel model, string userId) {

            // Replaces DEF_CLUSTER_ROLE rows for each sheet and group pair in model.clusterGroups,
            // then inserts a row for each checked cluster. userId is passed in by the caller
            // rather than read from the request, as SaveRole does.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try {
                using (DbCommand cmd = DbFactory.CreateCommand()) {
                cmd.Connection = cm.GetConnection();

                // now is spliced into the INSERT text for both time columns instead of being bound
                // as a parameter.
                string now = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                // Deletion is by sheet and group only, so every cluster of that group on the sheet
                // is cleared. Example: group 5 on sheet 10 had clusters 1 and 2; if only cluster 2
                // is checked, only cluster 2 remains afterwards.
                cmd.CommandText = "DELETE FROM DEF_CLUSTER_ROLE WHERE DEF_SHEET_ID = :DEF_SHEET_ID "
                                + " AND  GROUP_ID     = :GROUP_ID";

                // All deletes run before any insert, so a sheet and group pair listed twice cannot
                // wipe rows that were inserted for its earlier entry.
                foreach (DefClusterGroup group in model.clusterGroups) {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", group.def_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID",     group.group_id));
                    cmd.ExecuteNonQuery();
                }

                cmd.CommandText =
                         "INSERT INTO DEF_CLUSTER_ROLE("
                         + "  DEF_SHEET_ID "
                         + " ,CLUSTER_ID "
                         + " ,GROUP_ID "
                         + " ,SYS_REGIST_TERM "
                         + " ,SYS_REGIST_USER "
                         + " ,SYS_REGIST_TIME "
                         + " ,SYS_UPDATE_TERM "
                         + " ,SYS_UPDATE_USER "
                         + " ,SYS_UPDATE_TIME) VALUES ("
                         + "  :DEF_SHEET_ID "
                         + " ," + ":CLUSTER_ID "
                         + " ," + ":GROUP_ID "
                         + " ,:SYS_REGIST_TERM "
                         + " ,:SYS_REGIST_USER "
                         + " , " + now + " "
                         + " ,:SYS_UPDATE_TERM "
                         + " ,:SYS_UPDATE_USER "
                         + " , " + now + ")";

                foreach (DefClusterGroup group in model.clusterGroups) {
                    foreach (DefCluster cluster in group.clusters) {
                        // Unchecked clusters get no row, and a group with no checked cluster is
                        // left with no rows on that sheet.
                        if (cluster.Chk == false) {
                            continue;
                        }

                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", group.def_sheet_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID",   cluster.cluster_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID",     group.group_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                        cmd.ExecuteNonQuery();
                    }
                }
                }

                // The commit is still inside the try, so a failing commit also leads to the abort
                // and rethrow below.
                tm.CommitTransaction(cm);
            }
            catch (Exception ex) {
                tm.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// 分析クラスターのロール情報更新
        /// </summary>
        /// <param name="model">モデル</param>
        public void UpdateClusterRole(DefReportEditClusterModel model, string userId) {

            // Rewrites def_cluster_role and def_cluster_refer for every cluster in model.Clusters
            // on model.def_sheets[0] only. Three group ID lists decide the new rows: intIds are
            // inserted into def_cluster_refer and delReferIds into def_cluster_role.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try {

                // Both lists start empty, so a combination that no branch below matches leaves
                // each cluster with no rows in either table after the deletes. Examples are only
                // default groups, or all three lists empty.
                List<int> intIds = new List<int>();
                List<int> delReferIds = new List<int>();

                // A null list counts the same as an empty one. ClusterNoReferRoleGroups only
                // steers which branch runs; its IDs are never read. The IDs that are read go
                // through int.Parse, so a non-numeric one throws and aborts the transaction.
                bool hasDefault = model.ClusterDefaultRoleGroups != null && model.ClusterDefaultRoleGroups.Any();
                bool hasEdit = model.ClusterEditRoleGroups != null && model.ClusterEditRoleGroups.Any();
                bool hasNoRefer = model.ClusterNoReferRoleGroups != null && model.ClusterNoReferRoleGroups.Any();

                // Example: default {"3"} and edit {"7"} with no no-refer groups gives role rows
                // for 7 and no refer rows. Default {"3"} and no-refer {"9"} with no edit groups
                // gives refer rows for 3 and no role rows.
                if (hasDefault && hasEdit && !hasNoRefer) {
                    // 管理側に登録するグループ
                    delReferIds = (from c in model.ClusterEditRoleGroups select int.Parse(c)).ToList();
                }
                else if (hasDefault && hasNoRefer && !hasEdit) {
                    // 参照側に登録するグループ
                    intIds = (from c in model.ClusterDefaultRoleGroups select int.Parse(c)).ToList();
                }
                else if (hasEdit && hasNoRefer) {
                    // Example: edit {"7"} and no-refer {"9"} give role rows for 7. Refer rows get
                    // the default IDs if there are any, so default {"3"} gives refer 3; without
                    // default groups refer gets 7.
                    delReferIds = (from c in model.ClusterEditRoleGroups select int.Parse(c)).ToList();

                    if (!hasDefault) {
                        intIds = (from c in model.ClusterEditRoleGroups select int.Parse(c)).ToList();
                    }
                    else {
                        intIds = (from c in model.ClusterDefaultRoleGroups select int.Parse(c)).ToList();
                    }
                }

                using (DbCommand cmd = DbFactory.CreateCommand()) {
                    cmd.Connection = cm.GetConnection();
                    // One DateTime is taken, so every row inserted in this call carries the same
                    // registration and update time.
                    DateTime now = DateTime.Now;

                    // The {0} placeholder is filled with def_cluster_role or def_cluster_refer per
                    // statement, so one delete template and one insert template serve both tables.
                    StringBuilder sbDeleteReader = new StringBuilder();
                    sbDeleteReader.Append(" DELETE FROM {0}");
                    sbDeleteReader.Append(" WHERE def_sheet_id   = :def_sheet_id");
                    sbDeleteReader.Append("   AND cluster_id     = :cluster_id");

                    StringBuilder sbInsertReader = new StringBuilder();
                    sbInsertReader.Append(" INSERT INTO {0}");
                    sbInsertReader.Append(" (");
                    sbInsertReader.Append("   DEF_SHEET_ID");
                    sbInsertReader.Append("  ,CLUSTER_ID");
                    sbInsertReader.Append("  ,GROUP_ID");
                    sbInsertReader.Append("  ,SYS_REGIST_TERM");
                    sbInsertReader.Append("  ,SYS_REGIST_USER");
                    sbInsertReader.Append("  ,SYS_REGIST_TIME");
                    sbInsertReader.Append("  ,SYS_UPDATE_TERM");
                    sbInsertReader.Append("  ,SYS_UPDATE_USER");
                    sbInsertReader.Append("  ,SYS_UPDATE_TIME");
                    sbInsertReader.Append(" ) VALUES (");
                    sbInsertReader.Append("   :def_sheet_id");
                    sbInsertReader.Append("  ,:cluster_id");
                    sbInsertReader.Append("  ,:group_id");
                    sbInsertReader.Append("  ,:SYS_REGIST_TERM");
                    sbInsertReader.Append("  ,:SYS_REGIST_USER");
                    sbInsertReader.Append("  ,:SYS_REGIST_TIME");
                    sbInsertReader.Append("  ,:SYS_UPDATE_TERM");
                    sbInsertReader.Append("  ,:SYS_UPDATE_USER");
                    sbInsertReader.Append("  ,:SYS_UPDATE_TIME");
                    sbInsertReader.Append(" )");

                    foreach (def_cluster cluster in model.Clusters) {
                        cmd.Parameters.Clear();
                        // Every cluster is written against the first sheet only; an empty
                        // def_sheets list throws and aborts the transaction.
                        cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", model.def_sheets[0].def_sheet_id));
                        // Both deletes below share these two parameters, so the deletes must run
                        // before the insert loops, which clear and replace them.
                        cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));

                        // 管理側のロールをDELETE
                        cmd.CommandText = string.Format(sbDeleteReader.ToString(), "def_cluster_role");
                        // Both tables are cleared for the cluster before inserting, so the result
                        // is exactly the computed lists and not a merge with the old rows.
                        cmd.ExecuteNonQuery();

                        // 参照側のロールをDELETE
                        cmd.CommandText = string.Format(sbDeleteReader.ToString(), "def_cluster_refer");
                        cmd.ExecuteNonQuery();

                        // 参照側のロールをINSERT
                        foreach (int id in intIds) {
                            // The parameters are rebuilt for each insert because the delete
                            // parameter set holds only the sheet and cluster IDs.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", model.def_sheets[0].def_sheet_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("group_id", id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", now));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", now));

                            // 参照側
                            cmd.CommandText = string.Format(sbInsertReader.ToString(), "def_cluster_refer");
                            cmd.ExecuteNonQuery();
                        }

                        // 管理側のロールをINSERT
                        foreach (int id in delReferIds) {
                            cmd.Parameters.Clear();
                            cmd.Parameters.Clear();
                            // The parameter set is the same as for the refer insert; only the
                            // target table differs.
                            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", model.def_sheets[0].def_sheet_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("group_id", id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", now));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", now));

                            // 管理側
                            cmd.CommandText = string.Format(sbInsertReader.ToString(), "def_cluster_role");
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                // Commits the deletes and inserts of all clusters together.
                tm.CommitTransaction(cm);
            }
            catch (Exception ex) {
                // Undoes every cluster already rewritten in this call, then rethrows.
                tm.AbortTransaction(cm);
                throw ex;
            }
        }


    }
    #endregion
}
