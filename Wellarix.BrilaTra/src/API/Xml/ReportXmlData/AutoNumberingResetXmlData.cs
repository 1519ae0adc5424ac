/*
 * Wraps a 'reset' XML element of an auto-numbering definition. It exposes the schedule as typed
 * read-only properties, validates it, compares two schedules and computes when the next reset
 * falls. Every property re-parses the child elements on each read, with no caching, so values
 * always reflect the current XML. Run ThrowExceptionIfInvalid before reading the properties or
 * calling GetNextResetTime. The getters call int.Parse and DateTime.Parse directly, and only the
 * validators turn missing or malformed values into report XML exceptions. GetNextResetTime
 * branches on TermType and uses two private helpers for the weekly case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// <para>This class serializes 'reset' element in AutoNumbering report definition XML,</para>
    /// <para>and represents them as attributes.</para>
    /// </summary>
    public class AutoNumberingResetXmlData
    {
        /// <summary>
        /// <para>If ResetDay is this value and </para>
        /// <para>TermType is 'Monthly', reset on the last day of every month.</para>
        /// </summary>
        public static readonly int RESET_DAY_LAST = 99;

        /// <summary>
        /// 要素名定義
        /// </summary>
        public static class ElementName
        {
            /// <summary>
            /// 間隔
            /// </summary>
            public static readonly string TermType = "termType";

            /// <summary>
            /// 開始日
            /// </summary>
            public static readonly string StartDate = "startDate";

            /// <summary>
            /// 実行時刻
            /// </summary>
            public static readonly string ExecuteTime = "executeTime";

            /// <summary>
            /// 時間ごと、分ごと
            /// </summary>
            public static readonly string Interval = "interval";

            /// <summary>
            /// 曜日
            /// </summary>
            public static readonly string Week = "week";

            /// <summary>
            /// 月
            /// </summary>
            public static readonly string Month = "month";

            /// <summary>
            /// 日
            /// </summary>
            public static readonly string Day = "day";
        }

        /// <summary>
        /// リセット実行間隔の種類
        /// </summary>
        public enum TermTypeOption : int
        {
            /// <summary>
            /// NA is a defined member, so the termType check accepts 0, yet GetNextResetTime throws
            /// for it and the Interval, Week, Month and Day getters return no values for it.
            /// </summary>
            NA = 0,
            Daily = 1,
            Weekly = 2,
            Monthly = 3,
        }

        /// <summary>
        /// <para>存在チェックを行うトップ要素</para>
        /// <para>This property must be 'reset' element.</para>
        /// </summary>
        private readonly XElement xReset;

        /// <summary>
        /// Constructor
        /// <para>Null not allowed in parameter.</para>
        /// <para>Exception occurrence if requirements are not satisfied.</para>
        /// <para>requirements: Parameter is 'reset' element and not null.</para>
        /// </summary>
        /// <param name="xReset"></param>
        public AutoNumberingResetXmlData(XElement xReset)
        {
            if (xReset == null)
                throw new ArgumentNullException(nameof(xReset));
            // Only the local name is compared, so a 'reset' element in any XML namespace is
            // accepted.
            if (xReset.Name.LocalName != "reset")
                throw new ArgumentException("This is not 'reset' element.", nameof(xReset));

            this.xReset = xReset;
        }

        /// <summary>
        /// リセット実行間隔
        /// </summary>
        public AutoNumberingResetXmlData.TermTypeOption TermType
        {
            get
            {
                // A missing termType element makes .Value throw NullReferenceException and
                // non-numeric text makes int.Parse throw FormatException, while a number outside
                // the enum is cast without error.
                return (AutoNumberingResetXmlData.TermTypeOption)int.Parse(xReset.Element(ElementName.TermType).Value);
            }
        }

        /// <summary>
        /// 開始日
        /// </summary>
        public string StartDate
        {
            get
            {
                // Returned as raw text; GetNextResetTime joins it to ExecuteTime with a space and
                // parses the result, so the two must form one parseable DateTime string together.
                return xReset.Element(ElementName.StartDate).Value;
            }
        }

        /// <summary>
        /// 実行時刻
        /// </summary>
        public string ExecuteTime
        {
            get
            {
                return xReset.Element(ElementName.ExecuteTime).Value;
            }
        }

        /// <summary>
        /// <para>実行間隔</para>
        /// <para>日ごと、週ごと</para>
        /// <para>「実行間隔」選択時のみ使用します。</para>
        /// </summary>
        public int? Interval
        {
            get
            {
                // GetNextResetTime uses this as days between resets for Daily and weeks between
                // reset weeks for Weekly; for Monthly and NA it is null even if the element
                // exists.
                if (this.TermType == AutoNumberingResetXmlData.TermTypeOption.Daily || this.TermType == AutoNumberingResetXmlData.TermTypeOption.Weekly)
                {
                    return int.Parse(xReset.Element(ElementName.Interval).Value);
                }

                return null;
            }
        }

        /// <summary>
        /// <para>週ごと</para>
        /// <para>「週ごと」選択時のみ使用します。</para>
        /// </summary>
        public IEnumerable<System.DayOfWeek> Week
        {
            get
            {
                if (this.TermType == AutoNumberingResetXmlData.TermTypeOption.Weekly)
                {
                    // Comma-separated numbers are cast to DayOfWeek, where 0 is Sunday, so '1,3,5'
                    // yields Monday, Wednesday and Friday; an empty item such as in '1,,3' makes
                    // int.Parse throw.
                    return xReset.Element(ElementName.Week).Value
                        .Split(',')
                        .Select(w => (DayOfWeek)int.Parse(w))
                        .ToList();
                }
                // Other term types get an empty list rather than null, which lets IsDirtyTo
                // compare counts and contents without null checks.
                return new List<DayOfWeek>();
            }
        }

        /// <summary>
        /// <para>月ごと</para>
        /// <para>「月ごと」選択時のみ使用します。</para>
        /// </summary>
        public IEnumerable<int> Month
        {
            get
            {
                if (this.TermType == AutoNumberingResetXmlData.TermTypeOption.Monthly)
                {
                    return xReset.Element(ElementName.Month).Value
                        .Split(',')
                        .Select(m => int.Parse(m))
                        .ToList();
                }
                return new List<int>();
            }
        }

        /// <summary>
        /// <para>日</para>
        /// <para>「月ごと」選択時のみ使用します。</para>
        /// </summary>
        public int? Day
        {
            get
            {
                if (this.TermType == AutoNumberingResetXmlData.TermTypeOption.Monthly)
                {
                    // The value may be RESET_DAY_LAST (99) instead of a calendar day;
                    // GetNextResetTime maps that to the last day of each month.
                    return int.Parse(xReset.Element(ElementName.Day).Value);
                }

                return null;
            }
        }

        /// <summary>
        /// Throw exception if request value is invalid.
        /// </summary>
        public void ThrowExceptionIfInvalid()
        {
            // TermType is validated first because every later check reads the TermType property,
            // which would otherwise fail with a plain parse exception.
            this.ThrowExceptionIfTermTypeIsInvalid();
            this.ThrowExceptionIfStartDateIsInvalid();
            this.ThrowExceptionIfExecuteTimeIsInvalid();
            this.ThrowExceptionIfIntervalIsInvalid();
            this.ThrowExceptionIfWeekIsInvalid();
            this.ThrowExceptionIfMonthIsInvalid();
            this.ThrowExceptionIfDayIsInvalid();
        }

        /// <summary>
        /// Throw exception if TermType is invalid.
        /// </summary>
        public void ThrowExceptionIfTermTypeIsInvalid()
        {
            var xTermType = xReset.Element(ElementName.TermType);
            if (xTermType == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.TermType);

            if (string.IsNullOrEmpty(xTermType.Value))
                throw new ReportXmlRequiredValueException(xTermType);

            // int.TryParse accepts any number, so IsDefined is needed to reject
            // values like 7.
            if (false == int.TryParse(xTermType.Value, out int v) || false == Enum.IsDefined(typeof(TermTypeOption), v))
            {
                throw new ReportXmlParseException(xTermType);
            }
        }

        /// <summary>
        /// Throw exception if startDate is invalid.
        /// </summary>
        public void ThrowExceptionIfStartDateIsInvalid()
        {
            var xStartDate = xReset.Element(ElementName.StartDate);
            if (xStartDate == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.StartDate);

            if (string.IsNullOrEmpty(xStartDate.Value))
                throw new ReportXmlRequiredValueException(xStartDate);

            // DateTime.TryParse without a format provider uses the current culture, so which date
            // texts pass depends on the machine settings; the parsed value is discarded.
            if (false == DateTime.TryParse(xStartDate.Value, out DateTime _))
            {
                throw new ReportXmlParseException(xStartDate);
            }
        }

        /// <summary>
        /// Throw exception if executeTime is invalid.
        /// </summary>
        public void ThrowExceptionIfExecuteTimeIsInvalid()
        {
            var xExecuteTime = xReset.Element(ElementName.ExecuteTime);
            if (xExecuteTime == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.ExecuteTime);

            if (string.IsNullOrEmpty(xExecuteTime.Value))
                throw new ReportXmlRequiredValueException(xExecuteTime);

            DateTime executeTime = DateTime.Now;
            if (false == DateTime.TryParse(xExecuteTime.Value, out executeTime))
                throw new ReportXmlParseException(xExecuteTime);
        }

        /// <summary>
        /// Throw exception if time interval is invalid.
        /// </summary>
        public void ThrowExceptionIfIntervalIsInvalid()
        {
            // Other term types skip the check entirely, so an interval element is neither required
            // nor inspected for them.
            if (TermType != TermTypeOption.Daily && TermType != TermTypeOption.Weekly)
                return;

            var xInterval = xReset.Element(ElementName.Interval);
            if (xInterval == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.Interval);

            if (string.IsNullOrEmpty(xInterval.Value))
                throw new ReportXmlRequiredValueException(xInterval);

            int interval = 0;
            if (false == int.TryParse(xInterval.Value, out interval))
                throw new ReportXmlInvalidValueException(xInterval);
            // The allowed range is 1 to 999 for Daily and 1 to 99 for Weekly; for example '0'
            // fails for both, and '150' passes for Daily but fails for Weekly.
            if (interval < 1)
                throw new ReportXmlInvalidValueException(xInterval);

            switch (this.TermType)
            {
                case TermTypeOption.Daily:
                    if (interval > 999)
                        throw new ReportXmlInvalidValueException(xInterval);
                    break;
                case TermTypeOption.Weekly:
                    if (interval > 99)
                        throw new ReportXmlInvalidValueException(xInterval);
                    break;
            }
        }

        /// <summary>
        /// Throw exception if week is invalid.
        /// </summary>
        public void ThrowExceptionIfWeekIsInvalid()
        {
            if (TermType != TermTypeOption.Weekly)
                return;

            var xWeek = xReset.Element(ElementName.Week);
            if (xWeek == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.Week);

            // Split keeps empty items, so empty text or a trailing comma yields an empty item that
            // fails TryParse below.
            var weeks = xWeek.Value.Split(',');
            if (weeks.Count() == 0)
                throw new ReportXmlRequiredValueException(xWeek);

            int dayOfWeek = 0;

            foreach (var week in weeks)
            {
                // Each item must be a number from 0 (Sunday) to 6 (Saturday), as the Week
                // property parses it with int.Parse.
                if (false == int.TryParse(week, out dayOfWeek) || dayOfWeek < 0 || 6 < dayOfWeek)
                    throw new ReportXmlInvalidValueException(xWeek);
            }
        }

        /// <summary>
        /// Throw exception if month is invalid.
        /// </summary>
        public void ThrowExceptionIfMonthIsInvalid()
        {
            if (TermType != TermTypeOption.Monthly)
                return;

            var xMonth = xReset.Element(ElementName.Month);
            if (xMonth == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.Month);

            var months = xMonth.Value.Split(',');
            if (months.Count() == 0)
                throw new ReportXmlRequiredValueException(xMonth);

            int month = 0;

            foreach (var m in months)
            {
                // Each item must parse and lie in 1 to 12, so '0', '13' or an empty item from a
                // doubled comma fails.
                if (false == int.TryParse(m, out month))
                    throw new ReportXmlInvalidValueException(xMonth);
                if (month < 1 || 12 < month)
                    throw new ReportXmlInvalidValueException(xMonth);
            }
        }

        /// <summary>
        /// Throw exception if day is invalid.
        /// </summary>
        public void ThrowExceptionIfDayIsInvalid()
        {
            if (TermType != TermTypeOption.Monthly)
                return;

            var xDay = xReset.Element(ElementName.Day);
            if (xDay == null)
                throw new ReportXmlRequiredElementException(xReset, ElementName.Day);

            if (string.IsNullOrEmpty(xDay.Value))
                throw new ReportXmlRequiredValueException(xDay);

            int day = 0;
            if (false == int.TryParse(xDay.Value, out day))
                throw new ReportXmlInvalidValueException(xDay);
            // Accepts 1 to 31 or RESET_DAY_LAST, so 0, 32 and 50 fail while 99 passes.
            if ((day < 1 || 31 < day) && day != RESET_DAY_LAST)
                throw new ReportXmlInvalidValueException(xDay);
            // Months are validated here before the Month property is read below, so bad month text
            // raises the report exception rather than a FormatException from int.Parse.
            this.ThrowExceptionIfMonthIsInvalid();
            // A fixed day must fit at least one chosen month, and year 2000 is a leap year, so
            // February counts as 29 days; day 31 with months '2,4' fails (29 and 30), while day 30
            // with '2,4' passes through April.
            if (day != RESET_DAY_LAST && false == this.Month.Any(m => day <= DateTime.DaysInMonth(2000, m)))
                throw new ReportXmlInvalidValueException(xDay);
        }

        /// <summary>
        /// return is value is dirty agaist target data.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool IsDirtyTo(AutoNumberingResetXmlData target)
        {
            // A null target counts as a change.
            if (target == null)
                return true;

            if (target.TermType != this.TermType)
                return true;

            // StartDate and ExecuteTime compare as raw strings, so text that parses to the same
            // value but is written differently counts as a change.
            if (target.StartDate != this.StartDate)
                return true;

            if (target.ExecuteTime != this.ExecuteTime)
                return true;

            // Null equals null for the nullable comparisons, so two Monthly schedules agree on
            // Interval and two non-Monthly schedules agree on Day.
            if (target.Interval != this.Interval)
                return true;

            // Month and Week compare as sets by count plus containment, ignoring order, so '1,2'
            // matches '2,1'; '1,1,2' also matches '1,2,2' because both hold three items, each
            // found in the other.
            if (target.Month.Count() != this.Month.Count())
                return true;
            foreach (var p in target.Month)
            {
                if (false == this.Month.Contains(p))
                    return true;
            }

            if (target.Week.Count() != this.Week.Count())
                return true;
            foreach (var p in target.Week)
            {
                if (false == this.Week.Contains(p))
                    return true;
            }

            if (target.Day != this.Day)
                return true;

            return false;
        }

        /// <summary>
        /// Returns next reset time.
        /// </summary>
        /// <returns></returns>
        public DateTime GetNextResetTime(DateTime? prevExecuteTime = null)
        {
            var now = DateTime.Now;
            var nextExecuteTime = now;

            // Starts from prevExecuteTime, or from StartDate plus ExecuteTime when it is null,
            // then moves forward to the first matching time not before now (strictly after now for
            // Weekly); the time of day carries over unchanged.
            switch (this.TermType)
            {
                case TermTypeOption.Monthly:
                    nextExecuteTime = prevExecuteTime ?? DateTime.Parse($"{this.StartDate} {this.ExecuteTime}");
                    // For RESET_DAY_LAST the target day starts as the length of the starting
                    // month.
                    var day = this.Day == RESET_DAY_LAST
                        ? DateTime.DaysInMonth(nextExecuteTime.Year, nextExecuteTime.Month)
                        : this.Day.Value;
                    // Steps one day at a time until the date is not in the past, falls in a listed
                    // month and has the target day. With Day 99 and months '2', starting January
                    // 10, it walks to January 31, sets the target to February's length there and
                    // stops on February 28 or 29.
                    while (nextExecuteTime < now || false == this.Month.Contains(nextExecuteTime.Month) || nextExecuteTime.Day != day)
                    {
                        // On a month's last day the target is reset to the next month's length
                        // before stepping over, so 'last day' follows each month's own length.
                        if (this.Day == RESET_DAY_LAST && nextExecuteTime.Month != nextExecuteTime.AddDays(1).Month)
                        {
                            day = DateTime.DaysInMonth(
                                nextExecuteTime.AddDays(1).Year,
                                nextExecuteTime.AddDays(1).Month
                            );
                        }
                        nextExecuteTime = nextExecuteTime.AddDays(1);
                    }
                    break;
                case TermTypeOption.Weekly:
                    nextExecuteTime = prevExecuteTime ?? DateTime.Parse($"{this.StartDate} {this.ExecuteTime}");
                    var startDate = DateTime.Parse(this.StartDate);
                    // Snaps back to the Monday of the starting week, keeping the time of day, so
                    // weeks are counted Monday to Sunday.
                    var calender = GetFirstDayOfWeek(nextExecuteTime);
                    // startDate has no time part, so a run later on the start date itself still
                    // qualifies.
                    nextExecuteTime = GetExecuteTimeInWeek(calender, startDate, now);

                    // When this week has no listed weekday that is after now and on or after
                    // startDate, the search jumps Interval weeks ahead from that Monday, so
                    // Interval 2 checks every other week.
                    while (nextExecuteTime == DateTime.MinValue)
                    {
                        calender = calender.AddDays(7 * this.Interval.Value);
                        nextExecuteTime = GetExecuteTimeInWeek(calender, startDate, now);
                    }
                    break;
                case TermTypeOption.Daily:
                    nextExecuteTime = prevExecuteTime ?? DateTime.Parse($"{this.StartDate} {this.ExecuteTime}");
                    // Adds Interval days until the time is not before now; a start three days ago
                    // at 09:00 with Interval 2 and now at noon goes -3d, -1d, then tomorrow at
                    // 09:00.
                    while (nextExecuteTime < now)
                    {
                        nextExecuteTime = nextExecuteTime.AddDays(this.Interval.Value);
                    }
                    break;
                default:
                    // Reached for NA or any number outside the enum.
                    throw new ReportXmlInvalidValueException($"invalid termType '{this.TermType}'");
            }

            return nextExecuteTime;
        }

        /// <summary>
        /// Returns first datetime of week against parameter value.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private DateTime GetFirstDayOfWeek(DateTime dt)
        {
            // Walks back one day at a time; a Monday input is returned unchanged.
            while (dt.DayOfWeek != DayOfWeek.Monday)
            {
                dt = dt.AddDays(-1);
            }
            return dt;
        }

        /// <summary>
        /// Scans from dt through the following Sunday and returns the first day whose weekday is
        /// listed in Week, that is on or after startDate and strictly after now. DateTime.MinValue
        /// signals that no day in the week qualifies. The caller passes a Monday, so the scan
        /// covers a whole week, and Week is re-parsed on each step.
        /// </summary>
        private DateTime GetExecuteTimeInWeek(DateTime dt, DateTime startDate, DateTime now)
        {
            while (true)
            {
                if (this.Week.Contains(dt.DayOfWeek) && dt >= startDate && dt > now)
                    return dt;
                if (dt.DayOfWeek == DayOfWeek.Sunday)
                    break;
                dt = dt.AddDays(1);
            }
            return DateTime.MinValue;
        }
    }
}
