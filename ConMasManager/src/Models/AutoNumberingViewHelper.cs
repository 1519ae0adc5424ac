/*
 * Converts an auto-numbering setting stored as XML into localized text lines for display.
 * GetFormattedAutoNumberingSetting parses the XML into AutoNumberingXmlData and emits one
 * "label:value" string per setting. It calls the smaller label methods to turn enum values, rule
 * parts and reset details into IRResource text. The label methods are independent static lookups
 * with no shared state; the switch-based ones return an empty string for values they don't handle.
 * Weekday and month names come from formatting dates, so they follow the current thread culture.
 */
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// 自動採番情報をビュー用文字列に変換するヘルパークラスです
    /// </summary>
    [Serializable]
    public static class AutoNumberingViewHelper
    {
        /// <summary>
        /// Maps an action code to its localized label. The match is exact and case-sensitive, so
        /// any other string, null included, falls to the default branch and yields an empty string.
        /// </summary>
        public static string GetActionName(string action)
        {
            switch (action)
            {
                case "CREATE_RULE":
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.CreateNumberingRule;
                case "UPDATE_RULE":
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.UpdateNumberingRule;
                case "UPDATE_RESET_RULE":
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.UpdateResetSetting;
                case "AUTO_RESET":
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoReset;
                case "MANUAL_RESET":
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.ManualReset;
                case "UPDATE_NUMBERING_FOR_REEDIT":
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.UpdateNumberingForReedit;
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Gives the label for the numbering timing line of GetFormattedAutoNumberingSetting. An
        /// enum value outside the three handled ones gives an empty string.
        /// </summary>
        public static string GetNumberingTimingLabel(AutoNumberingXmlData.NumberingTimingOption numberingTiming)
        {
            switch (numberingTiming)
            {
                case AutoNumberingXmlData.NumberingTimingOption.FirstSave:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.NumberingTimingFirstSave;
                case AutoNumberingXmlData.NumberingTimingOption.FinalSave:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.NumberingTimingFinalSave;
                case AutoNumberingXmlData.NumberingTimingOption.AutoGenerate:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.NumberingTimingAutoGenerate;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the localized name of a part's kind. GetFormattedAutoNumberingSetting uses it only
        /// for the date, time and cluster kinds, where the raw value follows in parentheses.
        /// </summary>
        public static string GetPartTypeLabel(AutoNumberingPartXmlData.TypeOption partType)
        {
            switch (partType)
            {
                case AutoNumberingPartXmlData.TypeOption.ReportInfo:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoLabelItemTypeReportInfo;
                case AutoNumberingPartXmlData.TypeOption.CreateDate:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.CreateDate;
                case AutoNumberingPartXmlData.TypeOption.CreateDateTime:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.CreateDateTime;
                case AutoNumberingPartXmlData.TypeOption.CreateTime:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.CreateTime;
                case AutoNumberingPartXmlData.TypeOption.UserInfo:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoLabelItemTypeUserInfo;
                case AutoNumberingPartXmlData.TypeOption.ClusterValue:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.ClusterValue;
                case AutoNumberingPartXmlData.TypeOption.ClusterDisplayValue:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.ClusterDisplayValue;
                case AutoNumberingPartXmlData.TypeOption.AnyString:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.AnyString;
                case AutoNumberingPartXmlData.TypeOption.SerialNumber:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.SerialNumber;
                case AutoNumberingPartXmlData.TypeOption.SaveCount:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.SaveCount;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Produces the text for a single rule part. ReportInfo turns Value into a resource key and
        /// UserInfo picks between two fixed labels. SerialNumber and SaveCount ignore Value, and
        /// every other kind shows Value unchanged.
        /// </summary>
        public static string GetPartValueLabel(AutoNumberingPartXmlData part)
        {
            switch (part.Type)
            {
                case AutoNumberingPartXmlData.TypeOption.ReportInfo:
                    // Example: "remarksValue1" loses each "Value" substring and gains the prefix,
                    // giving "top_remarks1"; other values go through the camel-to-snake converter.
                    // Value must be non-null, since StartsWith is called on it.
                    var snakeName = part.Value.StartsWith("remarksValue") ? ("top_" + part.Value.Replace("Value", "")) : Wellarix.BrilaTra.API.Utility.CaseStyleConverter.ToSnakeFromCamel(part.Value);
                    // ResourceManager.GetString returns null when no resource has the key, so an
                    // unknown report field yields null rather than an empty string.
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString(snakeName);
                case AutoNumberingPartXmlData.TypeOption.UserInfo:
                    // Only the exact value "id" selects the user ID label; any other value shows
                    // the user name label.
                    return part.Value == "id" ? Wellarix.BrilaTra.Properties.IRResources.IRResource.user_id : Wellarix.BrilaTra.Properties.IRResources.IRResource.user_name;
                case AutoNumberingPartXmlData.TypeOption.SerialNumber:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.SerialNumber;
                case AutoNumberingPartXmlData.TypeOption.SaveCount:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.SaveCount;
                default:
                    return part.Value;
            }
        }

        public static string GetResetTermTypeLabel(AutoNumberingResetXmlData.TermTypeOption termType)
        {
            switch (termType)
            {
                case AutoNumberingResetXmlData.TermTypeOption.Daily:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.Daily;
                case AutoNumberingResetXmlData.TermTypeOption.Weekly:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.Weekly;
                case AutoNumberingResetXmlData.TermTypeOption.Monthly:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.Monthly;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Walks a date forward from today to each requested weekday and formats it with "ddd", the
        /// culture's abbreviated day name. Names are joined without a separator. An empty sequence
        /// makes the unseeded Aggregate throw InvalidOperationException.
        /// </summary>
        public static string GetResetWeekLabel(IEnumerable<DayOfWeek> week)
        {
            DateTime dt = DateTime.Now;
            return week.Select((w) =>
            {
                // Days ahead to reach w, in 0..6; the +7 keeps the enum difference non-negative.
                // From Wednesday (3) to Monday (1): (1-3+7)%7 = 5; then from Monday to Friday (5):
                // 4. Only the weekday is output, so the dates reached don't matter.
                var d = (w - dt.DayOfWeek + 7) % 7;
                // dt is captured by the lambda, so each step starts from the previous weekday
                // reached.
                dt = dt.AddDays(d);
                return dt.ToString("ddd");
            }).Aggregate((v1, v2) => v1 + v2);
        }

        /// <summary>
        /// Formats the first day of each month of the current year with "MMMM", the full month
        /// name, joined without a separator. Each value must be 1 to 12 or the DateTime constructor
        /// throws ArgumentOutOfRangeException, and an empty sequence makes Aggregate throw.
        /// </summary>
        public static string GetResetMonthLabel(IEnumerable<int> month)
        {
            return month.Select((m) =>
            {
                var dt = new DateTime(DateTime.Now.Year, m, 1);
                return dt.ToString("MMMM");
            }).Aggregate((v1, v2) => v1 + v2);
        }

        /// <summary>
        /// 自動採番情報をビュー表示用の文字列に変換
        /// </summary>
        /// <param name="autoNumberingSetting">自動採番情報(XML)</param>
        /// <returns>ビュー表示用自動採番情報(文字列リスト)</returns>
        public static List<string> GetFormattedAutoNumberingSetting(string autoNumberingSetting)
        {
            // XElement.Parse throws XmlException unless the string is well-formed XML with one
            // root, which aborts the whole conversion.
            var root = XElement.Parse(autoNumberingSetting);
            var data = new AutoNumberingXmlData(root);
            var res = new List<string>();

            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.StartValue, data.StartValue));
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.Increment, data.Increment));
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.Digit, data.Digit));
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.ZeroPadding, data.ZeroPadding ? Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES : Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO));
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.NumberingCyclicEnabled, data.NumberingCyclicEnabled ? Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES : Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO));
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.NumberingTiming, GetNumberingTimingLabel(data.NumberingTiming)));

            // Starts with yes or no; digit and padding are appended only when the count is used
            // and its digit is set. The && short-circuit keeps SaveCountSetting from being read
            // otherwise. Example: used, digit 3, no padding gives "yes,Digit:3,ZeroPadding:no" in
            // localized words.
            var valuesSaveCount = new List<string>();
            valuesSaveCount.Add(data.UseSaveCount ? Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES : Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO);
            if (data.UseSaveCount && data.SaveCountSetting.Digit != null)
            {
                valuesSaveCount.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.Digit, data.SaveCountSetting.Digit));
                valuesSaveCount.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.ZeroPadding, data.SaveCountSetting.ZeroPadding ? Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_YES : Wellarix.BrilaTra.Properties.IRResources.IRResource.YES_NO_STATE_NO));
            }
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.UseSaveCount, string.Join(",", valuesSaveCount)));

            var values = new List<string>();
            AutoNumberingResetXmlData reset;
            // Sorting by PartId makes the rule read in part order whatever order the parts were
            // stored in.
            foreach (var part in data.Parts.OrderBy((v) => v.PartId))
            {
                // Name- and literal-type parts show only GetPartValueLabel. Date, time and cluster
                // parts show their kind label with the raw value in brackets, so a ClusterValue
                // part with value 5 becomes the ClusterValue label followed by "(5)". Any other
                // kind is skipped.
                switch (part.Type)
                {
                    case AutoNumberingPartXmlData.TypeOption.ReportInfo:
                    case AutoNumberingPartXmlData.TypeOption.UserInfo:
                    case AutoNumberingPartXmlData.TypeOption.AnyString:
                    case AutoNumberingPartXmlData.TypeOption.SerialNumber:
                    case AutoNumberingPartXmlData.TypeOption.SaveCount:
                        values.Add(GetPartValueLabel(part));
                        break;
                    case AutoNumberingPartXmlData.TypeOption.CreateDate:
                    case AutoNumberingPartXmlData.TypeOption.CreateDateTime:
                    case AutoNumberingPartXmlData.TypeOption.CreateTime:
                    case AutoNumberingPartXmlData.TypeOption.ClusterValue:
                    case AutoNumberingPartXmlData.TypeOption.ClusterDisplayValue:
                        values.Add(string.Format("{0}({1})", GetPartTypeLabel(part.Type), part.Value));
                        break;
                    default:
                        break;
                }
            }
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoNumberingRule, string.Join(",", values)));
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.NumberingForReeditFromComplete, GetNumberingForReeditFromCompleteLabel(data.NumberingForReeditFromComplete)));

            var values2 = new List<string>();
            // reset is assigned inside the condition. Without a reset setting, the line holds only
            // the SELECTED_SELECTED_AVAILABLE2_0 text.
            if ((reset = data.ResetSetting) == null)
            {
                values2.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_SELECTED_AVAILABLE2_0);
            }
            else
            {
                values2.Add(GetResetTermTypeLabel(reset.TermType));
                // SinceFrom and ResetAt serve as format strings, receiving the start date and
                // execution time as argument 0.
                values2.Add(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.SinceFrom, reset.StartDate));
                values2.Add(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.ResetAt, reset.ExecuteTime));
                // Only daily and weekly resets get an interval entry; monthly resets have none.
                switch (reset.TermType)
                {
                    case AutoNumberingResetXmlData.TermTypeOption.Daily:
                        values2.Add(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.OnceADay, reset.Interval));
                        break;
                    case AutoNumberingResetXmlData.TermTypeOption.Weekly:
                        values2.Add(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.OnceAWeek, reset.Interval));
                        break;
                    default:
                        break;
                }
                if (reset.TermType == AutoNumberingResetXmlData.TermTypeOption.Weekly)
                {
                    values2.Add(GetResetWeekLabel(reset.Week));
                }
                if (reset.TermType == AutoNumberingResetXmlData.TermTypeOption.Monthly)
                {
                    values2.Add(GetResetMonthLabel(reset.Month));
                    // A Day of 99 shows the LastDay label; any other day goes through the
                    // DayFormat format string.
                    values2.Add(reset.Day == 99 ? Wellarix.BrilaTra.Properties.IRResources.IRResource.LastDay : string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.DayFormat, reset.Day));
                }
            }
            // Entries are comma-joined, so weekday or month names, which have no separator of
            // their own, appear as one run of text between commas.
            res.Add(string.Format("{0}:{1}", Wellarix.BrilaTra.Properties.IRResources.IRResource.SequenceResetSetting, string.Join(",", values2)));

            return res;
        }

        /// <summary>
        /// Handles the two re-edit options; any other value leaves the switch and returns an empty
        /// string.
        /// </summary>
        public static string GetNumberingForReeditFromCompleteLabel(AutoNumberingXmlData.NumberingForReeditFromCompleteOption numberingForReeditFromComplete)
        {
            switch (numberingForReeditFromComplete)
            {
                case AutoNumberingXmlData.NumberingForReeditFromCompleteOption.Renumber:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.Renumbering;
                case AutoNumberingXmlData.NumberingForReeditFromCompleteOption.InheritFromCompletedRep:
                    return Wellarix.BrilaTra.Properties.IRResources.IRResource.InheritFromCompletedRep;
            }

            return string.Empty;
        }
    }
}
