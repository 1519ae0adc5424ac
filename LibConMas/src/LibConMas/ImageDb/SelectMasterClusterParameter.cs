/*
 * Holds the settings of a cluster that takes its value either from a master table or, in gateway
 * mode, from a URL with a token. It converts those settings to and from key=value parameter text
 * through ParseParameterText and MakeParameterText. The constructor and the ParameterText setter
 * read the same keys into properties, turning several stored codes into paired flags: gateway
 * mode, match type, font priority and single item mode. They also turn the keypad and numpad flags
 * into a keyboard type text from La. GetParametersArray, reached through the ParameterText getter,
 * turns the flags back into codes and picks which keys to write from the gateway, keyboard and
 * maximum length settings.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// Masterから参照入力クラスターの設定項目情報を保持する
    /// </summary>
    public class SelectMasterClusterParameter : ClusterParameter
    {
        /// <summary>
        /// ロック状態を保持する変数
        /// </summary>
        public string LockedValue;

        /// <summary>
        /// 言語ファイル
        /// </summary>
        private LanguageFile La = new LanguageFile();

        #region property
        /// <summary>
        /// GateWayModeを保持する変数
        /// </summary>
        public int GatewayMode0 { get; set; }

        /// <summary>
        /// GateWayModeを保持する変数
        /// </summary>
        public int GatewayMode1 { get; set; }

        /// <summary>
        /// URLを保持する変数
        /// </summary>
        public string URLValue { get; set; }

        /// <summary>
        /// TokenTextを保持する変数
        /// </summary>
        public string TokenTextValue { get; set; }

        /// <summary>
        /// Groupを保持する変数
        /// </summary>
        public string GroupValue { get; set; }

        /// <summary>
        /// GroupIndexを保持する変数
        /// </summary>
        public int? GroupIndexValue { get; set; }

        /// <summary>
        /// 行数を保持する変数
        /// </summary>
        public int SelectMasterLines { get; set; }

        /// <summary>
        /// 文字列印刷モードを保持する変数
        /// </summary>
        public int TextMode0 { get; set; }

        /// <summary>
        /// 数値設定モードを保持する変数
        /// </summary>
        public int TextMode1 { get; set; }

        /// <summary>
        /// 行数リテラル設定モードを保持する変数
        /// </summary>
        public int TextMode2 { get; set; }

        /// <summary>
        /// 部分一致検索からのデータ登録を許可するを保持する変数
        /// </summary>
        public int PartialMatch { get; set; }

        /// <summary>
        /// 前方一致検索からのデータ登録を許可するを保持する変数
        /// </summary>
        public int ExactMatch { get; set; }

        /// <summary>
        /// 項目間にレコードが存在しないとき、該当レコードなしのレコードを表示するを保持する変数
        /// </summary>
        public int DisplayNotFoundRecord { get; set; }

        /// <summary>
        /// 出力位置を保持する変数
        /// </summary>
        public string SelectMasterAlignValue { get; set; }

        /// <summary>
        /// 垂直方向の出力位置を保持する変数
        /// </summary>
        public string SelectMasterVerticalAlignValue { get; set; }

        /// <summary>
        /// フォントを保持する変数
        /// </summary>
        public string SelectMasterFontValue { get; set; }

        /// <summary>
        /// フォントサイズを保持する変数
        /// </summary>
        public int SelectMasterFontSizeValue { get; set; }

        /// <summary>
        /// 文字の太さを保持する変数
        /// </summary>
        public string SelectMasterWeightValue { get; set; }

        /// <summary>
        /// 文字色を保持する変数
        /// </summary>
        public string SelectMasterColorValue { get; set; }

        /// <summary>
        /// 自動フォントサイズ設定を保持する変数
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        /// <summary>
        /// 項目名を保持する
        /// </summary>
        public string SelectMasterDisplayValue { get; set; }

        /// <summary>
        /// 関連データの変更を許可するを保持する変数
        /// </summary>
        public int ChildEditable { get; set; }

        /// <summary>
        /// 直接入力を許可するを保持する変数
        /// </summary>
        public int DirectInput { get; set; }

        /// <summary>
        /// 独自キーボード、独自テンキーから入力するを保持する変数
        /// </summary>
        public int MasterUseKeyboardCheck { get; set; }

        /// <summary>
        /// シングルアイテムモードではないときのフラグを保持する変数
        /// </summary>
        public int NotSingleItemMode { get; set; }

        /// <summary>
        /// キーボードタイプを保持する変数
        /// </summary>
        public string KeyboardTypeMasterValue { get; set; }

        /// <summary>
        /// 入力制限を保持する変数
        /// </summary>
        public string MasterInputRestrictionValue { get; set; }

        /// <summary>
        /// 禁止文字を保持する変数
        /// </summary>
        public string MasterProhibitedCharValue { get; set; }

        /// <summary>
        /// 最大長を保持する変数
        /// </summary>
        public int MasterMaxValue { get; set; }

        /// <summary>
        /// 余白詰め方向を保持する変数
        /// </summary>
        public string MasterPaddingValue { get; set; }

        /// <summary>
        /// 余白詰め文字を保持する変数
        /// </summary>
        public string MasterPaddingCharValue { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectMasterClusterParameter(string inputParameter)
        {
            //自動フォントサイズ設定
            this.EnableAutoFontSize = 1;

            //パラメータを指定しないとき
            if (inputParameter == "")
            {
                // With no text, every setting gets a fixed value: master lookup rather than
                // gateway, partial matching, one line, the TextMode1 priority, a "-1" group with
                // no index and the first keyboard type text.
                this.GatewayMode0 = 1;
                this.GatewayMode1 = 0;
                this.Required = 0;
                this.SelectMasterLines = 1;
                this.SelectMasterAlignValue = "Left";
                this.SelectMasterVerticalAlignValue = "";
                this.SelectMasterFontValue = "Arial";
                this.SelectMasterFontSizeValue = 30;
                this.SelectMasterWeightValue = "Normal";
                this.SelectMasterColorValue = "Black";
                this.LockedValue = "";
                this.ChildEditable = 0;
                this.DirectInput = 0;
                this.URLValue = "";
                this.TokenTextValue = "";
                this.GroupValue = "-1";
                this.GroupIndexValue = null;
                this.TextMode0 = 0;
                this.TextMode1 = 1;
                this.TextMode2 = 0;
                this.SelectMasterTableId = "";
                this.SelectMasterTableName = "";
                this.SelectMasterFieldNo = "";
                this.SelectMasterFieldName = "";
                this.MasterUseKeyboardCheck = 0;
                this.MasterInputRestrictionValue = "None";
                this.MasterProhibitedCharValue = "";
                this.MasterMaxValue = 0;
                this.MasterPaddingValue = "Left";
                this.MasterPaddingCharValue = "";
                // KeyboardTypeMasterValue holds a display text from La, not a code.
                // CanUseCustomKeypad and CanUseCustomNumpad compare against the same texts when
                // writing, so Type1 writes both flags as "0".
                this.KeyboardTypeMasterValue = La.TxtKeyboardType1;
                this.PartialMatch = 1;
                this.ExactMatch = 0;
                this.NotSingleItemMode = 0;
                this.DisplayNotFoundRecord = 1;

                // Returning here skips the parsing loop and the keypad resolution at the end. That
                // resolution would give the same Type1 text anyway, because both flags would stay
                // "0".
                return;
            }

            //パラメータを取得できただけの項目
            this.SelectMasterLines = 1;
            // Only these fields get values before non-empty text is parsed. The others, such as
            // font, alignment, colour, ChildEditable, DirectInput and the TextMode flags, keep
            // their type defaults (0 or null) unless a key sets them. For example, text with
            // neither FontPriority nor Lines leaves all three TextMode flags at 0, and
            // FontPriorityValue then writes 2.
            this.URLValue = "";
            this.TokenTextValue = "";
            this.GatewayMode0 = 1;
            this.GatewayMode1 = 0;
            this.SelectMasterTableId = "";
            this.SelectMasterTableName = "";
            this.SelectMasterFieldNo = "";
            this.SelectMasterFieldName = "";
            this.PartialMatch = 1;
            this.ExactMatch = 0;
            this.DisplayNotFoundRecord = 1;

            // The two flags are kept as raw text and turned into one keyboard type only after the
            // loop, so their order in the text does not matter. A value other than "0" or "1" on
            // either key gives the Type1 text.
            string useCustomKeypad = "0";
            string useCustomNumpad = "0";

            this.SelectMasterVerticalAlignValue = "";
            this.GroupValue = "-1";
            this.GroupIndexValue = null;
            // Each pair's key is compared with the Item names in turn. An unknown key matches
            // nothing and is ignored, and a later pair for the same key overwrites an earlier one.
            foreach (var parameter in ParseParameterText(inputParameter))
            {
                // Each pair is handled inside its own try block, so a value that int.Parse or
                // DecryptString rejects leaves that property as it was, and parsing goes on with
                // the next pair. For example, FontSize="abc" keeps the previous font size.
                try
                {
                    if (parameter.Key == ItemRequired)
                    {
                        Required = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemGatewayMode)
                    {
                        // GatewayMode 1 selects the gateway and any other number selects master
                        // lookup, so GatewayMode0 and GatewayMode1 are always set as an opposite
                        // pair.
                        if (int.Parse(parameter.Value) == 1)
                        {
                            this.GatewayMode0 = 0;
                            this.GatewayMode1 = 1;
                        }
                        else
                        {
                            this.GatewayMode0 = 1;
                            this.GatewayMode1 = 0;
                        }
                    }
                    else if (parameter.Key == ItemURLToOpen)
                    {
                        this.URLValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemTokenText)
                    {
                        // The token is stored encrypted in the text and held decrypted in
                        // TokenTextValue. GetParametersArray encrypts it again with the same
                        // encryptKey.
                        this.TokenTextValue = LibConMasConfig.DecryptString(parameter.Value, encryptKey);
                    }
                    else if (parameter.Key == ItemGroup)
                    {
                        this.GroupValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemGroupIndex)
                    {
                        // An empty GroupIndex sets the index to null instead of letting int.Parse
                        // throw and leaving the old value.
                        if (!string.IsNullOrEmpty(parameter.Value))
                        {
                            this.GroupIndexValue = int.Parse(parameter.Value);
                        }
                        else
                        {
                            this.GroupIndexValue = null;
                        }
                    }
                    else if (parameter.Key == ItemAlign)
                    {
                        this.SelectMasterAlignValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemVerticalAlignment)
                    {
                        // Stored codes "0", "1" and "2" become Top, Center and Bottom. Anything
                        // else becomes an empty string, which VerticalAlignmentValue later writes
                        // back as "0".
                        if (parameter.Value == "0")
                        {
                            this.SelectMasterVerticalAlignValue = "Top";
                        }
                        else if (parameter.Value == "2")
                        {
                            this.SelectMasterVerticalAlignValue = "Bottom";
                        }
                        else if (parameter.Value == "1")
                        {
                            this.SelectMasterVerticalAlignValue = "Center";
                        }
                        else
                        {
                            this.SelectMasterVerticalAlignValue = "";
                        }
                    }
                    else if (parameter.Key == ItemSearchMatchType)
                    {
                        // SearchMatchType 1 sets ExactMatch and every other number sets
                        // PartialMatch. The two flags are always set as an opposite pair.
                        if (int.Parse(parameter.Value) == 1)
                        {
                            PartialMatch = 0;
                            ExactMatch = 1;
                        }
                        else
                        {
                            PartialMatch = 1;
                            ExactMatch = 0;
                        }
                    }
                    else if (parameter.Key == ItemDisplayNotFoundRecord)
                    {
                        // DisplayNotFoundRecord keeps whatever number is stored, not only 0 or 1,
                        // and GetParametersArray writes it back unchanged.
                        DisplayNotFoundRecord = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemFont)
                    {
                        this.SelectMasterFontValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemFontSize)
                    {
                        // The font size is read only from this key; the DefaultFontSize key that
                        // GetParametersArray also writes is never read here.
                        this.SelectMasterFontSizeValue = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemWeight)
                    {
                        this.SelectMasterWeightValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemColor)
                    {
                        this.SelectMasterColorValue = ColorToString(parameter.Value);
                    }
                    else if (parameter.Key == ItemEnableAutoFontSize)
                    {
                        EnableAutoFontSize = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemLocked)
                    {
                        // LockedValue is kept as raw text and written back unchanged under Locked.
                        this.LockedValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemMasterTableId)
                    {
                        this.SelectMasterTableId = parameter.Value;
                    }
                    else if (parameter.Key == ItemMasterTableName)
                    {
                        this.SelectMasterTableName = parameter.Value;
                    }
                    else if (parameter.Key == ItemMasterFieldNo)
                    {
                        this.SelectMasterFieldNo = parameter.Value;
                    }
                    else if (parameter.Key == ItemMasterFieldName)
                    {
                        this.SelectMasterFieldName = parameter.Value;
                    }
                    else if (parameter.Key == ItemLines)
                    {
                        // Reading a Lines value also switches TextMode2 on. GetParametersArray
                        // writes FontPriority before Lines, so when the pairs arrive in that order
                        // FontPriority sets all three modes first, and a non-empty Lines then
                        // turns TextMode2 on again. An empty Lines fails int.Parse and changes
                        // neither the line count nor the mode.
                        this.SelectMasterLines = int.Parse(parameter.Value);
                        this.TextMode2 = 1;
                    }
                    else if (parameter.Key == ItemChildEditable)
                    {
                        this.ChildEditable = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemSingleItemMode)
                    {
                        // SingleItemMode is held as its opposite: 0 sets NotSingleItemMode to 1,
                        // and any other number sets it to 0.
                        if (int.Parse(parameter.Value) == 0)
                        {
                            this.NotSingleItemMode = 1;
                        }
                        else
                        {
                            this.NotSingleItemMode = 0;
                        }
                    }
                    else if (parameter.Key == ItemDirectInput)
                    {
                        // In gateway mode this value is kept here, but GetParametersArray writes
                        // "0" for DirectInput there regardless of it.
                        this.DirectInput = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemFontPriority)
                    {
                        // FontPriority 1 and 2 select TextMode0 and TextMode1; 0 or any other
                        // number selects TextMode2. Exactly one of the three flags ends up 1.
                        int target = int.Parse(parameter.Value);
                        if (target == 1)
                        {
                            this.TextMode0 = 1;
                            this.TextMode1 = 0;
                            this.TextMode2 = 0;
                        }
                        else if (target == 2)
                        {
                            this.TextMode0 = 0;
                            this.TextMode1 = 1;
                            this.TextMode2 = 0;
                        }
                        else
                        {
                            this.TextMode0 = 0;
                            this.TextMode1 = 0;
                            this.TextMode2 = 1;
                        }
                    }
                    else if (parameter.Key == ItemUseKeyboard)
                    {
                        // UseKeyboard 1 turns the custom keyboard check on. Two, zero or any other
                        // number turns it off. The flag is written back as 1 or 0, so a stored 2
                        // comes back as 0.
                        int target = int.Parse(parameter.Value);
                        if (target == 2)
                        {
                            this.MasterUseKeyboardCheck = 0;
                        }
                        else if (target == 1)
                        {
                            this.MasterUseKeyboardCheck = 1;
                        }
                        else
                        {   // 未指定の場合
                            this.MasterUseKeyboardCheck = 0;
                        }
                    }
                    else if (parameter.Key == ItemCanUseCustomKeypad)
                    {
                        // The keypad and numpad values are only collected here;
                        // KeyboardTypeMasterValue is set from them after the loop.
                        useCustomKeypad = parameter.Value;
                    }
                    else if (parameter.Key == ItemCanUseCustomNumpad)
                    {
                        useCustomNumpad = parameter.Value;
                    }
                    else if (parameter.Key == ItemInputRestriction)
                    {  // MEMO19 入力制限
                        this.MasterInputRestrictionValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemProhibitedCharacters)
                    {  // MEMO20 禁止文字
                        this.MasterProhibitedCharValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemMaxLength)
                    {  // MEMO21 最大長
                        // MasterMaxValue decides on write whether the padding keys are emitted: a
                        // value of 0 or below leaves them out.
                        this.MasterMaxValue = int.Parse(parameter.Value);
                    }
                    else if (parameter.Key == ItemPaddingDirection)
                    {  // MEMO22 余白詰め
                        this.MasterPaddingValue = parameter.Value;
                    }
                    else if (parameter.Key == ItemPaddingCharacter)
                    {  // MEMO23 余白詰め文字
                        this.MasterPaddingCharValue = parameter.Value;
                    }
                }
                catch
                {
                }
            }

            // The two flags map to four keyboard type texts: 1/1 to Type2, 1/0 to Type3, 0/1 to
            // Type4, and every other pair, including missing keys, to Type1. CanUseCustomKeypad
            // and CanUseCustomNumpad reverse this mapping on write.
            if (useCustomKeypad == "1" && useCustomNumpad == "1")
            {
                this.KeyboardTypeMasterValue = La.TxtKeyboardType2;
            }
            else if (useCustomKeypad == "1" && useCustomNumpad == "0")
            {
                this.KeyboardTypeMasterValue = La.TxtKeyboardType3;
            }
            else if (useCustomKeypad == "0" && useCustomNumpad == "1")
            {
                this.KeyboardTypeMasterValue = La.TxtKeyboardType4;
            }
            else
            {
                this.KeyboardTypeMasterValue = La.TxtKeyboardType1;
            }
        }

        /// <summary>
        /// 垂直方向のフラグを保持するプロパティ
        /// </summary>
        private string VerticalAlignmentValue
        {
            get
            {
                // Converts the alignment name back to its stored code. An empty or unknown name
                // gives "0", so a cluster read with no VerticalAlignment key is written back as
                // Top.
                if (this.SelectMasterVerticalAlignValue == "Top")
                {
                    return "0";
                }
                else if (this.SelectMasterVerticalAlignValue == "Center")
                {
                    return "1";
                }
                else if (this.SelectMasterVerticalAlignValue == "Bottom")
                {
                    return "2";
                }
                else
                {
                    return "0";
                }
            }
        }
        /// <summary>
        /// テキストプロパティ(優先するものに合わせてプロパティを変更させるため)を保持するプロパティ
        /// </summary>
        private int FontPriorityValue
        {
            get
            {
                // TextMode2 is tested first, so it wins when more than one flag is 1. When no flag
                // is set, the result falls to 2, the same code as TextMode1. Example: flags 0, 0,
                // 0 give 2, which reads back as TextMode1 = 1.
                if (this.TextMode2 == 1)
                {
                    return 0;
                }
                else if (this.TextMode0 == 1)
                {
                    return 1;
                }
                else if (this.TextMode1 == 1)
                {
                    return 2;
                }
                return 2;
            }
        }

        /// <summary>
        /// 行数に表示しているタイプの変数を保持するプロパティ
        /// </summary>
        private string LinesValue
        {
            get
            {
                // The line count is written only while TextMode2 is on. Otherwise an empty value
                // is written, which the readers fail to parse and so ignore.
                if (TextMode2 == 1)
                {
                    return this.SelectMasterLines.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 独自キーボード入力を保持するプロパティ
        /// </summary>
        private string CanUseCustomKeypad
        {
            get
            {
                // Type2 (both) and Type3 (keypad only) report the keypad as usable; Type1 and
                // Type4 give "0".
                if (KeyboardTypeMasterValue == La.TxtKeyboardType2 ||
                    KeyboardTypeMasterValue == La.TxtKeyboardType3)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
        }

        /// <summary>
        /// 独自テンキー入力を可能とする
        /// </summary>
        private string CanUseCustomNumpad
        {
            get
            {
                // Type2 (both) and Type4 (numpad only) report the numpad as usable, so with Type1
                // both getters return "0".
                if (KeyboardTypeMasterValue == La.TxtKeyboardType2 ||
                    KeyboardTypeMasterValue == La.TxtKeyboardType4)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
        }

        /// <summary>
        /// テーブルIDを保持
        /// </summary>
        public string SelectMasterTableId { get; set; }

        /// <summary>
        /// テーブル名を保持
        /// </summary>
        public string SelectMasterTableName { get; set; }

        /// <summary>
        /// フィールド番号を保持
        /// </summary>
        public string SelectMasterFieldNo { get; set; }

        /// <summary>
        /// フィールド名を保持
        /// </summary>
        public string SelectMasterFieldName { get; set; }


        /// <summary>
        /// クラスター種別のプロパティ
        /// </summary>
        public override ClusterType ClusterType
        {
            get
            {
                // A fixed tag that marks these parameters as belonging to a SelectMaster cluster.
                return ClusterType.SelectMaster;
            }
        }

        /// <summary>
        /// すべてのプロパティをパラメータ配列に変換する
        /// </summary>
        /// <returns>パラメータ配列</returns>
        private object[] GetParametersArray()
        {
            //GroupIndex
            string groupIndex = "";
            // GroupIndex is written only when a group is chosen. A GroupValue of "-1" or empty
            // writes an empty index even when GroupIndexValue holds a number; for example, group
            // "-1" with index 3 writes "". A null index also writes empty.
            if (this.GroupIndexValue != null)
            {
                groupIndex = this.GroupIndexValue.ToString();
            }
            if (GroupValue == "-1" || string.IsNullOrEmpty(GroupValue))
            {
                groupIndex = "";
            }

            //ゲートウェイモード
            string useGateway = "0";
            string urlValue = "";
            string encryptToken = "";
            string tableId = "";
            string tableName = "";
            // In gateway mode the URL and token are written and the master table id and name are
            // written empty; in master mode it is the other way round. The field number and name
            // are written in both modes.
            if (this.GatewayMode1 == 1)
            {
                useGateway = "1";
                urlValue = this.URLValue;
                if (!string.IsNullOrEmpty(this.TokenTextValue))
                {
                    // Only a non-empty token is encrypted; an empty one is written as an empty
                    // string.
                    encryptToken = LibConMasConfig.EncryptString(this.TokenTextValue, encryptKey);
                }
            }
            else
            {
                tableId = this.SelectMasterTableId;
                tableName = this.SelectMasterTableName;
            }
            // The list alternates key and value. ((NotSingleItemMode - 1) * -1) turns 1 into 0 and
            // 0 into 1, undoing the inversion made when reading. The font size is written twice,
            // under FontSize and DefaultFontSize. Values go in as ints or strings, as they are
            // held.
            var paramlist = new System.Collections.Generic.List<object>() {
                            ItemRequired, Required,
                            ItemGatewayMode, useGateway,
                            ItemURLToOpen, urlValue,
                            ItemTokenText, encryptToken,
                            ItemFontPriority, FontPriorityValue,
                            ItemLines, LinesValue,
                            ItemChildEditable, ChildEditable,
                            ItemSingleItemMode, ((NotSingleItemMode - 1) * -1),
                            ItemMasterTableId, tableId,
                            ItemMasterTableName, tableName,
                            ItemMasterFieldNo, SelectMasterFieldNo,
                            ItemMasterFieldName, SelectMasterFieldName,
                            ItemAlign, SelectMasterAlignValue,
                            ItemVerticalAlignment, VerticalAlignmentValue,
                            ItemFont, SelectMasterFontValue,
                            ItemFontSize, SelectMasterFontSizeValue,
                            ItemDefaultFontSize, SelectMasterFontSizeValue,
                            ItemWeight, SelectMasterWeightValue,
                            ItemColor, SelectMasterColorValue,
                            ItemEnableAutoFontSize, EnableAutoFontSize,
                            ItemUseKeyboard, this.MasterUseKeyboardCheck,};

            // The input restriction keys are written only when the custom keyboard or direct input
            // is on. Otherwise they are absent, and reading the text back through the setter
            // clears the padding and prohibited-character fields.
            if (this.MasterUseKeyboardCheck > 0 || this.DirectInput > 0)
            {
                paramlist.Add(ItemCanUseCustomKeypad);
                paramlist.Add(this.CanUseCustomKeypad);
                paramlist.Add(ItemCanUseCustomNumpad);
                paramlist.Add(this.CanUseCustomNumpad);
                paramlist.Add(ItemInputRestriction);
                paramlist.Add(this.MasterInputRestrictionValue);
                paramlist.Add(ItemProhibitedCharacters);
                paramlist.Add(this.MasterProhibitedCharValue);
                paramlist.Add(ItemMaxLength);
                paramlist.Add(this.MasterMaxValue);
                // The padding keys follow only a positive maximum length. Example: MaxLength 0
                // with DirectInput 1 writes MaxLength=0 but no PaddingDirection, so reading that
                // text back sets MasterPaddingValue to an empty string.
                if (0 < this.MasterMaxValue)
                {
                    // MEMO22 余白詰め
                    paramlist.Add(ItemPaddingDirection);
                    paramlist.Add(this.MasterPaddingValue);
                    // MEMO23 余白詰め文字
                    paramlist.Add(ItemPaddingCharacter);
                    paramlist.Add(this.MasterPaddingCharValue);
                }
            }

            //前方検索かどうか
            string exactMatch = "0";
            // ExactMatch is reduced to "1" or "0". PartialMatch is not written, because reading
            // derives it as the opposite.
            if (ExactMatch == 1)
            {
                exactMatch = "1";
            }

            // DisplayNotFoundRecord is written in both modes, before the mode-dependent keys.
            paramlist.Add(ItemDisplayNotFoundRecord);
            paramlist.Add(DisplayNotFoundRecord);

            // Master mode writes the match type and the DirectInput property as it is.
            if (this.GatewayMode0 == 1)
            {
                paramlist.Add(ItemSearchMatchType);
                paramlist.Add(exactMatch);

                paramlist.Add(ItemDirectInput);
                paramlist.Add(DirectInput);
            }

            // Gateway mode always writes GatewayMethod "1" and DirectInput "0", then the group
            // name and the index worked out above.
            if (this.GatewayMode1 == 1)
            {
                paramlist.Add(ItemGatewayMethod);
                paramlist.Add("1");

                paramlist.Add(ItemDirectInput);
                paramlist.Add("0");

                paramlist.Add(ItemGroup);
                paramlist.Add(this.GroupValue);

                paramlist.Add(ItemGroupIndex);
                paramlist.Add(groupIndex);
            }

            // Locked is written last, after all mode-dependent keys.
            paramlist.Add(ItemLocked);
            paramlist.Add(this.LockedValue);

            return paramlist.ToArray();
        }

        /// <summary>
        /// すべてのプロパティを文字列の説明文に変換するプロパティ
        /// </summary>
        public override string ParameterText
        {
            get
            {
                //テーブルIDが空欄の場合はテーブル名を空にする
                if (string.IsNullOrEmpty(SelectMasterTableId))
                {
                    // Reading ParameterText changes the object: an empty table id clears the
                    // stored table name, and an empty field number clears the field name, so the
                    // properties change as well as the text.
                    SelectMasterTableName = "";
                }
                //フィールド番号が空欄の場合はフィールド名を空にする
                if (string.IsNullOrEmpty(SelectMasterFieldNo))
                {
                    SelectMasterFieldName = "";
                }

                // The array is built after that clean-up, so the cleared names are written as
                // empty strings.
                return MakeParameterText(GetParametersArray());
            }
            set
            {
                // Unlike the constructor, the setter starts from the current values. Only vertical
                // alignment, ChildEditable, the keyboard type and the padding and
                // prohibited-character fields are reset when their keys are missing. Every other
                // property keeps what it held before if its key is absent.
                string useCustomKeypad = "0";
                string useCustomNumpad = "0";

                this.SelectMasterVerticalAlignValue = "";
                // Records whether a ChildEditable pair was read. It is set only after int.Parse
                // succeeds, so an unparsable value also counts as missing and ChildEditable falls
                // to 0.
                bool childEditableFlag = false;
                foreach (var parameter in ParseParameterText(value))
                {
                    try
                    {
                        // Each key below is decoded just as in the constructor, so a change to one
                        // mapping has to be made in both places for the two readers to agree.
                        if (parameter.Key == ItemRequired)
                        {
                            Required = int.Parse(parameter.Value);
                        }
                        else if (parameter.Key == ItemGatewayMode)
                        {
                            if (int.Parse(parameter.Value) == 1)
                            {
                                this.GatewayMode0 = 0;
                                this.GatewayMode1 = 1;
                            }
                            else
                            {
                                this.GatewayMode0 = 1;
                                this.GatewayMode1 = 0;
                            }
                        }
                        else if (parameter.Key == ItemURLToOpen)
                        {
                            this.URLValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemTokenText)
                        {
                            this.TokenTextValue = LibConMasConfig.DecryptString(parameter.Value, encryptKey);
                        }
                        else if (parameter.Key == ItemGroup)
                        {
                            this.GroupValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemGroupIndex)
                        {
                            if (!string.IsNullOrEmpty(parameter.Value))
                            {
                                this.GroupIndexValue = int.Parse(parameter.Value);
                            }
                            else
                            {
                                this.GroupIndexValue = null;
                            }
                        }
                        else if (parameter.Key == ItemAlign)
                        {
                            this.SelectMasterAlignValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemVerticalAlignment)
                        {
                            if (parameter.Value == "0")
                            {
                                this.SelectMasterVerticalAlignValue = "Top";
                            }
                            else if (parameter.Value == "2")
                            {
                                this.SelectMasterVerticalAlignValue = "Bottom";
                            }
                            else if (parameter.Value == "1")
                            {
                                this.SelectMasterVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.SelectMasterVerticalAlignValue = "";
                            }
                        }
                        else if (parameter.Key == ItemSearchMatchType)
                        {
                            if (int.Parse(parameter.Value) == 1)
                            {
                                PartialMatch = 0;
                                ExactMatch = 1;
                            }
                            else
                            {
                                PartialMatch = 1;
                                ExactMatch = 0;
                            }
                        }
                        else if (parameter.Key == ItemDisplayNotFoundRecord)
                        {
                            DisplayNotFoundRecord = int.Parse(parameter.Value);
                        }
                        else if (parameter.Key == ItemFont)
                        {
                            this.SelectMasterFontValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemFontSize)
                        {
                            this.SelectMasterFontSizeValue = int.Parse(parameter.Value);
                        }
                        else if (parameter.Key == ItemWeight)
                        {
                            this.SelectMasterWeightValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemColor)
                        {
                            this.SelectMasterColorValue = ColorToString(parameter.Value);
                        }
                        else if (parameter.Key == ItemEnableAutoFontSize)
                        {
                            EnableAutoFontSize = int.Parse(parameter.Value);
                        }
                        else if (parameter.Key == ItemLocked)
                        {
                            this.LockedValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemMasterTableId)
                        {
                            this.SelectMasterTableId = parameter.Value;
                        }
                        else if (parameter.Key == ItemMasterTableName)
                        {
                            this.SelectMasterTableName = parameter.Value;
                        }
                        else if (parameter.Key == ItemMasterFieldNo)
                        {
                            this.SelectMasterFieldNo = parameter.Value;
                        }
                        else if (parameter.Key == ItemMasterFieldName)
                        {
                            this.SelectMasterFieldName = parameter.Value;
                        }
                        else if (parameter.Key == ItemLines)
                        {
                            // As in the constructor, a parsed Lines value also turns TextMode2 on,
                            // and its effect depends on whether it comes after FontPriority in the
                            // text.
                            this.SelectMasterLines = int.Parse(parameter.Value);
                            this.TextMode2 = 1;
                        }
                        else if (parameter.Key == ItemChildEditable)
                        {
                            this.ChildEditable = int.Parse(parameter.Value);
                            // Set only after the parse above has succeeded.
                            childEditableFlag = true;
                        }
                        else if (parameter.Key == ItemSingleItemMode)
                        {
                            if (int.Parse(parameter.Value) == 0)
                            {
                                this.NotSingleItemMode = 1;
                            }
                            else
                            {
                                this.NotSingleItemMode = 0;
                            }
                        }
                        else if (parameter.Key == ItemDirectInput)
                        {
                            this.DirectInput = int.Parse(parameter.Value);
                        }
                        else if (parameter.Key == ItemFontPriority)
                        {
                            int target = int.Parse(parameter.Value);
                            if (target == 1)
                            {
                                this.TextMode0 = 1;
                                this.TextMode1 = 0;
                                this.TextMode2 = 0;
                            }
                            else if (target == 2)
                            {
                                this.TextMode0 = 0;
                                this.TextMode1 = 1;
                                this.TextMode2 = 0;
                            }
                            else
                            {
                                this.TextMode0 = 0;
                                this.TextMode1 = 0;
                                this.TextMode2 = 1;
                            }
                        }
                        else if (parameter.Key == ItemUseKeyboard)
                        {
                            int target = int.Parse(parameter.Value);
                            if (target == 2)
                            {
                                this.MasterUseKeyboardCheck = 0;
                            }
                            else if (target == 1)
                            {
                                this.MasterUseKeyboardCheck = 1;
                            }
                            else
                            {   // デフォルトはOFF
                                this.MasterUseKeyboardCheck = 0;
                            }
                        }
                        else if (parameter.Key == ItemCanUseCustomKeypad)
                        {
                            // As in the constructor, the keypad and numpad values are only
                            // collected here and resolved after the loop.
                            useCustomKeypad = parameter.Value;
                        }
                        else if (parameter.Key == ItemCanUseCustomNumpad)
                        {
                            useCustomNumpad = parameter.Value;
                        }
                        else if (parameter.Key == ItemInputRestriction)
                        {  // MEMO19 入力制限
                            this.MasterInputRestrictionValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemProhibitedCharacters)
                        {  // MEMO20 禁止文字
                            this.MasterProhibitedCharValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemMaxLength)
                        {  // MEMO21 最大長
                            this.MasterMaxValue = int.Parse(parameter.Value);
                        }
                        else if (parameter.Key == ItemPaddingDirection)
                        {  // MEMO22 余白詰め
                            this.MasterPaddingValue = parameter.Value;
                        }
                        else if (parameter.Key == ItemPaddingCharacter)
                        {  // MEMO23 余白詰め文字
                            this.MasterPaddingCharValue = parameter.Value;
                        }
                    }
                    catch
                    {
                    }
                }
                // ChildEditable is the only numeric setting reset to 0 when its key is missing or
                // unparsable.
                if (!childEditableFlag)
                {
                    ChildEditable = 0;
                }

                // Same four-way mapping as the constructor; missing keys give Type1, so text
                // without the input restriction block always resets the keyboard type.
                if (useCustomKeypad == "1" && useCustomNumpad == "1")
                {
                    this.KeyboardTypeMasterValue = La.TxtKeyboardType2;
                }
                else if (useCustomKeypad == "1" && useCustomNumpad == "0")
                {
                    this.KeyboardTypeMasterValue = La.TxtKeyboardType3;
                }
                else if (useCustomKeypad == "0" && useCustomNumpad == "1")
                {
                    this.KeyboardTypeMasterValue = La.TxtKeyboardType4;
                }
                else
                {
                    this.KeyboardTypeMasterValue = La.TxtKeyboardType1;
                }
                // These three fields are cleared when the raw text does not contain the key
                // followed by "=". This is a substring test on the whole text, not on the parsed
                // keys. Example: text written with MaxLength 0 has no PaddingCharacter key, so
                // MasterPaddingCharValue becomes empty.
                if (!value.Contains(ItemPaddingCharacter + "="))
                {
                    MasterPaddingCharValue = "";
                }
                // Prohibited characters are written only inside the keyboard or direct-input
                // block, so text written with both off clears them here.
                if (!value.Contains(ItemProhibitedCharacters + "="))
                {
                    MasterProhibitedCharValue = "";
                }
                // The padding direction becomes an empty string, not the "Left" that the
                // constructor sets when it is given empty text.
                if (!value.Contains(ItemPaddingDirection + "="))
                {
                    MasterPaddingValue = "";
                }
            }
        }

        /// <summary>
        /// LibConMasConfigの暗号キー
        /// </summary>
        public static string encryptKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// 必須入力プロパティ
        /// </summary>
        public static readonly string ItemRequired = "Required";

        /// <summary>
        /// 出力位置プロパティ
        /// </summary>
        public static readonly string ItemAlign = "Align";

        /// <summary>
        /// 垂直方向の出力位置プロパティ
        /// </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";

        /// <summary>
        /// フォントプロパティ
        /// </summary>
        public static readonly string ItemFont = "Font";

        /// <summary>
        /// フォントサイズプロパティ
        /// </summary>
        public static readonly string ItemFontSize = "FontSize";

        /// <summary>
        /// デフォルトのフォントサイズプロパティ
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";

        /// <summary>
        /// 文字色プロパティ
        /// </summary>
        public static readonly string ItemColor = "Color";

        /// <summary>
        /// 自動フォントサイズ設定プロパティ
        /// </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";

        /// <summary>
        /// 行数プロパティ
        /// </summary>
        public static readonly string ItemLines = "Lines";

        /// <summary>
        /// キャラクターの太さのプロパティ
        /// </summary>
        public static readonly string ItemWeight = "Weight";

        /// <summary>
        /// ロック状態プロパティ
        /// </summary>
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// フォント優先プロパティ
        /// </summary>
        public static readonly string ItemFontPriority = "FontPriority";

        /// <summary>
        /// 関連データの変更を許可するプロパティ
        /// </summary>
        public static readonly string ItemChildEditable = "ChildEditable";

        /// <summary>
        /// 直接入力を許可するプロパティ
        /// </summary>
        public static readonly string ItemDirectInput = "DirectInput";

        /// <summary>
        /// シングルアイテムモードプロパティ
        /// </summary>
        public static readonly string ItemSingleItemMode = "SingleItemMode";

        /// <summary>
        /// 部分一致検索からのデータ登録を許可するプロパティ
        /// </summary>
        public static readonly string ItemSearchMatchType = "SearchMatchType";

        /// <summary>
        /// 項目間にレコードが存在しないとき、該当レコードなしのレコードを表示するプロパティ
        /// </summary>
        public static readonly string ItemDisplayNotFoundRecord = "DisplayNotFoundRecord";

        /// <summary>
        /// ゲートウェイモードプロパティ
        /// </summary>
        public static readonly string ItemGatewayMode = "GatewayMode";

        /// <summary>
        /// 開くURLのプロパティ
        /// </summary>
        public static readonly string ItemURLToOpen = "URLToOpen";

        /// <summary>
        /// URLに送られるトークンテキストのプロパティ
        /// </summary>
        public static readonly string ItemTokenText = "TokenText";

        /// <summary>
        /// ゲートウェイメソッドプロパティ
        /// </summary>
        public static readonly string ItemGatewayMethod = "GatewayMethod";

        /// <summary>
        /// 主テーブルIDプロパティ
        /// </summary>
        public static readonly string ItemMasterTableId = "MasterTableId";

        /// <summary>
        /// 主テーブル名プロパティ
        /// </summary>
        public static readonly string ItemMasterTableName = "MasterTableName";

        /// <summary>
        /// 主フィールド番号プロパティ
        /// </summary>
        public static readonly string ItemMasterFieldNo = "MasterFieldNo";

        /// <summary>
        /// 主フィールド名プロパティ
        /// </summary>
        public static readonly string ItemMasterFieldName = "MasterFieldName";

        /// <summary>
        /// グループ化するDB登録済みクラスタ名プロパティ
        /// </summary>
        public static readonly string ItemGroup = "Group";

        /// <summary>
        /// グループ化のうち、自データの順番設定プロパティ
        /// </summary>
        public static readonly string ItemGroupIndex = "GroupIndex";

        /// <summary>
        /// 独自キーボード、独自テンキーから入力するかプロパティ
        /// </summary>
        public static readonly string ItemUseKeyboard = "UseKeyboard";

        /// <summary>
        /// MEMO19 入力制限プロパティ
        /// </summary>
        public static readonly string ItemInputRestriction = "InputRestriction";

        /// <summary>
        /// MEMO20 禁止文字プロパティ
        /// </summary>
        public static readonly string ItemProhibitedCharacters = "ProhibitedCharacters";

        /// <summary>
        /// MEMO21 最大長プロパティ
        /// </summary>
        public static readonly string ItemMaxLength = "MaxLength";

        /// <summary>
        /// MEMO22 余白詰めプロパティ
        /// </summary>
        public static readonly string ItemPaddingDirection = "PaddingDirection";

        /// <summary>
        /// MEMO23 余白詰め文字プロパティ
        /// </summary>
        public static readonly string ItemPaddingCharacter = "PaddingCharacter";

        /// <summary>
        /// 独自キーボード入力を可能とするかプロパティ
        /// </summary>
        public static readonly string ItemCanUseCustomKeypad = "CanUseCustomKeypad";

        /// <summary>
        /// 独自テンキー入力を可能とするかプロパティ
        /// </summary>
        public static readonly string ItemCanUseCustomNumpad = "CanUseCustomNumpad";
    }
}
