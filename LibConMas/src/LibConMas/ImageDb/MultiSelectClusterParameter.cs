/*
 * Holds the editable settings of a multiple-choice field and converts them to and from key=value
 * parameter text. The constructor fills in defaults and reads the scalar settings. The
 * ParameterText setter reads those settings plus the comma-joined Items, Labels and Selected
 * lists. The getter validates the lists and either shows an error box and returns the literal
 * string "false", or rebuilds the text through MakeParameterText. Saved numbers such as
 * Punctuation, FontPriority and UseKeyboard fan out into groups of 0/1 flags, and the getter folds
 * each group back into one number by a fixed precedence.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Reports itself as ClusterType.MultiSelect. Required, ParseParameterText, MakeParameterText
    /// and ColorToString are not declared here; they are reached through ClusterParameter and used
    /// as given.
    /// </summary>
    public class MultiSelectClusterParameter : ClusterParameter
    {
        /// <summary>
        /// The display and keyboard-type properties store members of La, and both parsing and
        /// ParameterText compare against those same members. A value set from elsewhere must equal
        /// one of them exactly, or it falls to the default branch on output.
        /// </summary>
        LanguageFile La = new LanguageFile();
        #region  定数
        /// <summary>
        ///複数選択項目パラメータ:属性：Required
        /// </summary>
        public static readonly string ItemRequired = "Required";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Items
        /// </summary>
        public static readonly string ItemItems = "Items";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Labels
        /// </summary>
        public static readonly string ItemLabels = "Labels";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Selected
        /// </summary>
        public static readonly string ItemSelected = "Selected";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Align
        /// </summary>
        public static readonly string ItemAlign = "Align";
        /// <summary>
        /// 複数選択項目パラメータ:属性：VerticalAlignment
        /// </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Font
        /// </summary>
        public static readonly string ItemFont = "Font";
        /// <summary>
        /// 複数選択項目パラメータ:属性：FontSize
        /// </summary>
        public static readonly string ItemFontSize = "FontSize";
        /// <summary>
        /// 複数選択項目パラメータ:属性：DefaultFontSize
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Weight
        /// </summary>
        public static readonly string ItemWeight = "Weight";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Color
        /// </summary>
        public static readonly string ItemColor = "Color";
        /// <summary>
        /// 複数選択項目パラメータ:属性：EnableAutoFontSize
        /// </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Default
        /// </summary>
        public static readonly string ItemDefault = "Default";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Display
        /// </summary>
        public static readonly string ItemDisplay = "Display";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Locked
        /// </summary>
        public static readonly string ItemLocked = "Locked";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Lines
        /// </summary>
        public static readonly string ItemLines = "Lines";
        /// <summary>
        /// 複数選択項目パラメータ:属性：FontPriority
        /// </summary>
        public static readonly string ItemFontPriority = "FontPriority";
        /// <summary>
        /// 複数選択項目パラメータ:属性：Punctuation
        /// </summary>
        public static readonly string ItemPunctuation = "Punctuation";
        /// <summary>
        /// 複数選択項目パラメータ:属性：MaxFontSize
        /// </summary>
        public static readonly string ItemMaxFontSize = "MaxFontSize";
        /// <summary>
        /// 複数選択項目パラメータ:属性：UseKeyboard
        /// </summary>
        public static readonly string ItemUseKeyboard = "UseKeyboard";
        /// <summary>
        /// 複数選択項目パラメータ:属性：InputRestriction
        /// </summary>
        public static readonly string ItemInputRestriction = "InputRestriction";
        /// <summary>
        /// 複数選択項目パラメータ:属性：ProhibitedCharacters
        /// </summary>
        public static readonly string ItemProhibitedCharacters = "ProhibitedCharacters";
        /// <summary>
        /// 複数選択項目パラメータ:属性：MaxLength
        /// </summary>
        public static readonly string ItemMaxLength = "MaxLength";
        /// <summary>
        /// 複数選択項目パラメータ:属性：PaddingDirection
        /// </summary>
        public static readonly string ItemPaddingDirection = "PaddingDirection";
        /// <summary>
        /// 複数選択項目パラメータ:属性：PaddingCharacter
        /// </summary>
        public static readonly string ItemPaddingCharacter = "PaddingCharacter";
        /// <summary>
        /// 複数選択項目パラメータ:属性：CanUseCustomKeypad
        /// </summary>
        public static readonly string ItemCanUseCustomKeypad = "CanUseCustomKeypad";
        /// <summary>
        /// 複数選択項目パラメータ:属性：CanUseCustomNumpad
        /// </summary>
        public static readonly string ItemCanUseCustomNumpad = "CanUseCustomNumpad";
        #endregion

        #region 定数以外のプロパティ
        /// <summary>
        /// 複数選択項目パラメータ:属性：KeyboardTypeMultiSelectValue
        /// </summary>
        public string KeyboardTypeMultiSelectValue { get; set; }
        /// <summary>
        /// 複数選択項目パラメータ:属性：DefaultItem
        /// </summary>
        public string DefaultItem { get; set; }

        #region　コレクション
        /// <summary>
        ///　複数選択項目パラメータ：項目の集まり
        /// </summary>
        public List<string> Items { get; private set; }
        /// <summary>
        ///　複数選択項目パラメータ：ラベルの集まり
        /// </summary>
        public List<string> Labels { get; private set; }
        /// <summary>
        ///　複数選択項目パラメータ：選択された項目唯一の集まり
        /// </summary>
        public List<string> Selected { get; private set; }
        #endregion
        /// <summary>
        /// 複数選択項目パラメータ:属性：Default
        /// </summary>
        public int DefaultCheck { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Lines
        ///</summary>
        public int MultiSelectLines { get; set; }
        /// <summary>
        ///複数選択項目パラメータ:属性：FontPriority
        /// </summary>
        public int TextMode0 { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：FontPriority
        ///</summary>
        public int TextMode1 { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：FontPriority
        ///</summary>
        public int TextMode2 { get; set; }
        /// <summary>
        /// 複数選択項目パラメータ:属性：Align
        /// </summary>
        public string MultiSelectAlignValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：VerticalAlignment
        ///</summary>
        public string MultiSelectVerticalAlignValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Font
        ///</summary>
        public string MultiSelectFontValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：FontSize
        ///</summary>
        public int MultiSelectFontSizeValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Weight
        ///</summary>
        public string MultiSelectWeightValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Color
        ///</summary>
        public string MultiSelectColorValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：EnableAutoFontSize
        ///</summary>
        public int EnableAutoFontSize { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Display
        ///</summary>
        public string MultiSelectDisplayValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：UseKeyboard
        ///</summary>
        public int MultiSelectUseKeyboardCheck { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：UseKeyboard
        ///</summary>
        public int MultiSelectEditLabelCheck { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Punctuation
        ///</summary>
        public int SelectComma { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Punctuation
        /// </summary>
        public int SelectNewLine { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：InputRestriction
        ///</summary>
        public string MultiSelectInputRestrictionValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：ProhibitedCharacters
        ///</summary>
        public string MultiSelectProhibitedCharValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：MaxLength
        ///</summary>
        public int MultiSelectMaxValue { get; set; }
        /// <summary>
        ///複数選択項目パラメータ：属性：PaddingDirection
        ///</summary>
        public string MultiSelectPaddingValue { get; set; }
        /// <summary>
        ///複数選択項目パラメータ：属性：PaddingCharacter
        ///</summary>
        public string MultiSelectPaddingCharValue { get; set; }
        ///<summary>
        ///複数選択項目パラメータ:属性：Locked
        ///</summary>
        public string LockedValue;
        #endregion

        /// <summary>
        /// Builds the object in two stages. Every property first gets a default; then, only when
        /// inputParameter is not the empty string, the saved text is read pair by pair over those
        /// defaults. Keys absent from the text keep their defaults, so an empty string gives a
        /// fully default object.
        /// </summary>
        public MultiSelectClusterParameter(string inputParameter)
        {
            // Defaults are: automatic font sizing on, not required, left-aligned Arial at size 30
            // in Normal weight and Black, no vertical alignment, and a display value that the
            // getter writes as Labels. These are the values written back if the text never
            // overrides them.
            this.EnableAutoFontSize = 1;
            this.Required = 0;
            this.DefaultItem = "";
            this.Items = new List<string>();
            this.Labels = new List<string>();
            this.Selected = new List<string>();
            this.MultiSelectAlignValue = "Left";
            this.MultiSelectVerticalAlignValue = "";
            this.MultiSelectFontValue = "Arial";
            this.MultiSelectFontSizeValue = 30;
            this.MultiSelectWeightValue = "Normal";
            this.MultiSelectColorValue = "Black";
            this.DefaultCheck = 0;
            this.MultiSelectDisplayValue = La.ItemDisplayLabels;
            LockedValue = "";

            // TextMode0 = 1 with the other two at 0 is the state the getter writes as FontPriority
            // 1, and SelectComma = 1 is written as Punctuation 1. The getter reads each flag group
            // by precedence, so only one member of a group should be 1.
            this.MultiSelectLines = 1;
            this.TextMode0 = 1;
            this.TextMode1 = 0;
            this.TextMode2 = 0;
            this.SelectComma = 1;
            this.SelectNewLine = 0;

            // With both keyboard checks at 0, the getter writes UseKeyboard 0. That also drops the
            // keypad, restriction, length and padding keys from the output, whatever these
            // defaults hold.
            this.MultiSelectUseKeyboardCheck = 0;
            this.MultiSelectEditLabelCheck = 0;
            this.MultiSelectInputRestrictionValue = "None";
            this.MultiSelectProhibitedCharValue = "";
            this.MultiSelectMaxValue = 0;
            this.MultiSelectPaddingValue = "Left";
            this.MultiSelectPaddingCharValue = "";
            // The starting keyboard type is La.TxtKeyboardType1, which the getter turns into
            // CanUseCustomKeypad and CanUseCustomNumpad both "0".
            KeyboardTypeMultiSelectValue = La.TxtKeyboardType1;

            // An empty string skips parsing entirely; any other text is handed to
            // ParseParameterText.
            if (inputParameter != "")
            {
                this.Items = new List<string>();
                this.Labels = new List<string>();
                this.Selected = new List<string>();

                // The keypad and numpad flags are gathered as raw strings during the loop and
                // combined only after it. The keyboard type depends on both keys together, and
                // they may arrive in either order.
                string CanUseCustomKeypad = "0";
                string CanUseCustomNumpad = "0";

                MultiSelectVerticalAlignValue = "";
                // Pairs are handled in the order ParseParameterText yields them, and a later pair
                // overwrites an earlier one for the same property. Keys without a branch here are
                // ignored. That includes Items, Labels and Selected, so after construction those
                // three lists are empty whatever the text holds.
                foreach (KeyValuePair<string, string> kv in ParseParameterText(inputParameter))
                {
                    // Each pair has its own try. When Int32.Parse throws on a malformed or
                    // out-of-range number, the catch swallows it, the property keeps its earlier
                    // value, and the loop goes on with the next pair; for example FontSize=abc
                    // leaves the size at 30.
                    try
                    {
                        if (kv.Key == MultiSelectClusterParameter.ItemRequired)
                        {
                            this.Required = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemAlign)
                        {
                            this.MultiSelectAlignValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemVerticalAlignment)
                        {
                            // Vertical alignment is saved as 0, 1 or 2 and kept as the words Top,
                            // Center or Bottom. Any other value, such as 3, becomes the empty
                            // string, which the getter writes back as an empty VerticalAlignment.
                            if (kv.Value == "0")//上寄せ
                            {
                                this.MultiSelectVerticalAlignValue = "Top";
                            }
                            else if (kv.Value == "2")//下寄せ
                            {
                                this.MultiSelectVerticalAlignValue = "Bottom";
                            }
                            else if (kv.Value == "1")//中央
                            {
                                this.MultiSelectVerticalAlignValue = "Center";
                            }
                            else//該当しない場合は空白
                            {
                                this.MultiSelectVerticalAlignValue = "";
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemFont)
                        {
                            this.MultiSelectFontValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemFontSize)
                        {
                            this.MultiSelectFontSizeValue = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemWeight)
                        {
                            this.MultiSelectWeightValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemColor)
                        {
                            // The stored colour is whatever ColorToString returns for the saved
                            // value, and the getter writes MultiSelectColorValue back with no
                            // reverse conversion.
                            this.MultiSelectColorValue = ColorToString(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemLines)
                        {
                            // Lines also sets TextMode2 but leaves TextMode0 and TextMode1 alone.
                            // Because the getter tests TextMode2 first, Lines then wins over a
                            // FontPriority of 1 or 2 that came earlier, while a FontPriority pair
                            // that comes later resets all three flags.
                            this.MultiSelectLines = Int32.Parse(kv.Value);
                            TextMode2 = 1;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemPunctuation)
                        {
                            // Punctuation 0 clears both flags and 1 sets SelectComma. Every other
                            // number, not only 2, sets SelectNewLine; for example 5 is read as
                            // newline and saved back as 2.
                            int num = Int32.Parse(kv.Value);
                            if (num == 0)//改行しない
                            {
                                SelectComma = 0;
                                SelectNewLine = 0;
                            }
                            else if (num == 1)//カンマで改行
                            {
                                SelectComma = 1;
                                SelectNewLine = 0;
                            }
                            else//改行記号で改行
                            {
                                SelectComma = 0;
                                SelectNewLine = 1;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemFontPriority)
                        {
                            // FontPriority 1 selects TextMode0 and 2 selects TextMode1, while 0
                            // and any other number select TextMode2. The getter writes TextMode2
                            // back as FontPriority 0 with a Lines value when MultiSelectLines is
                            // above 0, and as FontPriority 1 otherwise.
                            int num = Int32.Parse(kv.Value);
                            if (num == 1)//複数行を指定しない
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (num == 2)//フォントサイズを指定しない
                            {
                                TextMode0 = 0;
                                TextMode1 = 1;
                                TextMode2 = 0;
                            }
                            else//行数を指定
                            {
                                TextMode0 = 0;
                                TextMode1 = 0;
                                TextMode2 = 1;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemDefault)
                        {
                            DefaultCheck = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemDisplay)
                        {
                            // Only the three exact words are mapped. Any other Display value
                            // leaves the previous setting, which after the defaults is
                            // La.ItemDisplayLabels.
                            if (kv.Value == "Items")
                            {
                                MultiSelectDisplayValue = La.ItemDisplayItems;
                            }
                            else if (kv.Value == "ItemsAndLabels")
                            {
                                MultiSelectDisplayValue = La.ItemDisplayItemsAndLabels;
                            }
                            else if (kv.Value == "Labels")
                            {
                                MultiSelectDisplayValue = La.ItemDisplayLabels;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemLocked)
                        {
                            // Locked is kept as raw text and written back unchanged.
                            LockedValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemUseKeyboard)
                        {
                            // UseKeyboard 1 sets the keyboard check and 2 sets the label-edit
                            // check. 0 and any other number clear both, and the getter writes that
                            // state as 0.
                            int num = Int32.Parse(kv.Value);
                            if (num == 2)
                            {
                                MultiSelectUseKeyboardCheck = 0;
                                MultiSelectEditLabelCheck = 1;
                            }
                            else if (num == 1)
                            {
                                MultiSelectUseKeyboardCheck = 1;
                                MultiSelectEditLabelCheck = 0;
                            }
                            else
                            {
                                MultiSelectUseKeyboardCheck = 0;
                                MultiSelectEditLabelCheck = 0;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemCanUseCustomKeypad)
                        {
                            // Only the exact strings "1" and "0" are tested after the loop. A
                            // value such as "true" matches neither test, so the pair falls through
                            // to TxtKeyboardType1.
                            CanUseCustomKeypad = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemCanUseCustomNumpad)
                        {
                            CanUseCustomNumpad = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemInputRestriction)
                        {
                            MultiSelectInputRestrictionValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemProhibitedCharacters)
                        {
                            MultiSelectProhibitedCharValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemMaxLength)
                        {
                            // A MaxLength above 0 is what later makes the getter include the
                            // padding keys.
                            MultiSelectMaxValue = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemPaddingDirection)
                        {
                            MultiSelectPaddingValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemPaddingCharacter)
                        {
                            MultiSelectPaddingCharValue = kv.Value;
                        }

                    }
                    catch { }
                }
                // The two flags pick one of four keyboard types: "1"/"1" gives TxtKeyboardType2,
                // "1"/"0" gives TxtKeyboardType3 and "0"/"1" gives TxtKeyboardType4. Every other
                // pair, including missing keys left at "0", gives TxtKeyboardType1. The getter
                // maps the same members back to the same flag strings.
                if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType2;
                }
                else if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "0")
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType3;
                }
                else if (CanUseCustomKeypad == "0" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType4;
                }
                else
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType1;
                }
            }
            return;
        }
        /// <summary>
        /// クラスター種別
        /// </summary>
        public override ClusterType ClusterType
        {
            get
            {
                // A fixed type tag that never depends on the parsed text.
                return ClusterType.MultiSelect;
            }
        }
        /// <summary>
        /// 文字列パラメータ（複数選択クラスター以外は未実装）
        /// </summary>
        public override string ParameterText
        {
            // Reading this property validates before it builds. Items must hold 1 to 1000 entries,
            // each non-empty, unique, not starting with a comma and, if longer than one character,
            // not ending with one; Labels follow the same rules without the count limits. The
            // first failure shows a modal error box and returns the string "false" instead of
            // parameter text, so callers must test for that value, and every read can raise the
            // box again.
            get
            {
                // Items, labels and selected entries are each built as one comma-joined string
                // with embedded commas doubled, which is the form the setter splits again.
                StringBuilder itemTextBuilder = new StringBuilder();
                StringBuilder labelTextBuilder = new StringBuilder();
                StringBuilder selectedTextBuilder = new StringBuilder();

                // flg is true only before the first entry of a list, so a separator comma goes
                // between entries but never before the first. It is set to true again before each
                // list.
                bool flg = true;
                // A list of 1001 or more items fails here, before any single item is checked.
                if (Items.Count > 1000)
                {
                    System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage4), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return "false";
                }
                // An empty Items list is rejected, so text that passes always holds at least one
                // item; Labels has no such check and may be empty.
                if (Items.Count < 1)
                {
                    System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage5), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return "false";
                }
                foreach (var item in Items)
                {
                    // An empty item is rejected before item[0] is read, because indexing an empty
                    // string would throw.
                    if (item == "")
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage6), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                    // Leading commas are rejected because doubled-comma escaping cannot carry them
                    // through the setter. For example, items "x" and ",a" are written "x,,,a",
                    // which the setter reads back as "x," and "a".
                    if (item[0] == ',')
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage33), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                    var num = item.Length;
                    // The length test skips one-character items: such an item is a lone comma,
                    // already rejected by the leading-comma check above, so each bad item gets
                    // only one message.
                    if (1 < num && item[num - 1] == ',')
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage34), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                    // cou counts every entry equal to item, including item itself, so reaching 2
                    // means a duplicate. The comparison is ordinal and case-sensitive, and at the
                    // 1000-item limit the nested scan costs up to a million comparisons.
                    var cou = 0;
                    foreach (var itemIn in Items)
                    {
                        if (item == itemIn)
                        {
                            cou = cou + 1;
                            if (1 < cou)
                            {
                                // The message names the duplicated value in square brackets on a
                                // new line after the general duplicate text.
                                System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage7 + "\n" + "[{0}]", item), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                return "false";
                            }
                        }
                    }
                    if (!flg) { itemTextBuilder.Append(","); }
#pragma warning disable IDE0059
                    string itemOut = item.Replace(",", ",,");
#pragma warning restore IDE0059
                    itemTextBuilder.Append(itemOut);
                    flg = false;
                }

                flg = true;
                // Labels get the same empty, comma and duplicate checks as items, with their own
                // messages. There are no count limits and no check that their number matches
                // Items.
                foreach (var label in Labels)
                {
                    if (label == "")
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage8), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                    if (label[0] == ',')
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage31), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                    var num = label.Length;
                    if (1 < num && label[num - 1] == ',')
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage32), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                    var cou = 0;
                    foreach (var labelIn in Labels)
                    {
                        if (label == labelIn)
                        {
                            cou = cou + 1;
                            if (1 < cou)
                            {
                                System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage9 + "\n" + "[{0}]", label), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                return "false";
                            }
                        }
                    }
                    if (!flg) { labelTextBuilder.Append(","); }
#pragma warning disable IDE0059
                    string labelOut = label.Replace(",", ",,");
#pragma warning restore IDE0059
                    labelTextBuilder.Append(labelOut);
                    flg = false;
                }

                flg = true;
                // Selected entries are only escaped and joined; they are not checked for
                // emptiness, duplicates or membership in Items.
                foreach (var selected in Selected)
                {
                    if (!flg) { selectedTextBuilder.Append(","); }
                    string selectedOut = selected.Replace(",", ",,");
                    selectedTextBuilder.Append(selectedOut);
                    flg = false;
                }

                #region 初期値の変換
                // Display is turned back into its saved word by comparing with the La members.
                // Anything that matches neither Items nor ItemsAndLabels is written as Labels.
                string DisplayValue;
                if (MultiSelectDisplayValue == La.ItemDisplayItems)
                {
                    DisplayValue = "Items";
                }
                else if (MultiSelectDisplayValue == La.ItemDisplayItemsAndLabels)
                {
                    DisplayValue = "ItemsAndLabels";
                }
                else
                {
                    DisplayValue = "Labels";
                }

                // The two keyboard checks collapse into one number, with the keyboard check tested
                // first. If both are 1 the result is 1, if only label-edit is set it is 2, and if
                // neither is set it is 0.
                int UseKeyboardValue = 0;
                if (MultiSelectUseKeyboardCheck == 1)
                {
                    UseKeyboardValue = 1;
                }
                else if (MultiSelectEditLabelCheck == 1)
                {
                    UseKeyboardValue = 2;
                }

                // Punctuation is folded the same way, with comma tested first. SelectComma 1 gives
                // 1 even if SelectNewLine is also 1, SelectNewLine alone gives 2, and neither
                // gives 0.
                int PunctuationValue = 0;
                if (SelectComma == 1)
                {
                    PunctuationValue = 1;
                }
                else if (SelectNewLine == 1)
                {
                    PunctuationValue = 2;
                }

                // TextMode2 is tested first. With TextMode2 = 1 and MultiSelectLines = 3, the
                // output is Lines=3 and FontPriority 0; with MultiSelectLines at 0 or less, Lines
                // is empty and FontPriority stays 1. Otherwise TextMode0 gives 1 and TextMode1
                // gives 2, and when no flag is set the result is also 1 with an empty Lines.
                string LinesValue = "";
                int FontPriorityValue = 1;
                if (this.TextMode2 == 1)
                {
                    if (0 < this.MultiSelectLines) { LinesValue = this.MultiSelectLines.ToString(); FontPriorityValue = 0; }
                }
                else if (this.TextMode0 == 1)
                {
                    FontPriorityValue = 1;
                }
                else if (this.TextMode1 == 1)
                {
                    FontPriorityValue = 2;
                }

                // Only the exact words Top, Center and Bottom produce 0, 1 and 2. Any other text,
                // including the empty default, writes an empty VerticalAlignment.
                string verticalAlignValue = "";
                if (this.MultiSelectVerticalAlignValue == "Top")//上寄せ
                {
                    verticalAlignValue = "0";
                }
                else if (this.MultiSelectVerticalAlignValue == "Center")//中央
                {
                    verticalAlignValue = "1";
                }
                else if (this.MultiSelectVerticalAlignValue == "Bottom")//下寄せ
                {
                    verticalAlignValue = "2";
                }
                #endregion 初期値の変換
                // With UseKeyboard 0 the output ends at UseKeyboard. It leaves out the keypad,
                // input restriction, prohibited character, length and padding keys, even if those
                // properties hold values.
                if (UseKeyboardValue == 0)
                {
                    // The arguments alternate key and value. The single font size is written under
                    // FontSize, DefaultFontSize and MaxFontSize alike, and Items, Labels and
                    // Selected carry the escaped strings built above.
                    return MakeParameterText(
                              ItemRequired,
                              this.Required,
                              ItemDefault, this.DefaultCheck,
                              ItemDisplay, DisplayValue,
                              ItemFontPriority, FontPriorityValue,
                              ItemPunctuation, PunctuationValue,
                              ItemLines, LinesValue,
                              ItemItems, itemTextBuilder.ToString(),
                              ItemLabels, labelTextBuilder.ToString(),
                              ItemSelected, selectedTextBuilder.ToString(),
                              ItemAlign, this.MultiSelectAlignValue,
                              ItemVerticalAlignment, verticalAlignValue,
                              ItemFont, this.MultiSelectFontValue,
                              ItemFontSize, this.MultiSelectFontSizeValue,
                              ItemDefaultFontSize, this.MultiSelectFontSizeValue,
                              ItemMaxFontSize, this.MultiSelectFontSizeValue,
                              ItemWeight, this.MultiSelectWeightValue,
                              ItemColor, this.MultiSelectColorValue,
                              ItemEnableAutoFontSize, this.EnableAutoFontSize,
                              ItemLocked, LockedValue,
                              ItemUseKeyboard, UseKeyboardValue
                          );
                }

                // The keypad and numpad flags are derived from the keyboard type only on this
                // path. They start at "0", so TxtKeyboardType1 or any unmatched value writes both
                // as "0".
                string CanUseCustomKeypad = "0";
                string CanUseCustomNumpad = "0";
                if (this.KeyboardTypeMultiSelectValue == La.TxtKeyboardType2)//カスタムキーパッド・テンキー
                {
                    CanUseCustomKeypad = "1";
                    CanUseCustomNumpad = "1";
                }
                else if (this.KeyboardTypeMultiSelectValue == La.TxtKeyboardType3)//カスタムキーパッドのみ
                {
                    CanUseCustomKeypad = "1";
                    CanUseCustomNumpad = "0";
                }
                else if (this.KeyboardTypeMultiSelectValue == La.TxtKeyboardType4)//テンキーのみ
                {
                    CanUseCustomKeypad = "0";
                    CanUseCustomNumpad = "1";
                }
                // A MaxLength above 0 adds PaddingDirection and PaddingCharacter at the end.
                // MaxLength itself is written on both paths, so a value of 0 is still saved as 0.
                if (0 < this.MultiSelectMaxValue)
                {
                    return MakeParameterText(
                              ItemRequired,
                              this.Required,
                              ItemDefault, this.DefaultCheck,
                              ItemDisplay, DisplayValue,
                              ItemFontPriority, FontPriorityValue,
                              ItemPunctuation, PunctuationValue,
                              ItemLines, LinesValue,
                              ItemItems, itemTextBuilder.ToString(),
                              ItemLabels, labelTextBuilder.ToString(),
                              ItemSelected, selectedTextBuilder.ToString(),
                              ItemAlign, this.MultiSelectAlignValue,
                              ItemVerticalAlignment, verticalAlignValue,
                              ItemFont, this.MultiSelectFontValue,
                              ItemFontSize, this.MultiSelectFontSizeValue,
                              ItemDefaultFontSize, this.MultiSelectFontSizeValue,
                              ItemMaxFontSize, this.MultiSelectFontSizeValue,
                              ItemWeight, this.MultiSelectWeightValue,
                              ItemColor, this.MultiSelectColorValue,
                              ItemEnableAutoFontSize, this.EnableAutoFontSize,
                              ItemLocked, LockedValue,
                              ItemUseKeyboard, UseKeyboardValue,
                              ItemCanUseCustomKeypad, CanUseCustomKeypad,
                              ItemCanUseCustomNumpad, CanUseCustomNumpad,
                              ItemInputRestriction, this.MultiSelectInputRestrictionValue,
                              ItemProhibitedCharacters, this.MultiSelectProhibitedCharValue,
                              ItemMaxLength, this.MultiSelectMaxValue,
                              ItemPaddingDirection, this.MultiSelectPaddingValue,
                              ItemPaddingCharacter, this.MultiSelectPaddingCharValue
                          );
                }
                else//出力しない
                {
                    // Writes the same keys as the branch above, minus the two padding keys.
                    return MakeParameterText(
                                ItemRequired,
                                this.Required,
                                ItemDefault, this.DefaultCheck,
                                ItemDisplay, DisplayValue,
                                ItemFontPriority, FontPriorityValue,
                                ItemPunctuation, PunctuationValue,
                                ItemLines, LinesValue,
                                ItemItems, itemTextBuilder.ToString(),
                                ItemLabels, labelTextBuilder.ToString(),
                                ItemSelected, selectedTextBuilder.ToString(),
                                ItemAlign, this.MultiSelectAlignValue,
                                ItemVerticalAlignment, verticalAlignValue,
                                ItemFont, this.MultiSelectFontValue,
                                ItemFontSize, this.MultiSelectFontSizeValue,
                                ItemDefaultFontSize, this.MultiSelectFontSizeValue,
                                ItemMaxFontSize, this.MultiSelectFontSizeValue,
                                ItemWeight, this.MultiSelectWeightValue,
                                ItemColor, this.MultiSelectColorValue,
                                ItemEnableAutoFontSize, this.EnableAutoFontSize,
                                ItemLocked, LockedValue,
                                ItemUseKeyboard, UseKeyboardValue,
                                ItemCanUseCustomKeypad, CanUseCustomKeypad,
                                ItemCanUseCustomNumpad, CanUseCustomNumpad,
                                ItemInputRestriction, this.MultiSelectInputRestrictionValue,
                                ItemProhibitedCharacters, this.MultiSelectProhibitedCharValue,
                                ItemMaxLength, this.MultiSelectMaxValue
                            );
                }
            }
            // Assigning applies the text over the current state rather than resetting it. Items is
            // cleared, and so are Labels and Selected. Every scalar property whose
            // key is missing keeps its current value, apart from vertical alignment and the three
            // keys cleared after the loop. Unlike the constructor, this path decodes Items, Labels
            // and Selected.
            set
            {
                this.Items.Clear();
                this.Labels.Clear();
                this.Selected.Clear();
                // The keypad and numpad flags start at "0" on every assignment, so text without
                // these keys resolves to TxtKeyboardType1 even if another type was set before.
                string CanUseCustomKeypad = "0";
                string CanUseCustomNumpad = "0";
                // Vertical alignment is reset so that text without a VerticalAlignment key leaves
                // it empty instead of carrying over the earlier value.
                MultiSelectVerticalAlignValue = "";
                foreach (KeyValuePair<string, string> kv in ParseParameterText(value))
                {
                    try
                    {
                        // The value is split on single commas, and a doubled comma stands for one
                        // literal comma. For example, "A,x,,y" yields "A" and "x,y", while an
                        // empty value adds nothing.
                        if (kv.Key == MultiSelectClusterParameter.ItemItems)
                        {
                            StringBuilder builder = new StringBuilder();
                            string data = kv.Value;
                            for (int i = 0; i < data.Length; i++)
                            {
                                //文字を取得
                                char ch = data[i];
                                if (ch == ',')
                                {
                                    // A single comma as the very last character is dropped without
                                    // ending a field. For example, "a,b," gives "a" and then "b",
                                    // which is added after the loop.
                                    if (i == data.Length - 1) { break; }
                                    // A doubled comma appends one comma to the current field. The
                                    // extra i++ skips the second comma so it is not read again as
                                    // a separator.
                                    if (data[i + 1] == ',')
                                    {
                                        //2つ「,」が続いている場合
                                        builder.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        //「,」が1つの場合は、フィールドを区切る
                                        this.Items.Add(builder.ToString());
                                        // The field has just been added, and clearing the buffer
                                        // starts the next one. A separator at the very start, as
                                        // in ",a", adds an empty string first.
                                        builder.Clear();
                                    }
                                }
                                else
                                {
                                    // Any other character is copied unchanged. After the loop the
                                    // remaining buffer is added only if it is non-empty, so text
                                    // after the last separator still forms the final field.
                                    builder.Append(ch);
                                }
                            }
                            //フィールドを作って追加
                            if (0 < builder.Length) { this.Items.Add(builder.ToString()); }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemLabels)
                        {
                            // Labels use the same decoding.
                            StringBuilder builder = new StringBuilder();
                            string data = kv.Value;
                            for (int i = 0; i < data.Length; i++)
                            {
                                //文字を取得
                                char ch = data[i];
                                if (ch == ',')
                                {
                                    if (i == data.Length - 1) { break; }
                                    if (data[i + 1] == ',')
                                    {
                                        //2つ「,」が続いている場合
                                        builder.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        //「,」が1つの場合は、フィールドを区切る
                                        this.Labels.Add(builder.ToString());
                                        builder.Clear();
                                    }
                                }
                                else
                                {
                                    builder.Append(ch);
                                }
                            }
                            //フィールドを作って追加
                            if (0 < builder.Length) { this.Labels.Add(builder.ToString()); }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemSelected)
                        {
                            // Selected entries are decoded the same way.
                            StringBuilder builder = new StringBuilder();
                            string data = kv.Value;
                            for (int i = 0; i < data.Length; i++)
                            {
                                //文字を取得
                                char ch = data[i];
                                if (ch == ',')
                                {
                                    if (i == data.Length - 1) { break; }
                                    if (data[i + 1] == ',')
                                    {
                                        //2つ「,」が続いている場合
                                        builder.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        //「,」が1つの場合は、フィールドを区切る
                                        this.Selected.Add(builder.ToString());
                                        builder.Clear();
                                    }
                                }
                                else
                                {
                                    builder.Append(ch);
                                }
                            }
                            //フィールドを作って追加
                            if (0 < builder.Length) { this.Selected.Add(builder.ToString()); }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemRequired)
                        {
                            // From here on the scalar keys are read exactly as in the constructor,
                            // with the same per-pair try and the same value mappings.
                            this.Required = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemAlign)
                        {
                            this.MultiSelectAlignValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemVerticalAlignment)
                        {
                            if (kv.Value == "0")//上寄せ
                            {
                                this.MultiSelectVerticalAlignValue = "Top";
                            }
                            else if (kv.Value == "2")//下寄せ
                            {
                                this.MultiSelectVerticalAlignValue = "Bottom";
                            }
                            else if (kv.Value == "1")//中央
                            {
                                this.MultiSelectVerticalAlignValue = "Center";
                            }
                            else//該当しない場合は空白
                            {
                                this.MultiSelectVerticalAlignValue = "";
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemFont)
                        {
                            this.MultiSelectFontValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemFontSize)
                        {
                            this.MultiSelectFontSizeValue = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemWeight)
                        {
                            this.MultiSelectWeightValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemColor)
                        {
                            this.MultiSelectColorValue = ColorToString(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemLines)
                        {
                            // Lines sets TextMode2 and leaves TextMode0 and TextMode1 as they
                            // were, which may still be 1 from an earlier assignment. The getter's
                            // TextMode2-first test then decides the output.
                            this.MultiSelectLines = Int32.Parse(kv.Value);
                            TextMode2 = 1;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemPunctuation)
                        {
                            int num = Int32.Parse(kv.Value);
                            if (num == 0)//改行しない
                            {
                                SelectComma = 0;
                                SelectNewLine = 0;
                            }
                            else if (num == 1)//カンマで改行
                            {
                                SelectComma = 1;
                                SelectNewLine = 0;
                            }
                            else//改行記号で改行
                            {
                                SelectComma = 0;
                                SelectNewLine = 1;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemFontPriority)
                        {
                            // A FontPriority pair sets all three modes at once, so it overrides
                            // any TextMode2 that a preceding Lines pair turned on.
                            int num = Int32.Parse(kv.Value);
                            if (num == 1)//複数行を指定しない
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (num == 2)//フォントサイズを指定しない
                            {
                                TextMode0 = 0;
                                TextMode1 = 1;
                                TextMode2 = 0;
                            }
                            else//行数を指定
                            {
                                TextMode0 = 0;
                                TextMode1 = 0;
                                TextMode2 = 1;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemDefault)
                        {
                            DefaultCheck = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemDisplay)
                        {
                            if (kv.Value == "Items")
                            {
                                MultiSelectDisplayValue = La.ItemDisplayItems;
                            }
                            else if (kv.Value == "ItemsAndLabels")
                            {
                                MultiSelectDisplayValue = La.ItemDisplayItemsAndLabels;
                            }
                            else if (kv.Value == "Labels")
                            {
                                MultiSelectDisplayValue = La.ItemDisplayLabels;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemLocked)
                        {
                            LockedValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemUseKeyboard)
                        {
                            int num = Int32.Parse(kv.Value);
                            if (num == 2)
                            {
                                MultiSelectUseKeyboardCheck = 0;
                                MultiSelectEditLabelCheck = 1;
                            }
                            else if (num == 1)
                            {
                                MultiSelectUseKeyboardCheck = 1;
                                MultiSelectEditLabelCheck = 0;
                            }
                            else
                            {
                                MultiSelectUseKeyboardCheck = 0;
                                MultiSelectEditLabelCheck = 0;
                            }
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemCanUseCustomKeypad)
                        {
                            CanUseCustomKeypad = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemCanUseCustomNumpad)
                        {
                            CanUseCustomNumpad = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemInputRestriction)
                        {
                            MultiSelectInputRestrictionValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemProhibitedCharacters)
                        {
                            MultiSelectProhibitedCharValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemMaxLength)
                        {
                            MultiSelectMaxValue = Int32.Parse(kv.Value);
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemPaddingDirection)
                        {
                            MultiSelectPaddingValue = kv.Value;
                        }
                        else if (kv.Key == MultiSelectClusterParameter.ItemPaddingCharacter)
                        {
                            MultiSelectPaddingCharValue = kv.Value;
                        }
                    }
                    catch { }
                }
                // The flags are resolved after the loop as in the constructor. Because both flags
                // were set to "0" above, text with neither key always ends at TxtKeyboardType1.
                if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType2;
                }
                else if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "0")
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType3;
                }
                else if (CanUseCustomKeypad == "0" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType4;
                }
                else
                {
                    KeyboardTypeMultiSelectValue = La.TxtKeyboardType1;
                }
                // These three settings are cleared when their key is absent, so they do not carry
                // over from an earlier assignment. The test searches the whole text for the key
                // name followed by "=".
                if (!value.Contains(MultiSelectClusterParameter.ItemPaddingCharacter + "="))
                {
                    MultiSelectPaddingCharValue = "";
                }
                if (!value.Contains(MultiSelectClusterParameter.ItemProhibitedCharacters + "="))
                {
                    MultiSelectProhibitedCharValue = "";
                }
                // When the key is absent, PaddingDirection becomes the empty string, not the
                // "Left" the constructor starts with.
                if (!value.Contains(MultiSelectClusterParameter.ItemPaddingDirection + "="))
                {
                    MultiSelectPaddingValue = "";
                }
            }
        }
    }
}
