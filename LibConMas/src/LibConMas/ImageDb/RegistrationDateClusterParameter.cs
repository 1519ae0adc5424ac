/*
 * Holds the settings of a registration date field and converts them to and from stored parameter
 * text. The date format is held without the "(ccc)" marker and with one trailing space, while a
 * separate Day value says whether the marker belongs on it. Reading therefore strips the marker,
 * and writing adds it back only when Day is 1. The other keys cover text style, with vertical
 * alignment stored as digits. The constructor and the ParameterText setter parse the same keys,
 * and values that fail to parse are skipped.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    public class RegistrationDateClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Key names in the stored text, matched exactly on read. DefaultFontSize is only written,
        /// never read back.
        /// </summary>
        public static readonly string ItemDateFormat = "DateFormat";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemDay = "Day";

        public RegistrationDateClusterParameter(string inputParameter)
        {
            // Set before the branch so that auto font size is on (1) unless the text gives a
            // parsable EnableAutoFontSize value.
            this.EnableAutoFontSize = 1;

            // プロパティが未設定の場合は、デフォルトを設定する
            if (inputParameter == "")
            {
                // The default format already ends with the space that parsing would append, so the
                // getter's trim gives "yyyy/MM/dd". Day is not set here and stays 0, so no marker
                // is added on write.
                this.RegistrationDateFormatValue = "yyyy/MM/dd ";
                this.RegistrationDateAlignValue = "Left";
                this.RegistrationDateVerticalAlignValue = "";
                this.RegistrationDateFontValue = "Arial";
                this.RegistrationDateFontSizeValue = 30;
                this.RegistrationDateWeightValue = "Normal";
                this.RegistrationDateColorValue = "Black";
            }
            else
            {
                // Cleared before parsing so that a text without a VerticalAlignment key yields an
                // empty alignment.
                this.RegistrationDateVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> item in ParseParameterText(inputParameter))
                {
                    // Int32.Parse failures go to the empty catch, which drops only that pair; a
                    // repeated key overwrites the earlier value.
                    try
                    {
                        if (item.Key == RegistrationDateClusterParameter.ItemDateFormat)
                        {
                            // Every "(ccc)" is removed wherever it appears, and one space is
                            // appended. For example, "yyyy/MM/dd(ccc)" becomes "yyyy/MM/dd ", and
                            // the marker returns on write only if Day is 1.
                            string strFormat = item.Value.Replace("(ccc)", "");
                            this.RegistrationDateFormatValue = strFormat + " ";
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemDay)
                        {
                            // Compared with 1 in the getter; 0 or any other number leaves the
                            // marker off the written format.
                            this.RegistrationDateDayValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemAlign)
                        {
                            this.RegistrationDateAlignValue = item.Value;
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemVerticalAlignment)
                        {
                            // Stored digit to name: "0" gives Top, "1" gives Center and "2" gives
                            // Bottom. Anything else clears the alignment.
                            if (item.Value == "0")
                            {
                                this.RegistrationDateVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.RegistrationDateVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.RegistrationDateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.RegistrationDateVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemFont)
                        {
                            this.RegistrationDateFontValue = item.Value;
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemFontSize)
                        {
                            this.RegistrationDateFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemWeight)
                        {
                            this.RegistrationDateWeightValue = item.Value;
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemColor)
                        {
                            // Colour passes through the inherited ColorToString; the other text
                            // values are kept exactly as read.
                            this.RegistrationDateColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(item.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The getter writes a null value as an empty format. The empty-input constructor sets
        /// it, and so does any DateFormat key.
        /// </summary>
        public string RegistrationDateFormatValue { get; set; }
        public string RegistrationDateAlignValue { get; set; }
        public string RegistrationDateVerticalAlignValue { get; set; }
        public string RegistrationDateFontValue { get; set; }
        public Int32 RegistrationDateFontSizeValue { get; set; }
        public string RegistrationDateWeightValue { get; set; }
        public string RegistrationDateColorValue { get; set; }
        public int EnableAutoFontSize { get; set; }
        public Int32 RegistrationDateDayValue { get; set; }

        public override ClusterType ClusterType
        {
            get { return ClusterType.RegistrationDate; }
        }

        public override string ParameterText
        {
            get
            {
                // Trim(' ') removes spaces at both ends, which undoes the appended space. For
                // example, "yyyy/MM/dd " with Day 1 gives "yyyy/MM/dd(ccc)", and with Day 0 it
                // gives "yyyy/MM/dd".
                string stParaDateFormat = (this.RegistrationDateFormatValue ?? "").Trim(' ');
                if (this.RegistrationDateDayValue == 1)
                {
                    stParaDateFormat += "(ccc)";
                }
                // Inverse of the read mapping: Top gives "0", Center "1" and Bottom "2". An empty
                // or unknown name is written as an empty value.
                string paraDefAlign = "";
                if (this.RegistrationDateVerticalAlignValue == "Top")
                {
                    paraDefAlign = "0";
                }
                else if (this.RegistrationDateVerticalAlignValue == "Center")
                {
                    paraDefAlign = "1";
                }
                else if (this.RegistrationDateVerticalAlignValue == "Bottom")
                {
                    paraDefAlign = "2";
                }
                // Day is written as a number next to the format, so both the flag and the marker
                // appear in the stored text. FontSize and DefaultFontSize carry the same size.
                return this.MakeParameterText(
                    RegistrationDateClusterParameter.ItemDateFormat, stParaDateFormat,
                    RegistrationDateClusterParameter.ItemDay, this.RegistrationDateDayValue,
                    RegistrationDateClusterParameter.ItemAlign, this.RegistrationDateAlignValue,
                    RegistrationDateClusterParameter.ItemVerticalAlignment, paraDefAlign,
                    RegistrationDateClusterParameter.ItemFont, this.RegistrationDateFontValue,
                    RegistrationDateClusterParameter.ItemFontSize, this.RegistrationDateFontSizeValue,
                    RegistrationDateClusterParameter.ItemDefaultFontSize, this.RegistrationDateFontSizeValue,
                    RegistrationDateClusterParameter.ItemWeight, this.RegistrationDateWeightValue,
                    RegistrationDateClusterParameter.ItemColor, this.RegistrationDateColorValue,
                    RegistrationDateClusterParameter.ItemEnableAutoFontSize, this.EnableAutoFontSize);
            }
            // Parses like the constructor but sets no defaults, apart from clearing vertical
            // alignment. Format, Day and style values absent from the new text keep their current
            // values.
            set
            {
                this.RegistrationDateVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> item in ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == RegistrationDateClusterParameter.ItemDateFormat)
                        {
                            string strFormat = item.Value.Replace("(ccc)", "");
                            this.RegistrationDateFormatValue = strFormat + " ";
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemDay)
                        {
                            this.RegistrationDateDayValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemAlign)
                        {
                            this.RegistrationDateAlignValue = item.Value;
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemVerticalAlignment)
                        {
                            if (item.Value == "0")
                            {
                                this.RegistrationDateVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.RegistrationDateVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.RegistrationDateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.RegistrationDateVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemFont)
                        {
                            this.RegistrationDateFontValue = item.Value;
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemFontSize)
                        {
                            this.RegistrationDateFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemWeight)
                        {
                            this.RegistrationDateWeightValue = item.Value;
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemColor)
                        {
                            this.RegistrationDateColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == RegistrationDateClusterParameter.ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(item.Value);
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
