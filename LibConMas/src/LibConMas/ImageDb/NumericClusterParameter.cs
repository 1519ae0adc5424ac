/*
 * Holds the settings of a numeric entry cluster and converts them to and from a key=value
 * parameter text. The constructor and the ParameterText setter walk the pairs from
 * ParseParameterText and fill the properties, each pair in its own try block so one unreadable
 * number leaves only that property unchanged. The getter validates the current values in a fixed
 * order, rounding bounds and stepping through ClusterRestriction. At the first failure it returns
 * the literal string "false", after an error MessageBox for most checks; otherwise it encodes the
 * values with MakeParameterText. Reading the getter rewrites several properties, so a second read
 * sees rounded and blanked values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Parameter for Numeric box.
    /// </summary>
    public class NumericClusterParameter : ClusterParameter
    {
        /// <summary>
        /// ItemRequired
        /// </summary>
        public static readonly string ItemRequired = "Required";
        /// <summary>
        /// ItemMinimum
        /// </summary>
        public static readonly string ItemMinimum = "Minimum";
        /// <summary>
        /// ItemMinCluster
        /// </summary>
        public static readonly string ItemMinCluster = "MinCluster";
        /// <summary>
        /// ItemMaximum
        /// </summary>
        public static readonly string ItemMaximum = "Maximum";
        /// <summary>
        /// ItemMaxCluster
        /// </summary>
        public static readonly string ItemMaxCluster = "MaxCluster";
        /// <summary>
        /// ItemStepping
        /// </summary>
        public static readonly string ItemStepping = "Stepping";
        /// <summary>
        /// ItemDecimal
        /// </summary>
        public static readonly string ItemDecimal = "Decimal";
        /// <summary>
        /// ItemTruncateZeroMode
        /// </summary>
        public static readonly string ItemTruncateZeroMode = "TruncateZeroMode";
        /// <summary>
        /// ItemShowPercent
        /// </summary>
        public static readonly string ItemShowPercent = "ShowPercent";
        /// <summary>
        /// ItemDefault
        /// </summary>
        public static readonly string ItemDefault = "Default";
        /// <summary>
        /// ItemSelected 
        /// </summary>
        public static readonly string ItemSelected = "Selected";
        /// <summary>
        /// ItemAlign
        /// </summary>
        public static readonly string ItemAlign = "Align";
        /// <summary>
        /// ItemVerticalAlignment
        /// </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        /// <summary>
        /// ItemComma
        /// </summary>
        public static readonly string ItemComma = "Comma";
        /// <summary>
        /// ItemPrefix
        /// </summary>
        public static readonly string ItemPrefix = "Prefix";
        /// <summary>
        /// ItemSuffix
        /// </summary>
        public static readonly string ItemSuffix = "Suffix";
        /// <summary>
        /// ItemFont
        /// </summary>
        public static readonly string ItemFont = "Font";
        /// <summary>
        /// ItemFontSize
        /// </summary>
        public static readonly string ItemFontSize = "FontSize";
        /// <summary>
        /// ItemDefaultFontSize
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        /// <summary>
        /// ItemWeight
        /// </summary>
        public static readonly string ItemWeight = "Weight";
        /// <summary>
        /// ItemColor
        /// </summary>
        public static readonly string ItemColor = "Color";
        /// <summary>
        /// ItemEnableAutoFontSize
        /// </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        /// <summary>
        /// ItemCounterMode
        /// </summary>
        public static readonly string ItemCounterMode = "CounterMode";
        /// <summary>
        /// ItemAllowMinBackgroundColor
        /// </summary>
		public static readonly string ItemAllowMinBackgroundColor = "AllowMinBackgroundColor";
        /// <summary>
        /// ItemAllowMinFontColor
        /// </summary>
		public static readonly string ItemAllowMinFontColor = "AllowMinFontColor";
        /// <summary>
        /// ItemAllowMinFontName
        /// </summary>
		public static readonly string ItemAllowMinFontName = "AllowMinFontName";
        /// <summary>
        /// ItemAllowMinFontSize
        /// </summary>
		public static readonly string ItemAllowMinFontSize = "AllowMinFontSize";
        /// <summary>
        /// ItemAllowMinFontWeight
        /// </summary>
		public static readonly string ItemAllowMinFontWeight = "AllowMinFontWeight";
        /// <summary>
        /// ItemAllowMinInvalidMessage
        /// </summary>
		public static readonly string ItemAllowMinInvalidMessage = "AllowMinInvalidMessage";
        /// <summary>
        /// ItemAllowMinValue
        /// </summary>
		public static readonly string ItemAllowMinValue = "AllowMinValue";
        /// <summary>
        /// ItemAllowMinCluster
        /// </summary>
		public static readonly string ItemAllowMinCluster = "AllowMinCluster";
        /// <summary>
        /// ItemAllowMinCanUse
        /// </summary>
        public static readonly string ItemAllowMinCanUse = "AllowMinCanUse";
        /// <summary>
        /// ItemAllowMaxBackgroundColor
        /// </summary>
		public static readonly string ItemAllowMaxBackgroundColor = "AllowMaxBackgroundColor";
        /// <summary>
        /// ItemAllowMaxFontColor
        /// </summary>
		public static readonly string ItemAllowMaxFontColor = "AllowMaxFontColor";
        /// <summary>
        /// ItemAllowMaxFontName
        /// </summary>
		public static readonly string ItemAllowMaxFontName = "AllowMaxFontName";
        /// <summary>
        /// ItemAllowMaxFontSize
        /// </summary>
		public static readonly string ItemAllowMaxFontSize = "AllowMaxFontSize";
        /// <summary>
        /// ItemAllowMaxFontWeight
        /// </summary>
		public static readonly string ItemAllowMaxFontWeight = "AllowMaxFontWeight";
        /// <summary>
        /// ItemAllowMaxInvalidMessage
        /// </summary>
		public static readonly string ItemAllowMaxInvalidMessage = "AllowMaxInvalidMessage";
        /// <summary>
        /// ItemAllowMaxValue
        /// </summary>
		public static readonly string ItemAllowMaxValue = "AllowMaxValue";
        /// <summary>
        /// ItemAllowMaxCluster
        /// </summary>
		public static readonly string ItemAllowMaxCluster = "AllowMaxCluster";
        /// <summary>
        /// ItemAllowMaxCanUse
        /// </summary>
        public static readonly string ItemAllowMaxCanUse = "AllowMaxCanUse";
        /// <summary>
        /// ItemLocked
        /// </summary>
        public static readonly string ItemLocked = "Locked";
        /// <summary>
        /// Locked value.
        /// </summary>
        public string LockedValue;
        /// <summary>
        /// Language
        /// </summary>
        private LanguageFile La = new LanguageFile();
        /// <summary>
        /// Range and rounding helper used only by the ParameterText getter; each of its boolean
        /// results decides whether the getter goes on or returns "false", and DecimalPlaces returns
        /// the text that is written back into the bound properties.
        /// </summary>
        private ClusterRestriction restric = new ClusterRestriction();
        /// <summary>
        /// Sets every property to a default first and then overrides it from inputParameter, so
        /// keys missing from the text keep these defaults. Pair handling matches the ParameterText
        /// setter. The setter, however, applies text on top of existing values rather than
        /// defaults, and also clears some flags for absent keys.
        /// </summary>
        public NumericClusterParameter(string inputParameter)
        {
            this.EnableAutoFontSize = 1;
            this.Required = 0;
            // The default range 0 to 10 with step 1 and no decimals gives 10 / 1 + 1 = 11
            // selectable values, well under the 1000 limit the getter enforces.
            this.MinimumValue = "0";
            this.MaximumValue = "10";
            this.MinCluster = "";
            this.MaxCluster = "";
            // Both cluster flags start at 0, so the literal Minimum and Maximum values are used
            // until a MinCluster or MaxCluster key switches that side to a cluster reference.
            this.CheckMaxCluster = 0;
            this.CheckMinCluster = 0;
            this.Stepping = "1";
            this.DefaultValue = 0;
            this.Decimal = 0;
            this.TruncateZeroMode = 0;
            this.IsShowPercent = 0;
            this.NumericAlignValue = "Center";
            this.IsNumericComma = 0;
            this.NumericPrefix = "";
            this.NumericSuffix = "";
            this.NumericFontValue = "Arial";
            this.NumericVerticalAlignValue = "";
            this.NumericFontSizeValue = 30;
            this.NumericWeightValue = "Normal";
            this.NumericColorValue = "Black";
            // Allowed-range highlighting starts off. Its limits 0 and 10 equal the default input
            // range, so switching a highlight on without other edits passes all of the getter's
            // cross checks between highlight limits and input bounds.
            this.NUseAllowMinValue = 0;
            this.NUseAllowMaxValue = 0;
            this.NAllowMinValue = "0";
            this.NAllowMaxValue = "10";
            this.AllowMinCluster = "";
            this.AllowMaxCluster = "";
            this.CheckAllowMaxCluster = 0;
            this.CheckAllowMinCluster = 0;
            this.NBackAllowMinValue = "White";
            this.NFontAllowMinValue = "Arial";
            this.NSizeAllowMinValue = 30;
            this.NWeightAllowMinValue = "Normal";
            this.NColorAllowMinValue = "Black";
            this.NMessageAllowMinValue = 0;
            this.NBackAllowMaxValue = "White";
            this.NFontAllowMaxValue = "Arial";
            this.NSizeAllowMaxValue = 30;
            this.NWeightAllowMaxValue = "Normal";
            this.NColorAllowMaxValue = "Black";
            this.NMessageAllowMaxValue = 0;
            this.LockedValue = "";
            // SelectedNumeric is ignored by the getter until a Selected key sets
            // IsDefaultUseNumeric to 1.
            this.SelectedNumeric = "0";
            this.IsDefaultUseNumeric = 0;
            // Both counter flags at 0 are written back as counter mode 0.
            this.CounterMode1 = 0;
            this.CounterMode2 = 0;
            // Each pair is handled in its own try block. A failing int.Parse, for example
            // Decimal=abc, is swallowed by the empty catch, and only that property keeps its
            // default. When a key occurs more than once, the later pair overwrites the earlier
            // one.
            foreach (var pair in ParseParameterText(inputParameter))
            {
                try
                {
                    // Maximum and MaxCluster are exclusive. Whichever of the two keys comes later
                    // in the text decides CheckMaxCluster, and the getter writes back only the
                    // side that flag selects.
                    if (pair.Key == ItemMaximum)
                    {
                        this.MaximumValue = pair.Value;
                        this.CheckMaxCluster = 0;
                    }
                    else if (pair.Key == ItemMaxCluster)
                    {
                        this.MaxCluster = pair.Value;
                        this.CheckMaxCluster = 1;
                    }
                    else if (pair.Key == ItemMinimum)
                    {
                        this.MinimumValue = pair.Value;
                        this.CheckMinCluster = 0;
                    }
                    else if (pair.Key == ItemMinCluster)
                    {
                        this.MinCluster = pair.Value;
                        this.CheckMinCluster = 1;
                    }
                    else if (pair.Key == ItemStepping)
                    {
                        // Stepping is kept as text here. It is parsed, rounded to Decimal places
                        // and checked only in the getter.
                        this.Stepping = pair.Value;
                    }
                    else if (pair.Key == ItemDecimal)
                    {
                        // Decimal is later passed to NumericMax and added to every integer-digit
                        // count in the getter, so it governs both rounding and the 15-digit limit.
                        this.Decimal = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemTruncateZeroMode)
                    {
                        this.TruncateZeroMode = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemRequired)
                    {
                        this.Required = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemShowPercent)
                    {
                        this.IsShowPercent = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemDefault)
                    {
                        // IsDefaultNumeric is stored as read. The getter writes it back only in
                        // the branch that also writes Selected.
                        this.IsDefaultNumeric = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemSelected)
                    {
                        // A Selected key is what turns the default value on; there is no separate
                        // on/off key for it.
                        this.SelectedNumeric = pair.Value;
                        this.IsDefaultUseNumeric = 1;
                    }
                    else if (pair.Key == ItemCounterMode)
                    {
                        // The mode is stored as one number but held as two flags. A value of 1
                        // sets CounterMode1, 2 sets CounterMode2, and any other number clears
                        // both. The getter maps the flags back, giving CounterMode1 precedence if
                        // both are set.
                        int tempCounterMode = int.Parse(pair.Value);
                        if (tempCounterMode == 1)
                        {
                            this.CounterMode1 = 1;
                            this.CounterMode2 = 0;
                        }
                        else if (tempCounterMode == 2)
                        {
                            this.CounterMode1 = 0;
                            this.CounterMode2 = 1;
                        }
                        else
                        {
                            this.CounterMode1 = 0;
                            this.CounterMode2 = 0;
                        }
                    }
                    else if (pair.Key == ItemAlign)
                    {
                        this.NumericAlignValue = pair.Value;
                    }
                    else if (pair.Key == ItemVerticalAlignment)
                    {
                        // Vertical alignment is stored as a digit and held as a name: 0 is Top, 1
                        // is Center and 2 is Bottom. Any other text gives an empty name, which the
                        // getter writes back as an empty value.
                        if (pair.Value == "0")
                        {
                            this.NumericVerticalAlignValue = "Top";
                        }
                        else if (pair.Value == "2")
                        {
                            this.NumericVerticalAlignValue = "Bottom";
                        }
                        else if (pair.Value == "1")
                        {
                            this.NumericVerticalAlignValue = "Center";
                        }
                        else
                        {
                            this.NumericVerticalAlignValue = "";
                        }
                    }
                    else if (pair.Key == ItemComma)
                    {
                        this.IsNumericComma = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemPrefix)
                    {
                        this.NumericPrefix = pair.Value;
                    }
                    else if (pair.Key == ItemSuffix)
                    {
                        this.NumericSuffix = pair.Value;
                    }
                    else if (pair.Key == ItemFont)
                    {
                        this.NumericFontValue = pair.Value;
                    }
                    else if (pair.Key == ItemFontSize)
                    {
                        // Font size is parsed as an int. The getter writes this one value under
                        // both FontSize and DefaultFontSize.
                        this.NumericFontSizeValue = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemWeight)
                    {
                        this.NumericWeightValue = pair.Value;
                    }
                    else if (pair.Key == ItemColor)
                    {
                        // Colour values pass through ColorToString before being stored, while font
                        // name and weight text is stored unchanged.
                        this.NumericColorValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemEnableAutoFontSize)
                    {
                        this.EnableAutoFontSize = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemLocked)
                    {
                        // LockedValue is kept as raw text and written back unchanged by the
                        // getter.
                        this.LockedValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMinValue)
                    {
                        // A literal AllowMinValue key both selects literal mode for the lower
                        // highlight limit and turns that highlight on. An AllowMinCanUse key later
                        // in the text can still turn it off again, because pairs are applied in
                        // text order.
                        this.NAllowMinValue = pair.Value;
                        this.CheckAllowMinCluster = 0;
                        this.NUseAllowMinValue = 1;
                    }
                    else if (pair.Key == ItemAllowMinCluster)
                    {
                        // A cluster reference for the lower highlight limit also turns the
                        // highlight on. Whichever of AllowMinValue and AllowMinCluster comes later
                        // decides CheckAllowMinCluster.
                        this.AllowMinCluster = pair.Value;
                        this.CheckAllowMinCluster = 1;
                        this.NUseAllowMinValue = 1;
                    }
                    else if (pair.Key == ItemAllowMinCanUse)
                    {
                        // Explicit on/off switch for the lower highlight. It overrides whatever
                        // AllowMinValue or AllowMinCluster set earlier in the text, but is itself
                        // overridden by either of those keys if they come after it.
                        this.NUseAllowMinValue = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinBackgroundColor)
                    {
                        this.NBackAllowMinValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinFontName)
                    {
                        this.NFontAllowMinValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMinFontSize)
                    {
                        // Highlight font sizes are ints. The getter turns them into text so it can
                        // write them as empty values when the highlight is off.
                        this.NSizeAllowMinValue = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinFontWeight)
                    {
                        this.NWeightAllowMinValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMinFontColor)
                    {
                        this.NColorAllowMinValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinInvalidMessage)
                    {
                        // Accepts True or False as well as an integer. Anything else, such as an
                        // empty value, becomes 0. The inner try supplies that 0 itself; without it
                        // the outer catch would leave the previous value in place instead.
                        if (pair.Value == "False")
                        {
                            this.NMessageAllowMinValue = 0;
                        }
                        else if (pair.Value == "True")
                        {
                            this.NMessageAllowMinValue = 1;
                        }
                        else
                        {
                            try
                            {
                                this.NMessageAllowMinValue = int.Parse(pair.Value);
                            }
                            catch
                            {
                                this.NMessageAllowMinValue = 0;
                            }
                        }
                    }
                    else if (pair.Key == ItemAllowMaxValue)
                    {
                        // The upper highlight limit follows the same rules as the lower one. The
                        // later of AllowMaxValue and AllowMaxCluster picks literal or cluster
                        // mode, and both keys enable the highlight.
                        this.NAllowMaxValue = pair.Value;
                        this.CheckAllowMaxCluster = 0;
                        this.NUseAllowMaxValue = 1;
                    }
                    else if (pair.Key == ItemAllowMaxCluster)
                    {
                        this.AllowMaxCluster = pair.Value;
                        this.CheckAllowMaxCluster = 1;
                        this.NUseAllowMaxValue = 1;
                    }
                    else if (pair.Key == ItemAllowMaxCanUse)
                    {
                        // Explicit on/off switch for the upper highlight, applied in text order
                        // like its lower counterpart.
                        this.NUseAllowMaxValue = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxBackgroundColor)
                    {
                        this.NBackAllowMaxValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxFontName)
                    {
                        this.NFontAllowMaxValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMaxFontSize)
                    {
                        this.NSizeAllowMaxValue = int.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxFontWeight)
                    {
                        this.NWeightAllowMaxValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMaxFontColor)
                    {
                        this.NColorAllowMaxValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxInvalidMessage)
                    {
                        // Uses the same True/False/integer handling as the lower message flag,
                        // with 0 for unreadable text.
                        if (pair.Value == "False")
                        {
                            this.NMessageAllowMaxValue = 0;
                        }
                        else if (pair.Value == "True")
                        {
                            this.NMessageAllowMaxValue = 1;
                        }
                        else
                        {
                            try
                            {
                                this.NMessageAllowMaxValue = int.Parse(pair.Value);
                            }
                            catch
                            {
                                this.NMessageAllowMaxValue = 0;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Default value.
        /// </summary>
        public double DefaultValue { get; set; }

        /// <summary>
        /// Number of decimal places.
        /// </summary>
        public int Decimal { get; set; }

        /// <summary>
        /// Zero expression.
        /// </summary>
        public int TruncateZeroMode { get; set; }

        /// <summary>
        /// Minimun value.
        /// </summary>
        public string MinimumValue { get; set; }

        /// <summary>
        /// Minimun value in cluster.
        /// </summary>
        public string MinCluster { get; set; }

        /// <summary>
        /// If "true" use cluster value.
        /// </summary>
        public int CheckMinCluster { get; set; }

        /// <summary>
        /// Maximum value.
        /// </summary>
        public string MaximumValue { get; set; }

        /// <summary>
        /// Maximum value in cluster.
        /// </summary>
        public string MaxCluster { get; set; }

        /// <summary>
        /// If "true" use cluster value.
        /// </summary>
        public int CheckMaxCluster { get; set; }

        /// <summary>
        /// Stepping value.
        /// </summary>
        public string Stepping { get; set; }

        /// <summary>
        /// If value is "false" hide percentage symbol.
        /// </summary>
        public int IsShowPercent { get; set; }

        /// <summary>
        /// If "true" use default value when opening user panel
        /// </summary>
        public int IsDefaultUseNumeric { get; set; }

        /// <summary>
        /// Default value when opening user panel
        /// </summary>
        public int IsDefaultNumeric { get; set; }

        /// <summary>
        /// Selected Value
        /// </summary>
        public string SelectedNumeric { get; set; }

        /// <summary>
        /// If value is "1", Can use buttons or keyboard at User panel
        /// </summary>
		public int CounterMode1 { get; set; }

        /// <summary>
        /// If value is "1", Can use buttons at User panel
        /// </summary>
		public int CounterMode2 { get; set; }

        /// <summary>
        /// Align Value
        /// </summary>
        public string NumericAlignValue { get; set; }

        /// <summary>
        /// Vertical Align Value
        /// </summary>
        public string NumericVerticalAlignValue { get; set; }

        /// <summary>
        /// If value is "true" use comma symbol.
        /// </summary>
        public int IsNumericComma { get; set; }

        /// <summary>
        /// Show Prefix
        /// </summary>
        public string NumericPrefix { get; set; }

        /// <summary>
        /// Show Suffix
        /// </summary>
        public string NumericSuffix { get; set; }

        /// <summary>
        /// Font Family
        /// </summary>
        public string NumericFontValue { get; set; }

        /// <summary>
        /// Font Size
        /// </summary>
        public int NumericFontSizeValue { get; set; }

        /// <summary>
        /// Font Weight
        /// </summary>
        public string NumericWeightValue { get; set; }

        /// <summary>
        /// Font Color
        /// </summary>
        public string NumericColorValue { get; set; }

        /// <summary>
        /// If "true" use auto resize fonts.
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        /// <summary>
        /// If value is "1", Use mininun value at User panel
        /// </summary>
		public int NUseAllowMinValue { get; set; }

        /// <summary>
        /// Minimun value at User panel
        /// </summary>
        public string NAllowMinValue { get; set; }

        /// <summary>
        /// Minimun value in cluster
        /// </summary>
        public string AllowMinCluster { get; set; }

        /// <summary>
        /// If "true" use cluster value
        /// </summary>
		public int CheckAllowMinCluster { get; set; }

        /// <summary>
        /// Minimun Background Color
        /// </summary>
		public string NBackAllowMinValue { get; set; }

        /// <summary>
        /// Minimun Value Font Family
        /// </summary>
		public string NFontAllowMinValue { get; set; }

        /// <summary>
        /// Minimun Value Font Size
        /// </summary>
		public int NSizeAllowMinValue { get; set; }

        /// <summary>
        /// Minimun Value Font Weight
        /// </summary>
		public string NWeightAllowMinValue { get; set; }

        /// <summary>
        /// Minimun Value Font Color
        /// </summary>
		public string NColorAllowMinValue { get; set; }

        /// <summary>
        /// If value is 1, show error message.
        /// </summary>
		public int NMessageAllowMinValue { get; set; }

        /// <summary>
        /// If value is "1", Use maximun value at User panel
        /// </summary>
		public int NUseAllowMaxValue { get; set; }

        /// <summary>
        /// Maximun value at User panel
        /// </summary>
        public string NAllowMaxValue { get; set; }

        /// <summary>
        /// Maximun value in cluster
        /// </summary>
        public string AllowMaxCluster { get; set; }

        /// <summary>
        /// If "true" use cluster value
        /// </summary>
		public int CheckAllowMaxCluster { get; set; }

        /// <summary>
        /// Maximun Value Background Color
        /// </summary>
		public string NBackAllowMaxValue { get; set; }

        /// <summary>
        /// Maximun Value Font Family
        /// </summary>
		public string NFontAllowMaxValue { get; set; }

        /// <summary>
        /// Maximun Value Font Size
        /// </summary>
		public int NSizeAllowMaxValue { get; set; }

        /// <summary>
        /// Maximun Value Font Weight
        /// </summary>
		public string NWeightAllowMaxValue { get; set; }
        /// <summary>
        /// Maximun Value Font Color
        /// </summary>
		public string NColorAllowMaxValue { get; set; }
        /// <summary>
        /// If value is 1, show error message.
        /// </summary>
		public int NMessageAllowMaxValue { get; set; }
        /// <summary>
        /// Get or set parameter to string.
        /// </summary>
        public override string ParameterText
        {
            // Validates and encodes the settings. Failure is signalled by returning the string
            // "false", so callers must compare against it before storing the result. The getter
            // writes rounded bounds and stepping back into the properties and clears unused
            // highlight style fields. Reading it therefore changes the object.
            get
            {
                // For each limit, only one of the literal value and the cluster reference
                // survives; the flag chooses which, and the other is blanked. An empty temp value
                // later means the checks and the encoded key for that side are skipped. Example:
                // CheckMaxCluster 1 gives tempMaximum "" while tempMaxCluster keeps MaxCluster.
                string tempMaximum = this.MaximumValue;
                string tempMaxCluster = this.MaxCluster;
                if (this.CheckMaxCluster == 1)
                {
                    tempMaximum = "";
                }
                else
                {
                    tempMaxCluster = "";
                }
                string tempMinimum = this.MinimumValue;
                string tempMinCluster = this.MinCluster;
                if (this.CheckMinCluster == 1)
                {
                    tempMinimum = "";
                }
                else
                {
                    tempMinCluster = "";
                }
                // tempMaxAllowMin holds the literal upper highlight limit and tempMinAllowMin the
                // literal lower one; each is blanked when its side uses a cluster.
                string tempMaxAllowMin = this.NAllowMaxValue;
                string tempAllowMaxCluster = this.AllowMaxCluster;
                if (this.CheckAllowMaxCluster == 1)
                {
                    tempMaxAllowMin = "";
                }
                else
                {
                    tempAllowMaxCluster = "";
                }
                string tempMinAllowMin = this.NAllowMinValue;
                string tempAllowMinCluster = this.AllowMinCluster;
                if (this.CheckAllowMinCluster == 1)
                {
                    tempMinAllowMin = "";
                }
                else
                {
                    tempAllowMinCluster = "";
                }

                // Decimal is checked first because every later rounding and digit count depends on
                // it. On failure this returns "false" without a dialog of its own here.
                if (!restric.NumericMax(Decimal))
                {
                    return "false";
                }

                //step max value
                if (Stepping.Split('.')[0].Replace("-", "").Length + Decimal > 15)
                {
                    // The preceding check counts the integer digits of the text, ignoring a minus
                    // sign, and adds Decimal; a total over 15 is rejected. Example: Stepping
                    // "-123.45" with Decimal 2 gives "123", and 3 + 2 = 5 passes. A 14-digit
                    // integer part with Decimal 2 gives 16 and fails.
                    MessageBox.Show(string.Format("[" + La.LblStep + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                //selected value max value
                if (IsDefaultUseNumeric == 1)
                {
                    // The selected value gets the same 15-digit limit, but only when a default
                    // value is in use, and its text is checked as entered, without rounding.
                    if (SelectedNumeric.Split('.')[0].Replace("-", "").Length + Decimal > 15)
                    {
                        MessageBox.Show(string.Format("[" + La.LblSelectedNumeric + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }

                if (!String.IsNullOrEmpty(tempMaximum))
                {
                    // The literal maximum is replaced by the text DecimalPlaces returns for
                    // Decimal places, and the digit limit is then applied to that result. With a
                    // cluster maximum this block is skipped because tempMaximum is empty.
                    this.MaximumValue = restric.DecimalPlaces(Decimal, double.Parse(this.MaximumValue), La.LblMax);
                    if (MaximumValue.Split('.')[0].Replace("-", "").Length + Decimal > 15)
                    {
                        MessageBox.Show(string.Format("[" + La.LblMax + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }
                if (!String.IsNullOrEmpty(tempMinimum))
                {
                    // The literal minimum gets the same rounding and digit limit, skipped when the
                    // minimum is a cluster reference.
                    this.MinimumValue = restric.DecimalPlaces(Decimal, double.Parse(this.MinimumValue), La.LblMin);
                    if (MinimumValue.Split('.')[0].Replace("-", "").Length + Decimal > 15)
                    {
                        MessageBox.Show(string.Format("[" + La.LblMin + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }
                if ((NUseAllowMaxValue == 1) && !String.IsNullOrEmpty(tempMaxAllowMin))
                {
                    // Highlight limits are rounded and digit-checked only when their highlight is
                    // on and a literal value is used.
                    this.NAllowMaxValue = restric.DecimalPlaces(Decimal, double.Parse(this.NAllowMaxValue), La.LblAllowMaxValue);
                    if (NAllowMaxValue.Split('.')[0].Replace("-", "").Length + Decimal > 15)
                    {
                        MessageBox.Show(string.Format("[" + La.LblAllowMaxValue + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }
                if ((NUseAllowMinValue == 1) && !String.IsNullOrEmpty(tempMinAllowMin))
                {
                    this.NAllowMinValue = restric.DecimalPlaces(Decimal, double.Parse(this.NAllowMinValue), La.LblAllowMinValue);
                    if (NAllowMinValue.Split('.')[0].Replace("-", "").Length + Decimal > 15)
                    {
                        MessageBox.Show(string.Format("[" + La.LblAllowMinValue + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }
                // With only the upper highlight on, its limit may not fall below the input
                // minimum. Example: Minimum 5 with AllowMaxValue 3 is rejected, while 5 is
                // accepted. Both values are compared after the rounding above.
                if ((NUseAllowMinValue == 0) && (NUseAllowMaxValue == 1) && !String.IsNullOrEmpty(tempMinimum) && !String.IsNullOrEmpty(tempMaxAllowMin) && (double.Parse(NAllowMaxValue) < double.Parse(MinimumValue)))
                {
                    MessageBox.Show(string.Format(La.ClusterMessage51), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // Mirror case with only the lower highlight on: the input maximum may not be below
                // the lower highlight limit. For example, Maximum 10 with AllowMinValue 12 fails.
                if ((NUseAllowMinValue == 1) && (NUseAllowMaxValue == 0) && !String.IsNullOrEmpty(tempMaximum) && !String.IsNullOrEmpty(tempMinAllowMin) && (double.Parse(MaximumValue) < double.Parse(NAllowMinValue)))
                {
                    MessageBox.Show(string.Format(La.ClusterMessage52), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // Stepping is always rounded and checked, whether the bounds are literal or not.
                // Its rounded text is written back before the count below divides by it.
                this.Stepping = restric.DecimalPlaces(Decimal, double.Parse(this.Stepping), La.LblStep);
                if (!restric.NumericMoreZero(double.Parse(this.Stepping), La.LblStep))
                {
                    return "false";
                }
                // The value-count check needs both literal bounds. With a cluster on either side
                // the span is not known here, so the check is skipped.
                if (!String.IsNullOrEmpty(tempMaximum) && !String.IsNullOrEmpty(tempMinimum))
                {
                    if (!restric.NumericComparison(double.Parse(this.MaximumValue), double.Parse(this.MinimumValue)))
                    {
                        return "false";
                    }

                    // The number of selectable values is the span divided by the step, plus one
                    // for the starting value. Example: 0 to 10 by 0.5 gives 20 + 1 = 21, which
                    // passes. 0 to 1000 by 1 gives 1001, which exceeds the 1000 limit below and
                    // shows ClusterMessage4.
                    double number = (double.Parse(this.MaximumValue) - double.Parse(this.MinimumValue)) / double.Parse(this.Stepping);

                    number++;

                    if ((number > 1000) || (number < 0))
                    {
                        MessageBox.Show(string.Format(La.ClusterMessage4), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }


                }
                // The selected value is checked only against the bounds that are literal. With
                // both cluster flags set, no branch matches and any selected value passes.
                if (IsDefaultUseNumeric == 1)
                {
                    if ((CheckMaxCluster == 0) && (CheckMinCluster == 0))
                    {
                        // Walks from the minimum to the maximum in steps and requires an exact
                        // hit, so the selected value must be both in range and on the step grid.
                        // Values are converted to decimal, so repeatedly adding a step such as 0.1
                        // stays exact. Example: 0 to 2 by 0.5 visits 0, 0.5, 1, 1.5 and 2; 1.5 is
                        // found, 1.2 is not.
                        bool isFound = false;
                        decimal TempMin = (decimal)double.Parse(this.MinimumValue);
                        decimal TempStep = (decimal)double.Parse(this.Stepping);
                        decimal TempMax = (decimal)double.Parse(this.MaximumValue);
                        decimal TempSelected = (decimal)double.Parse(this.SelectedNumeric);
                        while (TempMin <= TempMax)
                        {
                            if (TempMin == TempSelected)
                            {
                                isFound = true;
                                break;
                            }
                            TempMin += TempStep;
                        }
                        if (!isFound)
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return "false";
                        }
                    }
                    else if (CheckMaxCluster == 0 && CheckMinCluster == 1)
                    {
                        // Cluster minimum: only the literal maximum is known, so the selected
                        // value is only checked not to exceed it, and the step grid is not
                        // checked.
                        decimal TempMax = (decimal)double.Parse(this.MaximumValue);
                        decimal TempSelected = (decimal)double.Parse(this.SelectedNumeric);

                        if (TempMax < TempSelected)
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return "false";
                        }
                    }
                    else if (CheckMaxCluster == 1 && CheckMinCluster == 0)
                    {
                        // Cluster maximum: only the literal minimum is known, so the selected
                        // value is only checked not to be below it.
                        decimal TempMin = (decimal)double.Parse(this.MinimumValue);
                        decimal TempSelected = (decimal)double.Parse(this.SelectedNumeric);

                        if (TempSelected < TempMin)
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return "false";
                        }
                    }
                }

                // With both highlights on and literal, the upper highlight limit may not be below
                // the lower one. For example, AllowMinValue 8 with AllowMaxValue 2 shows
                // ClusterMessage25.
                if ((NUseAllowMinValue == 1) && (NUseAllowMaxValue == 1) && !String.IsNullOrEmpty(tempMaxAllowMin) && !String.IsNullOrEmpty(tempMinAllowMin) && (double.Parse(NAllowMaxValue) < double.Parse(NAllowMinValue)))
                {
                    MessageBox.Show(string.Format(La.ClusterMessage25), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // The lower highlight limit may not be below the input minimum; for example,
                // Minimum 0 with AllowMinValue -1 fails. The check is skipped when either side is
                // a cluster reference.
                if ((NUseAllowMinValue == 1) && !String.IsNullOrEmpty(tempMinimum) && !String.IsNullOrEmpty(tempMinAllowMin) && (double.Parse(NAllowMinValue) < double.Parse(MinimumValue)))
                {
                    MessageBox.Show(string.Format(La.ClusterMessage27), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // The upper highlight limit may not exceed the input maximum; for example, Maximum
                // 10 with AllowMaxValue 12 fails. With Minimum 0, Maximum 10 and highlights 2 to
                // 8, all three cross checks pass.
                if ((NUseAllowMaxValue == 1) && !String.IsNullOrEmpty(tempMaximum) && !String.IsNullOrEmpty(tempMaxAllowMin) && (double.Parse(MaximumValue) < double.Parse(NAllowMaxValue)))
                {
                    MessageBox.Show(string.Format(La.ClusterMessage28), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // The integer size and message values are copied to text so they can be written as
                // empty values below when their highlight is off; the int properties themselves
                // stay unchanged.
                string TempNSizeAllowMin = NSizeAllowMinValue.ToString();
                string TempNMessageAllowMin = NMessageAllowMinValue.ToString();

                string TempNSizeAllowMax = NSizeAllowMaxValue.ToString();
                string TempNMessageAllowMax = NMessageAllowMaxValue.ToString();
                string TempNBackAllowMin = this.NBackAllowMinValue;
                string TempNFontAllowMin = this.NFontAllowMinValue;
                string TempNWeightAllowMin = this.NWeightAllowMinValue;
                string TempNColorAllowMin = this.NColorAllowMinValue;
                string TempNBackAllowMax = this.NBackAllowMaxValue;
                string TempNFontAllowMax = this.NFontAllowMaxValue;
                string TempNWeightAllowMax = this.NWeightAllowMaxValue;
                string TempNColorAllowMax = this.NColorAllowMaxValue;

                // When a highlight is off, its limit, cluster, size, message and string styles
                // are written as empty values. Only the local copies are blanked, so the
                // properties keep their values after this get returns.
                if (this.NUseAllowMinValue == 0)
                {
                    tempMinAllowMin = "";
                    tempAllowMinCluster = "";
                    TempNSizeAllowMin = "";
                    TempNMessageAllowMin = "";
                    TempNBackAllowMin = "";
                    TempNFontAllowMin = "";
                    TempNWeightAllowMin = "";
                    TempNColorAllowMin = "";
                }
                if (this.NUseAllowMaxValue == 0)
                {
                    tempMaxAllowMin = "";
                    tempAllowMaxCluster = "";
                    TempNSizeAllowMax = "";
                    TempNMessageAllowMax = "";
                    TempNBackAllowMax = "";
                    TempNFontAllowMax = "";
                    TempNWeightAllowMax = "";
                    TempNColorAllowMax = "";

                }

                // The two counter flags collapse back into one number. If both are 1, CounterMode1
                // is checked first and 1 is written.
                int tempCounterMode = 0;
                if (CounterMode1 == 1)
                {
                    tempCounterMode = 1;
                }
                else if (CounterMode2 == 1)
                {
                    tempCounterMode = 2;
                }

                // Inverse of the parsing map: Top becomes 0, Center 1 and Bottom 2. Any other
                // name, including the empty default, is written as an empty value.
                string tempVarticalAlign = "";
                if (this.NumericVerticalAlignValue == "Top")
                {
                    tempVarticalAlign = "0";
                }
                else if (this.NumericVerticalAlignValue == "Center")
                {
                    tempVarticalAlign = "1";
                }
                else if (this.NumericVerticalAlignValue == "Bottom")
                {
                    tempVarticalAlign = "2";
                }

                // The two encodings differ only in whether Default and Selected are written.
                // Leaving Selected out here is what makes the setter turn IsDefaultUseNumeric off
                // when this text is read back.
                if (this.IsDefaultUseNumeric == 0)
                {
                    return MakeParameterText(
                        ItemRequired, Required,
                        ItemMaximum, tempMaximum,
                        ItemMaxCluster, tempMaxCluster,
                        ItemMinimum, tempMinimum,
                        ItemMinCluster, tempMinCluster,
                        ItemStepping, Stepping,
                        ItemDecimal, this.Decimal,
                        ItemTruncateZeroMode, this.TruncateZeroMode,
                        ItemShowPercent, this.IsShowPercent,
                        ItemCounterMode, tempCounterMode,
                        ItemAlign, this.NumericAlignValue,
                        ItemVerticalAlignment, tempVarticalAlign,
                        ItemComma, this.IsNumericComma,
                        ItemPrefix, this.NumericPrefix,
                        ItemSuffix, this.NumericSuffix,
                        ItemFont, this.NumericFontValue,
                        ItemFontSize, this.NumericFontSizeValue,
                        ItemDefaultFontSize, this.NumericFontSizeValue,
                        ItemWeight, this.NumericWeightValue,
                        ItemColor, this.NumericColorValue,
                        ItemEnableAutoFontSize, this.EnableAutoFontSize,
                        ItemLocked, this.LockedValue,
                        ItemPrefix, this.NumericPrefix,
                        ItemSuffix, this.NumericSuffix,
                        ItemAllowMinCanUse, this.NUseAllowMinValue,
                        ItemAllowMinValue, tempMinAllowMin,
                        ItemAllowMinCluster, tempAllowMinCluster,
                        ItemAllowMinBackgroundColor, TempNBackAllowMin,
                        ItemAllowMinFontName, TempNFontAllowMin,
                        ItemAllowMinFontSize, TempNSizeAllowMin,
                        ItemAllowMinFontWeight, TempNWeightAllowMin,
                        ItemAllowMinFontColor, TempNColorAllowMin,
                        ItemAllowMinInvalidMessage, TempNMessageAllowMin,
                        ItemAllowMaxCanUse, this.NUseAllowMaxValue,
                        ItemAllowMaxValue, tempMaxAllowMin,
                        ItemAllowMaxCluster, tempAllowMaxCluster,
                        ItemAllowMaxBackgroundColor, TempNBackAllowMax,
                        ItemAllowMaxFontName, TempNFontAllowMax,
                        ItemAllowMaxFontSize, TempNSizeAllowMax,
                        ItemAllowMaxFontWeight, TempNWeightAllowMax,
                        ItemAllowMaxFontColor, TempNColorAllowMax,
                        ItemAllowMaxInvalidMessage, TempNMessageAllowMax);

                }
                else
                {
                    // Writes the same pairs plus Default and Selected. Selected is written as
                    // entered, since only bounds, highlight limits and Stepping are rounded above.
                    return MakeParameterText(
                        ItemRequired, Required,
                        ItemMaximum, tempMaximum,
                        ItemMaxCluster, tempMaxCluster,
                        ItemMinimum, tempMinimum,
                        ItemMinCluster, tempMinCluster,
                        ItemStepping, this.Stepping,
                        ItemDecimal, this.Decimal,
                        ItemTruncateZeroMode, this.TruncateZeroMode,
                        ItemShowPercent, this.IsShowPercent,
                        ItemDefault, this.IsDefaultNumeric,
                        ItemSelected, this.SelectedNumeric,
                        ItemCounterMode, tempCounterMode,
                        ItemAlign, this.NumericAlignValue,
                        ItemVerticalAlignment, tempVarticalAlign,
                        ItemComma, this.IsNumericComma,
                        ItemPrefix, this.NumericPrefix,
                        ItemSuffix, this.NumericSuffix,
                        ItemFont, this.NumericFontValue,
                        ItemFontSize, this.NumericFontSizeValue,
                        ItemDefaultFontSize, this.NumericFontSizeValue,
                        ItemWeight, this.NumericWeightValue,
                        ItemColor, this.NumericColorValue,
                        ItemEnableAutoFontSize, this.EnableAutoFontSize,
                        ItemLocked, this.LockedValue,
                        ItemAllowMinCanUse, this.NUseAllowMinValue,
                        ItemAllowMinValue, tempMinAllowMin,
                        ItemAllowMinCluster, tempAllowMinCluster,
                        ItemAllowMinBackgroundColor, TempNBackAllowMin,
                        ItemAllowMinFontName, TempNFontAllowMin,
                        ItemAllowMinFontSize, TempNSizeAllowMin,
                        ItemAllowMinFontWeight, TempNWeightAllowMin,
                        ItemAllowMinFontColor, TempNColorAllowMin,
                        ItemAllowMinInvalidMessage, TempNMessageAllowMin,
                        ItemAllowMaxCanUse, this.NUseAllowMaxValue,
                        ItemAllowMaxValue, tempMaxAllowMin,
                        ItemAllowMaxCluster, tempAllowMaxCluster,
                        ItemAllowMaxBackgroundColor, TempNBackAllowMax,
                        ItemAllowMaxFontName, TempNFontAllowMax,
                        ItemAllowMaxFontSize, TempNSizeAllowMax,
                        ItemAllowMaxFontWeight, TempNWeightAllowMax,
                        ItemAllowMaxFontColor, TempNColorAllowMax,
                        ItemAllowMaxInvalidMessage, TempNMessageAllowMax);
                }
            }
            // Applies a parameter text on top of the current values. Unlike the constructor, it
            // does not restore defaults first, so a key absent from the text keeps the value
            // already on the object. The exceptions are the alignment reset at the start and the
            // flag resets after the loop.
            set
            {
                // Vertical alignment is cleared first, so a text without that key ends up with no
                // alignment rather than the previous one.
                this.NumericVerticalAlignValue = "";
                foreach (var pair in ParseParameterText(value))
                {
                    // One try per pair, so an unreadable number skips only its own key and leaves
                    // that property as it was before the set.
                    try
                    {
                        if (pair.Key == ItemMaximum)
                        {
                            this.MaximumValue = pair.Value;
                            this.CheckMaxCluster = 0;
                        }
                        else if (pair.Key == ItemMaxCluster)
                        {
                            this.MaxCluster = pair.Value;
                            this.CheckMaxCluster = 1;
                        }
                        else if (pair.Key == ItemMinimum)
                        {
                            this.MinimumValue = pair.Value;
                            this.CheckMinCluster = 0;
                        }
                        else if (pair.Key == ItemMinCluster)
                        {
                            this.MinCluster = pair.Value;
                            this.CheckMinCluster = 1;
                        }
                        else if (pair.Key == ItemStepping)
                        {
                            this.Stepping = pair.Value;
                        }
                        else if (pair.Key == ItemDecimal)
                        {
                            this.Decimal = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemTruncateZeroMode)
                        {
                            this.TruncateZeroMode = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemRequired)
                        {
                            this.Required = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemShowPercent)
                        {
                            this.IsShowPercent = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemDefault)
                        {
                            this.IsDefaultNumeric = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemSelected)
                        {
                            this.SelectedNumeric = pair.Value;
                            // As in the constructor, a Selected key turns the default value on.
                            // The check after the loop turns it off when the key is absent.
                            this.IsDefaultUseNumeric = 1;
                        }
                        else if (pair.Key == ItemCounterMode)
                        {
                            // Counter mode uses the same two-flag mapping as the constructor: 1
                            // and 2 pick a flag, and other numbers clear both.
                            int tempCounterMode = int.Parse(pair.Value);
                            if (tempCounterMode == 1)
                            {
                                this.CounterMode1 = 1;
                                this.CounterMode2 = 0;
                            }
                            else if (tempCounterMode == 2)
                            {
                                this.CounterMode1 = 0;
                                this.CounterMode2 = 1;
                            }
                            else
                            {
                                this.CounterMode1 = 0;
                                this.CounterMode2 = 0;
                            }
                        }
                        else if (pair.Key == ItemAlign)
                        {
                            this.NumericAlignValue = pair.Value;
                        }
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            if (pair.Value == "0")
                            {
                                this.NumericVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                this.NumericVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                this.NumericVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.NumericVerticalAlignValue = "";
                            }
                        }
                        else if (pair.Key == ItemComma)
                        {
                            this.IsNumericComma = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemPrefix)
                        {
                            this.NumericPrefix = pair.Value;
                        }
                        else if (pair.Key == ItemSuffix)
                        {
                            this.NumericSuffix = pair.Value;
                        }
                        else if (pair.Key == ItemFont)
                        {
                            this.NumericFontValue = pair.Value;
                        }
                        else if (pair.Key == ItemFontSize)
                        {
                            this.NumericFontSizeValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemWeight)
                        {
                            this.NumericWeightValue = pair.Value;
                        }
                        else if (pair.Key == ItemColor)
                        {
                            this.NumericColorValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemLocked)
                        {
                            this.LockedValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMinValue)
                        {
                            this.NAllowMinValue = pair.Value;
                            this.CheckAllowMinCluster = 0;
                            // Literal or cluster limit keys switch the lower highlight on; the
                            // Contains check after the loop switches it off when neither key is
                            // present.
                            this.NUseAllowMinValue = 1;
                        }
                        else if (pair.Key == ItemAllowMinCluster)
                        {
                            this.AllowMinCluster = pair.Value;
                            this.CheckAllowMinCluster = 1;
                            this.NUseAllowMinValue = 1;
                        }
                        else if (pair.Key == ItemAllowMinCanUse)
                        {
                            // Applied in text order, so this can override or be overridden by the
                            // limit keys around it.
                            this.NUseAllowMinValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinBackgroundColor)
                        {
                            this.NBackAllowMinValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinFontName)
                        {
                            this.NFontAllowMinValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMinFontSize)
                        {
                            this.NSizeAllowMinValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinFontWeight)
                        {
                            this.NWeightAllowMinValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMinFontColor)
                        {
                            this.NColorAllowMinValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinInvalidMessage)
                        {
                            // Unreadable text falls back to 0 inside the inner try instead of
                            // keeping the old value.
                            if (pair.Value == "False")
                            {
                                this.NMessageAllowMinValue = 0;
                            }
                            else if (pair.Value == "True")
                            {
                                this.NMessageAllowMinValue = 1;
                            }
                            else
                            {
                                try
                                {
                                    this.NMessageAllowMinValue = int.Parse(pair.Value);
                                }
                                catch
                                {
                                    this.NMessageAllowMinValue = 0;
                                }
                            }
                        }
                        else if (pair.Key == ItemAllowMaxValue)
                        {
                            this.NAllowMaxValue = pair.Value;
                            this.CheckAllowMaxCluster = 0;
                            this.NUseAllowMaxValue = 1;
                        }
                        else if (pair.Key == ItemAllowMaxCluster)
                        {
                            this.AllowMaxCluster = pair.Value;
                            this.CheckAllowMaxCluster = 1;
                            this.NUseAllowMaxValue = 1;
                        }
                        else if (pair.Key == ItemAllowMaxCanUse)
                        {
                            this.NUseAllowMaxValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxBackgroundColor)
                        {
                            this.NBackAllowMaxValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxFontName)
                        {
                            this.NFontAllowMaxValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMaxFontSize)
                        {
                            this.NSizeAllowMaxValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxFontWeight)
                        {
                            this.NWeightAllowMaxValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMaxFontColor)
                        {
                            this.NColorAllowMaxValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxInvalidMessage)
                        {
                            // Same fallback to 0 for the upper message flag.
                            if (pair.Value == "False")
                            {
                                this.NMessageAllowMaxValue = 0;
                            }
                            else if (pair.Value == "True")
                            {
                                this.NMessageAllowMaxValue = 1;
                            }
                            else
                            {
                                try
                                {
                                    this.NMessageAllowMaxValue = int.Parse(pair.Value);
                                }
                                catch
                                {
                                    this.NMessageAllowMaxValue = 0;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // After parsing, features whose keys are missing are switched off: prefix and
                // suffix are cleared and the default value is disabled. The test is a plain
                // substring search of the raw text for the key followed by "=".
                if (!value.Contains(ItemPrefix + "="))
                {
                    this.NumericPrefix = "";
                }
                if (!value.Contains(ItemSuffix + "="))
                {
                    this.NumericSuffix = "";
                }
                if (!value.Contains(ItemSelected + "="))
                {
                    this.IsDefaultUseNumeric = 0;
                }
                // Each highlight stays on only if its literal or cluster limit key is present. For
                // example, a text with AllowMinCanUse=1 but no AllowMinValue or AllowMinCluster
                // leaves the lower highlight off.
                if (!value.Contains(ItemAllowMinValue + "=") && !value.Contains(ItemAllowMinCluster + "="))
                {
                    this.NUseAllowMinValue = 0;
                }
                if (!value.Contains(ItemAllowMaxValue + "=") && !value.Contains(ItemAllowMaxCluster + "="))
                {
                    this.NUseAllowMaxValue = 0;
                }
            }
        }

        /// <summary>
        /// The same as this.ClusterType
        /// </summary>
        public override ClusterType ClusterType
        {
            // Always reports Numeric, whatever the parameter text contains.
            get { return ClusterType.Numeric; }
        }
    }
}
