/*
 * Holds the settings of a QR code input field and converts them to and from stored parameter text.
 * Besides the text style keys it carries a line count, a numeric-check flag, an input mode and a
 * default camera. The input mode and the camera are each held as a group of int flags where one
 * flag is 1, and the getter folds each group back into a single stored value. The constructor and
 * the ParameterText setter parse the same keys, and a value that fails to parse is skipped without
 * stopping the rest.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    public class QRCodeClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Key names in the stored text, matched exactly on read. DefaultFontSize is only ever
        /// written, never read back.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemIsNumeric = "IsNumeric";
        public static readonly string ItemUseExternalDevice = "UseExternalDevice";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemDefaultCamera = "DefaultCamera";
        public static readonly string ItemLine = "Lines";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemLocked = "Locked";
        /// <summary>
        /// Kept verbatim as read. It stays null after a non-empty input that has no Locked key.
        /// </summary>
        public string LockedValue;

        public QRCodeClusterParameter(string inputParameter)
        {
            // Flag defaults are set before any parsing: input mode 0, auto font size on, and the
            // rear camera. These hold even when the text omits the keys or their values fail to
            // parse.
            this.UseExternalDeviceMode0 = 1;
            this.UseExternalDeviceMode1 = 0;
            this.UseExternalDeviceMode2 = 0;
            this.EnableAutoFontSize = 1;
            this.RearCamera = 1;// Default used the rear camera
            this.FrontCamera = 0;

            if (inputParameter == "")
            {
                // Only an exactly empty string gets this full set of defaults. A non-empty text
                // lacking, for example, the Lines key leaves QRCodeLines at 0, and the string
                // settings it lacks at null.
                this.Required = 0;
                this.QRCodeLines = 1;
                this.IsNumericCheckQr = 0;
                this.QRCodeAlignValue = "Left";
                this.QRCodeVerticalAlignValue = "";
                this.QRCodeFontValue = "Arial";
                this.QRCodeFontSizeValue = 30;
                this.QRCodeWeightValue = "Normal";
                this.QRCodeColorValue = "Black";
                this.LockedValue = "";
                this.RearCamera = 1;
                this.FrontCamera = 0;
            }
            else
            {
                // Cleared before parsing so that a text without a VerticalAlignment key yields an
                // empty alignment, which the getter writes back as an empty value.
                this.QRCodeVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> item in ParseParameterText(inputParameter))
                {
                    // Int32.Parse failures land in the empty catch, which drops only the current
                    // pair; the loop then continues with the next pair.
                    try
                    {
                        // A repeated key is applied again, so its last occurrence wins. Keys that
                        // match no branch are ignored.
                        if (item.Key == QRCodeClusterParameter.ItemRequired)
                        {
                            this.Required = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemLine)
                        {
                            this.QRCodeLines = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemIsNumeric)
                        {
                            this.IsNumericCheckQr = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemAlign)
                        {
                            this.QRCodeAlignValue = item.Value;
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemUseExternalDevice)
                        {
                            // Exactly one of the three mode flags ends as 1. For example, "2" sets
                            // Mode2, while "0", "7" or "-1" all fall to Mode0. A non-numeric value
                            // throws before any flag changes, so the flags keep their earlier
                            // values.
                            int useExternalMode = Int32.Parse(item.Value);
                            if (useExternalMode == 1)
                            {
                                /* Mode1: Input by external device */
                                this.UseExternalDeviceMode0 = 0;
                                this.UseExternalDeviceMode1 = 1;
                                this.UseExternalDeviceMode2 = 0;
                            }
                            else if (useExternalMode == 2)
                            {
                                /* Mode2: Input by external device (input by LLA(Autual Liner Length) */
                                this.UseExternalDeviceMode0 = 0;
                                this.UseExternalDeviceMode1 = 0;
                                this.UseExternalDeviceMode2 = 1;
                            }
                            else
                            {
                                /* Mode0: Not Input by external device */
                                this.UseExternalDeviceMode0 = 1;
                                this.UseExternalDeviceMode1 = 0;
                                this.UseExternalDeviceMode2 = 0;
                            }
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemDefaultCamera)
                        {
                            // Only the number 1 selects the front camera; any other number selects
                            // the rear one. An empty value, which the getter writes in mode 1,
                            // fails Int32.Parse, so the camera stays as it was, rear by default.
                            if (Int32.Parse(item.Value) == 1)
                            {
                                this.RearCamera = 0;
                                this.FrontCamera = 1;
                            }
                            else
                            {
                                this.RearCamera = 1;
                                this.FrontCamera = 0;
                            }
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemVerticalAlignment)
                        {
                            // Stored digit to name: "0" gives Top, "1" gives Center and "2" gives
                            // Bottom. Any other value clears the alignment.
                            if (item.Value == "0")
                            {
                                this.QRCodeVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.QRCodeVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.QRCodeVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.QRCodeVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemFont)
                        {
                            this.QRCodeFontValue = item.Value;
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemFontSize)
                        {
                            this.QRCodeFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemWeight)
                        {
                            this.QRCodeWeightValue = item.Value;
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemColor)
                        {
                            // Colour passes through the inherited ColorToString before it is held;
                            // the other text values are kept exactly as read.
                            this.QRCodeColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemLocked)
                        {
                            this.LockedValue = item.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// QRCodeLines and IsNumericCheckQr are read and written as plain integers, with no range
        /// check in this class.
        /// </summary>
        public int QRCodeLines { get; set; }
        public int IsNumericCheckQr { get; set; }
        public string QRCodeAlignValue { get; set; }
        public string QRCodeVerticalAlignValue { get; set; }
        public string QRCodeFontValue { get; set; }
        public int QRCodeFontSizeValue { get; set; }
        public string QRCodeWeightValue { get; set; }
        public string QRCodeColorValue { get; set; }
        public int EnableAutoFontSize { get; set; }
        /// <summary>
        /// Flags used as booleans, 1 on and 0 off. The three UseExternalDeviceMode values form one
        /// choice, and RearCamera and FrontCamera form another. The getter reads only Mode1, Mode2
        /// and FrontCamera.
        /// </summary>
        public int UseExternalDeviceMode0 { get; set; }
        public int UseExternalDeviceMode1 { get; set; }
        public int UseExternalDeviceMode2 { get; set; }
        public int RearCamera { get; set; }
        public int FrontCamera { get; set; }

        public override ClusterType ClusterType
        {
            get { return ClusterType.QRCode; }
        }

        public override string ParameterText
        {
            get
            {
                // Inverse of the read mapping: Top gives "0", Center "1" and Bottom "2". An empty
                // or unknown name gives an empty value.
                string paraDefAlign = "";
                if (this.QRCodeVerticalAlignValue == "Top")
                {
                    paraDefAlign = "0";
                }
                else if (this.QRCodeVerticalAlignValue == "Center")
                {
                    paraDefAlign = "1";
                }
                else if (this.QRCodeVerticalAlignValue == "Bottom")
                {
                    paraDefAlign = "2";
                }

                // Folds the mode flags into one number. Mode1 is tested first, so if Mode1 and
                // Mode2 were both 1 the result is 1. If neither is 1 the result is 0, whatever
                // Mode0 holds.
                int externalDevice = 0;
                if (this.UseExternalDeviceMode1 == 1)
                {
                    externalDevice = 1;
                }
                else if (this.UseExternalDeviceMode2 == 1)
                {
                    externalDevice = 2;
                }

                // The camera is written only for modes 0 and 2; mode 1 writes an empty value. For
                // example, Mode2 with FrontCamera 1 gives DefaultCamera "1", Mode0 with
                // FrontCamera 0 gives "0", and Mode1 gives "" whatever the camera flags hold.
                string defaultCamera = "";
                if (externalDevice == 0 || externalDevice == 2)
                {
                    if (this.FrontCamera == 1)
                    {
                        defaultCamera = "1";
                    }
                    else
                    {
                        defaultCamera = "0";
                    }
                }

                // Keys and values alternate in the argument list. FontSize and DefaultFontSize
                // both receive the current size.
                return this.MakeParameterText(
                    ItemRequired, this.Required,
                    ItemUseExternalDevice, externalDevice,
                    ItemLine, this.QRCodeLines,
                    ItemIsNumeric, this.IsNumericCheckQr,
                    ItemAlign, this.QRCodeAlignValue,
                    ItemVerticalAlignment, paraDefAlign,
                    ItemFont, this.QRCodeFontValue,
                    ItemFontSize, this.QRCodeFontSizeValue,
                    ItemDefaultFontSize, this.QRCodeFontSizeValue,
                    ItemWeight, this.QRCodeWeightValue,
                    ItemColor, this.QRCodeColorValue,
                    ItemEnableAutoFontSize, this.EnableAutoFontSize,
                    ItemDefaultCamera, defaultCamera,
                    ItemLocked, this.LockedValue);
            }
            // Parses like the constructor but sets none of its defaults; only vertical alignment
            // is cleared first. Mode, camera and the other settings absent from the new text keep
            // their current values.
            set
            {
                this.QRCodeVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> item in this.ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == QRCodeClusterParameter.ItemRequired)
                        {
                            this.Required = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemLine)
                        {
                            this.QRCodeLines = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemIsNumeric)
                        {
                            this.IsNumericCheckQr = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemAlign)
                        {
                            this.QRCodeAlignValue = item.Value;
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemUseExternalDevice)
                        {
                            int useExternalMode = Int32.Parse(item.Value);
                            if (useExternalMode == 1)
                            {
                                /* Mode1: Input by external device */
                                this.UseExternalDeviceMode0 = 0;
                                this.UseExternalDeviceMode1 = 1;
                                this.UseExternalDeviceMode2 = 0;
                            }
                            else if (useExternalMode == 2)
                            {
                                /* Mode2: Input by external device (input by LLA(Autual Liner Length) */
                                this.UseExternalDeviceMode0 = 0;
                                this.UseExternalDeviceMode1 = 0;
                                this.UseExternalDeviceMode2 = 1;
                            }
                            else
                            {
                                /* Mode0: Not Input by external device */
                                this.UseExternalDeviceMode0 = 1;
                                this.UseExternalDeviceMode1 = 0;
                                this.UseExternalDeviceMode2 = 0;
                            }
                        }
                        else if(item.Key == QRCodeClusterParameter.ItemDefaultCamera)
                        {
                            if (Int32.Parse(item.Value) == 1)
                            {
                                this.RearCamera = 0;
                                this.FrontCamera = 1;
                            }
                            else
                            {
                                this.RearCamera = 1;
                                this.FrontCamera = 0;
                            }
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemVerticalAlignment)
                        {
                            if (item.Value == "0")
                            {
                                this.QRCodeVerticalAlignValue = "Top";
                            }
                            else if (item.Value == "2")
                            {
                                this.QRCodeVerticalAlignValue = "Bottom";
                            }
                            else if (item.Value == "1")
                            {
                                this.QRCodeVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.QRCodeVerticalAlignValue = "";
                            }
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemFont)
                        {
                            this.QRCodeFontValue = item.Value;
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemFontSize)
                        {
                            this.QRCodeFontSizeValue = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemWeight)
                        {
                            this.QRCodeWeightValue = item.Value;
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemColor)
                        {
                            this.QRCodeColorValue = this.ColorToString(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(item.Value);
                        }
                        else if (item.Key == QRCodeClusterParameter.ItemLocked)
                        {
                            this.LockedValue = item.Value;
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
