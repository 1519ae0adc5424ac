/*
 * Stores the settings of a barcode-scanning input field as 0/1 int flags and strings, and converts
 * them to and from a key-value parameter text. The constructor first assigns a full set of
 * defaults and then overlays whatever keys the input text supplies. The ParameterText setter runs
 * the same overlay on an existing instance without resetting anything first. Choices that exclude
 * each other (scan mode, font priority, camera) are held as groups of flags, and each parse branch
 * rewrites the whole group. The getter folds these flags back into single codes and writes a
 * different key set for each scan mode, so some settings survive a round trip only in certain
 * modes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Parameter for Scandit barcode cluster
    /// </summary>
    public class ScanditClusterParameter : TextClusterParameter
    {
        /// <summary>
        /// Key names used in the parameter text; ItemRequired and ItemLines, used below, come from
        /// TextClusterParameter. The parser branches and the MakeParameterText calls both compare
        /// against these exact strings, so renaming one changes the stored format and existing
        /// texts would no longer match that key.
        /// </summary>
        public static readonly string ItemScanditMode = "ScanditMode";
        public static readonly string ItemDisplayString = "DisplayString";
        public static readonly string ItemBackgroundColor = "BackgroundColor";
        public static readonly string ItemFontPriority = "FontPriority";
        public static readonly string ItemIsNumeric = "IsNumeric";
        public static readonly string ItemDefaultCamera = "DefaultCamera";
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
        /// Raw lock value, taken verbatim from the Locked key and written back unchanged in every
        /// scan mode; it starts empty and is never parsed or checked.
        /// </summary>
        public string LockedValue;    // 20220212 add

        // add Language by 20180904
        private LanguageFile La = new LanguageFile();
            
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inputParameter"></param>
        public ScanditClusterParameter(string inputParameter)
        {
            // Defaults give matrix scanning, the rear camera, font priority code 1 (TextMode0),
            // one line, left and centre alignment, and normal black Arial at size 30. Any key
            // absent from inputParameter keeps these values.
            EnableAutoFontSize = 1;     // ver9.3.0 add
            Required = 0;
            MatrixScanMode = 1;
            SingleScanMode = 0;
            DpmMode = 0;
            DisplayStringValue = "";
            BackColorValue = "Black";
            TextMode0 = 1;
            TextMode1 = 0;
            TextMode2 = 0;
            IsNumeric = 0;
            RearCamera = 1;
            FrontCamera = 0;
            Lines = 1;
            ButtonLines = 1;
            AlignValue = "Left";
            VerticalAlignValue = "Center";
            FontValue = "Arial";
            FontSizeValue = 30;     // ver6.11.7 add
            WeightValue = "Normal";
            ColorValue = "Black";
            EnableAutoFontSize = 1;     // ver9.3.0 add
            LockedValue = "";       // 20220212 add

            // These properties only get defaults here; neither the parsing loop below nor the
            // ParameterText getter reads or writes them, so they are not carried in the parameter
            // text.
            BarcodeTypeValue = "----------";
            UnmatchedDataTableBarcodeTypeValue = "----------";
            OutputTableNo = "";
            OrientationRow = 1;
            OrientationColumn = 0;
            RepeatingMode0 = 1;
            RepeatingMode1 = 0;
            MatchingTableNo = "";

            // Each key/value pair is applied in the order ParseParameterText yields it, so a
            // repeated key leaves the last applied value. Unrecognised keys fall through every
            // branch and are ignored, and this includes DefaultFontSize even though the getter
            // writes it.
            foreach (KeyValuePair<string, string> item in this.ParseParameterText(inputParameter))
            {
                // The try wraps a single item. If int.Parse or ColorToString throws, the empty
                // catch drops just that item, the setting keeps its current value, and the loop
                // goes on. For example, an empty Lines value fails to parse and leaves Lines and
                // ButtonLines at 1.
                try
                {
                    // Scan mode code 1 selects single scan and 2 selects DPM. Any other integer,
                    // such as 0 or 5, falls back to matrix scan. All three flags are assigned in
                    // each branch, so exactly one of them ends up as 1.
                    if (item.Key == ItemScanditMode)
                    {
                        // A non-numeric mode value throws here, so the whole key is skipped and
                        // the mode stays matrix scan.
                        int n = int.Parse(item.Value);
                        if (n == 1)
                        {
                            MatrixScanMode = 0;
                            SingleScanMode = 1;
                            DpmMode = 0;
                        }
                        else if (n == 2)
                        {
                            MatrixScanMode = 0;
                            SingleScanMode = 0;
                            DpmMode = 1;
                        }
                        else
                        {
                            MatrixScanMode = 1;
                            SingleScanMode = 0;
                            DpmMode = 0;
                        }
                    }
                    else if (item.Key == ItemRequired)
                    {
                        // Stored as given, with no range check, so any integer is accepted.
                        Required = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemDisplayString)
                    {
                        DisplayStringValue = item.Value;
                    }
                    else if (item.Key == ItemBackgroundColor)
                    {
                        // Colour values pass through ColorToString before they are stored.
                        // BackColorValue therefore holds the converted form rather than the raw
                        // text, and the getter writes that converted form back.
                        BackColorValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemFontPriority)
                    {
                        // Font priority code 1 sets TextMode0 and 2 sets TextMode1. Any other
                        // code, including the 0 the getter writes for this case, sets TextMode2.
                        // The getter maps the flags back to 1, 2 and 0, so those three codes
                        // round-trip.
                        int n = int.Parse(item.Value);
                        if (n == 1)
                        {
                            TextMode0 = 1;
                            TextMode1 = 0;
                            TextMode2 = 0;
                        }
                        else if (n == 2)
                        {
                            TextMode0 = 0;
                            TextMode1 = 1;
                            TextMode2 = 0;
                        }
                        else
                        {
                            TextMode0 = 0;
                            TextMode1 = 0;
                            TextMode2 = 1;
                        }
                    }
                    else if (item.Key == ItemLines)
                    {
                        // One Lines value feeds both Lines and ButtonLines. The getter writes
                        // Lines in single-scan and DPM modes. In matrix mode it writes ButtonLines
                        // instead, and only when TextMode2 is set.
                        Lines = int.Parse(item.Value);
                        ButtonLines = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemIsNumeric)
                    {
                        IsNumeric = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemDefaultCamera)
                    {
                        // Only code 1 picks the front camera; 0 or any other integer picks the
                        // rear one.
                        if (int.Parse(item.Value) == 1)
                        {
                            RearCamera = 0;
                            FrontCamera = 1;
                        }
                        else
                        {
                            RearCamera = 1;
                            FrontCamera = 0;
                        }
                    }
                    else if (item.Key == ItemAlign)
                    {
                        // Alignment, font and weight strings are stored exactly as given, without
                        // being checked against known names.
                        AlignValue = item.Value;
                    }
                    else if (item.Key == ItemVerticalAlignment)
                    {
                        // Vertical alignment is stored as a name: "0" becomes Top and "2" becomes
                        // Bottom. "1", an empty value or anything else becomes Center.
                        if (item.Value == "0") VerticalAlignValue = "Top";
                        else if (item.Value == "2") VerticalAlignValue = "Bottom";
                        else VerticalAlignValue = "Center";
                    }
                    else if (item.Key == ItemFont)
                    {
                        FontValue = item.Value;
                    }
                    else if (item.Key == ItemFontSize)
                    {
                        // A non-integer size such as "12.5" makes int.Parse throw, so the size
                        // keeps its previous value.
                        FontSizeValue = int.Parse(item.Value);
                    }
                    else if (item.Key == ItemWeight)
                    {
                        WeightValue = item.Value;
                    }
                    else if (item.Key == ItemColor)
                    {
                        ColorValue = ColorToString(item.Value);
                    }
                    else if (item.Key == ItemEnableAutoFontSize)     // ver9.3.0 add
                    {
                        // Any integer is accepted, and the getter writes it back in all three scan
                        // modes.
                        EnableAutoFontSize = int.Parse(item.Value);
                    }
                    // 20220212 add
                    else if (item.Key == ItemLocked)
                    {
                        LockedValue = item.Value;
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// ParameterText
        /// </summary>
        public override string ParameterText
        {
            // The getter chooses the key set by checking SingleScanMode first and then DpmMode;
            // everything else is written as matrix mode. If both flags were 1, the text would
            // describe single scan. In every mode DefaultFontSize is written with the same value
            // as FontSize.
            get
            {
                // Maps the name back to a code: Top is 0, Center is 1 and Bottom is 2. A name
                // outside these three leaves alv empty, and the parser later reads an empty value
                // as Center.
                string alv = "";
                if (VerticalAlignValue == "Top") alv = "0";
                else if (VerticalAlignValue == "Center") alv = "1";
                else if (VerticalAlignValue == "Bottom") alv = "2";

                if (SingleScanMode == 1)
                {
                    // The camera code is written only in single-scan mode. FrontCamera 1 gives "1"
                    // and anything else gives "0", which matches the parser, where only 1 selects
                    // the front camera.
                    string defaultCamera = "";
                    if (FrontCamera == 1)
                    {
                        defaultCamera = "1";
                    }
                    else
                    {
                        defaultCamera = "0";
                    }

                    // Single-scan text carries Lines and the camera but not DisplayString,
                    // BackgroundColor or FontPriority. An instance that reads this text keeps
                    // whatever values it already held for those keys.
                    return MakeParameterText(ItemScanditMode, "1",
                        TextClusterParameter.ItemRequired, Required,
                        TextClusterParameter.ItemLines, Lines,
                        ItemIsNumeric, IsNumeric,
                        ItemDefaultCamera, defaultCamera,
                        ItemAlign, AlignValue,
                        ItemVerticalAlignment, alv,
                        ItemFont, FontValue,
                        ItemFontSize, FontSizeValue,
                        ItemDefaultFontSize, FontSizeValue,  // ver6.11.7 add
                        ItemWeight, WeightValue,
                        ItemColor, ColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,     // ver9.3.0 add
                        ItemLocked, LockedValue     // 20220212 add
                        );
                }
                else if (DpmMode == 1)
                {
                    // DPM text is the single-scan key set without the camera key, so a camera
                    // choice made in another mode is not stored here.
                    return MakeParameterText(ItemScanditMode, "2",
                        TextClusterParameter.ItemRequired, Required,
                        TextClusterParameter.ItemLines, Lines,
                        ItemIsNumeric, IsNumeric,
                        ItemAlign, AlignValue,
                        ItemVerticalAlignment, alv,
                        ItemFont, FontValue,
                        ItemFontSize, FontSizeValue,
                        ItemDefaultFontSize, FontSizeValue,  // ver6.11.7 add
                        ItemWeight, WeightValue,
                        ItemColor, ColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,     // ver9.3.0 add
                        ItemLocked, LockedValue     // 20220212 add
                        );
                }
                else
                {
                    // In matrix mode the Lines key gets a value only when TextMode2 is set. For
                    // example, TextMode2=1 with ButtonLines=3 gives FontPriority 0 and Lines "3",
                    // while TextMode0=1 gives FontPriority 1 and an empty Lines value. The checks
                    // run in the order TextMode2, TextMode0, TextMode1, so if no flag is set tm
                    // stays 1.
                    string ti = "";
                    int tm = 1;
                    if (TextMode2 == 1)
                    {
                        ti = ButtonLines.ToString();
                        tm = 0;
                    }
                    else if (TextMode0 == 1)
                    {
                        tm = 1;
                    }
                    else if (TextMode1 == 1)
                    {
                        tm = 2;
                    }

                    // Matrix text adds DisplayString, BackgroundColor and FontPriority but leaves
                    // out IsNumeric and the camera. An empty Lines value here fails to parse when
                    // it is read back, so the reader's Lines stays unchanged.
                    return MakeParameterText(ItemScanditMode, "0",
                        TextClusterParameter.ItemRequired, Required,
                        ItemDisplayString, DisplayStringValue,
                        ItemBackgroundColor, BackColorValue,
                        ItemFontPriority, tm,
                        TextClusterParameter.ItemLines, ti,
                        ItemAlign, AlignValue,
                        ItemVerticalAlignment, alv,
                        ItemFont, FontValue,
                        ItemFontSize, FontSizeValue,
                        ItemDefaultFontSize, FontSizeValue,  // ver6.11.7 add
                        ItemWeight, WeightValue,
                        ItemColor, ColorValue,
                        ItemEnableAutoFontSize, EnableAutoFontSize,     // ver9.3.0 add
                        ItemLocked, LockedValue     // 20220212 add
                        );
                }
            }

            // Unlike the constructor, the setter does not restore defaults first. Keys absent from
            // value leave the current settings as they are, so assigning a text written in another
            // scan mode mixes old and new settings.
            set
            {
                // Uses the same per-key mapping as the constructor. A change to one branch there
                // needs the same change here, or construction and later assignment will read the
                // same text differently.
                foreach (KeyValuePair<string, string> item in this.ParseParameterText(value))
                {
                    // As in the constructor, a failed parse or conversion drops only that item and
                    // leaves its setting unchanged.
                    try
                    {
                        if (item.Key == ItemScanditMode)
                        {
                            int n = int.Parse(item.Value);
                            if (n == 1)
                            {
                                MatrixScanMode = 0;
                                SingleScanMode = 1;
                                DpmMode = 0;
                            }
                            else if (n == 2)
                            {
                                MatrixScanMode = 0;
                                SingleScanMode = 0;
                                DpmMode = 1;
                            }
                            else
                            {
                                MatrixScanMode = 1;
                                SingleScanMode = 0;
                                DpmMode = 0;
                            }
                        }
                        else if (item.Key == ItemRequired)
                        {
                            Required = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemDisplayString)
                        {
                            DisplayStringValue = item.Value;
                        }
                        else if (item.Key == ItemBackgroundColor)
                        {
                            BackColorValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemFontPriority)
                        {
                            int n = int.Parse(item.Value);
                            if (n == 1)
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (n == 2)
                            {
                                TextMode0 = 0;
                                TextMode1 = 1;
                                TextMode2 = 0;
                            }
                            else
                            {
                                TextMode0 = 0;
                                TextMode1 = 0;
                                TextMode2 = 1;
                            }
                        }
                        else if (item.Key == ItemLines)
                        {
                            Lines = int.Parse(item.Value);
                            ButtonLines = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemIsNumeric)
                        {
                            IsNumeric = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemDefaultCamera)
                        {
                            if (int.Parse(item.Value) == 1)
                            {
                                RearCamera = 0;
                                FrontCamera = 1;
                            }
                            else
                            {
                                RearCamera = 1;
                                FrontCamera = 0;
                            }
                        }
                        else if (item.Key == ItemAlign)
                        {
                            AlignValue = item.Value;
                        }
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            // Same code-to-name mapping as in the constructor, so the empty code
                            // the getter writes for an unknown name reads back as Center.
                            if (item.Value == "0") VerticalAlignValue = "Top";
                            else if (item.Value == "2") VerticalAlignValue = "Bottom";
                            else VerticalAlignValue = "Center";
                        }
                        else if (item.Key == ItemFont)
                        {
                            FontValue = item.Value;
                        }
                        else if (item.Key == ItemFontSize)
                        {
                            FontSizeValue = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemWeight)
                        {
                            WeightValue = item.Value;
                        }
                        else if (item.Key == ItemColor)
                        {
                            ColorValue = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemEnableAutoFontSize)     // ver9.3.0 add
                        {
                            EnableAutoFontSize = int.Parse(item.Value);
                        }
                        // 20220212 add
                        else if (item.Key == ItemLocked)
                        {
                            LockedValue = item.Value;
                        }
                    }
                    catch
                    { }
                }
            }
        }  // End of set ParameterText

        /// <summary>
        /// Cluster type
        /// </summary>
        public override ClusterType ClusterType
        {
            get
            {
                // Fixed type tag for this class, independent of any parsed value.
                return ClusterType.Scandit;
            }
        }

        /// <summary>
        /// MatrixScanMode
        /// </summary>
        public int MatrixScanMode { get; set; }

        /// <summary>
        /// SingleScanMode
        /// </summary>
        public int SingleScanMode { get; set; }

        /// <summary>
        /// DpmMode
        /// </summary>
        public int DpmMode { get; set; }

        /// <summary>
        /// DisplayStringValue
        /// </summary>
        public string DisplayStringValue { get; set; }

        /// <summary>
        /// BackColorValue
        /// </summary>
        public string BackColorValue { get; set; }

        /// <summary>
        /// TextMode0
        /// </summary>
        public int TextMode0 { get; set; }

        /// <summary>
        /// TextMode1
        /// </summary>
        public int TextMode1 { get; set; }

        /// <summary>
        /// TextMode2
        /// </summary>
        public int TextMode2 { get; set; }

        /// <summary>
        /// ButtonLines
        /// </summary>
        public int ButtonLines { get; set; }

        /// <summary>
        /// IsNumeric
        /// </summary>
        public int IsNumeric { get; set; }

        /// <summary>
        /// RearCamera
        /// </summary>
        public int RearCamera { get; set; }

        /// <summary>
        /// FrontCamera
        /// </summary>
        public int FrontCamera { get; set; }

        /// <summary>
        /// AlignValue
        /// </summary>
        public string AlignValue { get; set; }

        /// <summary>
        /// VerticalAlignValue
        /// </summary>
        public string VerticalAlignValue { get; set; }

        /// <summary>
        /// FontValue
        /// </summary>
        public string FontValue { get; set; }

        /// <summary>
        /// FontSizeValue
        /// </summary>
        public int FontSizeValue { get; set; }

        /// <summary>
        /// ColorValue
        /// </summary>
        public string ColorValue { get; set; }

        /// <summary>
        /// WeightValue
        /// </summary>
        public string WeightValue { get; set; }

        /// <summary>
        /// EnableAutoFontSize
        /// </summary>
        public int EnableAutoFontSize { get; set; } // ver9.3.0 add

        /// <summary>
        /// BarcodeType
        /// </summary>
        public string BarcodeTypeValue { get; set; }

        /// <summary>
        /// UnmatchedDataTableBarcodeType
        /// </summary>
        public string UnmatchedDataTableBarcodeTypeValue { get; set; }

        /// <summary>
        /// OutputTable.No
        /// </summary>
        public string OutputTableNo { get; set; }

        /// <summary>
        /// OrientationRow
        /// </summary>
        public int OrientationRow { get; set; }

        /// <summary>
        /// OrientationColumn
        /// </summary>
        public int OrientationColumn { get; set; }

        /// <summary>
        /// RepeatingMode
        /// </summary>
        public int RepeatingMode0 { get; set; }

        /// <summary>
        /// RepeatingMode
        /// </summary>
        public int RepeatingMode1 { get; set; }

        /// <summary>
        /// MatchingTable.No
        /// </summary>
        public string MatchingTableNo { get; set; }
    }
}
