/*
 * Checks the webhook filter attached to one cluster, picking a rule set by the cluster's type
 * string. It stops at the first problem and returns it as a list of dictionaries, each holding a
 * "key" that names the filter field and a "message" to show. An empty list means the filter
 * passed, or there was nothing to check. The method also writes back to the cluster. It clears the
 * filter's ErrorMessage, sets UseTime for date clusters, and for date clusters with time input it
 * rebuilds FromValue and ToValue from their separate date and time parts.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

using log4net;

using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

using static Wellarix.BrilaTra.Util.ConMasUtility;
using Newtonsoft.Json;

#endregion

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {
        #region Method

        #region Common validate

        /// <summary>
        /// Returns at most one error, except for order errors, which come back as two or four field
        /// keys under one message. Every rule runs in order and the first failure ends the call, so
        /// a later rule only runs once all earlier rules have passed. Callers see only the first
        /// problem even when several fields are wrong. A null cluster throws when WebhookFilter is
        /// read.
        /// </summary>
        public List<Dictionary<string, string>> ValidClusterWebhook(def_cluster cluster)
        {
            // With no filter there is nothing to check, so the cluster passes with an empty list.
            if (cluster.WebhookFilter == null)
            {
                return new List<Dictionary<string, string>>();
            }
            // Resets any message left on the filter from an earlier run. This happens before the
            // type switch, so it runs for every cluster type, including ones that no case matches.
            cluster.WebhookFilter.ErrorMessage = string.Empty;
            // The match is exact and case-sensitive on the type string. Any type not listed here,
            // or a null type, skips every rule and falls through to the empty list at the end.
            switch (cluster.cluster_type)
            {
                // Both text-like types share the ten keyword checks. Keywords are checked in order
                // from 01 to 10.
                case "KeyboardText":
                case "Handwriting":
                    #region Check Cluster Keyboard Text and Handwriting

                    // An empty keyword is skipped. Any comma anywhere in a keyword rejects it. For
                    // example, Keyword01 "red" passes and Keyword02 "red,blue" returns one error
                    // keyed WebhookFilter.Keyword02, naming the comma as the invalid character.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword01))
                    {
                        if (cluster.WebhookFilter.Keyword01.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword01" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    // The same comma rule as Keyword01. Because each check returns at once, a
                    // comma in Keyword02 hides any comma in a later keyword until this one is
                    // corrected.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword02))
                    {
                        if (cluster.WebhookFilter.Keyword02.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword02" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword03))
                    {
                        if (cluster.WebhookFilter.Keyword03.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword03" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword04))
                    {
                        if (cluster.WebhookFilter.Keyword04.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword04" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword05))
                    {
                        if (cluster.WebhookFilter.Keyword05.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword05" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword06))
                    {
                        if (cluster.WebhookFilter.Keyword06.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword06" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword07))
                    {
                        if (cluster.WebhookFilter.Keyword07.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword07" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword08))
                    {
                        if (cluster.WebhookFilter.Keyword08.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword08" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword09))
                    {
                        if (cluster.WebhookFilter.Keyword09.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword09" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }
                    // The last keyword slot. If all ten are empty or free of commas, the text case
                    // ends without error.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.Keyword10))
                    {
                        if (cluster.WebhookFilter.Keyword10.IndexOf(",") > -1)
                        {
                            return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.Keyword10" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") }
                            }};
                        }
                    }

                    #endregion
                    break;
                // All five numeric-style types share one rule set. It covers the From value and
                // condition, the To value and condition, and the order of the two values.
                case "Numeric":
                case "InputNumeric":
                case "Calculate":
                case "MCNCalculate":
                case "NumberHours":
                    #region Check Cluster Numeric and NumericCalculate and InputNumeric and MCNCalculate and NumberHours

                    // Runs only when a From value is given. An empty From value skips the number
                    // check, and the next two checks decide whether that is allowed.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue))
                    {
                        if (!Common.IsNumber(cluster.WebhookFilter.FromValue))
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>() {
                                    { "key", "WebhookFilter.FromValue" },
                                    { "message", IRResource.errorNotNumberMessage }
                                }};
                        }
                    }
                    // A value needs a condition. A From value with no From condition is reported
                    // against the condition field.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.FromCondition" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) }
                            }};
                    }
                    // A condition needs a value. This is the reverse of the previous check, so
                    // value and condition must be both set or both empty.
                    if (string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.FromValue" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) }
                            }};
                    }

                    // When the From condition equals the between code, compared as its integer in
                    // string form, none of the To checks or the order check run here. A null or
                    // empty From condition does not equal that string, so in that case the To
                    // checks still run.
                    if (cluster.WebhookFilter.FromCondition != ((int)eConditionType.BetweenCondition).ToString())
                    {
                        // The To value gets the same number check as the From value, and again
                        // only when it is not empty.
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                        {
                            if (!Common.IsNumber(cluster.WebhookFilter.ToValue))
                            {
                                return new List<Dictionary<string, string>>() {
                                    new Dictionary<string, string>() {
                                        { "key", "WebhookFilter.ToValue" },
                                        { "message", IRResource.errorNotNumberMessage }
                                    }};
                            }
                        }
                        // The To pair follows the same both-or-neither rule as the From pair.
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>() {
                                    { "key", "WebhookFilter.ToCondition" },
                                    { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) }
                                }};
                        }
                        if (string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>() {
                                    { "key", "WebhookFilter.ToValue" },
                                    { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) }
                                }};
                        }
                        // Order is compared only when both bounds are present. A single bound
                        // needs no order check.
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                        {
                            // Both strings have passed IsNumber above and are compared as
                            // decimals. For example, From "10" and To "5" gives 10 > 5, which is
                            // an error. From "5" and To "5" passes because equal bounds are
                            // allowed.
                            if (decimal.Parse(cluster.WebhookFilter.FromValue) > decimal.Parse(cluster.WebhookFilter.ToValue))
                            {
                                // Both fields are keyed so that both can be marked. The message
                                // goes on the From entry only, and the To entry carries an empty
                                // message.
                                return new List<Dictionary<string, string>>() {
                                    new Dictionary<string, string>() {
                                        { "key", "WebhookFilter.FromValue" },
                                        { "message", string.Format(IRResource.MSG_COMPARE, "From", "To") }
                                    },
                                    new Dictionary<string, string>() {
                                        { "key", "WebhookFilter.ToValue" },
                                        { "message", string.Empty }
                                    }};
                            }
                        }
                    }

                    #endregion
                    break;
                // Date clusters check the same pairs as numeric ones. The format check depends on
                // whether the cluster takes a time as well as a date.
                case "Date":
                case "CalendarDate":
                    #region Check Cluster Date and CalendarDate

                    // Looks up this cluster's input settings by its sheet and cluster ids and
                    // derives UseTime from them. The result is stored on the cluster, so the
                    // caller sees it after the call returns.
                    var inputSetting = ConMasUtility.GetClusterInputParameter(cm, cluster.def_sheet_id, cluster.cluster_id, true);
                    cluster.UseTime = ClusterParameter.UseTime(inputSetting);

                    if (cluster.UseTime)
                    {
                        // The date and time parts are joined with a space and trimmed. If both
                        // parts are empty the result is the empty string, so the bound counts as
                        // unset. If only one part is given, the result is that part alone, and the
                        // next check still runs.
                        cluster.WebhookFilter.FromValue = (cluster.WebhookFilter.FromValueDate + " " + cluster.WebhookFilter.FromValueTime).Trim();
                        cluster.WebhookFilter.ToValue = (cluster.WebhookFilter.ToValueDate + " " + cluster.WebhookFilter.ToValueTime).Trim();
                    }

                    // Checks the From bound's format only when there is a value. Date-only
                    // clusters check the whole string, while clusters that take a time check the
                    // separate parts.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue))
                    {
                        if (!cluster.UseTime)
                        {
                            // With no time, FromValue is the raw date string as supplied, and
                            // IsDate decides whether it is valid.
                            if (!Common.IsDate(cluster.WebhookFilter.FromValue))
                            {
                                return CreateModelErrorWithOneMessage(IRResource.errorNotDate, new string[] { "WebhookFilter.FromValue" });
                            }
                        }
                        else
                        {
                            // With time input, the split date and time fields are checked, not the
                            // joined string. A non-null flag means one part is missing or
                            // malformed.
                            Common.InvalidDateTimeFormats? checkFlag = Common.ReturnInvalidDateTimeFormats(cluster.WebhookFilter.FromValueDate, cluster.WebhookFilter.FromValueTime);
                            if (checkFlag != null)
                            {
                                string strMsg = Common.ReturnErrorMessageForInvalidDateTimeFormats(checkFlag);
                                // A missing date marks only the date field, and a missing time
                                // marks only the time field. Any other flag marks both fields.
                                string[] targets = checkFlag == Common.InvalidDateTimeFormats.DateIsEmpty ? new string[] { "WebhookFilter.FromValueDate" } :
                                                    (checkFlag == Common.InvalidDateTimeFormats.TimeIsEmpty ? new string[] { "WebhookFilter.FromValueTime" } : new string[] { "WebhookFilter.FromValueDate", "WebhookFilter.FromValueTime" });
                                return CreateModelErrorWithOneMessage(strMsg, targets);
                            }
                        }
                    }
                    // The same both-or-neither rule for value and condition as in the numeric
                    // case. Here CreateModelErrorWithOneMessage receives the message together with
                    // the keys of the fields to mark.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                    {
                        return CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), new string[] { "WebhookFilter.FromCondition" });
                    }
                    if (string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                    {
                        // When the value is missing, the key depends on which inputs the user
                        // sees. That is the single FromValue field, or both the date and time
                        // fields when time is used.
                        string[] targets = !cluster.UseTime ? new string[] { "WebhookFilter.FromValue" } : new string[] { "WebhookFilter.FromValueDate", "WebhookFilter.FromValueTime" };
                        return CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), targets);
                    }

                    // The same between-code test as in the numeric case. When it matches, the To
                    // bound and the order are not checked.
                    if (cluster.WebhookFilter.FromCondition != ((int)eConditionType.BetweenCondition).ToString())
                    {
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                        {
                            if (!cluster.UseTime)
                            {
                                if (!Common.IsDate(cluster.WebhookFilter.ToValue))
                                {
                                    return CreateModelErrorWithOneMessage(IRResource.errorNotDate, new string[] { "WebhookFilter.ToValue" });
                                }
                            }
                            else
                            {
                                // Checks the To date and time parts in the same way as the From
                                // parts, and picks the marked fields by the same flag rules.
                                Common.InvalidDateTimeFormats? checkFlag = Common.ReturnInvalidDateTimeFormats(cluster.WebhookFilter.ToValueDate, cluster.WebhookFilter.ToValueTime);
                                if (checkFlag != null)
                                {
                                    string strMsg = Common.ReturnErrorMessageForInvalidDateTimeFormats(checkFlag);
                                    string[] targets = checkFlag == Common.InvalidDateTimeFormats.DateIsEmpty ? new string[] { "WebhookFilter.ToValueDate" } :
                                                        (checkFlag == Common.InvalidDateTimeFormats.TimeIsEmpty ? new string[] { "WebhookFilter.ToValueTime" } : new string[] { "WebhookFilter.ToValueDate", "WebhookFilter.ToValueTime" });
                                    return CreateModelErrorWithOneMessage(strMsg, targets);
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                        {
                            return CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), new string[] { "WebhookFilter.ToCondition" });
                        }
                        // A To condition with no To value marks the single To field, or both To
                        // date and time fields when time is used.
                        if (string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                        {
                            string[] targets = !cluster.UseTime ? new string[] { "WebhookFilter.ToValue" } : new string[] { "WebhookFilter.ToValueDate", "WebhookFilter.ToValueTime" };
                            return CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), targets);
                        }
                        // Both bounds passed their format checks above before DateTime.Parse
                        // compares them. With time in use, these are the joined strings built
                        // earlier, so the time of day counts in the comparison.
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                        {
                            if (DateTime.Parse(cluster.WebhookFilter.FromValue) > DateTime.Parse(cluster.WebhookFilter.ToValue))
                            {
                                // One message for an order error is attached to every visible
                                // input of both bounds. That is two keys without time, or four
                                // keys with time.
                                string[] targets = !cluster.UseTime ? new string[] { "WebhookFilter.FromValue", "WebhookFilter.ToValue" }
                                                                     : new string[] { "WebhookFilter.FromValueDate", "WebhookFilter.FromValueTime", "WebhookFilter.ToValueDate", "WebhookFilter.ToValueTime" };
                                return CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_COMPARE, "From", "To"), targets);
                            }
                        }
                    }

                    #endregion
                    break;
                // Time clusters follow the same pattern as the numeric case, but use IsTime as the
                // format check.
                case "Time":
                    #region Check Cluster Time

                    // An empty From time skips the format check, and the pairing checks below
                    // decide whether that is allowed.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue))
                    {
                        if (!Common.IsTime(cluster.WebhookFilter.FromValue))
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>() {
                                    { "key", "WebhookFilter.FromValue" },
                                    { "message", IRResource.errorNotTime }
                                }};
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.FromCondition" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) }
                            }};
                    }
                    // A From condition with no From time is reported against the value field.
                    if (string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.FromValue" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) }
                            }};
                    }

                    // When the From condition is the between code, the To time and the order are
                    // not checked.
                    if (cluster.WebhookFilter.FromCondition != ((int)eConditionType.BetweenCondition).ToString())
                    {
                        // The To time gets the same IsTime check as the From time.
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                        {
                            if (!Common.IsTime(cluster.WebhookFilter.ToValue))
                            {
                                return new List<Dictionary<string, string>>() {
                                    new Dictionary<string, string>() {
                                        { "key", "WebhookFilter.ToValue" },
                                        { "message", IRResource.errorNotTime }
                                    }};
                            }
                        }
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>() {
                                    { "key", "WebhookFilter.ToCondition" },
                                    { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) }
                                }};
                        }
                        if (string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>() {
                                    { "key", "WebhookFilter.ToValue" },
                                    { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) }
                                }};
                        }
                        // Order is compared only when both times are present.
                        if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                        {
                            // Both times are placed on the same current date so that
                            // DateTime.Parse can compare them. The order is decided by time of day
                            // alone, so a range that crosses midnight is rejected. For example,
                            // From "22:00" and To "02:00" on the same date gives 22:00 > 02:00,
                            // which is an error.
                            string today = DateTime.Now.ToString("yyyy/MM/dd");
                            if (DateTime.Parse(today + " " + cluster.WebhookFilter.FromValue) > DateTime.Parse(today + " " + cluster.WebhookFilter.ToValue))
                            {
                                // As in the numeric case, both fields are marked and only the From
                                // entry carries the message.
                                return new List<Dictionary<string, string>>() {
                                    new Dictionary<string, string>() {
                                        { "key", "WebhookFilter.FromValue" },
                                        { "message", string.Format(IRResource.MSG_COMPARE, "From", "To") }
                                    },
                                    new Dictionary<string, string>() {
                                        { "key", "WebhookFilter.ToValue" },
                                        { "message", string.Empty }
                                    }};
                            }
                        }
                    }

                    #endregion
                    break;
                // For single-choice types the chosen value and its condition must be both set or
                // both empty. No other rule applies to them.
                case "Check":
                case "Select":
                case "MultipleChoiceNumber":
                    #region Check Cluster Select and Check and MultipleChoiceNumber

                    // A chosen value with no condition is reported against the condition field.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.SelectValue) && string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.SelectCondition" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) }
                            }};
                    }
                    // A condition with no chosen value is reported against the value field, using
                    // the select-value label in the message.
                    if (string.IsNullOrEmpty(cluster.WebhookFilter.SelectValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.SelectValue" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue) }
                            }};
                    }

                    #endregion
                    break;
                // Multiple choice keeps its values in a collection but shares SelectCondition with
                // the single-choice case.
                case "MultiSelect":
                    #region Check Cluster MultiSelect

                    // A null or empty value list together with a condition is an error. An empty
                    // list without a condition passes.
                    if ((cluster.WebhookFilter.MultiSelectValue != null && cluster.WebhookFilter.MultiSelectValue.Count() > 0) && string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                    {
                        // The error key points to the shared condition field, because the
                        // multi-select case has no condition of its own.
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.SelectCondition" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) }
                            }};
                    }
                    if ((cluster.WebhookFilter.MultiSelectValue == null || cluster.WebhookFilter.MultiSelectValue.Count() == 0) && !string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                            new Dictionary<string, string>() {
                                { "key", "WebhookFilter.MultiSelectValue" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue) }
                            }};
                    }

                    #endregion
                    // A multi-select with values and a condition, or with neither, passes on to
                    // the final return.
                    break;
            }
            // Reached when a case finishes without error or when no case matched. An empty list
            // tells the caller the filter passed.
            return new List<Dictionary<string, string>>();
        }
        #endregion

        #endregion



    }


}
