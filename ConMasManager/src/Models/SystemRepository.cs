/*
 * Reads user, task and group master rows through one shared ConnectionManager and maps each
 * DataRow onto mst_user, mst_task or UserGroup objects, column by column. Query methods start from
 * a "WHERE 1 = 1" base, append " AND ..." fragments bound to named ":" parameters, and run the
 * command through CommandUtility.GetDataSet, reading Tables[0]. For each user row, one reused
 * AuthManager looks up the account-lock state. The paginated variants run the same filtered SQL
 * twice: first as a COUNT to size a PaginatedList, then with real columns, ORDER BY and
 * OFFSET/LIMIT to fetch one page. License checks compare how many users have a feature flag set
 * against the limit in the current License.
 */
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;

namespace ConMasManager.Models
{

    /// <summary>
    /// 各テーブルを検索・更新を行うためのクラス
    /// </summary>
    [Serializable]
    public partial class SystemRepository
    {
        /// <summary>
        /// Shared by every query in this class. Each method assigns cm.GetConnection() to a fresh
        /// command, and the AuthManager instances receive this same manager through MyConnection.
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// Stores the manager as given, with no null check. A null here only surfaces on the first
        /// query, when GetConnection is called.
        /// </summary>
        public SystemRepository(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// USER件数を取得
        /// </summary>
        /// <returns></returns>
        public int SelectUserCount()
        {
            try
            {
                // The command is not wrapped in using here, unlike in the license-count methods.
                DbCommand dbCommand = DbFactory.CreateCommand();
                dbCommand.Connection = this.cm.GetConnection();

                // Counts every MST_USER row except the one whose id equals
                // ConMasUtility.GetConmasAdminUserId(). That id is spliced into the SQL as a
                // quoted literal instead of being bound as a parameter.
                dbCommand.CommandText = "SELECT COUNT(*) FROM  MST_USER WHERE user_id <> '" + ConMasUtility.GetConmasAdminUserId() + "'";
                // COUNT(*) always yields exactly one row. Its single cell is read as text and
                // converted with int.Parse.
                return int.Parse(CommandUtility.GetDataSet(dbCommand).Tables[0].Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                // Database, indexing and parse failures all leave the method as exceptions; no
                // fallback value is returned.
                throw ex;
            }
        }

        /// <summary>
        /// USER一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<mst_user> SelectUser(SystemUserIndexModel model)
        {
            try
            {
                // Passes a null user id, so only the search fields of the model narrow the result.
                return this.SelectUser(null, model);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// USER一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<mst_user> SelectUser(string userId = null, SystemUserIndexModel model = null)
        {
            try
            {
                DbCommand dbCommand = DbFactory.CreateCommand();
                dbCommand.Connection = this.cm.GetConnection();

                // Collects " AND ..." fragments that are appended after "WHERE 1 = 1". An empty
                // string leaves every row of MST_USER eligible.
                string where = string.Empty;

                // Exact user-id match. The fragment is assigned rather than appended because it is
                // the first one that can be set.
                if (!string.IsNullOrEmpty(userId))
                {
                    where = " AND USER_ID = :userId";
                    dbCommand.Parameters.Add(DbFactory.CreateParameter("userId", userId));
                }

                if (model != null)
                {
                    // Substring match. The raw search text is wrapped in % here, so "ab" becomes
                    // "%ab%". Any % or _ typed by the user keeps its LIKE meaning.
                    if (!string.IsNullOrWhiteSpace(model.searchId))
                    {
                        where = where + " AND USER_ID LIKE :searchId";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchId", "%" + model.searchId + "%"));
                    }
                    if (!string.IsNullOrWhiteSpace(model.searchName))
                    {
                        where = where + " AND USER_NAME LIKE :searchName";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchName", "%" + model.searchName + "%"));
                    }

                    // A group id of "-1" is the "no group chosen" value and adds no filter. Any
                    // other non-blank value keeps only users listed in mst_group_affiation for
                    // that group.
                    if (!string.IsNullOrWhiteSpace(model.searchGroupId) && !model.searchGroupId.Equals("-1"))
                    {
                        where = where + " AND user_id IN (SELECT user_id From mst_group_affiation WHERE group_id = :searchGroupId)";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchGroupId", model.searchGroupId));
                    }
                }

                // The COALESCE calls give each row usable values for the parse steps below. A
                // missing start time becomes the current time, a missing end time becomes
                // 2038/01/01 00:00:00, and missing feature flags become '0'. Unlike
                // SelectUserCount, this query does not exclude the admin user.
                dbCommand.CommandText = " SELECT "
                                         + "  USER_ID "
                                         + " ,PASSWORD "
                                         + " ,USER_NAME "
                                         + " ,E_MAIL "
                                         + " ,APPROVAL_SIGN "
                                         + " ,COALESCE(USE_START_TIME, now()) AS USE_START_TIME "
                                         + " ,COALESCE(USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS')) AS USE_END_TIME "
                                         + " ,COALESCE(amivoice_enable, '0') AS amivoice_enable "
                                         + " ,COALESCE(workflow_enable, '0') AS workflow_enable "
                                         + " ,COALESCE(irfd_enable, '0') AS irfd_enable "
                                         + " ,COALESCE(irchat_enable, '0') AS irchat_enable "
                                         + " ,identification_code "
                                         + " ,meid_upn "
                                         + " ,meid_oid "
                                         + " ,SYS_REGIST_TERM "
                                         + " ,SYS_REGIST_USER "
                                         + " ,SYS_REGIST_TIME "
                                         + " ,SYS_UPDATE_TERM "
                                         + " ,SYS_UPDATE_USER "
                                         + " ,SYS_UPDATE_TIME "
                                         + "FROM  MST_USER"
                                         + " WHERE 1 = 1" + where + " ORDER BY USER_ID";

                // Stays empty when no row matches; the caller never receives null.
                List<mst_user> listUser = new List<mst_user>();

                using (DataTable dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    // One AuthManager serves all rows and uses this repository's connection
                    // manager, so each lock lookup shares that connection.
                    AuthManager authManager = new AuthManager("STD");
                    authManager.MyConnection = cm;

                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_user user = new mst_user();

                        // ToString() turns a DBNull into an empty string, so nullable text columns
                        // end up as "" rather than null.
                        user.user_id = dr["USER_ID"].ToString();
                        user.password = dr["PASSWORD"].ToString();
                        user.user_name = dr["USER_NAME"].ToString();
                        user.e_mail = dr["E_MAIL"].ToString();
                        user.approval_sign = dr["APPROVAL_SIGN"].ToString();
                        // Start and end times are parsed from the text form of the value. Because
                        // of the COALESCE above, these two columns are never empty.
                        user.use_start_time = DateTime.Parse(dr["USE_START_TIME"].ToString());
                        user.use_end_time = DateTime.Parse(dr["USE_END_TIME"].ToString());
                        user.AmiVoiceEnable = dr["amivoice_enable"].ToString();
                        user.WorkFlowEnable = dr["workflow_enable"].ToString();
                        // FreeDraw and iRepoChat become booleans that are true only for the exact
                        // text "1". AmiVoice and WorkFlow stay as their raw "0"/"1" strings.
                        user.FreeDrawEnable = dr["irfd_enable"].ToString() == "1";
                        user.IrchatEnable = dr["irchat_enable"].ToString() == "1" ? true : false;
                        user.IdentificationCode = dr["identification_code"].ToString();
                        user.MeIdUpn = dr["meid_upn"].ToString();
                        user.MeIdOid = dr["meid_oid"].ToString();
                        user.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        user.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        // The audit timestamps are not coalesced. A NULL becomes "", and
                        // DateTime.Parse then throws FormatException, which aborts the whole
                        // listing.
                        user.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        user.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        user.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        user.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());

                        // Must run before isLock and SysUpdateTime are read. The same AuthManager
                        // instance is reused for every row, so those two properties carry the
                        // result of the most recent CheckAccountLock call. Each user costs one
                        // extra lookup.
                        authManager.CheckAccountLock(user.user_id);
                        user.acc_locked = authManager.isLock;
                        user.acc_lock_date = authManager.SysUpdateTime.ToString();

                        listUser.Add(user);
                    }
                }

                return listUser;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// システム管理権限を持たないグループに所属するユーザを取得する条件
        /// </summary>
        /// <returns></returns>
        public string GetWhereNoneSystemManagerUser()
        {
            // Returns a fragment that starts with " AND" and refers to the outer alias "mst". It
            // is only valid when appended to a query that aliases MST_USER as mst, as
            // SelectUserList does. It removes every user who belongs to at least one group where
            // any of the four role_mst_* flags equals 1.
            StringBuilder sb = new StringBuilder();

            sb.Append(" AND NOT EXISTS");
            sb.Append("     (");
            sb.Append("      SELECT 1 FROM");
            sb.Append("               (SELECT group_id FROM mst_group");
            sb.Append("                WHERE role_mst_read = 1");
            sb.Append("                  OR  role_mst_create = 1");
            sb.Append("                  OR  role_mst_update = 1");
            sb.Append("                  OR  role_mst_delete = 1) grp");
            sb.Append("               INNER JOIN mst_group_affiation aff");
            sb.Append("                       ON grp.group_id = aff.group_id");
            sb.Append("     WHERE mst.user_id = aff.user_id");
            sb.Append("     )");

            return sb.ToString();
        }

        /// <summary>
        /// USER一覧を取得
        /// </summary>
        /// <param name="model"></param>
        /// <param name="isLimitMode">条件にユーザ制限を含めるかどうか</param>
        /// <returns></returns>
        public PaginatedList<mst_user> SelectUserList(SystemUserIndexModel model, bool isLimitMode = false)
        {
            try
            {
                // One command serves both the count query and the page query, so the parameters
                // added below stay bound for both.
                DbCommand dbCommand = DbFactory.CreateCommand();
                dbCommand.Connection = this.cm.GetConnection();
                // ユーザ名等による検索が行われないことがあるため追加
                dbCommand.Parameters.Clear();

                StringBuilder sbWhere = new StringBuilder();

                #region 検索条件

                // The search filters are skipped for a null model. However, the pageIndex and
                // pageSize reads further down still dereference the model.
                if (model != null)
                {
                    if (!string.IsNullOrWhiteSpace(model.searchId))
                    {
                        // Columns are qualified with "mst." because the limit-mode and
                        // system-manager fragments correlate on that alias.
                        sbWhere.Append(" AND mst.USER_ID LIKE :searchId");
                        // パラメータ追加
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchId", SearchValueUtility.GetLikeSearchString(model.searchId)));
                    }

                    if (!string.IsNullOrWhiteSpace(model.searchName))
                    {
                        sbWhere.Append(" AND mst.USER_NAME LIKE :searchName");
                        // パラメータ追加
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchName", SearchValueUtility.GetLikeSearchString(model.searchName)));
                    }

                    // "-1" again means every group. Any other non-blank id restricts the list to
                    // that group's members.
                    if (!string.IsNullOrWhiteSpace(model.searchGroupId) && !model.searchGroupId.Equals("-1"))
                    {
                        sbWhere.Append(" AND mst.user_id IN (SELECT user_id From mst_group_affiation WHERE group_id = :searchGroupId)");
                        // パラメータ追加
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchGroupId", model.searchGroupId));
                    }
                }

                // ユーザ制限を含む場合 ＆ メンテナンスユーザの場合 ＆ システム管理者グループに所属していないユーザの場合
                if (isLimitMode
                    && Common.GetUserID(HttpContext.Current.User.Identity.Name) != ConMasUtility.GetConmasAdminUserId()
                    && !Common.IsSystemManagerAdmin(Common.GetUserID(HttpContext.Current.User.Identity.Name)))
                {

                    // パラメータ追加
                    dbCommand.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));

                    // ログインユーザの所属グループの下位を参照して、その下位グループに該当ユーザが所属しているかどうか
                    sbWhere.Append("        AND EXISTS");
                    // Limit mode applies only when isLimitMode is set and the login user is
                    // neither the admin id nor a system manager admin. In that case this
                    // correlated EXISTS keeps a listed user only if they belong to some group in
                    // the login user's subtree.
                    sbWhere.Append("            (");
                    sbWhere.Append("              SELECT ga.user_id FROM");
                    sbWhere.Append("              (");
                    sbWhere.Append("                SELECT roleLow.group_id FROM ");
                    sbWhere.Append("                 (");
                    // The recursive CTE walks the group tree downward. Its anchor is every group
                    // the login user belongs to, bound through :user_id. Example: the login user
                    // is in group 10, group 20 has upper_group_id 10, and group 30 has
                    // upper_group_id 20. The CTE then yields 10, 20 and 30, so a user in group 30
                    // is listed. The login user's own groups are included as well.
                    sbWhere.Append("                   WITH RECURSIVE r AS");
                    sbWhere.Append("                    (");
                    sbWhere.Append("                      SELECT * FROM");
                    // ログインユーザの所属グループ配下のみを検索対象にする
                    sbWhere.Append("                       mst_group WHERE group_id in (SELECT GROUP_ID FROM mst_group_affiation WHERE user_id = :user_id) ");
                    // Each recursion step adds the children of the groups already found. It stops
                    // when a level has no further children.
                    sbWhere.Append("                        union all select mst_group.* from mst_group, r where mst_group.upper_group_id = r.group_id");
                    sbWhere.Append("                    )");
                    // DISTINCT collapses groups that are reached more than once, for example when
                    // the login user belongs to both a parent and its child. The ORDER BY does not
                    // change the outcome of the EXISTS.
                    sbWhere.Append("                   SELECT DISTINCT * FROM r order by group_id_path");
                    sbWhere.Append("                 ) roleLow");
                    sbWhere.Append("               ) role");
                    sbWhere.Append("               INNER JOIN mst_group_affiation ga ON role.group_id = ga.group_id");
                    // This correlation to the outer row is what makes the subquery filter per
                    // listed user.
                    sbWhere.Append("              WHERE ga.user_id = mst.user_id");
                    sbWhere.Append("            )");
                }

                // A holder of any master-data role (read, create, update or delete) sees all
                // users. Without any of them, members of master-role groups are hidden through
                // GetWhereNoneSystemManagerUser.
                GroupRoleManager groupRoleMgr = new GroupRoleManager();

                if (groupRoleMgr.role_mst_read || groupRoleMgr.role_mst_update
                    || groupRoleMgr.role_mst_create || groupRoleMgr.role_mst_delete)
                {
                    // いずれかの権限を有する場合は何も追加条件なし。
                }
                else
                {// いずれの権限も持たない場合はシステム管理グループ以外に表示条件を設定する
                    sbWhere.Append(this.GetWhereNoneSystemManagerUser());
                }

                #endregion 検索条件

                PaginatedList<mst_user> list = null;

                // The {0} placeholder is filled twice: with COUNT for the total, then with the
                // column list. Both queries therefore share the exact same filters and bound
                // parameters. The admin user is always excluded here, again as a quoted literal.
                string sql = " SELECT {0} FROM  MST_USER mst WHERE 1 = 1 " +
                             // 表示制限条件を追加
                             " AND user_id <> '" + ConMasUtility.GetConmasAdminUserId() + "'"
                             + sbWhere.ToString();

                // The count query uses the same WHERE clause as the page query, so the total
                // matches what paging can reach.
                dbCommand.CommandText = string.Format(sql, " COUNT(1) AS RECORD_COUNT");

                int iCount = 0;
                using (DataTable dt1 = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    // The count arrives as one row and is parsed through its text form.
                    iCount = int.Parse(dt1.Rows[0][0].ToString());
                }

                // model must be non-null at this point because paging reads pageIndex and pageSize
                // from it. The resulting list supplies FromIndex and ToIndex for the page query.
                list = new PaginatedList<mst_user>(iCount, model.pageIndex, model.pageSize);

                StringBuilder sbColumns = new StringBuilder();
                sbColumns.Clear();

                // This column list leaves out meid_upn and meid_oid, so users returned by this
                // method keep those two properties unset. SelectUser does fill them.
                sbColumns.Append("  mst.USER_ID");
                sbColumns.Append(" ,mst.PASSWORD");
                sbColumns.Append(" ,mst.USER_NAME");
                sbColumns.Append(" ,mst.E_MAIL");
                sbColumns.Append(" ,mst.APPROVAL_SIGN");
                sbColumns.Append(" ,COALESCE(mst.USE_START_TIME, now()) AS USE_START_TIME");
                sbColumns.Append(" ,COALESCE(mst.USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS')) AS USE_END_TIME");
                sbColumns.Append(" ,COALESCE(mst.amivoice_enable, '0') AS amivoice_enable");
                sbColumns.Append(" ,COALESCE(mst.workflow_enable, '0') AS workflow_enable");
                sbColumns.Append(" ,COALESCE(mst.irfd_enable, '0') AS irfd_enable");
                sbColumns.Append(" ,COALESCE(mst.irchat_enable, '0') AS irchat_enable");
                sbColumns.Append(" ,mst.identification_code");
                sbColumns.Append(" ,mst.SYS_REGIST_TERM");
                sbColumns.Append(" ,mst.SYS_REGIST_USER");
                sbColumns.Append(" ,mst.SYS_REGIST_TIME");
                sbColumns.Append(" ,mst.SYS_UPDATE_TERM");
                sbColumns.Append(" ,mst.SYS_UPDATE_USER");
                sbColumns.Append(" ,mst.SYS_UPDATE_TIME");

                // The page query orders by USER_ID so successive pages follow one order. FromIndex
                // and ToIndex are inlined as numbers after OFFSET and LIMIT, in that order.
                dbCommand.CommandText = string.Format(sql, sbColumns) +
                    " ORDER BY mst.USER_ID" +
                    " OFFSET " + list.FromIndex + " limit  " + list.ToIndex;

                List<mst_user> listUser = new List<mst_user>();

                using (DataTable dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    // Same per-row lock lookup as in SelectUser: one shared AuthManager, with
                    // results read right after each CheckAccountLock call.
                    AuthManager authManager = new AuthManager("STD");
                    authManager.MyConnection = cm;

                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_user user = new mst_user();

                        user.user_id = dr["USER_ID"].ToString();
                        user.password = dr["PASSWORD"].ToString();
                        user.user_name = dr["USER_NAME"].ToString();
                        user.e_mail = dr["E_MAIL"].ToString();
                        user.AmiVoiceEnable = dr["amivoice_enable"].ToString();
                        user.WorkFlowEnable = dr["workflow_enable"].ToString();
                        user.FreeDrawEnable = dr["irfd_enable"].ToString() == "1";
                        user.IrchatEnable = dr["irchat_enable"].ToString() == "1" ? true : false;
                        user.approval_sign = dr["APPROVAL_SIGN"].ToString();
                        user.use_start_time = DateTime.Parse(dr["USE_START_TIME"].ToString());
                        user.use_end_time = DateTime.Parse(dr["USE_END_TIME"].ToString());
                        user.IdentificationCode = dr["identification_code"].ToString();
                        user.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        user.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        user.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        user.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        user.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        user.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());

                        authManager.CheckAccountLock(user.user_id);
                        user.acc_locked = authManager.isLock;
                        user.acc_lock_date = authManager.SysUpdateTime.ToString();

                        listUser.Add(user);
                    }
                }

                // Only the rows of the current page are attached. The total came from the count
                // query that built the list.
                list.SetDataSource(listUser.AsQueryable<mst_user>());

                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }




        /// <summary>
        /// 自由手書きユーザーライセンスの有効
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>
        /// 有効であれば、true（有効ユーザー数以下）、有効でなければ、false（有効ユーザー数以上）
        /// </returns>
        public bool IsValidFreeDrawUserLicense(string userId)
        {
            // A license without FreeDraw, or one in FreeDraw-only mode, imposes no per-user limit
            // here and the method returns true. Otherwise the limit is compared with the number of
            // other users who have the flag set.
            License license = new License();

            if (!license.LicenseBase.FreeDraw || license.LicenseBase.FreeDrawOnly)
            {
                return true;
            }

            int? userCount = license.LicenseBase.FreeDrawUser;
            // Passing userId excludes that user from the count, so re-saving a user who already
            // holds the flag does not count them twice.
            int freeDrawUserCount = GetFreeDrawUserCount(userId);

            // The comparison is strict. With a limit of 5 and 4 other flagged users, 5 > 4 is true
            // and this user may become the fifth. With 5 others it returns false. A null limit
            // makes the lifted comparison false, so the result is false.
            return (userCount > freeDrawUserCount) && userCount != null;
        }

        /// <summary>
        /// iRepoChatユーザーライセンスの有効
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>
        /// 有効であれば、true（有効ユーザー数以下）、有効でなければ、false（有効ユーザー数以上）
        /// </returns>
        public bool IsValidIRepoChatUserLicense(string userId)
        {
            // Same rule as the FreeDraw check, but for iRepoChat, and with no "only" mode that
            // bypasses the limit.
            License license = new License();

            if (!license.LicenseBase.IRepoChat)
            {
                return true;
            }

            int? userCount = license.LicenseBase.IRepoChatUser;
            int iRepoChatUserCount = GetIRepoChatUserCount(userId);

            // A null IRepoChatUser limit yields false. Otherwise the limit must be strictly
            // greater than the count of other flagged users.
            return (userCount > iRepoChatUserCount) && userCount != null;
        }

        /// <summary>
        /// 自由手書きユーザー数の取得
        /// </summary>
        /// <param name="exceptUserId">除外ユーザーID</param>
        /// <returns>自由手書きユーザー数</returns>
        public int GetFreeDrawUserCount(string exceptUserId = null)
        {
            int freeDrawUserCount = 0;
            // The command is disposed after use. The connection comes from the shared manager and
            // is opened here if it is not already open.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();

                // irfd_enable is compared with the number 1. The exclusion clause is added only
                // for a non-empty id.
                cmd.CommandText = string.Format(
                    "SELECT COUNT(1) FROM mst_user WHERE irfd_enable = 1{0}",
                    !string.IsNullOrEmpty(exceptUserId) ? " AND user_id <> :user_id" : string.Empty);

                cmd.Parameters.Clear();
                // Added under the same condition as the clause, so the :user_id placeholder and
                // its parameter are either both present or both absent.
                if (!string.IsNullOrEmpty(exceptUserId)) cmd.Parameters.Add(DbFactory.CreateParameter("user_id", exceptUserId));

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // COUNT returns exactly one row. A count of 0 is a normal result, not an
                    // error.
                    freeDrawUserCount = int.Parse(dt.Rows[0][0].ToString());
                }
            }

            return freeDrawUserCount;
        }

        /// <summary>
        /// iRepoChatユーザー数の取得
        /// </summary>
        /// <param name="exceptUserId">除外ユーザーID</param>
        /// <returns>iRepoChatユーザー数</returns>
        public int GetIRepoChatUserCount(string exceptUserId = null)
        {
            int userCount = 0;
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();

                // Mirrors GetFreeDrawUserCount for the irchat_enable column. The trailing space
                // before {0} has no effect on the SQL.
                cmd.CommandText = string.Format("SELECT COUNT(1) FROM mst_user WHERE irchat_enable = 1 {0}", 
                    !string.IsNullOrEmpty(exceptUserId) ? " AND user_id <> :user_id" : string.Empty);

                cmd.Parameters.Clear();
                if (!string.IsNullOrEmpty(exceptUserId)) cmd.Parameters.Add(DbFactory.CreateParameter("user_id", exceptUserId));

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    userCount = int.Parse(dt.Rows[0][0].ToString());
                }
            }

            return userCount;
        }

        /// <summary>
        /// Meidの重複チェック
        /// </summary>
        /// <param name="user"></param>
        /// <returns>重複エラーメッセージリスト</returns>
        public IList<Dictionary<string, string>> ValidateMeId(mst_user user, IConMasUtility conMasUtility)
        {

            // Returns one entry per conflicting field. An empty list means no conflict was found,
            // and a blank UPN or OID is never checked.
            List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();

            if (!string.IsNullOrEmpty(user.MeIdUpn))
            {
                // Asks for another user who has the same meid_upn, passing this user's id along
                // with the value. Any non-null result counts as a duplicate.
                if (conMasUtility.GetDuplicateUser("meid_upn", user.MeIdUpn, user.user_id) != null)
                {
                    // Each entry pairs a "key", the model property path that the message belongs
                    // to, with a localized "message" built from the already-registered resource
                    // format.
                    ret.Add(new Dictionary<string, string>
                    {
                        {"key", "mst_user.MeIdUpn" },
                        {"message", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageAlreadyRegistered, "User Principal Name")}
                    });
                }
            }

            if (!string.IsNullOrEmpty(user.MeIdOid))
            {
                // The same check as for UPN, this time on the meid_oid column.
                if (conMasUtility.GetDuplicateUser("meid_oid", user.MeIdOid, user.user_id) != null)
                {
                    ret.Add(new Dictionary<string, string>
                    {
                        {"key", "mst_user.MeIdOid" },
                        {"message", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageAlreadyRegistered, Wellarix.BrilaTra.Properties.IRResources.IRResource.ObjectId)}
                    });
                }
            }

            return ret;
        }

        #region TASK

        /// <summary>
        /// TASK一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<mst_task> SelectUser(SystemTaskIndexModel model)
        {
            try
            {
                // Despite the SelectUser name, this overload returns tasks. Overload resolution
                // picks it by the SystemTaskIndexModel argument, and it delegates to SelectTask
                // with no task id.
                return this.SelectTask(null, model);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// TASK一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<mst_task> SelectTask(string taskId = null, SystemTaskIndexModel model = null)
        {
            try
            {
                DbCommand dbCommand = DbFactory.CreateCommand();
                dbCommand.Connection = this.cm.GetConnection();

                string where = string.Empty;

                if (!string.IsNullOrEmpty(taskId))
                {
                    // 数値整形 ※1st EOP前提のためTryParseのみ
                    long wkTaskId = 0;
                    // A taskId that does not parse as a number adds no id clause at all. For
                    // example, "abc" returns every task that matches the remaining model filters.
                    if (long.TryParse(taskId, out wkTaskId))
                    {
                        where = " AND task_id = :taskId";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("taskId", wkTaskId));
                    }
                }

                if (model != null)
                {
                    // Task name and remark are matched as substrings, with % added on both sides
                    // of the raw text.
                    if (!string.IsNullOrWhiteSpace(model.searchName))
                    {
                        where += " AND task_name LIKE :searchName ";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchName", "%" + model.searchName + "%"));
                    }
                    if (!string.IsNullOrWhiteSpace(model.searchRemark))
                    {
                        where += " AND task_remark LIKE :searchRemark ";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchRemark", "%" + model.searchRemark + "%"));
                    }
                }

                StringBuilder sb = new StringBuilder();
                // display_number is coalesced to 0, so tasks without one sort as 0 and later parse
                // without error. No secondary sort key is given, so equal numbers come back in
                // database order.
                dbCommand.CommandText = sb.Append("SELECT ")
                                         .Append(" task_id ")
                                         .Append(",task_name ")
                                         .Append(",task_remark ")
                                         .Append(",COALESCE(display_number, 0) AS display_number")
                                         .Append(",sys_regist_term ")
                                         .Append(",sys_regist_user ")
                                         .Append(",sys_regist_time ")
                                         .Append(",sys_update_term ")
                                         .Append(",sys_update_user ")
                                         .Append(",sys_update_time ")
                                         .Append("FROM  mst_task")
                                         .Append(" WHERE 1 = 1 ")
                                         .Append(where)
                                         .Append(" ORDER BY display_number")
                                         .ToString();

                List<mst_task> listUser = new List<mst_task>();

                // Returns an empty list when nothing matches.
                using (DataTable dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_task user = new mst_task();

                        // task_id is parsed into an int. A value outside the int range throws
                        // OverflowException even though SearchTask accepts Int64.
                        user.task_id = int.Parse(dr["task_id"].ToString());
                        user.task_name = dr["task_name"].ToString();
                        user.task_remark = dr["task_remark"].ToString();
                        // This parse always succeeds on the value produced by the COALESCE above.
                        // The property keeps its spelling diplay_number.
                        user.diplay_number = int.Parse(dr["display_number"].ToString());
                        user.sys_regist_term = dr["sys_regist_term"].ToString();
                        user.sys_regist_user = dr["sys_regist_user"].ToString();
                        user.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString());
                        user.sys_update_term = dr["sys_update_term"].ToString();
                        user.sys_update_user = dr["sys_update_user"].ToString();
                        user.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString());

                        listUser.Add(user);
                    }
                }

                return listUser;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// TASK一覧を取得
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public PaginatedList<mst_task> SelectTaskList(SystemTaskIndexModel model)
        {
            try
            {
                DbCommand dbCommand = DbFactory.CreateCommand();
                dbCommand.Connection = this.cm.GetConnection();

                string where = string.Empty;

                // Same name and remark filters as SelectTask, but a task id filter is never
                // applied here.
                if (model != null)
                {
                    if (!string.IsNullOrWhiteSpace(model.searchName))
                    {
                        where += " AND task_name LIKE :searchName ";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchName", "%" + model.searchName + "%"));
                    }
                    if (!string.IsNullOrWhiteSpace(model.searchRemark))
                    {
                        where += " AND task_remark LIKE :searchRemark ";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("searchRemark", "%" + model.searchRemark + "%"));
                    }
                }

                PaginatedList<mst_task> list = null;

                // As in SelectUserList, the template is reused for the count and for the page, so
                // both see the same filters and parameters.
                string sql = " SELECT {0} FROM  mst_task WHERE 1 = 1 " + where;

                dbCommand.CommandText = string.Format(sql, " COUNT(1) AS RECORD_COUNT");

                int iCount = 0;
                using (DataTable dt1 = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    iCount = int.Parse(dt1.Rows[0][0].ToString());
                }

                // model must be non-null here because the page position and size come from it.
                list = new PaginatedList<mst_task>(iCount, model.pageIndex, model.pageSize);

                StringBuilder sbColumns = new StringBuilder();

                sbColumns.Append("  task_id")
                         .Append(" ,task_name")
                         .Append(" ,task_remark")
                         .Append(" ,COALESCE(display_number, 0) as display_number")
                         .Append(" ,sys_regist_term")
                         .Append(" ,sys_regist_user")
                         .Append(" ,sys_regist_time")
                         .Append(" ,sys_update_term")
                         .Append(" ,sys_update_user")
                         .Append(" ,sys_update_time");

                // Ties on display_number are broken by task_name and then task_id, so the order
                // stays fixed from one page request to the next.
                dbCommand.CommandText = string.Format(sql, sbColumns.ToString()) +
                    " ORDER BY display_number, task_name, task_id" +
                    string.Format(" OFFSET {0}", list.FromIndex) +
                    string.Format(" LIMIT {0}", list.ToIndex);

                List<mst_task> listUser = new List<mst_task>();

                using (DataTable dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_task user = new mst_task();

                        user.task_id = int.Parse(dr["task_id"].ToString());
                        user.task_name = dr["task_name"].ToString();
                        user.task_remark = dr["task_remark"].ToString();
                        user.diplay_number = int.Parse(dr["display_number"].ToString());
                        user.sys_regist_term = dr["sys_regist_term"].ToString();
                        user.sys_regist_user = dr["sys_regist_user"].ToString();
                        user.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString());
                        user.sys_update_term = dr["sys_update_term"].ToString();
                        user.sys_update_user = dr["sys_update_user"].ToString();
                        user.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString());

                        listUser.Add(user);
                    }
                }

                // The PaginatedList carries the total from the count query and only this page's
                // rows.
                list.SetDataSource(listUser.AsQueryable<mst_task>());

                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// TASKを取得
        /// </summary>
        /// <param name="taskid"></param>
        /// <returns></returns>
        public mst_task SearchTask(Int64 taskid)
        {
            try
            {
                DbCommand dbCommand = DbFactory.CreateCommand();
                dbCommand.Connection = this.cm.GetConnection();

                // Reads every column with "*", so the mapping below looks up columns by name.
                dbCommand.CommandText = "SELECT "
                                             + "* "
                                        + "FROM  mst_task"
                                        + " WHERE 1 = 1" + " AND task_id = :task_id";
                // Bound as Int64, matching the parameter type of the method.
                dbCommand.Parameters.Add(DbFactory.CreateParameter("task_id", taskid));

                using (DataTable dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_task task = new mst_task();

                        task.task_id = int.Parse(dr["task_id"].ToString());
                        task.task_name = dr["task_name"].ToString();
                        // A NULL remark leaves task_remark at its default instead of becoming "".
                        if (dr["task_remark"] != DBNull.Value)
                        {
                            task.task_remark = dr["task_remark"].ToString();
                        }
                        // A NULL or non-numeric display_number leaves diplay_number at its
                        // default.
                        if (dr["display_number"] != DBNull.Value)
                        {
                            int number = 0;
                            if (int.TryParse(dr["display_number"].ToString(), out number))
                            {
                                task.diplay_number = number;
                            }
                        }
                        task.sys_regist_term = dr["sys_regist_term"].ToString();
                        task.sys_regist_user = dr["sys_regist_user"].ToString();
                        task.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString());
                        task.sys_update_term = dr["sys_update_term"].ToString();
                        task.sys_update_user = dr["sys_update_user"].ToString();
                        task.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString());

                        // Only the first matching row is mapped and returned.
                        return task;
                    }
                }

                // No row matched the id, so the caller receives null.
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion TASK

        #region GROUP

        /// <summary>
        /// ユーザーに紐付くグループ情報を取得
        /// </summary>
        /// <returns></returns>
        public List<UserGroup> SelectUserGroup(bool isDetail, string userId = null)
        {
            try
            {
                using (DbCommand dbCommand = DbFactory.CreateCommand())
                {
                    dbCommand.Connection = this.cm.GetConnection();

                    // Without a user id, every group above PATH_ROOT is returned with CHK fixed at
                    // 'FALSE'. DELETED is not filtered in this branch. The query has no
                    // affiliation columns, which is why the block that reads them is guarded by
                    // userId.
                    if (string.IsNullOrEmpty(userId))
                    {
                        dbCommand.CommandText = "SELECT *" +
                            "      ,'FALSE' CHK " +
                            "FROM  MST_GROUP" +
                            " WHERE GROUP_ID > " + Common.PATH_ROOT.ToString() +
                            " ORDER BY GROUP_NAME_PATH";
                    }
                    else
                    {
                        string where = string.Empty;
                        // With isDetail set, the WHERE clause also requires B.USER_ID, which drops
                        // non-member rows. The result is then only the groups the user belongs to.
                        // Without it, every non-deleted group comes back, and CHK marks
                        // membership.
                        if (isDetail)
                        {
                            where = " AND B.USER_ID = :userId";
                        }
                        // The user filter sits in the LEFT JOIN condition, so groups without this
                        // user still appear, with NULL B columns and CHK 'FALSE'. For those rows,
                        // COALESCE fills the start time with now() and the end time with
                        // 2038/01/01. :userId appears twice but is bound once by name.
                        dbCommand.CommandText = "SELECT A.*" +
                            "      ,B.GROUP_ADMIN AS GROUP_ADMIN" +
                            "      ,COALESCE(B.USE_START_TIME, now()) AS USE_START_TIME" +
                            "      ,COALESCE(B.USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS')) AS USE_END_TIME" +
                            "      ,CASE WHEN B.GROUP_ID IS NOT NULL THEN 'TRUE' " +
                            "        ELSE 'FALSE' " +
                            "      END AS CHK " +
                            "FROM  MST_GROUP A LEFT JOIN MST_GROUP_AFFIATION B" +
                            "      ON A.GROUP_ID = B.GROUP_ID" +
                            "      AND B.USER_ID = :userId WHERE A.DELETED = 0 " +
                            "  AND A.GROUP_ID > " + Common.PATH_ROOT.ToString() + where +
                            " ORDER BY A.GROUP_NAME_PATH";
                        dbCommand.Parameters.Add(DbFactory.CreateParameter("userId", userId));
                    }

                    List<UserGroup> lstGroupUser = new List<UserGroup>();

                    using (DataTable dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            UserGroup userGroup = new UserGroup();

                            // bool.Parse accepts the 'TRUE' and 'FALSE' literals produced by the
                            // SQL regardless of case.
                            userGroup.chk = bool.Parse(dr["CHK"].ToString());
                            userGroup.group_id = int.Parse(dr["GROUP_ID"].ToString());
                            userGroup.group_name = dr["GROUP_NAME"].ToString();
                            // A top-level group with no parent is given Common.PATH_ROOT as its
                            // upper group id.
                            userGroup.upper_group_id = (dr["UPPER_GROUP_ID"] == DBNull.Value ? Common.PATH_ROOT : int.Parse(dr["UPPER_GROUP_ID"].ToString()));
                            userGroup.group_id_path = dr["GROUP_ID_PATH"].ToString();
                            userGroup.group_name_path = dr["GROUP_NAME_PATH"].ToString();
                            // A role flag is true only when its text is exactly "1"; NULL or any
                            // other value gives false.
                            userGroup.role_mst_read = bool.Parse(dr["ROLE_MST_READ"].ToString() == "1" ? "true" : "false");
                            userGroup.role_mst_update = bool.Parse(dr["ROLE_MST_UPDATE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_mst_create = bool.Parse(dr["ROLE_MST_CREATE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_mst_delete = bool.Parse(dr["ROLE_MST_DELETE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_def_read = bool.Parse(dr["ROLE_DEF_READ"].ToString() == "1" ? "true" : "false");
                            userGroup.role_def_update = bool.Parse(dr["ROLE_DEF_UPDATE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_def_create = bool.Parse(dr["ROLE_DEF_CREATE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_def_delete = bool.Parse(dr["ROLE_DEF_DELETE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_rep_create = bool.Parse(dr["ROLE_REP_CREATE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_rep_read = bool.Parse(dr["ROLE_REP_READ"].ToString() == "1" ? "true" : "false");
                            userGroup.role_rep_update = bool.Parse(dr["ROLE_REP_UPDATE"].ToString() == "1" ? "true" : "false");
                            userGroup.role_rep_delete = bool.Parse(dr["ROLE_REP_DELETE"].ToString() == "1" ? "true" : "false");
                            userGroup.group_remarks = dr["GROUP_REMARKS"].ToString();
                            userGroup.deleted = bool.Parse(dr["DELETED"].ToString() == "1" ? "true" : "false");
                            userGroup.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                            userGroup.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                            userGroup.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                            userGroup.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                            userGroup.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                            userGroup.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());

                            // The affiliation columns exist only in the user-specific query.
                            // Reading GROUP_ADMIN in the other branch would fail because the
                            // column is missing.
                            if (!string.IsNullOrEmpty(userId))
                            {
                                // For groups the user does not belong to, GROUP_ADMIN is NULL,
                                // becomes "", and so maps to false.
                                userGroup.group_admin = bool.Parse(dr["GROUP_ADMIN"].ToString() == "1" ? "true" : "false");
                                // Because the query already coalesces both time columns, these
                                // DBNull guards are not triggered for rows from that query.
                                if (dr["USE_START_TIME"] != DBNull.Value)
                                {
                                    userGroup.use_start_time = (DateTime.Parse(dr["USE_START_TIME"].ToString()));
                                }
                                if (dr["USE_END_TIME"] != DBNull.Value)
                                {
                                    userGroup.use_end_time = (DateTime.Parse(dr["USE_END_TIME"].ToString()));
                                }
                            }

                            lstGroupUser.Add(userGroup);
                        }
                    }

                    // The order follows GROUP_NAME_PATH, and the list is empty, never null, when
                    // no group qualifies.
                    return lstGroupUser;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion GROUP
    }
}
