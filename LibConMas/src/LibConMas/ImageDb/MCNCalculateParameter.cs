/*
 * Holds the settings of a form field of total type or denominator type, and converts them to and
 * from key=value parameter text. The getter checks the minimum and maximum before writing
 * anything. On failure it may show a message box and returns the string "false" instead of the
 * text, so callers must test for that. Each bound is written either as a number or as a MaxCluster
 * or MinCluster value, chosen by CheckMaxCluster and CheckMinCluster. The ParameterText setter and
 * the constructor both parse the text, but the constructor empties the label lists while the
 * setter keeps them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;



namespace LibConMas.ImageDb
{
    public class MCNCalculateParameter : ClusterParameter
    {
        /// <summary>
        /// Key names shared by the getter and both parsers; changing one changes the stored format.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemMinimum = "Minimum";
        public static readonly string ItemMinCluster = "MinCluster";
        public static readonly string ItemMaximum = "Maximum";
        public static readonly string ItemMaxCluster = "MaxCluster";
        public static readonly string ItemDecimal = "Decimal";
        public static readonly string ItemTruncateZeroMode = "TruncateZeroMode";
        public static readonly string ItemGroup = "Group";
        public static readonly string ItemTotalLabels = "TotalLabels";
        public static readonly string ItemDenominatorLabel = "DenominatorLabel";
        public static readonly string ItemOutsideLabels = "OutsideLabels";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemComma = "Comma";
        public static readonly string ItemPrefix = "Prefix";
        public static readonly string ItemSuffix = "Suffix";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemLocked = "Locked";
        public static readonly string ItemValidation = "Validation";

        /// <summary>
        /// Number of decimal places; the getter adds it to the integer digit count of each bound in
        /// its 15-digit check.
        /// </summary>
        public int MCNCalculateDecimal { get; set; }

        public int TruncateZeroMode { get; set; }

        /// <summary>
        /// Kept as text and only parsed with Double.Parse when the getter compares it with the
        /// maximum.
        /// </summary>
        public string MCNCalculateMinimumValue { get; set; }

        public string MinCluster { get; set; }

        /// <summary>
        /// 1 means MinCluster is written and the numeric minimum is blanked; 0 means the reverse.
        /// The parsers set it from whichever of Minimum and MinCluster they read last.
        /// </summary>
        public int CheckMinCluster { get; set; }

        public string MCNCalculateMaximumValue { get; set; }

        public string MaxCluster { get; set; }

        /// <summary>
        /// Same rule as CheckMinCluster, for MaxCluster and the numeric maximum.
        /// </summary>
        public int CheckMaxCluster { get; set; }

        /// <summary>
        /// Holds a LanguageFile label, LblTotalType or LblDenominatorType, which decides which
        /// label lists the getter clears.
        /// </summary>
        public string MCNCalculateTypeValue { get; set; }

        public string MCNCalculateGroupValue { get; set; }

        public string MCNCalculateTotalLabelsValue { get; set; }

        public string MCNCalculateDenominatorLabelValue { get; set; }

        public string MCNCalculateOutsideLabelsValue { get; set; }

        /// <summary>
        /// Holds a localized label, while the text stores Strict or Signal.
        /// </summary>
        public string MCNCalculateValidationValue { get; set; }

        public string MCNCalculateAlignValue { get; set; }

        public string MCNCalculateVerticalAlignValue { get; set; }

        public int IsMCNCalculateComma { get; set; }

        /// <summary>
        /// The setter resets Prefix and Suffix to empty when the text has no such key.
        /// </summary>
        public string MCNCalculatePrefix { get; set; }

        public string MCNCalculateSuffix { get; set; }

        public string MCNCalculateFontValue { get; set; }

        public int MCNCalculateFontSizeValue { get; set; }

        public string MCNCalculateWeightValue { get; set; }

        public string MCNCalculateColorValue { get; set; }

        public int EnableAutoFontSize { get; set; }

        public string MCNCalculateName { get; set; }

        /// <summary>
        /// Public field holding the Locked value as it was read.
        /// </summary>
        public string LockedValue;

        LanguageFile La = new LanguageFile();
        /// <summary>
        /// Used only by the getter, to compare the maximum with the minimum.
        /// </summary>
        ClusterRestriction restric = new ClusterRestriction();

        public override string ParameterText
        {
            get
            {
                this.MCNCalculateMaximumValue = MCNCalculateMaximumValue;
                this.MCNCalculateMinimumValue = MCNCalculateMinimumValue;
                // Exactly one of max and maxC stays non-empty for the text: with CheckMaxCluster
                // at 1 the number is blanked, otherwise the cluster value is.
                String max = this.MCNCalculateMaximumValue;
                String maxC = this.MaxCluster;
                if (this.CheckMaxCluster == 1){
                    max = "";
                }else{
                    maxC = "";
                }
                String min = this.MCNCalculateMinimumValue;
                String minC = this.MinCluster;
                if (this.CheckMinCluster == 1) {
                    min = "";
                } else {
                    minC = "";
                }

                //MCN、最大値が15桁を超える場合エラー
                if( !String.IsNullOrEmpty(min) &&
                    (this.MCNCalculateMinimumValue.Split('.')[0].Replace("-", "").Length) + this.MCNCalculateDecimal > 15 ){
                    // The check counts the minimum's integer digits, ignoring the minus sign, and
                    // adds the decimal places. "-1234567890123" with Decimal 3 gives 13 + 3 = 16,
                    // which is over 15 and fails; with Decimal 2 it gives 15 and passes.
                    MessageBox.Show(string.Format("[" + La.LblMin + "]\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // The literal string "false" replaces the parameter text, so a caller has to
                    // test for it before storing the result.
                    return "false";
                }
                if( !String.IsNullOrEmpty(max) &&
                    (this.MCNCalculateMaximumValue.Split('.')[0].Replace("-", "").Length) + this.MCNCalculateDecimal > 15 ){
                    MessageBox.Show(string.Format("[" + La.LblMax + "]\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return "false";
                }

                // Both bounds go through Double.Parse, which throws FormatException on non-numeric
                // text, and nothing in this getter catches it. If NumericComparison returns false,
                // this getter returns "false" without showing a message of its own.
                if (!String.IsNullOrEmpty(max) && !String.IsNullOrEmpty(min) &&
                    !restric.NumericComparison(Double.Parse(this.MCNCalculateMaximumValue), Double.Parse(this.MCNCalculateMinimumValue) )) {
                    return "false";
                }

                // Validationはリソース文字列が入っているので本来の値を入れる
                string validationValue;
                // Any label other than the Strict one, including null, is written as Signal.
                if (this.MCNCalculateValidationValue == La.LblValidationStrict){
                    validationValue = "Strict";
                }else{
                    validationValue = "Signal";
                }

                // Reading the text also changes this object: total type empties the outside and
                // denominator labels, denominator type empties the total labels, and any other
                // type clears nothing.
                if (this.MCNCalculateTypeValue == La.LblTotalType) {
                    this.MCNCalculateOutsideLabelsValue = "";
                    this.MCNCalculateDenominatorLabelValue = "";
                } else if(this.MCNCalculateTypeValue == La.LblDenominatorType) {
                    this.MCNCalculateTotalLabelsValue = "";
                }

                //MCNCalculateVerticalAlignValueには最後に使っていた値が入ってしまっているため「""」で初期化。
                string verticalAlignValue = "";
                // Same mapping as for reading, Top, Center and Bottom to 0, 1 and 2; anything else
                // is written as empty.
                if (this.MCNCalculateVerticalAlignValue == "Top")
                    verticalAlignValue = "0";
                else if (this.MCNCalculateVerticalAlignValue == "Center")
                    verticalAlignValue = "1";
                else if (this.MCNCalculateVerticalAlignValue == "Bottom")
                    verticalAlignValue = "2";

                // FontSize is written twice, under FontSize and DefaultFontSize, but the parsers
                // read only FontSize.
                return base.MakeParameterText(new object[]{
                    ItemRequired, this.Required,
                    ItemMaximum, max,
                    ItemMaxCluster, maxC,
                    ItemMinimum, min,
                    ItemMinCluster, minC,
                    ItemDecimal, this.MCNCalculateDecimal,
                    ItemTruncateZeroMode, this.TruncateZeroMode,
                    ItemValidation, validationValue,
                    ItemGroup, this.MCNCalculateGroupValue,
                    ItemTotalLabels, this.MCNCalculateTotalLabelsValue,
                    ItemDenominatorLabel, this.MCNCalculateDenominatorLabelValue,
                    ItemOutsideLabels, this.MCNCalculateOutsideLabelsValue,
                    ItemAlign, this.MCNCalculateAlignValue,
                    ItemVerticalAlignment, verticalAlignValue,
                    ItemComma, this.IsMCNCalculateComma,
                    ItemPrefix, this.MCNCalculatePrefix,
                    ItemSuffix, this.MCNCalculateSuffix,
                    ItemFont, this.MCNCalculateFontValue,
                    ItemFontSize, this.MCNCalculateFontSizeValue,
                    ItemDefaultFontSize, this.MCNCalculateFontSizeValue,
                    ItemWeight, this.MCNCalculateWeightValue,
                    ItemColor, this.MCNCalculateColorValue,
                    ItemEnableAutoFontSize, this.EnableAutoFontSize,
                    ItemLocked,this.LockedValue
                });
            }

            set
            {
                //MCNCalculateVerticalAlignValueには最後に使っていた値が入ってしまっているため「""」で初期化。
                this.MCNCalculateVerticalAlignValue = "";
                // Keys are applied in text order. When both Maximum and MaxCluster appear, the
                // later one decides CheckMaxCluster; the same holds for the minimum and for the
                // TotalLabels and DenominatorLabel keys that set the type.
                foreach (KeyValuePair<string, string> pairs in ParseParameterText(value))
                {
                    try
                    {
                        if (pairs.Key == ItemRequired)
                        {
                            this.Required = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemMaximum)
                        {
                            this.MCNCalculateMaximumValue = pairs.Value;
                            this.CheckMaxCluster = 0;
                        }
                        else if (pairs.Key == ItemMaxCluster)
                        {
                            this.MaxCluster = pairs.Value;
                            this.CheckMaxCluster = 1;
                        }
                        else if (pairs.Key == ItemMinimum)
                        {
                            this.MCNCalculateMinimumValue = pairs.Value;
                            this.CheckMinCluster = 0;
                        }
                        else if (pairs.Key == ItemMinCluster)
                        {
                            this.MinCluster = pairs.Value;
                            this.CheckMinCluster = 1;
                        }
                        else if (pairs.Key == ItemDecimal)
                        {
                            this.MCNCalculateDecimal = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemTruncateZeroMode)
                        {
                            this.TruncateZeroMode = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemGroup)
                        {
                            this.MCNCalculateGroupValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemTotalLabels)
                        {
                            this.MCNCalculateTotalLabelsValue = pairs.Value;
                            this.MCNCalculateTypeValue = La.LblTotalType;
                        }
                        else if (pairs.Key == ItemDenominatorLabel)
                        {
                            this.MCNCalculateDenominatorLabelValue = pairs.Value;
                            this.MCNCalculateTypeValue = La.LblDenominatorType;
                        }
                        else if (pairs.Key == ItemOutsideLabels)
                        {
                            this.MCNCalculateOutsideLabelsValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemAlign)
                        {
                            this.MCNCalculateAlignValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemVerticalAlignment)
                        {
                            if (pairs.Value == "0")
                                this.MCNCalculateVerticalAlignValue = "Top";
                            else if (pairs.Value == "2")
                                this.MCNCalculateVerticalAlignValue = "Bottom";
                            else if (pairs.Value == "1")
                                this.MCNCalculateVerticalAlignValue = "Center";
                            else
                                this.MCNCalculateVerticalAlignValue = "";
                        }
                        else if (pairs.Key == ItemComma)
                        {
                            this.IsMCNCalculateComma = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemPrefix)
                        {
                            this.MCNCalculatePrefix = pairs.Value;
                        }
                        else if (pairs.Key == ItemSuffix)
                        {
                            this.MCNCalculateSuffix = pairs.Value;
                        }
                        else if (pairs.Key == ItemFont)
                        {
                            this.MCNCalculateFontValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemFontSize)
                        {
                            this.MCNCalculateFontSizeValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemWeight)
                        {
                            this.MCNCalculateWeightValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemColor)
                        {
                            this.MCNCalculateColorValue = base.ColorToString(pairs.Value);
                        }
                        else if (pairs.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemLocked)
                        {
                            this.LockedValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemValidation)
                        {
                            // Validationにはリソース文字列を入れないといけない
                            if (pairs.Value == "Signal"){
                                // Any value other than Signal or Strict leaves the validation
                                // label unchanged.
                                this.MCNCalculateValidationValue = La.LblValidationSignal;
                            }else if (pairs.Value == "Strict"){
                                this.MCNCalculateValidationValue = La.LblValidationStrict;
                            }
                        }
                    }
                    catch
                    {
                        // A parse failure skips only this key; the rest of the text is still read.
                        ; //握りつぶす
                    }
                }
                // Prefix、Suffixが元々ない場合空欄をセット
                if(!value.Contains(ItemPrefix + "=")){
                    // The check searches the raw text for "Prefix=", so a prefix from an earlier
                    // state is cleared when the new text has none. The constructor does not do
                    // this and leaves the property null instead.
                    this.MCNCalculatePrefix = "";
                }
                if (!value.Contains(ItemSuffix + "=")){
                    this.MCNCalculateSuffix = "";
                }
            }
        }

        /// <summary>
        /// Empty input gives defaults. Other input is parsed by the setter's rules, except that the
        /// label lists are set empty while their keys still fix the type.
        /// </summary>
        public MCNCalculateParameter(string inputParameter)
        {
            // Set before the branch, so parsed texts without the key still have auto font size on.
            this.EnableAutoFontSize = 1;
            if (inputParameter == "")
            {//新規
                this.Required = 0;
                // The defaults have nine integer digits, so they pass the getter's 15-digit check
                // for up to 6 decimal places: 9 + 6 = 15.
                this.MCNCalculateMinimumValue = "-999999999";
                this.MCNCalculateMaximumValue = "999999999";
                this.MinCluster = "";
                this.MaxCluster = "";
                this.CheckMaxCluster = 0;
                this.CheckMinCluster = 0;
                this.MCNCalculateDecimal = 0;
                this.TruncateZeroMode = 0;
                // A new field starts as total type, with Signal validation and both bounds
                // numeric.
                this.MCNCalculateTypeValue = La.LblTotalType;
                this.MCNCalculateGroupValue = "";
                this.MCNCalculateTotalLabelsValue = "";
                this.MCNCalculateDenominatorLabelValue = "";
                this.MCNCalculateOutsideLabelsValue = "";
                this.MCNCalculateAlignValue = "Center";
                this.MCNCalculateVerticalAlignValue = "";
                this.IsMCNCalculateComma = 0;
                this.MCNCalculatePrefix = "";
                this.MCNCalculateSuffix = "";
                this.MCNCalculateFontValue = "Arial";
                this.MCNCalculateFontSizeValue = 30;
                this.MCNCalculateWeightValue = "Normal";
                this.MCNCalculateColorValue = "Black";
                this.MCNCalculateValidationValue = La.LblValidationSignal;
                this.LockedValue = "";
            }
            else
            {//既存
                //MCNCalculateVerticalAlignValueには最後に使っていた値が入ってしまっているため「""」で初期化。
                this.MCNCalculateVerticalAlignValue = "";
                // Settings missing from the text keep type defaults. Integers are 0 and strings
                // are null, including Prefix, Suffix and the cluster values. Both Check flags stay
                // 0 unless a cluster key is read.
                foreach (KeyValuePair<string, string> pairs in base.ParseParameterText(inputParameter))
                {
                    try
                    {
                        if (pairs.Key == ItemRequired)
                        {
                            this.Required = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemMaximum)
                        {
                            this.MCNCalculateMaximumValue = pairs.Value;
                            this.CheckMaxCluster = 0;
                        }
                        else if (pairs.Key == ItemMaxCluster)
                        {
                            this.MaxCluster = pairs.Value;
                            this.CheckMaxCluster = 1;
                        }
                        else if (pairs.Key == ItemMinimum)
                        {
                            this.MCNCalculateMinimumValue = pairs.Value;
                            this.CheckMinCluster = 0;
                        }
                        else if (pairs.Key == ItemMinCluster)
                        {
                            this.MinCluster = pairs.Value;
                            this.CheckMinCluster = 1;
                        }
                        else if (pairs.Key == ItemDecimal)
                        {
                            this.MCNCalculateDecimal = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemTruncateZeroMode)
                        {
                            this.TruncateZeroMode = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemGroup)
                        {
                            this.MCNCalculateGroupValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemTotalLabels)
                        {
                            // The label value from the text is dropped and only the type is kept,
                            // unlike the ParameterText setter, which stores the value.
                            this.MCNCalculateTotalLabelsValue = "";
                            this.MCNCalculateTypeValue = La.LblTotalType;
                        }
                        else if (pairs.Key == ItemDenominatorLabel)
                        {
                            this.MCNCalculateDenominatorLabelValue = "";
                            this.MCNCalculateTypeValue = La.LblDenominatorType;
                        }
                        else if (pairs.Key == ItemOutsideLabels)
                        {
                            // Outside labels are likewise emptied rather than taken from the text.
                            this.MCNCalculateOutsideLabelsValue = "";
                        }
                        else if (pairs.Key == ItemAlign)
                        {
                            this.MCNCalculateAlignValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemVerticalAlignment)
                        {
                            if (pairs.Value == "0")
                                this.MCNCalculateVerticalAlignValue = "Top";
                            else if (pairs.Value == "2")
                                this.MCNCalculateVerticalAlignValue = "Bottom";
                            else if (pairs.Value == "1")
                                this.MCNCalculateVerticalAlignValue = "Center";
                            else
                                this.MCNCalculateVerticalAlignValue = "";
                        }
                        else if (pairs.Key == ItemComma)
                        {
                            this.IsMCNCalculateComma = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemPrefix)
                        {
                            this.MCNCalculatePrefix = pairs.Value;
                        }
                        else if (pairs.Key == ItemSuffix)
                        {
                            this.MCNCalculateSuffix = pairs.Value;
                        }
                        else if (pairs.Key == ItemFont)
                        {
                            this.MCNCalculateFontValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemFontSize)
                        {
                            this.MCNCalculateFontSizeValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemWeight)
                        {
                            this.MCNCalculateWeightValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemColor)
                        {
                            this.MCNCalculateColorValue = base.ColorToString(pairs.Value);
                        }
                        else if (pairs.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemLocked)
                        {
                            this.LockedValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemValidation)
                        {
                            // Validationにはリソース文字列を入れないといけない
                            if (pairs.Value == "Signal"){
                                this.MCNCalculateValidationValue = La.LblValidationSignal;
                            }else if (pairs.Value == "Strict"){
                                this.MCNCalculateValidationValue = La.LblValidationStrict;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        public override ClusterType ClusterType
        {
            get
            {
                return (ClusterType.MCNCalculate);
            }
        }
    }
}
