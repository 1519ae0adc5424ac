/*
 * Holds the display settings of a last-edit date field, including its date format and whether a
 * weekday is shown, and converts them to and from parameter text. The constructor and the
 * ParameterText setter split the text with ParseParameterText and fill one property per known key.
 * The getter rebuilds the text with MakeParameterText. The stored text carries the weekday twice:
 * as a (ccc) suffix on the date format and as the Day key. Reading strips the suffix and takes the
 * flag from Day, and writing adds the suffix again when Day is 1. Each pair is parsed in its own
 * try, so a bad number leaves only that property unchanged.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>最終更新日付用クラスター詳細設定クラス</summary>
    public class LatestUpdateDateClusterParameter : ClusterParameter
    {
        /// <summary>パラメータ</summary>
        /// <param name="inputParameter">パラメータテキスト</param>
        public LatestUpdateDateClusterParameter(string inputParameter)
        {
            // Set before the empty check, so auto font sizing is 1 in both branches unless the
            // text says otherwise.
            this.EnableAutoFontSize = 1;

            // 未入力の場合は初期値
            if (inputParameter == "")
            {
                // The default format ends in a space, the same form that parsing produces by
                // appending one; the getter trims it off again.
                this.LatestUpdateDateFormatValue = "yyyy/MM/dd ";
                this.LatestUpdateDateAlignValue = "Left";
                this.LatestUpdateDateVerticalAlignValue = "";
                this.LatestUpdateDateFontValue = "Arial";
                this.LatestUpdateDateFontSizeValue = 30;
                this.LatestUpdateDateWeightValue = "Normal";
                // The weekday flag is not assigned in this branch and stays at 0, so no (ccc)
                // suffix is written.
                this.LatestUpdateDateColorValue = "Black";
            }
            else
            {
                // With non-empty text only vertical alignment is preset; other keys missing from
                // the text leave their properties at null or 0.
                this.LatestUpdateDateVerticalAlignValue = "";
                // PraseParameterTextクラスメソッドを使用してKeyやValueに分割
                // 分解してClusterパラメータの各アクセサへ設定
                foreach (KeyValuePair<string, string> pair in ParseParameterText(inputParameter))
                {
                    // 個別が設定してあればその値を採用する
                    try
                    {
                        // 日付書式　と　y"yyyy)(ccc)" で保存しているが、
                        // ccc曜日は切り離しておく
                        if (pair.Key == ItemDateFormat)
                        {
                            // Every (ccc) is removed whatever the Day key says, since Day alone
                            // decides the weekday. For example, "yyyy/MM/dd(ccc)" becomes
                            // "yyyy/MM/dd".
                            string format = pair.Value.Replace("(ccc)", "");
                            // A trailing space is appended, giving "yyyy/MM/dd ", which matches
                            // the form of the default format.
                            this.LatestUpdateDateFormatValue = format + " ";
                        }
                        // 曜日設定
                        else if (pair.Key == ItemDay)
                        {
                            // The weekday flag comes only from this key; only a value of 1 makes
                            // the getter add (ccc).
                            this.LatestUpdateDateDayValue = int.Parse(pair.Value);
                        }
                        // Align
                        else if (pair.Key == ItemAlign)
                        {
                            this.LatestUpdateDateAlignValue = pair.Value;
                            
                        }
                        // VerticalAlignment
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            // VerticalAlignment
                            if (pair.Value == "0")
                            {
                                // Stored codes are 0 for Top, 1 for Center and 2 for Bottom, the
                                // same mapping the getter reverses.
                                this.LatestUpdateDateVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                this.LatestUpdateDateVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                this.LatestUpdateDateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                // Any other code, an empty one included, means no vertical
                                // alignment.
                                this.LatestUpdateDateVerticalAlignValue = "";
                            }
                        }
                        // Font
                        else if (pair.Key == ItemFont)
                        {
                            // Font
                            this.LatestUpdateDateFontValue = pair.Value;
                        }
                        // FontSize
                        else if (pair.Key == ItemFontSize)
                        {

                            // A value that int.Parse rejects throws into the catch, leaving the
                            // size at its earlier value.
                            this.LatestUpdateDateFontSizeValue = int.Parse(pair.Value);
                        }
                        // Weight
                        else if (pair.Key == ItemWeight)
                        {

                            this.LatestUpdateDateWeightValue = pair.Value;
                        }
                        // Color
                        else if (pair.Key == ItemColor)
                        {
                            // Color
                            this.LatestUpdateDateColorValue = ColorToString(pair.Value);
                        }
                        // EnableAutoFontSize
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            // EnableAutoFontSize
                            this.EnableAutoFontSize = int.Parse(pair.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary> 日付書式 </summary>
        public string LatestUpdateDateFormatValue
        {
            // As filled from text or from the defaults, the value ends in a space and has no (ccc)
            // suffix.
            get;
            set;
        }
        
        /// <summary>LatestUpdateDateVerticalAlignValue</summary>
        public string LatestUpdateDateVerticalAlignValue
        {
            // Holds Top, Center, Bottom or empty; the getter writes any other string as an empty
            // code.
            get;
            set;
        }

        /// <summary>LatestUpdateDateAlignValue</summary>
        public string LatestUpdateDateAlignValue
        {
            get;
            set;
        }

        /// <summary>Font</summary>
        public string LatestUpdateDateFontValue
        {
            get;
            set;
        }

        /// <summary>FontSize</summary>
        public int LatestUpdateDateFontSizeValue
        {
            get;
            set;
        }

        /// <summary>Weight</summary>
        public string LatestUpdateDateWeightValue
        {
            get;
            set;
        }

        /// <summary>Color</summary>
        public string LatestUpdateDateColorValue
        {
            // Filled through ColorToString when read, but written back as held.
            get;
            set;
        }

        /// <summary>EnableAutoFontSize</summary>
        public int EnableAutoFontSize
        {
            // Set to 1 by the constructor before parsing; any other integer in the text replaces
            // it.
            get;
            set;
        }

        /// <summary>曜日表示</summary>
        public int LatestUpdateDateDayValue
        {
            // Only the value 1 turns on the weekday suffix in the stored format; the value is also
            // written on its own under Day.
            get;
            set;
        }

        /// <summary>クラスタータイプ</summary>
        public override ClusterType ClusterType { get => ClusterType.LatestUpdateDate; }

        /// <summary>パラメータテキスト</summary>
        public override string ParameterText
        {
            get
            {
                // Trim(' ') removes only spaces from both ends, undoing the space added on parse.
                // For example, "yyyy/MM/dd " with Day 1 is written as "yyyy/MM/dd(ccc)".
                string dateFormat = (this.LatestUpdateDateFormatValue ?? "").Trim(' ');
                if (this.LatestUpdateDateDayValue == 1)
                {
                    // 面倒な整形は帳票側でやる。ここでは(ccc)だけつける。
                    dateFormat += "(ccc)";
                }
                // Starts empty, so an alignment outside the three names is written as an empty
                // code.
                string verticalAlignment = "";
                if (this.LatestUpdateDateVerticalAlignValue == "Top")
                {
                    verticalAlignment = "0";
                }
                else if (this.LatestUpdateDateVerticalAlignValue == "Center")
                {
                    verticalAlignment = "1";
                }
                else if (this.LatestUpdateDateVerticalAlignValue == "Bottom")
                {
                    verticalAlignment = "2";
                }
                // Font size goes out under both FontSize and DefaultFontSize; only FontSize is
                // read back here.
                return MakeParameterText(new object[]{
                        ItemDateFormat, dateFormat,
                        ItemDay, this.LatestUpdateDateDayValue,
                        ItemAlign, this.LatestUpdateDateAlignValue,
                        ItemVerticalAlignment, verticalAlignment,
                        ItemFont, this.LatestUpdateDateFontValue,
                        ItemFontSize, this.LatestUpdateDateFontSizeValue,
                        ItemDefaultFontSize, this.LatestUpdateDateFontSizeValue,
                        ItemWeight, this.LatestUpdateDateWeightValue,
                        ItemColor, this.LatestUpdateDateColorValue,
                        ItemEnableAutoFontSize, this.EnableAutoFontSize
                    }
                );
            }
            set
            {
                // Only vertical alignment is reset, so a text without that key clears it, while
                // other properties keep their current values when their keys are absent.
                this.LatestUpdateDateVerticalAlignValue = "";

                // PraseParameterTextクラスメソッドを使用してKeyやValueに分割
                // 分解してClusterパラメータの各アクセサへ設定
                foreach (KeyValuePair<string, string> pair in ParseParameterText(value))
                {

                    // 個別が設定してあればその値を採用する
                    try
                    {
                        // 日付書式　と　y"yyyy)(ccc)" で保存しているが、
                        // ccc曜日は切り離しておく
                        if (pair.Key == ItemDateFormat)
                        {
                            // Same handling as in the constructor: the suffix is dropped and a
                            // space appended, with the weekday taken from Day.
                            string format = pair.Value.Replace("(ccc)", "");
                            this.LatestUpdateDateFormatValue = format + " ";
                        }
                        // 曜日設定
                        else if (pair.Key == ItemDay)
                        {
                            // A non-numeric Day leaves the flag unchanged, so the earlier weekday
                            // setting still governs the suffix.
                            this.LatestUpdateDateDayValue = int.Parse(pair.Value);
                        }
                        // Align
                        else if (pair.Key == ItemAlign)
                        {
                            this.LatestUpdateDateAlignValue = pair.Value;
                        }
                        // VerticalAlignment
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            // VerticalAlignment
                            if (pair.Value == "0")
                            {
                                this.LatestUpdateDateVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                this.LatestUpdateDateVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                this.LatestUpdateDateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.LatestUpdateDateVerticalAlignValue = "";
                            }
                        }
                        // Font
                        else if (pair.Key == ItemFont)
                        {
                            // Font
                            this.LatestUpdateDateFontValue = pair.Value;
                        }
                        // FontSize
                        else if (pair.Key == ItemFontSize)
                        {
                            
                            this.LatestUpdateDateFontSizeValue = int.Parse(pair.Value);
                        }
                        // Weight
                        else if (pair.Key == ItemWeight)
                        {
                            
                            this.LatestUpdateDateWeightValue = pair.Value;
                        }
                        // Color
                        else if (pair.Key == ItemColor)
                        {
                            // Color
                            this.LatestUpdateDateColorValue = ColorToString(pair.Value);
                        }
                        // EnableAutoFontSize
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            // EnableAutoFontSize
                            this.EnableAutoFontSize = int.Parse(pair.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>日付書式</summary>
        public static readonly string ItemDateFormat = "DateFormat";
        /// <summary>Align</summary>
        public static readonly string ItemAlign = "Align";
        /// <summary>VerticalAlignment</summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        /// <summary>Font</summary>
        public static readonly string ItemFont = "Font";
        /// <summary>FontSize</summary>
        public static readonly string ItemFontSize = "FontSize";
        /// <summary>LatestUpdateDateDefaultFontSizeValue</summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        /// <summary>Weight</summary>
        public static readonly string ItemWeight = "Weight";
        /// <summary>Color</summary>
        public static readonly string ItemColor = "Color";
        /// <summary>EnableAutoFontSize</summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";

        /// <summary>曜日表示</summary>
        public static readonly string ItemDay = "Day";
    }
}
