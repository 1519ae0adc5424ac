/*
 * Reads the permission data for a report definition from the database. It covers which groups may
 * edit, only refer to, or not see each cluster of a sheet; per-group cluster flags; a sheet's
 * references together with the current user's access to each linked document; all groups;
 * navigation labels; and per-group role rows, whole or paged. FindRole(bool, int, int) supplies
 * the group list that SetClusterRole and FindClusterGroup narrow to groups holding a report
 * create, update or read right. Each public method opens its own command on the connection from cm
 * and rethrows what fails. FindReference hands its command to GetDocumentRole, which overwrites
 * its text and parameters.
 */
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using Wellarix.BrilaTra.Util;
using System.Text;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {

        /// <summary>
        /// クラスターの権限をセットします。
        /// </summary>
        /// <param name="topId">Top ID</param>
        /// <param name="sheetId">Sheet ID</param>
        /// <param name="clusters">クラスター</param>
        public void SetClusterRole(int topId,
            int sheetId,
            List<def_cluster> clusters)
        {
            // Runs one query for the whole sheet, then splits the group list into three lists per
            // cluster in memory. The clusters passed in are changed in place, and nothing is
            // returned.
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                cmd.Connection = cm.GetConnection();

                //クラスター権限
                StringBuilder sb = new StringBuilder();
                // UNION ALL keeps the edit rows (def_cluster_role) and refer rows
                // (def_cluster_refer) side by side. The literal role_type, '0' for edit and '1'
                // for refer, lets the DataTable.Select calls below pick either kind without a
                // second query.
                sb.Append(" SELECT");
                sb.Append("   tbl.role_type");
                sb.Append("  ,tbl.def_sheet_id");
                sb.Append("  ,tbl.cluster_id");
                sb.Append("  ,tbl.group_id");
                sb.Append(" FROM");
                sb.Append("  (");
                sb.Append("   SELECT");
                sb.Append("     '0' AS role_type");
                sb.Append("    ,def_sheet_id");
                sb.Append("    ,cluster_id");
                sb.Append("    ,group_id");
                sb.Append("   FROM");
                sb.Append("     def_cluster_role");
                sb.Append("   WHERE");
                sb.Append("       def_sheet_id = :sheet_id");
                sb.Append("   UNION ALL");
                sb.Append("   SELECT");
                sb.Append("     '1' AS role_type");
                sb.Append("    ,def_sheet_id");
                sb.Append("    ,cluster_id");
                sb.Append("    ,group_id");
                sb.Append("   FROM");
                sb.Append("     def_cluster_refer");
                sb.Append("   WHERE");
                sb.Append("       def_sheet_id = :sheet_id");
                sb.Append("  ) tbl");
                sb.Append("  ORDER BY ");
                sb.Append("   tbl.def_sheet_id");
                sb.Append("  ,tbl.cluster_id");
                sb.Append("  ,tbl.group_id");

                // The query text uses :sheet_id in both halves of the union, and this single
                // parameter supplies the value for both.
                cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
                cmd.CommandText = sb.ToString();

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // Keeps only groups with at least one report create, update or read right.
                    // Because isDetail is true, FindRole has already dropped groups with no
                    // DEF_ROLE row for topId. Every list built below holds instances taken from
                    // this one list, so the Contains checks match them by reference.
                    var roleList = FindRole(true, topId)
                        .Where(q => q.role_rep_create || q.role_rep_update || q.role_rep_read).ToList();

                    foreach (def_cluster cluster in clusters)
                    {
                        //クラスター権限
                        var allEditRole = dt.Select(" role_type = '0' AND cluster_id = " + cluster.cluster_id.ToString());
                        // The cluster id is written into the filter expression as a number. Both
                        // filters run on the in-memory table, not on the database.
                        var allReferRole = dt.Select(" role_type = '1' AND cluster_id = " + cluster.cluster_id.ToString());
                        // With only refer rows, every group not listed as refer is hidden. With
                        // both kinds, a group is hidden only when it is listed in neither. With no
                        // rows, or with edit rows only, ClusterRoleNoReferGroup is not assigned
                        // here and keeps whatever the cluster held on entry.
                        if (allEditRole.Count() == 0 && allReferRole.Count() > 0)
                        {
                            //参照しかないグループは「参照のみ」
                            cluster.ClusterRoleNoReferGroup = roleList
                                .Where(role => !allReferRole.Any(rr => rr.Field<int>("group_id") == role.group_id)).ToList();
                        }
                        else if (allEditRole.Count() > 0 && allReferRole.Count() > 0)
                        {
                            //拡張セルの権限あり
                            cluster.ClusterRoleNoReferGroup = roleList
                                .Where(role => !allReferRole.Any(rr => rr.Field<int>("group_id") == role.group_id) &&
                                               !allEditRole.Any(er => er.Field<int>("group_id") == role.group_id)).ToList();
                        }

                        // Example: groups 1, 2 and 3 all have report update, and there is a refer
                        // row for group 1 only, with no edit rows. Hidden becomes {2,3}, edit {1},
                        // and refer-only empty. With an edit row for 2 and a refer row for 1,
                        // hidden becomes {3}, edit {2} and refer-only {1}.
                        if (allEditRole.Count() == 0)
                        {
                            // With no edit rows for the cluster, every group that is not hidden
                            // and holds report update can edit.
                            cluster.ClusterRoleEditGroup =
                                roleList.Where(role => !cluster.ClusterRoleNoReferGroup.Contains(role) &&
                                               role.role_rep_update).ToList(); //指示書・帳票の権限がなければ：「編集可」
                        }
                        else
                        {
                            // With edit rows, a group must be listed as edit for this cluster and
                            // must also hold report update. A listed group without update
                            // therefore falls through to refer-only.
                            cluster.ClusterRoleEditGroup =
                                roleList.Where(role => !cluster.ClusterRoleNoReferGroup.Contains(role) &&
                                               allEditRole.Any(er => er.Field<int>("group_id") == role.group_id) &&
                                               role.role_rep_update).ToList();
                        }
                        // Refer-only is whatever remains. The order of assignment matters: this
                        // line reads both lists assigned above.
                        cluster.ClusterRoleReferGroup = // 上記以外は自動的に「参照のみ」とする
                                roleList.Where(role => !cluster.ClusterRoleNoReferGroup.Contains(role) &&
                                               !cluster.ClusterRoleEditGroup.Contains(role)).ToList();

                        // IsClusterRole stays true only when the sheet has at least one edit or
                        // refer row for this cluster, of either type.
                        cluster.IsClusterRole = true; //クラスターごとに権限を持っているグループがあるかどうか
                        if (dt.Select(" cluster_id = " + cluster.cluster_id.ToString()).Count() == 0)
                            cluster.IsClusterRole = false;
                    }
                }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the query or the mapping propagates to the caller, and no cluster
                // is partly reverted.
                throw ex;
            }
        }

        /// <summary>
        /// 定義のクラスター権限を取得します。
        /// </summary>
        /// <param name="groupId">グループID</param>
        /// <param name="def_sheet_id">シートID</param>
        /// <returns>定義のクラスター権限</returns>
        public List<DefClusterGroup> FindClusterGroup(bool isDetail, int def_top_id, int def_sheet_id, int groupId = -1)
        {
            // Returns one DefClusterGroup per role group. Each carries every cluster of the sheet
            // with two flags for that group, and the query runs once per group.
            try
            {

                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();

                    string strWhere = string.Empty;

                    // When isDetail is set, only clusters with a DEF_CLUSTER_ROLE row for the
                    // group are kept, that is, rows whose CHK would be true.
                    if (isDetail)
                    {
                        strWhere += " AND B.GROUP_ID IS NOT NULL";
                    }

                    // CHK is true when the group has an edit-role row for the cluster, and REFER
                    // is true when it has a refer row. :GROUP_ID is echoed back as a column. Both
                    // joins are restricted to the same group, so each cluster appears at most once
                    // per group, as long as the role tables hold no duplicate rows.
                    cmd.CommandText =
                    "SELECT A.*" +
                    "      ,:GROUP_ID AS GROUP_ID" +
                    "      ,CASE WHEN B.GROUP_ID IS NOT NULL THEN TRUE " +
                    "       ELSE FALSE " +
                    "       END AS CHK" +
                    "      ,CASE WHEN C.GROUP_ID IS NOT NULL THEN TRUE " +
                    "       ELSE FALSE " +
                    "       END AS REFER" +
                    " FROM " +
                    " DEF_CLUSTER AS A" +
                    " LEFT JOIN DEF_CLUSTER_ROLE AS B" +
                    "         ON  A.DEF_SHEET_ID = B.DEF_SHEET_ID" +
                    "         AND A.CLUSTER_ID   = B.CLUSTER_ID" +
                    "         AND B.GROUP_ID     = :GROUP_ID" +
                    "                        " +
                    "         LEFT JOIN DEF_CLUSTER_REFER AS C" +
                    "         ON  A.DEF_SHEET_ID = C.DEF_SHEET_ID" +
                    "         AND A.CLUSTER_ID   = C.CLUSTER_ID" +
                    "         AND C.GROUP_ID     = :GROUP_ID" +
                    " WHERE A.DEF_SHEET_ID = :DEF_SHEET_ID" +
                    strWhere +
                    " ORDER BY A.CLUSTER_ID";

                    // The groups come from FindRole with isDetail true, so groups without a
                    // DEF_ROLE row for def_top_id never appear, even if they have cluster rows.
                    var roleGroup = FindRole(true, def_top_id)
                        .Where(q => q.role_rep_create || q.role_rep_update || q.role_rep_read).ToList();
                    List<DefClusterGroup> result_list = new List<DefClusterGroup>();
                    foreach (DefRoleWithGroupNamePath roleGroupData in roleGroup)
                    {
                        // The default groupId of -1 keeps every group. Any value of 0 or above
                        // keeps just that group, and gives an empty list when the group is not in
                        // roleGroup.
                        if (groupId > -1 && roleGroupData.group_id != groupId)
                        {
                            continue;
                        }

                        // The same command runs once per group. Clearing it stops the previous
                        // group's parameters from piling up beside the new ones.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", roleGroupData.group_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", def_sheet_id));

                        List<DefCluster> dr_list = new List<DefCluster>();

                        using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                        {

                            foreach (DataRow dr in dt.Rows)
                            {
                                DefCluster retData = new DefCluster();
                                // Each column goes through ToString and then Parse. A NULL in a
                                // numeric or time column becomes an empty string, and Parse
                                // throws, so these columns must be filled.
                                retData.def_sheet_id = int.Parse(dr["DEF_SHEET_ID"].ToString());
                                retData.cluster_id = int.Parse(dr["CLUSTER_ID"].ToString());
                                retData.cluster_name = dr["CLUSTER_NAME"].ToString();
                                retData.cluster_type = dr["CLUSTER_TYPE"].ToString();
                                retData.input_parameter = dr["INPUT_PARAMETER"].ToString();
                                retData.left_position = dr["LEFT_POSITION"].ToString();
                                retData.right_position = dr["RIGHT_POSITION"].ToString();
                                retData.top_position = dr["TOP_POSITION"].ToString();
                                retData.bottom_position = dr["BOTTOM_POSITION"].ToString();
                                retData.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                                retData.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                                retData.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                                retData.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                                retData.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                                retData.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                                // CHK and REFER come back as booleans, and their ToString text
                                // ("True" or "False") is what bool.Parse accepts.
                                retData.Chk = bool.Parse(dr["CHK"].ToString());
                                retData.Refer = bool.Parse(dr["REFER"].ToString());

                                dr_list.Add(retData);
                            }
                        }

                        // A group is added even when dr_list is empty. This happens, for example,
                        // with isDetail when the group has no edit-role rows on the sheet.
                        DefClusterGroup retDataGroup = new DefClusterGroup();

                        retDataGroup.def_top_id =
                            roleGroupData.def_top_id
                            ;
                        retDataGroup.group_id =
                            roleGroupData.group_id
                            ;
                        retDataGroup.group_name_path = roleGroupData.group_name_path;
                        retDataGroup.def_sheet_id = def_sheet_id;
                        retDataGroup.clusters = dr_list;

                        result_list.Add(retDataGroup);
                    }

                    return result_list;
                }
            }
            catch (Exception ex)
            {
                // The whole list is lost on failure; no partial result is returned.
                throw ex;
            }
        }

        /// <summary>
        /// 定義の参照を取得します。
        /// </summary>
        /// <returns>定義の参照</returns>
		public List<def_reference> FindReference(int def_sheet_id)
        {
            // Lists the sheet's reference rows in display order and adds the current user's access
            // marker for each linked document.
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                cmd.Connection = cm.GetConnection();

                // The sort column is spelled DIPLAY_NUMBER, and the mapping below uses the same
                // spelling.
                cmd.CommandText =
                    "SELECT *" +
                    " FROM " +
                    " DEF_REFERENCE" +
                    " WHERE DEF_SHEET_ID = :DEF_SHEET_ID" +
                    " ORDER BY DIPLAY_NUMBER";
                // The command is newly created, so this clear has nothing to remove on the first
                // use.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", def_sheet_id));

                List<def_reference> result_list = new List<def_reference>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        def_reference retData = new def_reference();
                        retData.def_sheet_id = int.Parse(dr["DEF_SHEET_ID"].ToString());
                        retData.reference_id = int.Parse(dr["REFERENCE_ID"].ToString());
                        retData.reference_type = dr["REFERENCE_TYPE"].ToString();
                        retData.reference_name = dr["REFERENCE_NAME"].ToString();
                        retData.reference_value = dr["REFERENCE_VALUE"].ToString();
                        // A SQL NULL reads as DBNull, not null, and its ToString is empty. The
                        // empty-string test is therefore what leaves document_id unset for a row
                        // without a document.
                        if (dr["DOCUMENT_ID"] != null)
                        {
                            if (dr["DOCUMENT_ID"].ToString() != "")
                            {
                                retData.document_id = int.Parse(dr["DOCUMENT_ID"].ToString());
                            }
                        }
                        retData.diplay_number = int.Parse(dr["DIPLAY_NUMBER"].ToString());
                        retData.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        retData.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        retData.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        retData.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        retData.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        retData.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        // GetDocumentRole replaces this command's text and parameters. That does
                        // no harm here because every row is already loaded into dt, but cmd must
                        // not be run again afterwards with its original query.
                        retData.document_refer = GetDocumentRole(cmd, retData.document_id);
                        result_list.Add(retData);
                    }
                }
                // An empty list is returned when the sheet has no reference rows.
                return result_list;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ドキュメントの参照権限を取得します。
        /// </summary>
        /// <returns>参照権限</returns>
        public String GetDocumentRole(DbCommand cmd, int? documentId)
        {
            // Returns an empty string when the user may reach the document, and "1" when the
            // access query finds no match. The empty string is also returned for a null id, for
            // the admin user, and for an id found in neither document table.
            var documentRole = string.Empty;    //参照可能（権限なし）

            if (documentId == null)
            {
                return documentRole;
            }

            //ConMasAdminユーザーの場合、すべてのファイルを参照できる
            var accessUserId = ConMasUtility.GetConmasAdminUserId();         //ConMasAdminユーザ
            // The current user comes from HttpContext.Current, so this needs a live HTTP request.
            // The admin user skips both queries.
            if (accessUserId == Common.GetUserID(HttpContext.Current.User.Identity.Name))
            {
                return documentRole;
            }

            string tableMst = string.Empty;
            string tableRole = string.Empty;

            StringBuilder sb = new StringBuilder();
            // The query decides which master table holds the id, tagging each row COM or REP. If
            // both tables hold the id, the first returned row decides.
            sb.Append(" SELECT doc.document_id, 'COM' AS DOC_KBN FROM mst_common_document doc WHERE document_id = :document_id");
            sb.Append("  UNION");
            sb.Append(" SELECT doc.document_id, 'REP' AS DOC_KBN FROM mst_report_document doc WHERE document_id = :document_id");
            cmd.CommandText = sb.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));

            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                // An id in neither table gets the empty-string result without the access check.
                if (dt.Rows.Count == 0)
                {
                    return documentRole;
                }

                // The table names come only from these two fixed pairs before being spliced into
                // the text with string.Format, so no caller input reaches that part of the SQL.
                if (dt.Rows[0]["DOC_KBN"].ToString() == "COM")
                {
                    tableMst = "mst_common_document";
                    tableRole = "mst_common_document_role";
                }
                else
                {
                    tableMst = "mst_report_document";
                    tableRole = "mst_report_document_role";
                }
            }

            // Reuses the builder for the access query. Clear is needed, or the format string would
            // still begin with the lookup query.
            sb.Clear();
            // The query returns the document when one of the user's groups is granted on it, or
            // when the document has no role rows at all. Example: document 7 has role rows for
            // group 3 only. A user in group 5 gets no row and "1", a user in group 3 gets "", and
            // a document with no role rows gives "" to everyone.
            sb.Append(" SELECT doc.document_id FROM {0} doc");
            sb.Append(" WHERE doc.document_id = :document_id");
            sb.Append("   AND (");
            sb.Append("            EXISTS (");
            sb.Append("                    SELECT 1 FROM {1} rl");
            sb.Append("                    WHERE doc.document_id = rl.document_id");
            sb.Append("                      AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
            sb.Append("                   )");
            sb.Append("         OR NOT EXISTS (");
            sb.Append("                    SELECT 1 FROM {1} rl");
            sb.Append("                    WHERE doc.document_id = rl.document_id");
            sb.Append("                       )");
            sb.Append("       )");

            // {0} is the master table and {1} the role table. Both subqueries use {1}.
            cmd.CommandText = string.Format(sb.ToString(), tableMst, tableRole);
            // The command still holds the document_id parameter from the lookup query, so it is
            // cleared before both parameters are added again.
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
            cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));

            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                if (dt.Rows.Count == 0)
                {
                    // The document exists, but none of the user's groups is granted on it while
                    // other groups are.
                    documentRole = "1";    //参照のみ
                }
            }
            return documentRole;
        }

        /// <summary>
        /// グループを取得します。
        /// </summary>
        /// <returns>グループ</returns>
        public List<mst_group> FindGroup()
        {

            // Lists every group, ordered by its name path. The whole table is read with no filter.
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                cmd.Connection = cm.GetConnection();

                cmd.CommandText =
                    "SELECT *" +
                    " FROM " +
                    " MST_GROUP" +
                    " ORDER BY GROUP_NAME_PATH";

                List<mst_group> result_list = new List<mst_group>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_group retData = new mst_group();
                        retData.group_id = int.Parse(dr["GROUP_ID"].ToString());
                        retData.group_name_path = dr["GROUP_NAME_PATH"].ToString();
                        // UPPER_GROUP_ID goes through int.Parse, so a NULL upper group would
                        // throw.
                        retData.upper_group_id = int.Parse(dr["UPPER_GROUP_ID"].ToString());
                        // The right flags are stored as integers. Only 1 becomes true, and any
                        // other number becomes false.
                        retData.role_mst_read = int.Parse(dr["ROLE_MST_READ"].ToString()) == 1 ? true : false;
                        retData.role_mst_update = int.Parse(dr["ROLE_MST_UPDATE"].ToString()) == 1 ? true : false;
                        retData.role_mst_create = int.Parse(dr["ROLE_MST_CREATE"].ToString()) == 1 ? true : false;
                        retData.role_mst_delete = int.Parse(dr["ROLE_MST_DELETE"].ToString()) == 1 ? true : false;
                        retData.role_def_read = int.Parse(dr["ROLE_DEF_READ"].ToString()) == 1 ? true : false;
                        retData.role_def_update = int.Parse(dr["ROLE_DEF_UPDATE"].ToString()) == 1 ? true : false;
                        retData.role_def_create = int.Parse(dr["ROLE_DEF_CREATE"].ToString()) == 1 ? true : false;
                        retData.role_def_delete = int.Parse(dr["ROLE_DEF_DELETE"].ToString()) == 1 ? true : false;
                        retData.role_rep_create = int.Parse(dr["ROLE_REP_CREATE"].ToString()) == 1 ? true : false;
                        retData.role_rep_read = int.Parse(dr["ROLE_REP_READ"].ToString()) == 1 ? true : false;
                        retData.role_rep_update = int.Parse(dr["ROLE_REP_UPDATE"].ToString()) == 1 ? true : false;
                        retData.role_rep_delete = int.Parse(dr["ROLE_REP_DELETE"].ToString()) == 1 ? true : false;
                        retData.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        retData.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        retData.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        retData.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        retData.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        retData.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        result_list.Add(retData);
                    }
                }
                return result_list;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ラベルを取得します。
        /// </summary>
        /// <param name="def_top_id">Top ID</param>
        /// <param name="mode">モード</param>
        /// <returns>ラベル</returns>
        public List<Label> FindLabel(int def_top_id, LabelList.ReportMode mode)
        {
            try
            {
                // The label list is built on the same connection manager as this repository.
                LabelList labellist = new LabelList(cm);
                // Def mode reads definition labels. Any other mode reads the definition-and-report
                // list. Both use navigation mode with an empty third argument.
                if (mode == LabelList.ReportMode.Def)
                {
                    return labellist.GetLabelDefList(LabelList.LabelMode.Navigation, def_top_id.ToString(), "");
                }
                else
                {
                    return labellist.GetLabelDefRepList(LabelList.LabelMode.Navigation, def_top_id.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 権限を取得します。
        /// </summary>
        /// <param name="group_id">グループID</param>
        /// <param name="def_top_id">TopID</param>
        /// <returns></returns>
        public List<DefRoleWithGroupNamePath> FindRole(bool isDetail, int def_top_id, int group_id = -1)
        {
            // Returns every group with an id above -999, joined to its DEF_ROLE row for
            // def_top_id. COALESCE turns a missing row into zeros, so such groups come back with
            // every right false.
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                cmd.Connection = cm.GetConnection();

                cmd.Parameters.Clear();

                string strWhere = string.Empty;

                // isDetail drops groups that have no DEF_ROLE row for this top.
                if (isDetail)
                {
                    strWhere += " AND B.GROUP_ID IS NOT NULL";
                }

                // The group filter is on B.GROUP_ID, so a requested group without a DEF_ROLE row
                // is dropped even when isDetail is false.
                if (group_id != -1)
                {
                    strWhere += " AND B.GROUP_ID = :GROUP_ID";
                    cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", group_id));
                }

                cmd.CommandText =
                    "SELECT A.GROUP_ID" +
                    "      ,A.GROUP_NAME_PATH" +
                    "      ,COALESCE(B.ROLE_DEF_READ   ,0) AS ROLE_DEF_READ" +
                    "      ,COALESCE(B.ROLE_DEF_UPDATE ,0) AS ROLE_DEF_UPDATE" +
                    "      ,COALESCE(B.ROLE_DEF_DELETE ,0) AS ROLE_DEF_DELETE" +
                    "      ,COALESCE(B.ROLE_REP_CREATE ,0) AS ROLE_REP_CREATE" +
                    "      ,COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ" +
                    "      ,COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE" +
                    "      ,COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE" +
                    "      ,COALESCE(B.role_rep_inherit_type ,0) AS role_rep_inherit_type" +
                    " FROM " +
                    " MST_GROUP AS A" +
                    " LEFT JOIN DEF_ROLE AS B" +
                    "       ON A.GROUP_ID = B.GROUP_ID " +
                    "       AND B.DEF_TOP_ID = :DEF_TOP_ID" +
                    " WHERE A.GROUP_ID > " + (-999).ToString() +
                    strWhere +
                    " ORDER BY A.GROUP_NAME_PATH";

                // The parameter is added after the text is set. Only the name has to match the
                // :DEF_TOP_ID placeholder.
                cmd.Parameters.Add(DbFactory.CreateParameter("DEF_TOP_ID", def_top_id));

                List<DefRoleWithGroupNamePath> retData = new List<DefRoleWithGroupNamePath>();

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        DefRoleWithGroupNamePath result = new DefRoleWithGroupNamePath();
                        result.def_top_id = def_top_id;
                        result.group_id = int.Parse(dr["GROUP_ID"].ToString());
                        result.group_name_path = dr["GROUP_NAME_PATH"].ToString();
                        // Flags are compared as text against "1", so 0 and any other value map to
                        // false.
                        result.role_def_read = dr["ROLE_DEF_READ"].ToString() == "1" ? true : false;
                        result.role_def_update = dr["ROLE_DEF_UPDATE"].ToString() == "1" ? true : false;
                        result.role_def_delete = dr["ROLE_DEF_DELETE"].ToString() == "1" ? true : false;
                        result.role_rep_create = dr["ROLE_REP_CREATE"].ToString() == "1" ? true : false;
                        result.role_rep_read = dr["ROLE_REP_READ"].ToString() == "1" ? true : false;
                        result.role_rep_update = dr["ROLE_REP_UPDATE"].ToString() == "1" ? true : false;
                        result.role_rep_delete = dr["ROLE_REP_DELETE"].ToString() == "1" ? true : false;
                        result.role_rep_inherit_type = dr["role_rep_inherit_type"].ToString() == "1" ? true : false;
                        retData.Add(result);
                    }
                }

                return retData;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// グルーピング権限を取得します
        /// </summary>
        /// <param name="topId"></param>
        /// <returns></returns>
        public PaginatedList<DefRoleWithGroupNamePath> FindRole(
            int topId,
            PageIndexModel pageData,
            GropuSearchModel groupSearchData,
            LabelList.ReportMode mode)
        {
            // Counts the matching groups first, then fetches one page of rows with the same
            // filters. The page goes into a PaginatedList sized by that count.
            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    command.Parameters.Clear();

                    string strWhere = string.Empty;

                    // A group id filter is an exact match on A.group_id, so groups outside the
                    // role table are filtered too.
                    if (groupSearchData.GroupId != null)
                    {
                        strWhere += " AND A.group_id = :group_id";
                        command.Parameters.Add(DbFactory.CreateParameter("group_id", groupSearchData.GroupId));
                    }

                    if (!String.IsNullOrWhiteSpace(groupSearchData.GroupName))
                    {
                        //入力された文字列がLIKE句に影響を与えないように処理する
                        strWhere += " AND A.group_name_path ILIKE :group_name";
                        // The typed name is escaped before being bound, so its characters are not
                        // read as LIKE wildcards. ILIKE matches without regard to case.
                        string like = ConMasUtility.EscapeLikeString(groupSearchData.GroupName, false);
                        command.Parameters.Add(DbFactory.CreateParameter("group_name", like));
                    }
                    // TOP_ID is added for the base query and stays on the command for both the
                    // count and the page query.
                    command.Parameters.Add(DbFactory.CreateParameter("TOP_ID", topId));

                    // The base query is used as a format string. Its first slot takes the select
                    // list and its second takes the trailing clause, which is left empty for the
                    // count.
                    command.CommandText = string.Format(BuildRoleBaseQuery(strWhere, mode), " COUNT(1) AS RECORD_COUNT", string.Empty);

                    int rowCount = 0;
                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        // A COUNT always yields one row, so Rows[0] exists even when nothing
                        // matches, and rowCount is then 0.
                        rowCount = int.Parse(dt.Rows[0][0].ToString());
                    }

                    // The pager works out the window from the total, the page index and the page
                    // size. Its FromIndex and ToIndex are written into OFFSET and LIMIT below.
                    var retPager = new PaginatedList<DefRoleWithGroupNamePath>(rowCount, pageData.PageIndex, pageData.PageSize);

                    // The parameters are not cleared, so the page query sees the same filters as
                    // the count. Ordering by path and then id gives a fixed row order when two
                    // groups share a path.
                    command.CommandText = string.Format(BuildRoleBaseQuery(strWhere, mode), BuildRoleColumnQuery(mode), " ORDER BY A.GROUP_NAME_PATH, A.GROUP_ID OFFSET " + retPager.FromIndex + " LIMIT " + retPager.ToIndex);

                    var roleList = SetRole(command, topId);

                    // Only the current page's rows become the data source, while the total comes
                    // from the count query.
                    retPager.SetDataSource(roleList.AsQueryable());

                    return retPager;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 権限のデータ設定を行います。
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <returns>データ</returns>
        private List<DefRoleWithGroupNamePath> SetRole(DbCommand command, int topId)
        {
            // Maps rows shaped by BuildRoleColumnQuery. Each flag is true only when its column
            // reads "1", and def_top_id is taken from the argument rather than from the row.
            List<DefRoleWithGroupNamePath> retData = new List<DefRoleWithGroupNamePath>();

            // Running the command here is what executes the page query set up by the caller.
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    DefRoleWithGroupNamePath result = new DefRoleWithGroupNamePath();
                    result.def_top_id = topId;
                    result.group_id = int.Parse(dr["GROUP_ID"].ToString());
                    result.group_name_path = dr["GROUP_NAME_PATH"].ToString();
                    result.role_def_read = dr["ROLE_DEF_READ"].ToString() == "1" ? true : false;
                    result.role_def_update = dr["ROLE_DEF_UPDATE"].ToString() == "1" ? true : false;
                    result.role_def_delete = dr["ROLE_DEF_DELETE"].ToString() == "1" ? true : false;
                    result.role_rep_create = dr["ROLE_REP_CREATE"].ToString() == "1" ? true : false;
                    result.role_rep_read = dr["ROLE_REP_READ"].ToString() == "1" ? true : false;
                    result.role_rep_update = dr["ROLE_REP_UPDATE"].ToString() == "1" ? true : false;
                    result.role_rep_delete = dr["ROLE_REP_DELETE"].ToString() == "1" ? true : false;
                    result.role_rep_inherit_type = dr["role_rep_inherit_type"].ToString() == "1" ? true : false;
                    retData.Add(result);
                }
            }
            return retData;
        }

        /// <summary>
        /// Produces only the column list, without SELECT, for the first slot of the base query.
        /// Both branches yield the same column names, so SetRole can read either one.
        /// </summary>
        private string BuildRoleColumnQuery(LabelList.ReportMode mode)
        {
            var strSql = new StringBuilder();
            // In Rep mode, the definition rights, report create and inherit type are fixed at 0,
            // so they always map to false. Only report read, update and delete come from B.
            if (mode == LabelList.ReportMode.Rep)
            {
                strSql.Append("        A.GROUP_ID");
                strSql.Append("       ,A.GROUP_NAME_PATH");
                strSql.Append("       ,0 AS ROLE_DEF_READ");
                strSql.Append("       ,0 AS ROLE_DEF_UPDATE");
                strSql.Append("       ,0 AS ROLE_DEF_DELETE");
                strSql.Append("       ,0 AS ROLE_REP_CREATE");
                strSql.Append("       ,COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ");
                strSql.Append("       ,COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE");
                strSql.Append("       ,COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE");
                strSql.Append("       ,0 AS role_rep_inherit_type");
            }
            else
            {
                // In every other mode, each right comes from B, and COALESCE gives 0 when the
                // group has no row.
                strSql.Append("        A.GROUP_ID");
                strSql.Append("       ,A.GROUP_NAME_PATH");
                strSql.Append("       ,COALESCE(B.ROLE_DEF_READ   ,0) AS ROLE_DEF_READ");
                strSql.Append("       ,COALESCE(B.ROLE_DEF_UPDATE ,0) AS ROLE_DEF_UPDATE");
                strSql.Append("       ,COALESCE(B.ROLE_DEF_DELETE ,0) AS ROLE_DEF_DELETE");
                strSql.Append("       ,COALESCE(B.ROLE_REP_CREATE ,0) AS ROLE_REP_CREATE");
                strSql.Append("       ,COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ");
                strSql.Append("       ,COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE");
                strSql.Append("       ,COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE");
                strSql.Append("       ,COALESCE(B.role_rep_inherit_type ,0) AS role_rep_inherit_type");
            }
            return strSql.ToString();
        }
    }
}
