/*
 * Validates the direct filter of one report cluster and reports problems as model errors. Each
 * error is a dictionary with a "key" naming the form field path and a "message". The checks are
 * chosen by cluster_type, and the method returns as soon as the first problem is found, so an
 * empty list means the filter passed. Most branches follow the same order: the value must have the
 * right format, a value and its condition must be set together, the To side is checked only when
 * FromCondition is not the Equals code, and From must not be greater than To. For Date clusters
 * the method also writes to the cluster: it sets UseTime, and it may rebuild FromValue and
 * ToValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Util;
using Db = Wellarix.Standard.Db;
using System.Collections.Generic;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web.Mvc;
using Wellarix.Standard;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models {
    public partial class DefReportRepository {

        #region "Valid - Direct"
        /// <summary>
        /// The model errors.
        /// </summary>
        /// <returns>
        /// The model errors.
        /// </returns>
        public List<Dictionary<string, string>> ValidClusterDirect(def_cluster cluster) {
            // A cluster with no direct filter has nothing to check, so it gets an empty error
            // list, and nothing on the cluster is touched.
            if (cluster.DirectFilter == null) return new List<Dictionary<string, string>>();
            // The filter's ErrorMessage is cleared before any check runs, and the method never
            // sets it again. It therefore ends up empty whether the checks pass or fail.
            cluster.DirectFilter.ErrorMessage = string.Empty;

            // Text-type clusters allow only keyword checks. Keyword01 to Keyword10 are tested in
            // that order, and only the first one that fails is reported.
            if ((cluster.cluster_type == ClusterTypes.KeyboardText.ToString() || cluster.cluster_type == ClusterTypes.Handwriting.ToString())) {
                //Keyword
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword01)) {
                    // A keyword containing a comma is rejected. For example, "abc,def" in
                    // Keyword01 returns one error keyed "DirectFilter.Keyword01". Empty or null
                    // keywords are skipped, and no other character is checked.
                    if (cluster.DirectFilter.Keyword01.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword01" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword02)) {
                    if (cluster.DirectFilter.Keyword02.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword02" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword03)) {
                    if (cluster.DirectFilter.Keyword03.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword03" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword04)) {
                    if (cluster.DirectFilter.Keyword04.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword04" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword05)) {
                    if (cluster.DirectFilter.Keyword05.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword05" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword06)) {
                    if (cluster.DirectFilter.Keyword06.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword06" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword07)) {
                    if (cluster.DirectFilter.Keyword07.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword07" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword08)) {
                    if (cluster.DirectFilter.Keyword08.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword08" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword09)) {
                    if (cluster.DirectFilter.Keyword09.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword09" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }
                if (!string.IsNullOrEmpty(cluster.DirectFilter.Keyword10)) {
                    if (cluster.DirectFilter.Keyword10.IndexOf(",") > -1) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.Keyword10" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
                }

            } else if ((cluster.cluster_type == ClusterTypes.Numeric.ToString()
                || cluster.cluster_type == ClusterTypes.InputNumeric.ToString()
                || cluster.cluster_type == ClusterTypes.Calculate.ToString()
                || cluster.cluster_type == ClusterTypes.MCNCalculate.ToString()
                || cluster.cluster_type == ClusterTypes.NumberHours.ToString()
                )) {
                // For the numeric cluster types, a non-empty FromValue must pass Common.IsNumber
                // before the value and condition pairing is checked.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue)) {
                    if (!Common.IsNumber(cluster.DirectFilter.FromValue))
                        return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromValue" }, { "message", IRResource.errorNotNumberMessage } } };
                }
                // A From value and its condition must be given together. A value without a
                // condition flags FromCondition.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && string.IsNullOrEmpty(cluster.DirectFilter.FromCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
                }
                // The reverse case, a condition without a value, flags FromValue with the "setting
                // value required" message.
                if (string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.FromCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
                }

                // When FromCondition holds the Equals code, the whole To side is skipped, so a
                // ToValue that is filled in is neither validated nor compared. An empty or null
                // FromCondition does not match, so the To checks still run.
                if (cluster.DirectFilter.FromCondition != ((int)RangeCondition.Equals).ToString()) {
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue)) {
                        if (!Common.IsNumber(cluster.DirectFilter.ToValue))
                            return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.ToValue" }, { "message", IRResource.errorNotNumberMessage } } };
                    }
                    // The To pair follows the same both-or-neither rule as the From pair, using
                    // ToCondition and ToValue.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && string.IsNullOrEmpty(cluster.DirectFilter.ToCondition)) {
                        return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.ToCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
                    }
                    if (string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToCondition)) {
                        return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.ToValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
                    }
                    // The range is compared only when both ends are present. By this point both
                    // values have already passed Common.IsNumber.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToValue)) {
                        // If From is greater than To, for example From "10" and To "5", two
                        // entries are returned. The compare message goes on FromValue and an empty
                        // message goes on ToValue, so both fields are flagged. Equal values pass.
                        if (decimal.Parse(cluster.DirectFilter.FromValue) > decimal.Parse(cluster.DirectFilter.ToValue)) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromValue" }, { "message", string.Format(IRResource.MSG_COMPARE, "From", "To") } }, new Dictionary<string, string>() { { "key", "DirectFilter.ToValue" }, { "message", string.Empty } } };
                    }
                }
            } else if (cluster.cluster_type == ClusterTypes.Date.ToString() || cluster.cluster_type == ClusterTypes.CalendarDate.ToString()) {
                // The cluster's input parameter string is looked up through cm, using the sheet id
                // and the cluster id. UseTime is then derived from it and stored on the cluster,
                // and every later step in this branch depends on that flag.
                string clusterParameter = ConMasUtility.GetClusterInputParameter(cm, cluster.def_sheet_id, cluster.cluster_id, true);
                cluster.UseTime = ClusterParameter.UseTime(clusterParameter);

                // In date-time mode the form sends separate date and time parts. These are joined
                // into FromValue and ToValue, which overwrites whatever those two fields held
                // before, so the later parse and comparison can work on single strings.
                if (cluster.UseTime) {
                    // Trim makes two empty parts become an empty string instead of " ", so the
                    // emptiness checks below treat the value as missing. A date "D" with an empty
                    // time becomes just "D".
                    cluster.DirectFilter.FromValue = (cluster.DirectFilter.FromValueDate + " " + cluster.DirectFilter.FromValueTime).Trim();
                    cluster.DirectFilter.ToValue = (cluster.DirectFilter.ToValueDate + " " + cluster.DirectFilter.ToValueTime).Trim();
                }

                // Without time, the single FromValue string must pass Common.IsDate. With time,
                // the separate date and time parts are checked instead of the joined string.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue)) {
                    if (!cluster.UseTime) {
                        if (!Common.IsDate(cluster.DirectFilter.FromValue)) {
                            return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, "DirectFilter.FromValue");
                        }
                    } else {
                        // A null result means the date and time parts are acceptable. Any other
                        // value names the problem and selects both the message and the fields to
                        // highlight.
                        Common.InvalidDateTimeFormats? invalidFromDateTime = Common.ReturnInvalidDateTimeFormats(cluster.DirectFilter.FromValueDate, cluster.DirectFilter.FromValueTime);

                        if (invalidFromDateTime != null) {
                            string errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidFromDateTime);

                            string[] fieldNames;

                            // If only the date is empty, only the date field is flagged. If only
                            // the time is empty, only the time field is flagged. Any other format
                            // problem flags both parts.
                            if (invalidFromDateTime == Common.InvalidDateTimeFormats.DateIsEmpty) {
                                fieldNames = new string[] { "DirectFilter.FromValueDate" };
                            } else if (invalidFromDateTime == Common.InvalidDateTimeFormats.TimeIsEmpty) {
                                fieldNames = new string[] { "DirectFilter.FromValueTime" };
                            } else {
                                fieldNames = new string[] { "DirectFilter.FromValueDate", "DirectFilter.FromValueTime" };
                            }

                            // The single message is returned against every field name collected
                            // above, using the error shape that ConMasUtility builds.
                            return ConMasUtility.CreateModelErrorWithOneMessage(errorMessage, fieldNames);
                        }
                    }
                }

                // The same value and condition pairing rule as in the numeric branch, but the
                // errors here are built through ConMasUtility.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && string.IsNullOrEmpty(cluster.DirectFilter.FromCondition)) {

                    return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), "DirectFilter.FromCondition");
                }
                if (string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.FromCondition)) {

                    string[] fieldNames;

                    // A missing From value is reported on whichever inputs the user actually sees:
                    // the single date box, or both the date and time boxes.
                    if (!cluster.UseTime) {
                        fieldNames = new string[] { "DirectFilter.FromValue" };
                    } else {
                        fieldNames = new string[] { "DirectFilter.FromValueDate", "DirectFilter.FromValueTime" };
                    }

                    return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), fieldNames);
                }

                // As in the numeric branch, the Equals code on FromCondition skips every check on
                // the To side, including the range comparison.
                if (cluster.DirectFilter.FromCondition != ((int)RangeCondition.Equals).ToString()) {
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue)) {
                        if (!cluster.UseTime) {
                            if (!Common.IsDate(cluster.DirectFilter.ToValue)) {
                                return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, "DirectFilter.ToValue");
                            }
                        } else {

                            // The To parts are checked the same way as the From parts, and they
                            // are mapped to the ToValueDate and ToValueTime fields.
                            Common.InvalidDateTimeFormats? invalidToDateTime = Common.ReturnInvalidDateTimeFormats(cluster.DirectFilter.ToValueDate, cluster.DirectFilter.ToValueTime);

                            if (invalidToDateTime != null) {
                                string errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidToDateTime);

                                string[] fieldNames;

                                if (invalidToDateTime == Common.InvalidDateTimeFormats.DateIsEmpty) {
                                    fieldNames = new string[] { "DirectFilter.ToValueDate" };
                                } else if (invalidToDateTime == Common.InvalidDateTimeFormats.TimeIsEmpty) {
                                    fieldNames = new string[] { "DirectFilter.ToValueTime" };
                                } else {
                                    fieldNames = new string[] { "DirectFilter.ToValueDate", "DirectFilter.ToValueTime" };
                                }

                                return ConMasUtility.CreateModelErrorWithOneMessage(errorMessage, fieldNames);
                            }
                        }
                    }
                    // The To side follows the same both-or-neither rule between ToValue and
                    // ToCondition.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && string.IsNullOrEmpty(cluster.DirectFilter.ToCondition)) {

                        return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), "DirectFilter.ToCondition");
                    }
                    if (string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToCondition)) {
                        string[] fieldNames;

                        if (!cluster.UseTime) {
                            fieldNames = new string[] { "DirectFilter.ToValue" };
                        } else {
                            fieldNames = new string[] { "DirectFilter.ToValueDate", "DirectFilter.ToValueTime" };
                        }

                        return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), fieldNames);
                    }
                    // The range check runs only when both ends are present. In date-time mode
                    // these are the joined strings built above, so the time of day counts in the
                    // comparison.
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToValue)) {
                        // If From is later than To, every visible input on both sides is flagged
                        // under one compare message: two fields without time, four with time.
                        // Equal values pass.
                        if (System.DateTime.Parse(cluster.DirectFilter.FromValue) > System.DateTime.Parse(cluster.DirectFilter.ToValue)) {
                            string[] fieldNames;

                            if (!cluster.UseTime) {
                                fieldNames = new string[] { "DirectFilter.FromValue", "DirectFilter.ToValue" };
                            } else {
                                fieldNames = new string[] { "DirectFilter.FromValueDate", "DirectFilter.FromValueTime", "DirectFilter.ToValueDate", "DirectFilter.ToValueTime" };
                            }

                            return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_COMPARE, "From", "To"), fieldNames);
                        }
                    }
                }
            } else if (cluster.cluster_type == ClusterTypes.Time.ToString()) {
                // Time clusters check that each non-empty value passes Common.IsTime, then apply
                // the usual pairing rules and the Equals skip for the To side.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue)) {
                    if (!Common.IsTime(cluster.DirectFilter.FromValue)) {
                        return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromValue" }, { "message", IRResource.errorNotTime } } };
                    }
                }

                if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && string.IsNullOrEmpty(cluster.DirectFilter.FromCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
                }
                if (string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.FromCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
                }
                if (cluster.DirectFilter.FromCondition != ((int)RangeCondition.Equals).ToString()) {
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue)) {
                        if (!Common.IsTime(cluster.DirectFilter.ToValue)) {
                            return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.ToValue" }, { "message", IRResource.errorNotTime } } };
                        }
                    }
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && string.IsNullOrEmpty(cluster.DirectFilter.ToCondition)) {
                        return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.ToCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
                    }
                    if (string.IsNullOrEmpty(cluster.DirectFilter.ToValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToCondition)) {
                        return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.ToValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
                    }
                    if (!string.IsNullOrEmpty(cluster.DirectFilter.FromValue) && !string.IsNullOrEmpty(cluster.DirectFilter.ToValue)) {
                        // Both times are prefixed with today's date, formatted "yyyy/MM/dd", so
                        // they parse to DateTime values on the same day and compare by time of day
                        // only. For example, From "18:00" and To "09:00" gives From later than To,
                        // which is an error. The ToValue entry carries an empty message so that it
                        // is only highlighted.
                        if (System.DateTime.Parse(System.DateTime.Now.ToString("yyyy/MM/dd") + " " + cluster.DirectFilter.FromValue) > System.DateTime.Parse(System.DateTime.Now.ToString("yyyy/MM/dd") + " " + cluster.DirectFilter.ToValue)) return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.FromValue" }, { "message", string.Format(IRResource.MSG_COMPARE, "From", "To") } }, new Dictionary<string, string>() { { "key", "DirectFilter.ToValue" }, { "message", string.Empty } } };
                    }
                }
            } else if (cluster.cluster_type == ClusterTypes.Check.ToString() || cluster.cluster_type == ClusterTypes.Select.ToString() || cluster.cluster_type == ClusterTypes.MultipleChoiceNumber.ToString()) {
                // Choice-type clusters have no format check. A selected value and a select
                // condition must simply be given together.
                if (!string.IsNullOrEmpty(cluster.DirectFilter.SelectValue) && string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.SelectCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
                }
                if (string.IsNullOrEmpty(cluster.DirectFilter.SelectValue) && !string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.SelectValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue) } } };
                }

            } else if (cluster.cluster_type == ClusterTypes.MultiSelect.ToString()) {
                // MultiSelectValue is treated as present only if it is non-null and has at least
                // one item. That list and SelectCondition must be set together.
                if (cluster.DirectFilter.MultiSelectValue != null && cluster.DirectFilter.MultiSelectValue.Count() > 0 && string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.SelectCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
                }
                // A null or empty list is treated as missing when a condition is set.
                if ((cluster.DirectFilter.MultiSelectValue == null || cluster.DirectFilter.MultiSelectValue.Count() == 0) && !string.IsNullOrEmpty(cluster.DirectFilter.SelectCondition)) {
                    return new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "key", "DirectFilter.MultiSelectValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue) } } };
                }
            }
            // Reached when the branch for this cluster type found no problem, or when cluster_type
            // matches none of the branches. In both cases the empty list means there are no
            // errors.
            return new List<Dictionary<string, string>>();
        }
        #endregion
    }
}
