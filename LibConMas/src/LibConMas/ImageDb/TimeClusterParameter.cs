/*
 * Holds the settings of a time-entry cluster and converts them to and from the key/value parameter
 * text through the base class's ParseParameterText and MakeParameterText. The constructor either
 * fills fixed defaults for an empty string or parses the text, and the ParameterText setter parses
 * the same keys the same way, updating only those present. The getter writes every setting back in
 * a fixed key order, turning vertical alignment names into digits and the auto-input mode into its
 * enum number. FirstOnly's value 2 is read as 0 and 0 is written as 2, so both stand for one
 * setting.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// 日時クラスタのパラメータを表すクラス。
    /// </summary>
    public class TimeClusterParameter : ClusterParameter
    {

        /// <summary>
        /// Key names in the parameter text; the parser and the getter compare and emit these exact,
        /// case-sensitive strings, so renaming one breaks reading of text already saved.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemAutoInput = "AutoInput";
        public static readonly string ItemDateFormat = "DateFormat";
        public static readonly string ItemFirstOnly = "FirstOnly";
        public static readonly string ItemEditable = "Editable";
        public static readonly string ItemConfirmDialog = "ConfirmDialog";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        /// <summary>
        /// DefaultFontSize is only written, carrying the same number as FontSize; the parsing code
        /// has no branch for it, so its value in incoming text is ignored.
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";  // 存在しない場合有効とみなす
        public static readonly string ItemLocked = "Locked";
        /// <summary>
        /// Raw text of the Locked key, kept and written back unchanged; empty in the defaults.
        /// </summary>
        public string LockedValue;

        /// <summary>
        /// An empty string gives a complete set of defaults; any other text is parsed, and settings
        /// whose keys are missing keep their type defaults (null strings, zero numbers,
        /// AutoInputType.off) rather than the values listed below.
        /// </summary>
        public TimeClusterParameter(string inputParameter)
        {
            // Set before either path so that text without EnableAutoFontSize still counts as
            // enabled, as the key's own note requires.
            EnableAutoFontSize = 1;
            if (inputParameter == "")
            {
                this.Required = 0;
                this.AutoInputDate = AutoInputType.off;
                // 2 is the written form of the FirstOnly setting that the parser reads as 0; the
                // getter turns 0 back into 2, so either value gives the same saved text.
                this.TimeFirstOnlyValue = 2;
                this.TimeDialogValue = 0;
                this.TimeTapEditValue = 0;
                this.TimeFormatValue = "HH:mm";
                this.TimeAlignValue = "Left";
                this.TimeFontValue = "Arial";
                // An empty vertical alignment means none is set; the getter writes it as an empty
                // value.
                this.TimeVerticalAlignValue = "";
                this.TimeFontSizeValue = 30;
                this.TimeWeightValue = "Normal";
                this.TimeColorValue = "Black";
                this.LockedValue = "";
            }
            else
            {
                SetTimeParameter(inputParameter);
            }
        }

        /// <summary>
        /// Parses the text with the same rules as the ParameterText setter, so a change to one
        /// branch must be made in both to keep the constructor and the setter in agreement.
        /// </summary>
        private void SetTimeParameter(string input)
        {
            //時間クラスタ テキストから生成
            this.TimeVerticalAlignValue = "";
            // Each item carries a Key and a Value string; unknown keys fall through every branch
            // and are ignored.
            var items = ParseParameterText(input);
                foreach (var item in items)
                {
                    // The try sits inside the loop, so a value that fails to parse skips only its
                    // own item and leaves that setting unchanged while later items are still read.
                    try
                    {
                        if (item.Key == ItemRequired)
                        {
                            this.Required = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemAutoInput)
                        {
                            // Only the exact strings 0 to 3 are accepted, because Enum.Parse on a
                            // numeric string such as 7 returns an undefined enum value without
                            // error; the FormatException is swallowed by the catch below, keeping
                            // the previous mode.
                            if (item.Value != "0"
                                && item.Value != "1"
                                && item.Value != "2" 
                                && item.Value != "3")
                            {
                                throw new System.FormatException(ItemAutoInput);
                            }
                            this.AutoInputDate = (AutoInputType)System.Enum.Parse(typeof(AutoInputType), item.Value);
                        }
                        else if (item.Key == ItemFirstOnly)
                        {
                            // Example: FirstOnly=2 in the text stores 0 here, and the getter later
                            // emits 2 again, so the two values round-trip to the same text.
                            TimeFirstOnlyValue = int.Parse(item.Value);
                            if (TimeFirstOnlyValue == 2) { TimeFirstOnlyValue = 0; } //未検品で入力できないバグ対応のため
                        }
                        else if (item.Key == ItemConfirmDialog)
                        {
                            TimeDialogValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemEditable)
                        {
                            TimeTapEditValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemDateFormat)
                        {
                            TimeFormatValue = item.Value;
                        }
                        else if (item.Key == ItemAlign)
                        {
                            TimeAlignValue = item.Value;
                        }
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            // The text stores digits (0 Top, 1 Center, 2 Bottom) while the
                            // property holds names; any other value, including an empty one,
                            // clears the alignment.
                            if (item.Value == "0")
                            {
                                TimeVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                TimeVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                TimeVerticalAlignValue = "Center";
                            }
                            else
                            {
                                TimeVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == ItemFont)
                        {
                            TimeFontValue = item.Value;
                        }
                        else if (item.Key == ItemFontSize)
                        {
                            // A non-numeric font size throws inside int.Parse and leaves the
                            // previous size in place.
                            TimeFontSizeValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemWeight)
                        {
                            TimeWeightValue = item.Value;
                        }
                        else if (item.Key == ItemColor)
                        {
                            // The colour is passed through the base class's ColorToString before
                            // being stored, so TimeColorValue holds its result rather than the raw
                            // text.
                            TimeColorValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemLocked)
                        {
                            // Locked is kept as raw text with no validation.
                            LockedValue = item.Value;
                        }
                    }
                    catch
                    {
                    }
                }
        }

        /// <summary>
        /// 表記を取得・設定します。
        /// </summary>
        public string TimeFormatValue { get; set; }
        /// <summary>
        /// 横位置を取得・設定します。
        /// </summary>
        public string TimeAlignValue { get; set; }
        /// <summary>
        /// 縦位置を取得・設定します。
        /// </summary>
        public string TimeVerticalAlignValue { get; set; }
        /// <summary>
        /// フォントを取得・設定します。
        /// </summary>
        public string TimeFontValue { get; set; }
        /// <summary>
        /// フォントサイズを取得・設定します。
        /// </summary>
        public int TimeFontSizeValue { get; set; }
        /// <summary>
        /// フォント太さを取得・設定します。
        /// </summary>
        public string TimeWeightValue { get; set; }
        /// <summary>
        /// フォント色を取得・設定します。
        /// </summary>
        public string TimeColorValue { get; set; }
        /// <summary>
        /// 自動調整有効／無効を取得・設定します。
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        /// <summary>
        /// クラスタ種別を取得します。
        /// </summary>
        public override ClusterType ClusterType
        {
            get
            {
                // Always Time for this class, whatever the parameter text holds.
                return ClusterType.Time;
            }
        }

        /// <summary>
        /// Auto-input mode; the four bool properties below read and set it, and setting one of them
        /// to false changes nothing.
        /// </summary>
        public AutoInputType AutoInputDate { get; set; }
        /// <summary>
        /// FirstOnly setting, where 0 and 2 are treated as the same value by the parser and the
        /// getter.
        /// </summary>
        public int TimeFirstOnlyValue { get; set; }
        public int TimeDialogValue { get; set; }
        public int TimeTapEditValue { get; set; }

        /// <summary>
        /// 自動入力オフ
        /// </summary>
        public bool InvalidAutoInput { get { return AutoInputDate == AutoInputType.off; } set { if (value) { AutoInputDate = AutoInputType.off; } } }

        /// <summary>
        /// 保存時自動入力
        /// </summary>
        public bool SaveAutoInput { get { return AutoInputDate == AutoInputType.onSave; } set { if (value) { AutoInputDate = AutoInputType.onSave; } } }

        /// <summary>
        /// タップ時自動入力
        /// </summary>
        public bool TapAutoInput { get { return AutoInputDate == AutoInputType.onTap; } set { if (value) { AutoInputDate = AutoInputType.onTap; } } }

        /// <summary>
        /// ページロード時自動入力
        /// </summary>
        public bool StartAutoInput { get { return AutoInputDate == AutoInputType.onStart; } set { if (value) { AutoInputDate = AutoInputType.onStart; } } }

        /// <summary>
        /// The numeric values match the digits stored under the AutoInput key, so they must not be
        /// renumbered without changing saved text.
        /// </summary>
        public enum AutoInputType
        {
            off = 0,
            onSave = 1,
            onTap = 2,
            onStart = 3,
        }

        /// <summary>
        /// パラメータを取得・設定します。
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // Reverse of the parser's mapping: Top, Center and Bottom become 0, 1 and 2, and
                // any other name, including empty, becomes an empty value.
                string tVertical = "";
                if (TimeVerticalAlignValue == "Top") { tVertical = "0"; }
                else if (TimeVerticalAlignValue == "Center") { tVertical = "1"; }
                else if (TimeVerticalAlignValue == "Bottom") { tVertical = "2"; }

                // Reading ParameterText rewrites the property itself, so after a read
                // TimeFirstOnlyValue holds 2 where it held 0.
                if (TimeFirstOnlyValue == 0) { TimeFirstOnlyValue = 2; } //未検品で入力できないバグ対応のため

                // The four branches differ only in the AutoInput digit, which equals the enum's
                // number; any mode other than onSave, onTap or onStart, including off, falls to
                // the last branch and writes 0.
                if (AutoInputDate == AutoInputType.onSave)
                {
                    // Keys are written in this fixed order; DefaultFontSize repeats the FontSize
                    // number and the vertical alignment uses the digit from tVertical.
                    return MakeParameterText(new object[] 
                    { 
                        ItemRequired, this.Required, 
                        ItemAutoInput , 1 ,
                        ItemFirstOnly , TimeFirstOnlyValue ,
                        ItemConfirmDialog, TimeDialogValue ,
                        ItemEditable, TimeTapEditValue ,
                        ItemDateFormat , TimeFormatValue ,
                        ItemAlign ,  TimeAlignValue,
                        ItemVerticalAlignment , tVertical ,
                        ItemFont , TimeFontValue,
                        ItemFontSize , TimeFontSizeValue,
                        ItemDefaultFontSize, TimeFontSizeValue ,
                        ItemWeight , TimeWeightValue,
                        ItemColor , TimeColorValue ,
                        ItemEnableAutoFontSize , EnableAutoFontSize ,
                        ItemLocked, this.LockedValue
                    });
                }
                else if (AutoInputDate == AutoInputType.onTap)
                {
                    return MakeParameterText(new object[] 
                    { 
                        ItemRequired, this.Required, 
                        ItemAutoInput , 2  ,
                        ItemFirstOnly , TimeFirstOnlyValue ,
                        ItemConfirmDialog, TimeDialogValue ,
                        ItemEditable, TimeTapEditValue ,
                        ItemDateFormat , TimeFormatValue ,
                        ItemAlign ,  TimeAlignValue,
                        ItemVerticalAlignment , tVertical ,
                        ItemFont , TimeFontValue,
                        ItemFontSize , TimeFontSizeValue,
                        ItemDefaultFontSize, TimeFontSizeValue ,
                        ItemWeight , TimeWeightValue,
                        ItemColor , TimeColorValue ,
                        ItemEnableAutoFontSize , EnableAutoFontSize ,
                        ItemLocked, this.LockedValue
                    });
                }
                else if (AutoInputDate == AutoInputType.onStart)
                {
                    return MakeParameterText(new object[] 
                    { 
                        ItemRequired, this.Required, 
                        ItemAutoInput , 3  ,
                        ItemFirstOnly , TimeFirstOnlyValue ,
                        ItemConfirmDialog, TimeDialogValue ,
                        ItemEditable, TimeTapEditValue ,
                        ItemDateFormat , TimeFormatValue ,
                        ItemAlign ,  TimeAlignValue,
                        ItemVerticalAlignment , tVertical ,
                        ItemFont , TimeFontValue,
                        ItemFontSize , TimeFontSizeValue,
                        ItemDefaultFontSize, TimeFontSizeValue ,
                        ItemWeight , TimeWeightValue,
                        ItemColor , TimeColorValue ,
                        ItemEnableAutoFontSize , EnableAutoFontSize ,
                        ItemLocked, this.LockedValue
                    });
                }
                else
                {
                    return MakeParameterText(new object[] 
                    { 
                        ItemRequired, this.Required, 
                        ItemAutoInput , 0 ,
                        ItemFirstOnly , TimeFirstOnlyValue ,
                        ItemConfirmDialog, TimeDialogValue ,
                        ItemEditable, TimeTapEditValue ,
                        ItemDateFormat , TimeFormatValue ,
                        ItemAlign ,  TimeAlignValue,
                        ItemVerticalAlignment , tVertical ,
                        ItemFont , TimeFontValue,
                        ItemFontSize , TimeFontSizeValue,
                        ItemDefaultFontSize, TimeFontSizeValue ,
                        ItemWeight , TimeWeightValue,
                        ItemColor , TimeColorValue ,
                        ItemEnableAutoFontSize , EnableAutoFontSize,
                        ItemLocked, this.LockedValue
                    });
                }
            }
            // Unlike the constructor, the setter does not restore defaults: only keys present in
            // the text change their settings, and all other properties keep their current values
            // except vertical alignment.
            set
            {
                // Cleared first so that text lacking a VerticalAlignment key leaves no alignment
                // from an earlier value; for example, if Top was set and the new text has no such
                // key, the alignment becomes empty.
                TimeVerticalAlignValue = "";
                var items = ParseParameterText(value);
                foreach (var item in items)
                {
                    try
                    {
                        if (item.Key == ItemRequired)
                        {
                            this.Required = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemAutoInput)
                        {
                            // Same range check as in SetTimeParameter: anything outside the
                            // strings 0 to 3 is rejected and the mode keeps its previous value.
                            if (item.Value != "0"
                                && item.Value != "1"
                                && item.Value != "2"
                                && item.Value != "3")
                            {
                                throw new System.FormatException(ItemAutoInput);
                            }
                            this.AutoInputDate = (AutoInputType)System.Enum.Parse(typeof(AutoInputType), item.Value);
                        }
                        else if (item.Key == ItemFirstOnly)
                        {
                            // Same FirstOnly mapping as in SetTimeParameter: a stored 2 is read
                            // back as 0.
                            TimeFirstOnlyValue = int.Parse(item.Value);
                            if (TimeFirstOnlyValue == 2) { TimeFirstOnlyValue = 0; } //未検品で入力できないバグ対応のため
                        }
                        else if (item.Key == ItemConfirmDialog)
                        {
                            TimeDialogValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemEditable)
                        {
                            TimeTapEditValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemDateFormat)
                        {
                            TimeFormatValue = item.Value;
                        }
                        else if (item.Key == ItemAlign)
                        {
                            TimeAlignValue = item.Value;
                        }
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            if (item.Value == "0")
                            {
                                TimeVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                TimeVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                TimeVerticalAlignValue = "Center";
                            }
                            else
                            {
                                TimeVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == ItemFont)
                        {
                            TimeFontValue = item.Value;
                        }
                        else if (item.Key == ItemFontSize)
                        {
                            TimeFontSizeValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemWeight)
                        {
                            TimeWeightValue = item.Value;
                        }
                        else if (item.Key == ItemColor)
                        {
                            TimeColorValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemEnableAutoFontSize)
                        {
                            // Any integer is accepted here; the code tests nothing beyond
                            // int.Parse, and absence of the key leaves the current value.
                            EnableAutoFontSize = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemLocked)
                        {
                            LockedValue = item.Value;
                        }
                        
                        
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
