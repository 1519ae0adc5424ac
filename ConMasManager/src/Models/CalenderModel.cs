using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Wellarix.BrilaTra.Biz;

namespace ConMasManager.Models
{
    /// <summary>
    /// View model for the schedule calendar screen. It holds the displayed date, precomputed
    /// prev/next month and week targets, and three month grids built from the same year and month.
    /// </summary>
    [Serializable]
    public class ScheduleCalendarModel
    {
        /// <summary>
        ///  Calendar Action
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            ///  Display
            /// </summary>
            CurrentSearch = 0,

            /// <summary>
            ///  Prev
            /// </summary>
            PrevSearch = 1,

            /// <summary>
            ///  Next
            /// </summary>
            NextSearch = 2,

            /// <summary>
            ///  Now
            /// </summary>
            NowSearch = 3,

            /// <summary>
            ///  Edit
            /// </summary>
            CalenderEdit = 4,

            /// <summary>
            ///  Your Task
            /// </summary>
            TaskSearch = 5,

            /// <summary>
            ///  UserSearch
            /// </summary>
            UserSearch = 6,

            /// <summary>
            ///  GroupSearch
            /// </summary>
            GroupSearch = 7,

            /// <summary>
            ///  MonthBox
            /// </summary>
            MonthBox = 8,

            /// <summary>
            ///  WeekBox
            /// </summary>
            WeekBox = 9
        }

        /// <summary>
        /// Calendar Action
        /// </summary>
        public ActionType CalAction { get; set; }

        /// <summary>
        /// Calendar Action Parameter
        /// </summary>
        public string CalActionParam { get; set; }

        /// <summary>
        /// Controler Name
        /// </summary>
        public string ControllerName { get; set; }

        /// <summary>
        /// Displayed year
        /// </summary>
        public int CurrentYear { get; set; }

        /// <summary>
        /// Displayed month
        /// </summary>
        public int CurrentMonth { get; set; }

        /// <summary>
        /// Displayed day
        /// </summary>
        public int CurrentDay { get; set; }

        /// <summary>
        /// Prev year
        /// </summary>
        public int PrevYear { get; set; }

        /// <summary>
        /// Prev month
        /// </summary>
        public int PrevMonth { get; set; }

        /// <summary>
        /// Prev Week Year
        /// </summary>
        public int PrevWeekYear { get; set; }

        /// <summary>
        /// Prev Week Month
        /// </summary>
        public int PrevWeekMonth { get; set; }

        /// <summary>
        /// Prev Week Day
        /// </summary>
        public int PrevWeekDay { get; set; }

        /// <summary>
        /// Next year
        /// </summary>
        public int NextYear { get; set; }

        /// <summary>
        /// Next month
        /// </summary>
        public int NextMonth { get; set; }

        /// <summary>
        /// Next Week Year
        /// </summary>
        public int NextWeekYear { get; set; }

        /// <summary>
        /// Next Week Month
        /// </summary>
        public int NextWeekMonth { get; set; }

        /// <summary>
        /// Next Week Day
        /// </summary>
        public int NextWeekDay { get; set; }


        /// <summary>
        /// Schedule Group ID
        /// </summary>
        public string SchGroupId { get; set; }

        /// <summary>
        /// Schedule User ID
        /// </summary>
        public string SchUserId { get; set; }

        /// <summary>
        /// CalendarData
        /// </summary>
        public CalendarMonth CalMonthData { get; set; }

        /// <summary>
        /// CalendarData(Group)
        /// </summary>
        public CalendarMonth CalMonthGroupData { get; set; }

        /// <summary>
        /// CalendarData(Groupusers)
        /// </summary>
        public CalendarMonth CalMonthGroupusersData { get; set; }

        /// <summary>
        /// Calender Edit Day
        /// </summary>
        public int EditDay { get; set; }

        /// <summary>
        /// Calender Edit Month
        /// </summary>
        public int EditMonth { get; set; }

        /// <summary>
        /// Schedule User Name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Year Index Next
        /// </summary>
        public int NextYearIndex { get; set; }

        /// <summary>
        /// Year Index Prev
        /// </summary>
        public int PrevYearIndex { get; set; }
        /// <summary>
        /// The values 1 to 12 for the month selector. They are filled only by SetCalenderModel.
        /// </summary>
        public List<int> MonthIndexList { get; set; }

        /// <summary>
        /// Schedule Holiday List
        /// </summary>
        public List<mst_holiday> HolidayList { get; set; }

        // SelectListを使わないのは色属性を渡したいから
        // 使う場合は 別クラス SelectListEx とかを作る必要あり


        /// <summary>
        /// Group Search
        /// </summary>
        public string GroupSearch { get; set; }

        /// <summary>
        /// User Search
        /// </summary>
        public string UserSearch { get; set; }

        /// <summary>
        /// Group search pulldown
        /// </summary>
        public List<SelectListExItem> GroupSearchList { get; set; }

        /// <summary>
        /// User search pulldown
        /// </summary>
        public List<SelectListExItem> UserSearchList { get; set; }

        /// <summary>
        /// Group User search pulldown
        /// </summary>
        public List<SelectListExItem> GroupUserSearchList { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ScheduleCalendarModel()
        {
            // The parameterless constructor leaves the calendar grids and date fields unset, and
            // GroupSearchList and GroupUserSearchList stay null. Callers must run SetCalenderModel
            // before rendering.
            UserSearchList = new List<SelectListExItem>();
            HolidayList = new List<mst_holiday>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="year">the displayed year</param>
        /// <param name="month">the displayed month</param>
        /// <param name="day">the displayed day</param>
        public ScheduleCalendarModel(int year, int month, int day)
        {
            // Runs before the lists are created. HolidayList is not initialised on this path, so
            // it stays null unless assigned later.
            SetCalenderModel(year, month, day);
            UserSearchList = new List<SelectListExItem>();
        }

        /// <summary>
        /// SetCalenderModel
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        public void SetCalenderModel(int year, int month, int day = 1)
        {
            // Each grid is built separately, so schedule data attached to one grid's CalendarDay
            // objects does not appear in the others.
            Calendar cal = new Calendar();
            CalMonthData = cal.GetCalendarMonth(year, month);
            CalMonthGroupData = cal.GetCalendarMonth(year, month);
            CalMonthGroupusersData = cal.GetCalendarMonth(year, month);

            CurrentYear = year;
            CurrentMonth = month;
            CurrentDay = day;

            // Throws ArgumentOutOfRangeException if the year, month and day do not form a valid
            // date, for example day 31 in April. The default day of 1 is always valid.
            DateTime nowCalDate = new DateTime(CurrentYear, CurrentMonth, day);
            // AddMonths clamps to the last valid day, but only Year and Month are kept. From
            // 2024-01-15 this gives PrevYear 2023, PrevMonth 12, NextYear 2024 and NextMonth 2.
            DateTime prevMonthDate = nowCalDate.AddMonths(-1);
            DateTime nextMonthDate = nowCalDate.AddMonths(1);
            PrevYear = prevMonthDate.Year;

            PrevMonth = prevMonthDate.Month;
            NextYear = nextMonthDate.Year;
            NextMonth = nextMonthDate.Month;

            // Week navigation keeps the full date, so it can cross month and year boundaries. For
            // example, 2024-12-28 plus 7 days gives 2025-01-04.
            DateTime prevWeekDate = nowCalDate.AddDays(-7);
            DateTime nextWeekDate = nowCalDate.AddDays(7);
            PrevWeekYear = prevWeekDate.Year;
            PrevWeekMonth = prevWeekDate.Month;
            PrevWeekDay = prevWeekDate.Day;

            NextWeekYear = nextWeekDate.Year;
            NextWeekMonth = nextWeekDate.Month;
            NextWeekDay = nextWeekDate.Day;

            // Anchoring on January 1 keeps AddYears away from February 29 clamping. Only the year
            // is used, so the two indexes are always CurrentYear minus 1 and CurrentYear plus 1.
            DateTime prevYearDate = new DateTime(CurrentYear, 1, 1);
            prevYearDate = prevYearDate.AddYears(-1);
            PrevYearIndex = prevYearDate.Year;

            DateTime nextYearDate = new DateTime(CurrentYear, 1, 1);
            nextYearDate = nextYearDate.AddYears(1);
            NextYearIndex = nextYearDate.Year;

            MonthIndexList = new List<int>();
            for(int i = 1; i <= 12; i++)
            {
                MonthIndexList.Add(i);
            }

        }
    }

    /// <summary>
    /// CalendarDay
    /// </summary>
    [Serializable]
    public class CalendarDay
    {
        /// <summary>
        /// Calendar Schedule Data List
        /// </summary>
        public List<mst_schedule_plus> SchDataList { get; set; }
        /// <summary>
        /// Schedule Holiday List
        /// </summary>
        public List<mst_holiday> HolidayList { get; set; }
        /// <summary>
        /// Year
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// Month
        /// </summary>
        public int Month { get; set; }
        /// <summary>
        /// Day
        /// </summary>
        public int Day { get; set; }
    }

    /// <summary>
    /// CalendarWeek
    /// </summary>
    [Serializable]
    public class CalendarWeek
    {
        /// <summary>
        /// Holds seven slots indexed by DayOfWeek, with Sunday at 0. The array is stored by
        /// reference, so later writes through Days show up in the week.
        /// </summary>
        private CalendarDay[] _days = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="days">array day</param>
        public CalendarWeek(CalendarDay[] days)
        {
            this._days = days;
        }

        /// <summary>
        /// Days
        /// </summary>
        public CalendarDay[] Days
        {
            get
            {
                return this._days;
            }
            set { this._days = value; }
        }
    }

    /// <summary>
    /// CalendarMonth
    /// </summary>
    [Serializable]
    public class CalendarMonth
    {
        /// <summary>
        /// Week
        /// </summary>
        public CalendarWeek[] Weeks { get; set; }
    }

    /// <summary>
    /// Calendar
    /// </summary>
    [Serializable]
    public class Calendar
    {
        /// <summary>
        /// Get Calendar Month
        /// </summary>
        /// <param name="yearId">year ID</param>
        /// <param name="monthId">month ID</param>
        /// <returns>CalendarMonth</returns>
        public CalendarMonth GetCalendarMonth(int yearId, int monthId)
        {
            // Builds a month grid of Sunday-first weeks. The first and last rows are padded with
            // days from the previous and next month, so every row has all seven slots filled.
            List<CalendarWeek> weeks = new List<CalendarWeek>();
            // nowDay is the next day of the target month to place. It is shared across the first
            // row and the following rows.
            int nowDay = 1;

            DateTime date = new DateTime(yearId, monthId, 1);

            int lastday = DateTime.DaysInMonth(date.Year, date.Month);

            // 1日の曜日を取得
            DateTime dow = date.AddDays(-(date.Day - 1));

            // 1日目の曜日
            int mondayday = (int)dow.DayOfWeek;

            // 月末の曜日
            DateTime last = date.AddMonths(1).AddDays(-1);
            // Sunday is 0 and Saturday is 6. Trailing padding is needed only when the month does
            // not end on a Saturday.
            int lastdow = (int)last.DayOfWeek;

            // 前月
            DateTime prevMonth = date.AddMonths(-1);
            // The previous month's length is needed to count leading padding days backwards from
            // its last day.
            int prevLastDay = DateTime.DaysInMonth(prevMonth.Year, prevMonth.Month);

            //-----------------
            // 1行目
            //-----------------
            CalendarDay[] days = new CalendarDay[7];
            // The first row starts at the weekday of the 1st. For example, if the 1st is a
            // Wednesday (3), slots 3 to 6 get days 1 to 4.
            for (int i = mondayday; i < 7; i++, nowDay++)
            {
                CalendarDay cd = new CalendarDay();
                cd.Year = date.Year;
                cd.Month = date.Month;
                cd.Day = nowDay;

                days[i] = cd;
            }

            // Fills slots to the left of the 1st with the previous month's last days, counting
            // down. If the 1st is a Wednesday and the previous month has 30 days, slots 2, 1 and 0
            // get 30, 29 and 28. The loop does not run when the 1st is a Sunday.
            for (int i = mondayday - 1, prevDay = prevLastDay; i >= 0; i--, prevDay--)
            {
                CalendarDay cd = new CalendarDay();
                cd.Year = prevMonth.Year;
                cd.Month = prevMonth.Month;
                cd.Day = prevDay;

                days[i] = cd;
            }

            weeks.Add(new CalendarWeek(days));

            //-----------------
            // 2行目以降
            //-----------------
            while (nowDay <= lastday)
            {
                days = new CalendarDay[7];

                for (int i = 0; i < 7; i++)
                {
                    CalendarDay cd = new CalendarDay();
                    cd.Year = date.Year;
                    cd.Month = date.Month;
                    cd.Day = nowDay;

                    days[i] = cd;
                    nowDay++;

                    // Stops mid-row after the last day, which leaves the remaining slots null. The
                    // month-end loop below fills them.
                    if (nowDay > lastday)
                    {
                        break;
                    }
                }

                weeks.Add(new CalendarWeek(days));
            }

            // 月末
            for (int nextday = lastdow + 1, nday = 1; nextday < 7; nextday++, nday++)
            {
                CalendarDay cd = new CalendarDay();
                cd.Year = last.AddDays(nday).Year;
                cd.Month = last.AddDays(nday).Month;
                cd.Day = nday;

                weeks[weeks.Count - 1].Days[nextday] = cd;
            }

            CalendarMonth cdMonth = new CalendarMonth();
            cdMonth.Weeks = weeks.ToArray();

            return cdMonth;
        }
    }

    /// <summary>
    /// Schedule row extended with the display fields used on the calendar screens.
    /// </summary>
    [Serializable]
    public class mst_schedule_plus : mst_schedule
    {
        public string RepName { get; set; }
        public int DisplayNumber { get; set; }
        public string DisplayName { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string GroupId { get; set; }
        public int EditReferStatus { get; set; }
        public string EditReferStatusName { get; set; }
    }
}
