/*
 * Loads schedule and holiday rows from the database and shapes them for a month calendar, and also
 * reads, inserts, updates and deletes holiday records. SetCalenderSch takes the date span covered
 * by a CalendarMonth's weeks, fetches holidays through GetCalendarHoliday and schedules through
 * GetSchData, then fills each non-null day's HolidayList and SchDataList with the entries covering
 * that date. GetSchData builds a parameterised query limited by the current web user's read roles,
 * by an optional group, user or group-members filter, and by an optional task id. SaveHoliday and
 * DeleteHoliday wrap their writes in a transaction that is aborted and rethrown on any exception.
 * GetGroupId resolves a user's lowest affiliated group and falls back to the lowest positive id in
 * mst_group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Wellarix.Standard.Db;
using System.Security;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Util;
using Wellarix.BrilaTra.Util;
namespace ConMasManager.Models
{
    /// <summary>
    /// Holds no state besides the ConnectionManager given to the constructor, so its methods can be
    /// called in any order. Each method creates its own command on the connection that manager
    /// returns.
    /// </summary>
    [Serializable]
    public class ScheduleRepository
    {
        /// <summary>
        /// コネクションマネージャ
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// 親クラスデフォルトコンストラクタのコールを抑止する。
        /// </summary>
        public ScheduleRepository(ConnectionManager cm)
        {
            // Every query, and the transactions in SaveHoliday and DeleteHoliday, go through this
            // stored reference.
            this.cm = cm;
        }
        /// <summary>
        /// カレンダー一覧
        /// </summary>
        /// <param name="calMonth"></param>
        /// <param name="locale"></param>
        public void SetCalenderSch(CalendarMonth calMonth,
              string searhUser = "", string taskId = "", string searchGroup = "", string searchGroupUsers = "", string locale = "")
        {
            // The range starts at the first cell of the first week, so that cell must be a
            // non-null CalendarDay. Only year, month and day are copied, so the range is made of
            // whole dates.
            DateTime fromDate = new DateTime(calMonth.Weeks[0].Days[0].Year,
                  calMonth.Weeks[0].Days[0].Month,
                  calMonth.Weeks[0].Days[0].Day);
            DateTime toDate = new DateTime();
            // Only the last week is examined, because the loop breaks after its first pass. Its
            // last non-null day becomes toDate. For example, a last week holding 28, 29, 30 and
            // then null cells gives the 30th. If every cell of that week is null, First() throws.
            foreach (var week in Enumerable.Reverse(calMonth.Weeks))
            {
                var lastday = week.Days.Where(child => child != null).Reverse().First();
                toDate = new DateTime(lastday.Year, lastday.Month, lastday.Day);
                break;
            }
            ConMasUtility cu = new ConMasUtility(cm);
            // A DISPLAY_TYPE of "0", which is also used when the setting comes back null or empty,
            // labels each item with rep_top_name. Any other value labels it with task_name.
            var displayType = cu.GetMstCommonValue("SCHEDULE_SETTING", "DISPLAY_TYPE", string.Empty);
            if (string.IsNullOrEmpty(displayType))
            {
                displayType = "0";
            }
            // The holidays use the same span. GetCalendarHoliday stretches toDate to 23:59:59, so
            // holidays starting later on the last day are included.
            var listHoliday = this.GetCalendarHoliday(fromDate, toDate);

            // GetSchData returns an empty table unless searhUser or searchGroupUsers is set.
            // Passing only searchGroup therefore yields holidays but no schedules.
            using (var schTable = this.GetSchData(fromDate, toDate, searhUser, taskId, searchGroup, searchGroupUsers))
            {
                // When there are neither schedules nor holidays, the days are left untouched.
                // Their SchDataList is then not reset to an empty list.
                if (schTable.Rows.Count > 0 || listHoliday.Count > 0)
                {
                    var selectListData = new SelectListData(cm);
                    // These option items map the numeric EditReferStatus of each schedule to
                    // display text (by Value to Text) further below.
                    var review_reply_text = selectListData.GetList(typeof(EditReferStatusOptions));

                    foreach (var week in calMonth.Weeks)
                    {
                        foreach (CalendarDay day in week.Days.Where(child => child != null))
                        {
                            // A holiday belongs to a day in two cases. In the first, its
                            // holiday_from has the same day and month, with the year ignored and
                            // the time ignored. In the second, its from..to range covers midnight
                            // of the day. Example: a holiday from the 3rd at 09:00 to the 5th at
                            // 00:00. On the 3rd the range test fails because 09:00 is after
                            // midnight, but the day/month test matches. The 4th and 5th match by
                            // range. A holiday without holiday_to matches only by the first test.
                            if (listHoliday.Exists(child => (
                                    child.holiday_from.HasValue
                                    && child.holiday_from.Value.Day == day.Day
                                    && child.holiday_from.Value.Month == day.Month)
                                 || (child.holiday_from.HasValue && child.holiday_to.HasValue
                                    && child.holiday_from.Value <= new DateTime(day.Year, day.Month, day.Day, 0, 0, 0) && child.holiday_to.Value >= new DateTime(day.Year, day.Month, day.Day, 0, 0, 0))))
                            {
                                // This predicate must stay identical to the one in Exists above.
                                // Days with no matching holiday keep whatever HolidayList they
                                // already had.
                                day.HolidayList = listHoliday.Where(child => (
                                    child.holiday_from.HasValue
                                    && child.holiday_from.Value.Day == day.Day
                                    && child.holiday_from.Value.Month == day.Month)
                                 || (child.holiday_from.HasValue && child.holiday_to.HasValue
                                    && child.holiday_from.Value <= new DateTime(day.Year, day.Month, day.Day, 0, 0, 0) && child.holiday_to.Value >= new DateTime(day.Year, day.Month, day.Day, 0, 0, 0))).ToList();
                            }
                            // Each visited day gets a fresh list, even when no schedule falls on
                            // it.
                            day.SchDataList = new List<mst_schedule_plus>();

                            DateTime dt = new DateTime(day.Year, day.Month, day.Day);
                            // start_date and end_date are zero-padded year/month/day text from
                            // GetSchData, so this text comparison orders like dates. The filter
                            // keeps every schedule whose span includes this day. The sort string
                            // mirrors the SQL ORDER BY, so items within a day appear by start
                            // date, then time, end date, display number, task and schedule id.
                            DataRow[] schRow = schTable.Rows.Count == 0 ? null : schTable.Select(" start_date <= '" + dt.ToString("yyyy/MM/dd") +
                                "' AND end_date >= '" + dt.ToString("yyyy/MM/dd") + "'", "start_date, start_date_hm, end_date, display_number, task_id, schedule_id");
                            if (schRow != null && schRow.Length > 0)
                            {
                                foreach (var row in schRow)
                                {
                                    var schItem = new mst_schedule_plus();
                                    // A DBNull field turns into an empty string through
                                    // ToString(). The IsNullOrEmpty checks therefore leave
                                    // rep_top_id, def_top_id and task_id at their defaults when
                                    // the LEFT JOINs or the column have no value.
                                    schItem.schedule_id = int.Parse(row["schedule_id"].ToString());
                                    if (!string.IsNullOrEmpty(row["rep_top_id"].ToString()))
                                    {
                                        schItem.rep_top_id = int.Parse(row["rep_top_id"].ToString());
                                    }
                                    // デイリーのとき
                                    if (!string.IsNullOrEmpty(row["def_top_id"].ToString()))
                                    {
                                        schItem.def_top_id = int.Parse(row["def_top_id"].ToString());
                                    }
                                    if (!string.IsNullOrEmpty(row["task_id"].ToString()))
                                    {
                                        schItem.task_id = int.Parse(row["task_id"].ToString());
                                    }
                                    // A lightweight mst_task is built from the row, carrying only
                                    // the id and the task_name chosen in SQL: the master name when
                                    // task_id > 0, otherwise the schedule's own name.
                                    schItem.Task = new mst_task();
                                    schItem.Task.task_id = schItem.task_id;
                                    schItem.Task.task_name = row["task_name"].ToString();
                                    // The label choice follows DISPLAY_TYPE, which was read once
                                    // before the loops.
                                    if (displayType == "0")
                                    {
                                        schItem.DisplayName = row["rep_top_name"].ToString();
                                    }
                                    else
                                    {
                                        schItem.DisplayName = row["task_name"].ToString();
                                    }

                                    // display_number is coalesced to 0 in the query, so this parse
                                    // always has digits even when the schedule has no master task.
                                    schItem.DisplayNumber = int.Parse(row["display_number"].ToString());
                                    schItem.RepName = row["rep_top_name"].ToString();
                                    schItem.rep_top_name = row["rep_top_name"].ToString();
                                    schItem.def_top_name = row["def_top_name"].ToString();
                                    // user_id, user_name and group_id are single values picked per
                                    // schedule by MIN and ARRAY_AGG in GetSchData, even when
                                    // several users or groups are assigned.
                                    schItem.UserId = row["user_id"].ToString();
                                    schItem.UserName = row["user_name"].ToString();
                                    schItem.GroupId = row["group_id"].ToString();
                                    schItem.EditReferStatus = int.Parse(row["edit_refer_status"].ToString());
                                    schItem.EditReferStatusName = string.Empty;
                                    // EditReferStatusName stays empty when the option list is null
                                    // or has no entry whose Value equals the status number as
                                    // text.
                                    if (review_reply_text != null && review_reply_text.Exists(child => child.Value == (schItem.EditReferStatus).ToString()))
                                        schItem.EditReferStatusName = review_reply_text.Where(child => child.Value == (schItem.EditReferStatus).ToString()).First().Text;

                                    //開始日=クリックした日付
                                    if (dt.ToString("yyyy/MM/dd") == row["start_date_ymd"].ToString())
                                    {
                                        //終了日=開始日の場合
                                        if (row["start_date_ymd"].ToString() == row["end_date_ymd"].ToString())
                                        {
                                            //終了時間＝開始時間のとき
                                            if (row["start_date_hm"].ToString() == row["end_date_hm"].ToString())
                                            {
                                                // Same date and equal times show just the start
                                                // time. For example, start_date_hm 10:00 and
                                                // end_date_hm 10:00 give "10:00".
                                                schItem.CalendarPrefix = row["start_date_hm"].ToString();
                                            }
                                            else if (!string.IsNullOrEmpty(row["end_date_hm"].ToString()))
                                            {
                                                // Same date, different times and an end time present
                                                // give "start～end". For example, 10:00 and 12:00
                                                // give "10:00～12:00".
                                                schItem.CalendarPrefix = row["start_date_hm"].ToString() + "～" + row["end_date_hm"].ToString();
                                            }
                                            else
                                            {
                                                // Same date with no end time shows the start time
                                                // alone.
                                                schItem.CalendarPrefix = row["start_date_hm"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            // A schedule spanning several days shows, on its first
                                            // day, the start time followed by the end date in M/d
                                            // form (month and day without leading zeros).
                                            schItem.CalendarPrefix = row["start_date_hm"].ToString() + "～" + DateTime.Parse(row["end_date_ymd"].ToString()).ToString("M/d");
                                        }

                                    }//終了日=クリックした日付
                                    else if (dt.ToString("yyyy/MM/dd") == row["end_date_ymd"].ToString())
                                    {
                                        // On the last day of a schedule spanning several days, the
                                        // label is the start date in M/d form followed by the end
                                        // time.
                                        schItem.CalendarPrefix = DateTime.Parse(row["start_date_ymd"].ToString()).ToString("M/d") + "～" + row["end_date_hm"].ToString();
                                    }//それ以外
                                    else
                                    {
                                        // Days strictly between the start and the end show both
                                        // dates in M/d form and no times.
                                        schItem.CalendarPrefix = DateTime.Parse(row["start_date_ymd"].ToString()).ToString("M/d") + "～" + DateTime.Parse(row["end_date_ymd"].ToString()).ToString("M/d");
                                    }
                                    // Items are appended in the order the Select above sorted
                                    // them.
                                    day.SchDataList.Add(schItem);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// カレンダー：スケジュールデータ配列取得
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="searhUser"></param>
        /// <param name="taskId"></param>
        /// <param name="searchGroup"></param>
        /// <param name="searchGroupusers"></param>
        /// <returns>スケジュールデータ配列取得</returns>
        public DataTable GetSchData(DateTime from, DateTime to,
            string searhUser = "", string taskId = "", string searchGroup = "", string searchGroupusers = "")
        {
            // The returned table has no columns at all. SetCalenderSch copes because it only
            // checks Rows.Count before reading columns.
            if (string.IsNullOrEmpty(searhUser) && string.IsNullOrEmpty(searchGroupusers))
            {
                return new DataTable();
            }

            // The command runs on the connection from the stored ConnectionManager, and its
            // parameters are added by name further down.
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = cm.GetConnection();
            StringBuilder sql = new StringBuilder();
            // 検索
            sql.Append(" SELECT");
            sql.Append("   sch.schedule_id");
            sql.Append("  ,sch.rep_top_id");
            sql.Append("  ,sch.task_id");
            sql.Append("  ,sch.order_comment");
            sql.Append("  ,sch.work_comment");
            // A null end_date is replaced by start_date, so one-day schedules have equal start and
            // end. The *_ymd copies hold the same text. SetCalenderSch uses start_date/end_date
            // for DataTable.Select and the *_ymd columns to build labels.
            sql.Append("  ,TO_CHAR(sch.start_date, 'YYYY/MM/DD') AS start_date");
            sql.Append("  ,COALESCE(TO_CHAR(sch.end_date, 'YYYY/MM/DD'), TO_CHAR(sch.start_date, 'YYYY/MM/DD')) AS end_date");
            sql.Append("  ,sch.finish_status");
            // A positive task_id takes the name from mst_task. Otherwise the name stored on the
            // schedule row is used.
            sql.Append("  ,CASE WHEN sch.task_id > 0 THEN tsk.task_name ELSE sch.task_name END AS task_name");
            sql.Append("  ,COALESCE(tsk.display_number, 0) AS display_number");
            // '..' is returned in place of a missing rep_top or def_top name, so the display
            // fields are never empty text.
            sql.Append("  ,COALESCE(rep.rep_top_name, '..') AS rep_top_name");
            sql.Append("  ,TO_CHAR(sch.start_date, 'YYYY/MM/DD') AS start_date_ymd");
            sql.Append("  ,COALESCE(TO_CHAR(sch.end_date, 'YYYY/MM/DD'), TO_CHAR(sch.start_date, 'YYYY/MM/DD')) AS end_date_ymd");
            sql.Append("  ,sch.start_time AS start_date_hm");
            sql.Append("  ,sch.end_time AS end_date_hm");
            sql.Append("  ,MIN(usr.user_id) AS user_id");
            // The ordered ARRAY_AGG with index [1] (1-based) picks the name of the user with the
            // lowest user_id. This matches MIN(usr.user_id) above, so the id and the name describe
            // the same user.
            sql.Append("  ,(ARRAY_AGG(mur.user_name ORDER BY usr.user_id))[1] AS user_name");
            sql.Append("  ,MIN(grp.group_id) AS group_id");
            sql.Append("  ,rep.def_top_id");
            sql.Append("  ,rep.edit_refer_status");
            sql.Append("  ,COALESCE(def.def_top_name, '..') AS def_top_name");
            sql.Append(" FROM");
            sql.Append("   rep_schedule sch LEFT JOIN mst_task tsk ON sch.task_id = tsk.task_id");
            sql.Append("                    LEFT JOIN rep_top rep ON sch.rep_top_id = rep.rep_top_id");
            // The user and group joins repeat a schedule once per assigned user and group, so the
            // rows are grouped back to one per schedule (below), carrying its first user and group.
            sql.Append("                    LEFT JOIN rep_schedule_user usr ON sch.schedule_id = usr.schedule_id");
            // Together with rep_schedule_user, this join multiplies rows per schedule. The GROUP
            // BY further down collapses them again.
            sql.Append("                    LEFT JOIN rep_schedule_group grp ON sch.schedule_id = grp.schedule_id");
            sql.Append("                    LEFT JOIN def_top def ON rep.def_top_id = def.def_top_id");
            sql.Append("                    LEFT JOIN mst_user mur ON usr.user_id = mur.user_id");
            sql.Append(" WHERE");
            // A schedule is fetched when its span overlaps the range. A schedule with a null
            // end_date is tested only on its start date.
            sql.Append("     ((sch.start_date <= :end_date)");
            sql.Append(" AND (COALESCE(sch.end_date, sch.start_date) >= :start_date))");
            // A report_type of null counts as 0. Type 0 rows need an undeleted rep_top whose
            // rep_role grants role_rep_read > 0 to at least one group of the bound user. Type 1
            // rows pass this block unconditionally.
            sql.Append(" AND ((COALESCE(sch.report_type, 0) = 0");
            sql.Append("      AND rep.deleted = 0");
            sql.Append("      AND sch.rep_top_id IN (");
            sql.Append("                       SELECT");
            sql.Append("                        rep_top_id");
            sql.Append("                       FROM rep_role");
            sql.Append("                       WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
            sql.Append("                       GROUP BY rep_top_id HAVING MAX(role_rep_read) > 0");
            sql.Append("                      )");
            sql.Append("     ) OR COALESCE(sch.report_type, 0) = 1)");
            // Type 1 rows need an undeleted def_top whose def_role grants role_def_read > 0 to one
            // of the user's groups. Type 0 passes. Any other report_type fails both blocks, so
            // only 0, 1 or null are returned.
            sql.Append(" AND ((COALESCE(sch.report_type, 0) = 1");
            sql.Append("      AND def.deleted = 0");
            sql.Append("      AND rep.def_top_id IN (");
            sql.Append("                       SELECT");
            sql.Append("                        def_top_id");
            sql.Append("                       FROM def_role");
            sql.Append("                       WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
            sql.Append("                       GROUP BY def_top_id HAVING MAX(role_def_read) > 0");
            sql.Append("                      )");
            sql.Append("     ) OR COALESCE(sch.report_type, 0) = 0)");
            // とりあえず、どこかで登録した、マスタ削除していないかを調べる
            sql.Append(" AND ((sch.task_id IS NULL");
            sql.Append("       OR ");
            // A non-null task_id passes only when it is positive and still present in mst_task.
            sql.Append("      (CASE WHEN sch.task_id > 0");
            sql.Append("       THEN EXISTS (SELECT 1 FROM mst_task mtk WHERE sch.task_id = mtk.task_id) END)))");
            // The schedule must point to an existing rep_top through a positive rep_top_id, or its
            // rep_top to an existing def_top through a positive def_top_id.
            sql.Append(" AND ((CASE WHEN sch.rep_top_id > 0");
            sql.Append("       THEN EXISTS (SELECT 1 FROM rep_top rep WHERE sch.rep_top_id = rep.rep_top_id) END)");
            sql.Append("       OR ");
            sql.Append("      (CASE WHEN rep.def_top_id > 0");
            sql.Append("       THEN EXISTS (SELECT 1 FROM def_top def WHERE rep.def_top_id = def.def_top_id) END))");
            // {0} receives the optional filters through string.Format further below. Any literal
            // brace added to this SQL must therefore be doubled, or the Format call throws.
            sql.Append(" {0}");
            // One row per schedule results. Task, rep_top and def_top keys are each single-valued
            // per schedule, so grouping by them adds no rows.
            sql.Append(" GROUP BY sch.schedule_id, tsk.task_id, rep.rep_top_id, def.def_top_id");
            // This order must stay in step with the sort string passed to DataTable.Select in
            // SetCalenderSch.
            sql.Append(" ORDER BY sch.start_date, start_date_hm, sch.end_date, tsk.display_number, sch.task_id, sch.schedule_id");

            cmd.Parameters.Clear();
            StringBuilder whereSql = new StringBuilder();

            // Only one of the three filters is applied, in priority order: searchGroup, then
            // searhUser, then searchGroupusers. EXISTS is used so that the outer joins still see
            // all users and groups of a matched schedule.
            if (!string.IsNullOrEmpty(searchGroup))
            {
                whereSql.Append(" AND EXISTS (");
                whereSql.Append("             SELECT 1 FROM rep_schedule_group grp");
                whereSql.Append("             WHERE sch.schedule_id = grp.schedule_id");
                whereSql.Append("               AND grp.group_id = :search_group_id");
                whereSql.Append(" )");
                cmd.Parameters.Add(DbFactory.CreateParameter("search_group_id", searchGroup));
            }
            else if (!string.IsNullOrEmpty(searhUser))
            {
                whereSql.Append(" AND EXISTS (");
                whereSql.Append("              SELECT 1 FROM rep_schedule_user usr");
                whereSql.Append("              WHERE sch.schedule_id = usr.schedule_id");
                whereSql.Append("                AND usr.user_id = :search_user_id");
                whereSql.Append("            )");
                cmd.Parameters.Add(DbFactory.CreateParameter("search_user_id", searhUser));
            }
            else if (!string.IsNullOrEmpty(searchGroupusers))
            {
                // This filter keeps schedules that have at least one assigned user affiliated with
                // the given group.
                whereSql.Append(" AND EXISTS (");
                whereSql.Append("             SELECT 1 FROM rep_schedule_user usr, mst_group_affiation mga");
                whereSql.Append("             WHERE sch.schedule_id = usr.schedule_id");
                whereSql.Append("               AND usr.user_id = mga.user_id");
                whereSql.Append("               AND mga.group_id =  :search_group_users_id");
                whereSql.Append(" )");
                cmd.Parameters.Add(DbFactory.CreateParameter("search_group_users_id", searchGroupusers));
            }

            if (!string.IsNullOrEmpty(taskId))
            {
                whereSql.Append(" AND sch.task_id = :task_id");
                // taskId must be an integer string. Otherwise int.Parse throws before any query
                // runs.
                cmd.Parameters.Add(DbFactory.CreateParameter("task_id", int.Parse(taskId)));
            }
            // Only fixed SQL text with named placeholders is formatted in. The search values
            // travel as parameters.
            cmd.CommandText = string.Format(sql.ToString(), whereSql.ToString());

            // Binding the named parameters after composing the text is fine, because they are
            // matched by name rather than position.
            cmd.Parameters.Add(DbFactory.CreateParameter("start_date", from));
            cmd.Parameters.Add(DbFactory.CreateParameter("end_date", to));
            // The user id comes from the current HttpContext, so this method needs an active web
            // request. The same :user_id feeds both role subqueries.
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));

            // Only the first table of the returned DataSet is used.
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }
        /// <summary>
        /// 休日一覧取得
        /// </summary>
        /// <returns>休日一覧</returns>
        public List<mst_holiday> GetHoliday(int year, int month = -1, int holidayId = -1)
        {
            List<mst_holiday> listHoliday = new List<mst_holiday>();

            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = cm.GetConnection();
            // Without a month, the range is the whole year, from 1 January 00:00:00 to 31 December
            // 23:59:59.
            DateTime dtFrom = new DateTime(year, 1, 1, 0, 0, 0);
            DateTime dtEnd = new DateTime(year, 12, 31, 23, 59, 59);
            if (month != -1)
            {
                dtFrom = new DateTime(year, month, 1, 0, 0, 0);
                // With a month, the range ends at 00:00:00 of the month's last day. For example,
                // month 2 of a leap year ends at day 29 00:00:00, since DaysInMonth gives 29.
                dtEnd = new DateTime(year, month, DateTime.DaysInMonth(year, month), 0, 0, 0);
            }
            cmd.Parameters.Clear();
            StringBuilder sql = new StringBuilder();
            sql.Append(" SELECT");
            sql.Append("   ho.holiday_id");
            sql.Append("  ,ho.holiday_name");
            sql.Append("  ,ho.holiday_from");
            sql.Append("  ,ho.holiday_to");
            sql.Append(" FROM");
            sql.Append("  mst_holiday ho");
            sql.Append(" WHERE");
            sql.Append("     1=1");
            // A holidayId other than -1 selects that one row only, and the computed range is not
            // bound.
            if (holidayId != -1)
            {
                sql.Append(" AND holiday_id = :holiday_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("holiday_id", holidayId));
            }
            else
            {
                // A holiday is returned when its start or its end falls inside the range. One that
                // starts before and ends after the range is not returned.
                sql.Append(" AND (ho.holiday_from BETWEEN :from AND :to");
                sql.Append("       OR");
                sql.Append("      ho.holiday_to BETWEEN :from AND :to)");
                cmd.Parameters.Add(DbFactory.CreateParameter("from", dtFrom));
                cmd.Parameters.Add(DbFactory.CreateParameter("to", dtEnd));
            }
            sql.Append(" ORDER BY ho.holiday_from, ho.holiday_to, ho.holiday_id");

            cmd.CommandText = sql.ToString();

            // Each row is mapped to an mst_holiday, and DBNull dates become null.
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    mst_holiday holiday = new mst_holiday();
                    holiday.holiday_id = int.Parse(dr["holiday_id"].ToString());
                    holiday.holiday_name = dr["holiday_name"].ToString();
                    // The direct cast expects the provider to return the column as DateTime.
                    holiday.holiday_from = dr["holiday_from"] != DBNull.Value ? (DateTime?)dr["holiday_from"] : null;
                    holiday.holiday_to = dr["holiday_to"] != DBNull.Value ? (DateTime?)dr["holiday_to"] : null;
                    listHoliday.Add(holiday);
                }
            }

            return listHoliday;
        }
        /// <summary>
        /// 休日一覧取得
        /// </summary>
        /// <returns>休日一覧</returns>
        public List<mst_holiday> GetCalendarHoliday(DateTime from, DateTime? to, int holidayId = -1)
        {
            List<mst_holiday> listHoliday = new List<mst_holiday>();

            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = cm.GetConnection();
            // The time of day on from is dropped, so the range starts at midnight.
            from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
            if (to == null)
                to = from;
            // A null to means the single day of from. Either way, the range ends at 23:59:59 of
            // that day. For example, from = 10:30 on a day with to = null searches that day from
            // 00:00:00 to 23:59:59.
            to = new DateTime(to.Value.Year, to.Value.Month, to.Value.Day, 23, 59, 59);
            cmd.Parameters.Clear();
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT");
            sql.Append("   ho.holiday_id");
            sql.Append("  ,ho.holiday_name");
            sql.Append("  ,ho.holiday_from");
            sql.Append("  ,ho.holiday_to");
            sql.Append(" FROM");
            sql.Append("  mst_holiday ho");
            sql.Append(" WHERE");
            sql.Append("     1=1");
            // As in GetHoliday(int, ...), a holidayId selects one row by id and skips the date
            // test.
            if (holidayId != -1)
            {
                sql.Append(" AND holiday_id = :holiday_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("holiday_id", holidayId));
            }
            else
            {
                // The overlap rule matches GetHoliday(int, ...): the holiday's start or its end
                // must lie within the range.
                sql.Append(" AND (ho.holiday_from BETWEEN :from AND :to");
                sql.Append("       OR");
                sql.Append("      ho.holiday_to BETWEEN :from AND :to)");
                cmd.Parameters.Add(DbFactory.CreateParameter("from", from));
                cmd.Parameters.Add(DbFactory.CreateParameter("to", to));
            }
            sql.Append(" ORDER BY ho.holiday_from, ho.holiday_to, ho.holiday_id");

            cmd.CommandText = sql.ToString();

            // The row mapping is identical to the other holiday readers.
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    mst_holiday holiday = new mst_holiday();
                    holiday.holiday_id = int.Parse(dr["holiday_id"].ToString());
                    holiday.holiday_name = dr["holiday_name"].ToString();
                    holiday.holiday_from = dr["holiday_from"] != DBNull.Value ? (DateTime?)dr["holiday_from"] : null;
                    holiday.holiday_to = dr["holiday_to"] != DBNull.Value ? (DateTime?)dr["holiday_to"] : null;
                    listHoliday.Add(holiday);
                }
            }

            return listHoliday;
        }
        /// <summary>
        /// 休日一覧取得
        /// </summary>
        /// <returns>休日一覧</returns>
        public List<mst_holiday> GetHoliday(DateTime from, DateTime? to, int holidayId = -1)
        {
            List<mst_holiday> listHoliday = new List<mst_holiday>();

            DbCommand cmd = DbFactory.CreateCommand();

            cmd.Connection = cm.GetConnection();
            // The dates are normalised the same way as in GetCalendarHoliday: from at 00:00:00,
            // and to at 23:59:59 of to, or of from when to is null.
            from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
            if (to == null)
                to = from;
            to = new DateTime(to.Value.Year, to.Value.Month, to.Value.Day, 23, 59, 59);
            cmd.Parameters.Clear();
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT");
            sql.Append("   ho.holiday_id");
            sql.Append("  ,ho.holiday_name");
            sql.Append("  ,ho.holiday_from");
            sql.Append("  ,ho.holiday_to");
            sql.Append(" FROM");
            sql.Append("  mst_holiday ho");
            sql.Append(" WHERE");
            sql.Append("     1=1");
            // The test is reversed here: a holiday is returned when the from or the to instant
            // lies inside its span, and a null holiday_to makes the span the single instant
            // holiday_from. A holiday lying wholly between from and to without containing either
            // end is not returned.
            sql.Append(" AND (:from BETWEEN ho.holiday_from AND COALESCE(ho.holiday_to, ho.holiday_from)");
            sql.Append("       OR");
            sql.Append("      :to BETWEEN ho.holiday_from AND COALESCE(ho.holiday_to, ho.holiday_from))");
            // Unlike the other two readers, holidayId here excludes that holiday from the result
            // instead of selecting it.
            if (holidayId != -1)
            {
                sql.Append(" AND  ho.holiday_id <> :holiday_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("holiday_id", holidayId));
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("from", from));
            cmd.Parameters.Add(DbFactory.CreateParameter("to", to));
            sql.Append(" ORDER BY ho.holiday_from, ho.holiday_to, ho.holiday_id");
            cmd.CommandText = sql.ToString();

            // The row mapping is identical to the other holiday readers.
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    mst_holiday holiday = new mst_holiday();
                    holiday.holiday_id = int.Parse(dr["holiday_id"].ToString());
                    holiday.holiday_name = dr["holiday_name"].ToString();
                    holiday.holiday_from = dr["holiday_from"] != DBNull.Value ? (DateTime?)dr["holiday_from"] : null;
                    holiday.holiday_to = dr["holiday_to"] != DBNull.Value ? (DateTime?)dr["holiday_to"] : null;
                    listHoliday.Add(holiday);
                }
            }

            return listHoliday;
        }
        /// <summary>
        /// 休日登録
        /// </summary>
        /// <param name="holiday"></param>
        public void SaveHoliday(mst_holiday holiday)
        {
            // The transaction is begun through the stored ConnectionManager before the command is
            // created on its connection.
            TransactionManager tc = new TransactionManager();
            tc.BeginTransaction(cm);
            try
            {

                // One timestamp is taken, so the registration and update times of a new row are
                // equal.
                DateTime now = DateTime.Now;
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                StringBuilder sql = new StringBuilder();
                cmd.Parameters.Clear();
                // A holiday_id of -1 means a new row and triggers an INSERT. Any other value
                // updates the row with that id. An id that matches nothing updates zero rows
                // without error.
                if (holiday.holiday_id == -1)
                {
                    sql.Append(" INSERT INTO mst_holiday (");
                    sql.Append("   holiday_name");
                    sql.Append("  ,holiday_from");
                    sql.Append("  ,holiday_to");
                    sql.Append("  ,sys_regist_term");
                    sql.Append("  ,sys_regist_user");
                    sql.Append("  ,sys_regist_time");
                    sql.Append("  ,sys_update_term");
                    sql.Append("  ,sys_update_user");
                    sql.Append("  ,sys_update_time");
                    sql.Append(" ) VALUES (");
                    sql.Append("   :holiday_name");
                    sql.Append("  ,:holiday_from");
                    sql.Append("  ,:holiday_to");
                    sql.Append("  ,:sys_regist_term");
                    sql.Append("  ,:sys_regist_user");
                    sql.Append("  ,:sys_regist_time");
                    sql.Append("  ,:sys_update_term");
                    sql.Append("  ,:sys_update_user");
                    sql.Append("  ,:sys_update_time");
                    sql.Append(" )");
                    cmd.CommandText = sql.ToString();

                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_name", holiday.holiday_name));
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_from", holiday.holiday_from));
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_to", holiday.holiday_to));
                    // The audit columns record the machine name and the id resolved from the
                    // current HttpContext user, so a web request is required.
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                }
                else
                {
                    sql.Append(" UPDATE mst_holiday SET ");
                    sql.Append("   holiday_name = :holiday_name");
                    sql.Append("  ,holiday_from = :holiday_from");
                    sql.Append("  ,holiday_to = :holiday_to");
                    sql.Append("  ,sys_update_term=:sys_update_term");
                    sql.Append("  ,sys_update_user=:sys_update_user");
                    sql.Append("  ,sys_update_time=:sys_update_time");
                    sql.Append(" WHERE holiday_id = :holiday_id ");

                    cmd.CommandText = sql.ToString();
                    // The registration columns are not touched on update, so only the sys_update_*
                    // audit fields change.
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_id", holiday.holiday_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_name", holiday.holiday_name));
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_from", holiday.holiday_from));
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_to", holiday.holiday_to));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                }
                cmd.ExecuteNonQuery();
                tc.CommitTransaction(cm);
            }
            catch (Exception ex)
            {
                // The transaction is aborted before the exception is rethrown, so the caller still
                // sees the failure.
                tc.AbortTransaction(cm);
                throw ex;
            }
        }
        /// <summary>
        /// 休日一覧削除
        /// </summary>
        /// <param name="holidayList"></param>
        public void DeleteHoliday(List<mst_holiday> holidayList)
        {
            TransactionManager tc = new TransactionManager();
            tc.BeginTransaction(cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                // One command is reused for every deletion, and its parameters are cleared on each
                // pass.
                string sqlHoliday = "DELETE FROM mst_holiday WHERE holiday_id = :holiday_id";
                cmd.CommandText = sqlHoliday;

                // Only entries with IsCheckBoxValue == true are deleted. An empty list, or one
                // with nothing checked, commits without changes.
                foreach (mst_holiday holiday in holidayList.Where(child => child.IsCheckBoxValue == true))
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("holiday_id", holiday.holiday_id));

                    cmd.ExecuteNonQuery();
                }
                // All deletions commit together. An exception on any one of them aborts the whole
                // batch.
                tc.CommitTransaction(cm);
            }
            catch (Exception ex)
            {
                tc.AbortTransaction(cm);
                throw ex;
            }
        }
        /// <summary>
        /// グループIDを取得
        /// </summary>
        /// <param name="user_id"></param>
        /// <returns></returns>
        public int GetGroupId(string user_id)
        {
            // The using block disposes the command after both possible queries have run.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                int groupId = -1;
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("  group_id");
                sql.Append(" FROM");
                sql.Append("  mst_group_affiation");
                sql.Append(" WHERE");
                sql.Append("     user_id = :user_id");
                sql.Append(" ORDER BY");
                sql.Append("     group_id");

                cmd.CommandText = sql.ToString();

                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", user_id));

                using (DataTable dtGroup = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dtGroup.Rows.Count > 0)
                    {
                        // Rows are ordered by group_id, so the first row gives the user's lowest
                        // affiliated group.
                        groupId = int.Parse(dtGroup.Rows[0][0].ToString());
                    }
                    else
                    {
                        // For a user with no affiliation, the lowest group_id above 0 in mst_group
                        // is used instead.
                        sql = sql = new StringBuilder();
                        sql.Append(" SELECT");
                        sql.Append("  MIN(group_id)");
                        sql.Append(" FROM");
                        sql.Append("  mst_group");
                        sql.Append(" WHERE");
                        sql.Append("     group_id > 0");

                        cmd.CommandText = sql.ToString();

                        // The user_id parameter must be removed, because the fallback query has no
                        // placeholder.
                        cmd.Parameters.Clear();

                        using (DataTable dtGroup2 = CommandUtility.GetDataSet(cmd).Tables[0])
                        {
                            // The MIN aggregate always returns one row. If no group above 0
                            // exists, its value is DBNull, which turns into empty text and makes
                            // int.Parse throw.
                            groupId = int.Parse(dtGroup2.Rows[0][0].ToString());
                        }
                    }
                }
                return groupId;
            }
        }
    }
}
