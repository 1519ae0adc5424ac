/*
 * Converts a calendar-date field's settings between key=value parameter text and typed properties,
 * in both directions. The constructor and the ParameterText setter pass the text to
 * ParseParameterText and assign each known key, while the getter rebuilds the text with
 * MakeParameterText from the current properties. Some values are held differently from their text.
 * FirstOnly 2 becomes 0 in memory and goes back to 2 on output. Vertical codes 0/1/2 become
 * Top/Center/Bottom. The date format is split into a base pattern plus separate day and time
 * flags, which the getter joins again. A key that fails to parse is logged and skipped, so the
 * other keys still load.
 */
#pragma warning disable 1591

using System;

namespace LibConMas.ImageDb
{
   /// <summary>
   /// カレンダー
   /// クラスター情報を持つ
   /// </summary>
   public class CalendarDateClusterParameter : ClusterParameter
   {
      /// <summary>
      /// Key names are used both when parsing and when writing parameter text, so renaming one
      /// changes the stored format in both directions.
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
      /// DefaultFontSize is only written, always with the same value as FontSize; no parsing branch
      /// reads it back.
      /// </summary>
      public static readonly string ItemDefaultFontSize = "DefaultFontSize";
      public static readonly string ItemWeight = "Weight";
      public static readonly string ItemColor = "Color";
      public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
      public static readonly string ItemLocked = "Locked";
      public static readonly string ItemDay = "Day";
      public static readonly string ItemUseTime = "UseTime";
      public static readonly string ItemTimeFormat = "TimeFormat";
      /// <summary>
      /// Holds the Locked value as raw text, copied in and out unchanged. It defaults to empty only
      /// when the constructor gets empty input.
      /// </summary>
      public string LockedValue;

      /// <summary>
      /// 自動入力タイプと利用有無を判定する用
      /// </summary>
      public enum AutoInputType
      {
         /// <summary>
         /// These numbers are the AutoInput codes in the text. The parser accepts only the strings
         /// 0 to 3, and the getter writes the enum cast to int.
         /// </summary>
         off = 0,
         onSave = 1,
         onTap = 2,
         onStart = 3,
      }

      /// <summary>
      /// コンストラクタ
      /// </summary>
      /// <param name="inputParameter">クラスター情報</param>
      public CalendarDateClusterParameter(string inputParameter)
      {
         // Set before either branch so auto font sizing stays on (1) unless the text carries
         // EnableAutoFontSize.
         this.EnableAutoFontSize = 1;
         // Only the exact empty string takes the default branch. Any other text goes through the
         // parser, even one with no known keys, and properties whose keys are absent keep their
         // type defaults (null strings, zero integers) instead of the values below.
         if (inputParameter == "")
         {
            // デフォルト値
            this.Required = 0;
            this.AutoInputCalendarDate = AutoInputType.off;
            // The default 2 is stored as it is, whereas text with FirstOnly=2 is held as 0. The
            // ParameterText getter writes both 0 and 2 out as 2.
            this.CalendarDateFirstOnlyValue = 2;
            this.CalendarDateDialogValue = 0;
            this.CalendarDateTapEditValue = 0;
            // The trailing space is part of the held pattern: the parser also appends one, and the
            // getter trims it before adding the day token or the time.
            this.CalendarDateFormatValue = "yyyy/MM/dd ";
            this.CalendarDateTimeFormatValue = "HH:mm";
            this.CalendarDateAlignValue = "Left";

            this.CalendarDateFontValue = "Arial";
            this.CalendarDateVerticalAlignValue = "";
            this.CalendarDateFontSizeValue = 30;
            this.CalendarDateWeightValue = "Normal";
            this.CalendarDateColorValue = "Black";
            this.LockedValue = "";
         }
         else
         {
            // Non-empty text starts with no vertical alignment, no time part and the HH:mm time
            // pattern, so these hold when the text omits their keys.
            this.CalendarDateVerticalAlignValue = "";
            this.CalendarDateDayTimeValue = 0;
            this.CalendarDateTimeFormatValue = "HH:mm";
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in ParseParameterText(inputParameter))
            {
               // Each key is parsed inside its own try, so a bad value such as a non-numeric
               // FontSize is logged and only that key is lost.
               try
               {
                  if (kvp.Key == ItemAutoInput)
                  {
                     // Only the exact strings 0 to 3 pass. Anything else, including 4, which
                     // Enum.Parse would accept, throws and leaves the previous auto-input type.
                     if (kvp.Value != "0" && kvp.Value != "1" && kvp.Value != "2" && kvp.Value != "3")
                     { throw new System.FormatException(ItemAutoInput); }
                     this.AutoInputCalendarDate = (AutoInputType)System.Enum.Parse(typeof(AutoInputType), kvp.Value);
                  }
                  else if (kvp.Key == ItemRequired)
                  {
                     this.Required = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemFirstOnly)
                  {
                     this.CalendarDateFirstOnlyValue = Int32.Parse(kvp.Value);
                     // FirstOnly 2 in the text is held as 0 in memory; the getter maps 0 back to
                     // 2.
                     if (this.CalendarDateFirstOnlyValue == 2)
                     {
                        this.CalendarDateFirstOnlyValue = 0;
                     }
                  }
                  else if (kvp.Key == ItemConfirmDialog)
                  {
                     this.CalendarDateDialogValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemEditable)
                  {
                     this.CalendarDateTapEditValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemDay)
                  {
                     this.CalendarDateDayValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemDateFormat)
                  {
                     // The day token is removed here because the Day key alone decides whether the
                     // getter adds it back.
                     var val = kvp.Value.Replace("(ccc)", "");

                     // A pattern containing H has a time part after the first space, which is
                     // dropped; the time pattern comes from TimeFormat instead. Example:
                     // yyyy/MM/dd(ccc) HH:mm loses the token to give yyyy/MM/dd HH:mm, then splits
                     // to yyyy/MM/dd plus a trailing space.
                     if (val.Contains("H"))
                     {
                        var v = val.Split(' ');
                        this.CalendarDateFormatValue = v[0] + " ";
                     }
                     else
                     {
                        this.CalendarDateFormatValue = val + " ";
                     }
                  }
                  else if (kvp.Key == ItemAlign)
                  {
                     this.CalendarDateAlignValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemVerticalAlignment)
                  {
                     // Text codes 0, 1 and 2 map to Top, Center and Bottom. Any other value clears
                     // the alignment, and the getter then writes an empty code.
                     if (kvp.Value == "0")
                     {
                        this.CalendarDateVerticalAlignValue = "Top";
                     }
                     else if (kvp.Value == "2")
                     {
                        this.CalendarDateVerticalAlignValue = "Bottom";
                     }
                     else if (kvp.Value == "1")
                     {
                        this.CalendarDateVerticalAlignValue = "Center";
                     }
                     else
                     {
                        this.CalendarDateVerticalAlignValue = "";
                     }
                  }
                  else if (kvp.Key == ItemFont)
                  {
                     this.CalendarDateFontValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemFontSize)
                  {
                     this.CalendarDateFontSizeValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemWeight)
                  {
                     this.CalendarDateWeightValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemColor)
                  {
                     // The value goes through ColorToString on the way in, while the getter writes
                     // CalendarDateColorValue back as it is.
                     this.CalendarDateColorValue = ColorToString(kvp.Value);
                  }
                  else if (kvp.Key == ItemEnableAutoFontSize)
                  {
                     this.EnableAutoFontSize = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemLocked)
                  {
                     this.LockedValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemUseTime)
                  {
                     this.CalendarDateDayTimeValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemTimeFormat)
                  {
                     // An empty TimeFormat falls back to HH:mm here, while the ParameterText
                     // setter keeps an empty value.
                     if (string.IsNullOrEmpty(kvp.Value))
                     {
                        this.CalendarDateTimeFormatValue = "HH:mm";
                     }
                     else
                     {
                        this.CalendarDateTimeFormatValue = kvp.Value;
                     }
                  }
               }
               catch (Exception ex)
               {
                  // The failure is logged under this class's name, and parsing continues with the
                  // next key.
                  Log.Exception(this.GetType().Name, ex);
               }
            }
         }
      }

      /// <summary>
      /// 自動入力タイプ
      /// </summary>
      public AutoInputType AutoInputCalendarDate { get; set; }

      /// <summary>
      /// 0:任意
      /// 1:1用紙1回
      /// 2:1ページ1回（ページ指定なし）
      /// </summary>
      public int CalendarDateFirstOnlyValue { get; set; }

      /// <summary>
      /// 0:予定外なし
      /// 1:予定外あり
      /// </summary>
      public int CalendarDateDialogValue { get; set; }

      /// <summary>
      /// 0:変更不可
      /// 1:変更可
      /// </summary>
      public int CalendarDateTapEditValue { get; set; }

      /// <summary>
      /// 対象文字列書式
      /// </summary>
      public string CalendarDateFormatValue { get; set; }

      /// <summary>
      /// 表示位置（横）
      /// </summary>
      public string CalendarDateAlignValue { get; set; }

      /// <summary>
      /// 表示位置（縦）
      /// </summary>
      public string CalendarDateVerticalAlignValue { get; set; }

      /// <summary>
      /// フォント名
      /// </summary>
      public string CalendarDateFontValue { get; set; }

      /// <summary>
      /// 文字サイズ
      /// </summary>
      public int CalendarDateFontSizeValue { get; set; }

      /// <summary>
      /// 文字の太さ
      /// </summary>
      public string CalendarDateWeightValue { get; set; }

      /// <summary>
      /// 文字色を表す
      /// </summary>
      public string CalendarDateColorValue { get; set; }

      /// <summary>
      /// 枠内に収まるように文字サイズを自動調整する
      /// 0:false
      /// 1:true
      /// </summary>
      public int EnableAutoFontSize { get; set; }

      /// <summary>
      /// When 1, the getter appends the day token to the date format; the value is also written as
      /// the separate Day key.
      /// </summary>
      public int CalendarDateDayValue { get; set; }

      /// <summary>
      /// クラスター種別を取得する
      /// </summary>
      public override ClusterType ClusterType
      {
         get { return ClusterType.CalendarDate; }
      }

      /// <summary>
      /// When 1, the getter appends a space and CalendarDateTimeFormatValue to the date format and
      /// also writes the TimeFormat key. Any other value omits both.
      /// </summary>
      public int CalendarDateDayTimeValue { get; set; }

      /// <summary>
      /// This time pattern is joined to the date format only when CalendarDateDayTimeValue is 1.
      /// </summary>
      public string CalendarDateTimeFormatValue { get; set; }

      /// <summary>
      /// Each of the four bool properties views one AutoInputType value. Setting one to true
      /// selects its type, while setting false does nothing, so at most one of them reads true.
      /// </summary>
      public bool InvalidAutoInput
      {
         get { return (this.AutoInputCalendarDate == AutoInputType.off); }
         set { if (value) { this.AutoInputCalendarDate = AutoInputType.off; } }
      }

      public bool SaveAutoInput
      {
         get { return (this.AutoInputCalendarDate == AutoInputType.onSave); }
         set { if (value) { this.AutoInputCalendarDate = AutoInputType.onSave; } }
      }

      public bool TapAutoInput
      {
         get { return (this.AutoInputCalendarDate == AutoInputType.onTap); }
         set { if (value) { this.AutoInputCalendarDate = AutoInputType.onTap; } }
      }

      public bool StartAutoInput
      {
         get { return (this.AutoInputCalendarDate == AutoInputType.onStart); }
         set { if (value) { this.AutoInputCalendarDate = AutoInputType.onStart; } }
      }

      /// <summary>
      /// クラスター情報を取得/設定します
      /// （設定時は適宜補正）
      /// </summary>
      public override string ParameterText
      {
         get
         {
            // Rebuilds the full format: trim the held trailing space, add the day token when Day
            // is 1, then add the time pattern when UseTime is 1. Example: yyyy/MM/dd with Day 1,
            // UseTime 1 and HH:mm gives yyyy/MM/dd(ccc) HH:mm, which the parser splits back into
            // the same values.
            string dateFormat = (this.CalendarDateFormatValue ?? "").Trim(' ');
            if (this.CalendarDateDayValue == 1)
            {
               dateFormat += "(ccc)";
            }

            if (this.CalendarDateDayTimeValue == 1)
            {
               dateFormat = dateFormat + " " + this.CalendarDateTimeFormatValue;
            }

            // This reverses the parser's mapping. Any held value other than Top, Center or Bottom,
            // including empty, writes an empty VerticalAlignment.
            string vertical = "";
            if (this.CalendarDateVerticalAlignValue == "Top")
            {
               vertical = "0";
            }
            else if (this.CalendarDateVerticalAlignValue == "Center")
            {
               vertical = "1";
            }
            else if (this.CalendarDateVerticalAlignValue == "Bottom")
            {
               vertical = "2";
            }

            // Reading this property changes state: an in-memory 0 is stored back into
            // CalendarDateFirstOnlyValue as 2, so later reads of that property see 2.
            if (this.CalendarDateFirstOnlyValue == 0)
            {
               this.CalendarDateFirstOnlyValue = 2;
            }
            // The four branches differ in only two ways. TimeFormat is emitted only when UseTime
            // is 1. AutoInput is written as its code only for onSave, onTap and onStart, and as 0
            // otherwise. Key order is the same in each branch, so any change to the emitted keys
            // must be made in all four.
            if (this.CalendarDateDayTimeValue == 1)
            {
               if (this.AutoInputCalendarDate == AutoInputType.onSave || this.AutoInputCalendarDate == AutoInputType.onTap || this.AutoInputCalendarDate == AutoInputType.onStart)
               {
                  return MakeParameterText(
                      ItemRequired, this.Required,
                      ItemAutoInput, (int)this.AutoInputCalendarDate,
                      ItemFirstOnly, this.CalendarDateFirstOnlyValue,
                      ItemConfirmDialog, this.CalendarDateDialogValue,
                      ItemDay, this.CalendarDateDayValue,
                      ItemEditable, this.CalendarDateTapEditValue,
                      ItemDateFormat, dateFormat,
                      ItemUseTime, this.CalendarDateDayTimeValue,
                      ItemTimeFormat, this.CalendarDateTimeFormatValue,
                      ItemAlign, this.CalendarDateAlignValue,
                      ItemVerticalAlignment, vertical,
                      ItemFont, this.CalendarDateFontValue,
                      ItemFontSize, this.CalendarDateFontSizeValue,
                      ItemDefaultFontSize, this.CalendarDateFontSizeValue,
                      ItemWeight, this.CalendarDateWeightValue,
                      ItemColor, this.CalendarDateColorValue,
                      ItemEnableAutoFontSize, this.EnableAutoFontSize,
                      ItemLocked, this.LockedValue
                      );
               }
               else
               {
                  return MakeParameterText(
                      ItemRequired, this.Required,
                      ItemAutoInput, 0,
                      ItemFirstOnly, this.CalendarDateFirstOnlyValue,
                      ItemConfirmDialog, this.CalendarDateDialogValue,
                      ItemDay, this.CalendarDateDayValue,
                      ItemEditable, this.CalendarDateTapEditValue,
                      ItemDateFormat, dateFormat,
                      ItemUseTime, this.CalendarDateDayTimeValue,
                      ItemTimeFormat, this.CalendarDateTimeFormatValue,
                      ItemAlign, this.CalendarDateAlignValue,
                      ItemVerticalAlignment, vertical,
                      ItemFont, this.CalendarDateFontValue,
                      ItemFontSize, this.CalendarDateFontSizeValue,
                      ItemDefaultFontSize, this.CalendarDateFontSizeValue,
                      ItemWeight, this.CalendarDateWeightValue,
                      ItemColor, this.CalendarDateColorValue,
                      ItemEnableAutoFontSize, this.EnableAutoFontSize,
                      ItemLocked, this.LockedValue
                      );
               }
            }
            else
            {
               if (this.AutoInputCalendarDate == AutoInputType.onSave || this.AutoInputCalendarDate == AutoInputType.onTap || this.AutoInputCalendarDate == AutoInputType.onStart)
               {
                  return MakeParameterText(
                      ItemRequired, this.Required,
                      ItemAutoInput, (int)this.AutoInputCalendarDate,
                      ItemFirstOnly, this.CalendarDateFirstOnlyValue,
                      ItemConfirmDialog, this.CalendarDateDialogValue,
                      ItemDay, this.CalendarDateDayValue,
                      ItemEditable, this.CalendarDateTapEditValue,
                      ItemDateFormat, dateFormat,
                      ItemUseTime, this.CalendarDateDayTimeValue,
                      ItemAlign, this.CalendarDateAlignValue,
                      ItemVerticalAlignment, vertical,
                      ItemFont, this.CalendarDateFontValue,
                      ItemFontSize, this.CalendarDateFontSizeValue,
                      ItemDefaultFontSize, this.CalendarDateFontSizeValue,
                      ItemWeight, this.CalendarDateWeightValue,
                      ItemColor, this.CalendarDateColorValue,
                      ItemEnableAutoFontSize, this.EnableAutoFontSize,
                      ItemLocked, this.LockedValue
                      );
               }
               else
               {
                  return MakeParameterText(
                      ItemRequired, this.Required,
                      ItemAutoInput, 0,
                      ItemFirstOnly, this.CalendarDateFirstOnlyValue,
                      ItemConfirmDialog, this.CalendarDateDialogValue,
                      ItemDay, this.CalendarDateDayValue,
                      ItemEditable, this.CalendarDateTapEditValue,
                      ItemDateFormat, dateFormat,
                      ItemUseTime, this.CalendarDateDayTimeValue,
                      ItemAlign, this.CalendarDateAlignValue,
                      ItemVerticalAlignment, vertical,
                      ItemFont, this.CalendarDateFontValue,
                      ItemFontSize, this.CalendarDateFontSizeValue,
                      ItemDefaultFontSize, this.CalendarDateFontSizeValue,
                      ItemWeight, this.CalendarDateWeightValue,
                      ItemColor, this.CalendarDateColorValue,
                      ItemEnableAutoFontSize, this.EnableAutoFontSize,
                      ItemLocked, this.LockedValue
                      );
               }
            }
         }

         // Unlike the constructor, the setter resets only vertical alignment before parsing. Every
         // other property, including UseTime and TimeFormat, keeps its current value when the text
         // omits its key.
         set
         {
            this.CalendarDateVerticalAlignValue = "";
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in ParseParameterText(value))
            {
               try
               {
                  if (kvp.Key == ItemAutoInput)
                  {
                     if (kvp.Value != "0" && kvp.Value != "1" && kvp.Value != "2" && kvp.Value != "3")
                     { throw new System.FormatException(ItemAutoInput); }
                     this.AutoInputCalendarDate = (AutoInputType)System.Enum.Parse(typeof(AutoInputType), kvp.Value);
                  }
                  else if (kvp.Key == ItemRequired)
                  {
                     this.Required = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemFirstOnly)
                  {
                     this.CalendarDateFirstOnlyValue = Int32.Parse(kvp.Value);
                     if (this.CalendarDateFirstOnlyValue == 2)
                     {
                        this.CalendarDateFirstOnlyValue = 0;
                     }
                  }
                  else if (kvp.Key == ItemConfirmDialog)
                  {
                     this.CalendarDateDialogValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemEditable)
                  {
                     this.CalendarDateTapEditValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemDay)
                  {
                     this.CalendarDateDayValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemDateFormat)
                  {
                     //(ccc)は削除
                     var val = kvp.Value.Replace("(ccc)", "");

                     if (val.Contains("H"))
                     {
                        var v = val.Split(' ');
                        this.CalendarDateFormatValue = v[0] + " ";
                     }
                     else
                     {
                        this.CalendarDateFormatValue = val + " ";
                     }
                  }
                  else if (kvp.Key == ItemAlign)
                  {
                     this.CalendarDateAlignValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemVerticalAlignment)
                  {
                     if (kvp.Value == "0")
                     {
                        this.CalendarDateVerticalAlignValue = "Top";
                     }
                     else if (kvp.Value == "2")
                     {
                        this.CalendarDateVerticalAlignValue = "Bottom";
                     }
                     else if (kvp.Value == "1")
                     {
                        this.CalendarDateVerticalAlignValue = "Center";
                     }
                     else
                     {
                        this.CalendarDateVerticalAlignValue = "";
                     }
                  }
                  else if (kvp.Key == ItemFont)
                  {
                     this.CalendarDateFontValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemFontSize)
                  {
                     this.CalendarDateFontSizeValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemWeight)
                  {
                     this.CalendarDateWeightValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemColor)
                  {
                     this.CalendarDateColorValue = ColorToString(kvp.Value);
                  }
                  else if (kvp.Key == ItemEnableAutoFontSize)
                  {
                     this.EnableAutoFontSize = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemLocked)
                  {
                     this.LockedValue = kvp.Value;
                  }else if (kvp.Key == ItemUseTime)
                  {
                     this.CalendarDateDayTimeValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemTimeFormat)
                  {
                     // An empty value is stored as empty here, whereas the constructor replaces it
                     // with HH:mm.
                     this.CalendarDateTimeFormatValue = kvp.Value;
                  }
               }
               catch (Exception ex)
               {
                  // Same per-key recovery as the constructor: the failure is logged and the loop
                  // continues.
                  Log.Exception(this.GetType().Name, ex);
               }
            }
         }
      }
   }
}
