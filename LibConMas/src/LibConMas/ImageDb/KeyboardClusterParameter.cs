/*
 * Holds the settings of a keyboard text input field and converts them to and from a key/value
 * parameter string. The constructor and the ParameterText setter walk the pairs from
 * ParseParameterText and turn coded values back into the forms the properties keep: two keypad
 * flags into one keyboard-type text taken from LanguageFile, vertical-alignment digits into words,
 * and FontPriority and Lines into the TextMode0–2 flags. The ParameterText getter reverses these
 * mappings after first refusing a padding character without a maximum length, and it writes a
 * shorter key set when AutoNumber is 1 or the maximum length is not positive. The setter then
 * blanks the padding and prohibited-character settings that such shorter strings leave out.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LibConMas.ImageDb
{
    public class KeyboardClusterParameter : TextClusterParameter
    {
        /// <summary>
        /// Key names matched against parsed pairs by exact, case-sensitive string equality.
        /// ItemDefaultFontSize is only written by this class, never read.
        /// </summary>
        public static readonly string ItemAutoNumber = "AutoNumber";
        public static readonly string ItemDefaultValue = "DefaultText";
        public static readonly string ItemInputRestriction = "InputRestriction";
        public static readonly string ItemProhibitedCharacters = "ProhibitedCharacters";
        public static readonly string ItemMaxLength = "MaxLength";
        public static readonly string ItemPaddingDirection = "PaddingDirection";
        public static readonly string ItemPaddingCharacter = "PaddingCharacter";
        public static readonly string ItemCanUseCustomKeypad = "CanUseCustomKeypad";
        public static readonly string ItemCanUseCustomNumpad = "CanUseCustomNumpad";
        public static readonly string ItemFontPriority = "FontPriority";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// Kept and written back exactly as read from the Locked pair. The empty-input branch sets
        /// it to an empty string.
        /// </summary>
        public string LockedValue;

        /// <summary>
        /// KeyboardTextTypeValue holds one of this object's TxtKeyboardType1–4 texts. The getter
        /// maps that text back to flags by string equality, so a text matching none of them is
        /// written as both flags "0".
        /// </summary>
        LanguageFile La = new LanguageFile();
        
        /// <summary>
        /// EnableAutoFontSize is set to 1 before either branch, so the value covers the empty-input
        /// defaults as well as any string lacking that key.
        /// </summary>
        public KeyboardClusterParameter(string inputParameter) 
        {
            //■2024.06.06【■自動フォントサイズ機能の追加】――――――――――――――――
            this.EnableAutoFontSize = 1;
            //――――――――――――――――――――――――――――――――――――――――――――

            if (inputParameter == "")
            {
                //■クラスターを条件なしで作成した場合
                this.AutoNumber = 0;
                // Empty input builds a single-line, left-aligned field with KeyboardTextMaxValue
                // 0, TextMode0 selected and the first keyboard type.
                this.Required = 0;
                this.Lines = 1;
                this.KeyboardTextTypeValue = La.TxtKeyboardType1;
                this.KeyboardTextDefaultValue = "";
                this.KeyboardTextInputRestrictionValue = "None";
                this.KeyboardTextProhibitedCharValue = "";
                this.KeyboardTextMaxValue = 0;
                this.KeyboardTextPaddingValue = "Left";
                this.KeyboardTextPaddingCharValue = "";
                this.TextMode0 = 1;
                this.TextMode1 = 0;
                this.TextMode2 = 0;
                this.KeyboardTextAlignValue = "Left";
                this.KeyboardTextVerticalAlignValue = "";
                this.KeyboardTextFontValue = "Arial";
                this.KeyboardTextFontSizeValue = 30;
                this.KeyboardTextWeightValue = "Normal";
                this.KeyboardTextColorValue = "Black";
                //■2013.11.20
                this.LockedValue = "";
            }
            else
            {
                // The two keypad flags are collected as raw text during the loop and turned into
                // KeyboardTextTypeValue only after it. The type depends on both pairs together,
                // and they may arrive in either order.
                string pCanUseCustomKeyboard = "0";     //■デフォルト値(旧キーボードバージョン)
                string pCanUseCustomNumKeypad = "0";    //■デフォルト値(旧キーボードバージョン)

                //■2024.06.06【■自動フォントサイズ機能の追加】
                //■パラメータに"EnableAutoFontSize"が存在しない場合は1が適用されている
                //■つまり、仕様変更以前の既存データは自動フォントサイズ機能を利用する状態になる
                this.KeyboardTextVerticalAlignValue = "";
                // These are reset before parsing so that a FontPriority or Lines pair can override
                // them. String properties that are neither reset here nor present in the string,
                // such as the font or colour texts, stay null.
                this.AutoNumber = 0;
                this.TextMode0 = 1;
                this.TextMode1 = 0;
                this.TextMode2 = 0;

                foreach (var item in this.ParseParameterText(inputParameter))
                {
                    // Each pair is handled inside its own try, so a value that int.Parse rejects
                    // skips only that pair and leaves its property unchanged.
                    try
                    {
                        if (item.Key == ItemAutoNumber) { this.AutoNumber = int.Parse(item.Value); }
                        else if (item.Key == TextClusterParameter.ItemRequired) { this.Required = int.Parse(item.Value); }
                        else if (item.Key == ItemCanUseCustomKeypad) { pCanUseCustomKeyboard = item.Value; }
                        else if (item.Key == ItemCanUseCustomNumpad) { pCanUseCustomNumKeypad = item.Value; }
                        else if (item.Key == TextClusterParameter.ItemLines)
                        {
                            // A Lines pair forces TextMode2 on but leaves TextMode0 and TextMode1
                            // as they are, so the outcome depends on order. With FontPriority=1
                            // before Lines=3, both TextMode0 and TextMode2 end as 1, and the
                            // getter, which tests TextMode2 first, writes FontPriority 0. If
                            // int.Parse throws on the value, neither Lines nor TextMode2 changes.
                            this.Lines = int.Parse(item.Value);
                            this.TextMode2 = 1;
                        }
                        else if (item.Key == ItemFontPriority)
                        {
                            // FontPriority 1 selects TextMode0, 2 selects TextMode1, and every
                            // other number, 0 included, selects TextMode2.
                            int Val = int.Parse(item.Value);
                            if (Val == 1) { this.TextMode0 = 1; this.TextMode1 = 0; this.TextMode2 = 0; }
                            else if (Val == 2) { this.TextMode0 = 0; this.TextMode1 = 1; this.TextMode2 = 0; }
                            else { this.TextMode0 = 0; this.TextMode1 = 0; this.TextMode2 = 1; }
                        }
                        else if (item.Key == ItemDefaultValue) { this.KeyboardTextDefaultValue = item.Value; }
                        else if (item.Key == ItemInputRestriction) { this.KeyboardTextInputRestrictionValue = item.Value; }
                        else if (item.Key == ItemProhibitedCharacters) { this.KeyboardTextProhibitedCharValue = item.Value; }
                        else if (item.Key == ItemMaxLength) { this.KeyboardTextMaxValue = int.Parse(item.Value); }
                        else if (item.Key == ItemPaddingDirection) { this.KeyboardTextPaddingValue = item.Value; }
                        else if (item.Key == ItemPaddingCharacter) { this.KeyboardTextPaddingCharValue = item.Value; }
                        else if (item.Key == ItemAlign) { this.KeyboardTextAlignValue = item.Value; }     //■2013.11.20
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            // Digits 0, 1 and 2 become Top, Center and Bottom. Anything else
                            // becomes an empty string, which the getter writes back as an empty
                            // value.
                            if (item.Value == "0") { KeyboardTextVerticalAlignValue = "Top"; }
                            else if (item.Value == "2") { KeyboardTextVerticalAlignValue = "Bottom"; }
                            else if (item.Value == "1") { KeyboardTextVerticalAlignValue = "Center"; }
                            else { KeyboardTextVerticalAlignValue = ""; }
                        }

                        else if (item.Key == ItemFont) { this.KeyboardTextFontValue = item.Value; }
                        else if (item.Key == ItemFontSize) { this.KeyboardTextFontSizeValue = int.Parse(item.Value); }
                        else if (item.Key == ItemWeight) { this.KeyboardTextWeightValue = item.Value; }
                        else if (item.Key == ItemColor) { this.KeyboardTextColorValue = this.ColorToString(item.Value); }

                        else if (item.Key == ItemEnableAutoFontSize) { this.EnableAutoFontSize = int.Parse(item.Value); }   //■2024.06.06

                        else if (item.Key == ItemLocked) { this.LockedValue = item.Value; } //■2013.11.20
                    }
                    catch
                    {
                    }
                }

                // Example: CanUseCustomKeypad=1 with CanUseCustomNumpad=0 gives TxtKeyboardType3.
                // Any combination not listed, including missing pairs or values other than "0" and
                // "1", gives TxtKeyboardType1.
                if (pCanUseCustomKeyboard == "1" && pCanUseCustomNumKeypad == "1")
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType2;
                }
                else if (pCanUseCustomKeyboard == "1" && pCanUseCustomNumKeypad == "0")
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType3;
                }
                else if (pCanUseCustomKeyboard == "0" && pCanUseCustomNumKeypad == "1")
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType4;
                }
                else
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType1;
                }
            }
        }
        /// <summary>
        /// Plain backing field. The getter treats the value 1 as the trigger for the shorter key
        /// set and any other number as a normal field.
        /// </summary>
        int _AutoNumber = 0;
        public int AutoNumber
        {
            get { return _AutoNumber; }
            set
            {
                _AutoNumber = value;
            }
        }

        public override ClusterType ClusterType => ClusterType.KeyboardText;
        public string KeyboardTextTypeValue { get; set; }
        public string KeyboardTextDefaultValue { get; set; }
        public string KeyboardTextInputRestrictionValue { get; set; }
        public string KeyboardTextProhibitedCharValue { get; set; }
        /// <summary>
        /// When this is 0 or less, the getter leaves out the padding keys. When it is exactly 0 and
        /// a padding character is set, the getter produces no parameter string at all.
        /// </summary>
        public int KeyboardTextMaxValue { get; set; }
        public string KeyboardTextPaddingValue { get; set; }
        public string KeyboardTextPaddingCharValue { get; set; }
        public string KeyboardTextAlignValue { get; set; }
        public string KeyboardTextVerticalAlignValue { get; set; }
        public string KeyboardTextFontValue { get; set; }
        public int KeyboardTextFontSizeValue { get; set; }
        public string KeyboardTextColorValue { get; set; }
        public string KeyboardTextWeightValue { get; set; }

        //■2024.06.06
        public int EnableAutoFontSize { get; set; }
        /// <summary>
        /// TextMode0–2 are one three-way choice. The getter checks TextMode2, then TextMode0, then
        /// TextMode1, and writes FontPriority 1 if none of them is 1.
        /// </summary>
        public int TextMode0 { get; set; }
        public int TextMode1 { get; set; }
        public int TextMode2 { get; set; }

        public override string ParameterText
        {
            get
            {
                // Reading this property can show a modal error box. A non-empty padding character
                // with KeyboardTextMaxValue exactly 0 makes the getter return the text "false"
                // instead of a parameter string, so callers must test for that value. A negative
                // maximum length passes this check and only drops the padding keys below.
                if (this.KeyboardTextMaxValue == 0 && KeyboardTextPaddingCharValue != "" && KeyboardTextPaddingCharValue != null)
                {
                    MessageBox.Show(string.Format(La.ClusterMessage36),
                           La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }

                // Reverse of the parsing mapping. A KeyboardTextTypeValue equal to
                // TxtKeyboardType1, null, or any unknown text keeps both flags at "0".
                string pCanUseCustomKeyboard = "0";
                string pCanUseCustomNumKeypad = "0";
                if (KeyboardTextTypeValue == La.TxtKeyboardType2)
                {
                    pCanUseCustomKeyboard = "1";
                    pCanUseCustomNumKeypad = "1";
                }
                else if (KeyboardTextTypeValue == La.TxtKeyboardType3)
                {
                    pCanUseCustomKeyboard = "1";
                    pCanUseCustomNumKeypad = "0";
                }
                else if (KeyboardTextTypeValue == La.TxtKeyboardType4)
                {
                    pCanUseCustomKeyboard = "0";
                    pCanUseCustomNumKeypad = "1";
                }

                //■2024.06.06
                string Lineval = "";
                // Lines is written with a number only in TextMode2, paired with FontPriority 0. In
                // the other modes the Lines pair is still emitted with an empty value; if the
                // parser returns that pair, int.Parse rejects it and the catch skips it, so it
                // does not switch TextMode2 on.
                int Fpriority = 1;
                if (this.TextMode2 == 1) {
                    Lineval = this.Lines.ToString();
                    Fpriority = 0;
                }
                else if(this.TextMode0 == 1) { Fpriority = 1; } 
                else if (this.TextMode1 == 1){ Fpriority = 2; }

                //■2009.01.22
                string VertVal = "";
                // Inverse of the digit mapping used when parsing. An empty or unknown alignment
                // writes an empty value.
                if (KeyboardTextVerticalAlignValue == "Top") { VertVal = "0"; }
                else if (KeyboardTextVerticalAlignValue == "Center") { VertVal = "1"; }
                else if (KeyboardTextVerticalAlignValue == "Bottom") { VertVal = "2"; }

                // With AutoNumber 1, only display settings are written. Required, the keypad
                // flags, input restriction, prohibited characters, maximum length and padding are
                // left out, so the setter's Contains checks clear the padding and prohibited
                // characters on the next parse.
                if (this.AutoNumber == 1)
                {
                    return MakeParameterText(
                        KeyboardClusterParameter.ItemAutoNumber, this.AutoNumber,
                        ItemFontPriority, Fpriority,                                //■2024.06.06
                        TextClusterParameter.ItemLines, Lineval,                    //■2024.06.06
                        KeyboardClusterParameter.ItemDefaultValue, this.KeyboardTextDefaultValue,
                        KeyboardClusterParameter.ItemAlign, this.KeyboardTextAlignValue,         //■'2013.11.20
                        KeyboardClusterParameter.ItemVerticalAlignment, VertVal,                 //■'2009.01.22
                        KeyboardClusterParameter.ItemFont, this.KeyboardTextFontValue,
                        KeyboardClusterParameter.ItemFontSize, this.KeyboardTextFontSizeValue,
                        KeyboardClusterParameter.ItemDefaultFontSize, this.KeyboardTextFontSizeValue,
                        KeyboardClusterParameter.ItemWeight, this.KeyboardTextWeightValue,
                        KeyboardClusterParameter.ItemColor, this.KeyboardTextColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,         //■2024.06.06
                        KeyboardClusterParameter.ItemLocked, this.LockedValue       //■'2013.11.20
                        );

                }
                else
                {
                    // A positive maximum length writes the padding direction and character. With 0
                    // or less they are omitted, and the setter's Contains checks then blank them
                    // when this string is read back.
                    if (0 < this.KeyboardTextMaxValue)
                    {
                    return MakeParameterText(
                        KeyboardClusterParameter.ItemAutoNumber, this.AutoNumber,
                        KeyboardClusterParameter.ItemRequired, this.Required,
                        KeyboardClusterParameter.ItemCanUseCustomKeypad, pCanUseCustomKeyboard,
                        KeyboardClusterParameter.ItemCanUseCustomNumpad, pCanUseCustomNumKeypad,
                        ItemFontPriority, Fpriority,                            //■2024.06.06
                        TextClusterParameter.ItemLines, Lineval,                        //■2024.06.06
                        KeyboardClusterParameter.ItemDefaultValue, this.KeyboardTextDefaultValue,
                        KeyboardClusterParameter.ItemInputRestriction, this.KeyboardTextInputRestrictionValue,
                        KeyboardClusterParameter.ItemProhibitedCharacters, this.KeyboardTextProhibitedCharValue,
                        KeyboardClusterParameter.ItemMaxLength, this.KeyboardTextMaxValue,
                        KeyboardClusterParameter.ItemPaddingDirection, this.KeyboardTextPaddingValue,
                        KeyboardClusterParameter.ItemPaddingCharacter, this.KeyboardTextPaddingCharValue,
                        KeyboardClusterParameter.ItemAlign, this.KeyboardTextAlignValue,             //■'2013.11.20
                        KeyboardClusterParameter.ItemVerticalAlignment, VertVal,                     //■'2009.01.22
                        KeyboardClusterParameter.ItemFont, this.KeyboardTextFontValue, 
                        KeyboardClusterParameter.ItemFontSize, this.KeyboardTextFontSizeValue,
                        KeyboardClusterParameter.ItemDefaultFontSize, this.KeyboardTextFontSizeValue,     //■Added 2024.09.11 for copy and paste
                        KeyboardClusterParameter.ItemWeight, this.KeyboardTextWeightValue,
                        KeyboardClusterParameter.ItemColor, this.KeyboardTextColorValue, 
                        ItemEnableAutoFontSize, EnableAutoFontSize,             //■2024.06.06
                        KeyboardClusterParameter.ItemLocked, this.LockedValue       //■'2013.11.20
                        );
                    }
                    else
                    {
                    return MakeParameterText(
                        KeyboardClusterParameter.ItemAutoNumber, this.AutoNumber,
                        KeyboardClusterParameter.ItemRequired, this.Required,
                        KeyboardClusterParameter.ItemCanUseCustomKeypad, pCanUseCustomKeyboard,
                        KeyboardClusterParameter.ItemCanUseCustomNumpad, pCanUseCustomNumKeypad,
                        ItemFontPriority, Fpriority,                                //■2024.06.06
                        TextClusterParameter.ItemLines, Lineval,                            //■2024.06.06
                        KeyboardClusterParameter.ItemDefaultValue, this.KeyboardTextDefaultValue,
                        KeyboardClusterParameter.ItemInputRestriction, this.KeyboardTextInputRestrictionValue,
                        KeyboardClusterParameter.ItemProhibitedCharacters, this.KeyboardTextProhibitedCharValue,
                        KeyboardClusterParameter.ItemMaxLength, this.KeyboardTextMaxValue,
                        KeyboardClusterParameter.ItemAlign, this.KeyboardTextAlignValue,                 //■'2013.11.20
                        KeyboardClusterParameter.ItemVerticalAlignment, VertVal,                         //■'2009.01.22
                        KeyboardClusterParameter.ItemFont, this.KeyboardTextFontValue, 
                        KeyboardClusterParameter.ItemFontSize, this.KeyboardTextFontSizeValue,
                        KeyboardClusterParameter.ItemDefaultFontSize, this.KeyboardTextFontSizeValue,         //■Added 2024.09.11 for copy and paste
                        KeyboardClusterParameter.ItemWeight, this.KeyboardTextWeightValue,
                        KeyboardClusterParameter.ItemColor, this.KeyboardTextColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,             //■2024.06.06
                        KeyboardClusterParameter.ItemLocked, this.LockedValue       //■'2013.11.20
                        );
                    }
                }

            }
            set
            {
                // The setter parses like the constructor's non-empty branch but, apart from
                // vertical alignment, starts from the current values. AutoNumber and TextMode0–2
                // are not reset first, so a string without those keys keeps them as they were.
                string pCanUseCustomKeyboard = "0";
                string pCanUseCustomNumKeypad = "0";
                // Vertical alignment is cleared first, so a string without that key ends with no
                // alignment rather than the previous one.
                this.KeyboardTextVerticalAlignValue = "";
                foreach (var item in this.ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == ItemAutoNumber) { this.AutoNumber = int.Parse(item.Value); }
                        else if (item.Key == TextClusterParameter.ItemRequired) { this.Required = int.Parse(item.Value); }
                        else if (item.Key == ItemCanUseCustomKeypad) { pCanUseCustomKeyboard = item.Value; }
                        else if (item.Key == ItemCanUseCustomNumpad) { pCanUseCustomNumKeypad = item.Value; }
                        else if (item.Key == TextClusterParameter.ItemLines)
                        {
                            this.Lines = int.Parse(item.Value);
                            this.TextMode2 = 1;
                        }
                        else if (item.Key == ItemFontPriority)
                        {
                            int Val = int.Parse(item.Value);
                            if (Val == 1) { this.TextMode0 = 1; this.TextMode1 = 0; this.TextMode2 = 0; }
                            else if(Val == 2) { this.TextMode0 = 0; this.TextMode1 = 1; this.TextMode2 = 0; }
                            else { this.TextMode0 = 0; this.TextMode1 = 0; this.TextMode2 = 1; }
                        }

                        else if (item.Key == ItemDefaultValue) { this.KeyboardTextDefaultValue = item.Value; }
                        else if (item.Key == ItemInputRestriction) { this.KeyboardTextInputRestrictionValue = item.Value; }
                        else if (item.Key == ItemProhibitedCharacters) { this.KeyboardTextProhibitedCharValue = item.Value; }
                        else if (item.Key == ItemMaxLength) { this.KeyboardTextMaxValue = int.Parse(item.Value); }
                        else if (item.Key == ItemPaddingDirection) { this.KeyboardTextPaddingValue = item.Value; }
                        else if (item.Key == ItemPaddingCharacter) { this.KeyboardTextPaddingCharValue = item.Value; }
                        else if (item.Key == ItemAlign) { this.KeyboardTextAlignValue = item.Value; }
                        else if (item.Key == ItemVerticalAlignment)             //■2009.01.22
                        {
                            if (item.Value == "0") { KeyboardTextVerticalAlignValue = "Top"; }
                            else if (item.Value == "2") { KeyboardTextVerticalAlignValue = "Bottom"; }
                            else if (item.Value == "1") { KeyboardTextVerticalAlignValue = "Center"; }
                            else { KeyboardTextVerticalAlignValue = ""; }
                        }
                        else if (item.Key == ItemFont) { this.KeyboardTextFontValue = item.Value; }
                        else if (item.Key == ItemFontSize) { this.KeyboardTextFontSizeValue = int.Parse(item.Value); }
                        else if (item.Key == ItemWeight) { this.KeyboardTextWeightValue = item.Value; }
                        else if (item.Key == ItemColor) { this.KeyboardTextColorValue = this.ColorToString(item.Value); }

                        else if (item.Key == ItemEnableAutoFontSize) { this.EnableAutoFontSize = int.Parse(item.Value); }           //■2024.06.06

                        else if (item.Key == ItemLocked) { this.LockedValue = item.Value; }                                         //■2013.11.20
                    }
                    catch
                    {
                    }
                }

                // Same keypad-flag mapping as in the constructor, applied once both pairs have
                // been seen.
                if (pCanUseCustomKeyboard == "1" && pCanUseCustomNumKeypad == "1")
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType2;
                }
                else if (pCanUseCustomKeyboard == "1" && pCanUseCustomNumKeypad == "0")
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType3;
                }
                else if (pCanUseCustomKeyboard == "0" && pCanUseCustomNumKeypad == "1")
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType4;
                }
                else
                {
                    KeyboardTextTypeValue = La.TxtKeyboardType1;
                }

                // The padding character, prohibited characters and padding direction are blanked
                // when their key text does not occur anywhere in value, matching the getter's
                // shorter forms that omit them. Other omitted keys, such as MaxLength and
                // InputRestriction, keep their current values.
                if (value.Contains(KeyboardClusterParameter.ItemPaddingCharacter + "=") == false)
                {
                    KeyboardTextPaddingCharValue = "";
                }
                if (value.Contains(KeyboardClusterParameter.ItemProhibitedCharacters + "=") == false)
                {
                    KeyboardTextProhibitedCharValue = "";
                }
                if (value.Contains(KeyboardClusterParameter.ItemPaddingDirection + "=") == false)
                {
                    KeyboardTextPaddingValue = "";
                }
            }
        }
    }
}
