/*
 * Turns one parameter string of key=value items into typed properties for a time-difference field,
 * and turns those properties back into such a string. The constructor and the ParameterText setter
 * both walk the items from ParseParameterText and assign the matching properties. The getter
 * checks the limits, normalizes or blanks some properties, and passes alternating key/value
 * arguments to MakeParameterText. Each lower or upper bound is either a literal number or a
 * cluster reference, chosen by a 0/1 flag, and only the chosen one is written. Reading
 * ParameterText has side effects: it can show an error dialog, returns the text false on failure,
 * and overwrites several properties.
 */
using System;
using System.Drawing;
using System.Linq;

namespace LibConMas.ImageDb
{
    public class TimeCalculateClusterParameter : ClusterParameter
    {
        /// <summary>
        /// The constructor and ParameterText both use this one instance for the default time
        /// format, the two validation labels and the error texts, so a stored validation value must
        /// equal one of its labels to be recognised.
        /// </summary>
        LanguageFile La = new LanguageFile();
        /// <summary>
        /// These key names are used both for reading and for writing the text, so renaming one
        /// changes the text format, and text that still carries the old key would match no branch
        /// and be ignored.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemMinimum = "Minimum";
        public static readonly string ItemMinCluster = "MinCluster";
        public static readonly string ItemMaximum = "Maximum";
        public static readonly string ItemMaxCluster = "MaxCluster";
        public static readonly string ItemCalculate = "Function";
        public static readonly string ItemValidation = "Validation";
        public static readonly string ItemInputType = "InputType";
        public static readonly string ItemTimeformat = "TimeFormat";
        public static readonly string ItemDateformat = "DateFormat";
        public static readonly string ItemTimeUnit = "TimeUnit";
        public static readonly string ItemTimeCalculateType = "TimeCalculateType";
        public static readonly string ItemSuffix = "Suffix";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemLocked = "Locked";
        public static readonly string ItemIntermissionStart = "IntermissionStart";
        public static readonly string ItemIntermissionEnd = "IntermissionEnd";

        /// <summary>
        /// Keys for the lower allowed range and its highlight style. Each one has a Max counterpart
        /// below that is handled the same way.
        /// </summary>
        public static readonly string ItemAllowMinBackgroundColor = "AllowMinBackgroundColor";
        public static readonly string ItemAllowMinFontColor = "AllowMinFontColor";
        public static readonly string ItemAllowMinFontName = "AllowMinFontName";
        public static readonly string ItemAllowMinFontSize = "AllowMinFontSize";
        public static readonly string ItemAllowMinFontWeight = "AllowMinFontWeight";
        public static readonly string ItemAllowMinInvalidMessage = "AllowMinInvalidMessage";
        public static readonly string ItemAllowMinValue = "AllowMinValue";
        public static readonly string ItemAllowMinCluster = "AllowMinCluster";
        public static readonly string ItemAllowMinCanUse = "AllowMinCanUse";

        public static readonly string ItemAllowMaxBackgroundColor = "AllowMaxBackgroundColor";
        public static readonly string ItemAllowMaxFontColor = "AllowMaxFontColor";
        public static readonly string ItemAllowMaxFontName = "AllowMaxFontName";
        public static readonly string ItemAllowMaxFontSize = "AllowMaxFontSize";
        public static readonly string ItemAllowMaxFontWeight = "AllowMaxFontWeight";
        public static readonly string ItemAllowMaxInvalidMessage = "AllowMaxInvalidMessage";
        public static readonly string ItemAllowMaxValue = "AllowMaxValue";
        public static readonly string ItemAllowMaxCluster = "AllowMaxCluster";
        public static readonly string ItemAllowMaxCanUse = "AllowMaxCanUse";

        /// <summary>
        /// Copied as-is from the Locked item and written back unchanged. It is never interpreted
        /// here.
        /// </summary>
        public string LockedValue = "";
        /// <summary>
        /// Used only in the getter's last check, where its boolean result decides whether the text
        /// is built.
        /// </summary>
        ClusterRestriction restric = new ClusterRestriction();
        /// <summary>
        /// Stored in TimeCalculateTypeValue and read and written by member name, so these names are
        /// part of the text format. It selects which output branch of the getter runs.
        /// </summary>
        public enum TimeCalculateType
        {
            Numerical,
            Formatted
        }
        /// <summary>
        /// Read and written by member name. The constructor never assigns
        /// TimeCalculateTimeUnitValue, so a new object holds the enum default Hour until a TimeUnit
        /// item is read.
        /// </summary>
        public enum TimeUnit
        {
            Hour,
            Minute,
            Second,
            Millisecond
        }
        /// <summary>
        /// Sets every property to a default first and then applies the given text. Keys that are
        /// absent, or whose value fails to parse, therefore keep these defaults.
        /// </summary>
        public TimeCalculateClusterParameter(string inputParameter)
        {
            EnableAutoFontSize = 1;
            Required = 0;
            // Limits are held as text. Both defaults must stay parseable as double, because the
            // getter parses them on every read.
            TimeCalculateMaximumValue = "999";
            TimeCalculateMinimumValue = "0";
            MinCluster = "";
            MaxCluster = "";
            // 0 selects the literal limit and 1 selects the cluster reference. The defaults use
            // the literal limits.
            CheckMaxCluster = 0;
            CheckMinCluster = 0;
            // The two formats are independent. The Formatted output keeps only one of them, chosen
            // by TimeCalculateType1.
            TimeCalculateTimeFormatValue = La.TxtNumberHoursFormat1;
            TimeCalculateTimeFormatValue2 = "HH:mm";
            TimeCalculateSuffixValue = "";
            TimeCalculateAlignValue = "Left";
            TimeCalculateFontValue = "Arial";
            TimeCalculateVerticalAlignValue = "";
            TimeCalculateFontSizeValue = 30;
            TimeCalculateWeightValue = "Normal";
            TimeCalculateColorValue = "Black";
            // Numerical together with TimeCalculateType0 true means a new field writes numerical
            // output without a TimeUnit item.
            TimeCalculateTypeValue = TimeCalculateType.Numerical;
            TimeCalculateValidationValue = La.LblValidationSignal;
            TimeCalculateStartValue = "";
            TimeCalculateEndValue = "";

            // 0 disables an allowed bound. The getter then writes its value, cluster and style as
            // empty items.
            TCUseAllowMinValue = 0;
            TCUseAllowMaxValue = 0;
            TCAllowMinValue = "0";
            TCAllowMaxValue = "999";
            AllowMinCluster = "";
            AllowMaxCluster = "";
            CheckAllowMaxCluster = 0;
            CheckAllowMinCluster = 0;
            // Type0 and Type1 form an opposing pair: every assignment in this class sets one of
            // them true and the other false.
            TimeCalculateType0 = true;
            TimeCalculateType1 = false;

            // Style defaults for the allowed ranges. They are written only while the matching
            // bound is enabled.
            TCBackAllowMinValue = "White";
            TCFontAllowMinValue = "Arial";
            TCSizeAllowMinValue = 30;
            TCWeightAllowMinValue = "Normal";
            TCColorAllowMinValue = "Black";
            TCMessageAllowMinValue = 0;

            TCBackAllowMaxValue = "White";
            TCFontAllowMaxValue = "Arial";
            TCSizeAllowMaxValue = 30;
            TCWeightAllowMaxValue = "Normal";
            TCColorAllowMaxValue = "Black";
            TCMessageAllowMaxValue = 0;

            txtIntermissionStartValue = "";
            txtIntermissionEndValue = "";
            LockedValue = "";
            // Each item is handled in its own try, so a bad value is skipped and the loop goes on
            // with the next item.
            foreach (var item in ParseParameterText(inputParameter))
            {
                try
                {
                    if (item.Key == ItemRequired)
                    {
                        Required = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemTimeCalculateType)
                    {
                        // Only the exact text 1 selects Type1. Any other value, including empty,
                        // selects Type0.
                        if (item.Value == "1")
                        {
                            TimeCalculateType0 = false;
                            TimeCalculateType1 = true;
                        }
                        else
                        {
                            TimeCalculateType0 = true;
                            TimeCalculateType1 = false;
                        }
                    }
                    else if (item.Key == ItemInputType)
                    {
                        // Any value other than the two member names throws here, and the catch
                        // below swallows it, so the type keeps its current value. The check also
                        // stops Enum.Parse from accepting numeric text such as 5.
                        if (item.Value != TimeCalculateType.Numerical.ToString() && item.Value != TimeCalculateType.Formatted.ToString())
                        {
                            throw new System.FormatException(ItemInputType);
                        }
                        TimeCalculateTypeValue = (TimeCalculateType)Enum.Parse(typeof(TimeCalculateType), item.Value);
                    }
                    else if (item.Key == ItemTimeUnit)
                    {
                        // Same guard as for InputType: numeric text or an unknown name is rejected
                        // before Enum.Parse, which leaves the unit unchanged.
                        if (item.Value != TimeUnit.Hour.ToString() && item.Value != TimeUnit.Minute.ToString() && item.Value != TimeUnit.Second.ToString() && item.Value != TimeUnit.Millisecond.ToString())
                        {
                            throw new System.FormatException(ItemTimeUnit);
                        }
                        TimeCalculateTimeUnitValue = (TimeUnit)Enum.Parse(typeof(TimeUnit), item.Value);
                    }
                    else if (item.Key == ItemValidation)
                    {
                        // The text holds the words Signal or Strict, while the property holds the
                        // matching label from La. Any other word leaves the property as it was.
                        if (item.Value == "Signal")
                        {
                            TimeCalculateValidationValue = La.LblValidationSignal;
                        }
                        else if (item.Value == "Strict")
                        {
                            TimeCalculateValidationValue = La.LblValidationStrict;
                        }
                    }
                    else if (item.Key == ItemCalculate)
                    {
                        // Splits on every '-'. For example, A-B gives start A and end B, and with
                        // A-B-C the third part is dropped. A value without '-' yields one part, so
                        // start and end stay unchanged.
                        var arr = item.Value.Split('-');
                        if (arr.Count() >= 2)
                        {
                            TimeCalculateStartValue = arr[0];
                            TimeCalculateEndValue = arr[1];
                        }
                    }
                    else if (item.Key == ItemMaximum)
                    {
                        // Whichever of Maximum and MaxCluster is met later among the parsed items
                        // sets CheckMaxCluster. The other stored value is kept but is not written
                        // by the getter.
                        TimeCalculateMaximumValue = item.Value;
                        CheckMaxCluster = 0;
                    }
                    else if (item.Key == ItemMaxCluster)
                    {
                        // The reference is stored as text and never parsed. It is written back
                        // only while CheckMaxCluster stays 1.
                        MaxCluster = item.Value;
                        CheckMaxCluster = 1;
                    }
                    else if (item.Key == ItemMinimum)
                    {
                        // Same rule as for the maximum pair: the later of Minimum and MinCluster
                        // sets CheckMinCluster.
                        TimeCalculateMinimumValue = item.Value;
                        CheckMinCluster = 0;
                    }
                    else if (item.Key == ItemMinCluster)
                    {
                        MinCluster = item.Value;
                        CheckMinCluster = 1;
                    }
                    else if (item.Key == ItemIntermissionStart)
                    {
                        txtIntermissionStartValue = item.Value;
                    }
                    else if (item.Key == ItemIntermissionEnd)
                    {
                        txtIntermissionEndValue = item.Value;
                    }
                    else if (item.Key == ItemTimeformat)
                    {
                        TimeCalculateTimeFormatValue = item.Value;
                    }
                    else if (item.Key == ItemDateformat)
                    {
                        TimeCalculateTimeFormatValue2 = item.Value;
                    }
                    else if (item.Key == ItemSuffix)
                    {
                        TimeCalculateSuffixValue = item.Value;
                    }
                    else if (item.Key == ItemAlign)
                    {
                        TimeCalculateAlignValue = item.Value;
                    }
                    else if (item.Key == ItemVerticalAlignment)
                    {
                        // The text uses 0, 1 and 2 for Top, Center and Bottom, and the getter maps
                        // them back, so 2 becomes Bottom and is written again as 2. Any other
                        // value clears the alignment, which is then written as an empty item.
                        if (item.Value == "0")
                        {
                            TimeCalculateVerticalAlignValue = "Top";
                        }
                        else if (item.Value == "2")
                        {
                            TimeCalculateVerticalAlignValue = "Bottom";
                        }
                        else if (item.Value == "1")
                        {
                            TimeCalculateVerticalAlignValue = "Center";
                        }
                        else
                        {
                            TimeCalculateVerticalAlignValue = "";
                        }
                    }
                    else if (item.Key == ItemFont)
                    {
                        TimeCalculateFontValue = item.Value;
                    }
                    else if (item.Key == ItemFontSize)
                    {
                        // Int32.Parse throws on text that is not an integer. The outer catch then
                        // keeps the previous size.
                        TimeCalculateFontSizeValue = Int32.Parse(item.Value);
                    }
                    else if (item.Key == ItemWeight)
                    {
                        TimeCalculateWeightValue = item.Value;
                    }
                    else if (item.Key == ItemColor)
                    {
                        TimeCalculateColorValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemEnableAutoFontSize)
                    {
                        EnableAutoFontSize = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemLocked)
                    {
                        LockedValue = item.Value;
                    }
                    else if (item.Key == ItemAllowMinValue)
                    {
                        // Giving a value or a cluster for the lower allowed bound also turns the
                        // bound on. A later AllowMinCanUse item can still turn it off, because it
                        // overwrites TCUseAllowMinValue.
                        TCAllowMinValue = item.Value;
                        CheckAllowMinCluster = 0;
                        TCUseAllowMinValue = 1;
                    }
                    else if (item.Key == ItemAllowMinCluster)
                    {
                        AllowMinCluster = item.Value;
                        CheckAllowMinCluster = 1;
                        TCUseAllowMinValue = 1;
                    }
                    else if (item.Key == ItemAllowMinCanUse)
                    {
                        // Explicit switch for the lower allowed bound. Text that is not an integer
                        // is ignored through the outer catch.
                        TCUseAllowMinValue = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemAllowMinBackgroundColor)
                    {
                        TCBackAllowMinValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemAllowMinFontName)
                    {
                        TCFontAllowMinValue = item.Value;
                    }
                    else if (item.Key == ItemAllowMinFontSize)
                    {
                        // Style size for the lower bound. Text that is not an integer keeps the
                        // previous size through the outer catch.
                        TCSizeAllowMinValue = Int32.Parse(item.Value);
                    }
                    else if (item.Key == ItemAllowMinFontWeight)
                    {
                        TCWeightAllowMinValue = item.Value;
                    }
                    else if (item.Key == ItemAllowMinFontColor)
                    {
                        TCColorAllowMinValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemAllowMinInvalidMessage)
                    {
                        // Accepts True or False as well as integers: True maps to 1 and False to
                        // 0.
                        if (item.Value == "False")
                        {
                            TCMessageAllowMinValue = 0;
                        }
                        else if (item.Value == "True")
                        {
                            TCMessageAllowMinValue = 1;
                        }
                        else
                        {
                            // A failed integer parse is caught here rather than by the outer
                            // catch, so the property becomes 0 instead of keeping its old value.
                            try { TCMessageAllowMinValue = int.Parse(item.Value); }
                            catch { TCMessageAllowMinValue = 0; }
                        }
                    }
                    else if (item.Key == ItemAllowMaxValue)
                    {
                        // Mirrors the lower bound: a value or cluster item enables the upper
                        // allowed bound unless a later AllowMaxCanUse item overrides it.
                        TCAllowMaxValue = item.Value;
                        CheckAllowMaxCluster = 0;
                        TCUseAllowMaxValue = 1;
                    }
                    else if (item.Key == ItemAllowMaxCluster)
                    {
                        AllowMaxCluster = item.Value;
                        CheckAllowMaxCluster = 1;
                        TCUseAllowMaxValue = 1;
                    }
                    else if (item.Key == ItemAllowMaxCanUse)
                    {
                        TCUseAllowMaxValue = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemAllowMaxBackgroundColor)
                    {
                        TCBackAllowMaxValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemAllowMaxFontName)
                    {
                        TCFontAllowMaxValue = item.Value;
                    }
                    else if (item.Key == ItemAllowMaxFontSize)
                    {
                        TCSizeAllowMaxValue = Int32.Parse(item.Value);
                    }
                    else if (item.Key == ItemAllowMaxFontWeight)
                    {
                        TCWeightAllowMaxValue = item.Value;
                    }
                    else if (item.Key == ItemAllowMaxFontColor)
                    {
                        TCColorAllowMaxValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemAllowMaxInvalidMessage)
                    {
                        if (item.Value == "False")
                        {
                            TCMessageAllowMaxValue = 0;
                        }
                        else if (item.Value == "True")
                        {
                            TCMessageAllowMaxValue = 1;
                        }
                        else
                        {
                            // As for the lower bound, unparseable text sets 0 here rather than
                            // keeping the old value.
                            try { TCMessageAllowMaxValue = int.Parse(item.Value); }
                            catch { TCMessageAllowMaxValue = 0; }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The upper limit, kept as text. The getter parses it as double, stores it back in
        /// normalized form, and writes it only while CheckMaxCluster is not 1.
        /// </summary>
        public string TimeCalculateMaximumValue { get; set; }
        /// <summary>
        /// Cluster reference used instead of the literal maximum when CheckMaxCluster is 1. It is
        /// written as-is and never parsed.
        /// </summary>
        public string MaxCluster { get; set; }
        /// <summary>
        /// 1 selects MaxCluster. Every other value, not only 0, selects the literal maximum in the
        /// getter.
        /// </summary>
        public int CheckMaxCluster { get; set; }
        public string TimeCalculateMinimumValue { get; set; }
        public string MinCluster { get; set; }
        public int CheckMinCluster { get; set; }
        /// <summary>
        /// Start and end are joined with '-' into the Function item. A '-' inside them shifts the
        /// split on reading: start A-1 with end B is written as A-1-B and read back as start A and
        /// end 1.
        /// </summary>
        public string TimeCalculateStartValue { get; set; }
        public string TimeCalculateEndValue { get; set; }
        /// <summary>
        /// Holds one of the two labels from La, not the stored word. The getter writes Strict only
        /// when this exactly equals the strict label, and Signal otherwise.
        /// </summary>
        public string TimeCalculateValidationValue { get; set; }
        /// <summary>
        /// The TimeFormat item. In Formatted mode the getter clears this property when Type1 is
        /// true.
        /// </summary>
        public string TimeCalculateTimeFormatValue { get; set; }
        /// <summary>
        /// The DateFormat item. In Formatted mode the getter clears this property when Type1 is
        /// false.
        /// </summary>
        public string TimeCalculateTimeFormatValue2 { get; set; }
        public string TimeCalculateSuffixValue { get; set; }
        public string TimeCalculateAlignValue { get; set; }
        public string TimeCalculateVerticalAlignValue { get; set; }
        public string TimeCalculateFontValue { get; set; }
        /// <summary>
        /// Written under both FontSize and DefaultFontSize.
        /// </summary>
        public int TimeCalculateFontSizeValue { get; set; }
        public string TimeCalculateWeightValue { get; set; }
        public string TimeCalculateColorValue { get; set; }
        public int EnableAutoFontSize { get; set; }
        public TimeCalculateType TimeCalculateTypeValue { get; set; }
        public TimeUnit TimeCalculateTimeUnitValue { get; set; }
        /// <summary>
        /// Computed from TimeCalculateTypeValue. Assigning true switches the type, while assigning
        /// false changes nothing, so only a true assignment has an effect.
        /// </summary>
        public bool IsNumericalTC { get { return TimeCalculateTypeValue == TimeCalculateType.Numerical ? true : false; } set { if (value) TimeCalculateTypeValue = TimeCalculateType.Numerical; } }
        public bool IsFormattedTC { get { return TimeCalculateTypeValue == TimeCalculateType.Formatted ? true : false; } set { if (value) TimeCalculateTypeValue = TimeCalculateType.Formatted; } }

        /// <summary>
        /// Same pattern for the unit: each flag reads the current unit, and only assigning true
        /// changes it.
        /// </summary>
        public bool IsHour { get { return TimeCalculateTimeUnitValue == TimeUnit.Hour ? true : false; } set { if (value) TimeCalculateTimeUnitValue = TimeUnit.Hour; } }
        public bool IsMinute { get { return TimeCalculateTimeUnitValue == TimeUnit.Minute ? true : false; } set { if (value) TimeCalculateTimeUnitValue = TimeUnit.Minute; } }
        public bool IsSecond { get { return TimeCalculateTimeUnitValue == TimeUnit.Second ? true : false; } set { if (value) TimeCalculateTimeUnitValue = TimeUnit.Second; } }
        public bool IsMillisecond { get { return TimeCalculateTimeUnitValue == TimeUnit.Millisecond ? true : false; } set { if (value) TimeCalculateTimeUnitValue = TimeUnit.Millisecond; } }

        /// <summary>
        /// Independent of TimeCalculateTypeValue. The getter writes Type1 as the 0/1
        /// TimeCalculateType item, which decides whether TimeUnit is written in Numerical mode and
        /// which format is cleared in Formatted mode.
        /// </summary>
        public bool TimeCalculateType0 { get; set; }
        public bool TimeCalculateType1 { get; set; }

        /// <summary>
        /// Only 0 makes the getter blank the lower allowed bound, and only 1 lets it take part in
        /// the range checks. A value such as 2 is written out but never checked.
        /// </summary>
        public int TCUseAllowMinValue { get; set; }
        /// <summary>
        /// Literal lower allowed bound, kept as text. It is parsed as double only in the getter's
        /// range checks, which run when the bound is enabled and not given by cluster.
        /// </summary>
        public string TCAllowMinValue { get; set; }
        public string AllowMinCluster { get; set; }
        /// <summary>
        /// Chooses between TCAllowMinValue (0) and AllowMinCluster (1) as the lower allowed bound.
        /// </summary>
        public int CheckAllowMinCluster { get; set; }

        public string TCBackAllowMinValue { get; set; }
        public string TCFontAllowMinValue { get; set; }
        public int TCSizeAllowMinValue { get; set; }
        public string TCWeightAllowMinValue { get; set; }
        public string TCColorAllowMinValue { get; set; }
        /// <summary>
        /// 0 or 1 as read from True, False or an integer. It is written back as integer text.
        /// </summary>
        public int TCMessageAllowMinValue { get; set; }

        public int TCUseAllowMaxValue { get; set; }
        /// <summary>
        /// Literal upper allowed bound, kept as text and parsed only in the range checks, like its
        /// lower counterpart.
        /// </summary>
        public string TCAllowMaxValue { get; set; }
        public string AllowMaxCluster { get; set; }
        public int CheckAllowMaxCluster { get; set; }

        public string TCBackAllowMaxValue { get; set; }
        public string TCFontAllowMaxValue { get; set; }
        public int TCSizeAllowMaxValue { get; set; }
        public string TCWeightAllowMaxValue { get; set; }
        public string TCColorAllowMaxValue { get; set; }
        public int TCMessageAllowMaxValue { get; set; }

        public string txtIntermissionStartValue { get; set; }
        public string txtIntermissionEndValue { get; set; }
        /// <summary>
        /// Fixed type tag for this kind of parameter.
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.TimeCalculate; }
        }

        /// <summary>
        /// The setter reads back the same keys this getter writes. The getter validates before
        /// building, so a caller must treat the text false as a rejected configuration, not as
        /// parameter text.
        /// </summary>
        public override string ParameterText
        {
            get
            {
                #region Calculation

                // 0 or 1 taken from TimeCalculateType1. It is written as the TimeCalculateType
                // item and used below to choose the output shape.
                string calculateTypeFlag = "0";
                if (TimeCalculateType1 == true)
                {
                    calculateTypeFlag = "1";
                }

                // Normalizes both literal limits through double and stores the result back. With a
                // dot as decimal separator, 999.0 becomes 999 and 010 becomes 10. This is skipped
                // for a limit given by cluster reference, and non-numeric text in a literal limit
                // makes the getter throw FormatException. Parsing and formatting follow the
                // current culture.
                double limit;
                if (CheckMaxCluster != 1)
                {
                    limit = double.Parse(TimeCalculateMaximumValue);
                    TimeCalculateMaximumValue = limit.ToString();
                }
                if (CheckMinCluster != 1)
                {
                    limit = double.Parse(TimeCalculateMinimumValue);
                    TimeCalculateMinimumValue = limit.ToString();
                }

                // These locals hold what is written: exactly one of the literal value and the
                // cluster reference survives, and the other becomes empty. For example,
                // CheckMaxCluster 1 with MaxCluster X writes an empty Maximum and MaxCluster X.
                String MaxValue = TimeCalculateMaximumValue;
                String MaxClusterValue = MaxCluster;
                if (CheckMaxCluster == 1)
                {
                    MaxValue = "";
                }
                else
                {
                    MaxClusterValue = "";
                }
                String MinValue = TimeCalculateMinimumValue;
                String MinClusterValue = MinCluster;
                if (CheckMinCluster == 1)
                {
                    MinValue = "";
                }
                else
                {
                    MinClusterValue = "";
                }

                // Same choice for the allowed bounds. The properties themselves keep both values.
                String AllowMaxValue = TCAllowMaxValue;
                String AllowMaxClusterValue = AllowMaxCluster;
                if (CheckAllowMaxCluster == 1)
                {
                    AllowMaxValue = "";
                }
                else
                {
                    AllowMaxClusterValue = "";
                }
                String AllowMinValue = TCAllowMinValue;
                String AllowMinClusterValue = AllowMinCluster;
                if (CheckAllowMinCluster == 1)
                {
                    AllowMinValue = "";
                }
                else
                {
                    AllowMinClusterValue = "";
                }
                // The checks run in this order, and the first one that fails shows its message and
                // returns the text false. Each compares only literal values, so a bound given by
                // cluster has an empty local and its check is skipped. Here the allowed maximum
                // must not be below the allowed minimum: an allowed range of 50 to 60 passes,
                // while 60 to 50 fails with La.ClusterMessage25.
                if (TCUseAllowMinValue == 1 && TCUseAllowMaxValue == 1 && !string.IsNullOrEmpty(AllowMaxValue) && !string.IsNullOrEmpty(AllowMinValue))
                {
                    if (double.Parse(TCAllowMaxValue) < double.Parse(TCAllowMinValue))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage25), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                }
                // The allowed minimum must not lie below the minimum: minimum 10 with allowed
                // minimum 5 fails with La.ClusterMessage27, and allowed minimum 10 passes.
                if (TCUseAllowMinValue == 1 && (!string.IsNullOrEmpty(MinValue) && !string.IsNullOrEmpty(AllowMinValue)))
                {
                    if (double.Parse(TCAllowMinValue) < double.Parse(TimeCalculateMinimumValue))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage27), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                }
                // The allowed maximum must not exceed the maximum: maximum 100 with allowed
                // maximum 120 fails with La.ClusterMessage28.
                if (TCUseAllowMaxValue == 1 && (!string.IsNullOrEmpty(MaxValue) && !string.IsNullOrEmpty(AllowMaxValue)))
                {
                    if (double.Parse(TimeCalculateMaximumValue) < double.Parse(TCAllowMaxValue))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage28), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                }
                // When only the upper allowed bound is enabled, it must not lie below the minimum:
                // minimum 10 with allowed maximum 5 fails with La.ClusterMessage51.
                if (TCUseAllowMinValue == 0 && TCUseAllowMaxValue == 1 && (!string.IsNullOrEmpty(MinValue) && !string.IsNullOrEmpty(AllowMaxValue)))
                {
                    if (double.Parse(TCAllowMaxValue) < double.Parse(TimeCalculateMinimumValue))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage51), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                }
                // When only the lower allowed bound is enabled, it must not exceed the maximum:
                // maximum 100 with allowed minimum 150 fails with La.ClusterMessage52.
                if (TCUseAllowMinValue == 1 && TCUseAllowMaxValue == 0 && (!string.IsNullOrEmpty(MaxValue) && !string.IsNullOrEmpty(AllowMinValue)))
                {
                    if (double.Parse(TimeCalculateMaximumValue) < double.Parse(TCAllowMinValue))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage52), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                }

                // Last check of the maximum against the minimum, done by restric. A false result
                // returns false here without a dialog from this class.
                if (!string.IsNullOrEmpty(MaxValue) && !string.IsNullOrEmpty(MinValue))
                {
                    if (restric.NumericComparison(double.Parse(TimeCalculateMaximumValue), double.Parse(TimeCalculateMinimumValue)) == false)
                    {
                        return "false";
                    }
                }

                // Turns the label back into the stored word. Anything other than the strict label,
                // including null, is written as Signal.
                string timecalValidationValue = "";
                if (TimeCalculateValidationValue == La.LblValidationStrict)
                {
                    timecalValidationValue = "Strict";
                }
                else
                {
                    timecalValidationValue = "Signal";
                }

                // The numbers become text here so they can be blanked below along with the string
                // settings.
                string TCSizeAllowMinStr = TCSizeAllowMinValue.ToString();
                string TCMessageAllowMinStr = TCMessageAllowMinValue.ToString();
                string TCSizeAllowMaxStr = TCSizeAllowMaxValue.ToString();
                string TCMessageAllowMaxStr = TCMessageAllowMaxValue.ToString();
                string TCBackAllowMinStr = TCBackAllowMinValue;
                string TCFontAllowMinStr = TCFontAllowMinValue;
                string TCWeightAllowMinStr = TCWeightAllowMinValue;
                string TCColorAllowMinStr = TCColorAllowMinValue;
                string TCBackAllowMaxStr = TCBackAllowMaxValue;
                string TCFontAllowMaxStr = TCFontAllowMaxValue;
                string TCWeightAllowMaxStr = TCWeightAllowMaxValue;
                string TCColorAllowMaxStr = TCColorAllowMaxValue;
                // A disabled allowed bound is written with empty value and style items. Only the
                // written text is blanked, so the properties keep their values if the bound is
                // enabled again.
                if (TCUseAllowMinValue == 0)
                {
                    AllowMinValue = "";
                    AllowMinClusterValue = "";
                    TCSizeAllowMinStr = "";
                    TCMessageAllowMinStr = "";
                    TCBackAllowMinStr = "";
                    TCFontAllowMinStr = "";
                    TCWeightAllowMinStr = "";
                    TCColorAllowMinStr = "";
                }
                if (TCUseAllowMaxValue == 0)
                {
                    AllowMaxValue = "";
                    AllowMaxClusterValue = "";
                    TCSizeAllowMaxStr = "";
                    TCMessageAllowMaxStr = "";
                    TCBackAllowMaxStr = "";
                    TCFontAllowMaxStr = "";
                    TCWeightAllowMaxStr = "";
                    TCColorAllowMaxStr = "";
                }

                // Reverse of the reading map: Top becomes 0, Center 1 and Bottom 2. Any other
                // value, including empty, is written as empty.
                string txtTCVerticalAlignValue = "";
                if (TimeCalculateVerticalAlignValue == "Top")
                {
                    txtTCVerticalAlignValue = "0";
                }
                else if (TimeCalculateVerticalAlignValue == "Center")
                {
                    txtTCVerticalAlignValue = "1";
                }
                else if (TimeCalculateVerticalAlignValue == "Bottom")
                {
                    txtTCVerticalAlignValue = "2";
                }

                // Start A and end B give A-B. With both empty the text is just '-', which reads
                // back as two empty parts.
                String CalculateValue = TimeCalculateStartValue + "-" + TimeCalculateEndValue;
                // Numerical output leaves out TimeFormat and DateFormat and always includes
                // Suffix. Formatted output has both formats and no Suffix.
                if (TimeCalculateTypeValue == TimeCalculateType.Numerical)
                {
                    // Only numerical output with Type1 carries a TimeUnit item. With Type0 the
                    // unit is left out entirely.
                    if (calculateTypeFlag == "1")
                    {
                        // Maps the unit to its name. Minute has no branch of its own and is
                        // reached as the fallback.
                        string tcTimeUnitValue = "Minute";
                        if (TimeCalculateTimeUnitValue == TimeUnit.Hour)
                        {
                            tcTimeUnitValue = "Hour";
                        }
                        else if (TimeCalculateTimeUnitValue == TimeUnit.Second)
                        {
                            tcTimeUnitValue = "Second";
                        }
                        else if (TimeCalculateTimeUnitValue == TimeUnit.Millisecond)
                        {
                            tcTimeUnitValue = "Millisecond";
                        }
                        // Arguments alternate key then value. The font size is passed under both
                        // FontSize and DefaultFontSize, and Required, EnableAutoFontSize and the
                        // two enable flags are passed as integers.
                        return MakeParameterText(
                            ItemRequired, Required,
                            ItemTimeCalculateType, calculateTypeFlag,
                            ItemInputType, TimeCalculateType.Numerical.ToString(),
                            ItemMaximum, MaxValue,
                            ItemMaxCluster, MaxClusterValue,
                            ItemMinimum, MinValue,
                            ItemMinCluster, MinClusterValue,
                            ItemSuffix, TimeCalculateSuffixValue,
                            ItemValidation, timecalValidationValue,
                            ItemCalculate, CalculateValue,
                            ItemAlign, TimeCalculateAlignValue,
                            ItemVerticalAlignment, txtTCVerticalAlignValue,
                            ItemFont, TimeCalculateFontValue,
                            ItemFontSize, TimeCalculateFontSizeValue,
                            ItemDefaultFontSize, TimeCalculateFontSizeValue,
                            ItemWeight, TimeCalculateWeightValue,
                            ItemColor, TimeCalculateColorValue,
                            ItemEnableAutoFontSize, EnableAutoFontSize,
                            ItemLocked, LockedValue,
                            ItemTimeUnit, tcTimeUnitValue,

                            ItemAllowMinCanUse, TCUseAllowMinValue,
                            ItemAllowMinValue, AllowMinValue,
                            ItemAllowMinCluster, AllowMinClusterValue,
                            ItemAllowMinBackgroundColor, TCBackAllowMinStr,
                            ItemAllowMinFontName, TCFontAllowMinStr,
                            ItemAllowMinFontSize, TCSizeAllowMinStr,
                            ItemAllowMinFontWeight, TCWeightAllowMinStr,
                            ItemAllowMinFontColor, TCColorAllowMinStr,
                            ItemAllowMinInvalidMessage, TCMessageAllowMinStr,

                            ItemAllowMaxCanUse, TCUseAllowMaxValue,
                            ItemAllowMaxValue, AllowMaxValue,
                            ItemAllowMaxCluster, AllowMaxClusterValue,
                            ItemAllowMaxBackgroundColor, TCBackAllowMaxStr,
                            ItemAllowMaxFontName, TCFontAllowMaxStr,
                            ItemAllowMaxFontSize, TCSizeAllowMaxStr,
                            ItemAllowMaxFontWeight, TCWeightAllowMaxStr,
                            ItemAllowMaxFontColor, TCColorAllowMaxStr,
                            ItemAllowMaxInvalidMessage, TCMessageAllowMaxStr
                            );
                    }
                    else
                    {
                        // Same items as the Type1 call, without TimeUnit.
                        return MakeParameterText(
                            ItemRequired, Required,
                            ItemTimeCalculateType, calculateTypeFlag,
                            ItemInputType, TimeCalculateType.Numerical.ToString(),
                            ItemMaximum, MaxValue,
                            ItemMaxCluster, MaxClusterValue,
                            ItemMinimum, MinValue,
                            ItemMinCluster, MinClusterValue,
                            ItemSuffix, TimeCalculateSuffixValue,
                            ItemValidation, timecalValidationValue,
                            ItemCalculate, CalculateValue,
                            ItemAlign, TimeCalculateAlignValue,
                            ItemVerticalAlignment, txtTCVerticalAlignValue,
                            ItemFont, TimeCalculateFontValue,
                            ItemFontSize, TimeCalculateFontSizeValue,
                            ItemDefaultFontSize, TimeCalculateFontSizeValue,
                            ItemWeight, TimeCalculateWeightValue,
                            ItemColor, TimeCalculateColorValue,
                            ItemEnableAutoFontSize, EnableAutoFontSize,
                            ItemLocked, LockedValue,

                            ItemAllowMinCanUse, TCUseAllowMinValue,
                            ItemAllowMinValue, AllowMinValue,
                            ItemAllowMinCluster, AllowMinClusterValue,
                            ItemAllowMinBackgroundColor, TCBackAllowMinStr,
                            ItemAllowMinFontName, TCFontAllowMinStr,
                            ItemAllowMinFontSize, TCSizeAllowMinStr,
                            ItemAllowMinFontWeight, TCWeightAllowMinStr,
                            ItemAllowMinFontColor, TCColorAllowMinStr,
                            ItemAllowMinInvalidMessage, TCMessageAllowMinStr,

                            ItemAllowMaxCanUse, TCUseAllowMaxValue,
                            ItemAllowMaxValue, AllowMaxValue,
                            ItemAllowMaxCluster, AllowMaxClusterValue,
                            ItemAllowMaxBackgroundColor, TCBackAllowMaxStr,
                            ItemAllowMaxFontName, TCFontAllowMaxStr,
                            ItemAllowMaxFontSize, TCSizeAllowMaxStr,
                            ItemAllowMaxFontWeight, TCWeightAllowMaxStr,
                            ItemAllowMaxFontColor, TCColorAllowMaxStr,
                            ItemAllowMaxInvalidMessage, TCMessageAllowMaxStr
                            );
                    }

                }
                else
                {
                    // Formatted output always carries the unit, mapped the same way as in the
                    // numerical branch.
                    string tcTimeUnitValue = "Minute";
                    if (TimeCalculateTimeUnitValue == TimeUnit.Hour)
                    {
                        tcTimeUnitValue = "Hour";
                    }
                    else if (TimeCalculateTimeUnitValue == TimeUnit.Second)
                    {
                        tcTimeUnitValue = "Second";
                    }
                    else if (TimeCalculateTimeUnitValue == TimeUnit.Millisecond)
                    {
                        tcTimeUnitValue = "Millisecond";
                    }
                    // Only one format survives: Type1 clears TimeFormat and keeps DateFormat,
                    // while Type0 clears DateFormat. The clearing is done on the properties, so
                    // the dropped format is also gone for later reads.
                    if (calculateTypeFlag == "1")
                    {
                        TimeCalculateTimeFormatValue = "";
                    }
                    else
                    {
                        TimeCalculateTimeFormatValue2 = "";
                    }
                    // Both format keys are always written here, one of them empty.
                    return MakeParameterText(
                        ItemRequired, Required,
                        ItemTimeCalculateType, calculateTypeFlag,
                        ItemInputType, TimeCalculateType.Formatted.ToString(),
                        ItemMaximum, MaxValue,
                        ItemMaxCluster, MaxClusterValue,
                        ItemMinimum, MinValue,
                        ItemMinCluster, MinClusterValue,
                        ItemTimeformat, TimeCalculateTimeFormatValue,
                        ItemDateformat, TimeCalculateTimeFormatValue2,
                        ItemValidation, timecalValidationValue,
                        ItemCalculate, CalculateValue,
                        ItemAlign, TimeCalculateAlignValue,
                        ItemVerticalAlignment, txtTCVerticalAlignValue,
                        ItemFont, TimeCalculateFontValue,
                        ItemFontSize, TimeCalculateFontSizeValue,
                        ItemDefaultFontSize, TimeCalculateFontSizeValue,
                        ItemWeight, TimeCalculateWeightValue,
                        ItemColor, TimeCalculateColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,
                        ItemLocked, LockedValue,
                        ItemTimeUnit, tcTimeUnitValue,

                        ItemAllowMinCanUse, TCUseAllowMinValue,
                        ItemAllowMinValue, AllowMinValue,
                        ItemAllowMinCluster, AllowMinClusterValue,
                        ItemAllowMinBackgroundColor, TCBackAllowMinStr,
                        ItemAllowMinFontName, TCFontAllowMinStr,
                        ItemAllowMinFontSize, TCSizeAllowMinStr,
                        ItemAllowMinFontWeight, TCWeightAllowMinStr,
                        ItemAllowMinFontColor, TCColorAllowMinStr,
                        ItemAllowMinInvalidMessage, TCMessageAllowMinStr,

                        ItemAllowMaxCanUse, TCUseAllowMaxValue,
                        ItemAllowMaxValue, AllowMaxValue,
                        ItemAllowMaxCluster, AllowMaxClusterValue,
                        ItemAllowMaxBackgroundColor, TCBackAllowMaxStr,
                        ItemAllowMaxFontName, TCFontAllowMaxStr,
                        ItemAllowMaxFontSize, TCSizeAllowMaxStr,
                        ItemAllowMaxFontWeight, TCWeightAllowMaxStr,
                        ItemAllowMaxFontColor, TCColorAllowMaxStr,
                        ItemAllowMaxInvalidMessage, TCMessageAllowMaxStr
                        );
                }
                #endregion
            }

            // Applies text to the existing object without restoring defaults first, so keys absent
            // from the text keep their current values. Vertical alignment, suffix and the two
            // allowed-bound switches are the exceptions and are reset as shown. The handling of
            // each item otherwise matches the constructor's.
            set
            {
                // Cleared first so that text without a VerticalAlignment item ends with no
                // alignment instead of the previous one.
                TimeCalculateVerticalAlignValue = "";
                foreach (var item in ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == ItemRequired)
                        {
                            Required = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemTimeCalculateType)
                        {
                            if (item.Value == "1")
                            {
                                TimeCalculateType0 = false;
                                TimeCalculateType1 = true;
                            }
                            else
                            {
                                TimeCalculateType0 = true;
                                TimeCalculateType1 = false;
                            }
                        }
                        else if (item.Key == ItemInputType)
                        {
                            if (item.Value != TimeCalculateType.Numerical.ToString() && item.Value != TimeCalculateType.Formatted.ToString())
                            {
                                throw new System.FormatException(ItemInputType);
                            }
                            TimeCalculateTypeValue = (TimeCalculateType)Enum.Parse(typeof(TimeCalculateType), item.Value);
                        }
                        else if (item.Key == ItemTimeUnit)
                        {
                            if (item.Value != TimeUnit.Hour.ToString() && item.Value != TimeUnit.Minute.ToString() && item.Value != TimeUnit.Second.ToString() && item.Value != TimeUnit.Millisecond.ToString())
                            {
                                throw new System.FormatException(ItemTimeUnit);
                            }
                            TimeCalculateTimeUnitValue = (TimeUnit)Enum.Parse(typeof(TimeUnit), item.Value);
                        }
                        else if (item.Key == ItemValidation)
                        {
                            if (item.Value == "Signal")
                            {
                                TimeCalculateValidationValue = La.LblValidationSignal;
                            }
                            else if (item.Value == "Strict")
                            {
                                TimeCalculateValidationValue = La.LblValidationStrict;
                            }
                        }
                        else if (item.Key == ItemCalculate)
                        {
                            var arr = item.Value.Split('-');
                            if (arr.Count() >= 2)
                            {
                                TimeCalculateStartValue = arr[0];
                                TimeCalculateEndValue = arr[1];
                            }
                        }
                        else if (item.Key == ItemMaximum)
                        {
                            TimeCalculateMaximumValue = item.Value;
                            CheckMaxCluster = 0;
                        }
                        else if (item.Key == ItemMaxCluster)
                        {
                            MaxCluster = item.Value;
                            CheckMaxCluster = 1;
                        }
                        else if (item.Key == ItemMinimum)
                        {
                            TimeCalculateMinimumValue = item.Value;
                            CheckMinCluster = 0;
                        }
                        else if (item.Key == ItemMinCluster)
                        {
                            MinCluster = item.Value;
                            CheckMinCluster = 1;
                        }
                        else if (item.Key == ItemIntermissionStart)
                        {
                            txtIntermissionStartValue = item.Value;
                        }
                        else if (item.Key == ItemIntermissionEnd)
                        {
                            txtIntermissionEndValue = item.Value;
                        }
                        else if (item.Key == ItemTimeformat)
                        {
                            TimeCalculateTimeFormatValue = item.Value;
                        }
                        else if (item.Key == ItemDateformat)
                        {
                            TimeCalculateTimeFormatValue2 = item.Value;
                        }
                        else if (item.Key == ItemSuffix)
                        {
                            TimeCalculateSuffixValue = item.Value;
                        }
                        else if (item.Key == ItemAlign)
                        {
                            TimeCalculateAlignValue = item.Value;
                        }
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            if (item.Value == "0")
                            {
                                TimeCalculateVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                TimeCalculateVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                TimeCalculateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                TimeCalculateVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == ItemFont)
                        {
                            TimeCalculateFontValue = item.Value;
                        }
                        else if (item.Key == ItemFontSize)
                        {
                            TimeCalculateFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == ItemWeight)
                        {
                            TimeCalculateWeightValue = item.Value;
                        }
                        else if (item.Key == ItemColor)
                        {
                            TimeCalculateColorValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemLocked)
                        {
                            LockedValue = item.Value;
                        }
                        else if (item.Key == ItemAllowMinValue)
                        {
                            TCAllowMinValue = item.Value;
                            CheckAllowMinCluster = 0;
                            TCUseAllowMinValue = 1;
                        }
                        else if (item.Key == ItemAllowMinCluster)
                        {
                            AllowMinCluster = item.Value;
                            CheckAllowMinCluster = 1;
                            TCUseAllowMinValue = 1;
                        }
                        else if (item.Key == ItemAllowMinCanUse)
                        {
                            TCUseAllowMinValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemAllowMinBackgroundColor)
                        {
                            TCBackAllowMinValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemAllowMinFontName)
                        {
                            TCFontAllowMinValue = item.Value;
                        }
                        else if (item.Key == ItemAllowMinFontSize)
                        {
                            TCSizeAllowMinValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == ItemAllowMinFontWeight)
                        {
                            TCWeightAllowMinValue = item.Value;
                        }
                        else if (item.Key == ItemAllowMinFontColor)
                        {
                            TCColorAllowMinValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemAllowMinInvalidMessage)
                        {
                            if (item.Value == "False")
                            {
                                TCMessageAllowMinValue = 0;
                            }
                            else if (item.Value == "True")
                            {
                                TCMessageAllowMinValue = 1;
                            }
                            else
                            {
                                try { TCMessageAllowMinValue = int.Parse(item.Value); }
                                catch { TCMessageAllowMinValue = 0; }
                            }
                        }
                        else if (item.Key == ItemAllowMaxValue)
                        {
                            TCAllowMaxValue = item.Value;
                            CheckAllowMaxCluster = 0;
                            TCUseAllowMaxValue = 1;
                        }
                        else if (item.Key == ItemAllowMaxCluster)
                        {
                            AllowMaxCluster = item.Value;
                            CheckAllowMaxCluster = 1;
                            TCUseAllowMaxValue = 1;
                        }
                        else if (item.Key == ItemAllowMaxCanUse)
                        {
                            TCUseAllowMaxValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemAllowMaxBackgroundColor)
                        {
                            TCBackAllowMaxValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemAllowMaxFontName)
                        {
                            TCFontAllowMaxValue = item.Value;
                        }
                        else if (item.Key == ItemAllowMaxFontSize)
                        {
                            TCSizeAllowMaxValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == ItemAllowMaxFontWeight)
                        {
                            TCWeightAllowMaxValue = item.Value;
                        }
                        else if (item.Key == ItemAllowMaxFontColor)
                        {
                            TCColorAllowMaxValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemAllowMaxInvalidMessage)
                        {
                            if (item.Value == "False")
                            {
                                TCMessageAllowMaxValue = 0;
                            }
                            else if (item.Value == "True")
                            {
                                TCMessageAllowMaxValue = 1;
                            }
                            else
                            {
                                try { TCMessageAllowMaxValue = int.Parse(item.Value); }
                                catch { TCMessageAllowMaxValue = 0; }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Runs after the loop on the raw text. When no Suffix= appears, the suffix is
                // emptied, so reading Formatted output, which has no Suffix item, clears it.
                if (!value.Contains(ItemSuffix + "="))
                {
                    TimeCalculateSuffixValue = "";
                }
                // Plain substring tests on the whole text. If neither AllowMinValue= nor
                // AllowMinCluster= occurs, the lower allowed bound is turned off even if an
                // AllowMinCanUse=1 item was read above.
                if (!value.Contains(ItemAllowMinValue + "=") && !value.Contains(ItemAllowMinCluster + "="))
                {
                    TCUseAllowMinValue = 0;
                }
                // Same rule for the upper allowed bound, based on AllowMaxValue= and
                // AllowMaxCluster=.
                if (!value.Contains(ItemAllowMaxValue + "=") && !value.Contains(ItemAllowMaxCluster + "="))
                {
                    TCUseAllowMaxValue = 0;
                }
            }
        }
    }
}
