/*
 * Holds the settings of a numeric multiple-choice field and converts them to and from a keyed
 * parameter text. The constructor fills in defaults and reads the scalar settings from an initial
 * text. The ParameterText setter decodes every key, including the comma-separated per-choice lists
 * of items, labels, colours, markers, brush colours, opacities, line widths and line colours. The
 * getter takes the reverse path: it validates every list, stops at the first bad entry with an
 * error box and the string "false", and otherwise re-encodes the lists with doubled commas. List
 * entries line up by index, one per choice, and a single space marks an unset slot; the colour and
 * marker helpers at the end translate between stored names and the values kept in the lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Per-choice settings live in parallel lists, where index i of every list describes the same
    /// choice, and scalar settings are plain properties. Objects are built from text and turned
    /// back into text through ParameterText. A setting survives a round trip only if the setter
    /// decodes it and the getter writes it.
    /// </summary>
    public class MultipleChoiceNumberParameter : ClusterParameter
    {
        /// <summary>
        /// Key names used in the parameter text. The setter matches incoming keys against these
        /// strings exactly and case-sensitively, and the getter passes them to MakeParameterText as
        /// the names of the values it writes.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemItems = "Items";
        public static readonly string ItemLabels = "Labels";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemColors = "Colors";
        public static readonly string ItemMarkers = "Markers";
        public static readonly string ItemBrushColors = "BrushColors";
        public static readonly string ItemLineWidths = "LineWidths";
        public static readonly string ItemLineColors = "LineColors";
        public static readonly string ItemBrushOpacitys = "BrushOpacitys";
        public static readonly string ItemClearOption = "ClearOption";
        public static readonly string ItemGroup = "Group";

        /// <summary>
        /// Key for LockedValue, which is read and written as raw text with no checking.
        /// </summary>
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// Keys for the keyboard input options. Both the constructor and the setter read them into
        /// the Toggle properties, but the getter writes none of them.
        /// </summary>
        public static readonly string ItemUseKeyboard = "UseKeyboard";
        public static readonly string ItemInputRestriction = "InputRestriction";
        public static readonly string ItemProhibitedCharacters = "ProhibitedCharacters";
        public static readonly string ItemMaxLength = "MaxLength";
        public static readonly string ItemPaddingDirection = "PaddingDirection";
        public static readonly string ItemPaddingCharacter = "PaddingCharacter";

        /// <summary>
        /// Copied verbatim between the parameter text and this field; empty by default.
        /// </summary>
        public string LockedValue;

        private LanguageFile La = new LanguageFile();

        /// <summary>
        /// Defaults are set first, so any key that is absent from inputParameter, or whose value
        /// fails to parse, still leaves a usable value. Only scalar keys are read here: the
        /// per-choice list keys such as Items or Colors have no branch in this loop, so the lists
        /// always come out of the constructor empty.
        /// </summary>
        public MultipleChoiceNumberParameter(string inputParameter) 
        {
            // Auto font sizing is on (1) and the field is optional (0) unless the text says
            // otherwise.
            this.EnableAutoFontSize = 1;
            this.Required = 0;
            this.Items = new List<string>();
            this.Labels = new List<string>();
            this.Colors = new List<object>();
            this.Markers = new List<object>();
            this.BrushColors = new List<object>();
            this.BrushOpacitys = new List<object>();
            this.LineWidths = new List<object>();
            this.LineColors = new List<object>();

            // Default appearance is centred text in Arial at size 30 with normal weight. An empty
            // vertical alignment means none of Top, Center or Bottom was given.
            this.MultipleChoiceNumberAlignValue = "Center";
            this.MultipleChoiceNumberFontValue = "Arial";
            this.MultipleChoiceNumberVerticalAlignValue = "";
            this.MultipleChoiceNumberFontSizeValue = 30;
            this.MultipleChoiceNumberWeightValue = "Normal";
            this.MultipleChoiceNumberGroupValue = "";

            this.LockedValue = "";

            // ColorValue is set here and by the "Color" key, but it is not among the values the
            // getter writes.
            this.ColorValue = "Black";

            this.ClearOption = 0;

            // Keyboard input defaults: off, no restriction, no prohibited characters, maximum
            // length 0, and padding on the left with no padding character.
            this.ToggleUseKeyboardCheck = 0;
            this.ToggleInputRestrictionValue = "None";
            this.ToggleProhibitedCharValue = "";
            this.ToggleMaxValue = 0;
            this.TogglePaddingValue = "Left";
            this.TogglePaddingCharValue = "";

            // An empty string skips parsing altogether and keeps every default.
            if (inputParameter != "")
            {

                foreach (var para in ParseParameterText(inputParameter))
                {
                    // Each key is parsed inside its own try. A value that int.Parse rejects, such
                    // as FontSize=abc, is dropped, the default stays in place, and the loop moves
                    // on to the next pair.
                    try
                    {
                        this.Items = new List<string>();
                        this.Labels = new List<string>();
                        this.Colors = new List<object>();
                        this.Markers = new List<object>();
                        this.BrushColors = new List<object>();
                        this.BrushOpacitys = new List<object>();
                        this.LineWidths = new List<object>();
                        this.LineColors = new List<object>();

                        if (para.Key == ItemRequired)
                        {
                            this.Required = int.Parse(para.Value);
                        }

                        else if (para.Key == ItemAlign)
                        {
                            this.MultipleChoiceNumberAlignValue = para.Value;
                        }
                        else if (para.Key == ItemVerticalAlignment)
                        {
                            // Vertical alignment is stored in the text as a digit: 0 is Top, 1 is
                            // Center and 2 is Bottom. Any other value clears it to empty, and the
                            // getter applies the inverse mapping.
                            if (para.Value == "0")
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "Top";
                            }
                            else if (para.Value == "2")
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "Bottom";
                            }
                            else if (para.Value == "1")
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "";
                            }
                        }
                        else if (para.Key == ItemFont)
                        {
                            this.MultipleChoiceNumberFontValue = para.Value;
                        }
                        else if (para.Key == ItemFontSize)
                        {
                            this.MultipleChoiceNumberFontSizeValue = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemWeight)
                        {
                            this.MultipleChoiceNumberWeightValue = para.Value;
                        }
                        else if (para.Key == ItemGroup || para.Key == "s")
                        {
                            // The short key "s" is accepted alongside Group and sets the same
                            // value.
                            this.MultipleChoiceNumberGroupValue = para.Value;
                        }
                        else if (para.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemClearOption)
                        {
                            this.ClearOption = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemLocked)
                        {
                            this.LockedValue = para.Value;
                        }
                        else if (para.Key == "Color")
                        {
                            // The constructor keeps the Color value exactly as given, whereas the
                            // setter first passes it through ColorToString.
                            this.ColorValue = para.Value;
                        }
                        else if (para.Key == ItemUseKeyboard)
                        {
                            this.ToggleUseKeyboardCheck = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemInputRestriction)
                        {
                            this.ToggleInputRestrictionValue = para.Value;
                        }
                        else if (para.Key == ItemProhibitedCharacters)
                        {
                            this.ToggleProhibitedCharValue = para.Value;
                        }
                        else if (para.Key == ItemMaxLength)
                        {
                            this.ToggleMaxValue = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemPaddingDirection)
                        {
                            this.TogglePaddingValue = para.Value;
                        }
                        else if (para.Key == ItemPaddingCharacter)
                        {
                            this.TogglePaddingCharValue = para.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #region プロパティ

        /// <summary>
        /// Reports this parameter set as the MultipleChoiceNumber kind to code that works with
        /// ClusterParameter.
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.MultipleChoiceNumber; }
        }

        /// <summary>
        /// Choice values. Each must parse as a number, and the getter succeeds only when there are
        /// between 1 and 1000 of them.
        /// </summary>
        public List<string> Items { get; private set; }

        /// <summary>
        /// Display labels for the choices. They must be non-empty and unique, and they must not
        /// begin or end with a comma.
        /// </summary>
        public List<string> Labels { get; private set; }

        /// <summary>
        /// Text colour per choice. The getter accepts only the fifteen names known to
        /// ColorToRGBwithCheck.
        /// </summary>
        public List<object> Colors { get; private set; }
        /// <summary>
        /// Marker per choice, held as the display labels that ChangeMarkers returns; the getter
        /// maps them back with ChangeMarkersCheck. A single space means no marker.
        /// </summary>
        public List<object> Markers { get; private set; }
        /// <summary>
        /// Fill colour per choice, either a colour name or a single space for none. Its opacity is
        /// taken from BrushOpacitys at the same index.
        /// </summary>
        public List<object> BrushColors { get; private set; }
        /// <summary>
        /// Opacity per choice, as a whole number from 0 to 100 or a single space.
        /// </summary>
        public List<object> BrushOpacitys { get; private set; }
        /// <summary>
        /// Line width per choice, as a whole number from 0 to 7 or a single space. LineColors holds
        /// the matching line colour at the same index.
        /// </summary>
        public List<object> LineWidths { get; private set; }
        public List<object> LineColors { get; private set; }

        public string MultipleChoiceNumberAlignValue { get; set; }
        /// <summary>
        /// Holds Top, Center, Bottom or empty, which are written as 0, 1, 2 or an empty value.
        /// </summary>
        public string MultipleChoiceNumberVerticalAlignValue { get; set; }
        public string MultipleChoiceNumberFontValue { get; set; }
        /// <summary>
        /// Written under both FontSize and DefaultFontSize, so the two keys always carry the same
        /// number in generated text.
        /// </summary>
        public int MultipleChoiceNumberFontSizeValue { get; set; }
        public string MultipleChoiceNumberWeightValue { get; set; }
        public string ColorValue { get; set; }
        public string MultipleChoiceNumberGroupValue { get; set; }
        public int ToggleUseKeyboardCheck { get; set; }
        public string ToggleInputRestrictionValue { get; set; }
        public string ToggleProhibitedCharValue { get; set; }
        public int ToggleMaxValue { get; set; }
        public string TogglePaddingValue { get; set; }
        public string TogglePaddingCharValue { get; set; }
        /// <summary>
        /// Kept as plain integers. Whatever integer is parsed is written back unchanged.
        /// </summary>
        public int EnableAutoFontSize { get; set; }
        public int ClearOption { get; set; }

        /// <summary>
        /// Reading this property validates and encodes; writing it decodes. Both directions must
        /// agree on comma escaping: a comma inside a value is written as two commas, and a single
        /// comma separates values.
        /// </summary>
        public override string ParameterText
        {
            // Validation runs list by list in a fixed order: items, labels, colours, markers,
            // opacities, brush colours, line widths, line colours, and then the per-choice cross
            // checks. The first failure shows a message box and returns the literal string
            // "false", so nothing is produced for a partly valid set and callers have to test for
            // that value. Reading also resets ToggleUseKeyboardCheck from 1 to 0.
            get
            {
                StringBuilder SbItems = new StringBuilder();
                StringBuilder SbLabels = new StringBuilder();
                StringBuilder SbColors = new StringBuilder();
                StringBuilder SbMarkers = new StringBuilder();
                StringBuilder SbBrushColors = new StringBuilder();
                StringBuilder SbBrushOpacitys = new StringBuilder();
                StringBuilder SbLineWidths = new StringBuilder();
                StringBuilder SbLineColors = new StringBuilder();

                // firstFlag suppresses the separator before the first value of each list. It is
                // reset before every list.
                bool firstFlag = true;

                // Item count bounds: 1000 items pass, 1001 fail with La.ClusterMessage4, and an
                // empty list fails with La.ClusterMessage5 below.
                if (this.Items.Count > 1000) {
                    MessageBox.Show(string.Format(La.ClusterMessage4), La.ClusterMessageTitle,
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return "false";
                }

                if (this.Items.Count < 1) {
                    MessageBox.Show(string.Format(La.ClusterMessage5), La.ClusterMessageTitle,
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return "false";
                }

                // Each item must be non-empty and numeric, and the first item that fails ends the
                // getter.
                foreach (var item in this.Items)
                {
                    // 項目が空白っぽくないかチェック
                    if (item == "")
                    {
                        MessageBox.Show(string.Format(La.ClusterMessage6), La.ClusterMessageTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }
                    double tmp;
                    // NumberStyles.Any with a null provider uses the current culture, so signs,
                    // decimals, exponents, currency symbols and group separators are all accepted.
                    // For example, "12.5" and "-3" pass, while "abc" fails with
                    // La.ClusterMessage10. The item text itself is written, not the parsed number.
                    if (!double.TryParse(item, NumberStyles.Any, null, out tmp))
                    {
                        MessageBox.Show(string.Format(La.ClusterMessage10), La.ClusterMessageTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }

                    // Values are joined with commas, so items "1" and "2" become "1,2".
                    if (!firstFlag) SbItems.Append(",");
                    // Doubling embedded commas keeps them apart from separators. An item "1,000"
                    // is written as "1,,000", and the setter's decoder turns ",," back into one
                    // comma.
                    string itemStr = item.Replace(",", ",,");
                    SbItems.Append(itemStr);
                    firstFlag = false;
                }


                // Labels get the same empty check and escaping as items, plus checks on their
                // first and last character and on duplicates.
                firstFlag = true;
                foreach (var item in this.Labels)
                {
                    // 項目が空白っぽくないかチェック
                    if (item == "")
                    {
                        MessageBox.Show(string.Format(La.ClusterMessage8), La.ClusterMessageTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }
                    // 項目先頭が写真名にかぶる可能性をチェック
                    if (item[0] == ',')
                    {
                        // A leading comma would sit right after the separator and produce three
                        // commas in a row. Labels "a" and ",b" encode to "a,,,b", which the
                        // decoder reads back as the single label "a,b", so La.ClusterMessage31 is
                        // shown instead.
                        MessageBox.Show(string.Format(La.ClusterMessage31), La.ClusterMessageTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }
                    // 項目末尾が写真名にかぶる可能性をチェック
                    var len = item.Length;
                    // A trailing comma collides the same way: "a," followed by "b" also encodes to
                    // "a,,,b". The length test lets a one-character label through here, but a lone
                    // "," was already rejected by the leading-comma check.
                    if (1 < len && item[len-1] == ',')
                    {
                        MessageBox.Show(string.Format(La.ClusterMessage32), La.ClusterMessageTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }
                    //項目名が被っていないかチェック
                    int cntLabel = 0;
                    // Every label is compared with the whole list, itself included, so a count
                    // above 1 means a duplicate. For ["A","B","A"], the first "A" reaches a count
                    // of 2 at the third entry, and the message names "[A]".
                    foreach (var label in this.Labels)
                    {
                        if (item == label)
                        {
                            cntLabel++;
                            if (1 < cntLabel)
                            {
                                MessageBox.Show(string.Format(La.ClusterMessage9 + "\n" + "[{0}]", item), La.ClusterMessageTitle,
                                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return "false";
                            }
                        }
                    }

                    if (!firstFlag) SbLabels.Append(",");
                    string itemLabel = item.Replace(",", ",,");
                    SbLabels.Append(itemLabel);
                    firstFlag = false;
                }

                // Write parameters
                firstFlag = true;
                // Every colour entry is required. An empty string fails with La.ClusterMessage20,
                // and a name outside ColorToRGBwithCheck fails with La.ClusterMessage21.
                foreach (var input in Colors)
                {
                    if (input.ToString() == "") {
                        MessageBox.Show(string.Format(La.ClusterMessage20), La.ClusterMessageTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }
                    if (!firstFlag) SbColors.Append(",");
                    // The name is written as its RGB triple, so "Red" becomes "255,0,0" and, after
                    // escaping, "255,,0,,0".
                    string itemColors = ColorToRGBwithCheck(input.ToString());
                    if (itemColors == "false") {
                        MessageBox.Show(string.Format(La.ClusterMessage21), La.ClusterMessageTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return "false";
                    }
                    itemColors = itemColors.Replace(",", ",,");
                    SbColors.Append(itemColors);
                    firstFlag = false;
                }

                firstFlag = true;
                // Markers, opacities, brush colours, line widths and line colours follow one
                // pattern. Null, empty, a space or a full-width space becomes a single space,
                // which is written as a placeholder so positions stay aligned with Items. Only
                // other values are validated and converted.
                foreach (var input in Markers)
                {
                    if (!firstFlag) SbMarkers.Append(",");
                    
                    string itemMarkers = " ";
                    if (input == null)
                    {
                        itemMarkers = " ";
                    }
                    else
                    {
                        itemMarkers = input.ToString();
                    }

                    if (itemMarkers == "" || itemMarkers == " " || itemMarkers == "　" || itemMarkers == null)
                    {
                        itemMarkers = " ";
                    }
                    else
                    {
                        // Converts the shown label back to its key name. A label that
                        // ChangeMarkers does not produce yields "false" and La.ClusterMessage22.
                        itemMarkers = ChangeMarkersCheck(input.ToString());
                        if (itemMarkers == "false") 
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage22), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        itemMarkers = itemMarkers.Replace(",", ",,");
                    }
                    SbMarkers.Append(itemMarkers);
                    firstFlag = false;
                }

                firstFlag = true;
                foreach (var input in BrushOpacitys)
                {
                    if (!firstFlag) SbBrushOpacitys.Append(",");
                    string itemBrushOpacitys = " ";
                    if (input == null)
                    {
                        itemBrushOpacitys = " ";
                    }
                    else
                    {
                        itemBrushOpacitys = input.ToString();
                    }

                    if (itemBrushOpacitys == "" || itemBrushOpacitys == " " || itemBrushOpacitys == "　" || itemBrushOpacitys == null)
                    {
                        itemBrushOpacitys = " ";
                    }
                    else
                    {
                        int tmp;
                        // An opacity must parse as a whole number from 0 to 100
                        // inclusive. "50" passes, while "101" fails with La.ClusterMessage41.
                        if (!int.TryParse(itemBrushOpacitys, NumberStyles.Integer, null, out tmp))
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage40), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        if (int.Parse(itemBrushOpacitys) < 0 || 100 < int.Parse(itemBrushOpacitys))
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage41), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        // Reparsing and formatting normalises the text, so "050" is written as
                        // "50".
                        int itemBrushOpacity = int.Parse(itemBrushOpacitys);
                        itemBrushOpacitys = itemBrushOpacity.ToString();
                        itemBrushOpacitys = itemBrushOpacitys.Replace(",", ",,");
                    }
                    SbBrushOpacitys.Append(itemBrushOpacitys);
                    firstFlag = false;
                }

                firstFlag = true;
                // cntCopy walks BrushOpacitys in step with BrushColors, so each fill colour picks
                // up the opacity at the same index.
                int cntCopy = 0;
                foreach (var input in BrushColors)
                {
                    if (!firstFlag) SbBrushColors.Append(",");
                    string itemBrushColors = " ";
                    if (input == null)
                    {
                        itemBrushColors = " ";
                    }
                    else
                    {
                        itemBrushColors = input.ToString();
                    }

                    if (itemBrushColors == "" || itemBrushColors == " " || itemBrushColors == "　" || itemBrushColors == null)
                    {
                        itemBrushColors = " ";
                    }
                    else
                    {
                        // Fill colours use the same name-to-RGB table as text colours, and an
                        // unknown name fails with La.ClusterMessage21.
                        itemBrushColors = ColorToRGBwithCheck(input.ToString());
                        if (itemBrushColors == "false") {
                            MessageBox.Show(string.Format(La.ClusterMessage21), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        itemBrushColors = itemBrushColors.Replace(",", ",,");
                    }

                    // Opacity
                    double tmp1;
                    // An opacity is attached only when the fill colour is set, an opacity exists
                    // at this index, and that opacity parses as a number. Otherwise the colour is
                    // written as a plain RGB triple.
                    if (itemBrushColors != " " && cntCopy < BrushOpacitys.Count) {
                        if (BrushOpacitys[cntCopy] != null) {
                            if (double.TryParse(BrushOpacitys[cntCopy].ToString(), NumberStyles.Any, null, out tmp1)) {
                                // The percentage is inverted onto a 0 to 255 scale with rounding.
                                // Opacity 0 gives 100*2.55+0.5, about 255.5, which truncates to
                                // 255; opacity 40 gives 60*2.55+0.5, about 153.5, so 153; opacity
                                // 100 gives 0. Red at opacity 40 is therefore written as
                                // "255,,0,,0,,153", with a fourth component after the RGB triple.
                                int itemBrushOpacity = (int)((100 - int.Parse(BrushOpacitys[cntCopy].ToString())) * 2.55 + 0.5);
                                itemBrushColors = itemBrushColors + ",," + itemBrushOpacity.ToString();
                            }
                        }
                    }
                    SbBrushColors.Append(itemBrushColors);
                    firstFlag = false;
                    // cntCopy advances for every entry, blank ones included, so the indexes never
                    // drift apart.
                    cntCopy++;
                }

                firstFlag = true;
                // Line widths follow the opacity rules with a range of 0 to 7. "3" passes, "8"
                // fails with La.ClusterMessage24, and a non-number fails with La.ClusterMessage23.
                foreach (var input in LineWidths)
                {
                    if (!firstFlag) SbLineWidths.Append(",");
                    string itemLineWidths = " ";
                    if (input == null)
                    {
                        itemLineWidths = " ";
                    }
                    else
                    {
                        itemLineWidths = input.ToString();
                    }

                    if (itemLineWidths == "" || itemLineWidths == " " || itemLineWidths == "　" || itemLineWidths == null)
                    {
                        itemLineWidths = " ";
                    }
                    else
                    {
                        int tmp;
                        if (!int.TryParse(itemLineWidths, NumberStyles.Integer, null, out tmp))
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage23), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        if (int.Parse(itemLineWidths) < 0 || 7 < int.Parse(itemLineWidths))
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage24), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        int itemLineWidth = int.Parse(itemLineWidths);
                        itemLineWidths = itemLineWidth.ToString();
                        itemLineWidths = itemLineWidths.Replace(",", ",,");
                    }
                    SbLineWidths.Append(itemLineWidths);
                    firstFlag = false;
                }

                firstFlag = true;
                // Line colours use the same table as text and fill colours, but unlike fill
                // colours they never carry an opacity.
                foreach (var input in LineColors)
                {
                    if (!firstFlag) SbLineColors.Append(",");
                    string itemLineColors = " ";
                    if (input == null)
                    {
                        itemLineColors = " ";
                    }
                    else
                    {
                        itemLineColors = input.ToString();
                    }

                    if (itemLineColors == "" || itemLineColors == " " || itemLineColors == "　" || itemLineColors == null)
                    {
                        itemLineColors = " ";
                    }
                    else
                    {
                        itemLineColors = ColorToRGBwithCheck(input.ToString());
                        if (itemLineColors == "false") {
                            MessageBox.Show(string.Format(La.ClusterMessage21), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        itemLineColors = itemLineColors.Replace(",", ",,");
                    }
                    SbLineColors.Append(itemLineColors);
                    firstFlag = false;
                }

                // Per-choice cross checks run only after every list has passed its own checks. The
                // loop runs over Markers, and a missing BrushColors, LineWidths or LineColors
                // entry counts as blank.
                int markerCount = this.Markers.Count;
                for (int i = 0; i < markerCount; i++) {
                    string itemMarkers = " ";
                    string itemBrushColors = " ";
                    string itemLineWidths = " ";
                    string itemLineColors = " ";
                    // These checks read the raw list values again, not the converted text built
                    // above. The marker is therefore compared in its display form, and widths are
                    // compared as entered.
                    if (Markers[i] != null) itemMarkers = Markers[i].ToString();
                    if (i < BrushColors.Count && BrushColors[i] != null) itemBrushColors = BrushColors[i].ToString();
                    if (i < LineWidths.Count && LineWidths[i] != null) itemLineWidths = LineWidths[i].ToString();
                    if (i < LineColors.Count && LineColors[i] != null) itemLineColors = LineColors[i].ToString();

                    if (itemMarkers == "" || itemMarkers == " " || itemMarkers == "　" || itemMarkers == null) itemMarkers = " ";
                    if (itemBrushColors == "" || itemBrushColors == " " || itemBrushColors == "　" || itemBrushColors == null) itemBrushColors = " ";
                    if (itemLineWidths == "" || itemLineWidths == " " || itemLineWidths == "　" || itemLineWidths == null) itemLineWidths = " ";
                    if (itemLineColors == "" || itemLineColors == " " || itemLineColors == "　" || itemLineColors == null) itemLineColors = " ";
                    // A horizontal-line marker must have no fill colour, a width other than "0",
                    // and both a width and a line colour. The checks fail with
                    // La.ClusterMessage42, 44 and 43 in that order.
                    if (itemMarkers == La.LblHorizontalLine)
                    {
                        if (itemBrushColors != " ")
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage42), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        if (itemLineWidths == "0")
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage44), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                        if (itemLineWidths == " " || itemLineColors == " ")
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage43), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                    }
                    else
                    {
                        // For other markers, the marker, line width and line colour come as a set:
                        // all three given or all three blank. A mix fails with
                        // La.ClusterMessage35; for example, a marker with a width but a blank line
                        // colour fails.
                        if (itemMarkers != " " || itemLineWidths != " " || itemLineColors != " ")
                        {
                            if (itemMarkers == " " || itemLineWidths == " " || itemLineColors == " ")
                            {
                                MessageBox.Show(string.Format(La.ClusterMessage35), La.ClusterMessageTitle,
                                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return "false";
                            }
                        }
                        // A choice with no fill colour and a line width of "0" fails with
                        // La.ClusterMessage45.
                        if (itemBrushColors == " " && itemLineWidths == "0")
                        {
                            MessageBox.Show(string.Format(La.ClusterMessage45), La.ClusterMessageTitle,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return "false";
                        }
                    }
                }

                if (ToggleUseKeyboardCheck == 1) ToggleUseKeyboardCheck = 0;

                // This is the inverse of the mapping in the setter: Top, Center and Bottom become
                // 0, 1 and 2, and anything else becomes an empty value.
                string MultipleChoiceNumberVerticalAlignValueStr = "";
                if (MultipleChoiceNumberVerticalAlignValue == "Top")
                {
                    MultipleChoiceNumberVerticalAlignValueStr = "0";
                }
                else if (MultipleChoiceNumberVerticalAlignValue == "Center")
                {
                    MultipleChoiceNumberVerticalAlignValueStr = "1";
                }
                else if (MultipleChoiceNumberVerticalAlignValue == "Bottom")
                {
                    MultipleChoiceNumberVerticalAlignValueStr = "2";
                }

                // Only the keys listed here are written. Color and the keyboard keys are read by
                // the setter but are not part of the generated text.
                return MakeParameterText(
                    ItemRequired, this.Required,
                    ItemItems, SbItems.ToString(),
                    ItemLabels, SbLabels.ToString(),
                    ItemColors, SbColors.ToString(),
                    ItemMarkers, SbMarkers,
                    ItemBrushColors, SbBrushColors,
                    ItemBrushOpacitys, SbBrushOpacitys,
                    ItemLineWidths, SbLineWidths,
                    ItemLineColors, SbLineColors,
                    ItemEnableAutoFontSize, this.EnableAutoFontSize,
                    ItemClearOption, this.ClearOption,
                    ItemAlign, this.MultipleChoiceNumberAlignValue,
                    ItemVerticalAlignment, MultipleChoiceNumberVerticalAlignValueStr,
                    ItemFont, this.MultipleChoiceNumberFontValue,
                    ItemFontSize, this.MultipleChoiceNumberFontSizeValue,
                    ItemDefaultFontSize, this.MultipleChoiceNumberFontSizeValue,
                    ItemWeight, this.MultipleChoiceNumberWeightValue,
                    ItemGroup, this.MultipleChoiceNumberGroupValue,
                    ItemLocked, this.LockedValue
                    );
            }
            // Decodes a full parameter text into this object. Keys are handled one at a time in
            // the order ParseParameterText yields them, and keys that match no branch are ignored.
            set
            {
                // The lists are emptied first and the vertical alignment reset, so a text without
                // those keys leaves no entries and no alignment.
                this.Items.Clear();
                this.Labels.Clear();
                this.Colors.Clear();
                this.Markers.Clear();
                this.BrushColors.Clear();
                this.BrushOpacitys.Clear();
                this.LineWidths.Clear();
                this.LineColors.Clear();
                MultipleChoiceNumberVerticalAlignValue = "";
                foreach (var para in ParseParameterText(value))
                {
                    try
                    {
                        if (para.Key == ItemItems)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            // Splits the value on single commas while turning doubled commas back
                            // into one, so "1,,5,2" yields "1,5" and "2". The same decoder is
                            // repeated for every list key below.
                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    // A comma in the last position ends the scan without adding an
                                    // empty entry, so "1,2," yields "1" and "2".
                                    if (i == item.Length - 1) break;
                                    // A doubled comma is a literal comma. Moving i past the second
                                    // comma keeps it from being read as a separator.
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        // A single comma closes the current value. A comma at the
                                        // very start adds an empty string as the first entry.
                                        this.Items.Add(SbTmp.ToString());
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            // The last value has no closing comma, so it is added here; a final
                            // empty value is dropped.
                            if (0 < SbTmp.Length)
                                this.Items.Add(SbTmp.ToString());
                        }
                        else if (para.Key == ItemLabels)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        this.Labels.Add(SbTmp.ToString());
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            if (0 < SbTmp.Length)
                                this.Labels.Add(SbTmp.ToString());
                        }
                        else if (para.Key == ItemColors)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else if (SbTmp.ToString() == " ")
                                    {
                                        // A single-space placeholder is stored as is. Any other
                                        // colour text goes through ColorToString, and its result
                                        // is what the getter later passes to ColorToRGBwithCheck.
                                        this.Colors.Add(" ");
                                        SbTmp.Clear();
                                    }
                                    else
                                    {
                                        this.Colors.Add(ColorToString(SbTmp.ToString()));
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            // The final value follows the same placeholder rule.
                            if (0 < SbTmp.Length) {
                                if (SbTmp.ToString() == " ")
                                {
                                    this.Colors.Add(" ");
                                }
                                else
                                {
                                    this.Colors.Add(ColorToString(SbTmp.ToString()));
                                }
                            }
                        }
                        else if (para.Key == ItemMarkers)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        // Markers are stored in display form, so any key name
                                        // other than FillOval, FillRect or HorizontalLine becomes
                                        // the blank placeholder " ".
                                        this.Markers.Add(ChangeMarkers(SbTmp.ToString()));
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            if (0 < SbTmp.Length)
                                this.Markers.Add(ChangeMarkers(SbTmp.ToString()));
                        }
                        else if (para.Key == ItemBrushColors)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        // Fill colours keep the placeholder rule. A stored colour
                                        // that carries a fourth opacity component reaches
                                        // ColorToString whole, for example "255,0,0,153" after
                                        // unescaping "255,,0,,0,,153".
                                        if (SbTmp.ToString() == " ")
                                        {
                                            this.BrushColors.Add(" ");
                                        }
                                        else
                                        {
                                            this.BrushColors.Add(ColorToString(SbTmp.ToString()));
                                        }
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            if (0 < SbTmp.Length) {
                                if (SbTmp.ToString() == " ")
                                {
                                    this.BrushColors.Add(" ");
                                }
                                else
                                {
                                    this.BrushColors.Add(ColorToString(SbTmp.ToString()));
                                }
                            }
                        }
                        else if (para.Key == ItemBrushOpacitys)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        // Opacities, like line widths, are stored as raw text, and
                                        // their range is checked only in the getter.
                                        this.BrushOpacitys.Add(SbTmp.ToString());
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            if (0 < SbTmp.Length)
                                this.BrushOpacitys.Add(SbTmp.ToString());
                        }
                        else if (para.Key == ItemLineWidths)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        this.LineWidths.Add(SbTmp.ToString());
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            if (0 < SbTmp.Length)
                                this.LineWidths.Add(SbTmp.ToString());
                        }
                        else if (para.Key == ItemLineColors)
                        {
                            StringBuilder SbTmp = new StringBuilder();
                            var item = para.Value;

                            for (int i = 0; i < item.Length; i++)
                            {
                                char tmp = item[i];
                                if (tmp == ',')
                                {
                                    if (i == item.Length - 1) break;
                                    if (item[i + 1] == ',')
                                    {
                                        SbTmp.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        if (SbTmp.ToString() == " ")
                                        {
                                            this.LineColors.Add(" ");
                                        }
                                        else
                                        {
                                            this.LineColors.Add(ColorToString(SbTmp.ToString()));
                                        }
                                        SbTmp.Clear();
                                    }
                                }
                                else SbTmp.Append(tmp);
                            }

                            // 最後になにか入っていて、カンマで閉じられていない場合
                            if (0 < SbTmp.Length) {
                                if (SbTmp.ToString() == " ")
                                {
                                    this.LineColors.Add(" ");
                                }
                                else
                                {
                                    this.LineColors.Add(ColorToString(SbTmp.ToString()));
                                }
                            }
                        }
                        else if (para.Key == ItemRequired)
                        {
                            this.Required = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemAlign)
                        {
                            this.MultipleChoiceNumberAlignValue = para.Value;
                        }
                        else if (para.Key == ItemVerticalAlignment)
                        {
                            if (para.Value == "0")
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "Top";
                            }
                            else if (para.Value == "2")
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "Bottom";
                            }
                            else if (para.Value == "1")
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.MultipleChoiceNumberVerticalAlignValue = "";
                            }
                        }
                        else if (para.Key == ItemFont)
                        {
                            this.MultipleChoiceNumberFontValue = para.Value;
                        }
                        else if (para.Key == ItemFontSize)
                        {
                            this.MultipleChoiceNumberFontSizeValue = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemWeight)
                        {
                            this.MultipleChoiceNumberWeightValue = para.Value;
                        }
                        else if (para.Key == ItemGroup || para.Key == "s")
                        {
                            this.MultipleChoiceNumberGroupValue = para.Value;
                        }
                        else if (para.Key == ItemClearOption)
                        {
                            this.ClearOption = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemLocked)
                        {
                            this.LockedValue = para.Value;
                        }
                        else if (para.Key == "Color")
                        {
                            this.ColorValue = ColorToString(para.Value);
                        }
                        else if (para.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemUseKeyboard)
                        {
                            this.ToggleUseKeyboardCheck = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemInputRestriction)
                        {
                            this.ToggleInputRestrictionValue = para.Value;
                        }
                        else if (para.Key == ItemProhibitedCharacters)
                        {
                            this.ToggleProhibitedCharValue = para.Value;
                        }
                        else if (para.Key == ItemMaxLength)
                        {
                            this.ToggleMaxValue = int.Parse(para.Value);
                        }
                        else if (para.Key == ItemPaddingDirection)
                        {
                            this.TogglePaddingValue = para.Value;
                        }
                        else if (para.Key == ItemPaddingCharacter)
                        {
                            this.TogglePaddingCharValue = para.Value;
                        }
                    }
                    catch
                    {
                        // The catch covers one key at a time, so keys decoded before and after a
                        // bad value still apply.
                        ; // Ignore invalid values
                    }
                }

                // When the text has no BrushOpacitys key, one opacity is synthesised per fill
                // colour: " " for a blank colour and "0" otherwise, which the getter turns into
                // 255 on the 0 to 255 scale. A text that already lists opacities is left as is.
                if (this.BrushOpacitys.Count == 0)
                {
                    for (int i = 0; i < this.BrushColors.Count; i++)
                    {
                        if (this.BrushColors[i].ToString() == " ")
                        {
                            this.BrushOpacitys.Add(" ");
                        }
                        else
                        {
                            this.BrushOpacitys.Add("0");
                        }
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Maps one of fifteen colour names to a comma-separated "R,G,B" string, matching the name
        /// exactly and case-sensitively. "red" or an empty string returns "false". Callers treat
        /// "false" as the rejection signal and escape the commas of a good result themselves.
        /// </summary>
        public string ColorToRGBwithCheck(string color) 
        {
            if (color == "White") return "255,255,255";
            if (color == "Gray") return "125,125,125";
            if (color == "Black") return "0,0,0";
            if (color == "LightYellow") return "255,255,153";
            if (color == "Yellow") return "255,255,0";
            if (color == "Orange") return "255,153,0";
            if (color == "Red") return "255,0,0";
            if (color == "Pink") return "255,102,153";
            if (color == "VioletRed") return "204,0,255";
            if (color == "Purple") return "102,153,255";
            if (color == "Blue") return "0,51,255";
            if (color == "LightBlue") return "153,204,255";
            if (color == "LightGreen") return "102,255,0";
            if (color == "Green") return "0,102,0";
            if (color == "Brown") return "153,102,0";

            return "false";
        }

        #endregion プロパティ

        /// <summary>
        /// Turns a stored key name into its display label for the Markers list. Any other name,
        /// including an empty one, becomes a single space, the blank placeholder.
        /// </summary>
        public string ChangeMarkers(string Marker)
        {
            if (Marker == "FillOval") return La.LblFillOval;
            if (Marker == "FillRect") return La.LblFillRect;
            if (Marker == "HorizontalLine") return La.LblHorizontalLine;

            return " ";
        }

        /// <summary>
        /// This is the inverse of ChangeMarkers, used by the getter: it turns a display label back
        /// into its key name, or returns "false" when the label matches none of the three.
        /// </summary>
        public string ChangeMarkersCheck(string Marker)
        {
            if (Marker == La.LblFillOval) return "FillOval";
            if (Marker == La.LblFillRect) return "FillRect";
            if (Marker == La.LblHorizontalLine) return "HorizontalLine";

            return "false";
        }
    }
}
