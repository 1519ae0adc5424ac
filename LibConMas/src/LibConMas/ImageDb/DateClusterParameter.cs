/*
 * Holds the settings of a date field and converts them to and from the key-value parameter text
 * that ParseParameterText and MakeParameterText handle. The constructor and the ParameterText
 * setter read the text key by key into properties, and the getter rebuilds the text from those
 * properties. The two directions must therefore keep matching encodings for the date format, the
 * vertical alignment and FirstOnly. Several values are held in a different form from how they are
 * written: the date format loses its day marker and time part and keeps a trailing space, a
 * FirstOnly of 2 is held as 0, and vertical alignment is held as a word. A value that fails to
 * parse is logged and skipped without stopping the remaining keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// 日付クラスタ・パラメータについての情報を提供するクラス。
    /// </summary>
    public class DateClusterParameter : ClusterParameter
    {
        /// <summary>
        /// パラメータ内に必須入力条件属性があることを表す
        /// <see cref="ItemRequired"/> 文字列。
        /// </summary>
        public static readonly string ItemRequired = "Required";

        /// <summary>
        /// パラメータ内に自動入力条件属性があることを表す
        /// <see cref="ItemAutoInput"/> 文字列。
        /// </summary>
        public static readonly string ItemAutoInput = "AutoInput";

        /// <summary>
        /// 自動入力条件属性の値
        /// </summary>
        public enum AutoInputType
        {
            /// <summary>
            /// 自動入力なし
            /// </summary>
            off = 0,
            /// <summary>
            /// 保存時入力
            /// </summary>
            onSave,
            /// <summary>
            /// タップ時入力
            /// </summary>
            onTap,
            /// <summary>
            /// スタート時入力
            /// </summary>
            onStart
        }

        /// <summary>
        /// パラメータ内に日付書式属性があることを表す
        /// <see cref="ItemDateFormat"/> 文字列。
        /// </summary>
        public static readonly string ItemDateFormat = "DateFormat";

        /// <summary>
        /// パラメータ内に初回起動時のみインスタンス生成属性があることを表す
        /// <see cref="ItemFirstOnly"/> 文字列。
        /// </summary>
        public static readonly string ItemFirstOnly = "FirstOnly";

        /// <summary>
        /// パラメータ内にタップ編集属性があることを表す
        /// <see cref="ItemEditable"/> 文字列。
        /// </summary>
        public static readonly string ItemEditable = "Editable";

        /// <summary>
        /// パラメータ内にカレンダダイアログ起動属性があることを表す
        /// <see cref="ItemConfirmDialog"/> 文字列。
        /// </summary>
        public static readonly string ItemConfirmDialog = "ConfirmDialog";

        /// <summary>
        /// パラメータ内に文字配置属性があることを表す
        /// <see cref="ItemAlign"/> 文字列。
        /// </summary>
        public static readonly string ItemAlign = "Align";

        /// <summary>
        /// パラメータ内に文字縦配置属性があることを表す
        /// <see cref="ItemVerticalAlignment"/> 文字列。
        /// </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";

        /// <summary>
        /// パラメータ内にフォント名属性があることを表す
        /// <see cref="ItemFont"/> 文字列。
        /// </summary>
        public static readonly string ItemFont = "Font";

        /// <summary>
        /// パラメータ内に文字サイズ属性があることを表す
        /// <see cref="ItemFontSize"/> 文字列。
        /// </summary>
        public static readonly string ItemFontSize = "FontSize";

        /// <summary>
        /// パラメータ内に既定の文字サイズ属性があることを表す
        /// <see cref="ItemDefaultFontSize"/> 文字列。
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";

        /// <summary>
        /// パラメータ内に文字の太さ属性があることを表す
        /// <see cref="ItemWeight"/> 文字列。
        /// </summary>
        public static readonly string ItemWeight = "Weight";

        /// <summary>
        /// パラメータ内に文字色属性があることを表す
        /// <see cref="ItemColor"/> 文字列。
        /// </summary>
        public static readonly string ItemColor = "Color";

        /// <summary>
        /// パラメータ内に曜日属性があることを表す
        /// <see cref="ItemDay"/> 文字列。
        /// </summary>
        public static readonly string ItemDay = "Day";

        /// <summary>
        /// 日付の日時を使用するかどうかを表す属性があることを表す<see cref="ItemUseTime"/> 文字列
        /// </summary>
        public static readonly string ItemUseTime = "UseTime";

        /// <summary>
        /// 時間書式属性があることを表す<see cref="ItemTimeFormat"/> 文字列。
        /// </summary>
        public static readonly string ItemTimeFormat = "TimeFormat";

        /// <summary>
        /// パラメータ内に文字サイズ自動調整属性があることを表す
        /// <see cref="ItemEnableAutoFontSize"/> 文字列
        /// </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";

        /// <summary>
        /// パラメータ内にロック属性があることを表す
        /// <see cref="ItemLocked"/> 文字列
        /// </summary>
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// <see cref="DateClusterParameter"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="inputParameter">入力パラメータ。</param>
        public DateClusterParameter(string inputParameter)
        {
            // 文字サイズが大きすぎる時の自動調整確認
            EnableAutoFontSize = 1;

            // Empty text takes the full set of defaults and returns, so none of the parsing below
            // runs. DateFirstOnlyValue starts as 2 on this path, whereas parsed text turns a
            // written 2 into 0. DateDayValue and DateDayTimeValue stay 0, so the getter adds
            // neither the day marker nor the time part.
            if (inputParameter == "")
            {
                Required = 0;
                AutoInputDate = AutoInputType.off;
                DateFirstOnlyValue = 2;
                DateDialogValue = 0;
                DateTapEditValue = 0;
                DateFormatValue = "yyyy/MM/dd ";
                DateTimeFormatValue = "HH:mm";
                DateAlignValue = "Left";
                DateFontValue = "Arial";
                DateVerticalAlignValue = "";
                DateFontSizeValue = 30;
                DateWeightValue = "Normal";
                DateColorValue = "Black";
                LockedValue = "";
                return;
            }

            DateVerticalAlignValue = ""; //フォントの縦位置はパラメータに出力しない

            // For non-empty text, only these two values, EnableAutoFontSize and the vertical
            // alignment get defaults. Every other property keeps its type default (0 or null)
            // unless its key appears in the text.
            DateDayTimeValue = 0;
            DateTimeFormatValue = "HH:mm";

            // Each pair is handled in its own try block, so a value that fails to parse is logged
            // and skipped and the remaining keys are still applied. Unknown keys, including
            // DefaultFontSize, fall through every branch and are ignored.
            foreach (KeyValuePair<string, string> i in ParseParameterText(inputParameter))
            {
                try
                {
                    if (i.Key == ItemAutoInput)
                    {
                        // Only the digits 0 to 3 get through. Enum.Parse alone would also accept
                        // member names such as onSave and any other integer, so this check keeps
                        // AutoInputDate within the four defined members.
                        if (i.Value != "0" && i.Value != "1" && i.Value != "2" && i.Value != "3")
                        {
                            throw new FormatException(ItemAutoInput);
                        }

                        AutoInputDate = (AutoInputType)Enum.Parse(typeof(AutoInputType), i.Value);
                    }
                    else if (i.Key == ItemRequired)
                    {
                        Required = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemFirstOnly)
                    {
                        DateFirstOnlyValue = int.Parse(i.Value);
                        // The text uses 2 where the property uses 0: a written 2 becomes 0 here,
                        // and the getter turns 0 back into 2, so FirstOnly=2 survives a read
                        // followed by a write. Any other number passes through unchanged.
                        if (DateFirstOnlyValue == 2)
                        {
                            DateFirstOnlyValue = 0;
                        }
                    }
                    else if (i.Key == ItemConfirmDialog)
                    {
                        DateDialogValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemEditable)
                    {
                        DateTapEditValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemDay)
                    {
                        DateDayValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemDateFormat)
                    {
                        // The getter appends (ccc) when the day of week is shown and a space plus
                        // the time format when time is used. The marker is stripped here so
                        // DateFormatValue holds only the date part.
                        string DateFormat = i.Value.Replace("(ccc)", "");

                        // A format containing H carries a time part, so only the text before the
                        // first space is kept. Example: yyyy/MM/dd(ccc) HH:mm becomes yyyy/MM/dd
                        // HH:mm after the replace, then yyyy/MM/dd plus a trailing space.
                        if (DateFormat.Contains("H"))
                        {
                            string[] result = DateFormat.Split(' ');
                            DateFormatValue = result[0] + " ";
                        }
                        else
                        {
                            // Without H the whole text is kept with one space appended, matching
                            // the trailing space of the default format; the getter trims that
                            // space off again.
                            DateFormatValue = DateFormat + " ";
                        }
                    }
                    else if (i.Key == ItemAlign)
                    {
                        DateAlignValue = i.Value;
                    }
                    else if (i.Key == ItemVerticalAlignment)
                    {
                        // The text holds vertical alignment as 0, 1 or 2, meaning Top, Center or
                        // Bottom. Any other value clears it to an empty string, which the getter
                        // writes back as an empty value.
                        if (i.Value == "0")
                        {
                            DateVerticalAlignValue = "Top";
                        }
                        else if (i.Value == "2")
                        {
                            DateVerticalAlignValue = "Bottom";
                        }
                        else if (i.Value == "1")
                        {
                            DateVerticalAlignValue = "Center";
                        }
                        else
                        {
                            DateVerticalAlignValue = "";
                        }
                    }
                    else if (i.Key == ItemFont)
                    {
                        DateFontValue = i.Value;
                    }
                    else if (i.Key == ItemFontSize)
                    {
                        DateFontSizeValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemWeight)
                    {
                        DateWeightValue = i.Value;
                    }
                    else if (i.Key == ItemColor)
                    {
                        DateColorValue = ColorToString(i.Value);
                    }
                    else if (i.Key == ItemEnableAutoFontSize)
                    {
                        EnableAutoFontSize = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemLocked)
                    {
                        LockedValue = i.Value;
                    }
                    else if (i.Key == ItemUseTime)
                    {
                        DateDayTimeValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemTimeFormat)
                    {
                        // An empty TimeFormat falls back to HH:mm, so on this path
                        // DateTimeFormatValue never ends up empty.
                        if (string.IsNullOrEmpty(i.Value))
                        {
                            DateTimeFormatValue = "HH:mm";
                        }
                        else
                        {
                            DateTimeFormatValue = i.Value;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Exception(GetType().Name, e);
                }
            }
        }

        /// <summary>
        /// 自動入力条件の値
        /// </summary>
        public AutoInputType AutoInputDate { get; set; }

        /// <summary>
        /// 初起動時のみインスタンス生成値
        /// </summary>
        public int DateFirstOnlyValue { get; set; }

        /// <summary>
        /// ダイアログ起動値値
        /// </summary>
        public int DateDialogValue { get; set; }

        /// <summary>
        /// タップ編集値値
        /// </summary>
        public int DateTapEditValue { get; set; }

        /// <summary>
        /// 日付書式値
        /// </summary>
        public string DateFormatValue { get; set; }

        /// <summary>
        /// 文字配置値
        /// </summary>
        public string DateAlignValue { get; set; }

        /// <summary>
        /// 文字縦配置値
        /// </summary>
        public string DateVerticalAlignValue { get; set; }

        /// <summary>
        /// フォント名値
        /// </summary>
        public string DateFontValue { get; set; }

        /// <summary>
        /// 文字サイズ値
        /// </summary>
        public int DateFontSizeValue { get; set; }

        /// <summary>
        /// 文字の太さ値
        /// </summary>
        public string DateWeightValue { get; set; }

        /// <summary>
        /// 文字色値
        /// </summary>
        public string DateColorValue { get; set; }

        /// <summary>
        /// 文字サイズ自動調整値
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        /// <summary>
        /// 曜日入力条件の値
        /// </summary>
        public int DateDayValue { get; set; }

        /// <summary>
        /// クラスタ・タイプを取得します。
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.Date; }
        }

        /// <summary>
        /// 時間の日時を使用するかどうかを表す値(0:表示しない 1:表示する)
        /// </summary>
        public int DateDayTimeValue { get; set; }

        /// <summary>
        /// 時間書式属性の値
        /// </summary>
        public string DateTimeFormatValue { get; set; }

        /// <summary>
        /// 自動入力条件属性に「無効」が指定されているかどうかを判別する値を取得または設定します。
        /// </summary>
        /// <value>自動入力条件属性に「無効」が指定されているなら true、そうでなければ false（「真」の指定で自動入力条件属性に「無効」を指定、「偽」の指定では何も行われない）。</value>
        public bool InvalidAutoInput
        {
            get
            {
                // The four boolean properties are views over AutoInputDate and act like a radio
                // group. Reading one tells whether its member is selected, and setting it true
                // selects that member. Setting false leaves AutoInputDate unchanged, so clearing
                // one never selects another.
                return (this.AutoInputDate == AutoInputType.off);
            }
            set
            {
                if (value)
                {
                    this.AutoInputDate = AutoInputType.off;
                }
            }
        }

        /// <summary>
        /// 自動入力条件属性に「保存時」が指定されているかどうかを判別する値を取得または設定します。
        /// </summary>
        /// <value>自動入力条件属性に「保存時」が指定されているなら true、そうでなければ false（「真」の指定で自動入力条件属性に「保存時」を指定、「偽」の指定では何も行われない）。</value>
        public bool SaveAutoInput
        {
            get
            {
                return (this.AutoInputDate == AutoInputType.onSave);
            }
            set
            {
                if (value)
                {
                    this.AutoInputDate = AutoInputType.onSave;
                }
            }
        }

        /// <summary>
        /// 自動入力条件属性に「開始時」が指定されているかどうかを判別する値を取得または設定します。
        /// </summary>
        /// <value>自動入力条件属性に「開始時」が指定されているなら true、そうでなければ false（「真」の指定で自動入力条件属性に「開始時」を指定、「偽」の指定では何も行われない）。</value>
        public bool StartAutoInput
        {
            get
            {
                // StartAutoInput checks onStart, whose value is 3, and TapAutoInput checks onTap,
                // whose value is 2. The order of declaration in AutoInputType fixes these numbers
                // in the text.
                return (this.AutoInputDate == AutoInputType.onStart);
            }
            set
            {
                if (value)
                {
                    this.AutoInputDate = AutoInputType.onStart;
                }
            }
        }

        /// <summary>
        /// 自動入力条件属性に「タップ時」が指定されているかどうかを判別する値を取得または設定します。
        /// </summary>
        /// <value>自動入力条件属性に「タップ時」が指定されているなら true、そうでなければ false（「真」の指定で自動入力条件属性に「タップ時」を指定、「偽」の指定では何も行われない）。</value>
        public bool TapAutoInput
        {
            get
            {
                return (this.AutoInputDate == AutoInputType.onTap);
            }
            set
            {
                if (value)
                {
                    this.AutoInputDate = AutoInputType.onTap;
                }
            }
        }

        /// <summary>
        /// クラスタ・パラメータの入力パラメータを取得または設定します。
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // DateFormatValue is held with a trailing space, which is trimmed before the day
                // marker and time format are added. Example: yyyy/MM/dd with DateDayValue 1,
                // DateDayTimeValue 1 and HH:mm gives yyyy/MM/dd(ccc) HH:mm, which the parsing
                // branches split back into the same values.
                string _drawformat = (DateFormatValue ?? "").Trim(' ');

                // Only the value 1 adds the marker; any other number is still written under Day
                // but adds nothing to the format.
                if (DateDayValue == 1)
                {
                    _drawformat += "(ccc)";
                }

                if (DateDayTimeValue == 1)
                {
                    _drawformat += " " + DateTimeFormatValue;
                }

                string _drawvertical = "";

                // This is the inverse of the parsing map. Any string other than Top, Center or
                // Bottom, including the empty default, is written as an empty value.
                if (DateVerticalAlignValue == "Top")
                {
                    _drawvertical = "0";
                }
                else if (DateVerticalAlignValue == "Center")
                {
                    _drawvertical = "1";
                }
                else if (DateVerticalAlignValue == "Bottom")
                {
                    _drawvertical = "2";
                }

                // Writes 2 back into the property itself, so after any read of ParameterText a
                // held 0 reads as 2 from then on.
                if (DateFirstOnlyValue == 0)
                {
                    DateFirstOnlyValue = 2; ;
                }

                // There are four nearly identical calls. The outer test decides whether the
                // TimeFormat key is written at all. The inner test writes AutoInput as its number
                // for onSave, onTap or onStart, and as 0 for off or any other value.
                // DefaultFontSize always repeats FontSize and is not read back by the parsing
                // branches.
                if (DateDayTimeValue == 1)
                {
                    if (AutoInputDate == AutoInputType.onSave || AutoInputDate == AutoInputType.onTap || AutoInputDate == AutoInputType.onStart)
                    {
                        return MakeParameterText(
                        ItemRequired, Required,
                        ItemAutoInput, (int)AutoInputDate,
                        ItemFirstOnly, DateFirstOnlyValue,
                        ItemConfirmDialog, DateDialogValue,
                        ItemDay, DateDayValue,
                        ItemEditable, DateTapEditValue,
                        ItemDateFormat, _drawformat,
                        ItemUseTime, DateDayTimeValue,
                        ItemTimeFormat, DateTimeFormatValue,
                        ItemAlign, DateAlignValue,
                        ItemVerticalAlignment, _drawvertical,
                        ItemFont, DateFontValue,
                        ItemFontSize, DateFontSizeValue,
                        ItemDefaultFontSize, DateFontSizeValue,
                        ItemWeight, DateWeightValue,
                        ItemColor, DateColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,
                        ItemLocked, LockedValue);
                    }
                    else
                    {
                        return MakeParameterText(ItemRequired, Required,
                        ItemAutoInput, 0,
                        ItemFirstOnly, DateFirstOnlyValue,
                        ItemConfirmDialog, DateDialogValue,
                        ItemDay, DateDayValue,
                        ItemEditable, DateTapEditValue,
                        ItemDateFormat, _drawformat,
                        ItemUseTime, DateDayTimeValue,
                        ItemTimeFormat, DateTimeFormatValue,
                        ItemAlign, DateAlignValue,
                        ItemVerticalAlignment, _drawvertical,
                        ItemFont, DateFontValue,
                        ItemFontSize, DateFontSizeValue,
                        ItemDefaultFontSize, DateFontSizeValue,
                        ItemWeight, DateWeightValue,
                        ItemColor, DateColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,
                        ItemLocked, LockedValue);
                    }
                }
                else
                {
                    // Without time display the TimeFormat key is left out, so a held time format
                    // is not carried in the text, though UseTime is still written with its current
                    // value.
                    if (AutoInputDate == AutoInputType.onSave || AutoInputDate == AutoInputType.onTap || AutoInputDate == AutoInputType.onStart)
                    {
                        return MakeParameterText(
                        ItemRequired, Required,
                        ItemAutoInput, (int)AutoInputDate,
                        ItemFirstOnly, DateFirstOnlyValue,
                        ItemConfirmDialog, DateDialogValue,
                        ItemDay, DateDayValue,
                        ItemEditable, DateTapEditValue,
                        ItemDateFormat, _drawformat,
                        ItemUseTime, DateDayTimeValue,
                        ItemAlign, DateAlignValue,
                        ItemVerticalAlignment, _drawvertical,
                        ItemFont, DateFontValue,
                        ItemFontSize, DateFontSizeValue,
                        ItemDefaultFontSize, DateFontSizeValue,
                        ItemWeight, DateWeightValue,
                        ItemColor, DateColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,
                        ItemLocked, LockedValue);
                    }
                    else
                    {
                        return MakeParameterText(ItemRequired, Required,
                        ItemAutoInput, 0,
                        ItemFirstOnly, DateFirstOnlyValue,
                        ItemConfirmDialog, DateDialogValue,
                        ItemDay, DateDayValue,
                        ItemEditable, DateTapEditValue,
                        ItemDateFormat, _drawformat,
                        ItemUseTime, DateDayTimeValue,
                        ItemAlign, DateAlignValue,
                        ItemVerticalAlignment, _drawvertical,
                        ItemFont, DateFontValue,
                        ItemFontSize, DateFontSizeValue,
                        ItemDefaultFontSize, DateFontSizeValue,
                        ItemWeight, DateWeightValue,
                        ItemColor, DateColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,
                        ItemLocked, LockedValue);
                    }
                }

            }
            set
            {
                // Unlike the constructor, the setter sets no defaults apart from clearing the
                // vertical alignment. Keys missing from the text keep the values already held, so
                // the new text is applied on top of the current state.
                DateVerticalAlignValue = ""; //フォントの縦位置はパラメータに出力しない

                // As in the constructor, each pair is parsed in its own try block, and a failing
                // value is logged and skipped.
                foreach (KeyValuePair<string, string> i in ParseParameterText(value))
                {
                    try
                    {
                        if (i.Key == ItemAutoInput)
                        {
                            if (i.Value != "0" && i.Value != "1" && i.Value != "2" && i.Value != "3")
                            {
                                throw new FormatException(ItemAutoInput);
                            }

                            AutoInputDate = (AutoInputType)Enum.Parse(typeof(AutoInputType), i.Value);
                        }
                        else if (i.Key == ItemRequired)
                        {
                            Required = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemFirstOnly)
                        {
                            DateFirstOnlyValue = int.Parse(i.Value);
                            if (DateFirstOnlyValue == 2)
                            {
                                DateFirstOnlyValue = 0;
                            }
                        }
                        else if (i.Key == ItemConfirmDialog)
                        {
                            DateDialogValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemDay)
                        {
                            DateDayValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemEditable)
                        {
                            DateTapEditValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemDateFormat)
                        {
                            string DateFormat = i.Value.Replace("(ccc)", "");

                            if (DateFormat.Contains("H"))
                            {
                                string[] result = DateFormat.Split(' ');
                                DateFormatValue = result[0] + " ";
                            }
                            else
                            {
                                DateFormatValue = DateFormat + " ";
                            }
                        }
                        else if (i.Key == ItemAlign)
                        {
                            DateAlignValue = i.Value;
                        }
                        else if (i.Key == ItemVerticalAlignment)
                        {
                            if (i.Value == "0")
                            {
                                DateVerticalAlignValue = "Top";
                            }
                            else if (i.Value == "2")
                            {
                                DateVerticalAlignValue = "Bottom";
                            }
                            else if (i.Value == "1")
                            {
                                DateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                DateVerticalAlignValue = "";
                            }
                        }
                        else if (i.Key == ItemFont)
                        {
                            DateFontValue = i.Value;
                        }
                        else if (i.Key == ItemFontSize)
                        {
                            DateFontSizeValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemWeight)
                        {
                            DateWeightValue = i.Value;
                        }
                        else if (i.Key == ItemColor)
                        {
                            DateColorValue = ColorToString(i.Value);
                        }
                        else if (i.Key == ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemLocked)
                        {
                            LockedValue = i.Value;
                        }
                        else if (i.Key == ItemUseTime)
                        {
                            DateDayTimeValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemTimeFormat)
                        {
                            // An empty TimeFormat is stored as is here, unlike the constructor,
                            // which replaces it with HH:mm.
                            DateTimeFormatValue = i.Value;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Exception(GetType().Name, e);
                    }
                }
            }
        }

        /// <summary>
        /// ロックオプションの値を保持する文字列。
        /// </summary>
        public string LockedValue;
    }
}
