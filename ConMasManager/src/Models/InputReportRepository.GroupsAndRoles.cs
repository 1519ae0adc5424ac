/*
 * Reads and writes group, role and cluster-permission data for report sheets through the `cm`
 * connection manager, using one `DbCommand` per public call. `FindRole` is the central query:
 * `FindClusterGroup` and `SetClusterRole` both start from its group list, narrow it to groups
 * holding report update (or read) rights, and then match those groups against the
 * `REP_CLUSTER_ROLE` (edit) and `REP_CLUSTER_REFER` (refer) rows of one sheet. `UpdateClusterRole`
 * writes those two tables back inside a transaction, deleting every existing row for each cluster
 * before inserting the new group lists. `FindReference` and `FindGroup` map whole tables into
 * model lists, and `FindReference` pads its result to at least ten rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ConMasManager.Models
{
    /// <summary>
    /// 入力用帳票モデルのリポジトリ
    /// </summary>
    public partial class InputReportRepository
    {
        /// <summary>
        /// 選択された帳票の入力用詳細画面で使用するクラスタ グループの一覧を取得します。
        /// </summary>
        /// <param name="isDetail">表示権限がないグループを除外するかどうか。 true なら除外し、 false なら除外しない。</param>
        /// <param name="rep_top_id">ラベルID</param>
        /// <param name="rep_sheet_id">帳票ID</param>
        /// <param name="groupId">グループID</param>
        /// <returns>クラスタ グループの一覧</returns>
        public List<RepClusterGroup> FindClusterGroup(Boolean isDetail, Int32 rep_top_id, Int32 rep_sheet_id, Int32 groupId = -1)
        {
            // Builds one `RepClusterGroup` per group that has report update rights on
            // `rep_top_id`, each holding that group's clusters on the sheet. `CHK` is true when
            // the group has a `REP_CLUSTER_ROLE` row for the cluster. With `isDetail` true, only
            // those clusters are kept, so a group with no edit rows gets an empty cluster list
            // rather than being dropped.
            try
            {
                // コマンドの準備
                using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                command.Connection = this.cm.GetConnection();

                #region 追加WHERE句

                // 追加WHERE句
                string addWhere = string.Empty;

                // 詳細の場合
                if (isDetail)
                {
                    // 表示権限を持たないグループは除く
                    addWhere += " AND B.GROUP_ID IS NOT NULL";
                }

                #endregion

                #region コマンドテキストの作成

                // SQLの作成
                command.CommandText = "SELECT A.*"
                                    + "      ,:GROUP_ID AS GROUP_ID"
                                    + "      ,CASE WHEN B.GROUP_ID IS NOT NULL THEN TRUE"
                                    + "       ELSE FALSE"
                                    + "       END AS CHK"
                                    + " FROM"
                                    + "  REP_CLUSTER AS A"
                                    + " LEFT JOIN REP_CLUSTER_ROLE AS B"
                                    + "         ON"
                                    + "          A.REP_SHEET_ID = B.REP_SHEET_ID"
                                    + "         AND A.CLUSTER_ID   = B.CLUSTER_ID"
                                    + "         AND B.GROUP_ID     = :GROUP_ID"
                                    + " WHERE A.REP_SHEET_ID = :REP_SHEET_ID"
                                    + addWhere
                                    + " ORDER BY A.CLUSTER_ID";
            
                #endregion

                #region SQLの実行

                // 帳票の更新権限を持つグループを取得
                List<ConMasManager.Models.RepRoleWithGroupNamePath> roles = this.FindRole(true, rep_top_id, -1).Where(q => q.role_rep_update).ToList();

                // クラスタ グループのインスタンス
                List<ConMasManager.Models.RepClusterGroup> bases = new List<ConMasManager.Models.RepClusterGroup>();

                // The command text is fixed before the loop, and only the parameters change per
                // group. If no group has update rights, or `groupId` matches none of them, the
                // loop never runs and an empty list is returned.
                foreach (RepRoleWithGroupNamePath role in roles)
                {
                    // groupId 引数を使用する場合は該当しないグループは無視する
                    if (groupId > -1 && role.group_id != groupId) continue;

                    // パラメータのクリア
                    command.Parameters.Clear();

                    // パラメータの追加
                    command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("GROUP_ID", role.group_id));
                    // `:GROUP_ID` appears twice in the SQL, in the select list and in the join
                    // condition. Both occurrences take this one parameter, and `Clear` above keeps
                    // the previous group's value from lingering.
                    command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("REP_SHEET_ID", rep_sheet_id));

                    // クラスタ基礎モデルのインスタンス
                    List<ConMasManager.Models.RepClusterWithCheck> clusters = new List<ConMasManager.Models.RepClusterWithCheck>();

                    // One round trip per group. The returned table is fully loaded, so the command
                    // can be reused on the next pass.
                    using (System.Data.DataTable table = Wellarix.Standard.Db.CommandUtility.GetDataSet(command).Tables[0])
                    {
                        foreach (System.Data.DataRow row in table.Rows)
                        {
                            ConMasManager.Models.RepClusterWithCheck cluster = new RepClusterWithCheck();
                            // Every column goes through `ToString` and `Parse`, so a NULL in a
                            // numeric or time column becomes an empty string and makes the parse
                            // throw, which aborts the whole call.
                            cluster.rep_sheet_id = Int32.Parse(row["REP_SHEET_ID"].ToString());
                            cluster.cluster_id = Int32.Parse(row["CLUSTER_ID"].ToString());
                            cluster.cluster_name = row["CLUSTER_NAME"].ToString();
                            cluster.cluster_type = row["CLUSTER_TYPE"].ToString();
                            cluster.input_parameter = row["INPUT_PARAMETER"].ToString();
                            cluster.left_position = row["LEFT_POSITION"].ToString();
                            cluster.right_position = row["RIGHT_POSITION"].ToString();
                            cluster.top_position = row["TOP_POSITION"].ToString();
                            cluster.bottom_position = row["BOTTOM_POSITION"].ToString();
                            cluster.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                            cluster.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                            cluster.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                            cluster.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                            cluster.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                            cluster.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                            // `CHK` comes from the CASE expression, and its text form must parse
                            // as a boolean for `Boolean.Parse` to accept it.
                            cluster.Chk = Boolean.Parse(row["CHK"].ToString());

                            clusters.Add(cluster);
                        }
                    }

                    // クラスタ グループを作成する
                    ConMasManager.Models.RepClusterGroup nebula = new RepClusterGroup();
                    // Group identity and name path come from the `FindRole` row rather than from
                    // the cluster query. The sheet id is the caller's argument.
                    nebula.rep_top_id = role.rep_top_id;
                    nebula.group_id = role.group_id;
                    nebula.group_name_path = role.group_name_path;
                    nebula.rep_sheet_id = rep_sheet_id;
                    nebula.clusters = clusters;

                    bases.Add(nebula);
                }

                #endregion

                // Groups appear in the order `FindRole` returned them (group name path, then group
                // id), and clusters within each group are ordered by `CLUSTER_ID`.
                return bases;
                }
            }
            catch (Exception e)
            {
                // Any database or parse failure is passed on to the caller; nothing is swallowed
                // here.
                throw e;
            }
        }

        /// <summary>
        /// 選択した帳票の参照特殊項目の一覧を取得する。
        /// </summary>
        /// <param name="rep_sheet_id">選択した帳票ID</param>
        /// <returns>選択した帳票の参照特殊項目の一覧</returns>
        public List<rep_reference> FindReference(Int32 rep_sheet_id)
        {
            // Returns the sheet's reference items ordered by `DIPLAY_NUMBER`, each with its
            // document role attached. Blank placeholder rows are then appended until there are ten
            // entries.
            try
            {

                // コマンド
                using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                command.Connection = this.cm.GetConnection();

                #region SQLの作成

                // SQLの作成
                command.CommandText = "SELECT * FROM"
                                    + "  REP_REFERENCE"
                                    + " WHERE REP_SHEET_ID = :REP_SHEET_ID"
                                    + " ORDER BY DIPLAY_NUMBER";

                // パラメータの追加
                command.Parameters.Clear();
                command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("REP_SHEET_ID", rep_sheet_id));
                #endregion


                List<rep_reference> references = new List<rep_reference>();

                // documentRefリポジトリ
                DefReportRepository repdocRepo = new DefReportRepository(this.cm);

                // The result set is fully loaded before the loop. That is what lets
                // `GetDocumentRole` reuse the same command object inside the loop without
                // disturbing the rows being read.
                using (System.Data.DataTable table = Wellarix.Standard.Db.CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        rep_reference reference = new rep_reference();
                        reference.rep_sheet_id = Int32.Parse(row["REP_SHEET_ID"].ToString());
                        reference.reference_id = Int32.Parse(row["REFERENCE_ID"].ToString());
                        reference.reference_type = row["REFERENCE_TYPE"].ToString();
                        reference.reference_name = row["REFERENCE_NAME"].ToString();
                        reference.reference_value = row["REFERENCE_VALUE"].ToString();
                        // A `DataRow` column holds `DBNull` rather than null, and `DBNull` renders
                        // as an empty string. The inner empty-string test is therefore what skips
                        // a missing `DOCUMENT_ID`, leaving `document_id` at whatever the new
                        // object starts with.
                        if (row["DOCUMENT_ID"] != null)
                        {
                            if (row["DOCUMENT_ID"].ToString() != "")
                            {
                                reference.document_id = Int32.Parse(row["DOCUMENT_ID"].ToString());
                            }
                        }
                        // `DIPLAY_NUMBER` and the audit columns must be non-null, or the parse
                        // throws.
                        reference.diplay_number = Int32.Parse(row["DIPLAY_NUMBER"].ToString());
                        reference.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                        reference.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        reference.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        reference.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                        reference.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        reference.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                        // ドキュメントの権限も取得する
                        reference.document_refer = repdocRepo.GetDocumentRole(command, reference.document_id);

                        // Each loaded row carries the document role fetched just above through
                        // `repdocRepo` with the shared command. Placeholder rows added below get
                        // no document role.
                        references.Add(reference);
                    }
                }

                // 表示件数が10件未満の場合は10件になるように行を補填する
                if (references.Count < 10)
                {
                    // 参照特殊項目ID
                    Int32 referenceId = 0;
                    // Placeholder ids continue from the highest loaded `reference_id`, not from
                    // the row count. For example, three rows with ids 2, 5 and 7 produce
                    // placeholders 8 through 14 (seven rows). With no rows, the ids run 1 through
                    // 10. With ten or more rows, nothing is added.
                    if(references.Count > 0) referenceId = references.Max(child=>child.reference_id);
                    

                    // 新規データの作成
                    for (Int32 i = references.Count; i < 10; i++)
                    {
                        // Incremented before use, so the first placeholder is always one above the
                        // start value.
                        referenceId++;

                        // インスタンスの作成
                        ConMasManager.Models.rep_reference reference = new rep_reference();
                        reference.rep_sheet_id = rep_sheet_id;
                        reference.reference_id = referenceId;
                        reference.reference_type = string.Empty;
                        reference.reference_name = string.Empty;
                        reference.reference_value = string.Empty;
                        // A placeholder's display number equals its id, so it can differ from the
                        // numbering of the loaded rows.
                        reference.diplay_number = referenceId;
                        // Placeholder audit fields take the local machine name and the current
                        // time, with empty users, because they have never been stored.
                        reference.sys_regist_term = System.Environment.MachineName;
                        reference.sys_regist_user = string.Empty;
                        reference.sys_regist_time = DateTime.Now;
                        reference.sys_update_term = System.Environment.MachineName;
                        reference.sys_update_user = string.Empty;
                        reference.sys_update_time = DateTime.Now;

                        references.Add(reference);
                    }
                }

                return references;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// グループテーブルからすべてのデータを取得する
        /// </summary>
        /// <returns>グループテーブルからすべて</returns>
        public List<mst_group> FindGroup()
        {
            // Loads every `MST_GROUP` row ordered by `GROUP_NAME_PATH`, with no filter. An empty
            // table gives an empty list.
            try
            {
                using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                command.Connection = this.cm.GetConnection();

                // SQLの作成
                command.CommandText = "SELECT * FROM"
                                    + "  MST_GROUP"
                                    + " ORDER BY GROUP_NAME_PATH";

                List<mst_group> groups = new List<mst_group>();
                using (System.Data.DataTable table = Wellarix.Standard.Db.CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        mst_group group = new mst_group();
                        group.group_id = Int32.Parse(row["GROUP_ID"].ToString());
                        group.group_name_path = row["GROUP_NAME_PATH"].ToString();
                        group.upper_group_id = Int32.Parse(row["UPPER_GROUP_ID"].ToString());
                        // Each permission flag is true only when the stored integer is exactly 1.
                        // Any other number gives false, and a NULL or non-numeric value makes
                        // `Int32.Parse` throw.
                        group.role_mst_read = Int32.Parse(row["ROLE_MST_READ"].ToString()) == 1 ? true : false;
                        group.role_mst_update = Int32.Parse(row["ROLE_MST_UPDATE"].ToString()) == 1 ? true : false;
                        group.role_mst_create = Int32.Parse(row["ROLE_MST_CREATE"].ToString()) == 1 ? true : false;
                        group.role_mst_delete = Int32.Parse(row["ROLE_MST_DELETE"].ToString()) == 1 ? true : false;
                        group.role_def_read = Int32.Parse(row["ROLE_DEF_READ"].ToString()) == 1 ? true : false;
                        group.role_def_update = Int32.Parse(row["ROLE_DEF_UPDATE"].ToString()) == 1 ? true : false;
                        group.role_def_create = Int32.Parse(row["ROLE_DEF_CREATE"].ToString()) == 1 ? true : false;
                        group.role_def_delete = Int32.Parse(row["ROLE_DEF_DELETE"].ToString()) == 1 ? true : false;
                        group.role_rep_create = Int32.Parse(row["ROLE_REP_CREATE"].ToString()) == 1 ? true : false;
                        group.role_rep_read = Int32.Parse(row["ROLE_REP_READ"].ToString()) == 1 ? true : false;
                        group.role_rep_update = Int32.Parse(row["ROLE_REP_UPDATE"].ToString()) == 1 ? true : false;
                        group.role_rep_delete = Int32.Parse(row["ROLE_REP_DELETE"].ToString()) == 1 ? true : false;
                        group.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                        group.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        group.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        group.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                        group.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        group.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());

                        groups.Add(group);
                    }
                }

                // 取得した内容を返す
                return groups;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 指定したクラスタ基礎情報の一覧にクラスタ権限を設定する。
        /// </summary>
        /// <param name="topId">ラベルID</param>
        /// <param name="sheetId">帳票ID</param>
        /// <param name="clusters">クラスタ基礎情報の一覧</param>
        public void SetClusterRole(Int32 topId, Int32 sheetId, List<rep_cluster> clusters)
        {
            // Fills the three group lists and `IsClusterRole` on each passed cluster, mutating the
            // caller's objects; nothing is returned. One query reads every edit and refer row for
            // the sheet, and each cluster is then sorted in memory against the groups that have
            // read or update rights on `topId`.
            try
            {
                // コマンドの準備
                using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                command.Connection = this.cm.GetConnection();

                #region コマンドテキストの作成

                // The inner UNION ALL tags edit rows from `rep_cluster_role` as `role_type` '0'
                // and refer rows from `rep_cluster_refer` as '1'. This lets one table hold both
                // kinds, and a group can appear under both tags for the same cluster.
                StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(" SELECT");
                sb.Append("   tbl.role_type");
                sb.Append("  ,tbl.rep_sheet_id");
                sb.Append("  ,tbl.cluster_id");
                sb.Append("  ,tbl.group_id");
                sb.Append(" FROM");
                sb.Append("  (");
                sb.Append("   SELECT");
                sb.Append("     '0' AS role_type");
                sb.Append("    ,rep_sheet_id");
                sb.Append("    ,cluster_id");
                sb.Append("    ,group_id");
                sb.Append("   FROM");
                sb.Append("     rep_cluster_role");
                sb.Append("   WHERE");
                sb.Append("       rep_sheet_id = :sheet_id");
                sb.Append("   UNION ALL");
                sb.Append("   SELECT");
                sb.Append("     '1' AS role_type");
                sb.Append("    ,rep_sheet_id");
                sb.Append("    ,cluster_id");
                sb.Append("    ,group_id");
                sb.Append("   FROM");
                sb.Append("     rep_cluster_refer");
                sb.Append("   WHERE");
                sb.Append("       rep_sheet_id = :sheet_id");
                sb.Append("  ) tbl");
                sb.Append("  ORDER BY ");
                sb.Append("   tbl.rep_sheet_id");
                sb.Append("  ,tbl.cluster_id");
                sb.Append("  ,tbl.group_id");

                // パラメータの追加
                command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("sheet_id", sheetId));

                // The single `sheet_id` parameter serves both halves of the UNION, since both
                // reference `:sheet_id`.
                command.CommandText = sb.ToString();

                #endregion

                // `allRoles` is built once and shared across all clusters. `SetCustomRole` is
                // called on it before any cluster is processed, so the per-cluster filters below
                // see whatever that call leaves in the list.
                using (System.Data.DataTable table = Wellarix.Standard.Db.CommandUtility.GetDataSet(command).Tables[0])
                {
                    // 当代表トップで参照、編集権限を持つグループの一覧
                    List<ConMasManager.Models.RepRoleWithGroupNamePath> allRoles = this.FindRole(true, topId, -1).Where(q => q.role_rep_update || q.role_rep_read).ToList();

                    // カスタム項目選択
                    this.SetCustomRole(topId, allRoles);

                    // The `cluster_id` values are concatenated into `DataTable.Select` filter
                    // strings as integers. The `group_id` column must be typed as `Int32` for the
                    // `Field<Int32>` reads below.
                    foreach (ConMasManager.Models.rep_cluster cluster in clusters)
                    {
                        var allEditRole = table.Select(" role_type = '0' AND cluster_id = " + cluster.cluster_id.ToString());
                        var allReferRole = table.Select(" role_type = '1' AND cluster_id = " + cluster.cluster_id.ToString());

                        // With refer rows but no edit rows, every group lacking a refer row is put
                        // in the no-refer list. With both kinds of rows, only groups in neither
                        // set go there. With no refer rows, `ClusterRoleNoReferGroup` keeps the
                        // value the caller gave it, and that value is read by `Contains` below.
                        // Example: `allRoles` is groups 1, 2 and 3, and the cluster has refer rows
                        // for groups 1 and 2 only, so the no-refer list becomes group 3.
                        if (allEditRole.Count() == 0 && allReferRole.Count() > 0)
                        {
                            // メソッド外でクラスタ権限を設定、デフォルト項目(編集参照不可)参照専用クラスタ権限を持つ(最初は参照不可クラスタ権限を持っているグループ)
                            cluster.ClusterRoleNoReferGroup = allRoles.Where(role => !allReferRole.Any(rr => rr.Field<Int32>("group_id") == role.group_id)).ToList();
                        }
                        else if (allEditRole.Count() > 0 && allReferRole.Count() > 0)
                        {
                            // メソッド外でクラスタ権限を設定、デフォルト項目(編集参照不可)のみクラスタ権限を持つ(最初は参照、編集不可クラスタ権限を持っているグループ)
                            cluster.ClusterRoleNoReferGroup = allRoles.Where(role => !allReferRole.Any(rr => rr.Field<Int32>("group_id") == role.group_id) && !allEditRole.Any(er => er.Field<Int32>("group_id") == role.group_id)).ToList();
                        }

                        // メソッド外でクラスタ権限を設定、デフォルト項目(編集権限のみ付与)クラスタ権限を持つ(最初は編集権限のみクラスタ権限を持っているグループ)
                        if (allEditRole.Count() == 0)
                        {
                            // Without edit rows, every remaining group with update rights counts
                            // as an editor. Continuing the example, groups 1 and 2 land here if
                            // both have update rights.
                            cluster.ClusterRoleEditGroup = allRoles.Where(role => !cluster.ClusterRoleNoReferGroup.Contains(role) && role.role_rep_update == true).ToList();
                        }
                        else
                        {
                            // With edit rows, a group must both have an edit row for this cluster
                            // and hold update rights. A group with an edit row but no update right
                            // falls through to the refer list.
                            cluster.ClusterRoleEditGroup = allRoles.Where(role => !cluster.ClusterRoleNoReferGroup.Contains(role) && allEditRole.Any(er => er.Field<Int32>("group_id") == role.group_id) && role.role_rep_update == true).ToList();
                        }

                        // メソッド外でクラスタ権限を設定、その他追加項目(編集参照可あるいは参照のみ)クラスタ権限を持つ
                        cluster.ClusterRoleReferGroup = allRoles.Where(role => (!cluster.ClusterRoleNoReferGroup.Contains(role) && !cluster.ClusterRoleEditGroup.Contains(role))).ToList();

                        // クラスタ権限設定の有無
                        cluster.IsClusterRole = true;
                        // The cluster is marked as having no cluster-level permission only when
                        // neither table has any row for it. In that case the lists above were
                        // still computed from the default rules.
                        if (table.Select(" cluster_id = " + cluster.cluster_id.ToString()).Count() == 0) cluster.IsClusterRole = false;
                    }
                }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 指定したクラスタ情報の権限を更新する。
        /// </summary>
        /// <param name="model">入力用帳票の入力用編集画面のモデル</param>
        /// <param name="userId">ログイン ID</param>
        /// <returns>権限を更新した場合は true、そうでなければ false</returns>
        public bool UpdateClusterRole(InputReportEditClusterModel model, string userId)
        {
            // The transaction starts before the try block, so `AbortTransaction` in the catch
            // always has an open transaction to roll back.
            Wellarix.Standard.Db.TransactionManager tm = new Wellarix.Standard.Db.TransactionManager();
            tm.BeginTransaction(this.cm);

            // Never set to false here. The method either returns true after commit or throws.
            Boolean result = true;

            try
            {
                #region 権限リスト

                List<int> DefaultRoles = new List<int>();
                List<int> EditRoles = new List<int>();
                // The posted group-id lists decide what gets inserted. Combinations not matched by
                // any branch, including the first one, leave both lists empty, so every cluster
                // ends up with all its edit and refer rows deleted and none re-inserted.
                if (model.ClusterEditRoleGroups == null && model.ClusterNoReferRoleGroups == null)
                {
                    // Both edit and no-refer lists absent: nothing is collected.
                    ;
                }
                else if (model.ClusterDefaultRoleGroups != null && model.ClusterDefaultRoleGroups.Count() > 0 &&
                         model.ClusterEditRoleGroups != null && model.ClusterEditRoleGroups.Count() > 0 &&
                         (model.ClusterNoReferRoleGroups == null || model.ClusterNoReferRoleGroups.Count() == 0))
                {
                    // 編集権限
                    foreach (string editRoleGroupId in model.ClusterEditRoleGroups)
                    {
                        // Default plus edit with no no-refer groups: only edit rows are written,
                        // and no refer rows at all.
                        EditRoles.Add(int.Parse(editRoleGroupId));
                    }
                }
                else if (model.ClusterDefaultRoleGroups != null && model.ClusterDefaultRoleGroups.Count() > 0 &&
                         model.ClusterNoReferRoleGroups != null && model.ClusterNoReferRoleGroups.Count() > 0 &&
                         (model.ClusterEditRoleGroups == null || model.ClusterEditRoleGroups.Count() == 0))
                {
                    // デフォルト項目権限 → 元データがデフォルト項目権限
                    foreach (string defaultRoleGroupId in model.ClusterDefaultRoleGroups)
                    {
                        // Default plus no-refer with no edit groups: the default groups are
                        // written as refer rows only.
                        DefaultRoles.Add(int.Parse(defaultRoleGroupId));
                    }
                }
                else if (model.ClusterEditRoleGroups != null && model.ClusterEditRoleGroups.Count() > 0 &&
                         model.ClusterNoReferRoleGroups != null && model.ClusterNoReferRoleGroups.Count() > 0)
                {
                    // Edit and no-refer both present. Without a default list, each edit group gets
                    // both an edit row and a refer row. For example, edit groups "4" and "7" yield
                    // `EditRoles` {4, 7} and `DefaultRoles` {4, 7}.
                    if (model.ClusterDefaultRoleGroups == null)
                    {
                        // 編集権限、デフォルト項目権限(但し、元データにデフォルト項目権限無)として扱う
                        foreach (string editRoleGroupId in model.ClusterEditRoleGroups)
                        {
                            EditRoles.Add(int.Parse(editRoleGroupId));
                            DefaultRoles.Add(int.Parse(editRoleGroupId));
                        }
                    }
                    else
                    {
                        // 編集権限
                        foreach (string editRoleGroupId in model.ClusterEditRoleGroups)
                            EditRoles.Add(int.Parse(editRoleGroupId));

                        // デフォルト権限
                        if (model.ClusterDefaultRoleGroups != null)
                        {
                            // With a default list, the default groups become refer rows
                            // independently of the edit groups.
                            foreach (string defaultRoleGroupId in model.ClusterDefaultRoleGroups)
                                DefaultRoles.Add(int.Parse(defaultRoleGroupId));
                        }
                    }
                }

                #endregion

                // コマンドの準備
                using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                    // A non-numeric group id has already thrown inside `int.Parse` above, within
                    // the try, so the transaction is rolled back before any SQL runs.
                    command.Connection = this.cm.GetConnection();

                    // One timestamp is taken so every row written in this call shares the same
                    // registration and update time.
                    DateTime dt = DateTime.Now;

                    #region SQLの作成(Delete)

                    // The `{0}` placeholder is filled with `rep_cluster_role` or
                    // `rep_cluster_refer` through `string.Format`, so one statement template
                    // serves both tables.
                    StringBuilder query = new StringBuilder();
                    query.Append(" DELETE FROM {0}");
                    query.Append(" WHERE rep_sheet_id   = :rep_sheet_id");
                    query.Append("   AND cluster_id     = :cluster_id");

                    #endregion

                    #region SQLの作成(Insert)

                    // The INSERT template is used for both tables as well, which relies on both
                    // tables having these same column names.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" INSERT INTO {0}");
                    sb.Append(" (");
                    sb.Append("   REP_SHEET_ID");
                    sb.Append("  ,CLUSTER_ID");
                    sb.Append("  ,GROUP_ID");
                    sb.Append("  ,SYS_REGIST_TERM");
                    sb.Append("  ,SYS_REGIST_USER");
                    sb.Append("  ,SYS_REGIST_TIME");
                    sb.Append("  ,SYS_UPDATE_TERM");
                    sb.Append("  ,SYS_UPDATE_USER");
                    sb.Append("  ,SYS_UPDATE_TIME");
                    sb.Append(" ) VALUES (");
                    sb.Append("   :rep_sheet_id");
                    sb.Append("  ,:cluster_id");
                    sb.Append("  ,:group_id");
                    sb.Append("  ,:SYS_REGIST_TERM");
                    sb.Append("  ,:SYS_REGIST_USER");
                    sb.Append("  ,:SYS_REGIST_TIME");
                    sb.Append("  ,:SYS_UPDATE_TERM");
                    sb.Append("  ,:SYS_UPDATE_USER");
                    sb.Append("  ,:SYS_UPDATE_TIME");
                    sb.Append(" )");

                    #endregion

                    // Every cluster gets the same group lists, and every row uses the sheet id
                    // from the first entry of `model.rep_sheets`. If `model.rep_sheets` is empty,
                    // indexing it throws and the transaction is rolled back.
                    foreach (ConMasManager.Models.rep_cluster cluster in model.Clusters)
                    {
                        #region 既存権限の削除

                        // Both DELETE statements share these two parameters, so they are bound
                        // once for the pair.
                        command.Parameters.Clear();
                        command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("rep_sheet_id", model.rep_sheets[0].rep_sheet_id));
                        command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("cluster_id", cluster.cluster_id));

                        command.CommandText = string.Format(query.ToString(), "rep_cluster_role"); //編集権限削除
                        // Existing rows are removed from both tables before any insert. This makes
                        // the write a full replacement per cluster, and the order matters:
                        // inserting first would have the new rows deleted.
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format(query.ToString(), "rep_cluster_refer"); //参照権限削除
                        command.ExecuteNonQuery();

                        #endregion

                        // 参照権限, default
                        foreach (int roleId in DefaultRoles) //default
                        {
                            // Parameters are rebuilt for every insert because the command is
                            // shared with the deletes and the other loop.
                            command.Parameters.Clear();
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("rep_sheet_id", model.rep_sheets[0].rep_sheet_id));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("group_id", roleId));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_REGIST_TIME", dt));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_UPDATE_TIME", dt));

                            // Default groups are written to the refer table.
                            command.CommandText = string.Format(sb.ToString(), "rep_cluster_refer");
                            command.ExecuteNonQuery();
                        }

                        // 編集権限
                        foreach (int roleId in EditRoles) //edit
                        {
                            command.Parameters.Clear();
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("rep_sheet_id", model.rep_sheets[0].rep_sheet_id));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("group_id", roleId));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_REGIST_TIME", dt));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("SYS_UPDATE_TIME", dt));

                            // Edit groups are written to the edit table. A group present in both
                            // lists therefore gets a row in each table.
                            command.CommandText = string.Format(sb.ToString(), "rep_cluster_role");
                            command.ExecuteNonQuery();
                        }
                    }
                }

                // Commits only after every cluster has been deleted and rewritten, so a failure
                // partway through leaves no partial change.
                tm.CommitTransaction(this.cm);
                return result;
            }
            catch (Exception e)
            {
                // Rolls back all deletes and inserts of this call before passing the exception on.
                tm.AbortTransaction(this.cm);

                throw e;
            }
        }

        /// <summary>
        /// 指定した当代表トップの子ラベルを取得する。
        /// </summary>
        /// <param name="rep_top_id">ラベルID</param>
        /// <returns>当代表トップの子ラベルの一覧</returns>
        public List<ConMasManager.Models.Label> FindLabel(Int32 rep_top_id)
        {
            try
            {
                LabelList repoList = new LabelList(this.cm);
                // Delegates to `LabelList` in Navigation mode, passing the top id as text and an
                // empty string as the third argument.
                return repoList.GetLabelRepList(LabelList.LabelMode.Navigation, rep_top_id.ToString(), "");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #region Role

        /// <summary>
        /// グループとロールに紐づくロール情報を取得する。
        /// </summary>
        /// <param name="command">コマンド オブジェクト</param>
        /// <param name="topId">トップID</param>
        /// <param name="where">WHERE 句</param>
        /// <returns>ロール情報</returns>
        private System.Data.DataTable GetRole(System.Data.Common.DbCommand command, Int32 topId, string where)
        {
            #region SQLの作成

            // SQLの作成
            command.CommandText = "SELECT A.GROUP_ID"
                                + "      ,A.GROUP_NAME_PATH"
                                + "      ,COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ"
                                + "      ,COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE"
                                + "      ,COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE"
                                + " FROM"
                                + "  MST_GROUP AS A"
                                + " LEFT JOIN REP_ROLE AS B"
                                + "       ON A.GROUP_ID = B.GROUP_ID"
                                + "       AND B.REP_TOP_ID = :REP_TOP_ID"
                                + " WHERE A.GROUP_ID > " + (-999).ToString()
                                + where
                                + " ORDER BY A.GROUP_NAME_PATH, A.GROUP_ID";

            // パラメータの追加
            command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("REP_TOP_ID", topId));

            #endregion
            // Shared by both `FindRole` overloads. The caller's `where` fragment is appended raw
            // after `WHERE A.GROUP_ID > -999`, so it must begin with AND. Parameters that fragment
            // uses must already be on the command, since this method only adds `REP_TOP_ID` and
            // does not clear the list. The LEFT JOIN with COALESCE keeps groups that have no
            // `REP_ROLE` row for the top, giving them 0 for all three flags. The returned table is
            // owned by the caller.
            return Wellarix.Standard.Db.CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// 指定した帳票トップが設定しているグループの一覧を取得します。
        /// ロールが設定していないものは無効なグループとして扱います。
        /// </summary>
        /// <param name="isDetail">表示権限の無いグループを除外するかどうか。 true なら除外し、 false なら除外しない。</param>
        /// <param name="rep_top_id">ラベルID</param>
        /// <param name="group_id">グループID -1 はすべてのグループ</param>
        /// <returns>ロールに対応したグループの一覧</returns>
        public List<RepRoleWithGroupNamePath> FindRole(Boolean isDetail, Int32 rep_top_id, Int32 group_id = -1)
        {
            // Returns the groups whose ids are above -999, each with its read, update and delete
            // flags on the given top, ordered by group name path and then group id.
            using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();
                // Cleared before any condition is added, because the `GROUP_ID` parameter below
                // must coexist with the `REP_TOP_ID` parameter that `GetRole` appends.
                command.Parameters.Clear();

                // 追加条件
                string addWhere = string.Empty;

                // 詳細の場合
                if (isDetail)
                {
                    // 表示権限のないグループは表示しない
                    addWhere += " AND B.GROUP_ID IS NOT NULL";
                }

                // A `group_id` other than -1 compares against `B.GROUP_ID`, not `A.GROUP_ID`. This
                // also drops a group that has no `REP_ROLE` row for the top, even when `isDetail`
                // is false.
                if (group_id != -1)
                {
                    // グループに該当するロールの条件を設置
                    addWhere += " AND B.GROUP_ID = :GROUP_ID";
                    // Added here so it is already on the command when `GetRole` runs the SQL that
                    // references `:GROUP_ID`.
                    command.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("GROUP_ID", group_id));
                }

                // SQLの実行
                List<RepRoleWithGroupNamePath> roles = new List<RepRoleWithGroupNamePath>();

                // `isDetail` true keeps only groups with a `REP_ROLE` row for the top. With false,
                // groups without one come back with all three flags false.
                using (System.Data.DataTable table = this.GetRole(command, rep_top_id, addWhere))
                {
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        ConMasManager.Models.RepRoleWithGroupNamePath role = new RepRoleWithGroupNamePath();
                        role.rep_top_id = rep_top_id;
                        role.group_id = Int32.Parse(row["GROUP_ID"].ToString());
                        role.group_name_path = row["GROUP_NAME_PATH"].ToString();
                        // A flag is true only when its text is exactly "1". The COALESCE in
                        // `GetRole` turns missing rows into 0, which maps to false.
                        role.role_rep_read = (row["ROLE_REP_READ"].ToString() == "1" ? true : false);
                        role.role_rep_update = (row["ROLE_REP_UPDATE"].ToString() == "1" ? true : false);
                        role.role_rep_delete = (row["ROLE_REP_DELETE"].ToString() == "1" ? true : false);

                        roles.Add(role);
                    }
                }

                return roles;
            }
        }

        /// <summary>
        /// 指定した定義トップが設定しているグループの一覧を取得します。
        /// ロールが設定していないものは無効なグループとして扱います。
        /// </summary>
        /// <param name="topId">トップ ID</param>
        /// <returns>ロールに対応したグループの一覧</returns>
        public List<DefRoleWithGroupNamePath> FindRole(Int32 topId)
        {
            // Same query as the other overload with no extra condition. Every group above -999 is
            // returned, including those with no `REP_ROLE` row, whose flags all read false.
            // `topId` is bound as `REP_TOP_ID`.
            using (System.Data.Common.DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();
                command.Parameters.Clear();

                // SQLの実行
                List<DefRoleWithGroupNamePath> roles = new List<DefRoleWithGroupNamePath>();

                // No extra WHERE text is passed, so only `REP_TOP_ID` is bound, and it is added by
                // `GetRole` itself.
                using (System.Data.DataTable table = this.GetRole(command, topId, string.Empty))
                {
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        ConMasManager.Models.DefRoleWithGroupNamePath role = new DefRoleWithGroupNamePath();
                        role.def_top_id = topId;
                        role.group_id = Int32.Parse(row["GROUP_ID"].ToString());
                        role.group_name_path = row["GROUP_NAME_PATH"].ToString();
                        // Flags are mapped exactly as in the other overload: "1" gives true, and
                        // anything else gives false.
                        role.role_rep_read = (row["ROLE_REP_READ"].ToString() == "1" ? true : false);
                        role.role_rep_update = (row["ROLE_REP_UPDATE"].ToString() == "1" ? true : false);
                        role.role_rep_delete = (row["ROLE_REP_DELETE"].ToString() == "1" ? true : false);

                        roles.Add(role);
                    }
                }

                return roles;
            }
        }

        #endregion
    }
}
