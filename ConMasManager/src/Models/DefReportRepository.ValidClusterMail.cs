/*
 * Validates the mail filter settings on a report cluster, and saves or removes label links for a
 * report. Both methods are members of the partial DefReportRepository and use its cm field.
 * ValidClusterMail chooses a rule set from the cluster's type string and stops at the first rule
 * that fails. It returns a list of key/message dictionaries naming the model fields to flag, and
 * an empty list means no problem was found. For date clusters it also writes back to the cluster,
 * so callers see a changed model. SaveLabel deletes a label link, and for label types inserts it
 * again, inside one transaction on cm that it commits or aborts itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {

        /// <summary>
        /// Returns at the first failed check, so each call reports at most one problem, or one
        /// From/To pair. Keys are model property paths such as "MailFileter.FromValue". Most
        /// branches check that each value and its condition are either both set or both empty, and
        /// then apply type-specific format and order rules. Cluster types not named in any branch
        /// pass with an empty list.
        /// </summary>
        public List<Dictionary<string, string>> ValidClusterMail(def_cluster cluster)
        {
            // A cluster without a filter has nothing to validate, so it passes with an empty list.
            // ErrorMessage is not touched on this path because there is no filter object to hold
            // it.
            if (cluster.MailFileter == null)
            {
                return new List<Dictionary<string, string>>();
            }

            // Cleared before any check so that a message from an earlier run does not stay on the
            // filter. None of the checks below write to it again.
            cluster.MailFileter.ErrorMessage = string.Empty;
            // Text-like clusters only forbid commas in the ten keyword slots. Empty or null slots
            // are skipped.
            if (cluster.cluster_type == "KeyboardText" || cluster.cluster_type == "Handwriting")
            {
                // Slots are checked in order from 01 to 10, and the first slot with a comma is the
                // one reported. With commas in both Keyword02 and Keyword05, only Keyword02 is
                // returned. For "red,blue", IndexOf returns 3, which is above -1, so the error is
                // returned.
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword01))
                {
                    if (cluster.MailFileter.Keyword01.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword01" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword02))
                {
                    if (cluster.MailFileter.Keyword02.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword02" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword03))
                {
                    if (cluster.MailFileter.Keyword03.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword03" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword04))
                {
                    if (cluster.MailFileter.Keyword04.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword04" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword05))
                {
                    if (cluster.MailFileter.Keyword05.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword05" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword06))
                {
                    if (cluster.MailFileter.Keyword06.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword06" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword07))
                {
                    if (cluster.MailFileter.Keyword07.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword07" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword08))
                {
                    if (cluster.MailFileter.Keyword08.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword08" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword09))
                {
                    if (cluster.MailFileter.Keyword09.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword09" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
                // Last keyword slot. If it passes, control falls through to the final empty-list
                // return.
                if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword10))
                {
                    if (cluster.MailFileter.Keyword10.IndexOf(",") > -1)
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.Keyword10" },
                                { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','")}
                            }
                        };
                    }
                }
            }
            else if (cluster.cluster_type == "Numeric" || cluster.cluster_type == "InputNumeric" || cluster.cluster_type == "Calculate" || cluster.cluster_type == "MCNCalculate" || cluster.cluster_type == "NumberHours")
            {
                // Numeric cluster types. An empty FromValue skips the number check, and the
                // pairing checks below decide whether an empty value is allowed.
                if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue))
                {
                    if (!Common.IsNumber(cluster.MailFileter.FromValue))
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.FromValue" },
                                { "message", IRResource.errorNotNumberMessage}
                            }
                        };
                    }
                }
                // A value and its condition must come as a pair. A value without a condition flags
                // the condition field, and the next check flags the value when only the condition
                // is set. Both empty passes.
                if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.FromCondition" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}
                        }
                    };
                }
                if (string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.FromValue" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}
                        }
                    };
                }
                // The condition is stored as a string, so it is compared with the enum's integer
                // text. When the From condition equals Between, every To-side check and the
                // From/To order check are skipped, and the method ends with an empty list.
                if (cluster.MailFileter.FromCondition != ((int)MailFilterCondition.Between).ToString())
                {
                    // ToValue gets the same number check as FromValue, so both sides are numeric
                    // before any parsing below.
                    if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue))
                    {
                        if (!Common.IsNumber(cluster.MailFileter.ToValue))
                        {
                            return new List<Dictionary<string, string>>()
                            {
                                new Dictionary<string, string>(){
                                    { "key", "MailFileter.ToValue" },
                                    { "message", IRResource.errorNotNumberMessage}
                                }
                            };
                        }
                    }
                    // Same pairing rule for the To side: a value without a condition flags
                    // ToCondition, and a condition without a value flags ToValue.
                    if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue) && string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.ToCondition" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}
                            }
                        };
                    }
                    if (string.IsNullOrEmpty(cluster.MailFileter.ToValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.ToValue" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}
                            }
                        };
                    }
                    // decimal.Parse runs only here, where each non-empty value has already passed
                    // Common.IsNumber. From "10" and To "5" give 10 > 5, so two entries are
                    // returned: the message on FromValue and an empty message on ToValue, so that
                    // both fields are keyed. Equal values pass because only a strictly greater
                    // From fails.
                    if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToValue))
                    {
                        if (decimal.Parse(cluster.MailFileter.FromValue) > decimal.Parse(cluster.MailFileter.ToValue))
                        {
                            return new List<Dictionary<string, string>>()
                            {
                                new Dictionary<string, string>(){
                                    { "key", "MailFileter.FromValue" },
                                    { "message", string.Format(IRResource.MSG_COMPARE, "From", "To")}
                                },
                                new Dictionary<string, string>(){
                                    { "key", "MailFileter.ToValue" },
                                    { "message", string.Empty}
                                }
                            };
                        }
                    }
                }
            }
            else if (cluster.cluster_type == "Date" || cluster.cluster_type == "CalendarDate")
            {
                // Date clusters read the cluster's input parameter through cm by sheet and cluster
                // id, and UseTime is derived from that text. UseTime is stored on the cluster, so
                // this call changes the model as well as checking it.
                string strXml01 = ConMasUtility.GetClusterInputParameter(cm, cluster.def_sheet_id, cluster.cluster_id, true);
                cluster.UseTime = ClusterParameter.UseTime(strXml01);

                if (cluster.UseTime)
                {
                    // With time enabled, the separate date and time inputs are joined into
                    // FromValue and ToValue, replacing what those held. Date "D" and time "T" give
                    // "D T". A missing time gives "D ", trimmed to "D". Both missing give " ",
                    // trimmed to an empty string, so the checks below see no value.
                    cluster.MailFileter.FromValue = (cluster.MailFileter.FromValueDate + " " + cluster.MailFileter.FromValueTime).Trim();
                    cluster.MailFileter.ToValue = (cluster.MailFileter.ToValueDate + " " + cluster.MailFileter.ToValueTime).Trim();
                }
                if(!string.IsNullOrEmpty(cluster.MailFileter.FromValue))
                {
                    // Without time, the single FromValue text is checked as a date, and the error
                    // names only FromValue.
                    if (!cluster.UseTime)
                    {
                        if(!Common.IsDate(cluster.MailFileter.FromValue))
                        {
                            return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, "MailFileter.FromValue");
                        }
                    }
                    else
                    {
                        // With time, the separate date and time parts are checked instead of the
                        // joined string, and a null result means no problem was found. FromValue
                        // is non-empty here, so at least one of the two parts was given.
                        Common.InvalidDateTimeFormats? invalidPattern = Common.ReturnInvalidDateTimeFormats(cluster.MailFileter.FromValueDate, cluster.MailFileter.FromValueTime);
                        if (invalidPattern != null)
                        {
                            string invalidMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidPattern);
                            string[] invalidIds;
                            // When exactly one part is missing, only that input is flagged. Any
                            // other pattern flags both the date and the time inputs.
                            if(invalidPattern == Common.InvalidDateTimeFormats.DateIsEmpty)
                            {
                                invalidIds = new string[] { "MailFileter.FromValueDate" };
                            }
                            else if(invalidPattern == Common.InvalidDateTimeFormats.TimeIsEmpty)
                            {
                                invalidIds = new string[] { "MailFileter.FromValueTime" };
                            }
                            else
                            {
                                invalidIds = new string[] { "MailFileter.FromValueDate", "MailFileter.FromValueTime" };
                            }
                            return ConMasUtility.CreateModelErrorWithOneMessage(invalidMessage, invalidIds);
                        }
                    }
                }
                // Pairing rule for the From side, as in the numeric branch, but the error is built
                // through CreateModelErrorWithOneMessage.
                if(!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
                {
                    return Wellarix.BrilaTra.Util.ConMasUtility.CreateModelErrorWithOneMessage(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, 
                                                                                                                                    Wellarix.BrilaTra.Properties.IRResources.IRResource.Filter), 
                                                                                                "MailFileter.FromCondition");

                }
                // With time enabled, the user enters date and time separately, so the
                // required-value error names both inputs instead of the joined FromValue.
                if (string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
                {
                    string[] ids;
                    if (!cluster.UseTime)
                    {
                        ids = new string[] { "MailFileter.FromValue" };
                    }
                    else
                    {
                        ids = new string[] { "MailFileter.FromValueDate", "MailFileter.FromValueTime" };
                    }
                    return Wellarix.BrilaTra.Util.ConMasUtility.CreateModelErrorWithOneMessage(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, 
                                                                                                                                                Wellarix.BrilaTra.Properties.IRResources.IRResource.SettingValue), ids);

                }
                // Same Between rule as the numeric branch. To-side checks and the order check run
                // only when the From condition is not Between.
                if (cluster.MailFileter.FromCondition != ((int)MailFilterCondition.Between).ToString())
                {
                    if(!string.IsNullOrEmpty(cluster.MailFileter.ToValue))
                    {
                        // The To side mirrors the From side: a plain date check without time, and
                        // a check of the separate parts with time.
                        if (!cluster.UseTime)
                        {
                            if (!Common.IsDate(cluster.MailFileter.ToValue))
                            {
                                return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, "MailFileter.ToValue");
                            }
                        }
                        else
                        {
                            // A null pattern means both ToValueDate and ToValueTime passed.
                            // Otherwise the ids are chosen as for the From side.
                            Common.InvalidDateTimeFormats? invalidPattern = Common.ReturnInvalidDateTimeFormats(cluster.MailFileter.ToValueDate, cluster.MailFileter.ToValueTime);
                            if (invalidPattern != null)
                            {
                                string invalidMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidPattern);
                                string[] invalidIds;
                                if (invalidPattern == Common.InvalidDateTimeFormats.DateIsEmpty)
                                {
                                    invalidIds = new string[] { "MailFileter.ToValueDate" };
                                }
                                else if (invalidPattern == Common.InvalidDateTimeFormats.TimeIsEmpty)
                                {
                                    invalidIds = new string[] { "MailFileter.ToValueTime" };
                                }
                                else
                                {
                                    invalidIds = new string[] { "MailFileter.ToValueDate", "MailFileter.ToValueTime" };
                                }
                                return ConMasUtility.CreateModelErrorWithOneMessage(invalidMessage, invalidIds);
                            }
                        }
                    }
                    // Pairing rule for the To side: a value without a condition flags ToCondition.
                    if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue) && string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
                    {

                        return Wellarix.BrilaTra.Util.ConMasUtility.CreateModelErrorWithOneMessage(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED,
                                                                                                                                        Wellarix.BrilaTra.Properties.IRResources.IRResource.Filter),
                                                                                                    "MailFileter.ToCondition");

                    }
                    // A condition without a value flags ToValue, or both To inputs when time is
                    // enabled.
                    if (string.IsNullOrEmpty(cluster.MailFileter.ToValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
                    {
                        string[] ids;
                        if (!cluster.UseTime)
                        {
                            ids = new string[] { "MailFileter.ToValue" };
                        }
                        else
                        {
                            ids = new string[] { "MailFileter.ToValueDate", "MailFileter.ToValueTime" };
                        }
                        return Wellarix.BrilaTra.Util.ConMasUtility.CreateModelErrorWithOneMessage(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED,
                                                                                                                                                    Wellarix.BrilaTra.Properties.IRResources.IRResource.SettingValue), ids);

                    }
                    // DateTime.Parse runs only after both values passed IsDate or the date/time
                    // pattern check. When From is later than To, every input that makes up the two
                    // values is named with a single message: two ids without time, four with time.
                    if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToValue))
                    {
                        if (DateTime.Parse(cluster.MailFileter.FromValue) > DateTime.Parse(cluster.MailFileter.ToValue))
                        {
                            string[] ids;
                            if (!cluster.UseTime)
                            {
                                ids = new string[] { "MailFileter.FromValue", "MailFileter.ToValue" };
                            }
                            else
                            {
                                ids = new string[] { "MailFileter.FromValueDate", "MailFileter.FromValueTime", "MailFileter.ToValueDate", "MailFileter.ToValueTime" };
                            }
                            return Wellarix.BrilaTra.Util.ConMasUtility.CreateModelErrorWithOneMessage(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_COMPARE, "From", "To"), ids);
                        }
                    }
                }
            }
            else if (cluster.cluster_type == "Time")
            {
                // Time clusters follow the numeric layout, but use Common.IsTime and errorNotTime
                // in place of the number check.
                if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue))
                {
                    if (!Common.IsTime(cluster.MailFileter.FromValue))
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.FromValue" },
                                { "message", IRResource.errorNotTime}
                            }
                        };
                    }
                }
                // Pairing rule for the From side, the same as in the numeric branch.
                if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.FromCondition" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}
                        }
                    };
                }
                if (string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.FromValue" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}
                        }
                    };
                }
                // Same Between rule: the To checks and the order check are skipped when the From
                // condition is Between.
                if (cluster.MailFileter.FromCondition != ((int)MailFilterCondition.Between).ToString())
                {
                    if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue))
                    {
                        if (!Common.IsTime(cluster.MailFileter.ToValue))
                        {
                            return new List<Dictionary<string, string>>()
                            {
                                new Dictionary<string, string>(){
                                    { "key", "MailFileter.ToValue" },
                                    { "message", IRResource.errorNotTime}
                                }
                            };
                        }
                    }
                    // The To side has the same pairing rule, after ToValue passed the time check.
                    if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue) && string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.ToCondition" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}
                            }
                        };
                    }
                    if (string.IsNullOrEmpty(cluster.MailFileter.ToValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
                    {
                        return new List<Dictionary<string, string>>()
                        {
                            new Dictionary<string, string>(){
                                { "key", "MailFileter.ToValue" },
                                { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue)}
                            }
                        };
                    }
                    if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToValue))
                    {
                        // Both times are put on today's date in "yyyy/MM/dd" form so that
                        // DateTime.Parse can read them, and the comparison then depends only on
                        // the time of day. From "18:00" and To "09:00" become today 18:00 and
                        // today 09:00. The first is later, so both fields are returned with the
                        // message on FromValue.
                        string today = DateTime.Now.ToString("yyyy/MM/dd");
                        if (DateTime.Parse(today + " " + cluster.MailFileter.FromValue) > DateTime.Parse(today + " " + cluster.MailFileter.ToValue))
                        {
                            return new List<Dictionary<string, string>>()
                            {
                                new Dictionary<string, string>(){
                                    { "key", "MailFileter.FromValue" },
                                    { "message", string.Format(IRResource.MSG_COMPARE, "From", "To")}
                                },
                                new Dictionary<string, string>(){
                                    { "key", "MailFileter.ToValue" },
                                    { "message", string.Empty}
                                }
                            };
                        }
                    }
                }
            }
            else if (cluster.cluster_type == "Check" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
            {
                // Choice clusters only check that SelectValue and SelectCondition are both set or
                // both empty. The selected value itself is not checked.
                if (!string.IsNullOrEmpty(cluster.MailFileter.SelectValue) && string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.SelectCondition" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}
                        }
                    };
                }
                // A condition without a selected value flags SelectValue and uses the SelectValue
                // resource in the message.
                if (string.IsNullOrEmpty(cluster.MailFileter.SelectValue) && !string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.SelectValue" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue)}
                        }
                    };
                }
            }
            else if (cluster.cluster_type == "MultiSelect")
            {
                // An empty non-null list counts as no selection here, and the check below treats
                // it the same as a null list when a condition is set.
                if (cluster.MailFileter.MultiSelectValue != null && cluster.MailFileter.MultiSelectValue.Count() > 0 && string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.SelectCondition" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter)}
                        }
                    };
                }
                // The error is keyed to MultiSelectValue rather than SelectValue, while the
                // message uses the same SelectValue resource as the single-choice branch.
                if ((cluster.MailFileter.MultiSelectValue == null || cluster.MailFileter.MultiSelectValue.Count() == 0) && !string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
                {
                    return new List<Dictionary<string, string>>()
                    {
                        new Dictionary<string, string>(){
                            { "key", "MailFileter.MultiSelectValue" },
                            { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue)}
                        }
                    };
                }
            }

            // Reached when every check for the type passed, or when the type matched no branch.
            return new List<Dictionary<string, string>>();
        }

        /// <summary>
        /// Links or unlinks one label for a report top record. When IsSaveLabelType is set, the
        /// link is replaced by a delete followed by an insert. Otherwise it is only deleted. The
        /// transaction is begun on cm before the try, so a failure in BeginTransaction itself does
        /// not reach the abort below.
        /// </summary>
        public void SaveLabel(DefReportEditLabelModel model, string userId)
        {
            var transactionManager = new TransactionManager();
            transactionManager.BeginTransaction(cm);

            try
            {
                using (var cmd = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                    // The connection is taken from cm, the same object the transaction was begun
                    // and is later committed on.
                    cmd.Connection = cm.GetConnection();

                    // One timestamp is taken before any SQL runs, so the registration time and
                    // update time written by the insert are equal.
                    DateTime sysDateTime = DateTime.Now;
                    string tableName;
                    string top_id;
                    // The mode chooses the table and its key column. Def and DefRep both use
                    // DEF_TOP_ID, and any other mode uses REP_LABEL with REP_TOP_ID. For mode Def,
                    // the delete becomes "DELETE FROM DEF_LABEL WHERE DEF_TOP_ID = :top_id AND
                    // mst_label_id = :label_id".
                    if (model.mode == LabelList.ReportMode.Def)
                    {
                        tableName = "DEF_LABEL";
                        top_id = "DEF_TOP_ID";
                    }
                    else if (model.mode == LabelList.ReportMode.DefRep)
                    {
                        tableName = "DEF_REP_LABEL";
                        top_id = "DEF_TOP_ID";
                    }
                    else
                    {
                        tableName = "REP_LABEL";
                        top_id = "REP_TOP_ID";
                    }
                    // Table and column names cannot be bound as parameters, so they are formatted
                    // into the text from the three fixed choices above. The ids stay as bound
                    // parameters.
                    string delete = string.Format(@"DELETE FROM {0} WHERE {1} = :top_id AND mst_label_id = :label_id", tableName, top_id);
                    if (model.IsSaveLabelType)
                    {
                        // Deleting first removes any existing row for the same top id and label
                        // id, so the insert that follows does not add a second one.
                        cmd.CommandText = delete;
                        // The same command object is reused for each statement, so its parameters
                        // are cleared before each one.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("top_id", model.def_top_id));
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("label_id", model.SaveLabelId));
                        cmd.ExecuteNonQuery();

                        StringBuilder sql = new StringBuilder();
                        // The {0} and {1} placeholders are filled later by string.Format with the
                        // table name and key column chosen above.
                        sql.Append(" INSERT INTO {0}");
                        sql.Append("(");
                        sql.Append("  {1}");
                        sql.Append(" ,MST_LABEL_ID");
                        sql.Append(" ,SYS_REGIST_TERM");
                        sql.Append(" ,SYS_REGIST_USER");
                        sql.Append(" ,SYS_REGIST_TIME");
                        sql.Append(" ,SYS_UPDATE_TERM");
                        sql.Append(" ,SYS_UPDATE_USER");
                        sql.Append(" ,SYS_UPDATE_TIME");
                        sql.Append(") VALUES (");
                        sql.Append("   :top_id");
                        sql.Append(" , :label_id");
                        // term_name, user_id and sys_date_time each appear twice, so the register
                        // and update columns get the same values on a new row.
                        sql.Append(" , :term_name");
                        sql.Append(" , :user_id");
                        sql.Append(" , :sys_date_time");
                        sql.Append(" , :term_name");
                        sql.Append(" , :user_id");
                        sql.Append(" , :sys_date_time");
                        sql.Append(")");

                        cmd.CommandText = string.Format(sql.ToString(), tableName, top_id);
                        cmd.Parameters.Clear();
                        // model.def_top_id is bound as top_id in every mode, including the
                        // REP_LABEL case.
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("top_id", model.def_top_id));
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("label_id", model.SaveLabelId));
                        // The terminal column records Environment.MachineName of the machine
                        // running this code.
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("term_name", Environment.MachineName));
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("user_id", userId));
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("sys_date_time", sysDateTime));
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // Without a label type, the call only removes the link. Deleting a link
                        // that does not exist affects no rows and raises no error here.
                        cmd.CommandText = delete;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("top_id", model.def_top_id));
                        cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("label_id", model.SaveLabelId));
                        cmd.ExecuteNonQuery();
                    }

                    // The commit is reached only after every statement has run without throwing.
                    transactionManager.CommitTransaction(cm);
                }
            }
            catch (Exception ex)
            {
                // Any exception aborts the transaction, so neither the delete nor the insert is
                // kept. The exception is then rethrown to the caller.
                transactionManager.AbortTransaction(cm);
                throw ex;
            }
        }
    }
}
