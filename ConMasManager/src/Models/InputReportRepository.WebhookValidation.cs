/*
 * Validates the webhook filter settings of one report cluster and returns the problems found as a
 * list of dictionaries, each holding a "key" entry that names a WebhookFilter field and a
 * "message" entry. The checks are chosen by exact matches on cluster_type: keyword text, numeric,
 * date, time, choice or multi-select. Within a branch the order is the same each time. Each
 * value's format is checked first, then whether value and condition are set together, then whether
 * From comes after To. The first failure returns at once. The method also writes to the cluster:
 * it clears the filter's ErrorMessage, and for date types it sets UseTime and may rewrite
 * FromValue and ToValue.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using Wellarix.Standard.Db;
using Wellarix.Standard;


using Ionic.Zip;

using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        #region Webhook
        /// <summary>
        /// Returns the errors for the given cluster's filter. Because every failing check returns
        /// immediately, a call reports at most one problem. Only the From-after-To checks return
        /// more than one entry. An empty list means every check that applies passed, or that the
        /// cluster type has no checks here.
        /// </summary>
        public List<Dictionary<string, string>> ValidClusterWebhook(rep_cluster cluster)
        {
            // A cluster without a filter has nothing to validate, so an empty list is returned
            // before any WebhookFilter member is read.
            if (cluster.WebhookFilter == null)
            {
                return new List<Dictionary<string, string>>();
            }
            // The ErrorMessage reset happens on every call that has a filter, whatever the outcome
            // below, so the caller's cluster object is changed and not just read.
            cluster.WebhookFilter.ErrorMessage = string.Empty;
            // The cluster_type comparisons are exact, case-sensitive string matches. A type
            // spelled any other way falls through every branch and gets the empty list at the end.
            if (cluster.cluster_type == "KeyboardText" || cluster.cluster_type == "Handwriting")
            {
                #region validate filter
                // The ten keyword slots are checked in order from 01 to 10, and only the first one
                // that contains a comma is reported. Null slots are skipped, and an empty string
                // holds no comma, so blank keywords pass.
                if (cluster.WebhookFilter.Keyword01 != null)
                {
                    // IndexOf gives -1 when no comma is present, so a comma at any position,
                    // including position 0, makes the keyword invalid.
                    if (cluster.WebhookFilter.Keyword01.IndexOf(",") > -1)
                    {
                        // The message is MSG_INVALID formatted with the Keyword label and the
                        // quoted comma as its two arguments. The key names the exact slot so the
                        // error can be tied to that field.
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword01"},
                                    {"message",String.Format(IRResource.MSG_INVALID,IRResource.Keyword,@"','")} }
                            };
                    }
                }
                // The remaining slots repeat the Keyword01 rule. Only the key changes, and the
                // message resources are reached through the IRResources prefix.
                if (cluster.WebhookFilter.Keyword02 != null)
                {
                    if (cluster.WebhookFilter.Keyword02.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword02"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword03 != null)
                {
                    if (cluster.WebhookFilter.Keyword03.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword03"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword04 != null)
                {
                    if (cluster.WebhookFilter.Keyword04.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword04"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword05 != null)
                {
                    if (cluster.WebhookFilter.Keyword05.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword05"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword06 != null)
                {
                    if (cluster.WebhookFilter.Keyword06.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword06"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword07 != null)
                {
                    if (cluster.WebhookFilter.Keyword07.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword07"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword08 != null)
                {
                    if (cluster.WebhookFilter.Keyword08.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword08"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                if (cluster.WebhookFilter.Keyword09 != null)
                {
                    if (cluster.WebhookFilter.Keyword09.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword09"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                // Keyword10 is the last slot. A text cluster that gets past it leaves the branch
                // and receives the empty list at the end.
                if (cluster.WebhookFilter.Keyword10 != null)
                {
                    if (cluster.WebhookFilter.Keyword10.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.Keyword10"},
                                    {"message",String.Format(IRResources.IRResource.MSG_INVALID,IRResources.IRResource.Keyword,@"','")}},
                            };
                    }
                }
                #endregion
            }
            else if (cluster.cluster_type == "Numeric" || cluster.cluster_type == "InputNumeric" || cluster.cluster_type == "Calculate" || cluster.cluster_type == "MCNCalculate" || cluster.cluster_type == "NumberHours")
            {
                #region
                // FromValue is checked with IsNumber before anything else. As a result, the
                // decimal.Parse further down only sees a From value that already passed this
                // check.
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue))
                {
                    if (!cluster.WebhookFilter.FromValue.IsNumber()) // Desire number
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromValue"},
                                    {"message",IRResources.IRResource.errorNotNumberMessage}}
                            };
                    }
                }
                // A value and its condition must both be set or both be empty. For example,
                // FromValue "5" with no FromCondition is reported on FromCondition. A
                // FromCondition with an empty FromValue is reported on FromValue. Both empty
                // passes.
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                {
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromCondition"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.Filter)}}
                            };
                }
                else if (string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                {
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.SettingValue)}}
                            }; ;
                }
                // The To pair is validated only when FromCondition differs from the between
                // condition, which is compared as the enum's integer value turned into a string.
                // An empty or null FromCondition also differs from that string, so the To checks
                // still run when no From condition is set.
                if (cluster.WebhookFilter.FromCondition != ((int)eConditionType.BetweenCondition).ToString())
                {
                    // ToValue follows the same sequence as FromValue: number format first, then
                    // pairing with ToCondition.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                    {
                        if (!cluster.WebhookFilter.ToValue.IsNumber()) // Desire number
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.ToValue"},
                                    {"message",IRResources.IRResource.errorNotNumberMessage}}
                            };
                        }
                    }

                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.ToCondition"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.Filter)}}
                            }; ;
                    }
                    else if (string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.ToValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.SettingValue)}}
                            }; ;
                    }

                    // The order of the range is checked only when both ends are present. The
                    // comparison is strictly greater, so equal From and To values pass.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                    {
                        // Both strings are parsed as decimal, so the comparison is numeric. From
                        // "10" and To "9" give 10 > 9 and fail, even though a plain string
                        // comparison would put "10" before "9".
                        if (decimal.Parse(cluster.WebhookFilter.FromValue) > decimal.Parse(cluster.WebhookFilter.ToValue))
                        {
                            // Two entries are returned. The message is attached to FromValue, and
                            // ToValue gets an empty message, so both fields are flagged while the
                            // text appears only once.
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_COMPARE,"From","To")}},
                                new Dictionary<string, string>{
                                    {"key","WebhookFilter.ToValue"},
                                    {"message",string.Empty }
                                }
                            };
                        }
                    }
                }
                #endregion
            }
            else if (cluster.cluster_type == "Date" || cluster.cluster_type == "CalendarDate")
            {
                #region Validate Filter
                // Reads this cluster's input parameter using the cm field of the class and the
                // sheet and cluster ids, then derives UseTime from it. UseTime is stored on the
                // cluster and decides which fields are validated and which keys are reported in
                // the rest of this branch.
                string input = ConMasUtility.GetClusterInputParameter(cm, cluster.rep_sheet_id, cluster.cluster_id, false);
                cluster.UseTime = ClusterParameter.UseTime(input);

                if (cluster.UseTime)
                {
                    // When time is used, the separate date and time inputs are joined into
                    // FromValue and ToValue, overwriting what those fields held. A date part D and
                    // a time part T become "D T". When both parts are null or empty, the joined
                    // result is a single space, which Trim turns into an empty string, so the
                    // emptiness checks below treat it as no value.
                    cluster.WebhookFilter.FromValue = (cluster.WebhookFilter.FromValueDate + " " + cluster.WebhookFilter.FromValueTime).Trim();
                    cluster.WebhookFilter.ToValue = (cluster.WebhookFilter.ToValueDate + " " + cluster.WebhookFilter.ToValueTime).Trim();
                }
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue))
                {
                    // Without time, the single FromValue string must pass IsDate.
                    if (!cluster.UseTime)
                    {
                        if (!cluster.WebhookFilter.FromValue.IsDate())
                        {
                            return ConMasUtility.CreateModelErrorWithOneMessage(IRResources.IRResource.errorNotDate, "WebhookFilter.FromValue");
                        }
                    }
                    else
                    {
                        // With time, the separate date and time parts are validated instead of the
                        // joined string. A null result from ReturnInvalidDateTimeFormats means the
                        // parts are acceptable.
                        var invalidTypeCode = cluster.WebhookFilter.FromValueDate.ReturnInvalidDateTimeFormats(cluster.WebhookFilter.FromValueTime);
                        if (invalidTypeCode != null)
                        {
                            var message = invalidTypeCode.ReturnErrorMessageForInvalidDateTimeFormats();
                            string[] keys;
                            // The error keys follow the failure code. Only the date field is
                            // flagged when the date is empty, only the time field when the time is
                            // empty, and both fields for any other code.
                            if (invalidTypeCode == Common.InvalidDateTimeFormats.DateIsEmpty)
                                keys = new string[] { "WebhookFilter.FromValueDate" };
                            else if (invalidTypeCode == Common.InvalidDateTimeFormats.TimeIsEmpty)
                                keys = new string[] { "WebhookFilter.FromValueTime" };
                            else
                                keys = new string[] { "WebhookFilter.FromValueDate", "WebhookFilter.FromValueTime" };

                            // The message and the chosen keys go through
                            // ConMasUtility.CreateModelErrorWithOneMessage, which returns the same
                            // list type this method returns.
                            return ConMasUtility.CreateModelErrorWithOneMessage(message, keys);
                        }
                    }
                }
                // This is the same pairing rule as in the numeric branch. In time mode FromValue
                // is the joined string, so a date alone or a time alone already counts as a value.
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                {
                    return ConMasUtility.CreateModelErrorWithOneMessage(String.Format(IRResources.IRResource.MSG_REQUIRED, IRResources.IRResource.Filter), "WebhookFilter.FromCondition");
                }
                else if (string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                {
                    // When a condition is set but no value is present, time mode flags both the
                    // date and the time inputs, because the joined value is built from both of
                    // them.
                    string[] keys;
                    if (!cluster.UseTime)
                        keys = new string[] { "WebhookFilter.FromValue" };
                    else
                        keys = new string[] { "WebhookFilter.FromValueDate", "WebhookFilter.FromValueTime" };
                    return ConMasUtility.CreateModelErrorWithOneMessage(String.Format(IRResources.IRResource.MSG_REQUIRED, IRResources.IRResource.SettingValue), keys);
                }
                // The same between rule as in the numeric branch decides whether the To side is
                // checked at all.
                if (cluster.WebhookFilter.FromCondition != ((int)eConditionType.BetweenCondition).ToString())
                {
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                    {
                        if (!cluster.UseTime)
                        {
                            if (!cluster.WebhookFilter.ToValue.IsDate())
                            {
                                return ConMasUtility.CreateModelErrorWithOneMessage(IRResources.IRResource.errorNotDate, "WebhookFilter.ToValue");
                            }
                        }
                        else
                        {
                            // The To side is validated in the same way as the From side, from its
                            // own date and time parts, with keys chosen by the same failure codes.
                            var invalidTypeCode = cluster.WebhookFilter.ToValueDate.ReturnInvalidDateTimeFormats(cluster.WebhookFilter.ToValueTime);
                            if (invalidTypeCode != null)
                            {
                                var message = invalidTypeCode.ReturnErrorMessageForInvalidDateTimeFormats();
                                string[] keys;
                                if (invalidTypeCode == Common.InvalidDateTimeFormats.DateIsEmpty)
                                    keys = new string[] { "WebhookFilter.ToValueDate" };
                                else if (invalidTypeCode == Common.InvalidDateTimeFormats.TimeIsEmpty)
                                    keys = new string[] { "WebhookFilter.ToValueTime" };
                                else
                                    keys = new string[] { "WebhookFilter.ToValueDate", "WebhookFilter.ToValueTime" };

                                return ConMasUtility.CreateModelErrorWithOneMessage(message, keys);
                            }
                        }
                    }

                    // ToValue and ToCondition must also be set together, and the keys again depend
                    // on UseTime.
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                    {
                        return ConMasUtility.CreateModelErrorWithOneMessage(String.Format(IRResources.IRResource.MSG_REQUIRED, IRResources.IRResource.Filter), "WebhookFilter.ToCondition");
                    }
                    else if (string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                    {
                        string[] keys;
                        if (!cluster.UseTime)
                            keys = new string[] { "WebhookFilter.ToValue" };
                        else
                            keys = new string[] { "WebhookFilter.ToValueDate", "WebhookFilter.ToValueTime" };
                        return ConMasUtility.CreateModelErrorWithOneMessage(String.Format(IRResources.IRResource.MSG_REQUIRED, IRResources.IRResource.SettingValue), keys);
                    }
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                    {
                        // DateTime.Parse reads the strings validated above. In time mode these are
                        // the joined date-and-time strings, so a later time on the same date also
                        // counts as From after To. Equal values pass.
                        if (DateTime.Parse(cluster.WebhookFilter.FromValue) > DateTime.Parse(cluster.WebhookFilter.ToValue))
                        {
                            // In time mode all four inputs are flagged, because a date or time
                            // part on either end can make From later than To.
                            string[] keys;
                            if (!cluster.UseTime)
                                keys = new string[] { "WebhookFilter.FromValue", "WebhookFilter.ToValue" };
                            else
                                keys = new string[] { "WebhookFilter.FromValueDate", "WebhookFilter.FromValueTime", "WebhookFilter.ToValueDate", "WebhookFilter.ToValueTime" };
                            return ConMasUtility.CreateModelErrorWithOneMessage(String.Format(IRResources.IRResource.MSG_COMPARE, "From", "To"), keys);
                        }
                    }
                }
                #endregion
            }
            else if (cluster.cluster_type == "Time")
            {
                #region validate filter
                // Time clusters use plain FromValue and ToValue strings with no separate date
                // part. Each value must pass IsTime when it is present.
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue))
                {
                    // Desire time
                    if (!cluster.WebhookFilter.FromValue.IsTime())
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromValue"},
                                    {"message",IRResources.IRResource.errorNotTime}}
                            };
                    }
                }
                // Value and condition must again be set together, and errors are reported on the
                // member that is missing.
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                {
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromCondition"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.Filter)}}
                            };
                }
                else if (string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.FromCondition))
                {
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.SettingValue)}}
                            };
                }

                // As in the other range branches, the To side and the ordering check are skipped
                // when FromCondition is the between condition.
                if (cluster.WebhookFilter.FromCondition != ((int)eConditionType.BetweenCondition).ToString())
                {
                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                    {
                        if (!cluster.WebhookFilter.ToValue.IsTime())
                        {
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.ToValue"},
                                    {"message",IRResources.IRResource.errorNotTime}}
                            };
                        }
                    }

                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.ToCondition"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.Filter)}}
                            };
                    }
                    else if (string.IsNullOrEmpty(cluster.WebhookFilter.ToValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.ToValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.SettingValue)}}
                            };
                    }

                    if (!string.IsNullOrEmpty(cluster.WebhookFilter.FromValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.ToValue))
                    {
                        // The times are placed on the current day, formatted yyyy/MM/dd, so that
                        // DateTime.Parse can compare them. For example, From "18:00" and To
                        // "09:30" become times on the same day. 18:00 is later, so the range
                        // fails. Because both sides share the same date, the day chosen does not
                        // change the result.
                        string today = DateTime.Now.ToString("yyyy/MM/dd");
                        if (DateTime.Parse(today + " " + cluster.WebhookFilter.FromValue) > DateTime.Parse(today + " " + cluster.WebhookFilter.ToValue))
                        {
                            // As with numbers, the message goes on FromValue and ToValue gets an
                            // empty message so that both fields are flagged.
                            return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.FromValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_COMPARE,"From","To")}},
                                new Dictionary<string, string>{
                                    {"key","WebhookFilter.ToValue"},
                                    {"message",string.Empty }
                                }
                            };
                        }
                    }
                }
                #endregion
            }
            else if (cluster.cluster_type == "Check" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
            {
                #region validate Filter
                // Choice types only check that SelectValue and SelectCondition are set together.
                // The selected value itself is not checked in this method.
                if (!string.IsNullOrEmpty(cluster.WebhookFilter.SelectValue) && string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                {
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.SelectCondition"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.Filter)}}
                            };
                }
                else if (string.IsNullOrEmpty(cluster.WebhookFilter.SelectValue) && !string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                {
                    // A condition without a selected value is reported on SelectValue with the
                    // SelectValue label.
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.SelectValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.SelectValue)}}
                            };
                }
                #endregion
            }
            else if (cluster.cluster_type == "MultiSelect")
            {
                #region validate filter
                // A list with at least one entry needs a condition. A condition needs a list with
                // at least one entry.
                if (cluster.WebhookFilter.MultiSelectValue != null && cluster.WebhookFilter.MultiSelectValue.Count() > 0 && string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                {
                    // The null test comes first, and && stops evaluation on null, so Count() is
                    // only called on an existing collection.
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.SelectCondition"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.Filter)}}
                            };
                }
                else if ((cluster.WebhookFilter.MultiSelectValue == null || cluster.WebhookFilter.MultiSelectValue.Count() == 0) && !string.IsNullOrEmpty(cluster.WebhookFilter.SelectCondition))
                {
                    // A null list and an empty list are treated alike here. With a condition set,
                    // either one is reported on MultiSelectValue.
                    return new List<Dictionary<string, string>>() {
                                new Dictionary<string, string>(){
                                    {"key","WebhookFilter.MultiSelectValue"},
                                    {"message",String.Format(IRResources.IRResource.MSG_REQUIRED,IRResources.IRResource.SelectValue)}}
                            };
                }
                #endregion
            }
            // This line is reached when the branch for the cluster's type found nothing wrong, or
            // when no branch matched the type. An empty list means no errors.
            return new List<Dictionary<string, string>>();
        }
        #endregion

    }
}
