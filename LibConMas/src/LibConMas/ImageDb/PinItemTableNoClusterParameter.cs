/*
 * Converts the display settings of a pin item table number field to and from stored parameter
 * text. The constructor and the ParameterText setter read the same keys from the inherited
 * ParseParameterText, and the getter writes them back through MakeParameterText, so a key added in
 * one of the three places has to be added in all three. Vertical alignment is stored as the digits
 * 0, 1 and 2 but held as Top, Center and Bottom. Font size is written twice, under FontSize and
 * DefaultFontSize. A value that fails to parse is skipped and leaves its property as it was.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    public class PinItemTableNoClusterParameter : TextClusterParameter
    {
        private LanguageFile La = new LanguageFile();

        /// <summary>
        /// Key names in the stored text; reading matches them exactly. DefaultFontSize is only
        /// written by the getter and is never read back, and Required uses the key defined on
        /// TextClusterParameter.
        /// </summary>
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
        /// Stored and read back verbatim with no parsing. Only the empty-input constructor sets it
        /// to empty; after a non-empty input without a Locked key it stays null.
        /// </summary>
        public string LockedValue;

        public PinItemTableNoClusterParameter(string inputParameter)
        {
            // Set before the branch so that auto font size is on (1) whether or not the input
            // names it; an EnableAutoFontSize key read later overrides it.
            this.EnableAutoFontSize = 1;

            // プロパティが未設定の場合は、デフォルトを設定する
            if (inputParameter == "")
            {
                // These defaults apply only to an exactly empty string. A non-empty text that
                // lacks some keys leaves those properties at null or 0 instead; for example, a
                // text without Font leaves the font null and without FontSize leaves the size 0.
                this.Required = 0;
                this.PinItemTableNoAlignValue = "Left";
                this.PinItemTableNoVerticalAlignValue = "";
                this.PinItemTableNoFontValue = "Arial";
                this.PinItemTableNoFontSizeValue = 30;
                this.PinItemTableNoWeightValue = "Normal";
                this.PinItemTableNoColorValue = "Black";
                this.LockedValue = "";
            }
            else
            {
                // Each key/value pair is handled on its own. If a key repeats, the later pair
                // overwrites the earlier one, and keys not matched below are ignored.
                foreach (KeyValuePair<string, string> item in ParseParameterText(inputParameter))
                {
                    // Int32.Parse throws on values such as "abc" or ""; the empty catch drops only
                    // that pair, so the property keeps its earlier value and the loop goes on to
                    // the next pair.
                    try
                    {
                        if (item.Key == TextClusterParameter.ItemRequired)
                        {
                            this.Required = Int32.Parse(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemAlign)
                        {
                            this.PinItemTableNoAlignValue = item.Value;
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemVerticalAlignment)
                        {
                            // Stored digit to name: "0" gives Top, "1" gives Center and "2" gives
                            // Bottom. Anything else, such as "3" or "", clears the alignment to an
                            // empty string.
                            if (item.Value == "0")
                            {
                                this.PinItemTableNoVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.PinItemTableNoVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.PinItemTableNoVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.PinItemTableNoVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemFont)
                        {
                            this.PinItemTableNoFontValue = item.Value;
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemFontSize)
                        {
                            this.PinItemTableNoFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemWeight)
                        {
                            this.PinItemTableNoWeightValue = item.Value;
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemColor)
                        {
                            // Colour passes through the inherited ColorToString before it is held,
                            // while the other text values are kept exactly as read.
                            this.PinItemTableNoColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemLocked)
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

        public string PinItemTableNoAlignValue { get; set; }
        public string PinItemTableNoVerticalAlignValue { get; set; }
        public string PinItemTableNoFontValue { get; set; }
        public int PinItemTableNoFontSizeValue { get; set; }
        public string PinItemTableNoColorValue { get; set; }
        public string PinItemTableNoWeightValue { get; set; }
        public int EnableAutoFontSize { get; set; }

        public override string ParameterText
        {
            get
            {
                // Inverse of the read mapping: Top gives "0", Center "1" and Bottom "2". An empty
                // or unknown name is written as an empty value, so stored "1" reads as Center and
                // is written back as "1".
                string paraDefAlign = "";
                if (this.PinItemTableNoVerticalAlignValue == "Top")
                {
                    paraDefAlign = "0";
                }
                else if (this.PinItemTableNoVerticalAlignValue == "Center")
                {
                    paraDefAlign = "1";
                }
                else if (this.PinItemTableNoVerticalAlignValue == "Bottom")
                {
                    paraDefAlign = "2";
                }
                // Keys and values alternate in the argument list. FontSize and DefaultFontSize
                // both receive the current size; a size of 30 is written as 30 under both keys.
                return this.MakeParameterText(
                    TextClusterParameter.ItemRequired, this.Required,
                    PinItemTableNoClusterParameter.ItemAlign, this.PinItemTableNoAlignValue,
                    PinItemTableNoClusterParameter.ItemVerticalAlignment, paraDefAlign,
                    PinItemTableNoClusterParameter.ItemFont, this.PinItemTableNoFontValue,
                    PinItemTableNoClusterParameter.ItemFontSize, this.PinItemTableNoFontSizeValue,
                    PinItemTableNoClusterParameter.ItemDefaultFontSize, this.PinItemTableNoFontSizeValue,
                    PinItemTableNoClusterParameter.ItemWeight, this.PinItemTableNoWeightValue,
                    PinItemTableNoClusterParameter.ItemColor, this.PinItemTableNoColorValue,
                    PinItemTableNoClusterParameter.ItemEnableAutoFontSize, this.EnableAutoFontSize,
                    PinItemTableNoClusterParameter.ItemLocked, this.LockedValue);
            }
            // Parses the same way as the constructor but sets no defaults first. Keys missing from
            // the new text, vertical alignment included, keep their current values.
            set
            {
                foreach (KeyValuePair<string, string> item in ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == TextClusterParameter.ItemRequired)
                        {
                            this.Required = Int32.Parse(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemAlign)
                        {
                            this.PinItemTableNoAlignValue = item.Value;
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemVerticalAlignment)
                        {
                            if (item.Value == "0")
                            {
                                this.PinItemTableNoVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.PinItemTableNoVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.PinItemTableNoVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.PinItemTableNoVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemFont)
                        {
                            this.PinItemTableNoFontValue = item.Value;
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemFontSize)
                        {
                            this.PinItemTableNoFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemWeight)
                        {
                            this.PinItemTableNoWeightValue = item.Value;
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemColor)
                        {
                            this.PinItemTableNoColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(item.Value);
                        }
                        else if (item.Key == PinItemTableNoClusterParameter.ItemLocked)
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

        public override ClusterType ClusterType
        {
            get { return ClusterType.PinItemTableNo; }
        }
    }
}
