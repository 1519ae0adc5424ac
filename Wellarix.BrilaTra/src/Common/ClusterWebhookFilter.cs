/*
 * Reads, writes and evaluates one webhook notification filter for a form field described by an XML
 * cluster element. SetClusterWebhookFilter loads the filter stored under
 * management/webhook/filters/filter into the inherited keyword, range and select properties and
 * sets IsFilter. UpdateClusterFilter goes the other way: it replaces that stored filter with one
 * built from a passed filter object, chosen by the field's own type element, and it also writes
 * the mail settings. IsCoincidence then dispatches on the field type to one private matcher per
 * kind of value. The matchers read only the loaded properties and never the XML they are handed,
 * so SetClusterWebhookFilter must run before IsCoincidence on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common {
	[Serializable]
	public class ClusterWebhookFilter : ClusterMailFilter {
		public string Mode { get; set; }
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Loads the stored webhook filter from a cluster element into this instance's properties;
		/// it is the reading half of the XML layout that UpdateClusterFilter writes.
		/// </summary>
		public void SetClusterWebhookFilter(XElement xCluster) {
			// Init runs before the null check, so a null element still leaves the instance in
			// whatever state Init sets, with no filter values read.
			Init();
			if (xCluster == null) return;
            // The whole path down to filter/type must exist before any value is read, and the
            // field's own type element must be present as well, even though the switch below reads
            // the filter's type and not the field's.
            if (xCluster.Element("management") != null
				&& xCluster.Element("management").Element("webhook") != null
				&& xCluster.Element("management").Element("webhook").Element("filters") != null
				&& xCluster.Element("management").Element("webhook").Element("filters").Element("filter") != null
				&& xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("type") != null
				&& xCluster.Element("type") != null) {
				// The stored type is one of the three strings UpdateClusterFilter writes. Any
				// other value matches no case, so IsFilter is not set here and keeps the value
				// Init left.
				switch (xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("type").Value) {
					case "keyword":
						var keyword = 1;
						// The comma-joined list written by UpdateClusterFilter is split back into
						// slots in order, so "red,blue" gives Keyword01 = "red" and Keyword02 =
						// "blue", and later slots keep their Init values.
						var keywords = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value.Split(',');
						// The counter climbs past ten for longer lists, but no branch matches 11
						// or more, so keywords after the tenth are read and then dropped.
						for (var i = 0; i < keywords.Length; i++) {
							var k = keywords[i];
							if (keyword == 1) Keyword01 = k;
							if (keyword == 2) Keyword02 = k;
							if (keyword == 3) Keyword03 = k;
							if (keyword == 4) Keyword04 = k;
							if (keyword == 5) Keyword05 = k;
							if (keyword == 6) Keyword06 = k;
							if (keyword == 7) Keyword07 = k;
							if (keyword == 8) Keyword08 = k;
							if (keyword == 9) Keyword09 = k;
							if (keyword == 10) Keyword10 = k;
							keyword += 1;
						}
						// UpdateClusterFilter writes this element with bool.ToString, so it holds
						// "True" or "False" when produced by that method.
						IsEmpty = ConvertToBoolean(xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value);
						// Setting IsFilter is what makes IsCoincidence evaluate the matchers at
						// all; without it every value counts as a match.
						IsFilter = true;
						break;
					case "range":
						// Range slots map in order: value1 is the From value, value2 its condition
						// code, value3 the To value and value4 its condition code.
						FromValue = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value;
						FromCondition = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value2").Value;
						ToValue = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value3").Value;
						ToCondition = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value4").Value;
						IsEmpty = ConvertToBoolean(xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value);
						IsFilter = true;
						break;
					case "select":
						// Single and multi-select fields are both stored with type "select", so
						// for MultiSelect the comma-joined choice list lands in SelectValue as one
						// string and is split again by IsCoincidenceMultiSelectFilter.
						SelectValue = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value;
						SelectCondition = xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value2").Value;
						IsEmpty = ConvertToBoolean(xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value);
						IsFilter = true;
						break;
				}
			}
		}

		/// <summary>
		/// Rebuilds the webhook filter of the given cluster from the passed filter object, not from
		/// this instance, and records its notification mail settings. The element is changed in
		/// place and the same element is returned.
		/// </summary>
		public override XElement UpdateClusterFilter(XElement xCluster, ClusterMailFilter filter) {
            try {
				// Missing container elements are created one level at a time so that the chained
				// Element calls below always find their parent.
				if (xCluster.Element("management") == null) xCluster.Add(new XElement("management"));
				if (xCluster.Element("management").Element("webhook") == null) xCluster.Element("management").Add(new XElement("webhook"));
                if (xCluster.Element("management").Element("webhook").Element("filters") == null) xCluster.Element("management").Element("webhook").Add(new XElement("filters"));
                // All existing children of filters are removed first, so after this call at most
                // one filter element exists. When the chosen case writes nothing, the field ends
                // up with no stored filter.
                xCluster.Element("management").Element("webhook").Element("filters").Elements().Remove();
                // The filter kind follows the field's own type. Field types not listed here get no
                // filter element but still reach the mail settings below.
                switch (xCluster.Element("type").Value) {
                    case "KeyboardText":
                    case "Handwriting":
                        // A keyword filter is written only if IsEmpty is set or at least one
                        // keyword slot is non-empty; otherwise filters stays empty.
                        if (filter.IsEmpty
                            || !string.IsNullOrEmpty(filter.Keyword01)
                            || !string.IsNullOrEmpty(filter.Keyword02)
                            || !string.IsNullOrEmpty(filter.Keyword03)
                            || !string.IsNullOrEmpty(filter.Keyword04)
                            || !string.IsNullOrEmpty(filter.Keyword05)
                            || !string.IsNullOrEmpty(filter.Keyword06)
                            || !string.IsNullOrEmpty(filter.Keyword07)
                            || !string.IsNullOrEmpty(filter.Keyword08)
                            || !string.IsNullOrEmpty(filter.Keyword09)
                            || !string.IsNullOrEmpty(filter.Keyword10)) {
                            xCluster.Element("management").Element("webhook").Element("filters").Add(
                                new XElement("filter",
                                    new XElement("type", "keyword"),
                                    new XElement("value1"),
                                    new XElement("empty")));
                            // The delimiter starts empty and becomes a comma after the first
                            // written keyword, so blank slots leave no stray commas: Keyword01 =
                            // "a", Keyword02 = "" and Keyword03 = "c" give value1 = "a,c".
                            var delimiter = string.Empty;
                            if (!string.IsNullOrEmpty(filter.Keyword01)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword01;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword02)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword02;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword03)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword03;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword04)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword04;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword05)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword05;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword06)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword06;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword07)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword07;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword08)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword08;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword09)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword09;
                                delimiter = ",";
                            }
                            if (!string.IsNullOrEmpty(filter.Keyword10)) {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value += delimiter + filter.Keyword10;
                                delimiter = ",";
                            }
                            // bool.ToString writes "True" or "False", the text
                            // SetClusterWebhookFilter reads back through ConvertToBoolean.
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value = filter.IsEmpty.ToString();
                        }
                        break;
                    case "Numeric":
                    case "InputNumeric":
                    case "Calculate":
                    case "MCNCalculate":
                    case "NumberHours":
                    case "Date":
                    case "CalendarDate":
                    case "Time":
                        // A side counts only when it has both a value and a condition. A From value
                        // is copied only with its condition; the other halves are copied when non-empty.
                        if ((!string.IsNullOrEmpty(filter.FromValue) && !string.IsNullOrEmpty(filter.FromCondition))
                            || (!string.IsNullOrEmpty(filter.ToValue) && !string.IsNullOrEmpty(filter.ToCondition))
                            || filter.IsEmpty) {
                            // All four value slots are created empty up front, so any half that is
                            // skipped below is stored as an empty string rather than missing.
                            xCluster.Element("management").Element("webhook").Element("filters").Add(
                                new XElement("filter",
                                    new XElement("type", "range"),
                                    new XElement("value1"),
                                    new XElement("value2"),
                                    new XElement("value3"),
                                    new XElement("value4"),
                                    new XElement("empty")));
                            if (!string.IsNullOrEmpty(filter.FromValue) && !string.IsNullOrEmpty(filter.FromCondition)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value = filter.FromValue; 
                            // Unlike value1, the From condition is written even when FromValue is
                            // empty, so value2 can hold a code with no value beside it.
                            if (!string.IsNullOrEmpty(filter.FromCondition)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value2").Value = filter.FromCondition;
                            if (!string.IsNullOrEmpty(filter.ToValue)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value3").Value = filter.ToValue;
                            if (!string.IsNullOrEmpty(filter.ToCondition)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value4").Value = filter.ToCondition;
                            // Condition "0" is the equality test, which the matchers evaluate
                            // using the From side alone, so the To value and To condition are
                            // blanked at this point.
                            if (!string.IsNullOrEmpty(filter.FromCondition) && filter.FromCondition == "0") {
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value3").Value = string.Empty;
                                xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value4").Value = string.Empty;
                            }
							// Date and time fields have their already written values replaced with
							// normalized text. DateTime.Parse reads the input under the current
							// culture, and a parse failure throws out through the catch below.
							// "HH:mm" is the 24-hour clock, so "9:05 PM" becomes "21:05", and the
							// "/" in "yyyy/MM/dd" is a format character that ToString replaces
							// with the culture's date separator.
							if (xCluster.Element("type").Value == "Date" || xCluster.Element("type").Value == "CalendarDate") {
								if (!string.IsNullOrEmpty(filter.FromValue) && !string.IsNullOrEmpty(filter.FromCondition)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value = DateTime.Parse(filter.FromValue).ToString("yyyy/MM/dd");
								if (!string.IsNullOrEmpty(filter.ToValue)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value3").Value = DateTime.Parse(filter.ToValue).ToString("yyyy/MM/dd");
							} else if (xCluster.Element("type").Value == "Time") {
								if (!string.IsNullOrEmpty(filter.FromValue) && !string.IsNullOrEmpty(filter.FromCondition)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value = DateTime.Parse(filter.FromValue).ToString("HH:mm");
								if (!string.IsNullOrEmpty(filter.ToValue)) xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value3").Value = DateTime.Parse(filter.ToValue).ToString("HH:mm");
							}
							// As in the other cases, the empty element is written last, after
							// every value slot has its final text.
							xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value = filter.IsEmpty.ToString();
						}
                        break;
                    case "Check":
                    case "Select":
                    case "MultipleChoiceNumber":
                        // A select filter needs both a chosen value and a condition code unless
                        // IsEmpty alone requests it.
                        if ((!string.IsNullOrEmpty(filter.SelectValue) && !string.IsNullOrEmpty(filter.SelectCondition))
                            || filter.IsEmpty) {
                            xCluster.Element("management").Element("webhook").Element("filters").Add(
                                new XElement("filter",
                                    new XElement("type", "select"),
                                    new XElement("value1"),
                                    new XElement("value2"),
                                    new XElement("empty")));
                            // SelectValue or SelectCondition may be null when only IsEmpty set the
                            // filter off. Null is written as an empty string, since assigning null
                            // to XElement.Value throws ArgumentNullException.
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value = filter.SelectValue ?? string.Empty;
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value2").Value = filter.SelectCondition ?? string.Empty;
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value = filter.IsEmpty.ToString();
                        }
                        break;
                    case "MultiSelect":
                        // A multi-select filter needs a non-empty choice array and a condition
                        // code, or IsEmpty alone.
                        if ((filter.MultiSelectValue != null && filter.MultiSelectValue.Length > 0 && !string.IsNullOrEmpty(filter.SelectCondition))
                            || filter.IsEmpty) {
                            xCluster.Element("management").Element("webhook").Element("filters").Add(
                                new XElement("filter",
                                    new XElement("type", "select"),
                                    new XElement("value1"),
                                    new XElement("value2"),
                                    new XElement("empty")));
                            // A null array is replaced on the passed object itself, not on a copy,
                            // so the caller's filter keeps the one-item array afterwards.
                            if (filter.MultiSelectValue == null) filter.MultiSelectValue = new string[] { ""};
                            // The choices are stored joined by commas; ["a","b"] becomes "a,b" and
                            // the single empty item becomes "". SetClusterWebhookFilter later
                            // reads this text into SelectValue.
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value1").Value = string.Join(",", filter.MultiSelectValue);
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("value2").Value = filter.SelectCondition ?? string.Empty;
                            xCluster.Element("management").Element("webhook").Element("filters").Element("filter").Element("empty").Value = filter.IsEmpty.ToString();
                        }
                        break;
                }
                // The mail settings are written whether or not a filter was stored above. Approve
                // fields get three elements, apply, approve and remand, and other types get a
                // single change element.
                if (xCluster.Element("type").Value == "Approve") {
                    // Each mail element is created only if missing and then overwritten, so
                    // repeated calls update the same elements instead of adding duplicates.
                    if (xCluster.Element("management").Element("webhook").Element("apply") == null) xCluster.Element("management").Element("webhook").Add(new XElement("apply"));
                    xCluster.Element("management").Element("webhook").Element("apply").Value = filter.apply_mail;
                    if (xCluster.Element("management").Element("webhook").Element("approve") == null) xCluster.Element("management").Element("webhook").Add(new XElement("approve"));
                    xCluster.Element("management").Element("webhook").Element("approve").Value = filter.approve_mail;
                    if (xCluster.Element("management").Element("webhook").Element("remand") == null) xCluster.Element("management").Element("webhook").Add(new XElement("remand"));
                    xCluster.Element("management").Element("webhook").Element("remand").Value = filter.remand_mail;
                } else {
                    // Every non-Approve field type, including those with no filter case, records
                    // only the change mail setting.
                    if (xCluster.Element("management").Element("webhook").Element("change") == null) xCluster.Element("management").Element("webhook").Add(new XElement("change"));
                    xCluster.Element("management").Element("webhook").Element("change").Value = filter.change_mail;
                }
                // The returned element is the same instance that was passed in, already modified.
                return xCluster;
            }
            catch (Exception e) {
                // Every exception raised in the body, from XML navigation or from date parsing, is
                // passed on to the caller.
                throw e;
            }
		}

        /// <summary>
        /// Decides whether a field value passes the loaded filter. The field type picks the
        /// matcher, and beforeValue is used only for Check fields.
        /// </summary>
        public bool IsCoincidence(XElement xCluster, string currentValue, string beforeValue) {
            // With no loaded filter, every value is treated as a match.
            if (!IsFilter) return true;
            
            switch (xCluster.Element("type").Value) {
                case "KeyboardText":
                case "Handwriting":
                    return IsCoincidenceTextFilter(xCluster, currentValue);
                case "Numeric":
                case "InputNumeric":
                case "Calculate":
                case "MCNCalculate":
                case "NumberHours":
                    return IsCoincidenceNumberFilter(xCluster, currentValue);
                case "Date":
                case "CalendarDate":
                    return IsCoincidenceDateFilter(xCluster, currentValue);
                case "Time":
                    return IsCoincidenceTimeFilter(xCluster, currentValue);
                case "Check":
                    return IsCoincidenceCheckFilter(xCluster, currentValue, beforeValue);
                case "Select":
                case "MultipleChoiceNumber":
                    return IsCoincidenceSelectFilter(xCluster, currentValue);
                case "MultiSelect":
                    return IsCoincidenceMultiSelectFilter(xCluster, currentValue);
            }
            // Field types without a matcher, such as Approve, never match while a filter is
            // loaded.
            return false;
        }

        /// <summary>
        /// Matches when the value is empty and IsEmpty is set, or when any non-empty keyword slot
        /// occurs anywhere inside the value. string.IndexOf(string) is a case-sensitive search
        /// under the current culture, so "Apple" does not contain "apple". Slots are tested in
        /// order, and the first hit returns.
        /// </summary>
        private bool IsCoincidenceTextFilter(XElement xCluster, string currentValue) {
            // 条件(指定なし)
            if (IsEmpty && string.IsNullOrEmpty(currentValue)) {
                return true;
            }
            
            // 条件(キーワード)
            if (!string.IsNullOrEmpty(Keyword01) && currentValue.IndexOf(Keyword01) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword02) && currentValue.IndexOf(Keyword02) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword03) && currentValue.IndexOf(Keyword03) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword04) && currentValue.IndexOf(Keyword04) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword05) && currentValue.IndexOf(Keyword05) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword06) && currentValue.IndexOf(Keyword06) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword07) && currentValue.IndexOf(Keyword07) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword08) && currentValue.IndexOf(Keyword08) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword09) && currentValue.IndexOf(Keyword09) > -1) {
                return true;
            }
            if (!string.IsNullOrEmpty(Keyword10) && currentValue.IndexOf(Keyword10) > -1) {
                return true;
            }
            // Reached when no keyword occurs in the value, and also when every keyword slot is
            // empty and the empty-value case did not apply.
            return false;
        }

        /// <summary>
        /// Compares a numeric value with the From and To bounds. Condition "0" means equal to From,
        /// "1" a strict bound and "2" an inclusive one, where From is a lower bound and To an upper
        /// bound. The one-sided tests run only when the other side's value is empty.
        /// </summary>
        private bool IsCoincidenceNumberFilter(XElement xCluster, string currentValue) {
            // 条件(指定なし)
            if (IsEmpty && string.IsNullOrEmpty(currentValue)) {
                return true;
            }

            // 値
            var current = 0M;
            // A value that does not parse as a decimal skips every bound test and falls through to
            // false.
            var isDecimal = decimal.TryParse(currentValue, out current);
            if (isDecimal) {
                // 数値
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "0" && decimal.Parse(FromValue) == current) {
                    // Equality ignores the To side entirely, matching the blanking that
                    // UpdateClusterFilter applies for condition "0".
                    return true;
                }
                // The From-only tests check for an empty ToValue and not for an empty ToCondition.
                // From = 10 with "1" matches 11 but not 10, while the same bound with "2" matches
                // both.
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && string.IsNullOrEmpty(ToValue) && decimal.Parse(FromValue) < current) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && string.IsNullOrEmpty(ToValue) && decimal.Parse(FromValue) <= current) {
                    return true;
                }
                // The To-only tests mirror those above: To = 20 with "1" matches 19 but not 20,
                // and with "2" it matches 20 as well.
                if (!string.IsNullOrEmpty(ToValue) && ToCondition == "1" && string.IsNullOrEmpty(FromValue) && decimal.Parse(ToValue) > current) {
                    return true;
                }
                if (!string.IsNullOrEmpty(ToValue) && ToCondition == "2" && string.IsNullOrEmpty(FromValue) && decimal.Parse(ToValue) >= current) {
                    return true;
                }
                // The four two-sided tests cover each pairing of the strict and inclusive codes.
                // From = 10 with "2" and To = 20 with "1" match 10 <= x < 20, so 15 passes and 20
                // fails.
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && !string.IsNullOrEmpty(ToValue) && ToCondition == "1" && decimal.Parse(FromValue) < current && decimal.Parse(ToValue) > current) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && !string.IsNullOrEmpty(ToValue) && ToCondition == "2" && decimal.Parse(FromValue) <= current && decimal.Parse(ToValue) >= current) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && !string.IsNullOrEmpty(ToValue) && ToCondition == "1" && decimal.Parse(FromValue) <= current && decimal.Parse(ToValue) > current) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && !string.IsNullOrEmpty(ToValue) && ToCondition == "2" && decimal.Parse(FromValue) < current && decimal.Parse(ToValue) >= current) {
                    return true;
                }
            }
            // Reached when the value is not numeric or lies outside every bound combination that
            // applies.
            return false;
        }

        /// <summary>
        /// Applies the same condition codes as the number matcher to dates, comparing calendar days
        /// only, so any time-of-day part of the value or the bounds is ignored.
        /// </summary>
        private bool IsCoincidenceDateFilter(XElement xCluster, string currentValue) {
            // 条件(指定なし)
            if (IsEmpty && string.IsNullOrEmpty(currentValue)) {
                return true;
            }

            // 値
            var current = DateTime.Now;
            // The initial DateTime.Now is only a placeholder, since TryParse overwrites the out
            // value either way. A value that fails to parse yields false below.
            var isDecimal = DateTime.TryParse(currentValue, out current);
            if (isDecimal) {
                // 日付
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "0" && DateTime.Parse(FromValue).ToString("yyyyMMdd") == current.ToString("yyyyMMdd")) {
                    return true;
                }
                // Each date is turned into its yyyyMMdd digits and parsed as an integer. Year,
                // month and day then sit in descending place value, so comparing the integers
                // orders the days correctly.
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && string.IsNullOrEmpty(ToValue) && int.Parse(DateTime.Parse(FromValue).ToString("yyyyMMdd")) < int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && string.IsNullOrEmpty(ToValue) && int.Parse(DateTime.Parse(FromValue).ToString("yyyyMMdd")) <= int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(ToValue) && ToCondition == "1" && string.IsNullOrEmpty(FromValue) && int.Parse(DateTime.Parse(ToValue).ToString("yyyyMMdd")) > int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(ToValue) && ToCondition == "2" && string.IsNullOrEmpty(FromValue) && int.Parse(DateTime.Parse(ToValue).ToString("yyyyMMdd")) >= int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                // Two-sided date bounds follow the same pairing of codes "1" and "2" as the
                // numeric matcher, applied to the day integers.
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && !string.IsNullOrEmpty(ToValue) && ToCondition == "1" && int.Parse(DateTime.Parse(FromValue).ToString("yyyyMMdd")) < int.Parse(current.ToString("yyyyMMdd")) && int.Parse(DateTime.Parse(ToValue).ToString("yyyyMMdd")) > int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && !string.IsNullOrEmpty(ToValue) && ToCondition == "2" && int.Parse(DateTime.Parse(FromValue).ToString("yyyyMMdd")) <= int.Parse(current.ToString("yyyyMMdd")) && int.Parse(DateTime.Parse(ToValue).ToString("yyyyMMdd")) >= int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && !string.IsNullOrEmpty(ToValue) && ToCondition == "1" && int.Parse(DateTime.Parse(FromValue).ToString("yyyyMMdd")) <= int.Parse(current.ToString("yyyyMMdd")) && int.Parse(DateTime.Parse(ToValue).ToString("yyyyMMdd")) > int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && !string.IsNullOrEmpty(ToValue) && ToCondition == "2" && int.Parse(DateTime.Parse(FromValue).ToString("yyyyMMdd")) < int.Parse(current.ToString("yyyyMMdd")) && int.Parse(DateTime.Parse(ToValue).ToString("yyyyMMdd")) >= int.Parse(current.ToString("yyyyMMdd"))) {
                    return true;
                }
            }
            // Reached for unparsable values or days outside the configured bounds.
            return false;
        }

        /// <summary>
        /// Applies the same condition codes to times of day, comparing hour and minute only, so the
        /// date part and any seconds are ignored.
        /// </summary>
        private bool IsCoincidenceTimeFilter(XElement xCluster, string currentValue) {
            // 条件(指定なし)
            if (IsEmpty && string.IsNullOrEmpty(currentValue)) {
                return true;
            }

            // 値
            var current = DateTime.Now;
            // As in the date matcher, the placeholder is overwritten by TryParse, and a value that
            // fails to parse yields false.
            var isDecimal = DateTime.TryParse(currentValue, out current);
            if (isDecimal) {
                // 時刻
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "0" && DateTime.Parse(FromValue).ToString("HHmm") == current.ToString("HHmm")) {
                    return true;
                }
                // Times become HHmm integers, so 09:05 is 905 and 21:30 is 2130. Minutes never
                // exceed 59, so integer order equals clock order within a day.
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && string.IsNullOrEmpty(ToValue) && int.Parse(DateTime.Parse(FromValue).ToString("HHmm")) < int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && string.IsNullOrEmpty(ToValue) && int.Parse(DateTime.Parse(FromValue).ToString("HHmm")) <= int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(ToValue) && ToCondition == "1" && string.IsNullOrEmpty(FromValue) && int.Parse(DateTime.Parse(ToValue).ToString("HHmm")) > int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(ToValue) && ToCondition == "2" && string.IsNullOrEmpty(FromValue) && int.Parse(DateTime.Parse(ToValue).ToString("HHmm")) >= int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                // Two-sided time bounds use the same strict and inclusive pairings as the other
                // range matchers; no pairing wraps around midnight.
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && !string.IsNullOrEmpty(ToValue) && ToCondition == "1" && int.Parse(DateTime.Parse(FromValue).ToString("HHmm")) < int.Parse(current.ToString("HHmm")) && int.Parse(DateTime.Parse(ToValue).ToString("HHmm")) > int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && !string.IsNullOrEmpty(ToValue) && ToCondition == "2" && int.Parse(DateTime.Parse(FromValue).ToString("HHmm")) <= int.Parse(current.ToString("HHmm")) && int.Parse(DateTime.Parse(ToValue).ToString("HHmm")) >= int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "2" && !string.IsNullOrEmpty(ToValue) && ToCondition == "1" && int.Parse(DateTime.Parse(FromValue).ToString("HHmm")) <= int.Parse(current.ToString("HHmm")) && int.Parse(DateTime.Parse(ToValue).ToString("HHmm")) > int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
                if (!string.IsNullOrEmpty(FromValue) && FromCondition == "1" && !string.IsNullOrEmpty(ToValue) && ToCondition == "2" && int.Parse(DateTime.Parse(FromValue).ToString("HHmm")) < int.Parse(current.ToString("HHmm")) && int.Parse(DateTime.Parse(ToValue).ToString("HHmm")) >= int.Parse(current.ToString("HHmm"))) {
                    return true;
                }
            }
            // Reached for unparsable values or times outside the configured bounds.
            return false;
        }

        /// <summary>
        /// Compares a check box value with SelectValue without regard to case, so "true" and "TRUE"
        /// are equal. Code "0" means equal and "1" means different. IsEmpty plays no part for check
        /// boxes.
        /// </summary>
        private bool IsCoincidenceCheckFilter(XElement xCluster, string currentValue, string beforeValue) {
            // 条件(チェックボックス未チェック時付与)
            if (currentValue.ToUpper() == "FALSE" && string.IsNullOrEmpty(beforeValue)) {
                // A "FALSE" value that has no previous value never matches, whatever the
                // condition.
                return false;
            }

            // 値
            if (SelectCondition == "0" && currentValue.ToUpper() == SelectValue.ToUpper()) {
                // Example: SelectValue "True" with code "0" matches a current value of "TRUE".
                return true;
            }
            // With code "1", any value whose uppercase form differs from SelectValue matches,
            // including "FALSE" when a previous value exists.
            if (SelectCondition == "1" && currentValue.ToUpper() != SelectValue.ToUpper()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches a single-choice value by exact, case-sensitive string comparison, with code "0"
        /// meaning equal and "1" meaning different.
        /// </summary>
        private bool IsCoincidenceSelectFilter(XElement xCluster, string currentValue) {
            // 条件(指定なし)
            if (IsEmpty && string.IsNullOrEmpty(currentValue)) {
                return true;
            }

            // 値
            if (SelectCondition == "0" && currentValue == SelectValue) {
                // Code "0" requires the stored choice and the current value to be identical
                // strings.
                return true;
            }
            // With code "1", an empty current value also matches, unless SelectValue is itself
            // empty, in which case the two are equal.
            if (SelectCondition == "1" && currentValue != SelectValue) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares comma-separated choice lists. Code "0" means the same set, "1" not the same
        /// set, "2" at least one shared choice and "3" no shared choice. Any other code gives
        /// false.
        /// </summary>
        private bool IsCoincidenceMultiSelectFilter(XElement xCluster, string currentValue) {
            // 条件(指定なし)
            if (IsEmpty && string.IsNullOrEmpty(currentValue)) {
                return true;
            }

            // 値
            if (SelectCondition == "0") {
                // A null or empty SelectValue is stored back on the instance as an empty string,
                // so this call changes instance state. "".Split(',') yields one empty item, so two
                // empty lists count as the same set under "0".
                if (string.IsNullOrEmpty(SelectValue)) SelectValue = string.Empty;
                if (string.IsNullOrEmpty(currentValue)) currentValue = string.Empty;
                // Splitting on commas does no trimming, so "a, b" yields " b", which does not
                // equal "b".
                var values = SelectValue.Split(',');
                var currentValues = currentValue.Split(',');
                // Order is ignored but the count must agree: "a,b" against "b,a" matches, while
                // "a,b" against "a,b,c" does not, because the lengths differ.
                return values.All(v => currentValues.Contains(v)) && values.Length == currentValues.Length;
            }
			// Code "1" is the exact negation of the code "0" test, so "a,b" against "a,b,c"
			// matches here.
			if (SelectCondition == "1") {
				if (string.IsNullOrEmpty(SelectValue)) SelectValue = string.Empty;
				if (string.IsNullOrEmpty(currentValue)) currentValue = string.Empty;
				var values = SelectValue.Split(',');
				var currentValues = currentValue.Split(',');
				return !(values.All(v => currentValues.Contains(v)) && values.Length == currentValues.Length);
			}
			// The value and SelectValue are normalized the same way as under code "0" before
			// splitting.
			if (SelectCondition == "2") {
                if (string.IsNullOrEmpty(SelectValue)) SelectValue = string.Empty;
                if (string.IsNullOrEmpty(currentValue)) currentValue = string.Empty;
                // The current list is searched for any item that also appears in SelectValue, so
                // "c,a" against "a,b" matches through "a".
                return currentValue.Split(',').Any(v => SelectValue.Split(',').Contains(v));
            }
            // Code "3" first applies the same null-to-empty normalization to both lists.
            if (SelectCondition == "3") {
                if (string.IsNullOrEmpty(SelectValue)) SelectValue = string.Empty;
                if (string.IsNullOrEmpty(currentValue)) currentValue = string.Empty;
                // Matches only when no stored choice appears in the current list, so "a,b" against
                // "c" matches and against "b,c" does not.
                return SelectValue.Split(',').All(v => !currentValue.Split(',').Contains(v));
            }
            // Codes other than "0" to "3", including a null SelectCondition, never match.
            return false;
    }
    }
}
