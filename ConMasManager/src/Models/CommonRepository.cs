/*
 * Reads users, groups, tasks and schedules for selection lists and schedule screens, and writes
 * schedules together with their user and group links. Each method makes a DbCommand on the
 * connection from the shared ConnectionManager and builds SQL with ":name" placeholders.
 * Parameters are bound by name without the colon, and results are read through
 * CommandUtility.GetDataSet, taking table 0. The public list methods wrap private query methods
 * and copy each row into a SelectListExItem, with the id as Value and the name as Text.
 * SaveSchData either updates one schedule and rewrites its links, or inserts one schedule per
 * comma-separated record id. Before each link insert it calls GetScheduleGroupCheck or
 * GetScheduleUserCheck on the same ConnectionManager, so the checks see rows written earlier in
 * that call.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// Repository over a shared ConnectionManager. Every command here takes its connection from cm,
    /// so reads and writes made inside SaveSchData or DeleteSchedule run on the connection passed
    /// to TransactionManager.
    /// </summary>
    [Serializable]
    public class CommonRepository
    {
        /// <summary>
        /// Protected, so derived classes can run their own commands on the same manager. Each
        /// method reads it again through GetConnection, so every command follows whatever
        /// connection the manager hands out at that moment.
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// The caller owns cm. This class only stores the reference and never opens, closes or
        /// disposes it.
        /// </summary>
        public CommonRepository(ConnectionManager cm)
        {
            // No null check is made here. A null manager only fails later, with a
            // NullReferenceException at the first GetConnection call in any method.
            this.cm = cm;
        }
        #region Select user
        /// <summary>
        /// Returns groups that have at least one affiliation row. With an empty userId, every such
        /// group is listed; otherwise only the groups that user belongs to.
        /// </summary>
        private DataTable GetGroupList(string userId = "")
        {
            // A fresh command is built on every call, so the query text and parameters here never
            // mix with those of another method.
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            StringBuilder sb = new StringBuilder();
            // The list is emptied before anything is bound, so the only parameter this command can
            // carry is the optional user_id added below.
            cmd.Parameters.Clear();

            sb.Append(" SELECT");
            // DISTINCT is needed because the join yields one row per affiliation, so a group with
            // three members would otherwise appear three times.
            sb.Append("  DISTINCT");
            // Only id and name are selected. These are the two columns GetSelectGroupList copies
            // into each item.
            sb.Append("  grp.group_id");
            sb.Append(" ,grp.group_name");
            sb.Append(" FROM mst_group grp");
            sb.Append(" JOIN mst_group_affiation affi");
            sb.Append("  ON grp.group_id = affi.group_id");
            sb.Append(" WHERE");
            // Group ids of 0 or below never reach the selection list.
            sb.Append("  grp.group_id > 0");
            //ユーザでの絞込ありの場合
            if (!string.IsNullOrEmpty(userId))
            {
                sb.Append("");
                // The leading spaces keep the AND apart from the text before it. Every fragment in
                // these builders starts with a space for the same reason, so a missing space would
                // join two words into invalid SQL.
                sb.Append("  AND   affi.user_id = :user_id");
                // The parameter name is the placeholder without its colon. Here "user_id" fills
                // ":user_id", and userId is bound as the string received.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            }
            //絞込なし
            else
            {
                // This keeps the WHERE clause the same shape in both branches, so ORDER BY can be
                // appended after either one.
                sb.Append("  AND   1 = 1");
            }
            // With DISTINCT, PostgreSQL accepts in ORDER BY only columns in the select list.
            // group_id resolves to the selected grp.group_id, so groups come back in ascending id
            // order.
            sb.Append(" ORDER BY group_id");

            cmd.CommandText = sb.ToString();
            // Only the first table of the returned set is used. GetSelectGroupList disposes that
            // table once its rows are copied.
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// Lists users for a selection list. A non-empty userId looks up that one user and skips
        /// the validity window and the name search. Otherwise the list holds users valid today
        /// whose id or name contains searchUser. groupId narrows either form to members of that
        /// group.
        /// </summary>
        private DataTable GetUserList(string searchUser, string userId = "", string groupId = "")
        {
            // A new command per call, as in GetGroupList, so the parameters added below are the
            // only ones it holds.
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            // Read once so that both date bounds below come from the same day. Two separate reads
            // could fall on either side of midnight.
            DateTime nowDate = DateTime.Now;

            // Fetched on every call and bound last as :adminUser. Both branches below share that
            // final condition.
            string conmasAdminUserId = ConMasUtility.GetConmasAdminUserId();

            // Null is turned into an empty string so the pattern below becomes "%%", which matches
            // every non-null id or name.
            if (string.IsNullOrEmpty(searchUser))
            {
                searchUser = string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            cmd.Parameters.Clear();

            sb.Append(" SELECT");
            sb.Append("  user_id");
            sb.Append(" ,user_name");
            // Only id and name are selected, because GetSelectUserList uses nothing else.
            sb.Append(" FROM mst_user");
            sb.Append(" WHERE");
            if (!string.IsNullOrEmpty(userId))
            {
                // Compared with "=", not ILIKE, so case must agree exactly. Example: "ab01" does
                // not find "AB01" here, although the search branch would.
                sb.Append("     user_id = :user_id");
                // These self-comparisons only keep :nowDateFrom and :nowDateTo referenced in this
                // branch. Both parameters are always added below, so the placeholders must appear
                // in the SQL whichever branch runs.
                sb.Append(" AND :nowDateFrom = :nowDateFrom");
                sb.Append(" AND :nowDateTo = :nowDateTo");
                // Only this branch binds user_id, and only the other branch binds user_name. Each
                // placeholder in the final text therefore has exactly one parameter.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            }
            else
            {
                // A user counts as valid when the account started on or before the start of today
                // and ends on or after the end of today. A null on either side means no limit on
                // that side.
                sb.Append("     (use_start_time IS NULL OR use_start_time <= :nowDateFrom)");
                // The two bounds differ on purpose. The start is compared with midnight and the
                // end with the last second of the day, so an account must cover the whole of
                // today.
                sb.Append(" AND (use_end_time IS NULL OR use_end_time >= :nowDateTo)");
                // ILIKE is case-insensitive, and one parameter is used for both columns. Any % or
                // _ typed by the user acts as a wildcard.
                sb.Append(" AND (user_id ILIKE :user_name");
                // Example: with an empty search the pattern is "%%", and a user whose name is null
                // still matches through the id column, because the two tests are joined by OR.
                sb.Append("      OR user_name ILIKE :user_name)");

                // Example: a search of "ab" binds "%ab%", which matches "Tabata" and "AB01".
                cmd.Parameters.Add(DbFactory.CreateParameter("user_name", string.Format("%{0}%", searchUser)));
            }
            //ワーク対応
            //グループでの絞込ありの場合
            if (!string.IsNullOrEmpty(groupId))
            {
                // The IN subquery keeps one row per user even if the user has several affiliation
                // rows with this group. A join here would need DISTINCT.
                sb.Append(" AND user_id IN (");
                sb.Append("                SELECT user_id FROM mst_group_affiation affi");
                sb.Append("                WHERE affi.group_id = :group_id");
                sb.Append("                )");
                // groupId is bound as the string received. GetSchduleData, by contrast, binds an
                // int group id.
                cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
            }
            // The administrator account is always excluded, even when it is asked for by userId.
            sb.Append(" AND user_id <> :adminUser");
            // This is the order of the items in the resulting drop-down list.
            sb.Append(" ORDER BY user_id");

            cmd.CommandText = sb.ToString();
            // The date is cut to its day and rebuilt. Example: a call at 14:30 on any day binds
            // 00:00:00 and 23:59:59 of that same day. The time of day of the call never affects
            // the result.
            cmd.Parameters.Add(DbFactory.CreateParameter("nowDateFrom", DateTime.Parse(nowDate.ToString("yyyy/MM/dd") + " 00:00:00")));
            // The end bound stops at 23:59:59, so a use_end_time later in that same final second
            // is still counted as valid.
            cmd.Parameters.Add(DbFactory.CreateParameter("nowDateTo", DateTime.Parse(nowDate.ToString("yyyy/MM/dd") + " 23:59:59")));
            // The parameters are added after CommandText is set. They are bound by name, so this
            // order does not matter.
            cmd.Parameters.Add(DbFactory.CreateParameter("adminUser", conmasAdminUserId));

            // The caller owns the returned table. GetSelectUserList disposes it after copying the
            // rows.
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// ユーザ名称を取得する
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string GetUserName(string userId = "")
        {
            // No validity window and no administrator filter apply here, unlike GetUserList, so
            // any stored user can be named, including the administrator.
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();
            // Stays empty when no row matches. A null user_name also gives an empty string, since
            // DBNull.ToString returns String.Empty, so callers cannot tell those two cases apart.
            string userName = string.Empty;
            cmd.CommandText = "SELECT user_name FROM mst_user WHERE user_id = :user_id";
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            // The table is disposed after the name is copied out. The copied string remains valid
            // afterwards.
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                // Only the first row is read. If more than one row matched, the others would be
                // ignored.
                if (dt.Rows.Count > 0) userName = dt.Rows[0][0].ToString();
            }
            return userName;
        }

        /// <summary>
        /// グループのセレクトリスト用データを取得
        /// </summary>
        /// <param name="userId">ユーザID</param>
        /// <returns>グループリスト</returns>
        public List<SelectListExItem> GetSelectGroupList(string userId = "")
        {
            // Items keep the query order, which is ascending group id. An empty table yields an
            // empty list, not null.
            List<SelectListExItem> resultList = new List<SelectListExItem>();
            using (DataTable result = this.GetGroupList(userId))
            {
                // DropDownList用のリスト生成
                foreach (DataRow row in result.Rows)
                {
                    SelectListExItem item = new SelectListExItem();
                    // The id is turned into text. Example: group 12 becomes the Value "12".
                    item.Value = row["group_id"].ToString();
                    item.Text = row["group_name"].ToString();
                    resultList.Add(item);
                }
            }
            return resultList;
        }

        /// <summary>
        /// ユーザのセレクトリスト用データを取得
        /// </summary>
        /// <param name="searchUser">検索文字列</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="groupId">グループID</param>
        /// <returns>ユーザリスト</returns>
        public List<SelectListExItem> GetSelectUserList(string searchUser, string userId = "", string groupId = "")
        {
            List<SelectListExItem> resultList = new List<SelectListExItem>();
            // Arguments pass straight through. A non-empty userId overrides searchUser, as
            // GetUserList describes.
            using (DataTable result = this.GetUserList(searchUser, userId, groupId))
            {
                // DropDownList用のリスト生成
                foreach (DataRow row in result.Rows)
                {
                    SelectListExItem item = new SelectListExItem();
                    // Value holds the user id and Text holds the name. With a null name, Text
                    // becomes an empty string.
                    item.Value = row["user_id"].ToString();
                    item.Text = row["user_name"].ToString();
                    resultList.Add(item);
                }
            }
            return resultList;
        }
        #endregion Select user

        #region スケジュール取得
        /// <summary>
        /// スケジュールデータを取得
        /// </summary>
        /// <param name="repTopId">帳票明細ID</param>
        /// <param name="from">日付</param>
        /// <param name="to">日付</param>
        /// <param name="fromTime">時刻</param>
        /// <param name="toTime">時刻</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="scheduleId">scheduleId</param>
        /// <returns></returns>
        public List<mst_schedule> GetSchduleData(int repTopId, DateTime from, DateTime? to, string fromTime, string toTime, string userId, int scheduleId = -1, int defTopId = 0, int groupId = 0)
        {
            // Flow: choose the record filter, add the date and time overlap, choose user or group
            // mode, optionally exclude one schedule, then bind the values and map each row to a
            // new mst_schedule.
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            StringBuilder sb = new StringBuilder();
            cmd.Parameters.Clear();

            // When no end date is given, the search covers only the single day from.
            if (!to.HasValue) to = from;

            sb.Append(" SELECT");
            sb.Append("  sch.schedule_id");
            sb.Append(" ,COALESCE(sch.rep_top_id, -1) AS rep_top_id");
            sb.Append(" ,COALESCE(sch.task_id, -1) AS task_id");
            sb.Append(" ,sch.order_comment");
            sb.Append(" ,sch.work_comment");
            sb.Append(" ,sch.start_date");
            sb.Append(" ,sch.end_date");
            sb.Append(" ,sch.start_time");
            sb.Append(" ,sch.end_time");
            // def_top_id comes from the joined rep_top row, not from rep_schedule. Because of the
            // LEFT JOIN, a schedule keeps its row even when no record row exists.
            sb.Append(" ,COALESCE(rep.def_top_id, -1) AS def_top_id");
            sb.Append(" FROM");
            sb.Append("  rep_schedule sch");
            sb.Append(" LEFT JOIN");
            sb.Append("  rep_top rep");
            sb.Append("  ON rep.rep_top_id = sch.rep_top_id");
            // "1=1" lets every later condition begin with AND, whichever branches are taken.
            sb.Append(" WHERE 1=1");
            //修正画面（データ新規作成）から実行された場合
            if (repTopId == 0 && defTopId > 0)
            {
                // Example: repTopId 0 and defTopId 5 match schedules on any record whose rep_top
                // row has def_top_id 5. With repTopId 0 and defTopId 0, the else branch runs and
                // compares rep_top_id with 0.
                sb.Append(" AND EXISTS(");
                sb.Append(" SELECT 1 FROM rep_top rep");
                sb.Append(" WHERE rep.def_top_id = :def_top_id");
                sb.Append("   AND rep.rep_top_id = sch.rep_top_id)");
            }
            else
            {
                // A schedule with a null rep_top_id never passes this equality, so such schedules
                // are not returned from this branch.
                sb.Append("   AND sch.rep_top_id = :rep_top_id");
            }
            // A schedule matches when its date range overlaps the window. A schedule with only one
            // of its dates set is treated as lasting only that date.
            sb.Append("   AND (COALESCE(sch.start_date, sch.end_date) <= :to AND COALESCE(sch.end_date, sch.start_date) >= :from)");
            // Times are compared as the values are bound. The same rule applies: the time range
            // must overlap the searched one, and a single set time stands for both ends.
            sb.Append("   AND (COALESCE(sch.start_time, sch.end_time) <= :toTime AND COALESCE(sch.end_time, sch.start_time) >= :fromTime)");
            //ワーク対応
            if (userId == "" && groupId > 0)
            {
                // Group mode needs userId to be exactly empty and groupId to be positive. A null
                // userId takes the user branch and binds null, and "usr.user_id = NULL" is never
                // true in SQL, so nothing matches.
                sb.Append("   AND EXISTS (");
                sb.Append("               SELECT 1 FROM rep_schedule_group grp");
                sb.Append("               WHERE sch.schedule_id = grp.schedule_id");
                sb.Append("                 AND grp.group_id = :group_id");
                sb.Append("              )");
            }
            else
            {
                // A schedule matches if any of its linked users is userId. Schedules linked only
                // through groups are not found in this mode.
                sb.Append("   AND EXISTS (");
                sb.Append("               SELECT 1 FROM rep_schedule_user usr");
                sb.Append("               WHERE sch.schedule_id = usr.schedule_id");
                sb.Append("                 AND usr.user_id = :user_id");
                sb.Append("              )");
            }
            // Both -1 and 0 mean "exclude nothing". Any other id removes that schedule, so an
            // edited schedule is not reported as clashing with itself.
            if (scheduleId != -1 && scheduleId != 0)
            {
                // The schedule_id parameter is added inside the branch because its placeholder
                // exists only there.
                sb.Append("   AND sch.schedule_id <> :schedule_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", scheduleId));
            }
            List<mst_schedule> schList = new List<mst_schedule>();
            cmd.CommandText = sb.ToString();
            // Only the parameter whose placeholder was written above is added. Its condition must
            // mirror the one used to build the SQL.
            if (repTopId == 0 && defTopId > 0)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            }
            // Example: a window of day 2 with no end date becomes day 2 to day 2. A schedule from
            // day 1 to day 3 matches, since day 1 <= day 2 and day 3 >= day 2. One ending on day 1
            // does not.
            cmd.Parameters.Add(DbFactory.CreateParameter("from", from));
            cmd.Parameters.Add(DbFactory.CreateParameter("to", to));
            cmd.Parameters.Add(DbFactory.CreateParameter("fromTime", fromTime));
            cmd.Parameters.Add(DbFactory.CreateParameter("toTime", toTime));
            //ワーク対応
            if (userId == "" && groupId > 0)
            {
                // group_id is bound as an int here. In user mode, userId is bound even when it is
                // null.
                cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
            }
            else
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            }
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                // The SELECT has no ORDER BY, so the list follows whatever order the database
                // returns.
                foreach (DataRow dr in dt.Rows)
                {
                    mst_schedule sch = new mst_schedule();
                    // The COALESCE to -1 in the SELECT means int.Parse never receives an empty
                    // string for a null rep_top_id or task_id.
                    sch.schedule_id = int.Parse(dr["schedule_id"].ToString());
                    // A schedule without a record yields -1 here. The single-id overload instead
                    // leaves the field at its default.
                    sch.rep_top_id = int.Parse(dr["rep_top_id"].ToString());
                    sch.task_id = int.Parse(dr["task_id"].ToString());
                    sch.order_comment = dr["order_comment"].ToString();
                    sch.work_comment = dr["work_comment"].ToString();
                    // This cast throws if start_date is null. end_date on the next line, by
                    // contrast, is allowed to be null.
                    sch.start_date = (DateTime)dr["start_date"];
                    sch.end_date = (dr["end_date"] != DBNull.Value ? (DateTime?)dr["end_date"] : null);
                    // A null start_time or end_time becomes an empty string through
                    // DBNull.ToString, not null.
                    sch.FromTime = dr["start_time"].ToString();
                    sch.ToTime = dr["end_time"].ToString();
                    // def_top_id is -1 when the schedule has no matching rep_top row, because of
                    // the LEFT JOIN and COALESCE.
                    sch.def_top_id = int.Parse(dr["def_top_id"].ToString());
                    schList.Add(sch);
                }
            }
            // An empty list means no schedule matched the window, the record filter and the user
            // or group filter.
            return schList;
        }

        /// <summary>
        /// スケジュールデータを取得(scheduleIdで)
        /// </summary>
        /// <param name="scheduleId">scheduleId</param>
        /// <returns></returns>
        public mst_schedule GetSchduleData(int scheduleId)
        {
            // Unlike the overload above, this one returns a single object and never null.
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = this.cm.GetConnection();
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append("  sch.schedule_id");
            sb.Append(" ,COALESCE(sch.rep_top_id, -1) AS rep_top_id");
            sb.Append(" ,COALESCE(sch.task_id, -1) AS task_id");
            sb.Append(" ,sch.order_comment");
            sb.Append(" ,sch.work_comment");
            sb.Append(" ,sch.start_date");
            sb.Append(" ,sch.end_date");
            sb.Append(" ,sch.start_time");
            sb.Append(" ,sch.end_time");
            // auto_download and the audit columns are read only by this overload. The list queries
            // leave them unset.
            sb.Append(" ,sch.auto_download");
            sb.Append(" ,sch.sys_regist_user");
            sb.Append(" ,sch.sys_regist_time");
            sb.Append(" ,sch.sys_update_user");
            sb.Append(" ,sch.sys_update_time");
            sb.Append(" ,rep.def_top_id");
            sb.Append(" ,sch.report_type");
            sb.Append(" ,sch.input_type");
            sb.Append(" ,sch.start_type");
            sb.Append(" ,sch.task_name");
            sb.Append(" ,sch.task_remark");
            sb.Append(" ,sch.comment_label1");
            sb.Append(" ,sch.comment_label2");
            sb.Append(" ,sch.comment_label3");
            sb.Append(" ,sch.comment_label4");
            sb.Append(" ,sch.comment_label5");
            sb.Append(" ,sch.comment_label6");
            sb.Append(" ,sch.comment_label7");
            sb.Append(" ,sch.comment_label8");
            sb.Append(" ,sch.comment_label9");
            sb.Append(" ,sch.comment_label10");
            sb.Append(" ,sch.comment_value3");
            sb.Append(" ,sch.comment_value4");
            sb.Append(" ,sch.comment_value5");
            sb.Append(" ,sch.comment_value6");
            sb.Append(" ,sch.comment_value7");
            sb.Append(" ,sch.comment_value8");
            sb.Append(" ,sch.comment_value9");
            sb.Append(" ,sch.comment_value10");
            sb.Append(" ,sch.project_code");
            sb.Append(" ,sch.project_name");
            sb.Append(" ,sch.order_code");
            sb.Append(" ,sch.order_name");
            sb.Append(" ,sch.process_code");
            sb.Append(" ,sch.process_name");
            sb.Append(" FROM");
            sb.Append("  rep_schedule sch");
            sb.Append(" LEFT JOIN rep_top rep ");
            sb.Append("   ON rep.rep_top_id = sch.rep_top_id");
            sb.Append(" WHERE 1=1");
            sb.Append("   AND sch.schedule_id = :schedule_id");
            // This filter guarantees the (DateTime) cast on start_date below cannot meet a null.
            sb.Append("   AND sch.start_date IS NOT NULL");
            // Created before the query, so when no row matches, the caller receives an object that
            // holds only the values mst_schedule starts with, not null.
            mst_schedule sch = new mst_schedule();
            cmd.CommandText = sb.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", scheduleId));
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                // schedule_id is the filter, so at most one row is expected. If several came back,
                // each would overwrite the same object and the last one would win.
                foreach (DataRow dr in dt.Rows)
                {
                    sch.schedule_id = int.Parse(dr["schedule_id"].ToString());
                    // -1 is the COALESCE marker for a null rep_top_id. In that case the field
                    // keeps its default value instead of taking -1.
                    if (dr["rep_top_id"].ToString() != "-1")
                    {
                        sch.rep_top_id = int.Parse(dr["rep_top_id"].ToString());
                    }
                    // task_id keeps the -1 marker here, unlike rep_top_id just above, so a
                    // schedule without a task reads as -1.
                    sch.task_id = int.Parse(dr["task_id"].ToString());
                    sch.order_comment = dr["order_comment"].ToString();
                    sch.work_comment = dr["work_comment"].ToString();
                    sch.start_date = (DateTime)dr["start_date"];
                    sch.end_date = (dr["end_date"] != DBNull.Value ? (DateTime?)dr["end_date"] : null);
                    sch.FromTime = dr["start_time"].ToString();
                    sch.ToTime = dr["end_time"].ToString();
                    // Math.Floor(Decimal.One) is 1, so the flag is true only when the column is
                    // exactly 1. Null, 0 or any other value gives false.
                    sch.auto_download = ((dr["auto_download"] != DBNull.Value && dr.Field<decimal>("auto_download") == Math.Floor(Decimal.One)) ? true : false);
                    sch.sys_regist_user = dr["sys_regist_user"].ToString();
                    // sys_regist_time and sys_update_time are cast directly, so a null in either
                    // column throws here.
                    sch.sys_regist_time = (DateTime)dr["sys_regist_time"];
                    sch.sys_update_user = dr["sys_update_user"].ToString();
                    sch.sys_update_time = (DateTime)dr["sys_update_time"];
                    // def_top_id is not run through COALESCE in this query. A schedule with no
                    // rep_top row therefore gets null, not -1.
                    sch.def_top_id = (dr["def_top_id"] != DBNull.Value ? (int?)int.Parse(dr["def_top_id"].ToString()) : null);
                    // report_type, input_type and start_type use the same test as auto_download,
                    // so only a stored 1 gives true.
                    sch.report_type = (dr["report_type"] != DBNull.Value && dr.Field<decimal>("report_type") == Math.Floor(Decimal.One)) ? true : false;
                    sch.input_type = (dr["input_type"] != DBNull.Value && dr.Field<decimal>("input_type") == Math.Floor(Decimal.One)) ? true : false;
                    sch.start_type = (dr["start_type"] != DBNull.Value && dr.Field<decimal>("start_type") == Math.Floor(Decimal.One)) ? true : false;
                    // The text columns below use ToString, so a null value becomes an empty
                    // string, never null.
                    sch.task_name = dr["task_name"].ToString();
                    sch.task_remark = dr["task_remark"].ToString();
                    sch.comment_label1 = dr["comment_label1"].ToString();
                    sch.comment_label2 = dr["comment_label2"].ToString();
                    sch.comment_label3 = dr["comment_label3"].ToString();
                    sch.comment_label4 = dr["comment_label4"].ToString();
                    sch.comment_label5 = dr["comment_label5"].ToString();
                    sch.comment_label6 = dr["comment_label6"].ToString();
                    sch.comment_label7 = dr["comment_label7"].ToString();
                    sch.comment_label8 = dr["comment_label8"].ToString();
                    sch.comment_label9 = dr["comment_label9"].ToString();
                    sch.comment_label10 = dr["comment_label10"].ToString();
                    // Values are read from 3 up to 10, matching the comment_value columns that
                    // SaveSchData writes.
                    sch.comment_value3 = dr["comment_value3"].ToString();
                    sch.comment_value4 = dr["comment_value4"].ToString();
                    sch.comment_value5 = dr["comment_value5"].ToString();
                    sch.comment_value6 = dr["comment_value6"].ToString();
                    sch.comment_value7 = dr["comment_value7"].ToString();
                    sch.comment_value8 = dr["comment_value8"].ToString();
                    sch.comment_value9 = dr["comment_value9"].ToString();
                    sch.comment_value10 = dr["comment_value10"].ToString();
                    // The project, order and process fields are read here, but SaveSchData writes
                    // none of these six columns.
                    sch.project_code = dr["project_code"].ToString();
                    sch.project_name = dr["project_name"].ToString();
                    sch.order_code = dr["order_code"].ToString();
                    sch.order_name = dr["order_name"].ToString();
                    sch.process_code = dr["process_code"].ToString();
                    sch.process_name = dr["process_name"].ToString();
                }
            }
            // Returned as a single object. Fields whose columns were null hold the defaults
            // described above.
            return sch;
        }

        /// <summary>
        /// 帳票スケジュールマスタ取得
        /// </summary>
        /// <param name="repTopId">帳票明細ID</param>
        /// <returns></returns>
        public List<mst_schedule> GetSchduleDataCheck(int repTopId)
        {
            // Same mapping as the list overload of GetSchduleData, but without the rep_top join,
            // so def_top_id is not set.
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            StringBuilder sb = new StringBuilder();
            cmd.Parameters.Clear();

            sb.Append(" SELECT");
            sb.Append("  sch.schedule_id");
            sb.Append(" ,COALESCE(sch.rep_top_id, -1) AS rep_top_id");
            sb.Append(" ,COALESCE(sch.task_id, -1) AS task_id");
            sb.Append(" ,sch.order_comment");
            sb.Append(" ,sch.work_comment");
            sb.Append(" ,sch.start_date");
            sb.Append(" ,sch.end_date");
            sb.Append(" ,sch.start_time");
            sb.Append(" ,sch.end_time");
            sb.Append(" FROM");
            sb.Append("  rep_schedule sch");
            sb.Append(" WHERE 1=1");
            // Every schedule of the record is returned, with no date, time, user or group filter.
            sb.Append("   AND sch.rep_top_id = :rep_top_id");
            List<mst_schedule> schList = new List<mst_schedule>();
            cmd.CommandText = sb.ToString();
            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    mst_schedule sch = new mst_schedule();
                    sch.schedule_id = int.Parse(dr["schedule_id"].ToString());
                    sch.rep_top_id = int.Parse(dr["rep_top_id"].ToString());
                    sch.task_id = int.Parse(dr["task_id"].ToString());
                    sch.order_comment = dr["order_comment"].ToString();
                    sch.work_comment = dr["work_comment"].ToString();
                    // The SQL has no IS NOT NULL filter here, so a schedule with a null start_date
                    // makes this cast throw.
                    sch.start_date = (DateTime)dr["start_date"];
                    sch.end_date = (dr["end_date"] != DBNull.Value ? (DateTime?)dr["end_date"] : null);
                    sch.FromTime = dr["start_time"].ToString();
                    sch.ToTime = dr["end_time"].ToString();
                    // The list follows database order, since the query has no ORDER BY.
                    schList.Add(sch);
                }
            }
            return schList;
        }

        /// <summary>
        /// グループセレクトリスト取得メソッド
        /// </summary>
        /// <param name="scheduleId"></param>
        /// <returns></returns>
        public List<SelectListExItem> GetSchduleGroupList(int scheduleId)
        {
            List<SelectListExItem> resultList = new List<SelectListExItem>();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = this.cm.GetConnection();
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append("  sch.group_id");
            sb.Append(" ,grp.group_name");
            sb.Append(" FROM");
            // The LEFT JOIN keeps link rows whose group is missing from mst_group. Their Text
            // becomes an empty string, while Value still holds the id.
            sb.Append("  rep_schedule_group sch LEFT JOIN mst_group grp ON sch.group_id = grp.group_id");
            sb.Append(" WHERE 1=1");
            sb.Append("   AND sch.schedule_id = :schedule_id");
            cmd.CommandText = sb.ToString();
            cmd.Parameters.Clear();
            // Every group linked to the schedule is returned, with no ORDER BY, and an unknown
            // scheduleId gives an empty list.
            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", scheduleId));

            using (DataTable result = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow row in result.Rows)
                {
                    SelectListExItem item = new SelectListExItem();
                    item.Value = row["group_id"].ToString();
                    item.Text = row["group_name"].ToString();
                    resultList.Add(item);
                }
            }
            return resultList;
        }
        /// <summary>
        /// ユーザセレクトリスト取得メソッド
        /// </summary>
        /// <param name="scheduleId"></param>
        /// <returns></returns>
        public List<SelectListExItem> GetSchduleUserList(int scheduleId)
        {
            List<SelectListExItem> resultList = new List<SelectListExItem>();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = this.cm.GetConnection();
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append("  sch.user_id");
            sb.Append(" ,usr.user_name");
            sb.Append(" FROM");
            // Same pattern as the group list. A linked user missing from mst_user still appears,
            // with an empty Text.
            sb.Append("  rep_schedule_user sch LEFT JOIN mst_user usr ON sch.user_id = usr.user_id");
            sb.Append(" WHERE 1=1");
            sb.Append("   AND sch.schedule_id = :schedule_id");
            cmd.CommandText = sb.ToString();
            cmd.Parameters.Clear();
            // No validity window applies, so users whose accounts have expired are still listed
            // for schedules that link them.
            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", scheduleId));

            using (DataTable result = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow row in result.Rows)
                {
                    SelectListExItem item = new SelectListExItem();
                    item.Value = row["user_id"].ToString();
                    item.Text = row["user_name"].ToString();
                    resultList.Add(item);
                }
            }
            return resultList;
        }

        /// <summary>
        /// 帳票スケジュールマスタ更新処理
        /// </summary>
        /// <param name="schData"></param>
        public List<int> SaveSchData(mst_schedule schData, List<string> selectUsers, List<string> selectGroups, string userId, string selectRep, string selectDef, string requestKbn = "")
        {
            // Collects the id of every schedule written: one id in update mode, one per record
            // item in create mode.
            List<int> scheduleList = new List<int>();
            // Begun before any command is built. Both the commit and the abort in the catch use
            // the same manager.
            TransactionManager tm = new TransactionManager();
            // トランザクション
            tm.BeginTransaction(this.cm);
            try
            {
                // One command object serves every statement below. Each step replaces CommandText
                // and calls Parameters.Clear, so no value from one statement carries into the
                // next.
                DbCommand cmd = DbFactory.CreateCommand();

                // DBコネクションのセット
                cmd.Connection = this.cm.GetConnection();

                // One timestamp is taken so that every row written in this call carries the same
                // registration and update time.
                DateTime nowDate = DateTime.Now;

                // insert SQL作成
                StringBuilder insSql = new StringBuilder();
                // schedule_id is written explicitly, using the value taken from the sequence just
                // before the insert.
                insSql.Append(" INSERT INTO rep_schedule");
                insSql.Append(" (");
                insSql.Append("      schedule_id");
                insSql.Append("     ,rep_top_id");
                insSql.Append("     ,task_id");
                insSql.Append("     ,order_comment");
                insSql.Append("     ,work_comment");
                insSql.Append("     ,start_date");
                insSql.Append("     ,end_date");
                insSql.Append("     ,start_time");
                insSql.Append("     ,end_time");
                insSql.Append("     ,finish_status");
                insSql.Append("     ,sys_regist_term");
                insSql.Append("     ,sys_regist_user");
                insSql.Append("     ,sys_regist_time");
                insSql.Append("     ,sys_update_term");
                insSql.Append("     ,sys_update_user");
                insSql.Append("     ,sys_update_time");
                insSql.Append("     ,auto_download");
                insSql.Append("     ,report_type");
                insSql.Append("     ,input_type");
                insSql.Append("     ,start_type");
                insSql.Append("     ,task_name");
                insSql.Append("     ,task_remark");
                insSql.Append("     ,comment_label1");
                insSql.Append("     ,comment_label2");
                insSql.Append("     ,comment_label3");
                insSql.Append("     ,comment_label4");
                insSql.Append("     ,comment_label5");
                insSql.Append("     ,comment_label6");
                insSql.Append("     ,comment_label7");
                insSql.Append("     ,comment_label8");
                insSql.Append("     ,comment_label9");
                insSql.Append("     ,comment_label10");
                insSql.Append("     ,comment_value3");
                insSql.Append("     ,comment_value4");
                insSql.Append("     ,comment_value5");
                insSql.Append("     ,comment_value6");
                insSql.Append("     ,comment_value7");
                insSql.Append("     ,comment_value8");
                insSql.Append("     ,comment_value9");
                insSql.Append("     ,comment_value10");
                insSql.Append(" )");
                insSql.Append(" VALUES");
                insSql.Append(" (");
                insSql.Append("      :schedule_id");
                insSql.Append("     ,:rep_top_id");
                insSql.Append("     ,:task_id");
                insSql.Append("     ,:order_comment");
                insSql.Append("     ,:work_comment");
                insSql.Append("     ,:start_date");
                insSql.Append("     ,:end_date");
                insSql.Append("     ,:start_time");
                insSql.Append("     ,:end_time");
                insSql.Append("     ,:finish_status");
                insSql.Append("     ,:sys_regist_term");
                insSql.Append("     ,:sys_regist_user");
                insSql.Append("     ,:sys_regist_time");
                insSql.Append("     ,:sys_update_term");
                insSql.Append("     ,:sys_update_user");
                insSql.Append("     ,:sys_update_time");
                insSql.Append("     ,:auto_download");
                insSql.Append("     ,:report_type");
                insSql.Append("     ,:input_type");
                insSql.Append("     ,:start_type");
                insSql.Append("     ,:task_name");
                insSql.Append("     ,:task_remark");
                insSql.Append("     ,:comment_label1");
                insSql.Append("     ,:comment_label2");
                insSql.Append("     ,:comment_label3");
                insSql.Append("     ,:comment_label4");
                insSql.Append("     ,:comment_label5");
                insSql.Append("     ,:comment_label6");
                insSql.Append("     ,:comment_label7");
                insSql.Append("     ,:comment_label8");
                insSql.Append("     ,:comment_label9");
                insSql.Append("     ,:comment_label10");
                insSql.Append("     ,:comment_value3");
                insSql.Append("     ,:comment_value4");
                insSql.Append("     ,:comment_value5");
                insSql.Append("     ,:comment_value6");
                insSql.Append("     ,:comment_value7");
                insSql.Append("     ,:comment_value8");
                insSql.Append("     ,:comment_value9");
                insSql.Append("     ,:comment_value10");
                insSql.Append(" )");

                //update SQL作成
                StringBuilder myData = new StringBuilder();
                // The update leaves the sys_regist columns untouched, so the original registration
                // stays. Only the three sys_update columns change.
                myData.Append(" UPDATE rep_schedule SET");
                myData.Append("      rep_top_id            = :rep_top_id");
                myData.Append("     ,task_id            = :task_id");
                myData.Append("     ,order_comment      = :order_comment");
                myData.Append("     ,work_comment       = :work_comment");
                myData.Append("     ,start_date         = :start_date");
                myData.Append("     ,end_date           = :end_date");
                myData.Append("     ,start_time         = :start_time");
                myData.Append("     ,end_time           = :end_time");
                myData.Append("     ,finish_status      = :finish_status");
                myData.Append("     ,sys_update_term    = :sys_update_term");
                myData.Append("     ,sys_update_user    = :sys_update_user");
                myData.Append("     ,sys_update_time    = :sys_update_time");
                myData.Append("     ,auto_download      = :auto_download");
                myData.Append("     ,report_type      = :report_type");
                myData.Append("     ,input_type      = :input_type");
                myData.Append("     ,start_type      = :start_type");
                myData.Append("     ,task_name      = :task_name");
                myData.Append("     ,task_remark      = :task_remark");
                myData.Append("     ,comment_label1      = :comment_label1");
                myData.Append("     ,comment_label2      = :comment_label2");
                myData.Append("     ,comment_label3      = :comment_label3");
                myData.Append("     ,comment_label4      = :comment_label4");
                myData.Append("     ,comment_label5      = :comment_label5");
                myData.Append("     ,comment_label6      = :comment_label6");
                myData.Append("     ,comment_label7      = :comment_label7");
                myData.Append("     ,comment_label8      = :comment_label8");
                myData.Append("     ,comment_label9      = :comment_label9");
                myData.Append("     ,comment_label10      = :comment_label10");
                myData.Append("     ,comment_value3      = :comment_value3");
                myData.Append("     ,comment_value4      = :comment_value4");
                myData.Append("     ,comment_value5      = :comment_value5");
                myData.Append("     ,comment_value6      = :comment_value6");
                myData.Append("     ,comment_value7      = :comment_value7");
                myData.Append("     ,comment_value8      = :comment_value8");
                myData.Append("     ,comment_value9      = :comment_value9");
                myData.Append("     ,comment_value10      = :comment_value10");
                myData.Append(" WHERE");
                myData.Append("     schedule_id   = :schedule_id");

                // The group and user link inserts fill the same six audit columns with the same
                // machine name, user and timestamp.
                StringBuilder groupData = new StringBuilder();
                groupData.Append(" INSERT INTO rep_schedule_group");
                groupData.Append(" (");
                groupData.Append("      schedule_id");
                groupData.Append("     ,group_id");
                groupData.Append("     ,sys_regist_term");
                groupData.Append("     ,sys_regist_user");
                groupData.Append("     ,sys_regist_time");
                groupData.Append("     ,sys_update_term");
                groupData.Append("     ,sys_update_user");
                groupData.Append("     ,sys_update_time");
                groupData.Append(" )");
                groupData.Append(" VALUES");
                groupData.Append(" (");
                groupData.Append("      :schedule_id");
                groupData.Append("     ,:group_id");
                groupData.Append("     ,:sys_regist_term");
                groupData.Append("     ,:sys_regist_user");
                groupData.Append("     ,:sys_regist_time");
                groupData.Append("     ,:sys_update_term");
                groupData.Append("     ,:sys_update_user");
                groupData.Append("     ,:sys_update_time");
                groupData.Append(" )");

                // Link rows carry only the schedule id, the member id and audit data. The
                // schedule's dates live only in rep_schedule.
                StringBuilder userData = new StringBuilder();
                userData.Append(" INSERT INTO rep_schedule_user");
                userData.Append(" (");
                userData.Append("      schedule_id");
                userData.Append("     ,user_id");
                userData.Append("     ,sys_regist_term");
                userData.Append("     ,sys_regist_user");
                userData.Append("     ,sys_regist_time");
                userData.Append("     ,sys_update_term");
                userData.Append("     ,sys_update_user");
                userData.Append("     ,sys_update_time");
                userData.Append(" )");
                userData.Append(" VALUES");
                userData.Append(" (");
                userData.Append("      :schedule_id");
                userData.Append("     ,:user_id");
                userData.Append("     ,:sys_regist_term");
                userData.Append("     ,:sys_regist_user");
                userData.Append("     ,:sys_regist_time");
                userData.Append("     ,:sys_update_term");
                userData.Append("     ,:sys_update_user");
                userData.Append("     ,:sys_update_time");
                userData.Append(" )");
                //明細の再生成チェックボックスチェック
                if (requestKbn == "3")
                {
                    // Only the exact string "3" selects this update mode. The default empty
                    // string, or any other value, runs the create path below.
                    cmd.CommandText = myData.ToString();
                    cmd.Parameters.Clear();
                    // rep_top_id is taken from schData, not from selectRep, so selectRep is not
                    // read in this branch.
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", schData.rep_top_id));
                    // A task_id of 0 or below is stored as NULL. When read back, COALESCE turns it
                    // into -1.
                    if (schData.task_id > 0)
                    {
                        cmd.Parameters.Add(DbFactory.CreateParameter("task_id", schData.task_id));
                    }
                    else
                    {
                        cmd.Parameters.Add(DbFactory.CreateParameter("task_id", null));
                    }
                    cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("order_comment", schData.order_comment));
                    cmd.Parameters.Add(DbFactory.CreateParameter("work_comment", schData.work_comment));
                    cmd.Parameters.Add(DbFactory.CreateParameter("start_date", schData.start_date));
                    cmd.Parameters.Add(DbFactory.CreateParameter("end_date", schData.end_date));
                    cmd.Parameters.Add(DbFactory.CreateParameter("start_time", schData.FromTime));
                    cmd.Parameters.Add(DbFactory.CreateParameter("end_time", schData.ToTime));
                    // finish_status is written as schData holds it. Neither GetSchduleData
                    // overload reads it back.
                    cmd.Parameters.Add(DbFactory.CreateParameter("finish_status", schData.finish_status));
                    // Environment.MachineName is the name of the machine running this code, not
                    // that of the browser client.
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                    cmd.Parameters.Add(DbFactory.CreateParameter("auto_download", schData.auto_download));
                    cmd.Parameters.Add(DbFactory.CreateParameter("report_type", schData.report_type));
                    cmd.Parameters.Add(DbFactory.CreateParameter("input_type", schData.input_type));
                    // start_type is always written as false, whatever schData holds.
                    cmd.Parameters.Add(DbFactory.CreateParameter("start_type", false));
                    cmd.Parameters.Add(DbFactory.CreateParameter("task_name", schData.task_name));
                    cmd.Parameters.Add(DbFactory.CreateParameter("task_remark", schData.task_remark));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label1", schData.comment_label1));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label2", schData.comment_label2));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label3", schData.comment_label3));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label4", schData.comment_label4));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label5", schData.comment_label5));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label6", schData.comment_label6));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label7", schData.comment_label7));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label8", schData.comment_label8));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label9", schData.comment_label9));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_label10", schData.comment_label10));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value3", schData.comment_value3));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value4", schData.comment_value4));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value5", schData.comment_value5));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value6", schData.comment_value6));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value7", schData.comment_value7));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value8", schData.comment_value8));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value9", schData.comment_value9));
                    cmd.Parameters.Add(DbFactory.CreateParameter("comment_value10", schData.comment_value10));
                    // If no row has this schedule_id, the update changes nothing and no error is
                    // raised. The link rows below are still rewritten.
                    cmd.ExecuteNonQuery();
                    //グループチェックがある場合
                    if (selectGroups.Count > 0)
                    {
                        //自身のスケジュールIDの配下を全削除
                        cmd.CommandText = "DELETE FROM rep_schedule_group WHERE schedule_id = :schedule_id";
                        // Both link tables are emptied whenever any group is chosen, so a schedule
                        // switched from users to groups keeps no old user links.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "DELETE FROM rep_schedule_user WHERE schedule_id = :schedule_id";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                        cmd.ExecuteNonQuery();
                        //グループを登録
                        foreach (string groupId in selectGroups)
                        {
                            // Clear runs before each insert, so the parameters of the previous row
                            // or of the deletes are dropped.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                            cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", nowDate));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                            // The same text is set on every pass. The group id goes in as the
                            // string received, without parsing.
                            cmd.CommandText = groupData.ToString();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    //ユーザチェックがある場合
                    if (selectUsers.Count > 0)
                    {
                        //スケジュールIDの配下を全削除
                        if (selectGroups.Count == 0)
                        {
                            // Runs only when no group was chosen, because otherwise the group
                            // block above has already emptied this table.
                            cmd.CommandText = "DELETE FROM rep_schedule_group WHERE schedule_id = :schedule_id";
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                            cmd.ExecuteNonQuery();
                        }
                        // Example: with group A and users x and y chosen, the group block empties
                        // both tables and adds A. This block then empties users again and adds x
                        // and y, so the schedule ends with A, x and y. With neither chosen, no
                        // link is touched.
                        cmd.CommandText = "DELETE FROM rep_schedule_user WHERE schedule_id = :schedule_id";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                        cmd.ExecuteNonQuery();
                        foreach (string userList in selectUsers)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                            // Entries are inserted as given, with no duplicate check in update
                            // mode. Create mode checks each one first.
                            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userList));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", nowDate));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                            cmd.CommandText = userData.ToString();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Update mode returns a list holding only this schedule's id.
                    scheduleList.Add(schData.schedule_id);
                }
                //スケジュール作成から呼ばれた場合
                else
                {
                    // In create mode, selectRep alone decides which records receive a schedule.
                    // Example: "12,15" creates two schedules, one on record 12 and one on record
                    // 15.
                    string repList = "";
                    //帳票作成明細
                    repList = selectRep;

                    // Each comma-separated item becomes its own schedule. Each item must parse as
                    // an int for the duplicate check below. A null selectRep throws and rolls back
                    // the transaction.
                    foreach (string rep in repList.Split(','))
                    {
                        // The id is reset for every item so each record gets a new sequence value.
                        // Without the reset, later items would reuse the previous id. Because of
                        // this line, the check that follows is always true.
                        schData.schedule_id = -1;
                        if (schData.schedule_id == -1)
                        {
                            //カレントのシーケンス取得
                            cmd.Parameters.Clear();
                            // The id is taken from the sequence before the insert so the same
                            // value can be written to the link rows and returned to the caller.
                            cmd.CommandText = "SELECT nextval('rep_schedule_schedule_id_seq')";
                            // nextval runs on the transaction's connection. In PostgreSQL a
                            // sequence value is not returned on rollback, so a failed save can
                            // leave gaps in the ids.
                            using (DataTable seq = CommandUtility.GetDataSet(cmd).Tables[0])
                            {
                                // The sequence value is parsed from text into an int and stored on
                                // schData. The insert and the link rows of this item then share
                                // it.
                                schData.schedule_id = int.Parse(seq.Rows[0][0].ToString());
                            }
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                            // The record id is bound as the string from selectRep, not as a parsed
                            // int.
                            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", rep));
                            if (schData.task_id > 0)
                            {
                                cmd.Parameters.Add(DbFactory.CreateParameter("task_id", schData.task_id));
                            }
                            else
                            {
                                cmd.Parameters.Add(DbFactory.CreateParameter("task_id", null));
                            }
                            cmd.Parameters.Add(DbFactory.CreateParameter("order_comment", schData.order_comment));
                            cmd.Parameters.Add(DbFactory.CreateParameter("work_comment", schData.work_comment));
                            cmd.Parameters.Add(DbFactory.CreateParameter("start_date", schData.start_date));
                            cmd.Parameters.Add(DbFactory.CreateParameter("end_date", schData.end_date));
                            cmd.Parameters.Add(DbFactory.CreateParameter("start_time", schData.FromTime));
                            cmd.Parameters.Add(DbFactory.CreateParameter("end_time", schData.ToTime));
                            cmd.Parameters.Add(DbFactory.CreateParameter("finish_status", schData.finish_status));
                            // Create mode fills the registration and update audit columns with the
                            // same machine, user and timestamp.
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", nowDate));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                            cmd.Parameters.Add(DbFactory.CreateParameter("auto_download", schData.auto_download));
                            cmd.Parameters.Add(DbFactory.CreateParameter("report_type", schData.report_type));
                            cmd.Parameters.Add(DbFactory.CreateParameter("input_type", schData.input_type));
                            cmd.Parameters.Add(DbFactory.CreateParameter("start_type", false));
                            cmd.Parameters.Add(DbFactory.CreateParameter("task_name", schData.task_name));
                            cmd.Parameters.Add(DbFactory.CreateParameter("task_remark", schData.task_remark));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label1", schData.comment_label1));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label2", schData.comment_label2));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label3", schData.comment_label3));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label4", schData.comment_label4));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label5", schData.comment_label5));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label6", schData.comment_label6));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label7", schData.comment_label7));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label8", schData.comment_label8));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label9", schData.comment_label9));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_label10", schData.comment_label10));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value3", schData.comment_value3));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value4", schData.comment_value4));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value5", schData.comment_value5));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value6", schData.comment_value6));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value7", schData.comment_value7));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value8", schData.comment_value8));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value9", schData.comment_value9));
                            cmd.Parameters.Add(DbFactory.CreateParameter("comment_value10", schData.comment_value10));
                            cmd.CommandText = insSql.ToString();
                            // One rep_schedule row is inserted per item. Each row gets the same
                            // dates, times, comments and flags from schData.
                            cmd.ExecuteNonQuery();
                        }
                        // Groups take precedence. The user list is used only when no group is
                        // selected.
                        if (selectGroups.Count > 0)
                        {
                            // グループ
                            foreach (string groupId in selectGroups)
                            {
                                //重複しているかチェック
                                if (GetScheduleGroupCheck(int.Parse(rep), schData.start_date, groupId) == false)
                                {
                                    // The check runs after the new schedule is inserted, but that
                                    // row has no group links yet, so it cannot find itself.
                                    // Example: if group 7 already has a schedule on record 12 with
                                    // the same start date, the new record-12 schedule is created
                                    // without a link to group 7.
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", nowDate));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                                    cmd.CommandText = groupData.ToString();
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        else
                        {
                            // ユーザ
                            foreach (string userList in selectUsers)
                            {
                                // The user version of the check above. A user who already has a
                                // schedule for this record on this start date is not linked again.
                                if (GetScheduleUserCheck(int.Parse(rep), schData.start_date, userList) == false)
                                {
                                    // Same as the group loop. A user already scheduled on this
                                    // record for this start date is skipped, and the others are
                                    // linked.
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schData.schedule_id));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userList));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", nowDate));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                                    cmd.CommandText = userData.ToString();
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        // The id is added even when every link was skipped as a duplicate, so the
                        // new schedule row still exists, but without links.
                        scheduleList.Add(schData.schedule_id);
                    }
                }
                // トランザクション終了
                tm.CommitTransaction(this.cm);

            }
            catch (Exception e)
            {
                // ロールバック
                tm.AbortTransaction(this.cm);
                // The rollback has already run when the exception leaves this method, so no
                // schedule or link row from this call is kept.
                throw e;
            }
            // Reached only after a successful commit. Ids appear in the order of the selectRep
            // items.
            return scheduleList;
        }

        /// <summary>
        /// 帳票スケジュールマスタ削除処理
        /// </summary>
        /// <param name="schduleId"></param>
        public void DeleteSchedule(int schduleId)
        {
            // The delete runs in its own transaction and rolls back if it fails.
            TransactionManager tm = new TransactionManager();
            // トランザクション
            tm.BeginTransaction(this.cm);
            try
            {
                // As in SaveSchData, the command uses the manager's connection, so the delete
                // belongs to the transaction begun just above.
                DbCommand cmd = DbFactory.CreateCommand();

                // DBコネクションのセット
                cmd.Connection = this.cm.GetConnection();

                // delete SQL作成
                cmd.CommandText = "DELETE FROM rep_schedule WHERE schedule_id = :schedule_id";

                cmd.Parameters.Clear();
                // Only the rep_schedule row is targeted. No DELETE is issued for rep_schedule_user
                // or rep_schedule_group in this method.
                cmd.Parameters.Add(DbFactory.CreateParameter("schedule_id", schduleId));
                // An id that does not exist affects no rows and is not reported as an error, so
                // the commit still runs.
                cmd.ExecuteNonQuery();

                // トランザクション終了
                tm.CommitTransaction(this.cm);

            }
            catch (Exception e)
            {
                // ロールバック
                tm.AbortTransaction(this.cm);
                // The abort has already run, so a failed delete leaves the schedule in place.
                throw e;
            }
        }

        /// <summary>
        /// 文書名ツリーを取得する
        /// </summary>
        /// <param name="docId">文書名ID</param>
        /// <param name="locale">言語ロケール</param>
        /// <returns></returns>
        public List<def_top> GetDocDefList(int docId, string locale)
        {
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            StringBuilder sb = new StringBuilder();

            sb.Append(" SELECT");
            sb.Append("  doc.def_top_id");
            sb.Append(" FROM def_report_document doc");
            sb.Append(" WHERE");
            // Each document maps to zero or more definition ids. Their order sets the order of the
            // returned list.
            sb.Append("     doc.document_id = :document_id");
            sb.Append(" ORDER BY doc.def_top_id");

            cmd.CommandText = sb.ToString();

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docId));
            // LibraryRepository is given this same cm, so its lookups run on the same connection.
            LibraryRepository library = new LibraryRepository(this.cm);
            List<def_top> defList = new List<def_top>();
            // One lookup is made per row. Example: a document with four definitions costs five
            // queries, one here and four in GetDefTopList.
            foreach (DataRow dr in CommandUtility.GetDataSet(cmd).Tables[0].Rows)
            {
                def_top def = library.GetDefTopList(int.Parse(dr["def_top_id"].ToString()), locale);
                // A null result drops that id, so the list can be shorter than the number of rows
                // read.
                if (def != null) defList.Add(def);
            }
            return defList;
        }


        /// <summary>
        /// マスタを取得する
        /// </summary>
        /// <param name="mstId">マスタID</param>
        /// <param name="locale">言語ロケール</param>
        /// <returns></returns>
        public List<def_top> GetMstDefList(int mstId, string locale)
        {
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            StringBuilder sb = new StringBuilder();

            sb.Append(" SELECT");
            sb.Append("  mst.def_top_id");
            sb.Append(" FROM def_report_custom_table mst");
            sb.Append(" WHERE");
            // Same flow as GetDocDefList, keyed by master_id in def_report_custom_table instead of
            // document_id.
            sb.Append("     mst.master_id = :master_id");
            sb.Append(" ORDER BY mst.def_top_id");

            cmd.CommandText = sb.ToString();

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", mstId));
            // Shares cm, so the definition lookups run on this connection too.
            LibraryRepository library = new LibraryRepository(this.cm);
            List<def_top> defList = new List<def_top>();
            foreach (DataRow dr in CommandUtility.GetDataSet(cmd).Tables[0].Rows)
            {
                def_top def = library.GetDefTopList(int.Parse(dr["def_top_id"].ToString()), locale);
                // Definitions for which GetDefTopList gives null are skipped, as in GetDocDefList.
                if (def != null) defList.Add(def);
            }
            return defList;
        }

        /// <summary>
        /// scheduleIdを取得する
        /// </summary>
        /// <param name="repTopId">帳票明細ID</param>
        /// <param name="from">スケジュール作成日</param>
        /// <returns></returns>
        public int GetScheduleId(string repTopId, DateTime? from)
        {
            // The using block disposes the command once the id is read, unlike most other methods
            // here.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                // -1 is returned when nothing matches. Callers can read it as "no schedule".
                int scheduleId = -1;
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("  schedule_id");
                sb.Append(" FROM");
                sb.Append("  rep_schedule");
                sb.Append(" WHERE");
                sb.Append("     rep_top_id = :rep_top_id");
                // Without from, any schedule of the record matches. With several rows and no ORDER
                // BY, which id comes first is not fixed.
                if (from.HasValue) sb.Append("     AND start_date = :start_date");
                cmd.CommandText = sb.ToString();
                cmd.Parameters.Clear();
                // repTopId is bound as a string here, while GetSchduleData binds an int.
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                if (from.HasValue) cmd.Parameters.Add(DbFactory.CreateParameter("start_date", from));
                using (DataTable scheduleDt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // Only the first row is read, and the value is parsed from its text form.
                    if (scheduleDt.Rows.Count > 0) scheduleId = int.Parse(scheduleDt.Rows[0][0].ToString());
                }

                return scheduleId;
            }
        }


        /// <summary>
        /// ユーザが重複してないかチェックするメソッド
        /// </summary>
        /// <param name="repTopId">帳票明細ID</param>
        /// <param name="from">スケジュール作成日</param>
        /// <param name="selectUser">選択したユーザ</param>
        /// <returns></returns>
        public bool GetScheduleUserCheck(int? repTopId, DateTime? from, string selectUser = null)
        {
            // true means at least one matching link was found, that is, a duplicate. The default
            // false covers both a null repTopId and an empty result.
            bool RetCnt = false;
            // Lifted comparison with null is false, so a null repTopId returns false without
            // querying. Any non-null value, including 0 or a negative one, runs the query.
            if (repTopId > 0 || repTopId.HasValue)
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT");
                    sb.Append("  sch.schedule_id");
                    sb.Append(" FROM ");
                    sb.Append("  rep_schedule sch");
                    sb.Append("  INNER JOIN rep_schedule_user usr");
                    sb.Append("  ON sch.schedule_id = usr.schedule_id");
                    sb.Append(" WHERE");
                    sb.Append("     sch.rep_top_id = :rep_top_id");
                    // An empty selectUser drops the user filter, so any user link on the record
                    // counts as a duplicate.
                    if (!string.IsNullOrEmpty(selectUser)) sb.Append("     AND usr.user_id = :user_id");
                    // Example: repTopId 12 with a null from and an empty user returns true if any
                    // user is linked to any schedule of record 12.
                    if (from.HasValue) sb.Append("     AND sch.start_date = :start_date");
                    cmd.CommandText = sb.ToString();
                    cmd.Parameters.Clear();
                    // The int? is bound as given. The guard above ensures it has a value when the
                    // query runs.
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    if (!string.IsNullOrEmpty(selectUser)) cmd.Parameters.Add(DbFactory.CreateParameter("user_id", selectUser));
                    if (from.HasValue) cmd.Parameters.Add(DbFactory.CreateParameter("start_date", from));
                    using (DataTable result = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        // Only the row count matters. The schedule ids selected are not returned.
                        if (result.Rows.Count > 0) RetCnt = true;
                    }
                }
            }
            return RetCnt;
        }
        /// <summary>
        /// グループが重複してないかチェックするメソッド
        /// </summary>
        /// <param name="repTopId">帳票明細ID</param>
        /// <param name="from">スケジュール作成日</param>
        /// <param name="selectGroup">選択したグループ</param>
        /// <returns></returns>
        public bool GetScheduleGroupCheck(int? repTopId, DateTime? from, string selectGroup = null)
        {
            bool RetCnt = false;
            // Same guard as the user check: a null repTopId skips the query, and any other value
            // runs it.
            if (repTopId > 0 || repTopId.HasValue)
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT");
                    sb.Append("  sch.schedule_id");
                    sb.Append(" FROM ");
                    sb.Append("  rep_schedule sch");
                    sb.Append("  INNER JOIN rep_schedule_group grp");
                    sb.Append("  ON sch.schedule_id = grp.schedule_id");
                    sb.Append(" WHERE");
                    sb.Append("     sch.rep_top_id = :rep_top_id");
                    // An empty selectGroup removes the group filter, so any group link on the
                    // record counts as a duplicate.
                    if (!string.IsNullOrEmpty(selectGroup)) sb.Append("     AND grp.group_id = :group_id");
                    if (from.HasValue) sb.Append("     AND sch.start_date = :start_date");
                    cmd.CommandText = sb.ToString();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    // The group id is bound as the string received, matching how SaveSchData
                    // inserts group links.
                    if (!string.IsNullOrEmpty(selectGroup)) cmd.Parameters.Add(DbFactory.CreateParameter("group_id", selectGroup));
                    if (from.HasValue) cmd.Parameters.Add(DbFactory.CreateParameter("start_date", from));
                    using (DataTable result = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        // true as soon as one row matches. SaveSchData skips the link insert in
                        // that case.
                        if (result.Rows.Count > 0) RetCnt = true;
                    }
                }
            }
            return RetCnt;
        }
        #endregion スケジュール取得
        #region セレクトリスト取得
        /// <summary>
        /// A taskId of -1 means "search by text": the text is matched against task name or remark.
        /// Any other taskId looks up that task directly, and the text is ignored. Results are
        /// ordered by display_number in both cases.
        /// </summary>
        private DataTable GetTaskList(string searchTask, int taskId = -1)
        {
            // Follows the same pattern as GetUserList: a fresh command on cm's connection and one
            // of two WHERE forms.
            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = this.cm.GetConnection();

            cmd.Parameters.Clear();

            // Null is turned into an empty string so the pattern becomes "%%" and lists every task
            // with a non-null name or remark.
            if (string.IsNullOrEmpty(searchTask))
            {
                searchTask = string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append("  task_id");
            sb.Append(" ,task_name");
            sb.Append(" FROM mst_task");
            sb.Append(" WHERE");
            // Example: taskId 4 returns at most the row for task 4, whatever searchTask holds.
            // taskId -1 with "pa" binds "%pa%" and searches names and remarks.
            if (taskId != -1)
            {
                // Any value other than -1, including 0, is looked up as an id.
                sb.Append("      task_id = :task_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("task_id", taskId));
            }
            else
            {
                sb.Append("     (task_name ILIKE :task_name");
                sb.Append("      OR task_remark ILIKE :task_name)");
                // One parameter fills both ILIKE placeholders. Any % or _ typed in searchTask acts
                // as a wildcard.
                cmd.Parameters.Add(DbFactory.CreateParameter("task_name", string.Format("%{0}%", searchTask)));
            }
            // display_number is not selected, but without DISTINCT PostgreSQL still allows
            // ordering by it.
            sb.Append(" ORDER BY display_number");

            cmd.CommandText = sb.ToString();

            // The caller owns the returned table. GetSelectTaskList disposes it after copying the
            // rows.
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// スケジュールワークリスト取得
        /// </summary>
        /// <param name="searchTask"></param>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public List<SelectListExItem> GetSelectTaskList(string searchTask, int taskId = -1)
        {
            List<SelectListExItem> resultList = new List<SelectListExItem>();
            // Arguments pass straight through, so taskId -1 means a text search and any other
            // value means a direct lookup.
            using (DataTable result = this.GetTaskList(searchTask, taskId))
            {
                // DropDownList用のリスト生成
                foreach (DataRow row in result.Rows)
                {
                    SelectListExItem item = new SelectListExItem();
                    // Value holds the task id as text, and Text holds the task name. A null name
                    // becomes an empty string.
                    item.Value = row["task_id"].ToString();
                    item.Text = row["task_name"].ToString();
                    resultList.Add(item);
                }
            }
            return resultList;
        }
        #endregion セレクトリスト取得
    }
}
