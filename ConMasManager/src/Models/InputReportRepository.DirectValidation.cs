/// <summary>
/// 各業務処理を管理するクラスリポジトリです
/// </summary>
using System;
using System.Collections.Generic;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System.Linq;
using log4net;

using Ionic.Zip;
using Wellarix.BrilaTra.Properties.IRResources;



namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        #region Valid cluster direct action

        /// <summary>
        /// クラスタダイレクトアクションの設定入力チェック
        /// </summary>
        /// <param name="cluster">Cluster information</param>
        /// <returns>リストエラ‐メッセージ</returns>    
        public List<Dictionary<string, string>> ValidClusterDirect(rep_cluster cluster)
        {
            // With no DirectFilter there is nothing to validate, so an empty list (no errors) is
            // returned at once. In that case ErrorMessage is not reset and none of the cluster's
            // filter values are touched.
            if (cluster.DirectFilter == null)
                return new List<Dictionary<string, string>>();

            // Clears any message left by an earlier pass before validation starts. Each check
            // below returns on the first failure. The result is a list of dictionaries, each with
            // a "key" naming the form field and a "message" to show for it; an empty list means
            // the filter is valid.
            cluster.DirectFilter.ErrorMessage = String.Empty;
            // The branch is chosen by an exact, case-sensitive match on cluster_type. A type that
            // matches none of the branches below skips every check and reaches the empty-list
            // return at the end.
            if (cluster.cluster_type == "KeyboardText" || cluster.cluster_type == "Handwriting")
            {
                // Text clusters have only one rule: no keyword slot may contain a comma. The slots
                // are checked in order from Keyword01 to Keyword10, and the first offending slot
                // alone is reported. For example, if Keyword01 and Keyword02 are clean and
                // Keyword03 holds "a,b", the error names DirectFilter.Keyword03 and the later
                // slots are not examined. Empty or null slots are skipped.
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword01))
                {
                    if (cluster.DirectFilter.Keyword01.IndexOf(",") > -1)
                    {
                        // The message is built from MSG_INVALID with the Keyword label and the
                        // quoted comma as its arguments. The same pattern is repeated for every
                        // keyword slot below.
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword01"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword02))
                {
                    if (cluster.DirectFilter.Keyword02.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword02"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword03))
                {
                    if (cluster.DirectFilter.Keyword03.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword03"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword04))
                {
                    if (cluster.DirectFilter.Keyword04.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword04"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword05))
                {
                    if (cluster.DirectFilter.Keyword05.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword05"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword06))
                {
                    if (cluster.DirectFilter.Keyword06.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword06"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword07))
                {
                    if (cluster.DirectFilter.Keyword07.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword07"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword08))
                {
                    if (cluster.DirectFilter.Keyword08.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword08"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword09))
                {
                    if (cluster.DirectFilter.Keyword09.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword09"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
                if (!String.IsNullOrEmpty(cluster.DirectFilter.Keyword10))
                {
                    if (cluster.DirectFilter.Keyword10.IndexOf(",") > -1)
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.Keyword10"},
                                {"message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}}});
                    }
                }
            }
            else if (cluster.cluster_type == "Numeric" ||
                     cluster.cluster_type == "InputNumeric" ||
                     cluster.cluster_type == "Calculate" ||
                     cluster.cluster_type == "MCNCalculate" ||
                     cluster.cluster_type == "NumberHours")
            {
                // Numeric checks run in a fixed order. First the From value's format is checked,
                // then whether the value and its condition are both present or both absent, then
                // the same for the To side, and last the range. Because of this order, the decimal
                // parsing at the end only sees strings that have passed Common.IsNumber.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue))
                {
                    if (!Common.IsNumber(cluster.DirectFilter.FromValue))
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromValue"},
                                {"message", IRResource.errorNotNumberMessage}}});
                    }
                }

                // A From value without a From condition is reported on the condition field. The
                // check at the next step handles the opposite case, so the two must be set
                // together.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && string.IsNullOrEmpty(cluster.DirectFilter.FromCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromCondition"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}}});

                }

                // A condition with no value is reported on the value field, using the SettingValue
                // label instead of the Filter label.
                if (string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.FromCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromValue"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}}});
                }
                // The To side and the range check are skipped only when FromCondition equals the
                // string form of DirectCondition.None exactly. An empty or null FromCondition is
                // not equal to that string, so it still enters this block and the To side is
                // validated.
                if (cluster.DirectFilter.FromCondition != ((int)DirectCondition.None).ToString())
                {
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue))
                    {
                        // The To value gets the same number check as the From value, so that both
                        // sides are numeric before they are compared.
                        if (!Common.IsNumber(cluster.DirectFilter.ToValue))
                        {
                            return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToValue"},
                                {"message", IRResource.errorNotNumberMessage}}});
                        }
                    }
                    // This pairing rule mirrors the From side. A To value needs a To condition,
                    // and the missing condition is reported on DirectFilter.ToCondition.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && string.IsNullOrEmpty(cluster.DirectFilter.ToCondition))
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToCondition"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}}});

                    }
                    if (string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToCondition))
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToValue"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}}});
                    }
                    // The range is compared only when both ends are filled. The comparison is
                    // strict, so equal bounds are accepted. For example, From "10" and To "5"
                    // gives 10 > 5 and fails, while From "5" and To "5" passes. The error flags
                    // both fields, but only the From entry carries text.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToValue))
                    {
                        if (decimal.Parse(cluster.DirectFilter.FromValue) > decimal.Parse(cluster.DirectFilter.ToValue))
                        {
                            return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromValue"},
                                {"message", string.Format(IRResource.MSG_COMPARE, "From", "To")}},
                                new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToValue"},
                                {"message", string.Empty}}});
                        }
                    }
                }
            }
            else if (cluster.cluster_type == "Date" ||
                     cluster.cluster_type == "CalendarDate")
            {
                // Reads the cluster's input parameter using cm, the sheet id and the cluster id,
                // and stores on the cluster whether this date field also takes a time. This must
                // happen first, because UseTime decides how the values are built and which form
                // fields are named in every error below.
                string lRet = ConMasUtility.GetClusterInputParameter(cm, cluster.rep_sheet_id, cluster.cluster_id, false);
                cluster.UseTime = ClusterParameter.UseTime(lRet);
                if (cluster.UseTime)
                {
                    // When time is used, the form sends date and time as separate parts, and they
                    // are joined here into the single From and To strings that the later checks
                    // read. For a date part D and time part T the result is "D T". If the time is
                    // empty, the result trims to "D". If both parts are null or empty, the " "
                    // trims to an empty string, so the value counts as empty below.
                    cluster.DirectFilter.FromValue = (cluster.DirectFilter.FromValueDate + " " + cluster.DirectFilter.FromValueTime).Trim();
                    cluster.DirectFilter.ToValue = (cluster.DirectFilter.ToValueDate + " " + cluster.DirectFilter.ToValueTime).Trim();
                }

                // Without time, the combined value is checked as a whole date. With time, the
                // separate date and time parts are checked instead, so that the error can point at
                // the exact input box the user has to correct.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue))
                {
                    if (!cluster.UseTime)
                    {
                        if (!Common.IsDate(cluster.DirectFilter.FromValue))
                        {
                            return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, new string[] { "DirectFilter.FromValue" });
                        }
                    }
                    else
                    {
                        // A null result means the date and time parts are acceptable. Any non-null
                        // value names the kind of problem, and the matching message text is
                        // fetched from it.
                        Common.InvalidDateTimeFormats? invalidDateTimeInfo = Common.ReturnInvalidDateTimeFormats(cluster.DirectFilter.FromValueDate, cluster.DirectFilter.FromValueTime);
                        if (invalidDateTimeInfo != null)
                        {
                            string errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidDateTimeInfo);
                            string[] errorProperties;
                            // The invalid-format kind decides which inputs get highlighted. A
                            // missing date flags only the date box, a missing time flags only the
                            // time box, and any other problem flags both.
                            if (invalidDateTimeInfo == Common.InvalidDateTimeFormats.DateIsEmpty)
                            {
                                errorProperties = new string[] { "DirectFilter.FromValueDate" };
                            }
                            else if (invalidDateTimeInfo == Common.InvalidDateTimeFormats.TimeIsEmpty)
                            {
                                errorProperties = new string[] { "DirectFilter.FromValueTime" };
                            }
                            else
                            {
                                errorProperties = new string[] { "DirectFilter.FromValueDate", "DirectFilter.FromValueTime" };
                            }

                            return ConMasUtility.CreateModelErrorWithOneMessage(errorMessage, errorProperties);
                        }
                    }
                }


                // This is the same value and condition pairing as the numeric branch. The error is
                // built through CreateModelErrorWithOneMessage, which takes one message and a list
                // of field keys.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && string.IsNullOrEmpty(cluster.DirectFilter.FromCondition))
                {
                    return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), new string[] { "DirectFilter.FromCondition" });
                }

                // A condition set with no value flags the single value field for plain dates. When
                // time is used, it flags both the date and the time inputs, because the combined
                // From value is empty only when both parts are empty.
                if (string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.FromCondition))
                {
                    string[] errorProperties;
                    if (!cluster.UseTime)
                    {
                        errorProperties = new string[] { "DirectFilter.FromValue" };
                    }
                    else
                    {
                        errorProperties = new string[] { "DirectFilter.FromValueDate", "DirectFilter.FromValueTime" };
                    }

                    return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), errorProperties);
                }

                // As in the numeric branch, the To side and the range are skipped only when
                // FromCondition exactly equals the string form of DirectCondition.None.
                if (cluster.DirectFilter.FromCondition != ((int)DirectCondition.None).ToString())
                {
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue))
                    {
                        // The To value is validated just like the From value, as a whole date or
                        // by its separate parts, depending on UseTime.
                        if (!cluster.UseTime)
                        {
                            if (!Common.IsDate(cluster.DirectFilter.ToValue))
                            {
                                return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, new string[] { "DirectFilter.ToValue" });
                            }
                        }
                        else
                        {
                            // The outcome is mapped to field keys in the same way as the From
                            // side, but uses the ToValueDate and ToValueTime keys.
                            Common.InvalidDateTimeFormats? invalidDateTimeInfo = Common.ReturnInvalidDateTimeFormats(cluster.DirectFilter.ToValueDate, cluster.DirectFilter.ToValueTime);
                            if (invalidDateTimeInfo != null)
                            {
                                string errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidDateTimeInfo);
                                string[] errorProperties;
                                if (invalidDateTimeInfo == Common.InvalidDateTimeFormats.DateIsEmpty)
                                {
                                    errorProperties = new string[] { "DirectFilter.ToValueDate" };
                                }
                                else if (invalidDateTimeInfo == Common.InvalidDateTimeFormats.TimeIsEmpty)
                                {
                                    errorProperties = new string[] { "DirectFilter.ToValueTime" };
                                }
                                else
                                {
                                    errorProperties = new string[] { "DirectFilter.ToValueDate", "DirectFilter.ToValueTime" };
                                }

                                return ConMasUtility.CreateModelErrorWithOneMessage(errorMessage, errorProperties);
                            }
                        }
                    }
                    // A To value needs a To condition, and the missing condition is reported on
                    // DirectFilter.ToCondition.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && string.IsNullOrEmpty(cluster.DirectFilter.ToCondition))
                    {
                        return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), new string[] { "DirectFilter.ToCondition" });
                    }
                    // A To condition with no To value flags the value input or inputs, chosen by
                    // UseTime in the same way as the From side.
                    if (string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToCondition))
                    {
                        string[] errorProperties;
                        if (!cluster.UseTime)
                        {
                            errorProperties = new string[] { "DirectFilter.ToValue" };
                        }
                        else
                        {
                            errorProperties = new string[] { "DirectFilter.ToValueDate", "DirectFilter.ToValueTime" };
                        }

                        return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), errorProperties);
                    }
                    // The range is checked only when both ends are present, and both have passed
                    // the date checks above. Equal moments pass because the comparison is strict.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToValue))
                    {
                        // Both strings are parsed with DateTime.Parse. With time in use, a later
                        // time on the same date also counts as From after To. When the range is
                        // reversed, every input that contributes to either end is highlighted.
                        if (DateTime.Parse(cluster.DirectFilter.FromValue) > DateTime.Parse(cluster.DirectFilter.ToValue))
                        {
                            string[] errorProperties;
                            if (!cluster.UseTime)
                            {
                                errorProperties = new string[] { "DirectFilter.FromValue", "DirectFilter.ToValue" };
                            }
                            else
                            {
                                errorProperties = new string[] { "DirectFilter.FromValueDate", "DirectFilter.FromValueTime", "DirectFilter.ToValueDate", "DirectFilter.ToValueTime" };
                            }

                            return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_COMPARE, "From", "To"), errorProperties);
                        }
                    }
                }
            }
            else if (cluster.cluster_type == "Time")
            {
                // Time clusters follow the same order as the numeric branch. Each value is checked
                // with Common.IsTime, then the value and condition pairs are checked, then the
                // range.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue))
                {
                    if (!Common.IsTime(cluster.DirectFilter.FromValue))
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromValue"},
                                {"message", IRResource.errorNotTime}}});
                    }
                }

                // A From time needs a From condition. The missing condition is reported on
                // DirectFilter.FromCondition.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && string.IsNullOrEmpty(cluster.DirectFilter.FromCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromCondition"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}}});

                }

                // A From condition with no From time is reported on DirectFilter.FromValue.
                if (string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.FromCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromValue"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}}});
                }
                // The To-side checks are gated on FromCondition in the same way as the other
                // branches.
                if (cluster.DirectFilter.FromCondition != ((int)DirectCondition.None).ToString())
                {
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue))
                    {
                        // The To time must also pass Common.IsTime, so that it can be parsed
                        // safely in the comparison below.
                        if (!Common.IsTime(cluster.DirectFilter.ToValue))
                        {
                            return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToValue"},
                                {"message", IRResource.errorNotTime}}});
                        }
                    }
                    // A To time needs a To condition, and the missing condition is reported on the
                    // condition field.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && string.IsNullOrEmpty(cluster.DirectFilter.ToCondition))
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToCondition"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}}});

                    }
                    // A To condition with no To time is reported on the value field.
                    if (string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToCondition))
                    {
                        return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToValue"},
                                {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}}});
                    }
                    // Both ends must be filled before the times are compared.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToValue))
                    {
                        // Today's date is put in front of both times so that they parse as two
                        // moments on the same day, and only the time of day decides the
                        // comparison.
                        string today = DateTime.Now.ToString("yyyy/MM/dd");
                        // For example, From "18:00" and To "09:00" become today at 18:00 and today
                        // at 09:00. Since 18:00 > 09:00, this fails. A range that crosses midnight
                        // is therefore rejected, while equal times pass.
                        if (DateTime.Parse(today + " " + cluster.DirectFilter.FromValue) > DateTime.Parse(today + " " + cluster.DirectFilter.ToValue))
                        {
                            // Both fields are flagged, but only the From entry carries the
                            // comparison message. The To entry's message is an empty string.
                            return (new List<Dictionary<string, string>>(){
                            new Dictionary<string, string>(){
                                {"key", "DirectFilter.FromValue"},
                                {"message", string.Format(IRResource.MSG_COMPARE, "From", "To")}},
                                new Dictionary<string, string>(){
                                {"key", "DirectFilter.ToValue"},
                                {"message", string.Empty}}});
                        }
                    }
                }
            }
            else if (cluster.cluster_type == "Check" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
            {
                // Choice-type clusters have no format rule. Only the pairing of SelectValue and
                // SelectCondition is enforced: each requires the other.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.SelectValue) && string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                        new Dictionary<string, string>(){
                            {"key", "DirectFilter.SelectCondition"},
                            {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}}});
                }
                // A condition with no selected value is reported on DirectFilter.SelectValue,
                // using the SelectValue label.
                if (string.IsNullOrEmpty(cluster.DirectFilter.SelectValue) && !string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                        new Dictionary<string, string>(){
                            {"key", "DirectFilter.SelectValue"},
                            {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue)}}});
                }
            }
            else if (cluster.cluster_type == "MultiSelect")
            {
                // For MultiSelect, a selection counts as present when the list is non-null and has
                // at least one item. A non-empty selection without a condition is reported on
                // DirectFilter.SelectCondition.
                if (cluster.DirectFilter.MultiSelectValue != null && cluster.DirectFilter.MultiSelectValue.Count() > 0 && string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition))
                {
                    return (new List<Dictionary<string, string>>(){
                        new Dictionary<string, string>(){
                            {"key", "DirectFilter.SelectCondition"},
                            {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}}});
                }
                // This check rejects a condition when the list is null or empty.
                if ((cluster.DirectFilter.MultiSelectValue == null || cluster.DirectFilter.MultiSelectValue.Count() == 0) && !string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition))
                {
                    // The error is reported on DirectFilter.MultiSelectValue with the SelectValue
                    // label.
                    return (new List<Dictionary<string, string>>(){
                        new Dictionary<string, string>(){
                            {"key", "DirectFilter.MultiSelectValue"},
                            {"message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue)}}});
                }
            }
            // Reached when every check in the matching branch has passed, or when cluster_type
            // matched no branch. The empty list tells the caller that there are no errors.
            return new List<Dictionary<string, string>>();
        }
        #endregion
    }
}
