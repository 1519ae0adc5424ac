/*
 * Holds the settings of an hours-or-number input cluster in the inherited cpe object and converts
 * them to and from a key/value parameter text. The constructor fills cpe with fixed defaults and
 * then lays any stored text over them without validation. The ParameterText setter lays text over
 * cpe through ClusterValidation checks and records each rejected item in errorList. The
 * ParameterText getter first rejects inconsistent allowed-range settings by returning the string
 * "false". Otherwise it blanks the styling of any unused minimum or maximum range and writes one
 * of two key layouts, chosen by the input type.
 */
using Wellarix.BrilaTra.Biz.API.ClusterReplace;
using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// 時間入力欄パラメータクラス
    /// </summary>
    public class NumberHoursClusterParameter : ClusterParameterBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inputParameter"></param>
        public NumberHoursClusterParameter(string inputParameter)
        {

            // Defaults are applied before the stored text is read, so any key missing from the
            // text keeps the value set here. For example, text with only a font size leaves
            // MaximumValue at 999 and the input type at Numerical.
            cpe.Required = 0;
            cpe.MaximumValue = 999;
            cpe.Decimal = 0;
            cpe.TimeFormatValue = "時間/分";
            cpe.Suffix = "";
            cpe.AlignValue = "Left";
            cpe.FontValue = "Arial";
            cpe.VerticalAlignValue = "";
            cpe.FontSizeValue = 30;
            cpe.WeightValue = "Normal";
            cpe.ColorValue = "Black";

            // Both allowed ranges start off. 0 and 999 are the bounds that take effect once a
            // range flag becomes 1. Because 999 equals the default MaximumValue, turning on only
            // the maximum range still passes the getter's MaximumValue check (999 < 999 is false).
            cpe.NumberHoursTypeValue = "Numerical";
            cpe.TimeUnitValue = "Hour";
            cpe.UseAllowMinValue = 0;
            cpe.UseAllowMaxValue = 0; //使用しない
            cpe.AllowMinValue = 0;
            cpe.AllowMaxValue = 999;
            cpe.BackAllowMinValue = "White";
            cpe.FontAllowMinValue = "Arial";
            cpe.SizeAllowMinValue = 30;
            cpe.WeightAllowMinValue = "Normal";
            cpe.ColorAllowMinValue = "Black";
            cpe.MessageAllowMinValue = 0; //メッセージ表示しない
            cpe.BackAllowMaxValue = "White";
            cpe.FontAllowMaxValue = "Arial";
            cpe.SizeAllowMaxValue = 30;
            cpe.WeightAllowMaxValue = "Normal";
            cpe.ColorAllowMaxValue = "Black";
            cpe.MessageAllowMaxValue = 0; //メッセージ表示しない
            cpe.LockedValue = ""; //ロックしない

            // With null or empty text, ParseParameterText is not called and every default above is
            // kept.
            if (!string.IsNullOrEmpty(inputParameter))
            {
                // Each item is matched against the key names held by cpe. A key that matches no
                // branch is ignored, and if the same key is yielded again, the later value
                // overwrites the earlier one.
                foreach (var item in ParseParameterText(inputParameter)) //DBに保存してある文字列
                {
                    // The try wraps one item only. A value that int.Parse or double.Parse rejects,
                    // such as "abc" for the font size, leaves that field at its earlier value, and
                    // the loop goes on with the next item.
                    try
                    {
                        if (item.Key == cpe.ItemRequired)
                        {
                            // Any integer is accepted here with no range check. A non-number
                            // throws and keeps the default 0.
                            cpe.Required = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemInputType)
                        {
                            // The input type is stored as written. The getter treats only the
                            // exact value "Numerical" as numeric and writes everything else with
                            // the Formatted layout.
                            cpe.NumberHoursTypeValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemTimeUnit)
                        {
                            cpe.TimeUnitValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemMaximum)
                        {
                            // MaximumValue also limits the allowed maximum: the getter returns
                            // "false" when a used AllowMaxValue is above it.
                            cpe.MaximumValue = double.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemDecimal)
                        {
                            cpe.Decimal = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemTimeformat)
                        {
                            // The value "時/分" is normalized to "時間/分", the default format; any
                            // other value is kept as written.
                            if (item.Value == "時/分") cpe.TimeFormatValue = "時間/分";
                            else cpe.TimeFormatValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemSuffix)
                        {
                            cpe.Suffix = item.Value;
                        }
                        else if (item.Key == cpe.ItemAlign)
                        {
                            cpe.AlignValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemVerticalAlignment)
                        {
                            // The stored text uses the codes 0, 1 and 2 for top, bottom and center
                            // names in cpe, mapped as shown. Any other code, including an empty
                            // one, gives no vertical alignment, and the getter maps the names back
                            // to the same codes.
                            if (item.Value == "0")
                            {
                                cpe.VerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                cpe.VerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                cpe.VerticalAlignValue = "Center";
                            }
                            else
                            {
                                cpe.VerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == cpe.ItemFont)
                        {
                            cpe.FontValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemFontSize)
                        {
                            cpe.FontSizeValue = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemWeight)
                        {
                            cpe.WeightValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemColor)
                        {
                            // Color values from the text pass through the inherited ColorToString
                            // before being stored. The same conversion is used for every color key
                            // below, while the defaults above are set directly.
                            cpe.ColorValue = ColorToString(item.Value);
                        }
                        else if (item.Key == cpe.ItemLocked)
                        {
                            // The lock value is stored as given, with no conversion.
                            cpe.LockedValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMinValue)
                        {
                            // Giving an allowed minimum also turns the minimum range on, and the
                            // flag item can still change it afterwards. If the flag item comes
                            // after this one with "0", the range ends off with the bound kept. If
                            // the flag item comes first, this line sets the flag back to 1.
                            cpe.AllowMinValue = double.Parse(item.Value);
                            cpe.UseAllowMinValue = 1;
                        }
                        else if (item.Key == cpe.ItemAllowMinCanUse)
                        {
                            // Any integer is stored, not only 0 and 1. The getter acts only on the
                            // exact values 0 and 1, so a flag of 2 skips both its range checks and
                            // its clearing.
                            cpe.UseAllowMinValue = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMinBackgroundColor)
                        {
                            cpe.BackAllowMinValue = ColorToString(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMinFontName)
                        {
                            cpe.FontAllowMinValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMinFontSize)
                        {
                            cpe.SizeAllowMinValue = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMinFontWeight)
                        {
                            cpe.WeightAllowMinValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMinFontColor)
                        {
                            cpe.ColorAllowMinValue = ColorToString(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMinInvalidMessage)
                        {
                            // Only "False"/"0" and "True"/"1" change the flag. Anything else
                            // keeps the earlier value.
                            if (item.Value == "False" || item.Value == "0") cpe.MessageAllowMinValue = 0;
                            else if (item.Value == "True" || item.Value == "1") cpe.MessageAllowMinValue = 1;
                        }
                        else if (item.Key == cpe.ItemMinInvalidMessage)
                        {
                            // The message text is stored as given; only the Numerical layout of
                            // the getter writes it back out.
                            cpe.MinInvalidMessageValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMaxValue)
                        {
                            // Same rule as the minimum: the bound switches the maximum range on,
                            // and its order relative to the flag item decides the final flag.
                            cpe.AllowMaxValue = double.Parse(item.Value);
                            cpe.UseAllowMaxValue = 1;
                        }
                        else if (item.Key == cpe.ItemAllowMaxCanUse)
                        {
                            // As with the minimum flag, any integer is accepted, and the last item
                            // in the enumeration wins.
                            cpe.UseAllowMaxValue = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMaxBackgroundColor)
                        {
                            cpe.BackAllowMaxValue = ColorToString(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontName)
                        {
                            cpe.FontAllowMaxValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontSize)
                        {
                            cpe.SizeAllowMaxValue = int.Parse(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontWeight)
                        {
                            cpe.WeightAllowMaxValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontColor)
                        {
                            cpe.ColorAllowMaxValue = ColorToString(item.Value);
                        }
                        else if (item.Key == cpe.ItemAllowMaxInvalidMessage)
                        {
                            // Only "False"/"0" and "True"/"1" change the flag. Anything else
                            // keeps the earlier value.
                            if (item.Value == "False" || item.Value == "0") cpe.MessageAllowMaxValue = 0;
                            else if (item.Value == "True" || item.Value == "1") cpe.MessageAllowMaxValue = 1;
                        }
                        else if (item.Key == cpe.ItemMaxInvalidMessage)
                        {
                            // Stored as given; like the minimum message text, it is written back
                            // only in the Numerical layout.
                            cpe.MaxInvalidMessageValue = item.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// クラスタータイプ
        /// </summary>
        public override ClusterType ClusterType
        {
            // The cluster type is fixed for this class and does not depend on the parameter text.
            get { return ClusterType.NumberHours; }
        }

        /// <summary>
        /// エラーリスト
        /// </summary>
        public override List<string> errorList { get; set; }
        /// <summary>
        /// パラメーターの生成
        /// </summary>
        public override string ParameterText
        {
            // Returns either the serialized parameter text or the literal string "false" when the
            // range settings are inconsistent, so a caller must check for that value before using
            // the result. Reading this property also changes cpe, because the styling fields of an
            // unused range are cleared on it.
            get
            {
                // With both ranges on, the maximum must be strictly above the minimum. For
                // example, min 10 with max 10 returns "false", while min 10 with max 11 passes on
                // to the next check.
                if (cpe.UseAllowMinValue == 1 && cpe.UseAllowMaxValue == 1)
                {
                    if (cpe.AllowMaxValue <= cpe.AllowMinValue)
                    {
                        return "false"; //false
                    }
                }

                // A minimum range in use may not start below zero: AllowMinValue -1 returns
                // "false", and 0 passes. The minimum is not compared with MaximumValue.
                if (cpe.UseAllowMinValue == 1)
                {
                    if (cpe.AllowMinValue < 0)
                    {
                        return "false"; //false
                    }
                }

                // A maximum range in use may not exceed the field's MaximumValue. With
                // MaximumValue 999, AllowMaxValue 1000 returns "false" and 999 passes.
                if (cpe.UseAllowMaxValue == 1)
                {
                    if (cpe.MaximumValue < cpe.AllowMaxValue)
                    {
                        return "false"; //false
                    }
                }

                // The numbers are turned into strings up front so that an unused range can write
                // empty values in their place. double.ToString follows the current culture's
                // number format.
                string tempAllowMinValue = cpe.AllowMinValue.ToString();
                string tempSizeAllowMinValue = cpe.SizeAllowMinValue.ToString();
                string tempMessageAllowMinValue = cpe.MessageAllowMinValue.ToString();
                string tempAllowMaxValue = cpe.AllowMaxValue.ToString();
                string tempSizeAllowMaxValue = cpe.SizeAllowMaxValue.ToString();
                string tempMessageAllowMaxValue = cpe.MessageAllowMaxValue.ToString();

                // An unused minimum range writes empty strings for its bound, size and message
                // flag. Its background, font, weight, color and message text are cleared on cpe
                // itself, so after one read they stay empty, and a later setter call that only
                // turns the range back on writes empty styling unless it resends them.
                if (cpe.UseAllowMinValue == 0)
                {
                    tempAllowMinValue = "";
                    tempSizeAllowMinValue = "";
                    tempMessageAllowMinValue = "";
                    cpe.BackAllowMinValue = "";
                    cpe.FontAllowMinValue = "";
                    cpe.WeightAllowMinValue = "";
                    cpe.ColorAllowMinValue = "";
                    cpe.MinInvalidMessageValue = "";
                }
                // Same clearing for an unused maximum range. Its flag is still written as 0, so
                // the range reads back as off.
                if (cpe.UseAllowMaxValue == 0)
                {
                    tempAllowMaxValue = "";
                    tempSizeAllowMaxValue = "";
                    tempMessageAllowMaxValue = "";
                    cpe.BackAllowMaxValue = "";
                    cpe.FontAllowMaxValue = "";
                    cpe.WeightAllowMaxValue = "";
                    cpe.ColorAllowMaxValue = "";
                    cpe.MaxInvalidMessageValue = "";
                }

                // The alignment names are mapped back to the codes 0, 1 and 2. An empty or unknown
                // name writes an empty code, which the parsers read back as no alignment.
                string tempVerticalAlign = "";
                if (cpe.VerticalAlignValue == "Top")
                {
                    tempVerticalAlign = "0";
                }
                else if (cpe.VerticalAlignValue == "Center")
                {
                    tempVerticalAlign = "1";
                }
                else if (cpe.VerticalAlignValue == "Bottom")
                {
                    tempVerticalAlign = "2";
                }


                // Only the exact value "Numerical" takes this layout; every other input type is
                // written as "Formatted" below. In both calls the arguments alternate a key name
                // and its value.
                if (cpe.NumberHoursTypeValue == "Numerical")
                {
                    // The Numerical layout writes decimal places, suffix and both invalid-range
                    // message texts, but neither the time format nor the time unit.
                    return MakeParameterText(cpe.ItemRequired, cpe.Required, cpe.ItemInputType, "Numerical",
                        cpe.ItemMaximum, cpe.MaximumValue, cpe.ItemDecimal, cpe.Decimal, cpe.ItemSuffix, cpe.Suffix,
                        cpe.ItemAlign, cpe.AlignValue, cpe.ItemVerticalAlignment, tempVerticalAlign, cpe.ItemFont, cpe.FontValue, cpe.ItemFontSize, cpe.FontSizeValue,
                        cpe.ItemWeight, cpe.WeightValue, cpe.ItemColor, cpe.ColorValue, cpe.ItemLocked, cpe.LockedValue, cpe.ItemAllowMinCanUse, cpe.UseAllowMinValue,
                        cpe.ItemAllowMinValue, tempAllowMinValue, cpe.ItemAllowMinBackgroundColor, cpe.BackAllowMinValue, cpe.ItemAllowMinFontName,
                        cpe.FontAllowMinValue, cpe.ItemAllowMinFontSize, tempSizeAllowMinValue, cpe.ItemAllowMinFontWeight, cpe.WeightAllowMinValue, cpe.ItemAllowMinFontColor, cpe.ColorAllowMinValue,
                        cpe.ItemAllowMinInvalidMessage, tempMessageAllowMinValue, cpe.ItemMinInvalidMessage, cpe.MinInvalidMessageValue, cpe.ItemAllowMaxCanUse, cpe.UseAllowMaxValue,
                        cpe.ItemAllowMaxValue, tempAllowMaxValue, cpe.ItemAllowMaxBackgroundColor, cpe.BackAllowMaxValue, cpe.ItemAllowMaxFontName, cpe.FontAllowMaxValue,
                        cpe.ItemAllowMaxFontSize, tempSizeAllowMaxValue, cpe.ItemAllowMaxFontWeight, cpe.WeightAllowMaxValue, cpe.ItemAllowMaxFontColor, cpe.ColorAllowMaxValue,
                        cpe.ItemAllowMaxInvalidMessage, tempMessageAllowMaxValue, cpe.ItemMaxInvalidMessage, cpe.MaxInvalidMessageValue);
                }
                else
                {
                    // The time unit is written as "Minute" only for that exact value. Anything
                    // else, including an unexpected stored value, is written as "Hour".
                    string tempTimeUnitValue = "Hour";
                    if (cpe.TimeUnitValue == "Minute") tempTimeUnitValue = "Minute";

                    // The Formatted layout writes time format and time unit in place of decimal
                    // places and suffix. It also leaves out the minimum and maximum
                    // invalid-message texts.
                    return MakeParameterText(cpe.ItemRequired, cpe.Required, cpe.ItemInputType, "Formatted",
                        cpe.ItemMaximum, cpe.MaximumValue, cpe.ItemTimeformat, cpe.TimeFormatValue, cpe.ItemAlign, cpe.AlignValue,
                        cpe.ItemVerticalAlignment, tempVerticalAlign, cpe.ItemFont, cpe.FontValue, cpe.ItemFontSize, cpe.FontSizeValue, cpe.ItemWeight, cpe.WeightValue,
                        cpe.ItemColor, cpe.ColorValue, cpe.ItemLocked, cpe.LockedValue, cpe.ItemTimeUnit, tempTimeUnitValue, cpe.ItemAllowMinCanUse, cpe.UseAllowMinValue,
                        cpe.ItemAllowMinValue, tempAllowMinValue, cpe.ItemAllowMinBackgroundColor, cpe.BackAllowMinValue, cpe.ItemAllowMinFontName, cpe.FontAllowMinValue,
                        cpe.ItemAllowMinFontSize, tempSizeAllowMinValue, cpe.ItemAllowMinFontWeight, cpe.WeightAllowMinValue, cpe.ItemAllowMinFontColor, cpe.ColorAllowMinValue,
                        cpe.ItemAllowMinInvalidMessage, tempMessageAllowMinValue, cpe.ItemAllowMaxCanUse, cpe.UseAllowMaxValue,
                        cpe.ItemAllowMaxValue, tempAllowMaxValue, cpe.ItemAllowMaxBackgroundColor, cpe.BackAllowMaxValue, cpe.ItemAllowMaxFontName, cpe.FontAllowMaxValue,
                        cpe.ItemAllowMaxFontSize, tempSizeAllowMaxValue, cpe.ItemAllowMaxFontWeight, cpe.WeightAllowMaxValue, cpe.ItemAllowMaxFontColor, cpe.ColorAllowMaxValue,
                        cpe.ItemAllowMaxInvalidMessage, tempMessageAllowMaxValue);
                }
            }
            // Parses text the way the constructor does, but each value is first checked by
            // ClusterValidation. A rejected value leaves its field unchanged and adds a
            // MakeErrString entry for that key and value to errorList. Fields not named in the
            // text keep their current values, except the vertical alignment.
            set
            {
            // The vertical alignment is cleared before parsing, so text without that key ends with
            // no alignment rather than the previous one.
            cpe.VerticalAlignValue = "";
                // A new list is created on each assignment, so errorList reports only the problems
                // found in the most recent text.
                errorList = new List<string>();
                // Items are handled in the order ParseParameterText yields them, and a repeated
                // key takes its later value.
                foreach (var item in ParseParameterText(value))
                {
                    // The try covers one item. If a parse still throws after its check has passed,
                    // the item is skipped and no entry is added to errorList.
                    try
                    {
                        if (item.Key == cpe.ItemRequired)
                        {
                            // Each check runs before the parse, so a value the validator rejects
                            // never reaches int.Parse or double.Parse.
                            if (ClusterValidation.ValidRequired(item.Value))
                            {
                                cpe.Required = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemRequired,item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemInputType)
                        {
                            // An accepted input type is stored as written. The getter then writes
                            // any value other than "Numerical" with the Formatted layout.
                            if (ClusterValidation.ValidInputType(item.Value))
                            {
                                cpe.NumberHoursTypeValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemInputType, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemTimeUnit)
                        {
                            if (ClusterValidation.ValidTimeUnit(item.Value))
                            {
                                // The time unit only affects the Formatted layout, where anything
                                // other than "Minute" is written as "Hour".
                                cpe.TimeUnitValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemTimeUnit, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemMaximum)
                        {
                            if (ClusterValidation.ValidMaximum(item.Value))
                            {
                                // The new maximum feeds the getter's check that a used
                                // AllowMaxValue does not exceed it.
                                cpe.MaximumValue = double.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemMaximum, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemDecimal)
                        {
                            if (ClusterValidation.ValidDecimal(item.Value))
                            {
                                cpe.Decimal = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemDecimal, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemTimeformat)
                        {
                            // The rewrite to "時間/分" happens before the check, and the check looks
                            // at the raw value. If "時/分" passes, it is then stored as written over
                            // the rewrite. If it fails, the rewrite stays but an error is still
                            // recorded.
                            if (item.Value == "時/分") cpe.TimeFormatValue = "時間/分";
                            if (ClusterValidation.ValidTimeFormatNumberHours(item.Value))
                            {
                                cpe.TimeFormatValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemTimeformat, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemSuffix)
                        {
                            // The suffix has no validation and is stored as given; only the
                            // Numerical layout writes it out.
                            cpe.Suffix = item.Value;
                        }
                        else if (item.Key == cpe.ItemAlign)
                        {
                            if (ClusterValidation.ValidAlign(item.Value))
                            {
                                cpe.AlignValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAlign, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemVerticalAlignment)
                        {
                            // The validator sees the raw code. An accepted code other than 0, 1 or
                            // 2 still gives an empty alignment.
                            if (ClusterValidation.ValidVerticalAlignment(item.Value))
                            {
                                if (item.Value == "0")
                                {
                                    cpe.VerticalAlignValue = "Top";
                                }
                                else if (item.Value == "2")
                                {
                                    cpe.VerticalAlignValue = "Bottom";
                                }
                                else if (item.Value == "1")
                                {
                                    cpe.VerticalAlignValue = "Center";
                                }
                                else
                                {
                                    cpe.VerticalAlignValue = "";
                                }
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemVerticalAlignment, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemFont)
                        {
                            if (ClusterValidation.ValidFont(item.Value))
                            {
                                cpe.FontValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemFont, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemFontSize)
                        {
                            if (ClusterValidation.ValidFontSize(item.Value))
                            {
                                cpe.FontSizeValue = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemFontSize, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemWeight)
                        {
                            if (ClusterValidation.ValidWeight(item.Value))
                            {
                                cpe.WeightValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemWeight, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemColor)
                        {
                            if(ClusterValidation.ValidColor(item.Value))
                            {
                                // Accepted colors are stored through ColorToString, the same
                                // conversion the constructor uses.
                                cpe.ColorValue = ColorToString(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemColor, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemLocked)
                        {
                            // The lock value is kept exactly as given once it passes the check.
                            if (ClusterValidation.ValidLocked(item.Value))
                            {
                                cpe.LockedValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemLocked, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinValue)
                        {
                            // The allowed minimum is checked only by double.TryParse, so any
                            // number, negative ones included, is accepted here and turns the range
                            // on. A negative bound is then caught by the getter, which returns
                            // "false" instead of parameter text.
                            double tempAllowMin;
                            if (double.TryParse(item.Value, out tempAllowMin))
                            {
                                cpe.AllowMinValue = tempAllowMin;
                                cpe.UseAllowMinValue = 1;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinValue, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinCanUse)
                        {
                            // The flag is applied in item order. AllowMinValue 5 followed by a
                            // flag of 0 leaves the range off with the bound kept. With the flag
                            // first, the bound item sets the flag back to 1.
                            if (ClusterValidation.ValidAllowMinCanUse(item.Value))
                            {
                                cpe.UseAllowMinValue = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinCanUse, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinBackgroundColor)
                        {
                            if (ClusterValidation.ValidAllowMinBackgroundColor(item.Value))
                            {
                                // Styling for the minimum range is stored here, but the getter
                                // clears it again if the range is off when the text is read.
                                cpe.BackAllowMinValue = ColorToString(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinBackgroundColor, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinFontName)
                        {
                            if (ClusterValidation.ValidAllowMinFontName(item.Value))
                            {
                                cpe.FontAllowMinValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontName, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinFontSize)
                        {
                            if (ClusterValidation.ValidAllowMinFontSize(item.Value))
                            {
                                cpe.SizeAllowMinValue = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontSize, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinFontWeight)
                        {
                            if (ClusterValidation.ValidAllowMinFontWeight(item.Value))
                            {
                                cpe.WeightAllowMinValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontWeight, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinFontColor)
                        {
                            if (ClusterValidation.ValidAllowMinFontColor(item.Value))
                            {
                                cpe.ColorAllowMinValue = ColorToString(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontColor, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMinInvalidMessage)
                        {
                            // The accepted values "0" and "1" set the message flag.
                            if (ClusterValidation.ValidAllowMinInvalidMessage(item.Value))
                            {
                                if (item.Value == "False" || item.Value == "0") cpe.MessageAllowMinValue = 0;
                                else if (item.Value == "True" || item.Value == "1") cpe.MessageAllowMinValue = 1;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMinInvalidMessage, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemMinInvalidMessage)
                        {
                            // The message text is not validated and is written back only by the
                            // Numerical layout.
                            cpe.MinInvalidMessageValue = item.Value;
                        }
                        else if (item.Key == cpe.ItemAllowMaxValue)
                        {
                            // Unlike the minimum, the maximum bound goes through a validator
                            // before double.Parse. On success it turns the maximum range on, with
                            // the same order rule against the flag item.
                            if (ClusterValidation.ValidAllowMaxValue(item.Value))
                            {
                                cpe.AllowMaxValue = double.Parse(item.Value);
                                cpe.UseAllowMaxValue = 1;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxValue, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxCanUse)
                        {
                            if (ClusterValidation.ValidAllowMaxCanUse(item.Value))
                            {
                                // The parsed flag replaces whatever the bound item set earlier; a
                                // later bound item sets it back to 1.
                                cpe.UseAllowMaxValue = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxCanUse, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxBackgroundColor)
                        {
                            if (ClusterValidation.ValidAllowMaxBackgroundColor(item.Value))
                            {
                                // Stored through ColorToString. It is cleared by the getter when
                                // the maximum range is off at read time.
                                cpe.BackAllowMaxValue = ColorToString(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxBackgroundColor, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontName)
                        {
                            if (ClusterValidation.ValidAllowMaxFontName(item.Value))
                            {
                                cpe.FontAllowMaxValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontName, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontSize)
                        {
                            if (ClusterValidation.ValidAllowMaxFontSize(item.Value))
                            {
                                // Kept as an int; the getter writes it as text, or as an empty
                                // string while the maximum range is unused.
                                cpe.SizeAllowMaxValue = int.Parse(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontSize, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontWeight)
                        {
                            if (ClusterValidation.ValidAllowMaxFontWeight(item.Value))
                            {
                                cpe.WeightAllowMaxValue = item.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontWeight, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxFontColor)
                        {
                            if (ClusterValidation.ValidAllowMaxFontColor(item.Value))
                            {
                                cpe.ColorAllowMaxValue = ColorToString(item.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontColor, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemAllowMaxInvalidMessage)
                        {
                            if (ClusterValidation.ValidAllowMaxInvalidMessage(item.Value))
                            {

                                // Even after the check passes, only these two value pairs set the
                                // flag. An accepted value outside them leaves the flag unchanged.
                                if (item.Value == "False" || item.Value == "0") cpe.MessageAllowMaxValue = 0;
                                else if (item.Value == "True" || item.Value == "1") cpe.MessageAllowMaxValue = 1;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxInvalidMessage, item.Value));
                            }
                        }
                        else if (item.Key == cpe.ItemMaxInvalidMessage)
                        {
                            // Stored without validation and written out only by the Numerical
                            // layout of the getter.
                            cpe.MaxInvalidMessageValue = item.Value;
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
