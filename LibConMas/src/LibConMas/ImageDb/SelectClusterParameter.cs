/*
 * Keeps the settings of a select cluster as properties and converts them to and from key=value
 * parameter text. The constructor sets defaults and then reads only the scalar keys of its
 * argument. Assigning ParameterText reads the same keys again, plus the comma-joined Items,
 * Labels, Selected and PinColors lists, whose embedded commas are doubled. Reading ParameterText
 * checks the lists and, on the first failure, shows a message box and returns the string "false".
 * Otherwise it picks one of six key sets from the gateway flag, the keyboard mode and
 * SelectMaxValue, and builds the text with MakeParameterText. Groups such as TextMode0-2,
 * LineFontSize0-2 and IsRoll/IsToggle/IsLine are stored as separate CheckState ints and written
 * back as one number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// 選択クラスタ設定値
    /// </summary>
    public class SelectClusterParameter : ClusterParameter
    {
        /// <summary>
        /// ロック
        /// </summary>
        public string LockedValue;

        /// <summary>
        /// 言語ファイル
        /// </summary>
        private LanguageFile La = new LanguageFile();

        /// <summary>
        /// キーボード入力方式
        /// </summary>
        public string KeyboardTypeSelectValue { get; set; }

        /// <summary>
        /// デフォルト値
        /// </summary>
        public string DefaultItem { get; set; }

        /// <summary>
        /// 項目
        /// </summary>
        public List<string> Items { get; private set; }

        /// <summary>
        /// ラベル
        /// </summary>
        public List<string> Labels { get; private set; }

        /// <summary>
        /// ピンの色
        /// </summary>
        public List<string> PinColors { get; private set; }

        /// <summary>
        /// 選択中
        /// </summary>
        public List<string> Selected { get; private set; }

        /// <summary>
        /// デフォルト選択
        /// </summary>
        public int DefaultCheck { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int SelectLines { get; set; }

        /// <summary>
        /// テキストモード
        /// </summary>
        public int TextMode0 { get; set; }

        /// <summary>
        /// テキストモード
        /// </summary>
        public int TextMode1 { get; set; }

        /// <summary>
        /// テキストモード
        /// </summary>
        public int TextMode2 { get; set; }

        /// <summary>
        /// ロール
        /// </summary>
        public int IsRoll { get; set; }

        /// <summary>
        /// トグル
        /// </summary>
        public int IsToggle { get; set; }

        /// <summary>
        /// 行選択
        /// </summary>
        public int IsLine { get; set; }

        /// <summary>
        /// 行選択項目フォント
        /// </summary>
        public int LineSelectItemMode { get; set; }

        /// <summary>
        /// 行選択サイズ
        /// </summary>
        public int LineFontSize0 { get; set; }

        /// <summary>
        /// 行選択サイズ
        /// </summary>
        public int LineFontSize1 { get; set; }

        /// <summary>
        /// 行選択サイズ
        /// </summary>
        public int LineFontSize2 { get; set; }

        /// <summary>
        /// 行選択表示
        /// </summary>
        public int LineDisplay { get; set; }

        /// <summary>
        /// 横方向
        /// </summary>
        public string SelectAlignValue { get; set; }

        /// <summary>
        /// 縦方向
        /// </summary>
        public string SelectVerticalAlignValue { get; set; }

        /// <summary>
        /// フォント
        /// </summary>
        public string SelectFontValue { get; set; }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public int SelectFontSizeValue { get; set; }

        /// <summary>
        /// 太さ
        /// </summary>
        public string SelectWeightValue { get; set; }

        /// <summary>
        /// 色
        /// </summary>
        public string SelectColorValue { get; set; }

        /// <summary>
        /// 文字サイズの自動調整
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        /// <summary>
        /// 表示
        /// </summary>
        public string SelectDisplayValue { get; set; }

        /// <summary>
        /// 項目が数字か
        /// </summary>
        public int IsNumericCheck { get; set; }

        /// <summary>
        /// 色を同期
        /// </summary>
        public int ColorManageCluster { get; set; }

        /// <summary>
        /// キーボード表示
        /// </summary>
        public int SelectUseKeyboardCheck { get; set; }

        /// <summary>
        /// キーボードでのラベル編集
        /// </summary>
        public int SelectEditLabelCheck { get; set; }

        /// <summary>
        /// 入力制限
        /// </summary>
        public string SelectInputRestrictionValue { get; set; }

        /// <summary>
        /// 禁止文字
        /// </summary>
        public string SelectProhibitedCharValue { get; set; }

        /// <summary>
        /// 最大文字数
        /// </summary>
        public int SelectMaxValue { get; set; }

        /// <summary>
        /// パディング方向
        /// </summary>
        public string SelectPaddingValue { get; set; }

        /// <summary>
        /// パディング文字
        /// </summary>
        public string SelectPaddingCharValue { get; set; }

        /// <summary>
        /// 選択ゲートウェイ使用
        /// </summary>
        public int IsGatewaySelect { get; set; }

        /// <summary>
        /// 選択ゲートウェイURL
        /// </summary>
        public string SelectURLValue { get; set; }

        /// <summary>
        /// 選択ゲートウェイトークン
        /// </summary>
        public string SelectTokenValue { get; set; }

        /// <summary>
        /// 必須
        /// </summary>
        public static readonly string ItemRequired = "Required";

        /// <summary>
        /// 項目
        /// </summary>
        public static readonly string ItemItems = "Items";

        /// <summary>
        /// ラベル
        /// </summary>
        public static readonly string ItemLabels = "Labels";

        /// <summary>
        /// ピンカラー
        /// </summary>
        public static readonly string ItemPinColors = "PinColors";

        /// <summary>
        /// 選択中
        /// </summary>
        public static readonly string ItemSelected = "Selected";

        /// <summary>
        /// 横方向
        /// </summary>
        public static readonly string ItemAlign = "Align";

        /// <summary>
        /// 縦方向
        /// </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";

        /// <summary>
        /// フォント
        /// </summary>
        public static readonly string ItemFont = "Font";

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public static readonly string ItemFontSize = "FontSize";

        /// <summary>
        /// デフォルトフォントサイズ
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";

        /// <summary>
        /// 太さ
        /// </summary>
        public static readonly string ItemWeight = "Weight";

        /// <summary>
        /// 色
        /// </summary>
        public static readonly string ItemColor = "Color";

        /// <summary>
        /// 文字サイズの自動調整
        /// </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";

        /// <summary>
        /// デフォルト
        /// </summary>
        public static readonly string ItemDefault = "Default";

        /// <summary>
        /// 表示
        /// </summary>
        public static readonly string ItemDisplay = "Display";

        /// <summary>
        /// ロック
        /// </summary>
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// トグル入力
        /// </summary>
        public static readonly string ItemToggleInput = "ToggleInput";

        /// <summary>
        /// 行
        /// </summary>
        public static readonly string ItemLines = "Lines";

        /// <summary>
        /// フォントサイズのモード
        /// </summary>
        public static readonly string ItemFontPriority = "FontPriority";

        /// <summary>
        /// 項目が数字か
        /// </summary>
        public static readonly string ItemIsNumeric = "IsNumeric";

        /// <summary>
        /// 色を同期
        /// </summary>
        public static readonly string ItemColorManageCluster = "ColorManageCluster";

        /// <summary>
        /// フォントサイズの最大値
        /// </summary>
        public static readonly string ItemMaxFontSize = "MaxFontSize";

        /// <summary>
        /// 行選択フォントサイズ
        /// </summary>
        public static readonly string ItemLineFontSize = "LineFontSize";

        /// <summary>
        /// 行選択表示
        /// </summary>
        public static readonly string ItemLineDisplay = "LineDisplay";

        /// <summary>
        /// 行利用時の項目表示
        /// </summary>
        public static readonly string ItemLineSelectItemMode = "LineSelectItemMode";

        /// <summary>
        /// 選択ゲートウェイを使用
        /// </summary>
        public static readonly string ItemUseSelectGateway = "UseSelectGateway";

        /// <summary>
        /// キーボード表示
        /// </summary>
        public static readonly string ItemUseKeyboard = "UseKeyboard";

        /// <summary>
        ///  入力制限
        /// </summary>
        public static readonly string ItemInputRestriction = "InputRestriction";

        /// <summary>
        ///  禁止文字
        /// </summary>
        public static readonly string ItemProhibitedCharacters = "ProhibitedCharacters";

        /// <summary>
        ///  最大文字数
        /// </summary>
        public static readonly string ItemMaxLength = "MaxLength";

        /// <summary>
        ///  パディング方向
        /// </summary>
        public static readonly string ItemPaddingDirection = "PaddingDirection";

        /// <summary>
        ///  パディング文字
        /// </summary>
        public static readonly string ItemPaddingCharacter = "PaddingCharacter";

        /// <summary>
        /// カスタムキーパット
        /// </summary>
        public static readonly string ItemCanUseCustomKeypad = "CanUseCustomKeypad";

        /// <summary>
        /// カスタムテンキー
        /// </summary>
        public static readonly string ItemCanUseCustomNumpad = "CanUseCustomNumpad";

        /// <summary>
        /// モジュールIDを暗号化するキー
        /// </summary>
        public static string encryptKey = "ENCRYPT_KEY_PLACEHOLDER";

        /// <summary>
        /// 選択クラスタ設定値
        /// </summary>
        public SelectClusterParameter(string inputParameter)
        {
            // Defaults are set before any parsing, so a key missing from the input, or one whose
            // value fails to parse, keeps the value set here. EnableAutoFontSize and IsRoll start
            // Checked, so a new cluster writes EnableAutoFontSize 1 and ToggleInput 0.
            EnableAutoFontSize = (int)CheckState.Checked;
            Required = (int)CheckState.Unchecked;
            DefaultItem = "";
            // All four lists start empty. The getter rejects an empty Items list with
            // ClusterMessage5 unless the gateway is selected, so a new cluster cannot be written
            // until at least one item is added.
            Items = new List<string>();
            Labels = new List<string>();
            PinColors = new List<string>();
            Selected = new List<string>();
            SelectAlignValue = "Left";
            SelectVerticalAlignValue = "";
            SelectFontValue = "Arial";
            // The getter writes this one number under FontSize, DefaultFontSize and MaxFontSize,
            // so the three keys always leave with the same value, 30 by default.
            SelectFontSizeValue = 30;
            SelectWeightValue = "Normal";
            SelectColorValue = "Black";
            DefaultCheck = (int)CheckState.Unchecked;
            // SelectDisplayValue holds one of the La.ItemDisplay* values, not the key word itself.
            // The getter maps it back to "Items", "ItemsAndLabels" or "Labels", and any value that
            // matches none of them is written as "Labels".
            SelectDisplayValue = La.ItemDisplayLabels;
            LockedValue = "";
            IsRoll = (int)CheckState.Checked;
            IsToggle = (int)CheckState.Unchecked;
            IsLine = (int)CheckState.Unchecked;
            // SelectLines only reaches the text when TextMode2 is Checked, because the getter
            // leaves Lines empty in the other two modes.
            SelectLines = 1;
            IsNumericCheck = (int)CheckState.Unchecked;
            ColorManageCluster = (int)CheckState.Unchecked;
            // Exactly one of TextMode0-2 is Checked here. With TextMode1 as the default, the
            // getter writes FontPriority 2 and an empty Lines value.
            TextMode0 = (int)CheckState.Unchecked;
            TextMode1 = (int)CheckState.Checked;
            TextMode2 = (int)CheckState.Unchecked;
            IsGatewaySelect = (int)CheckState.Unchecked;
            SelectURLValue = "";
            SelectTokenValue = "";
            // With both keyboard checks Unchecked, the getter writes UseKeyboard 0 and takes the
            // branch that leaves out the keyboard-type, input-restriction and padding keys.
            SelectUseKeyboardCheck = (int)CheckState.Unchecked;
            SelectEditLabelCheck = (int)CheckState.Unchecked;
            SelectInputRestrictionValue = "None";
            SelectProhibitedCharValue = "";
            // A SelectMaxValue of 0 makes the getter leave out PaddingDirection and
            // PaddingCharacter even when the keyboard is on.
            SelectMaxValue = 0;
            SelectPaddingValue = "Left";
            SelectPaddingCharValue = "";
            // KeyboardTypeSelectValue holds one of La.TxtKeyboardType1 to 4. Type1 is the value
            // that stands for both CanUseCustomKeypad and CanUseCustomNumpad being "0".
            KeyboardTypeSelectValue = La.TxtKeyboardType1;

            // LineFontSize0 Checked corresponds to the written value LineFontSize 0. The three
            // LineFontSize flags are meant to have exactly one set, matching how the parser below
            // always sets them.
            LineSelectItemMode = (int)CheckState.Unchecked;
            LineFontSize0 = (int)CheckState.Checked;
            LineFontSize1 = (int)CheckState.Unchecked;
            LineFontSize2 = (int)CheckState.Unchecked;
            LineDisplay = (int)CheckState.Unchecked;



            // An empty argument keeps every default. The lists are recreated, but the loop below
            // matches only scalar keys, so Items, Labels, PinColors and Selected stay empty until
            // ParameterText is assigned.
            if (inputParameter != "")
            {
                Items = new List<string>();
                Labels = new List<string>();
                PinColors = new List<string>();
                Selected = new List<string>();

                // The two custom-pad flags are gathered as raw strings and combined only after the
                // loop. The resulting keyboard type depends on both values, and their order in the
                // text does not matter.
                string CanUseCustomKeypad = "0";
                string CanUseCustomNumpad = "0";
                // Vertical alignment starts empty, so input without a VerticalAlignment key leaves
                // it empty, and the getter then writes an empty value for that key.
                SelectVerticalAlignValue = "";

                // Each pair is handled inside its own try. When int.Parse rejects a value such as
                // "FontSize=abc", the exception is swallowed and the property keeps its default of
                // 30. A key that appears twice is simply overwritten by its later occurrence.
                foreach (KeyValuePair<string, string> pair in ParseParameterText(inputParameter))
                {
                    try
                    {
                        if (pair.Key == ItemRequired)
                        {
                            Required = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAlign)
                        {
                            SelectAlignValue = pair.Value;
                        }
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            // Numeric codes become names here, and the getter reverses them: Top
                            // becomes "0", Center "1" and Bottom "2". Any other code, including an
                            // empty one, gives "" and is written back as an empty value.
                            if (pair.Value == "0")
                            {
                                SelectVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                SelectVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                SelectVerticalAlignValue = "Center";
                            }
                            else
                            {
                                SelectVerticalAlignValue = "";
                            }
                        }
                        else if (pair.Key == ItemLineSelectItemMode)
                        {
                            // LineSelectItemMode and LineDisplay are stored as parsed. The getter
                            // writes them only while IsLine is Checked, and writes them as empty
                            // strings otherwise.
                            LineSelectItemMode = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemLineFontSize)
                        {
                            // The number sets exactly one flag. A value of 1 checks LineFontSize1
                            // and 2 checks LineFontSize2. Every other integer, for example 0, 7 or
                            // -1, checks LineFontSize0. A non-numeric value throws before any flag
                            // changes, so the defaults stay.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == 1)
                            {
                                LineFontSize0 = (int)CheckState.Unchecked;
                                LineFontSize1 = (int)CheckState.Checked;
                                LineFontSize2 = (int)CheckState.Unchecked;
                            }
                            else if (tmp == 2)
                            {
                                LineFontSize0 = (int)CheckState.Unchecked;
                                LineFontSize1 = (int)CheckState.Unchecked;
                                LineFontSize2 = (int)CheckState.Checked;
                            }
                            else
                            {
                                LineFontSize0 = (int)CheckState.Checked;
                                LineFontSize1 = (int)CheckState.Unchecked;
                                LineFontSize2 = (int)CheckState.Unchecked;
                            }
                        }
                        else if (pair.Key == ItemLineDisplay)
                        {
                            LineDisplay = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemFont)
                        {
                            SelectFontValue = pair.Value;
                        }
                        else if (pair.Key == ItemFontSize)
                        {
                            // This one FontSize value feeds all three font-size keys on output, so
                            // DefaultFontSize and MaxFontSize in the input are never read.
                            SelectFontSizeValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemWeight)
                        {
                            SelectWeightValue = pair.Value;
                        }
                        else if (pair.Key == ItemColor)
                        {
                            // The colour text is passed through ColorToString before it is stored.
                            // The getter writes SelectColorValue as it stands.
                            SelectColorValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemLines)
                        {
                            // Lines checks TextMode2 but does not clear TextMode0 or TextMode1. If
                            // a FontPriority pair is read after it, that pair resets all three
                            // flags. An empty value makes int.Parse throw first, so TextMode2
                            // stays untouched. For example, "FontPriority=2" followed by "Lines="
                            // leaves only TextMode1 checked.
                            SelectLines = int.Parse(pair.Value);
                            TextMode2 = (int)CheckState.Checked;
                        }
                        else if (pair.Key == ItemFontPriority)
                        {
                            int tmp = int.Parse(pair.Value);
                            if (tmp == 1)
                            {
                                TextMode0 = (int)CheckState.Checked;
                                TextMode1 = (int)CheckState.Unchecked;
                                TextMode2 = (int)CheckState.Unchecked;
                            }
                            else if (tmp == 2)
                            {
                                TextMode0 = (int)CheckState.Unchecked;
                                TextMode1 = (int)CheckState.Checked;
                                TextMode2 = (int)CheckState.Unchecked;
                            }
                            else
                            {
                                TextMode0 = (int)CheckState.Unchecked;
                                TextMode1 = (int)CheckState.Unchecked;
                                TextMode2 = (int)CheckState.Checked;
                            }
                        }
                        else if (pair.Key == ItemDefault)
                        {
                            // DefaultCheck, IsNumericCheck and ColorManageCluster are stored as
                            // parsed. The getter compares IsNumericCheck and ColorManageCluster
                            // with exactly 1, so any other number, such as 2, turns off the
                            // numeric and pin-colour checks.
                            DefaultCheck = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemIsNumeric)
                        {
                            IsNumericCheck = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemColorManageCluster)
                        {
                            ColorManageCluster = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemToggleInput)
                        {
                            // ToggleInput 2 selects IsLine, 1 selects IsToggle, and any other
                            // integer selects IsRoll. The getter gives IsLine priority over
                            // IsToggle, so the three numbers come back unchanged, and every other
                            // integer is written back as 0.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == 2)
                            {
                                IsLine = (int)CheckState.Checked;
                                IsToggle = (int)CheckState.Unchecked;
                                IsRoll = (int)CheckState.Unchecked;
                            }
                            else if (tmp == 1)
                            {
                                IsLine = (int)CheckState.Unchecked;
                                IsToggle = (int)CheckState.Checked;
                                IsRoll = (int)CheckState.Unchecked;
                            }
                            else
                            {
                                IsLine = (int)CheckState.Unchecked;
                                IsToggle = (int)CheckState.Unchecked;
                                IsRoll = (int)CheckState.Checked;
                            }
                        }
                        else if (pair.Key == ItemUseSelectGateway)
                        {
                            // Only a value of exactly 0 (Unchecked) lets the getter check and
                            // write the four lists, and only exactly 1 (Checked) chooses the
                            // gateway key sets.
                            IsGatewaySelect = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemDisplay)
                        {
                            // Each known display word maps to its La value. An unknown word
                            // matches no branch and leaves the previous value, which is
                            // La.ItemDisplayLabels by default.
                            if (pair.Value == "Items")
                            {
                                SelectDisplayValue = La.ItemDisplayItems;
                            }
                            else if (pair.Value == "ItemsAndLabels")
                            {
                                SelectDisplayValue = La.ItemDisplayItemsAndLabels;
                            }
                            else if (pair.Value == "Labels")
                            {
                                SelectDisplayValue = La.ItemDisplayLabels;
                            }
                        }
                        else if (pair.Key == ItemLocked)
                        {
                            LockedValue = pair.Value;
                        }
                        else if (pair.Key == ItemUseKeyboard)
                        {
                            // UseKeyboard 2 (CheckState.Indeterminate) turns on label editing
                            // only, 1 (Checked) turns on the keyboard only, and any other integer
                            // turns both off. The getter turns the pair back into 1, 2 or 0,
                            // testing SelectUseKeyboardCheck first.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == (int)CheckState.Indeterminate)
                            {
                                SelectUseKeyboardCheck = (int)CheckState.Unchecked;
                                SelectEditLabelCheck = (int)CheckState.Checked;
                            }
                            else if (tmp == (int)CheckState.Checked)
                            {
                                SelectUseKeyboardCheck = (int)CheckState.Checked;
                                SelectEditLabelCheck = (int)CheckState.Unchecked;
                            }
                            else
                            {
                                SelectUseKeyboardCheck = (int)CheckState.Unchecked;
                                SelectEditLabelCheck = (int)CheckState.Unchecked;
                            }
                        }
                        else if (pair.Key == ItemCanUseCustomKeypad)
                        {
                            // The raw value is kept as text. Only the exact strings "1" and "0"
                            // match after the loop, so "true" or " 1" count as neither.
                            CanUseCustomKeypad = pair.Value;
                        }
                        else if (pair.Key == ItemCanUseCustomNumpad)
                        {
                            CanUseCustomNumpad = pair.Value;
                        }
                        else if (pair.Key == ItemInputRestriction)
                        {
                            SelectInputRestrictionValue = pair.Value;
                        }
                        else if (pair.Key == ItemProhibitedCharacters)
                        {
                            SelectProhibitedCharValue = pair.Value;
                        }
                        else if (pair.Key == ItemMaxLength)
                        {
                            // MaxLength also decides which branch the getter takes: a value above
                            // 0 adds the two padding keys to the output.
                            SelectMaxValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemPaddingDirection)
                        {
                            SelectPaddingValue = pair.Value;
                        }
                        else if (pair.Key == ItemPaddingCharacter)
                        {
                            SelectPaddingCharValue = pair.Value;
                        }
                    }
                    catch { }
                }

                // Both flags "1" give Type2, keypad "1" with numpad "0" gives Type3, and keypad
                // "0" with numpad "1" gives Type4. Any other pair, including missing keys that
                // stay "0" or values such as "2", falls back to Type1. For example,
                // "CanUseCustomNumpad=1" on its own gives Type4.
                if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType2;
                }
                else if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "0")
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType3;
                }
                else if (CanUseCustomKeypad == "0" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType4;
                }
                else
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType1;
                }
            }
        }

        /// <summary>
        /// クラスタ種別
        /// </summary>
        public override ClusterType ClusterType
        {
            get
            {
                // The kind is fixed for this class and does not depend on any parsed setting.
                return ClusterType.Select;
            }
        }

        /// <summary>
        /// パラメータテキスト
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // The four builders collect the escaped, comma-joined lists. They are filled only
                // when the gateway is off, and the gateway branches leave out the list keys
                // entirely.
                StringBuilder items = new StringBuilder();
                StringBuilder labels = new StringBuilder();
                StringBuilder pinColors = new StringBuilder();
                StringBuilder selected = new StringBuilder();
                string displayText;
                string itemsTemp;
                string labelsTemp;
                string textModeLines;
                string verticalAlignmentTmp;

                if (IsGatewaySelect == (int)CheckState.Unchecked)
                {
                    // ITEMS
                    bool isFirst = true;

                    // Item count must be from 1 to 1000. More than 1000 shows ClusterMessage4, and
                    // none shows ClusterMessage5. Failure is reported as the literal string
                    // "false", so callers must compare the returned text. No property is changed
                    // on the way out.
                    if (Items.Count > 1000)
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage4), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }

                    if (Items.Count < 1)
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage5), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }

                    // Every item goes through the checks in this order: empty, numeric, leading
                    // comma, trailing comma, duplicate. The first failing item ends the getter
                    // with its message, and nothing built so far is returned.
                    foreach (string text in Items)
                    {
                        if (text == "")
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage6), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return "false";
                        }

                        // When IsNumericCheck is 1, each item must parse as a double with
                        // NumberStyles.Any in the current culture, because the provider is null.
                        // Thousands separators, exponents, currency symbols and parentheses are
                        // therefore accepted, so under a culture using '.' and ',' both "1,000"
                        // and "1e3" pass. The item is kept as typed, not normalised.
                        if (IsNumericCheck == 1)
                        {
                            double result;
                            if (!double.TryParse(text, System.Globalization.NumberStyles.Any, null, out result))
                            {
                                System.Windows.Forms.MessageBox.Show(String.Format(La.MainMessageEdit84), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                return "false";
                            }
                        }

                        // Indexing text[0] is safe because the empty case has already returned.
                        // Without this check, ["a", ",b"] would encode as "a,,,b", which the
                        // setter reads back as "a," and "b".
                        if (text[0] == ',')
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage33), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return "false";
                        }

                        // The 1 < n guard skips a single "," item, which the leading-comma check
                        // has already rejected. A trailing comma is refused because ["a,", "b"]
                        // would encode to the same "a,,,b" as ["a", ",b"].
                        int n = text.Length;
                        if (1 < n && text[n - 1] == ',')
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage34), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return "false";
                        }

                        // The inner loop compares the item with every item, itself included, so j
                        // reaches 1 on itself and 2 on a copy. For ["x", "y", "x"] the first "x"
                        // fails at the third entry, and the message shows "[x]" on a new line.
                        // String == is ordinal and case-sensitive, so "X" and "x" are distinct. At
                        // 1000 items this is at most a million comparisons.
                        int j = 0;
                        foreach (string v in Items)
                        {
                            if (text == v)
                            {
                                j++;
                                if (1 < j)
                                {
                                    System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage7 + "\n[{0}]", text), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                    return "false";
                                }
                            }
                        }

                        // A separator goes before every item except the first, so one item
                        // produces no comma at all.
                        if (!isFirst)
                        {
                            items.Append(",");
                        }
                        // Doubling commas escapes them, and a single comma stays the separator.
                        // For example, ["a,b", "c"] becomes "a,,b,c", which the setter splits back
                        // into "a,b" and "c".
                        string temp = text.Replace(",", ",,");
                        items.Append(temp);
                        isFirst = false;
                    }

                    // LABELS
                    isFirst = true;
                    // Labels go through the same empty, comma and duplicate checks, with their own
                    // messages. There is no numeric check and no count check, so an empty Labels
                    // list is written as an empty value.
                    foreach (string text in Labels)
                    {
                        if (text == "")
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage8), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return "false";
                        }

                        // As with items, text[0] is safe only because the empty case returned just
                        // above.
                        if (text[0] == ',')
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage31), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return "false";
                        }

                        int n = text.Length;
                        if (1 < n && text[n - 1] == ',')
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage32), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return "false";
                        }

                        // Duplicate labels are found the same way as duplicate items: a second
                        // exact, case-sensitive match stops with ClusterMessage9 and the label in
                        // brackets.
                        int j = 0;
                        foreach (string v in Labels)
                        {
                            if (text == v)
                            {
                                j++;
                                if (1 < j)
                                {
                                    System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage9 + "\n[{0}]", text), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                    return "false";
                                }
                            }
                        }

                        if (!isFirst)
                        {
                            labels.Append(",");
                        }

                        string temp = text.Replace(",", ",,");
                        labels.Append(temp);
                        isFirst = false;
                    }

                    // PIN COLORS
                    if (ColorManageCluster == 1)
                    {
                        // Pin colours are checked and written only when ColorManageCluster is
                        // exactly 1. Otherwise the builder stays empty, PinColors is not checked,
                        // and the getter writes an empty value.
                        isFirst = true;
                        foreach (string ls2 in PinColors)
                        {
                            // A null or empty entry stops the getter with ClusterMessage21, the
                            // same message used for an unknown colour name.
                            if (string.IsNullOrEmpty(ls2))
                            {
                                System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage21), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                return "false";
                            }

                            if (!isFirst)
                            {
                                pinColors.Append(",");
                            }

                            // Each name becomes "R,G,B" through ColorToRGBwithCheck, and its
                            // commas are doubled like any other list entry. For example, ["Red",
                            // "Black"] is written as "255,,0,,0,0,,0,,0", which the setter splits
                            // back into "255,0,0" and "0,0,0".
                            string text = " ";
                            text = ColorToRGBwithCheck(ls2.ToString());
                            if (text == "false")
                            {
                                System.Windows.Forms.MessageBox.Show(String.Format(La.ClusterMessage21), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                return "false";
                            }
                            else
                            {
                                text = text.Replace(",", ",,");
                                pinColors.Append(text);
                                isFirst = false;
                            }
                        }
                    }


                    // SELECTED
                    isFirst = true;
                    // Selected entries are joined without any checks, so empty entries are
                    // allowed. For example, ["", "a"] becomes ",a", which the setter reads back as
                    // "" and "a".
                    foreach (string text in Selected)
                    {
                        if (!isFirst)
                        {
                            selected.Append(",");
                        }

                        string temp = text.Replace(",", ",,");
                        selected.Append(temp);
                        isFirst = false;
                    }
                }

                // DISPLAY
                if (SelectDisplayValue == La.ItemDisplayItems)
                {
                    // Mapping runs from the La value back to a fixed key word, so the written text
                    // does not depend on the strings held in La.
                    displayText = "Items";
                }
                else if (SelectDisplayValue == La.ItemDisplayItemsAndLabels)
                {
                    displayText = "ItemsAndLabels";
                }
                else
                {
                    displayText = "Labels";
                }

                // 行選択
                string lineFontSizeTmp = "";
                // The three line-selection values stay empty unless IsLine is Checked. Inside,
                // LineFontSize1 is tested before LineFontSize2, and the fallback is "0", so flags
                // with none checked also give "0".
                string lineSelecteItemModeTmp = "";
                string lineDisplayTmp = "";

                if (IsLine == (int)CheckState.Checked)
                {
                    lineDisplayTmp = LineDisplay.ToString();
                    lineSelecteItemModeTmp = LineSelectItemMode.ToString();
                    if (LineFontSize1 == (int)CheckState.Checked)
                    {
                        lineFontSizeTmp = "1";
                    }
                    else if (LineFontSize2 == (int)CheckState.Checked)
                    {
                        lineFontSizeTmp = "2";
                    }
                    else
                    {
                        lineFontSizeTmp = "0";
                    }
                }

                // AUTOKEYBOARD
                int autokeyboard = (int)CheckState.Unchecked;
                // Keyboard display takes precedence over label editing. If both are Checked the
                // getter writes 1, and the setter then restores only SelectUseKeyboardCheck.
                if (SelectUseKeyboardCheck == (int)CheckState.Checked)
                {
                    autokeyboard = 1;
                }
                else if (SelectEditLabelCheck == (int)CheckState.Checked)
                {
                    autokeyboard = 2;
                }

                // TOGGLE INPUT
                int toggle = (int)CheckState.Unchecked;
                // IsLine takes precedence over IsToggle. With neither checked, toggle stays 0,
                // which the setter reads as IsRoll whatever IsRoll held.
                if (IsLine == (int)CheckState.Checked)
                {
                    toggle = 2;
                }
                else if (IsToggle == (int)CheckState.Checked)
                {
                    toggle = 1;
                }

                // TEXTMODE
                textModeLines = "";
                int textMode = 1;

                if (TextMode2 == (int)CheckState.Checked)
                {
                    textModeLines = SelectLines.ToString();
                    textMode = 0;
                }
                else if (TextMode0 == (int)CheckState.Checked)
                {
                    textMode = 1;
                }
                else if (TextMode1 == (int)CheckState.Checked)
                {
                    textMode = 2;
                }

                // VERTICAL ALIGN
                verticalAlignmentTmp = "";
                // Any value other than the three names, including "", is written as an empty
                // VerticalAlignment.
                if (SelectVerticalAlignValue == "Top")
                {
                    verticalAlignmentTmp = "0";
                }
                else if (SelectVerticalAlignValue == "Center")
                {
                    verticalAlignmentTmp = "1";
                }
                else if (SelectVerticalAlignValue == "Bottom")
                {
                    verticalAlignmentTmp = "2";
                }

                // Keyboard Type
                if (IsGatewaySelect == (int)CheckState.Checked)
                {
                    // Gateway branches write the same scalar keys as the other branches, with
                    // UseSelectGateway 1 and no Items, Labels, PinColors or Selected keys. When
                    // the keyboard is off, no keyboard-type, restriction, length or padding keys
                    // are written.
                    if (autokeyboard == 0)
                    {
                        return MakeParameterText(
                      ItemRequired, Required,
                      ItemDefault, DefaultCheck,
                      ItemIsNumeric, IsNumericCheck,
                      ItemColorManageCluster, ColorManageCluster,
                      ItemToggleInput, toggle,
                      ItemFontPriority, textMode,
                      ItemLines, textModeLines,
                      ItemDisplay, displayText,
                      ItemUseSelectGateway, (int)CheckState.Checked,
                      ItemLineSelectItemMode, lineSelecteItemModeTmp,
                      ItemLineFontSize, lineFontSizeTmp,
                      ItemLineDisplay, lineDisplayTmp,
                      ItemAlign, SelectAlignValue,
                      ItemVerticalAlignment, verticalAlignmentTmp,
                      ItemFont, SelectFontValue,
                      ItemFontSize, SelectFontSizeValue,
                      ItemDefaultFontSize, SelectFontSizeValue,
                      ItemMaxFontSize, SelectFontSizeValue,
                      ItemWeight, SelectWeightValue,
                      ItemColor, SelectColorValue,
                      ItemEnableAutoFontSize, EnableAutoFontSize,
                      ItemLocked, LockedValue,
                      ItemUseKeyboard, autokeyboard);
                    }
                    else
                    {
                        // The chosen keyboard type splits back into the two custom-pad flags.
                        // Type1, or any unrecognised text, leaves both at "0".
                        string CanUseCustomKeypad = "0";
                        string CanUseCustomNumpad = "0";

                        if (KeyboardTypeSelectValue == La.TxtKeyboardType2)
                        {
                            CanUseCustomKeypad = "1";
                            CanUseCustomNumpad = "1";
                        }
                        else if (KeyboardTypeSelectValue == La.TxtKeyboardType3)
                        {
                            CanUseCustomKeypad = "1";
                            CanUseCustomNumpad = "0";
                        }
                        else if (KeyboardTypeSelectValue == La.TxtKeyboardType4)
                        {
                            CanUseCustomKeypad = "0";
                            CanUseCustomNumpad = "1";
                        }

                        // Padding direction and padding character are added only when
                        // SelectMaxValue is above 0. For 0 or a negative value they are left out,
                        // and assigning that text back resets both to "".
                        if (0 < SelectMaxValue)
                        {
                            return MakeParameterText(
                               ItemRequired, Required,
                               ItemDefault, DefaultCheck,
                                ItemIsNumeric, IsNumericCheck,
                                ItemColorManageCluster, ColorManageCluster,
                                ItemToggleInput, toggle,
                                ItemFontPriority, textMode,
                                ItemLines, textModeLines,
                                ItemDisplay, displayText,
                                ItemUseSelectGateway, (int)CheckState.Checked,
                            ItemLineSelectItemMode, lineSelecteItemModeTmp,
                            ItemLineFontSize, lineFontSizeTmp,
                            ItemLineDisplay, lineDisplayTmp,
                            ItemAlign, SelectAlignValue,
                            ItemVerticalAlignment, verticalAlignmentTmp,
                            ItemFont, SelectFontValue,
                            ItemFontSize, SelectFontSizeValue,
                            ItemDefaultFontSize, SelectFontSizeValue,
                            ItemMaxFontSize, SelectFontSizeValue,
                            ItemWeight, SelectWeightValue,
                            ItemColor, SelectColorValue,
                            ItemEnableAutoFontSize, EnableAutoFontSize,
                            ItemLocked, LockedValue,
                            ItemUseKeyboard, autokeyboard,
                            ItemCanUseCustomKeypad, CanUseCustomKeypad,
                            ItemCanUseCustomNumpad, CanUseCustomNumpad,
                            ItemInputRestriction, SelectInputRestrictionValue,
                            ItemProhibitedCharacters, SelectProhibitedCharValue,
                            ItemMaxLength, SelectMaxValue,
                            ItemPaddingDirection, SelectPaddingValue,
                            ItemPaddingCharacter, SelectPaddingCharValue);
                        }
                        else
                        {
                            return MakeParameterText(
                            ItemRequired, Required,
                            ItemDefault, DefaultCheck,
                            ItemIsNumeric, IsNumericCheck,
                            ItemColorManageCluster, ColorManageCluster,
                            ItemToggleInput, toggle,
                            ItemFontPriority, textMode,
                            ItemLines, textModeLines,
                            ItemDisplay, displayText,
                            ItemUseSelectGateway, (int)CheckState.Checked,
                            ItemLineSelectItemMode, lineSelecteItemModeTmp,
                            ItemLineFontSize, lineFontSizeTmp,
                            ItemLineDisplay, lineDisplayTmp,
                            ItemAlign, SelectAlignValue,
                            ItemVerticalAlignment, verticalAlignmentTmp,
                            ItemFont, SelectFontValue,
                            ItemFontSize, SelectFontSizeValue,
                            ItemDefaultFontSize, SelectFontSizeValue,
                            ItemMaxFontSize, SelectFontSizeValue,
                            ItemWeight, SelectWeightValue,
                            ItemColor, SelectColorValue,
                            ItemEnableAutoFontSize, EnableAutoFontSize,
                            ItemLocked, LockedValue,
                            ItemUseKeyboard, autokeyboard,
                            ItemCanUseCustomKeypad, CanUseCustomKeypad,
                            ItemCanUseCustomNumpad, CanUseCustomNumpad,
                            ItemInputRestriction, SelectInputRestrictionValue,
                            ItemProhibitedCharacters, SelectProhibitedCharValue,
                            ItemMaxLength, SelectMaxValue);
                        }
                    }
                }


                // The non-gateway branches write the four list values, empty lists as empty
                // strings, and UseSelectGateway 0. This first one leaves out every
                // keyboard-related key because autokeyboard is 0.
                if (autokeyboard == 0)
                {
                    return MakeParameterText(
                    ItemRequired, Required,
                    ItemDefault, DefaultCheck,
                    ItemIsNumeric, IsNumericCheck,
                    ItemColorManageCluster, ColorManageCluster,
                    ItemToggleInput, toggle,
                    ItemFontPriority, textMode,
                    ItemLines, textModeLines,
                    ItemDisplay, displayText,
                    ItemUseSelectGateway, (int)CheckState.Unchecked,
                    ItemItems, items.ToString(),
                    ItemLabels, labels.ToString(),
                    ItemPinColors, pinColors.ToString(),
                    ItemSelected, selected.ToString(),
                    ItemLineSelectItemMode, lineSelecteItemModeTmp,
                    ItemLineFontSize, lineFontSizeTmp,
                    ItemLineDisplay, lineDisplayTmp,
                    ItemAlign, SelectAlignValue,
                    ItemVerticalAlignment, verticalAlignmentTmp,
                    ItemFont, SelectFontValue,
                    ItemFontSize, SelectFontSizeValue,
                    ItemDefaultFontSize, SelectFontSizeValue,
                    ItemMaxFontSize, SelectFontSizeValue,
                    ItemWeight, SelectWeightValue,
                    ItemColor, SelectColorValue,
                    ItemEnableAutoFontSize, EnableAutoFontSize,
                    ItemLocked, LockedValue,
                    ItemUseKeyboard, autokeyboard);
                }
                else
                {
                    // These are the same keyboard-type to flag rules as in the gateway branch, so
                    // both paths write CanUseCustomKeypad and CanUseCustomNumpad identically.
                    string CanUseCustomKeypad = "0";
                    string CanUseCustomNumpad = "0";

                    if (KeyboardTypeSelectValue == La.TxtKeyboardType2)
                    {
                        CanUseCustomKeypad = "1";
                        CanUseCustomNumpad = "1";
                    }
                    else if (KeyboardTypeSelectValue == La.TxtKeyboardType3)
                    {
                        CanUseCustomKeypad = "1";
                        CanUseCustomNumpad = "0";
                    }
                    else if (KeyboardTypeSelectValue == La.TxtKeyboardType4)
                    {
                        CanUseCustomKeypad = "0";
                        CanUseCustomNumpad = "1";
                    }

                    // As in the gateway path, a positive SelectMaxValue adds PaddingDirection and
                    // PaddingCharacter after MaxLength, and otherwise MaxLength is the last key.
                    if (0 < SelectMaxValue)
                    {
                        return MakeParameterText(
                          ItemRequired, Required,
                          ItemDefault, DefaultCheck,
                          ItemIsNumeric, IsNumericCheck,
                          ItemColorManageCluster, ColorManageCluster,
                          ItemToggleInput, toggle,
                          ItemFontPriority, textMode,
                          ItemLines, textModeLines,
                          ItemDisplay, displayText,
                          ItemUseSelectGateway, (int)CheckState.Unchecked,
                          ItemItems, items.ToString(),
                          ItemLabels, labels.ToString(),
                          ItemPinColors, pinColors.ToString(),
                          ItemSelected, selected.ToString(),
                ItemLineSelectItemMode, lineSelecteItemModeTmp,
                ItemLineFontSize, lineFontSizeTmp,
                ItemLineDisplay, lineDisplayTmp,
                ItemAlign, SelectAlignValue,
                ItemVerticalAlignment, verticalAlignmentTmp,
                ItemFont, SelectFontValue,
                ItemFontSize, SelectFontSizeValue,
                ItemDefaultFontSize, SelectFontSizeValue,
                ItemMaxFontSize, SelectFontSizeValue,
                ItemWeight, SelectWeightValue,
                ItemColor, SelectColorValue,
                ItemEnableAutoFontSize, EnableAutoFontSize,
                ItemLocked, LockedValue,
                ItemUseKeyboard, autokeyboard,
                ItemCanUseCustomKeypad, CanUseCustomKeypad,
                ItemCanUseCustomNumpad, CanUseCustomNumpad,
                ItemInputRestriction, SelectInputRestrictionValue,
                ItemProhibitedCharacters, SelectProhibitedCharValue,
                ItemMaxLength, SelectMaxValue,
                ItemPaddingDirection, SelectPaddingValue,
                ItemPaddingCharacter, SelectPaddingCharValue);
                    }
                    else
                    {
                        return MakeParameterText(
                  ItemRequired, Required,
                  ItemDefault, DefaultCheck,
                  ItemIsNumeric, IsNumericCheck,
                  ItemColorManageCluster, ColorManageCluster,
                  ItemToggleInput, toggle,
                  ItemFontPriority, textMode,
                  ItemLines, textModeLines,
                  ItemDisplay, displayText,
                  ItemUseSelectGateway, (int)CheckState.Unchecked,
                  ItemItems, items.ToString(),
                  ItemLabels, labels.ToString(),
                  ItemPinColors, pinColors.ToString(),
                  ItemSelected, selected.ToString(),
                ItemLineSelectItemMode, lineSelecteItemModeTmp,
                ItemLineFontSize, lineFontSizeTmp,
                ItemLineDisplay, lineDisplayTmp,
                ItemAlign, SelectAlignValue,
                ItemVerticalAlignment, verticalAlignmentTmp,
                ItemFont, SelectFontValue,
                ItemFontSize, SelectFontSizeValue,
                ItemDefaultFontSize, SelectFontSizeValue,
                ItemMaxFontSize, SelectFontSizeValue,
                ItemWeight, SelectWeightValue,
                ItemColor, SelectColorValue,
                ItemEnableAutoFontSize, EnableAutoFontSize,
                ItemLocked, LockedValue,
                ItemUseKeyboard, autokeyboard,
                ItemCanUseCustomKeypad, CanUseCustomKeypad,
                ItemCanUseCustomNumpad, CanUseCustomNumpad,
                ItemInputRestriction, SelectInputRestrictionValue,
                ItemProhibitedCharacters, SelectProhibitedCharValue,
                ItemMaxLength, SelectMaxValue);
                    }
                }
            }
            set
            {
                //コマンドテキストの解析
                Items.Clear();
                Labels.Clear();
                Selected.Clear();
                PinColors.Clear();
                // The flags restart at "0" on every assignment, so KeyboardTypeSelectValue is
                // always recomputed from this text alone and never keeps an earlier choice.
                string CanUseCustomKeypad = "0";
                string CanUseCustomNumpad = "0";
                // Vertical alignment is cleared before parsing, so text without the key leaves it
                // empty rather than keeping the old alignment.
                SelectVerticalAlignValue = "";

                // Scalar properties are not reset before this loop. A key missing from the text,
                // or one whose value fails int.Parse and is swallowed by the catch, keeps whatever
                // the object already held. The exceptions are vertical alignment, keyboard type
                // and the three values reset after the loop.
                foreach (KeyValuePair<string, string> pair in ParseParameterText(value))
                {
                    try
                    {
                        if (pair.Key == ItemItems)
                        {
                            StringBuilder tmpText = new StringBuilder();

                            // The loop undoes the getter's escaping: ",," adds one literal comma
                            // and skips the second, and a single "," ends the current item. For
                            // example, "a,,b,c" gives "a,b" and then "c".
                            string vs = pair.Value;
                            for (int i = 0; i < vs.Length; i++)
                            {
                                char c = vs[i];
                                if (c == ',')
                                {
                                    // A lone comma as the last character ends the scan without
                                    // adding an empty item. For example, "a,b," gives "a" and "b".
                                    if (i == vs.Length - 1) { break; }
                                    if (vs[i + 1] == ',')
                                    {
                                        tmpText.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        Items.Add(tmpText.ToString());
                                        tmpText.Clear();
                                    }
                                }
                                else
                                {
                                    tmpText.Append(c);
                                }
                            }

                            // The final piece is added only when it is non-empty. For example,
                            // "a,," gives "a,", and an empty value adds nothing.
                            if (0 < tmpText.Length)
                                Items.Add(tmpText.ToString());
                        }
                        else if (pair.Key == ItemLabels)
                        {
                            // The same unescaping as for Items, writing into Labels.
                            StringBuilder tmpText = new StringBuilder();

                            string vs2 = pair.Value;
                            for (int i = 0; i < vs2.Length; i++)
                            {
                                char c = vs2[i];
                                if (c == ',')
                                {
                                    if (i == vs2.Length - 1) { break; }
                                    if (vs2[i + 1] == ',')
                                    {
                                        tmpText.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        Labels.Add(tmpText.ToString());
                                        tmpText.Clear();
                                    }
                                }
                                else
                                {
                                    tmpText.Append(c);
                                }
                            }

                            if (0 < tmpText.Length)
                                Labels.Add(tmpText.ToString());
                        }
                        else if (pair.Key == ItemSelected)
                        {
                            // The same unescaping again, writing into Selected.
                            StringBuilder tmpText = new StringBuilder();

                            string vs3 = pair.Value;
                            for (int i = 0; i < vs3.Length; i++)
                            {
                                char c = vs3[i];
                                if (c == ',')
                                {
                                    if (i == vs3.Length - 1) { break; }
                                    if (vs3[i + 1] == ',')
                                    {
                                        tmpText.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        Selected.Add(tmpText.ToString());
                                        tmpText.Clear();
                                    }
                                }
                                else
                                {
                                    tmpText.Append(c);
                                }
                            }

                            if (0 < tmpText.Length)
                                Selected.Add(tmpText.ToString());
                        }
                        else if (pair.Key == ItemPinColors)
                        {
                            // Pin colours use the same unescaping, so "255,,0,,0" becomes the
                            // single piece "255,0,0". Each piece then goes through ColorToString
                            // before it is stored.
                            StringBuilder tmpText = new StringBuilder();

                            string vs
                                = pair.Value;
                            for (int i = 0; i < vs.Length; i++)
                            {
                                char c = vs[i];
                                if (c == ',')
                                {
                                    if (i == vs.Length - 1)
                                    {
                                        break;
                                    }

                                    if (vs[i + 1] == ',')
                                    {
                                        tmpText.Append(',');
                                        i++;
                                    }
                                    else
                                    {
                                        PinColors.Add(ColorToString(tmpText.ToString()));
                                        tmpText.Clear();
                                    }
                                }
                                else
                                {
                                    tmpText.Append(c);
                                }
                            }

                            if (0 < tmpText.Length)
                                PinColors.Add(ColorToString(tmpText.ToString()));
                        }
                        else if (pair.Key == ItemRequired)
                        {
                            // From here on, each scalar key is handled exactly as in the
                            // constructor, so a change to one parser has to be repeated in the
                            // other.
                            Required = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAlign)
                        {
                            SelectAlignValue = pair.Value;
                        }
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            // The code mapping must stay the inverse of the getter's: "0" gives
                            // Top, "1" gives Center, "2" gives Bottom, and anything else gives "".
                            if (pair.Value == "0")
                            {
                                SelectVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                SelectVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                SelectVerticalAlignValue = "Center";
                            }
                            else
                            {
                                SelectVerticalAlignValue = "";
                            }
                        }
                        else if (pair.Key == ItemLineSelectItemMode)
                        {
                            LineSelectItemMode = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemLineFontSize)
                        {
                            // Any integer other than 1 or 2 falls back to LineFontSize0, and a
                            // non-numeric value keeps the current flags.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == 1)
                            {
                                LineFontSize0 = (int)CheckState.Unchecked;
                                LineFontSize1 = (int)CheckState.Checked;
                                LineFontSize2 = (int)CheckState.Unchecked;
                            }
                            else if (tmp == 2)
                            {
                                LineFontSize0 = (int)CheckState.Unchecked;
                                LineFontSize1 = (int)CheckState.Unchecked;
                                LineFontSize2 = (int)CheckState.Checked;
                            }
                            else
                            {
                                LineFontSize0 = (int)CheckState.Checked;
                                LineFontSize1 = (int)CheckState.Unchecked;
                                LineFontSize2 = (int)CheckState.Unchecked;
                            }
                        }
                        else if (pair.Key == ItemLineDisplay)
                        {
                            LineDisplay = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemFont)
                        {
                            SelectFontValue = pair.Value;
                        }
                        else if (pair.Key == ItemFontSize)
                        {
                            // Only FontSize is read. DefaultFontSize and MaxFontSize are ignored
                            // on input because the getter derives both from this same value.
                            SelectFontSizeValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemWeight)
                        {
                            SelectWeightValue = pair.Value;
                        }
                        else if (pair.Key == ItemColor)
                        {
                            SelectColorValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemLines)
                        {
                            // As in the constructor, an empty Lines value throws before TextMode2
                            // is checked, so FontPriority alone then decides the mode.
                            SelectLines = int.Parse(pair.Value);
                            TextMode2 = (int)CheckState.Checked;
                        }
                        else if (pair.Key == ItemFontPriority)
                        {
                            // The FontPriority to TextMode mapping must stay the inverse of the
                            // getter's: 1 gives TextMode0, 2 gives TextMode1, and others give
                            // TextMode2.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == 1)
                            {
                                TextMode0 = (int)CheckState.Checked;
                                TextMode1 = (int)CheckState.Unchecked;
                                TextMode2 = (int)CheckState.Unchecked;
                            }
                            else if (tmp == 2)
                            {
                                TextMode0 = (int)CheckState.Unchecked;
                                TextMode1 = (int)CheckState.Checked;
                                TextMode2 = (int)CheckState.Unchecked;
                            }
                            else
                            {
                                TextMode0 = (int)CheckState.Unchecked;
                                TextMode1 = (int)CheckState.Unchecked;
                                TextMode2 = (int)CheckState.Checked;
                            }
                        }
                        else if (pair.Key == ItemDefault)
                        {
                            DefaultCheck = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemIsNumeric)
                        {
                            IsNumericCheck = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemColorManageCluster)
                        {
                            ColorManageCluster = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemToggleInput)
                        {
                            // ToggleInput 2, 1 and others give IsLine, IsToggle and IsRoll, the
                            // inverse of the getter's toggle value.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == 2)
                            {
                                IsLine = (int)CheckState.Checked;
                                IsToggle = (int)CheckState.Unchecked;
                                IsRoll = (int)CheckState.Unchecked;
                            }
                            else if (tmp == 1)
                            {
                                IsLine = (int)CheckState.Unchecked;
                                IsToggle = (int)CheckState.Checked;
                                IsRoll = (int)CheckState.Unchecked;
                            }
                            else
                            {
                                IsLine = (int)CheckState.Unchecked;
                                IsToggle = (int)CheckState.Unchecked;
                                IsRoll = (int)CheckState.Checked;
                            }
                        }
                        else if (pair.Key == ItemUseSelectGateway)
                        {
                            IsGatewaySelect = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemDisplay)
                        {
                            // An unknown display word leaves the current SelectDisplayValue, which
                            // here may come from an earlier assignment and not only the default.
                            if (pair.Value == "Items")
                            {
                                SelectDisplayValue = La.ItemDisplayItems;
                            }
                            else if (pair.Value == "ItemsAndLabels")
                            {
                                SelectDisplayValue = La.ItemDisplayItemsAndLabels;
                            }
                            else if (pair.Value == "Labels")
                            {
                                SelectDisplayValue = La.ItemDisplayLabels;
                            }
                        }
                        else if (pair.Key == ItemLocked)
                        {
                            LockedValue = pair.Value;
                        }
                        else if (pair.Key == ItemUseKeyboard)
                        {
                            // UseKeyboard 2 turns on label editing, 1 turns on the keyboard, and
                            // others turn both off. These are the same codes the getter writes
                            // from its autokeyboard value.
                            int tmp = int.Parse(pair.Value);
                            if (tmp == (int)CheckState.Indeterminate)
                            {
                                SelectUseKeyboardCheck = (int)CheckState.Unchecked;
                                SelectEditLabelCheck = (int)CheckState.Checked;
                            }
                            else if (tmp == (int)CheckState.Checked)
                            {
                                SelectUseKeyboardCheck = (int)CheckState.Checked;
                                SelectEditLabelCheck = (int)CheckState.Unchecked;
                            }
                            else
                            {
                                SelectUseKeyboardCheck = (int)CheckState.Unchecked;
                                SelectEditLabelCheck = (int)CheckState.Unchecked;
                            }
                        }
                        else if (pair.Key == ItemCanUseCustomKeypad)
                        {
                            // The raw flag text is kept until after the loop, where only "0" and
                            // "1" are recognised.
                            CanUseCustomKeypad = pair.Value;
                        }
                        else if (pair.Key == ItemCanUseCustomNumpad)
                        {
                            CanUseCustomNumpad = pair.Value;
                        }
                        else if (pair.Key == ItemInputRestriction)
                        {
                            SelectInputRestrictionValue = pair.Value;
                        }
                        else if (pair.Key == ItemProhibitedCharacters)
                        {
                            SelectProhibitedCharValue = pair.Value;
                        }
                        else if (pair.Key == ItemMaxLength)
                        {
                            // MaxLength is parsed as an int, and a failed parse keeps the previous
                            // SelectMaxValue.
                            SelectMaxValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemPaddingDirection)
                        {
                            SelectPaddingValue = pair.Value;
                        }
                        else if (pair.Key == ItemPaddingCharacter)
                        {
                            SelectPaddingCharValue = pair.Value;
                        }
                    }
                    catch { }
                }

                // The combination rules match the constructor's: "1"/"1" gives Type2, "1"/"0"
                // gives Type3, "0"/"1" gives Type4, and anything else gives Type1.
                if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType2;
                }
                else if (CanUseCustomKeypad == "1" && CanUseCustomNumpad == "0")
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType3;
                }
                else if (CanUseCustomKeypad == "0" && CanUseCustomNumpad == "1")
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType4;
                }
                else
                {
                    KeyboardTypeSelectValue = La.TxtKeyboardType1;
                }

                // These checks look for the literal "key=" anywhere in the raw text. When it is
                // absent, the value becomes "", even for PaddingDirection, whose constructor
                // default is "Left". Text written while the keyboard was off, or with
                // SelectMaxValue at 0, therefore clears these settings on assignment.
                if (!value.Contains(ItemPaddingCharacter + "="))
                {
                    SelectPaddingCharValue = "";
                }

                if (!value.Contains(ItemProhibitedCharacters + "="))
                {
                    SelectProhibitedCharValue = "";
                }

                if (!value.Contains(ItemPaddingDirection + "="))
                {
                    SelectPaddingValue = "";
                }
            }
        }

        /// <summary>
        /// RGB変換
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public string ColorToRGBwithCheck(string color)
        {
            // Only these fifteen exact, case-sensitive names are known. "red" or "#FF0000" fall
            // through to the string "false", which the getter treats as an invalid pin colour. The
            // result contains commas, so callers must double them before joining it into a list.
            if (color == "White")
            {
                return "255,255,255";
            }
            else if (color == "Gray")
            {
                return "125,125,125";
            }
            else if (color == "Black")
            {
                return "0,0,0";
            }
            else if (color == "LightYellow")
            {
                return "255,255,153";
            }
            else if (color == "Yellow")
            {
                return "255,255,0";
            }
            else if (color == "Orange")
            {
                return "255,153,0";
            }
            else if (color == "Red")
            {
                return "255,0,0";
            }
            else if (color == "Pink")
            {
                return "255,102,153";
            }
            else if (color == "VioletRed")
            {
                return "204,0,255";
            }
            else if (color == "Purple")
            {
                return "102,153,255";
            }
            else if (color == "Blue")
            {
                return "0,51,255";
            }
            else if (color == "LightBlue")
            {
                return "153,204,255";
            }
            else if (color == "LightGreen")
            {
                return "102,255,0";
            }
            else if (color == "Green")
            {
                return "0,102,0";
            }
            else if (color == "Brown")
            {
                return "153,102,0";
            }
            else
            {
                // The failure marker is the plain string "false", the same sentinel the
                // ParameterText getter returns.
                return "false";
            }
        }
    }
}
