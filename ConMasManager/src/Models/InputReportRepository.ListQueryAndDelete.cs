/*
 * Builds the SQL text used to list input reports by group read rights and by approval state, reads
 * role, approval and user data for those reports, and changes reports through logical deletion,
 * undeletion, deletion of every revision, physical purge and lock release. GetApprovalWhere
 * produces a fragment that is appended after the role filter of GetListBaseQueryRapid, and the
 * combined text refers to alias A for REP_TOP and to a :user_id parameter. Helpers that take a
 * DbCommand overwrite its CommandText and parameters, so a caller sharing one command must set up
 * each statement just before running it. The delete paths read revision history through
 * GetRepHistoryList and pass it to UpdateCurrent, which picks the highest non-deleted revision for
 * InsertCurrent.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// 入力報告モデル
    /// </summary>
    public partial class InputReportRepository
    {
        /// <summary>
        /// GetApprovalWhere
        /// </summary>
        /// <param name="approvalStatus">承認ステータス区分</param>
        /// <param name="searchApporveMode">検索承認区分</param>
        /// <param name="groupIds">グループ担当リスト</param>
        /// <returns>承認ステータス別の条件</returns>
        public string GetApprovalWhere(SelectListData.ApprovalStatusOptions approvalStatus, string searchApporveMode, string groupIds)
        {
            // Builds a correlated EXISTS fragment that begins with " AND" and refers to alias A.
            // It can only be appended to a query where REP_TOP is aliased A, such as the one
            // GetListBaseQueryRapid returns. A status outside the four handled cases leaves the
            // builder empty, so the method returns an empty string and adds no filter.
            StringBuilder sb = new StringBuilder();

            // 検索承認区分によりオブジェクトを変更する。
            string ctable = "rep_cluster";
            string rtable = "rep_cluster_role";
            // Only the exact string "1" switches to the approval tables. Null, empty or any other
            // value keeps the base tables. The choice always applies to the cluster table and its
            // role table together.
            if (searchApporveMode == "1")
            {
                ctable = "rep_cluster_approval";
                rtable = "rep_cluster_role_approval";
            }

            switch (approvalStatus)
            {
                // Matches reports whose edit_refer_status is 2 or 3 and that have at least one
                // Approve cluster. The first alternative inside the OR group is 1=1, so the group
                // always holds and the applicant and group tests after it never change the result.
                // The :user_id placeholder still appears in the text and must be bound.
                case SelectListData.ApprovalStatusOptions.Charge:
                    sb.Clear();
                    sb.Append(" AND EXISTS");
                    sb.Append(" (");
                    sb.Append("   SELECT 1 FROM " + ctable + " E INNER JOIN REP_SHEET SH ON E.REP_SHEET_ID = SH.REP_SHEET_ID");
                    sb.Append("   WHERE A.REP_TOP_ID = SH.REP_TOP_ID");
                    sb.Append("   AND   SH.REP_SHEET_ID = E.REP_SHEET_ID");
                    /* ---------- IF閉じ : 承認依頼中｜差戻中 ---------- */
                    /* ---------- READ ---------- */
                    /* 
                     * | 回覧区分 | 値  | 申請者 | グループ担当 | A: 報告書記入者 | B: 報告書回覧者 | C: 校正者 | READ |
                     * | 報告書回覧（承認）|  1 | あり | 申請者         | ○ | ○ | ○ | ○ |
                     * | 報告書回覧（承認）|  1 | あり | グループ担当外 | - | - | - | ○ |
                     * | 報告書回覧（承認）|  2 | あり | 申請者         | ○ | ○ | ○ | ○ |
                     * | 報告書回覧（承認）|  2 | あり | グループ担当外 | × | × | × | × |
                     * | 報告書回覧（承認）|  3 | あり | 申請者         | ○ | ○ | ○ | ○ |
                     * | 報告書回覧（承認）|  3 | あり | グループ担当外 | × | × | × | × |
                     * | 報告書回覧（承認）| 23 | あり | 申請者         | ○ | ○ | ○ | ○ |
                     * | 報告書回覧（承認）| 23 | あり | グループ担当外 | - | - | - | ○ |
                     * count(上記文言以外の条件）+1
                     */

                    sb.Append("   And A.edit_refer_status IN (2,3)");
                    sb.Append("   AND E.cluster_type = 'Approve'");
                    sb.Append("   AND (");

                    // as-isにて承認依頼中・差戻中は表示状態としてその他に表示される為、以下は無効要件
                    sb.Append("        (");
                    sb.Append("        1=1");
                    sb.Append("        ) OR (");

                    sb.Append("            E.input_value = '3'");
                    sb.Append("        AND E.cluster_type = 'Approve'");
                    sb.Append("        AND E.applicant = :user_id");

                    sb.Append("        ) OR (");
                    
                    sb.Append("            E.input_value = '2'");
                    sb.Append("        AND E.cluster_type = 'Approve'");
                    sb.Append("        AND E.applicant IS NOT NULL");
                    sb.Append("        AND EXISTS (");
                    sb.Append("                    SELECT 1 FROM " + rtable + " CR");
                    sb.Append("                    WHERE");
                    sb.Append("                        CR.rep_sheet_id = E.rep_sheet_id");
                    sb.Append("                    AND CR.cluster_id  = E.cluster_id");
                    // groupIds is pasted in as text, so it must already be a comma-separated id
                    // list such as "10,20". The role row must match both the sheet and the cluster
                    // of E.
                    sb.Append("                    AND CR.group_id IN(" + groupIds + ")");
                    sb.Append("                   )");

                    sb.Append("       ) OR (");

                    sb.Append("            A.edit_refer_status = 2");
                    sb.Append("        AND E.input_value = '2'");
                    sb.Append("        AND E.cluster_type = 'Approve'");
                    sb.Append("        AND E.applicant = :user_id");
                                   
                    sb.Append("       ))");
                    /* ---------- IF閉じ（承認依頼中・差戻中） ---------- */
                    sb.Append(" )");
                    break;
                // Keeps reports at edit_refer_status 2 that have an Approve cluster with input
                // value '2', a non-null applicant, and a cluster role belonging to one of
                // groupIds. This fragment has no :user_id placeholder; the base query from
                // GetListBaseQueryRapid still carries one.
                case SelectListData.ApprovalStatusOptions.Approve:
                    sb.Clear();
                    sb.Append(" AND EXISTS");
                    sb.Append(" (");
                    sb.Append("   SELECT 1 FROM " + ctable + " E INNER JOIN REP_SHEET SH ON E.REP_SHEET_ID = SH.REP_SHEET_ID");
                    sb.Append("   WHERE A.REP_TOP_ID = SH.REP_TOP_ID");
                    sb.Append("   AND   SH.REP_SHEET_ID = E.REP_SHEET_ID");
                    /* ---------- IF閉じ : 承認対象 ---------- */
                    /* ---------- READ ---------- */
                    /* 
                     * | 回覧区分 | 値  | 申請者 | グループ担当 | A: 報告書記入者 | B: 報告書回覧者 | C: 校正者 | READ |
                     * | 報告書回覧（承認）|  2 | あり | 申請者         | ○ | ○ | ○ | ○ |
                     * | 報告書回覧（承認）|  2 | あり | グループ担当外 | × | × | × | × |
                     * count(上記文言以外の条件）+1
                     */

                    sb.Append("   And A.edit_refer_status IN (2)");
                    sb.Append("   AND E.cluster_type = 'Approve'");
                    sb.Append("   AND E.input_value = '2'");
                    sb.Append("   AND E.applicant IS NOT NULL");
                    sb.Append("   AND EXISTS (");
                    sb.Append("                SELECT 1 FROM " + rtable + " CR");
                    sb.Append("                WHERE");
                    sb.Append("                    CR.rep_sheet_id = E.rep_sheet_id");
                    sb.Append("                AND CR.cluster_id  = E.cluster_id");
                    sb.Append("                AND CR.group_id IN(" + groupIds + ")");
                    sb.Append("                   )");
                    /* ---------- IF閉じ： 承認対象 ---------- */                    
                    sb.Append(" )");
                    break;
                // Keeps reports at edit_refer_status 3 where an Approve cluster has input value
                // '3' and the current user, bound as :user_id, is its applicant. Group membership
                // is not consulted in this case.
                case SelectListData.ApprovalStatusOptions.Remand:
                    sb.Clear();
                    sb.Append(" AND EXISTS");
                    sb.Append(" (");
                    sb.Append("   SELECT 1 FROM " + ctable + " E INNER JOIN REP_SHEET SH ON E.REP_SHEET_ID = SH.REP_SHEET_ID");
                    sb.Append("   WHERE A.REP_TOP_ID = SH.REP_TOP_ID");
                    sb.Append("   AND   SH.REP_SHEET_ID = E.REP_SHEET_ID");
                    /* ---------- IF閉じ : 差戻中 ---------- */
                    /* ---------- UPDATE ---------- */
                    /* 
                     * | 回覧区分 | 値  | 申請者 | グループ担当 | A: 報告書記入者 | B: 報告書回覧者 | C: 校正者 | READ / UPDATE |
                     * | 報告書回覧（承認）|  3 | あり | 申請者         | ○ | × | × | ○ / ○ |
                     * count(上記文言以外の条件）+1
                     */

                    sb.Append("   And A.edit_refer_status IN (3)");
                    sb.Append("   AND E.cluster_type = 'Approve'");
                    sb.Append("   AND E.input_value = '3'");
                    sb.Append("   AND E.applicant = :user_id");
                    /* ---------- IF閉じ： 差戻中 ---------- */
                    sb.Append(" )");
                    break;
                // Keeps reports at edit_refer_status 2 where the current user is the applicant on
                // any Approve cluster, whatever its input value. It can therefore include rows
                // that the Approve case also returns.
                case SelectListData.ApprovalStatusOptions.Applicant:
                    sb.Clear();
                    sb.Append(" AND EXISTS");
                    sb.Append(" (");
                    sb.Append("   SELECT 1 FROM " + ctable + " E INNER JOIN REP_SHEET SH ON E.REP_SHEET_ID = SH.REP_SHEET_ID");
                    sb.Append("   WHERE A.REP_TOP_ID = SH.REP_TOP_ID");
                    sb.Append("   AND   SH.REP_SHEET_ID = E.REP_SHEET_ID");
                    /* ---------- IF閉じ : 申請中 ---------- */
                    /* ---------- READ / UPDATE ---------- */
                    /* 
                     * | 回覧区分 | 値  | 申請者 | グループ担当 | A: 報告書記入者 | B: 報告書回覧者 | C: 校正者 | READ / UPDATE |
                     * | 報告書回覧（承認）| 23 | あり | 申請者         | - | - | - | ○ / - |
                     * | 報告書回覧（承認）| 23 | あり | グループ担当外 | - | - | - | ○ / - |
                     * count(上記文言以外の条件）+1
                     */

                    sb.Append("   AND A.edit_refer_status = 2");
                    sb.Append("   AND E.cluster_type = 'Approve'");
                    sb.Append("   AND E.applicant = :user_id");
                    /* ---------- IF閉じ：　申請中 ---------- */
                    sb.Append(" )");
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// GetListBaseQueryRapid
        /// </summary>
        /// <param name="sqlWhere">検索条件</param>
        /// <param name="groupIds">グループ担当リスト</param>
        /// <returns>検索結果</returns>
        public string GetListBaseQueryRapid(string sqlWhere, string groupIds, bool isApproveSelected = false)
        {
            // The :user_id = :user_id test always holds, so filtering is by groupIds alone. The
            // text still always references :user_id, whether or not the fragment appended from
            // sqlWhere does.
            string userId = " AND rl.group_id IN (" + groupIds + ") AND :user_id = :user_id";

            StringBuilder sb = new StringBuilder();
            sb.Clear();
            sb.Append(" SELECT");
            sb.Append("  A.REP_TOP_ID");
            // A literal {0} is left after A.REP_TOP_ID as a slot for extra select columns, so the
            // returned text cannot run until that slot is filled. The LEFT JOINs to t4, cur and
            // def keep reports that have no matching row. Their aliases are available to whatever
            // fills the slot or to sqlWhere.
            sb.Append(" {0}");
            sb.Append(" FROM");
            sb.Append("  REP_TOP A");
            sb.Append("    LEFT JOIN rep_lock t4 ON A.rep_top_id = t4.rep_top_id");
            sb.Append("    LEFT JOIN rep_current cur ON A.rep_top_id = cur.rep_top_id");
            sb.Append("    LEFT JOIN def_top def ON A.def_top_id = def.def_top_id");
            sb.Append(" WHERE");
            // A report passes only if some rep_role row grants read (role_rep_read > 0) to one of
            // the given groups. When isApproveSelected is true, that same row must also grant
            // update, so read held by one group and update held by another do not combine.
            sb.Append("     EXISTS (");
            sb.Append("              SELECT rep_top_id ");
            sb.Append("              FROM rep_role rl");
            sb.Append("              WHERE rl.role_rep_read > 0");
            if (isApproveSelected)
            {
                sb.Append("              AND rl.role_rep_update > 0");
            }
            sb.Append(userId);
            sb.Append("                AND A.rep_top_id = rl.rep_top_id");
            sb.Append("                      )");
            // sqlWhere is appended raw after the EXISTS, so it must start with its own AND, as the
            // fragments from GetApprovalWhere do.
            sb.Append(sqlWhere);

            return sb.ToString();
        }

        /// <summary>
        /// GetApproveType
        /// </summary>
        /// <param name="topIds">レポートトップIdリスト</param>
        /// <param name="command">コネクション情報</param>
        /// <param name="userId">ユーザーID</param>
        /// <returns>入力報告のデータ</returns>
        private DataTable GetApproveType(string topIds, DbCommand command, string userId)
        {
            // Returns null rather than an empty table when no ids are given, so callers must test
            // for null. The query yields one rep_top_id row per matching cluster role, so a report
            // with two qualifying Approve clusters appears twice.
            if (string.IsNullOrEmpty(topIds)) return null;

            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append("  sh.rep_top_id");
            sb.Append(" FROM");
            sb.Append("  rep_cluster_role clrl");
            sb.Append("        INNER JOIN rep_cluster cl ON cl.rep_sheet_id = clrl.rep_sheet_id AND cl.CLUSTER_ID = clrl.CLUSTER_ID");
            sb.Append("        INNER JOIN rep_sheet sh ON sh.REP_SHEET_ID = clrl.REP_SHEET_ID");
            sb.Append(" WHERE");
            sb.Append("       1=1");
            sb.Append("   AND sh.rep_top_id IN (" + topIds + ")");
            sb.Append("   AND cl.CLUSTER_TYPE = 'Approve'");
            sb.Append("   AND cl.INPUT_VALUE = '2'");
            // The user is matched through group affiliation, not through the applicant column. Any
            // member of a group holding a role on an Approve cluster with input value '2'
            // therefore counts.
            sb.Append("   AND EXISTS (SELECT 1 FROM mst_group_affiation af");
            sb.Append("               WHERE af.user_id = :user_id AND clrl.group_id = af.group_id)");

            // クエリの再設定。
            command.CommandText = sb.ToString();
            // The shared command is reset here, and any text and parameters the caller set before
            // are lost. Each later statement on this command must be set up after this call
            // returns.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// GetReportRole
        /// </summary>
        /// <param name="topIds">レポートトップIdリスト</param>
        /// <param name="command">コネクション情報</param>
        /// <param name="userId">ユーザーID</param>
        /// <returns>入力報告のデータ</returns>
        private DataTable GetReportRole(string topIds, DbCommand command, string userId)
        {
            // Also returns null on empty ids. MAX over the user's groups merges rights: if one
            // group has role_rep_update 0 and another has 1 for report 7, the row for 7 carries
            // role_update 1. Reports with no role row for any of the user's groups are absent from
            // the result.
            if (string.IsNullOrEmpty(topIds)) return null;

            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append("  role.rep_top_id");
            sb.Append(" ,MAX(role.role_rep_update) AS role_update");
            sb.Append(" ,MAX(role.role_rep_delete) AS role_delete");
            sb.Append(" FROM");
            sb.Append("     rep_role role");
            sb.Append(" WHERE");
            sb.Append("     role.rep_top_id IN (" + topIds + ")");
            sb.Append(" AND EXISTS (SELECT 1 FROM mst_group_affiation af");
            sb.Append("             WHERE af.user_id = :user_id");
            sb.Append("               AND role.group_id = af.group_id)");
            sb.Append(" GROUP BY role.rep_top_id");

            // クエリの再設定。
            command.CommandText = sb.ToString();
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// GetUserName
        /// </summary>
        /// <param name="userId">ユーザID</param>
        /// <param name="command">データベース接続情報</param>
        /// <returns>ユーザ名</returns>
        public string GetUserName(string userId, DbCommand command)
        {
            //戻り値
            string ret = string.Empty;

            // A null or empty id returns string.Empty with no query. An id not found in mst_user
            // also gives string.Empty, and only the first column of the first row is read.
            if (string.IsNullOrEmpty(userId)) return ret;

            //1.初期化
            StringBuilder sb = new StringBuilder();

            //2.抽出クエリ作成
            command.CommandText = "SELECT user_name FROM mst_user WHERE user_id = :user_id";
            // The command's previous text and parameters are replaced, so a caller sharing this
            // command must set its next statement up again.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            using (DataTable dtUserName = CommandUtility.GetDataSet(command).Tables[0])
            {
                if (dtUserName.Rows.Count > 0)
                    ret = dtUserName.Rows[0][0].ToString();
            }

            return ret;
        }

        /// <summary>
        /// 指定のIDのレポート履歴一覧を取得する
        /// </summary>
        /// <param name="repTopId">CoauthionデータのID</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="locale">言語ID</param>
        /// <param name="isDeleted">削除済みのデータを含める場合はtrue</param>
        /// <returns>指定のIDのレポート履歴一覧</returns>
        public List<rep_top> GetRepHistoryList(int repTopId, string userId, string locale, bool isDeleted = false)
        {
            // Returns every rep_top row sharing rep_top_org with repTopId, ordered by rev_no and
            // then rep_top_id, mapped to rep_top objects. An empty userId skips the role filter
            // entirely. UpdateCurrent and DeleteAllRevision call it that way to read all revisions
            // without a rights check.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                List<rep_top> repHistory = new List<rep_top>();
                command.Connection = cm.GetConnection();

                // 通知設定で区分が「グループ」の場合
                string sqlAddDisplayedTopsWhere = string.Empty;

                /* -------------------- ユーザーIDから閲覧権限があるグループを取得する -------------------- */
                if (!string.IsNullOrEmpty(userId))
                {
                    sqlAddDisplayedTopsWhere = " AND rl.group_id IN ({0})";
                    using (DataTable groups = ConMasUtility.GetGroupAffiation(userId))
                    {
                        // With no affiliated groups the filter becomes IN (null), which no row
                        // satisfies, so the user gets an empty history instead of an unfiltered
                        // one. Otherwise the first column of each group row is joined; for
                        // example, groups 4 and 9 give " AND rl.group_id IN (4,9)".
                        if (groups.Rows.Count == 0)
                            sqlAddDisplayedTopsWhere = string.Format(sqlAddDisplayedTopsWhere, "null");
                        else
                            sqlAddDisplayedTopsWhere = string.Format(sqlAddDisplayedTopsWhere, string.Join(",", groups.Rows.OfType<DataRow>().Select(child => child[0].ToString()).ToList()));
                    }
                }

                // 検索
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("  top.rep_top_id");
                sb.Append(" ,top.rep_top_name");
                sb.Append(" ,top.rep_top_org");
                sb.Append(" ,top.rev_no");
                // The status name is computed in SQL as a CASE expression built from
                // PublicStatusReportOptions, so no enum lookup happens while mapping rows.
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(PublicStatusReportOptions), "top.public_status", false) + " AS public_status_name");
                sb.Append(" ,top.sys_regist_time");
                sb.Append(" ,top.sys_regist_user");
                sb.Append(" ,top.sys_regist_user_name AS sys_regist_user_name_org");
                sb.Append(" ,userR.user_name AS sys_regist_user_name");
                sb.Append(" ,top.sys_update_time");
                sb.Append(" ,top.sys_update_user");
                sb.Append(" ,top.sys_update_user_name AS sys_update_user_name_org");
                sb.Append(" ,userU.user_name AS sys_update_user_name");
                sb.Append(" ,top.public_status");
                sb.Append(" ,top.deleted");
                sb.Append(" FROM");
                sb.Append("  rep_top top");
                sb.Append("          LEFT JOIN mst_user userR ON top.sys_regist_user = userR.user_id");
                sb.Append("          LEFT JOIN mst_user userU ON top.sys_update_user = userU.user_id");
                sb.Append(" WHERE");
                // The subquery reads the origin of repTopId, so passing any revision's id returns
                // the whole family. If repTopId does not exist, or its rep_top_org is NULL, no row
                // matches and the list is empty.
                sb.Append("      top.rep_top_org IN (SELECT rep_top_org FROM rep_top WHERE rep_top_id = :rep_top_id)");
                if (!string.IsNullOrEmpty(userId))
                {
                    // 入力報告閲覧権限でフィルタする
                    sb.Append(" AND EXISTS (");
                    sb.Append("              SELECT rep_top_id ");
                    sb.Append("              FROM rep_role rl");
                    sb.Append("              WHERE rl.role_rep_read > 0");
                    sb.Append(sqlAddDisplayedTopsWhere);
                    sb.Append("                AND top.rep_top_id = rl.rep_top_id");
                    sb.Append("            )");
                }
                // With isDeleted false, rows other than deleted = 0 are dropped. The delete paths
                // pass true and leave the deleted filtering to UpdateCurrent.
                if (!isDeleted)
                {
                    // 省略すると削除済みのデータも含めます
                    sb.Append("  AND top.deleted = 0");
                }
                sb.Append(" ORDER BY");
                sb.Append("  top.rev_no");
                sb.Append(" ,top.rep_top_id");
                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));

                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        rep_top data = new rep_top();
                        data.rep_top_id = int.Parse(row["rep_top_id"].ToString());
                        data.rep_top_name = row["rep_top_name"].ToString();
                        // A NULL origin falls back to the row's own id and a NULL revision falls
                        // back to 1, so later ordering by rev_no never meets a null.
                        data.rep_top_org = row["rep_top_org"] != DBNull.Value ? int.Parse(row["rep_top_org"].ToString()) : data.rep_top_id;
                        data.rev_no = row["rev_no"] != DBNull.Value ? int.Parse(row["rev_no"].ToString()) : 1;
                        data.public_status_name = row["public_status_name"].ToString();
                        // The registration and update times are parsed from their string form. A
                        // NULL column gives an empty string, which makes DateTime.Parse throw and
                        // fails the whole call.
                        data.sys_regist_time = DateTime.Parse(row["sys_regist_time"].ToString());
                        data.sys_regist_user = row["sys_regist_user"].ToString();
                        // GetUserNameDisplay receives three values: the name stored on the row,
                        // the current name from mst_user, and the user id. The current name is
                        // empty when the LEFT JOIN finds no user.
                        data.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(row["sys_regist_user_name_org"].ToString(), row["sys_regist_user_name"].ToString(), data.sys_regist_user);
                        data.sys_update_time = DateTime.Parse(row["sys_update_time"].ToString());
                        data.sys_update_user = row["sys_update_user"].ToString();
                        data.sys_update_user_name = ConMasUtility.GetUserNameDisplay(row["sys_update_user_name_org"].ToString(), row["sys_update_user_name"].ToString(), data.sys_update_user);
                        data.public_status = row["public_status"] != null ? int.Parse(row["public_status"].ToString()) : 0;
                        data.deleted = row["public_status"] != null ? int.Parse(row["deleted"].ToString()) : 0;
                        repHistory.Add(data);
                    }
                }

                return repHistory;
            }
        }

        /// <summary>
        /// 現行版ステータスを取得する
        /// </summary>
        /// <param name="repHistory">入力報告の一覧</param>
        /// <returns>現行版ステータス</returns>
        public int GetPublicStatusHistory(List<rep_top> repHistory)
        {
            try
            {
                // Returns the public_status of the first entry, in list order, whose status is
                // non-zero, and 2 when there is none. With the order from GetRepHistoryList,
                // statuses [0, 3, 1] give 3 and [0, 0] give 2. A null list throws.
                var status = 2; // 2(共有済み)と判断されたらイメージラベル対象なしである。
                if (repHistory.Exists(child => child.public_status != 0))
                {
                    /* 現行版ステータスが「下書き保存」以外の物、かつ、差戻日時が一番低い物を現行版とする */
                    var diffReturnDate = repHistory.Where(child => child.public_status != 0).First().public_status;
                    status = diffReturnDate;
                }
                return status;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 指定されたレポートの現行版を更新する
        /// </summary>
        /// <param name="cmd">データベースコマンド</param>
        /// <param name="repData">式報告の一覧</param>
        /// <param name="nowDate">更新日時</param>
        /// <param name="repHistory">入力報告の一覧</param>
        public void UpdateCurrent(DbCommand cmd, rep_top repData, DateTime nowDate, string locale, List<rep_top> repHistory = null)
        {
            try
            {
                // When no history is passed in, all revisions of the report are read with no role
                // filter and including deleted ones. The choice below then does not depend on the
                // caller's rights.
                if (repHistory == null)
                {
                    // 入力報告履歴一覧を取得
                    repHistory = GetRepHistoryList(repData.rep_top_id, string.Empty, locale, true);
                }
                // 履歴が無いか、取得した履歴の全てが削除済みなら、何もしない
                if (repHistory.Count == 0 || repHistory.Where(child => child.deleted == 0).Count() == 0)
                    return;

                //先に履歴リストを作成する
                repHistory = repHistory.OrderBy(child => child.rev_no).ToList();

                // After sorting by rev_no, Last picks the highest non-deleted revision: revisions
                // 1, 2 and 3 with 3 deleted give revision 2. OrderBy is stable, so entries with
                // equal rev_no keep their incoming order and the later one wins.
                rep_top repLastRev = repHistory.Where(child => child.deleted == 0).Last();

                // InsertCurrent receives the chosen revision's id and origin and runs on the
                // caller's command, so it shares the caller's connection.
                InsertCurrent(cmd, repLastRev.rep_top_id, repLastRev.rep_top_org);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 入力報告を削除する
        /// </summary>
        /// <param name="repTopIds">削除を行う入力報告リスト</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="unDeleteFlg">論理削除からの、元に戻すのチェック追加</param>
        /// <param name="lockCheck">ロックチェック</param>
        public void Delete(List<string> repTopIds, string userId, string locale, bool unDeleteFlg = false, bool lockCheck = false)
        {
            // All ids are handled in one transaction begun here. Any exception aborts it and is
            // rethrown, so one failing id rolls back every id in the batch. The lock release at
            // the end runs in UnLock's own transaction after the commit.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                command.Connection = cm.GetConnection();

                //削除日時取得
                DateTime nowDate = DateTime.Now;

                // 削除チェック時は1、削除チェック解除時は0
                string deleteFlg = "1";
                // The same method both deletes and undeletes: unDeleteFlg true writes 0 to
                // DELETED. Label cleanup below happens only on deletion.
                if (unDeleteFlg)
                    deleteFlg = "0";

                string updateSQL = @"UPDATE REP_TOP SET   DELETED         = :deleted      ,SYS_UPDATE_TERM = :sys_update_term      ,SYS_UPDATE_USER = :sys_update_user      ,SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)      ,SYS_UPDATE_TIME = :sys_update_time WHERE REP_TOP_ID = :rep_top_id";

                // The label setting is read once per call, not once per id. Any value other than
                // "1" skips label cleanup.
                string label_auto_delete_mode = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", string.Empty);
                if (string.IsNullOrEmpty(label_auto_delete_mode))
                {
                    label_auto_delete_mode = "1";       // ラベルマスタ未設定時は、同時削除とする
                }
                DataTable attachLabels = null;

                int repTopId = -1;
                List<int> repTopIdLocks = new List<int>();
                foreach (string id in repTopIds)
                {
                    if (lockCheck)
                    {
                        repTopId = -1;
                        // Only an id that parses and for which GetLock returns true is skipped; it
                        // is remembered so it can be kept out of the final lock release. A
                        // non-numeric id passes this test and then throws at int.Parse below,
                        // aborting the batch.
                        if (int.TryParse(id, out repTopId))
                        {
                            // ロック中の入力報告は処理せず、ロック解除対象からも外す
                            if (GetLock(repTopId, userId))
                            {
                                repTopIdLocks.Add(repTopId);
                                continue;
                            }
                        }
                    }
                    // FindTop is called before the UPDATE, so repData reflects the report as it
                    // was before this call changed DELETED.
                    rep_top repData = FindTop(int.Parse(id), userId, locale, false, false);
                    attachLabels = null;

                    // 添付ラベルの自動削除フラグが「同時削除」の場合、ラベルにIDが紐づいている添付ラベルを前もって取得しておく
                    if (deleteFlg == "1" && label_auto_delete_mode == "1")
                    {
                        // Labels are read on the shared command before its text is replaced with
                        // the UPDATE, and are held in attachLabels until after the UPDATE runs.
                        attachLabels = ConMasUtility.GetAttachLabels(command, int.Parse(id), "rep");
                    }

                    //常設
                    command.CommandText = updateSQL;
                    //パラメータ
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.Parse(id)));
                    command.Parameters.Add(DbFactory.CreateParameter("deleted", int.Parse(deleteFlg)));
                    command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));

                    command.ExecuteNonQuery();

                    // 添付ラベルの自動削除フラグが「同時削除」の場合、ラベル・階層の紐づきを削除する
                    if (deleteFlg == "1" && label_auto_delete_mode == "1")
                    {
                        ConMasUtility.DeleteLabelAuto(command, attachLabels, "rep", false);
                        if (attachLabels != null) attachLabels.Dispose();
                    }

                    // The per-id unlock runs on the same command inside the batch transaction. It
                    // replaces the command's text and parameters before UpdateCurrent sets its
                    // own.
                    UnLock(command, int.Parse(id), userId);

                    //現行版の削除を行う
                    if (repData != null && (repData.CurrentFlg == "1" || unDeleteFlg))
                    {
                        // The current revision is recomputed when the report was current or is
                        // being restored. The highest remaining non-deleted revision of its family
                        // is then handed to InsertCurrent.
                        UpdateCurrent(command, repData, nowDate, locale);
                    }
                }

                tm.CommitTransaction(cm);
                // After the commit, the ids for which GetLock returned true are removed from
                // repTopIds itself, so the caller's list is changed. The remaining ids then get a
                // second lock release through the list overload.
                foreach (int remove in repTopIdLocks)
                {
                    repTopIds.Remove(remove.ToString());
                }
                UnLock(repTopIds, userId);
                }
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// 入力報告を削除する
        /// </summary>
        /// <param name="repTopIds">削除を行う入力報告リスト</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="unDeleteFlg">論理削除からの、元に戻すのチェック追加</param>
        /// <param name="lockCheck">ロックチェック</param>
        public void DeleteAllRevision(List<string> repTopIds, string userId, string locale, bool unDeleteFlg = false, bool lockCheck = false)
        {
            // Marks every revision of each given report as deleted (DELETED = 1), whichever
            // revision id is passed. The whole batch runs in one transaction, and any exception
            // aborts it and is rethrown.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                command.Connection = cm.GetConnection();

                //削除日時取得
                DateTime nowDate = DateTime.Now;            

                string updateSQL = @"UPDATE rep_top SET   DELETED         = :deleted      ,SYS_UPDATE_TERM = :sys_update_term      ,SYS_UPDATE_USER = :sys_update_user      ,SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)      ,SYS_UPDATE_TIME = :sys_update_time WHERE REP_TOP_ID = :rep_top_id";

                string label_auto_delete_mode = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", string.Empty);
                if (string.IsNullOrEmpty(label_auto_delete_mode))
                {
                    label_auto_delete_mode = "1";       // ラベルマスタ未設定時は、同時削除とする
                }

                int repTopId = -1;
                foreach (string id in repTopIds)
                {
                    if (lockCheck)
                    {
                        repTopId = -1;
                        if (int.TryParse(id, out repTopId))
                        {
                            // Skipped ids stay in repTopIds, and, unlike Delete, no bulk lock
                            // release follows the commit.
                            if (GetLock(repTopId, userId))
                                continue;
                        }
                    }
                    // History is read with an empty userId and isDeleted true. Revisions that are
                    // already deleted, and revisions the user cannot read, are therefore updated
                    // too.
                    List<rep_top> repHistory = GetRepHistoryList(int.Parse(id), string.Empty, locale, true);
                    DataTable attachLabels = null;

                    foreach (rep_top repData in repHistory)
                    {
                        attachLabels = null;

                        // The try/finally disposes attachLabels even when the UPDATE or label
                        // cleanup throws. The exception still reaches the outer catch and aborts
                        // the batch.
                        try
                        {
                            // 添付ラベルの自動削除フラグが「同時削除」の場合、ラベルにIDが紐づいている添付ラベルを前もって取得しておく
                            if (label_auto_delete_mode == "1")
                            {
                                attachLabels = ConMasUtility.GetAttachLabels(command, repData.rep_top_id, "rep");
                            }

                            command.CommandText = updateSQL;

                            command.Parameters.Clear();
                            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repData.rep_top_id));
                            command.Parameters.Add(DbFactory.CreateParameter("deleted", 1));
                            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                            command.ExecuteNonQuery();

                            // 添付ラベルの自動削除フラグが「同時削除」の場合、ラベル・階層の紐づきを削除する
                            if (label_auto_delete_mode == "1")
                            {
                                // Label cleanup runs after each revision's UPDATE, on the same
                                // command and in the same transaction.
                                ConMasUtility.DeleteLabelAuto(command, attachLabels, "rep", false);
                            }
                        }
                        finally
                        {
                            if (attachLabels != null) attachLabels.Dispose();
                        }

                        // Each revision's lock row is removed inside the batch transaction. No
                        // current-revision recomputation is done in this method.
                        UnLock(command, repData.rep_top_id, userId);
                    }
                }
                }

                tm.CommitTransaction(cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// 入力報告を物理削除する
        /// </summary>
        /// <param name="repTopIds">削除を行う入力報告リスト</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>削除が行われた一覧</returns>
        public List<string> Truncate(List<string> repTopIds, string userId, string locale)
        {
            // Returns the ids that were not physically removed. The result starts as a copy of
            // repTopIds and loses an id only when its DELETE hit a row and the transaction
            // committed. For example, ids ["4","5"] where only 5 was logically deleted give ["4"].
            TransactionManager tm = new TransactionManager();
            DateTime nowDate = DateTime.Now;
            List<string> newRepTopIds = new List<string>();
            foreach (string id in repTopIds)
            {
                newRepTopIds.Add(id);
            }

            try
            {
                using (DbCommand command = DbFactory.CreateCommand())/* コネクション情報作成 */
                {
                command.Connection = cm.GetConnection();      /* コネクション情報作成 */

                // All locks are released first, in UnLock's own committed transaction, before any
                // purge is tried. They stay released even for ids that fail later.
                UnLock(repTopIds, userId);

                //常設
                string updateSQL = @"
                    UPDATE REP_TOP
                    SET SYS_UPDATE_TERM = :sys_update_term
                        , SYS_UPDATE_USER = :sys_update_user
                        , SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)
                        , SYS_UPDATE_TIME = :sys_update_time
                    WHERE REP_TOP_ID = :rep_top_id";

                // The DELETE only removes a row already marked deleted = 1. For any other row it
                // affects 0 rows, and the audit UPDATE before it is still committed.
                string deleteSQL = @"DELETE FROM REP_TOP WHERE REP_TOP_ID = :RepTopId AND deleted = 1";

                string label_auto_delete_mode = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", string.Empty);
                if (string.IsNullOrEmpty(label_auto_delete_mode))
                {
                    label_auto_delete_mode = "1";       // ラベルマスタ未設定時は、同時削除とする
                }

                foreach (string id in repTopIds)
                {
                    try
                    {
                        // Each id gets its own transaction on the same TransactionManager, so a
                        // failure rolls back only that id. The catch below logs the failure and
                        // moves on, leaving the id in the result.
                        tm.BeginTransaction(cm);

                        // History is read with userId, so the role filter applies. If the id
                        // itself is not in the filtered list, First throws and the id is skipped
                        // through the catch.
                        List<rep_top> repHistory = GetRepHistoryList(int.Parse(id), userId, locale, true);
                        rep_top repData = repHistory.Where(child => child.rep_top_id == int.Parse(id)).First();
                        DataTable attachLabels = null;

                        // 添付ラベルの自動削除フラグが「同時削除」の場合、ラベルにIDが紐づいている添付ラベルを前もって取得しておく
                        if (label_auto_delete_mode == "1")
                        {
                            attachLabels = ConMasUtility.GetAttachLabels(command, int.Parse(id), "rep");
                        }

                        command.CommandText = updateSQL;
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.Parse(id)));
                        command.ExecuteNonQuery();

                        command.CommandText = deleteSQL;
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("RepTopId", int.Parse(id)));
                        int ret = 0;
                        // ret is the number of rows removed; it is 0 when the row was not marked
                        // deleted, and then label cleanup is skipped.
                        ret = command.ExecuteNonQuery();
                        // 添付ラベルの自動削除フラグが「同時削除」の場合、ラベル・階層の紐づき(ラベル側)を削除する
                        if (ret > 0 && label_auto_delete_mode == "1")
                        {
                            ConMasUtility.DeleteLabelAuto(command, attachLabels, "rep", false);
                        }

                        MvcApplication.logger.Debug(string.Format("Delete repTopId={0} retrun={1}", id, ret));
                        if (attachLabels != null) attachLabels.Dispose();

                        //現行版の削除を行う
                        if (repData != null && repData.CurrentFlg == "1")
                        {
                            // The history read before the DELETE is passed in, so UpdateCurrent
                            // does not re-read it. The purged row still has deleted = 1 in that
                            // list and is skipped when choosing the new current revision. That
                            // list is filtered by the user's roles.
                            UpdateCurrent(command, repData, nowDate, locale, repHistory);
                        }

                        tm.CommitTransaction(cm);
                        // Taken out only after the purge is committed.
                        if (ret > 0 && newRepTopIds.Exists(child => child == id))
                            newRepTopIds.Remove(id);
                    }
                    catch (Exception ex)
                    {
                        MvcApplication.logger.Error(ex);
                        tm.AbortTransaction(cm);
                    }
                }
                return newRepTopIds;
                }
            }
            catch (Exception ex)
            {
                // Reached only for failures outside the per-id try, such as reading the label
                // setting or the initial UnLock. It logs the error, aborts and rethrows.
                MvcApplication.logger.Error(ex);
                tm.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// 指定のレポートIDのレポート名称一覧を返します。
        /// </summary>
        /// <param name="repTopIds">レポートTOP IDの配列</param>
        /// <returns>指定のレポートIDのレポート名称一覧</returns>
        public IEnumerable<RepTop> GetReportNames(IEnumerable<int> repTopIds)
        {
            // The int ids are joined with ", " straight into the IN list; for example, [3, 8]
            // gives IN (3, 8). Mapping rows to RepTop is left to RepTopManager.Select.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();
                command.CommandText = @"
                    SELECT rep_top_id
                         , rep_top_name
                      FROM rep_top
                     WHERE rep_top_id IN ({rep_top_ids})
                ".Replace("{rep_top_ids}", String.Join<int>(", ", repTopIds));
                return RepTopManager.Select(command);
            }
        }

        /// <summary>
        /// 指定のIDのレポート名称一覧。I;レポートID:レポート名の形式
        /// </summary>
        /// <param name="repTopIds"></param>
        /// <returns>指定のレポートIDのレポート名称一覧。I;レポートID:レポート名の形式</returns>
        public List<string> GetReportIdNames(List<string> repTopIds)
        {
            try
            {
                // An empty list returns an empty result without running a query.
                List<string> retVal = new List<string>();
                if (repTopIds.Count <= 0)
                {
                    return retVal;
                }

                // Each id is parsed as an int before joining, so a non-numeric entry throws
                // FormatException and no query runs.
                string sRepTopIds = string.Join(",", repTopIds.Select(id => int.Parse(id)));
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                // The || operator concatenates in the database, giving one string per row such as
                // "12:Weekly", sorted by id.
                command.CommandText = string.Format("SELECT rep_top_id || ':' || rep_top_name FROM rep_top WHERE rep_top_id IN ({0}) ORDER BY rep_top_id", sRepTopIds);

                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        retVal.Add(dr[0].ToString());
                    }
                }

                // The resource message is appended as the last element only when some report was
                // found, so the result is either empty or the rows plus one message. Ids with no
                // row are silently left out.
                if(retVal.Count > 0)
                {
                    retVal.Add(IRResource.InputReportResource_WrongPhysicalDeleteMessage);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ロック削除
        /// </summary>
        /// <param name="repTopIds">入力報告IDリスト</param>
        /// <param name="userId">ユーザーID</param>
        public void UnLock(List<string> repTopIds, string userId)
        {
            // Removes the REP_LOCK row for each id inside its own transaction. An empty list
            // commits without running any statement, and an error aborts the deletes done so far
            // and rethrows.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                command.Connection = cm.GetConnection();

                //常設
                command.CommandText = "DELETE FROM REP_LOCK WHERE REP_TOP_ID = :REP_TOP_ID ";
                string sysDate = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                //パラメータ適用
                int ret = 0;
                foreach (string repTopId in repTopIds)
                {
                    // The id is bound as the string from the list, so any conversion is left to
                    // the database.
                    DbParameter dbParameterRepTopId = DbFactory.CreateParameter("REP_TOP_ID", repTopId);
                    command.Parameters.Clear();
                    command.Parameters.Add(dbParameterRepTopId);
                    ret = command.ExecuteNonQuery();
                    // The debug log records the affected row count per id; 0 means no lock row
                    // existed.
                    MvcApplication.logger.Debug(string.Format("Unlock repTopId={0} return={1}", repTopId, ret));
                }
                }

                tm.CommitTransaction(cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// ロック削除(個人向け)
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        /// <param name="topId">入力報告ID</param>
        /// <param name="userId">ユーザーID</param>
        public void UnLock(DbCommand cmd, int topId, string userId)
        {
            // Deletes the lock row for one id on the caller's command and connection. It replaces
            // that command's text and parameters, and any exception is rethrown to the caller.
            try
            {
                //常設
                cmd.CommandText = "DELETE FROM REP_LOCK WHERE REP_TOP_ID = :REP_TOP_ID ";
                string sysDate = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                //パラメータ適用
                DbParameter dbParameterRepTopId = DbFactory.CreateParameter("REP_TOP_ID", topId);
                cmd.Parameters.Clear();
                cmd.Parameters.Add(dbParameterRepTopId);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
