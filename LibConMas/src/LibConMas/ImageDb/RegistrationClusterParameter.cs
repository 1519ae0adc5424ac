/*
 * Holds the settings of a field that shows a user and converts them to and from stored parameter
 * text. Besides the text style keys it records which form of the user to show. That form is stored
 * as the token UserID, UserIDandName or UserName but held as the matching label from a
 * LanguageFile instance, so the getter compares labels to find the token again. The constructor
 * and the ParameterText setter parse the same keys, the getter writes them through
 * MakeParameterText, and a value that fails to parse is skipped.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    public class RegistrationClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Key names in the stored text, matched exactly on read. DefaultFontSize is only written;
        /// this class reads and writes no Required key.
        /// </summary>
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemDisplayUserName = "DisplayUserName";

        /// <summary>
        /// Source of the display labels. Both the read mapping and the getter's comparisons use
        /// this same instance's label properties.
        /// </summary>
        private LanguageFile La = new LanguageFile();

        public RegistrationClusterParameter(string inputParameter)
        {
            // Set before the branch so that auto font size is on (1) unless the text gives an
            // EnableAutoFontSize value that parses.
            this.EnableAutoFontSize = 1;

            // プロパティが未設定の場合は、デフォルトを設定する
            if (inputParameter == "")
            {
                // These defaults apply only to an exactly empty string, and the user display
                // starts as the user-name label. A non-empty text that lacks some keys leaves
                // those properties at null or 0.
                this.RegistrationAlignValue = "Left";
                this.RegistrationVerticalAlignValue = "";
                this.RegistrationFontValue = "Arial";
                this.RegistrationFontSizeValue = 30;
                this.RegistrationWeightValue = "Normal";
                this.RegistrationColorValue = "Black";
                this.RegistrationUserDisplayValue = La.LblDisplayUserName;
            }
            else
            {
                // Cleared before parsing so that a text without a VerticalAlignment key yields an
                // empty alignment.
                this.RegistrationVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> item in ParseParameterText(inputParameter))
                {
                    // Int32.Parse failures go to the empty catch, which drops only that pair; a
                    // repeated key overwrites the earlier value.
                    try
                    {
                        if (item.Key == RegistrationClusterParameter.ItemDisplayUserName)
                        {
                            // Only the three known tokens change the display value. Any other
                            // token leaves it as it was, which after a non-empty input is null
                            // until a known token is read.
                            if (item.Value == "UserID")
                            {
                                this.RegistrationUserDisplayValue = La.LblDisplayUserID;
                            }
                            else if (item.Value == "UserIDandName")
                            {
                                this.RegistrationUserDisplayValue = La.LblDisplayUserIDandName;
                            }
                            else if (item.Value == "UserName")
                            {
                                this.RegistrationUserDisplayValue = La.LblDisplayUserName;
                            }
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemAlign)
                        {
                            this.RegistrationAlignValue = item.Value;
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemVerticalAlignment)
                        {
                            // Stored digit to name: "0" gives Top, "1" gives Center and "2" gives
                            // Bottom. Anything else clears the alignment.
                            if (item.Value == "0")
                            {
                                this.RegistrationVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.RegistrationVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.RegistrationVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.RegistrationVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemFont)
                        {
                            this.RegistrationFontValue = item.Value;
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemFontSize)
                        {
                            this.RegistrationFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemWeight)
                        {
                            this.RegistrationWeightValue = item.Value;
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemColor)
                        {
                            // Colour passes through the inherited ColorToString; the other text
                            // values are kept exactly as read.
                            this.RegistrationColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemEnableAutoFontSize)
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

        public string RegistrationAlignValue { get; set; }
        public string RegistrationVerticalAlignValue { get; set; }
        public string RegistrationFontValue { get; set; }
        public Int32 RegistrationFontSizeValue { get; set; }
        public string RegistrationWeightValue { get; set; }
        public string RegistrationColorValue { get; set; }
        public int EnableAutoFontSize { get; set; }

        public override ClusterType ClusterType
        {
            get { return ClusterType.Registration; }
        }

        /// <summary>
        /// Holds a display label, not the stored token. Setting it to La's user-ID or ID-and-name
        /// label makes the getter write UserID or UserIDandName.
        /// </summary>
        public string RegistrationUserDisplayValue { get; set; }

        public override string ParameterText
        {
            get
            {

                // Any value that is not exactly the user-ID or ID-and-name label, null and empty
                // included, is written as UserName. For example, a value equal to
                // La.LblDisplayUserIDandName gives "UserIDandName".
                string paraDisplayUserName = "";
                if (this.RegistrationUserDisplayValue == La.LblDisplayUserID)
                {
                    paraDisplayUserName = "UserID";
                }
                else if (this.RegistrationUserDisplayValue == La.LblDisplayUserIDandName)
                {
                    paraDisplayUserName = "UserIDandName";
                }
                else
                {
                    paraDisplayUserName = "UserName";
                }

                // Inverse of the read mapping: Top gives "0", Center "1" and Bottom "2". An empty
                // or unknown name is written as an empty value.
                string paraDefAlign = "";
                if (this.RegistrationVerticalAlignValue == "Top")
                {
                    paraDefAlign = "0";
                }
                else if (this.RegistrationVerticalAlignValue == "Center")
                {
                    paraDefAlign = "1";
                }
                else if (this.RegistrationVerticalAlignValue == "Bottom")
                {
                    paraDefAlign = "2";
                }
                // Keys and values alternate in the argument list, with DisplayUserName first.
                // FontSize and DefaultFontSize carry the same size.
                return this.MakeParameterText(
                    RegistrationClusterParameter.ItemDisplayUserName, paraDisplayUserName,
                    RegistrationClusterParameter.ItemAlign, this.RegistrationAlignValue,
                    RegistrationClusterParameter.ItemVerticalAlignment, paraDefAlign,
                    RegistrationClusterParameter.ItemFont, this.RegistrationFontValue,
                    RegistrationClusterParameter.ItemFontSize, this.RegistrationFontSizeValue,
                    RegistrationClusterParameter.ItemDefaultFontSize, this.RegistrationFontSizeValue,
                    RegistrationClusterParameter.ItemWeight, this.RegistrationWeightValue,
                    RegistrationClusterParameter.ItemColor, this.RegistrationColorValue,
                    RegistrationClusterParameter.ItemEnableAutoFontSize, this.EnableAutoFontSize);
            }
            // Parses like the constructor but sets no defaults, apart from clearing vertical
            // alignment. Other keys absent from the new text keep their current values, the user
            // display label included.
            set
            {
                this.RegistrationVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> item in ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == RegistrationClusterParameter.ItemDisplayUserName)
                        {
                            if (item.Value == "UserID")
                            {
                                this.RegistrationUserDisplayValue = La.LblDisplayUserID;
                            }
                            else if (item.Value == "UserIDandName")
                            {
                                this.RegistrationUserDisplayValue = La.LblDisplayUserIDandName;
                            }
                            else if (item.Value == "UserName")
                            {
                                this.RegistrationUserDisplayValue = La.LblDisplayUserName;
                            }
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemAlign)
                        {
                            this.RegistrationAlignValue = item.Value;
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemVerticalAlignment)
                        {
                            if (item.Value == "0")
                            {
                                this.RegistrationVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.RegistrationVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.RegistrationVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.RegistrationVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemFont)
                        {
                            this.RegistrationFontValue = item.Value;
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemFontSize)
                        {
                            this.RegistrationFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemWeight)
                        {
                            this.RegistrationWeightValue = item.Value;
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemColor)
                        {
                            this.RegistrationColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == RegistrationClusterParameter.ItemEnableAutoFontSize)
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
