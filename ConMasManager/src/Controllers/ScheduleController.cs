/*
 * Serves the schedule screens: a month or week calendar for one user or group, plus holiday list,
 * edit and CSV import screens. Each request opens a ConnectionManager in the constructor, and the
 * ScheduleRepository shares it. State that outlives a request is kept in the session. The group
 * and user dropdown lists are stored as ValueText lists so the POST calendar action can rebuild
 * them. A CommonTaskRegistInfo records the current date, user, group and view mode between
 * calendar requests and the Common controller. Holiday CSV rows parsed on upload wait in the
 * session until a later import post reads them, so upload must come before import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Configuration;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Properties;

namespace ConMasManager.Controllers
{
    [SessionExpireFilter]
    [FilterTabLicense]
    [UnavailableFreeDrawOnlyFilter]
    public class ScheduleController : Controller
    {
        /// <summary>
        /// Session key for the group dropdown, kept as a List&lt;ValueText&gt;.
        /// SaveGroupListSession writes it and LoadGroupListSession reads it, so the POST calendar
        /// action can show the list again without querying it.
        /// </summary>
        public const string SESSION_SCHEDULE_MODEL_GROUP_SEARCH = "SESSION_SCHEDULE_MODEL_GROUP_SEARCH";
        /// <summary>
        /// Session key for the user dropdown, in the same ValueText form. The GET calendar action
        /// removes it on entry, and the POST action puts an empty list there when it is missing,
        /// before anything loads it.
        /// </summary>
        public const string SESSION_SCHEDULE_MODEL_USER_SEARCH = "SESSION_SCHEDULE_MODEL_USER_SEARCH";
        /// <summary>
        /// Session key holding the List&lt;HolidayBiz.HolidayData&gt; parsed by a CSV upload until
        /// the import post reads it and removes it.
        /// </summary>
        public const string SESSION_SCHEDULE_MODEL_HOLIDAY_LIST = "SESSION_SCHEDULE_MODEL_HOLIDAY_LIST";

        /// <summary>
        /// Created in the constructor for each controller instance and released in Dispose; every
        /// repository and business object in this controller works over it.
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// Repository for schedules and holidays; it is either passed in or built over cm.
        /// </summary>
        private ScheduleRepository irr;

        private const string Session_Key_EditSheet_Info = "EditSheetErrorInfomation";

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ScheduleController()
            : this(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ScheduleController(ScheduleRepository irr)
        {
            // Builds the connection manager from the configured connection string named by
            // Common.DB_CONNECTION_NAME, then asks it for its connection.
            if (cm == null)
            {
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }
            // The default constructor passes null, so in that case a repository is created over
            // the same cm, and controller and repository share one connection.
            this.irr = irr ?? new ScheduleRepository(cm);
        }

        /// <summary>
        /// cm is released only on an explicit dispose (disposing true), before the base controller
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && cm != null)
            {
                cm.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///    セッションからグループ一覧を取得
        /// </summary>
        private List<SelectListExItem> LoadGroupListSession()
        {
            // Expects the group key to hold a List<ValueText>; the GET calendar action and the
            // GroupSearch branch of the POST action put it there.
            List<ValueText> lstGroupSearchItems = (List<ValueText>)Session[SESSION_SCHEDULE_MODEL_GROUP_SEARCH];
            List<SelectListExItem> GroupList = new List<SelectListExItem>();
            // Copies Value, Text and Selected one by one, the reverse of SaveGroupListSession, so
            // a round trip keeps which entry was selected.
            foreach (var item in lstGroupSearchItems)
            {
                SelectListExItem selectListExItem = new SelectListExItem();
                selectListExItem.Value = item.Value;
                selectListExItem.Text = item.Text;
                selectListExItem.Selected = item.Selected;
                GroupList.Add(selectListExItem);
            }
            return GroupList;
        }

        /// <summary>
        ///    セッションへグループ一覧を登録
        /// </summary>
        private void SaveGroupListSession(List<SelectListExItem> items)
        {
            // Builds new ValueText records, so later changes to the model's SelectListExItem list
            // are not seen in the session copy.
            List<ValueText> GroupSearchItems = new List<ValueText>();
            foreach (SelectListExItem item in items)
            {
                ValueText valueText = new ValueText();
                valueText.Value = item.Value;
                valueText.Text = item.Text;
                valueText.Selected = item.Selected;
                GroupSearchItems.Add(valueText);
            }

            Session[SESSION_SCHEDULE_MODEL_GROUP_SEARCH] = GroupSearchItems;
        }

        /// <summary>
        ///    セッションからユーザー一覧を取得
        /// </summary>
        private List<SelectListExItem> LoadUserListSession()
        {
            // Same conversion as LoadGroupListSession but for the user key; the local names say
            // Group but hold users.
            List<ValueText> lstGroupSearchItems = (List<ValueText>)Session[SESSION_SCHEDULE_MODEL_USER_SEARCH];
            List<SelectListExItem> GroupList = new List<SelectListExItem>();
            foreach (var item in lstGroupSearchItems)
            {
                SelectListExItem selectListExItem = new SelectListExItem();
                selectListExItem.Value = item.Value;
                selectListExItem.Text = item.Text;
                selectListExItem.Selected = item.Selected;
                GroupList.Add(selectListExItem);
            }
            return GroupList;
        }

        /// <summary>
        ///    セッションへユーザー一覧を登録
        /// </summary>
        private void SaveUserListSession(List<SelectListExItem> items)
        {
            // Mirror of SaveGroupListSession for the user key, so the round trip keeps Value, Text
            // and Selected.
            List<ValueText> GroupSearchItems = new List<ValueText>();
            foreach (SelectListExItem item in items)
            {
                ValueText valueText = new ValueText();
                valueText.Value = item.Value;
                valueText.Text = item.Text;
                valueText.Selected = item.Selected;
                GroupSearchItems.Add(valueText);
            }

            Session[SESSION_SCHEDULE_MODEL_USER_SEARCH] = GroupSearchItems;
        }
        /// <summary>
        ///    スケジュール【週間・月間表示】
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="groupId">グループ</param>
        [UnLockFilter]
        [SessionClearFilter]
        [CloudServiceNotificationAttribute]
        public ActionResult CalendarView(int year = -1, int month = -1, string userId = "", string groupId = "", int day = -1, bool link = true, int display = 0)
        {

            // Drops any user list from an earlier visit; it is rebuilt and saved again further
            // down.
            if (Session[SESSION_SCHEDULE_MODEL_USER_SEARCH] != null) Session.Remove(SESSION_SCHEDULE_MODEL_USER_SEARCH);
            // true makes the view use "month" as CalActionParam and false makes it use an empty
            // value, the week form; the value is also stored in the session as
            // SetttingUserOrGroup.
            bool display_mode = true;
            // Stored navigation is looked at only when a year is passed; with the default -1 the
            // action starts from today's date.
            if (year >= 0)
            {
                // When link is true and the session holds a CommonTaskRegistInfo, its year, month,
                // day, user, group and mode replace the query values. The entry is then removed,
                // so it is used once.
                if (link && Session["SESSION_COMMON_TASK_REGIST_INFO"] is CommonTaskRegistInfo)
                {
                    var connectionInfo = Session["SESSION_COMMON_TASK_REGIST_INFO"] as CommonTaskRegistInfo;
                    year = connectionInfo.SetttingTaskRegistYear;
                    month = connectionInfo.SetttingTaskRegistMonth;
                    day = connectionInfo.SetttingTaskRegistDay;
                    userId = connectionInfo.SetttingTaskRegistUser;
                    groupId = connectionInfo.SetttingTaskRegistGroup;
                    display_mode = connectionInfo.SetttingUserOrGroup;
                    Session.Remove("SESSION_COMMON_TASK_REGIST_INFO");

                }
                else
                {
                    // display=1 chooses the week form, but only when no stored navigation was
                    // applied.
                    if (display == 1) display_mode = false;
                }
            }
            // Each -1 is replaced with today's part on its own; for example year=5 with month and
            // day left at -1 keeps year 5 and takes today's month and day.
            if (year == -1) year = DateTime.Now.Year;
            if (month == -1) month = DateTime.Now.Month;
            if (day == -1) day = DateTime.Now.Day;

            ScheduleCalendarModel model = new ScheduleCalendarModel(year, month, day);

            try
            {
                MvcApplication.logger.Debug("Start");

                model.ControllerName = "Schedule";

                // Sets the locale in the session first, so Common.getLocal returns it for the
                // schedule queries below.
                Common.setLocaleSession(Session, cm);

                // Without any read, create or update schedule role, a caller may name only their
                // own user ID; any other ID gets the RoleError view.
                if (!string.IsNullOrEmpty(userId))
                {
                    if (!Common.IsSchduleRoleRead() && !Common.IsSchduleRoleCreate() && !Common.IsSchduleRoleUpdate())
                    {
                        if (userId != Common.GetUserID(User.Identity.Name))
                        {
                            return View("RoleError");
                        }
                    }
                }

                // Two paths follow. With no user given, the signed-in user is chosen when allowed.
                // With a user given, group and user lists are built around that user.
                string schUserId = userId;
                string schGroupId = groupId;
                CommonRepository commonRepo = new CommonRepository(cm);
                if (string.IsNullOrEmpty(schUserId))
                {
                    // Looks up the signed-in user's groups first; if there are none, it falls back
                    // to the list for an empty argument and records that the user is in no group.
                    model.GroupSearchList = commonRepo.GetSelectGroupList(Common.GetUserID(User.Identity.Name));
                    bool IsInGroup = true;

                    if (model.GroupSearchList.Count == 0)
                    {
                        model.GroupSearchList = commonRepo.GetSelectGroupList("");
                        IsInGroup = false;
                    }
                    // When no group was requested, the first group in the list becomes the
                    // default.
                    if (string.IsNullOrEmpty(schGroupId) && model.GroupSearchList != null && model.GroupSearchList.Count > 0) schGroupId = model.GroupSearchList[0].Value;

                    // schUserId is empty on this path, so this replaces the dropdown with the same
                    // empty-argument list as the fallback.
                    model.GroupSearchList = commonRepo.GetSelectGroupList(schUserId);
                    if (IsInGroup)
                    {
                        // A user in a group sees only that group's users; otherwise the user list
                        // is queried with every filter argument empty.
                        model.UserSearchList = commonRepo.GetSelectUserList(schUserId, "", schGroupId);
                    }
                    else
                    {
                        model.UserSearchList = commonRepo.GetSelectUserList("", schUserId, "");
                    }
                    // If the signed-in user appears in the user list, they become the scheduled
                    // user.
                    if (model.UserSearchList.Where(child => child.Value == Common.GetUserID(Common.GetUserID(User.Identity.Name))).Count() > 0)
                    {
                        schUserId = Common.GetUserID(Common.GetUserID(User.Identity.Name));
                    }
                    else
                    {
                        // Otherwise the first listed user is chosen, and their first group becomes
                        // the selected group, while the dropdown shows the empty-argument list.
                        schUserId = model.UserSearchList.First().Value;
                        model.GroupSearchList = commonRepo.GetSelectGroupList(schUserId);
                        if (model.GroupSearchList.Count > 0)
                        {
                            schGroupId = model.GroupSearchList[0].Value;
                            model.GroupSearchList = commonRepo.GetSelectGroupList("");
                        }
                        else
                        {
                            // The chosen user has no groups, so the first entry of the
                            // empty-argument group list becomes the selected group.
                            model.GroupSearchList = commonRepo.GetSelectGroupList("");
                            schGroupId = model.GroupSearchList.First().Value;
                        }
                    }
                }
                else
                {
                    // A user was named: their own groups decide the default group, but the
                    // dropdown always ends up with the empty-argument list.
                    model.GroupSearchList = commonRepo.GetSelectGroupList(schUserId);
                    bool IsInGroup = true;
                    if (model.GroupSearchList.Count == 0)
                    {
                        model.GroupSearchList = commonRepo.GetSelectGroupList("");
                        IsInGroup = false;
                    }
                    if (string.IsNullOrEmpty(schGroupId) && model.GroupSearchList != null && model.GroupSearchList.Count > 0) schGroupId = model.GroupSearchList[0].Value;
                    model.GroupSearchList = commonRepo.GetSelectGroupList("");
                    if (IsInGroup)
                    {
                        model.UserSearchList = commonRepo.GetSelectUserList("", "", schGroupId);
                    }
                    else
                    {
                        model.UserSearchList = commonRepo.GetSelectUserList("", "", "");
                    }
                }

                // These resolved IDs drive every schedule query below and are posted back by the
                // view.
                model.SchUserId = schUserId;
                model.SchGroupId = schGroupId;

                // Saves both lists so the POST action can restore them from the session.
                SaveUserListSession(model.UserSearchList);
                SaveGroupListSession(model.GroupSearchList);

                string local = Common.getLocal(Session);

                // Three schedule loads follow: the user's own calendar, the user filtered by
                // group, and all users of the group. Their return values are not used, so results
                // reach the model only through the objects passed in.
                irr.SetCalenderSch(model.CalMonthData, model.SchUserId, string.Empty, string.Empty, string.Empty, local);
                irr.SetCalenderSch(model.CalMonthGroupData, model.SchUserId, string.Empty, model.SchGroupId, string.Empty, local);

                // Users of the selected group, listed next to the group calendar data loaded just
                // below.
                model.GroupUserSearchList = commonRepo.GetSelectUserList(string.Empty, "", model.SchGroupId);
                irr.SetCalenderSch(model.CalMonthGroupusersData, string.Empty, string.Empty, string.Empty, model.SchGroupId, local);

                // Turns the mode flag into the CalActionParam the view posts back; the POST action
                // treats "week" as the week step size for prev and next.
                if (display_mode)
                {
                    model.CalActionParam = "month";
                }
                else
                {
                    model.CalActionParam = "";
                }


                // Records user, date and mode so a later GET with link=true can restore this view.
                // The group is not set here.
                var connectInfo = new CommonTaskRegistInfo();
                connectInfo.SetttingTaskRegistUser = model.SchUserId;
                connectInfo.SetttingTaskRegistYear = year;
                connectInfo.SetttingTaskRegistMonth = month;
                connectInfo.SetttingTaskRegistDay = day;
                connectInfo.SetttingUserOrGroup = display_mode;
                Session["SESSION_COMMON_TASK_REGIST_INFO"] = connectInfo;
                return View(model);
            }
            catch (Exception e)
            {
                // Logs with the client host name and shows a generic server error on the partly
                // filled model.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        ///    スケジュール【週間・月間表示】
        /// </summary>
        /// <param name="model">画面データ</param>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CalendarView(ScheduleCalendarModel model)
        {
            try
            {
                // Clears stored navigation first, so only the branches below that write it leave
                // any behind.
                if (Session["SESSION_COMMON_TASK_REGIST_INFO"] != null) Session.Remove("SESSION_COMMON_TASK_REGIST_INFO");

                // The posted action selects the branch, and CalActionParam decides whether prev
                // and next move by a week ("week") or by a month (any other value).
                ScheduleCalendarModel.ActionType action = model.CalAction;
                string actionParam = model.CalActionParam;

                int year = model.CurrentYear;
                int month = model.CurrentMonth;
                int day = model.CurrentDay;

                string groupId = model.SchGroupId;
                string userId = model.SchUserId;
                string groupName = model.GroupSearch;
                string userName = model.UserSearch;

                CommonRepository commonRepo = new CommonRepository(cm);

                // CalenderEdit stores the user, the current year and the edited month and day,
                // then hands over to the Common controller's Index with task Rep, model "Schedule"
                // and Ajax set.
                if (model.CalAction == ScheduleCalendarModel.ActionType.CalenderEdit)
                {
                    var connectInfo = new CommonTaskRegistInfo();
                    connectInfo.SetttingTaskRegistUser = model.SchUserId;
                    connectInfo.SetttingTaskRegistYear = model.CurrentYear;
                    connectInfo.SetttingTaskRegistMonth = model.EditMonth;
                    connectInfo.SetttingTaskRegistDay = model.EditDay;
                    Session["SESSION_COMMON_TASK_REGIST_INFO"] = connectInfo;
                    return RedirectToAction("Index", "Common", new { task = ConMasManager.Models.LabelList.ReportMode.Rep, model = "Schedule", Ajax = true });
                }
                else if (model.CalAction == ScheduleCalendarModel.ActionType.CurrentSearch)
                {
                    // CurrentSearch looks up the user's group; only a positive ID counts as found,
                    // and then navigation in group-less user mode is stored with that group.
                    int schGroupId = irr.GetGroupId(model.SchUserId);
                    if (schGroupId > 0)
                    {
                        var connectInfo = new CommonTaskRegistInfo();
                        connectInfo.SetttingTaskRegistUser = model.SchUserId;
                        connectInfo.SetttingTaskRegistYear = model.CurrentYear;
                        connectInfo.SetttingTaskRegistMonth = model.CurrentMonth;
                        connectInfo.SetttingTaskRegistDay = model.CurrentDay;
                        connectInfo.SetttingTaskRegistGroup = schGroupId.ToString();
                        connectInfo.SetttingUserOrGroup = true;
                        Session["SESSION_COMMON_TASK_REGIST_INFO"] = connectInfo;
                        model.GroupSearchList = commonRepo.GetSelectGroupList(model.SchUserId);
                        // The user's group list is used here only for this membership check.
                        // Unless the action is GroupSearch, the dropdown is replaced later from
                        // the session.
                        if (!model.GroupSearchList.Exists(child => child.Value == groupId)) groupId = schGroupId.ToString();
                    }
                }

                // Guarantees the user key holds a list, so LoadUserListSession has something to
                // cast and iterate.
                if (Session[SESSION_SCHEDULE_MODEL_USER_SEARCH] == null) Session[SESSION_SCHEDULE_MODEL_USER_SEARCH] = new List<ValueText>();

                // Week steps use the PrevWeek fields, computed seven days back by the previous
                // render. Month steps use PrevYear and PrevMonth and reset the day to 1.
                if (action == ScheduleCalendarModel.ActionType.PrevSearch)
                {
                    if (actionParam == "week")
                    {
                        year = model.PrevWeekYear;
                        month = model.PrevWeekMonth;
                        day = model.PrevWeekDay;
                    }
                    else
                    {
                        year = model.PrevYear;
                        month = model.PrevMonth;
                        day = 1;
                    }
                }
                else if (action == ScheduleCalendarModel.ActionType.NextSearch)
                {
                    if (actionParam == "week")
                    {
                        year = model.NextWeekYear;
                        month = model.NextWeekMonth;
                        day = model.NextWeekDay;
                    }
                    else
                    {
                        year = model.NextYear;
                        month = model.NextMonth;
                        day = 1;
                    }
                }
                else if (action == ScheduleCalendarModel.ActionType.NowSearch)
                {
                    // NowSearch jumps to today's year, month and day.
                    year = DateTime.Now.Year;
                    month = DateTime.Now.Month;
                    day = DateTime.Now.Day;
                }

                // GroupSearch stores the date with mode false, reloads all groups, and keeps the
                // posted group only if it is still listed; otherwise the first group is taken.
                if (action == ScheduleCalendarModel.ActionType.GroupSearch)
                {
                    var connectInfo = new CommonTaskRegistInfo();
                    connectInfo.SetttingTaskRegistYear = model.CurrentYear;
                    connectInfo.SetttingTaskRegistMonth = model.CurrentMonth;
                    connectInfo.SetttingTaskRegistDay = model.CurrentDay;
                    connectInfo.SetttingUserOrGroup = false;
                    Session["SESSION_COMMON_TASK_REGIST_INFO"] = connectInfo;
                    model.GroupSearchList = commonRepo.GetSelectGroupList(string.Empty);
                    if (model.GroupSearchList != null && model.GroupSearchList.Count > 0)
                    {
                        if (!model.GroupSearchList.Exists(child => child.Value == groupId)) groupId = model.GroupSearchList[0].Value;

                        // The group's users are reloaded and the posted user kept only if present.
                        // Otherwise the first user is taken, or the user is empty when the group
                        // has none.
                        model.UserSearchList = commonRepo.GetSelectUserList(string.Empty, "", groupId);
                        if (model.UserSearchList != null && model.UserSearchList.Count > 0)
                        {
                            if (!model.UserSearchList.Exists(child => child.Value == userId)) userId = model.UserSearchList[0].Value;
                        }
                        else
                        {
                            userId = string.Empty;
                        }
                    }
                    else
                    {
                        // No groups at all leaves the group empty, and the user stays as posted.
                        groupId = string.Empty;
                    }

                    // Fresh lists go to the session. Every other action restores both dropdowns
                    // from the session instead.
                    SaveGroupListSession(model.GroupSearchList);
                    SaveUserListSession(model.UserSearchList);
                }
                else
                {
                    model.GroupSearchList = LoadGroupListSession();
                    model.UserSearchList = LoadUserListSession();
                }

                // UserSearch queries users by the typed name, keeps the posted user if it is among
                // the results and otherwise takes the first one.
                if (action == ScheduleCalendarModel.ActionType.UserSearch)
                {
                    model.UserSearchList = commonRepo.GetSelectUserList(userName, "", "");
                    if (model.UserSearchList != null && model.UserSearchList.Count > 0)
                    {
                        if (!model.UserSearchList.Exists(child => child.Value == userId)) userId = model.UserSearchList[0].Value;
                    }
                    else
                    {
                        userId = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(userId))
                    {
                        // The group follows the found user when GetGroupId returns a positive ID;
                        // otherwise the previous group stays.
                        int actionGroupId = irr.GetGroupId(userId);
                        if (actionGroupId > 0)
                        {
                            groupId = actionGroupId.ToString();
                        }
                    }
                    else
                    {
                        // No match shows ErrorNotUser and falls back to the signed-in user, whose
                        // own entry becomes the user list and whose group is used when found.
                        ModelState.AddModelError("", IRResources.IRResource.ErrorNotUser);
                        userId = Common.GetUserID(User.Identity.Name);
                        model.UserSearchList = commonRepo.GetSelectUserList(userId, "", "");
                        int actionGroupId = irr.GetGroupId(userId);
                        if (actionGroupId > 0)
                        {
                            groupId = actionGroupId.ToString();
                        }
                    }

                    // Only UserSearch saves a new user list; otherwise the saved one is loaded
                    // again.
                    SaveUserListSession(model.UserSearchList);
                }
                else
                {
                    model.UserSearchList = LoadUserListSession();
                }

                // MonthBox and WeekBox only switch the view form; the date stays the same.
                if (action == ScheduleCalendarModel.ActionType.MonthBox) model.CalActionParam = "month";
                if (action == ScheduleCalendarModel.ActionType.WeekBox) model.CalActionParam = "";

                // 対象カレンダー設定
                model.SetCalenderModel(year, month, 1);

                string local = Common.getLocal(Session);

                // カレンダー予定取得
                irr.SetCalenderSch(model.CalMonthData, userId, string.Empty, string.Empty, string.Empty, local);
                // The group calendar and the group users below use the group resolved by the
                // branches above, not the one posted.
                irr.SetCalenderSch(model.CalMonthGroupData, userId, string.Empty, groupId, string.Empty, local);

                model.GroupUserSearchList = commonRepo.GetSelectUserList(string.Empty, "", groupId);
                irr.SetCalenderSch(model.CalMonthGroupusersData, string.Empty, string.Empty, string.Empty, groupId, local);

                // 表示情報の再設定
                model.CurrentYear = year;
                // The navigation fields are rebuilt from the shown date. Months use AddMonths,
                // which keeps the date valid by clamping the day, and weeks use AddDays(±7). For
                // example, day 28 of a 28-day month plus 7 gives day 7 of the next month.
                model.CurrentMonth = month;
                model.CurrentDay = day;
                DateTime calenderDate = new DateTime(model.CurrentYear, model.CurrentMonth, model.CurrentDay);
                DateTime prevCalenderDate = calenderDate.AddMonths(-1);
                DateTime nextCalenderDate = calenderDate.AddMonths(1);
                model.PrevYear = prevCalenderDate.Year;
                model.PrevMonth = prevCalenderDate.Month;
                model.NextYear = nextCalenderDate.Year;
                model.NextMonth = nextCalenderDate.Month;
                DateTime prevWeekCalenderDate = calenderDate.AddDays(-7);
                DateTime nextWeekCalenderDate = calenderDate.AddDays(7);
                model.PrevWeekYear = prevWeekCalenderDate.Year;
                model.PrevWeekMonth = prevWeekCalenderDate.Month;
                model.PrevWeekDay = prevWeekCalenderDate.Day;
                model.NextWeekYear = nextWeekCalenderDate.Year;
                model.NextWeekMonth = nextWeekCalenderDate.Month;
                model.NextWeekDay = nextWeekCalenderDate.Day;
                // Returns the resolved user and group IDs and the typed user name, so the next
                // post starts from them.
                model.SchUserId = userId;
                model.UserSearch = userName;
                model.SchGroupId = groupId;

                return View(model);
            }
            catch (Exception e)
            {
                // Same handling as the GET action: log, add a generic error and return the posted
                // model.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));
                return View(model);
            }
        }

        /// <summary>
        ///    スケジュール【休日一覧】
        /// </summary>
        /// <param name="year">年</param>
        public ActionResult HolidayView(int year, int returnYear = -1, int returnMonth = -1, int returnDay = -1, string returnUser = "", string returnGroup = "", int returnDisplay = 0)
        {
            ScheduleHolidayModel model = new ScheduleHolidayModel();

            try
            {
                // Holiday screens need both the create and the update schedule role; missing
                // either one gives RoleError.
                if (!Common.IsSchduleRoleCreate() || !Common.IsSchduleRoleUpdate())
                {
                    return View("RoleError");
                }

                model.CurrentYear = year;
                // Loads the holidays for the year; the same call is repeated after other posts and
                // on errors to refill the list.
                model.HolidayList = irr.GetHoliday(year, -1, -1);

                // Return parameters are kept only when returnYear > -1, so the view can send the
                // user back to the calendar position they came from.
                if (returnYear > -1)
                {
                    model.RetrunYear = returnYear;
                    model.RetrunMonth = returnMonth;
                    model.RetrunDay = returnDay;
                    model.RetrunUser = returnUser;
                    model.RetrunGroup = returnGroup;
                    model.RetrunDisplay = returnDisplay;
                }

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));
                return View(model);
            }
        }

        /// <summary>
        ///    スケジュール【休日一覧】
        /// </summary>
        /// <param name="model">画面データ</param>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult HolidayView(ScheduleHolidayModel model)
        {
            try
            {
                if (!Common.IsSchduleRoleCreate() || !Common.IsSchduleRoleUpdate())
                {
                    return View("RoleError");
                }
                // Delete removes the posted holidays when any are posted, then redirects to the
                // GET list so a refresh does not post again, carrying the return parameters along.
                if (model.CalAction == ScheduleHolidayModel.ActionType.Delete)
                {
                    if (model.HolidayList != null && model.HolidayList.Count > 0)
                    {
                        irr.DeleteHoliday(model.HolidayList);
                    }

                    return RedirectToAction("HolidayView", new { year = model.CurrentYear, returnYear = model.RetrunYear, returnMonth = model.RetrunMonth, returnDay = model.RetrunDay, returnUser = model.RetrunUser, returnGroup = model.RetrunGroup, returnDisplay = model.RetrunDisplay });
                }

                // Any other action just reloads the year's list into the model.
                model.HolidayList = irr.GetHoliday(model.CurrentYear, -1, -1);

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));
                // The list is reloaded on error so the view still has rows; if this call throws as
                // well, the exception leaves the action.
                model.HolidayList = irr.GetHoliday(model.CurrentYear, -1, -1);
                return View(model);
            }
        }

        /// <summary>
        ///    スケジュール【休日編集】
        /// </summary>
        /// <param name="year">年</param>
        public ActionResult HolidayEdit(int year, int holidayId = -1, int returnYear = -1, int returnMonth = -1
        , string returnUser = "", string returnGroup = "", int returnDisplay = 0
            )
        {
            ScheduleHolidayModel model = new ScheduleHolidayModel();
            model.CurrentYear = year;

            // holidayId -1 means a new holiday: a single mst_holiday with holiday_id -1 becomes
            // HolidayList[0], the row the POST validates and saves.
            if (holidayId == -1)
            {
                mst_holiday holiday = new mst_holiday();
                holiday.holiday_id = -1;
                model.HolidayList = new List<mst_holiday>();
                model.HolidayList.Add(holiday);

                // For a new holiday, group and display are copied even without returnYear; the
                // block below copies everything when returnYear > -1.
                model.RetrunGroup = returnGroup;
                model.RetrunDisplay = returnDisplay;
            }
            else
            {
                // An existing holiday is loaded by its id within the given year.
                model.HolidayList = irr.GetHoliday(year, -1, holidayId);
            }

            if (returnYear > -1)
            {
                model.RetrunYear = returnYear;
                model.RetrunMonth = returnMonth;
                model.RetrunUser = returnUser;
                model.RetrunGroup = returnGroup;
                model.RetrunDisplay = returnDisplay;
            }

            return View(model);
        }

        /// <summary>
        ///    スケジュール【休日編集】
        /// </summary>
        /// <param name="model">画面データ</param>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult HolidayEdit(ScheduleHolidayModel model)
        {
            try
            {
                if (!Common.IsSchduleRoleCreate() || !Common.IsSchduleRoleUpdate())
                {
                    return View("RoleError");
                }
                // Only HolidayList[0] is checked and saved; then the list screen opens through a
                // redirect. On invalid input the form is shown again with the field errors.
                if (IsHolidayEditValid(model))
                {
                    irr.SaveHoliday(model.HolidayList[0]);
                    return RedirectToAction("HolidayView", new { year = model.CurrentYear, returnYear = model.RetrunYear, returnMonth = model.RetrunMonth, returnUser = model.RetrunUser, returnGroup = model.RetrunGroup, returnDisplay = model.RetrunDisplay });
                }

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));
                return View(model);
            }
        }

        public ActionResult HolidayGenerate(int year, int returnYear = -1, int returnMonth = -1, int returnDay = -1, string returnUser = "", string returnGroup = "", int returnDisplay = 0)
        {
            ScheduleHolidayModel model = new ScheduleHolidayModel();

            try
            {
                // Clears any parsed rows left from an earlier upload, so a new session starts with
                // nothing waiting to import.
                if (Session[SESSION_SCHEDULE_MODEL_HOLIDAY_LIST] != null) Session.Remove(SESSION_SCHEDULE_MODEL_HOLIDAY_LIST);
                model.CurrentYear = year;

                if (returnYear > -1)
                {
                    model.RetrunYear = returnYear;
                    model.RetrunMonth = returnMonth;
                    model.RetrunDay = returnDay;
                    model.RetrunUser = returnUser;
                    model.RetrunGroup = returnGroup;
                    model.RetrunDisplay = returnDisplay;
                }

                // Fills the encoding choices for the upload form and sets CsvUpload, so the first
                // POST parses the file.
                model.EncodingList = Common.GetEncodingList(cm, Common.getLocal(Session), "");
                model.CalAction = ScheduleHolidayModel.ActionType.CsvUpload;

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));
                return View(model);
            }
        }

        /// <summary>
        /// Works in two steps. CsvUpload parses the file, stores the rows and switches to
        /// CsvImport. CsvImport imports the stored rows, shows them as CsvResult and removes the
        /// session entry.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult HolidayGenerate(ScheduleHolidayModel model)
        {
            try
            {
                if (!Common.IsSchduleRoleCreate() || !Common.IsSchduleRoleUpdate())
                {
                    return View("RoleError");
                }
                if (model.CalAction == ScheduleHolidayModel.ActionType.CsvUpload)
                {
                    // No uploaded file, or a file of zero length, shows ErrorCsvOpen; the encoding
                    // list is filled again because the form needs it.
                    if ((Request.Files == null || Request.Files.Count == 0) || Request.Files[0].ContentLength == 0)
                    {
                        model.EncodingList = Common.GetEncodingList(cm, Common.getLocal(Session), "");
                        ModelState.AddModelError("", IRResources.IRResource.ErrorCsvOpen);

                        return View(model);
                    }

                    UserInfo userInfo = Common.GetUserInfo(Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                    // The connection is opened before HolidayBiz is initialized over cm.
                    cm.GetConnection().Open();
                    HolidayBiz holidayBiz = new HolidayBiz();
                    holidayBiz.Initialize(cm);
                    // Parses the first uploaded file's stream using the encoding the user chose,
                    // and keeps the parsed rows in the session for the import step.
                    model.ImportHolidayList = holidayBiz.SetCSVData(Request.Files[0].InputStream, userInfo, model.EncodingCode);
                    Session[SESSION_SCHEDULE_MODEL_HOLIDAY_LIST] = (List<HolidayBiz.HolidayData>)model.ImportHolidayList;

                    model.CalAction = ScheduleHolidayModel.ActionType.CsvImport;
                    model.EncodingList = Common.GetEncodingList(cm, Common.getLocal(Session), "");

                    // When any row carries an ErrorCd, the screen is flagged and each known code
                    // is turned into its message. Codes are compared as the decimal string of the
                    // enum value, and an unknown code leaves ErrorMessage as it was.
                    if (model.ImportHolidayList != null && model.ImportHolidayList.Count > 0
                        && model.ImportHolidayList.Exists(child => !string.IsNullOrEmpty(child.ErrorCd)))
                    {
                        model.IsImportError = true;

                        foreach (HolidayBiz.HolidayData jsonData in model.ImportHolidayList)
                        {
                            if (jsonData.ErrorCd == ((int)EnumClass.HolidayErrCode.Required).ToString())
                            {
                                jsonData.ErrorMessage = IRResources.IRResource.ErrorRequired;
                            }
                            else if (jsonData.ErrorCd == ((int)EnumClass.HolidayErrCode.CsvData).ToString())
                            {
                                jsonData.ErrorMessage = IRResources.IRResource.ErrorCsv;
                            }
                            else if (jsonData.ErrorCd == ((int)EnumClass.HolidayErrCode.Date).ToString())
                            {
                                jsonData.ErrorMessage = IRResources.IRResource.ErrorDate;
                            }
                            else if (jsonData.ErrorCd == ((int)EnumClass.HolidayErrCode.DupHoliday).ToString())
                            {
                                jsonData.ErrorMessage = IRResources.IRResource.ErrorHolidayDup;
                            }
                        }
                    }
                }
                else if (model.CalAction == ScheduleHolidayModel.ActionType.CsvImport)
                {
                    // The import uses the rows parsed at upload, not the posted model, and passes
                    // the client's address to ImportData.
                    UserInfo userInfo = Common.GetUserInfo(Common.GetUserID(User.Identity.Name), Common.getLocal(Session));
                    cm.GetConnection().Open();
                    HolidayBiz holidayBiz = new HolidayBiz();
                    holidayBiz.Initialize(cm);
                    holidayBiz.ImportData((List<HolidayBiz.HolidayData>)Session[SESSION_SCHEDULE_MODEL_HOLIDAY_LIST], userInfo, this.HttpContext.Request.UserHostAddress);
                    model.CalAction = ScheduleHolidayModel.ActionType.CsvResult;
                    // The same rows are shown as the result, then the session entry is removed, so
                    // these rows are imported only once.
                    model.ImportHolidayList = (List<HolidayBiz.HolidayData>)Session[SESSION_SCHEDULE_MODEL_HOLIDAY_LIST];
                    Session.Remove(SESSION_SCHEDULE_MODEL_HOLIDAY_LIST);
                }

                return View(model);
            }
            catch (Exception e)
            {
                // Refills the encoding list before logging, so the error view can still render its
                // encoding dropdown.
                model.EncodingList = Common.GetEncodingList(cm, Common.getLocal(Session), "");
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));

                return View(model);
            }
        }

        /// <summary>
        /// Checks only HolidayList[0]. Every rule runs even after an earlier one fails, so all
        /// field errors show together; for example, from after to adds InvalidError on holiday_to
        /// and still runs the overlap check.
        /// </summary>
        private bool IsHolidayEditValid(ScheduleHolidayModel model)
        {
            bool isValid = true;
            // 名称
            if (string.IsNullOrEmpty(model.HolidayList[0].holiday_name))
            {
                // Name is required, and an empty string counts as missing.
                ModelState["HolidayList[0].holiday_name"].Errors.Add(IRResources.IRResource.Required);
                isValid = false;
            }

            // 期間From
            if (!model.HolidayList[0].holiday_from.HasValue)
            {
                // A start date is required; holiday_to is optional and is checked only when both
                // dates are set.
                ModelState["HolidayList[0].holiday_from"].Errors.Add(IRResources.IRResource.Required);
                isValid = false;
            }

            // 期間To
            if (model.HolidayList[0].holiday_from != null && model.HolidayList[0].holiday_to != null)
            {
                // A range whose from is later than its to is rejected; equal dates pass.
                if (model.HolidayList[0].holiday_from > model.HolidayList[0].holiday_to)
                {
                    ModelState["HolidayList[0].holiday_to"].Errors.Add(IRResources.IRResource.InvalidError);
                    isValid = false;
                }
            }

            // 期間重複
            if (model.HolidayList[0].holiday_from.HasValue)
            {
                // Looks for holidays in the from–to range, passing this holiday's own id; any row
                // returned is reported as an overlap on from, and on to when to has a value.
                List<mst_holiday> holidayList = irr.GetHoliday(model.HolidayList[0].holiday_from.Value, model.HolidayList[0].holiday_to, model.HolidayList[0].holiday_id);
                if (holidayList != null && holidayList.Count > 0)
                {
                    ModelState["HolidayList[0].holiday_from"].Errors.Add(IRResources.IRResource.ErrorHolidayDup);
                    if (model.HolidayList[0].holiday_to.HasValue) ModelState["HolidayList[0].holiday_to"].Errors.Add(IRResources.IRResource.ErrorHolidayDup);
                    isValid = false;
                }
            }

            // true only when no rule added an error.
            return isValid;
        }
    }
}
