/*
 * Holds the settings of a numeric input field and moves them to and from parameter text whose keys
 * are the Item constants below. The constructor and the ParameterText setter both fill the
 * properties from the pairs that ParseParameterText yields. Along the way they map stored codes
 * (vertical alignment digits, keypad numbers, escaped terminators) to the names the properties
 * keep. The ParameterText getter runs the other way: it picks a literal value or a cluster
 * reference for each limit, rounds the limits and checks them against the decimal count and one
 * another, shows a message box on the first failure and returns the text "false", and otherwise
 * passes every key and value to MakeParameterText. Because the getter writes rounded limits and
 * blanked styles back into the properties, reading it changes the object's state.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace LibConMas.ImageDb
{
    /// <summary>
    /// Each limit (minimum, maximum, allowed minimum, allowed maximum) is kept twice, as a literal
    /// string and as a cluster reference, with an int flag choosing which one counts: 0 for the
    /// literal and 1 for the cluster. Only the chosen half is ever written out.
    /// </summary>
    public class InputNumericClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Defaults are assigned first, then every parsed pair overwrites its property, so any key
        /// missing from inputParameter keeps the default set here. Unlike the ParameterText setter,
        /// no Contains checks follow the loop. So a text holding AllowMinCanUse=1 with no
        /// AllowMinValue or AllowMinCluster key leaves INUseAllowMinValue at 1 here, while the
        /// setter would force it back to 0.
        /// </summary>
        public InputNumericClusterParameter(string inputParameter)
        {
            // Auto font sizing starts switched on, while keypad and terminator handling start off;
            // the TerminationCode default of "" stays in place unless a recognised escape is
            // parsed.
            this.EnableAutoFontSize = 1;//デフォルト値を1に変更
            this.KeypadMode = 0;
            this.TerminationMode = 0;
            TerminationCode = "";

            //フォーカスが外れた際のチェック項目
            this.Required = 0;
            //最小値
            this.MinimumValue = "-999999999";

            //最大値
            this.MaximumValue = "999999999";

            // Both cluster references start empty with their flags at 0, so the literal limits of
            // -999999999 and 999999999 apply until a Maximum, MaxCluster, Minimum or MinCluster
            // key says otherwise.
            this.MinCluster = "";
            this.MaxCluster = "";
            this.CheckMaxCluster = 0;
            this.CheckMinCluster = 0;
            this.DefaultValue = 0;
            this.Decimal = 0;

            this.TruncateZeroMode = 0;

            //表示および入力項目
            //入力項目：配置
            this.InputNumericAlignValue = "Center";

            //入力項目：上下
            this.InputNumericVerticalAlignValue = "";

            //通常の数字の時は","を使わない
            this.IsInputNumericComma = 0; //通常の数字の時は","を使わない
            // Prefix and suffix start empty; the setter later forces them back to empty when their
            // keys are missing, so both paths agree on an absent key.
            this.InputNumericPrefix = "";
            this.InputNumericSuffix = "";
            //入力項目内のフォント
            this.InputNumericFontValue = "Arial";

            //入力項目内のフォントサイズ
            this.InputNumericFontSizeValue = 30;

            //入力項目内のフォントの太さ
            this.InputNumericWeightValue = "Normal";

            //入力項目内のフォントの色
            this.InputNumericColorValue = "Black";

            // LockedValue is copied as raw text in both directions with no conversion.
            LockedValue = "";

            //最小値（状態等制御）
            this.INUseAllowMinValue = 0;
            // The allowed-minimum styling group is off (INUseAllowMinValue 0) with its own
            // defaults: white background, Arial 30 Normal Black text, message flag 0. Reading
            // AllowMinValue or AllowMinCluster switches the group on.
            this.INAllowMinValue = "-999999999";
            this.AllowMinCluster = "";
            this.CheckAllowMinCluster = 0;
            INBackAllowMinValue = "White";
            INFontAllowMinValue = "Arial";
            INSizeAllowMinValue = 30;
            INWeightAllowMinValue = "Normal";
            INColorAllowMinValue = "Black";
            INMessageAllowMinValue = 0;


            //最大値（状態等制御）
            this.INUseAllowMaxValue = 0;
            // The allowed-maximum group mirrors the allowed-minimum group key for key and default
            // for default.
            this.INAllowMaxValue = "999999999";
            this.AllowMaxCluster = "";
            this.CheckAllowMaxCluster = 0;
            INBackAllowMaxValue = "White";
            INFontAllowMaxValue = "Arial";
            INSizeAllowMaxValue = 30;
            INWeightAllowMaxValue = "Normal";
            INColorAllowMaxValue = "Black";
            INMessageAllowMaxValue = 0;

            // Pairs are applied in the order they are yielded, so when two keys touch the same
            // property the later one wins. For example, Maximum followed by MaxCluster leaves
            // CheckMaxCluster at 1, and the reverse order leaves it at 0.
            foreach (var pair in ParseParameterText(inputParameter))
            {
                //値の解析に失敗しても無視するように変更
                try
                {
                    // Maximum and MaxCluster share the CheckMaxCluster flag; each assignment also
                    // sets the flag to point at the half just read, so the last of the two keys
                    // decides which limit is used.
                    if (pair.Key == ItemMaximum)
                    {
                        this.MaximumValue = pair.Value;
                        this.CheckMaxCluster = 0;
                    }
                    else if (pair.Key == ItemMaxCluster)
                    {
                        this.MaxCluster = pair.Value;
                        this.CheckMaxCluster = 1;
                    }
                    else if (pair.Key == ItemMinimum)
                    {
                        this.MinimumValue = pair.Value;
                        this.CheckMinCluster = 0;
                    }
                    else if (pair.Key == ItemMinCluster)
                    {
                        this.MinCluster = pair.Value;
                        this.CheckMinCluster = 1;

                    }
                    else if (pair.Key == ItemDecimal)
                    {
                        // Int32.Parse throws on text such as "2.5" or ""; the surrounding catch
                        // then skips only this pair, and Decimal keeps its earlier value.
                        this.Decimal = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemTruncateZeroMode)
                    {
                        this.TruncateZeroMode = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemRequired)
                    {
                        this.Required = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAlign)
                    {
                        this.InputNumericAlignValue = pair.Value;
                    }
                    else if (pair.Key == ItemVerticalAlignment)
                    {
                        // Stored digits map to names: "0" to Top, "1" to Center, "2" to Bottom.
                        // Any other text, including "", gives "", which the getter writes back as
                        // "".
                        if (pair.Value == "0")
                        {
                            this.InputNumericVerticalAlignValue = "Top";
                        }
                        else if (pair.Value == "2")
                        {
                            this.InputNumericVerticalAlignValue = "Bottom";
                        }
                        else if (pair.Value == "1")
                        {
                            this.InputNumericVerticalAlignValue = "Center";
                        }
                        else
                        {
                            this.InputNumericVerticalAlignValue = "";
                        }
                    }
                    else if (pair.Key == ItemComma)
                    {
                        this.IsInputNumericComma = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemPrefix)
                    {
                        this.InputNumericPrefix = pair.Value;
                    }
                    else if (pair.Key == ItemSuffix)
                    {
                        this.InputNumericSuffix = pair.Value;
                    }
                    else if (pair.Key == ItemFont)
                    {
                        this.InputNumericFontValue = pair.Value;
                    }
                    else if (pair.Key == ItemFontSize)
                    {
                        // A non-integer font size such as "30.5" makes Int32.Parse throw, so the
                        // size stays at its previous value (30 by default).
                        this.InputNumericFontSizeValue = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemWeight)
                    {
                        this.InputNumericWeightValue = pair.Value;
                    }
                    else if (pair.Key == ItemColor)
                    {
                        //4bit色に変換処理
                        this.InputNumericColorValue = ColorToString(pair.Value);

                    }
                    else if (pair.Key == ItemEnableAutoFontSize)
                    {
                        this.EnableAutoFontSize = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemKeypadMode)
                    {
                        // One stored number feeds two flags that are never both 1 after parsing: 1
                        // gives KeypadMode=1, 2 gives KeypadMode2=1, and any other integer clears
                        // both. If the text does not parse, the catch leaves both flags untouched.
                        int keypad = Int32.Parse(pair.Value);
                        if (keypad == 1)
                        {
                            this.KeypadMode = 1;
                            this.KeypadMode2 = 0;
                        }
                        else if (keypad == 2)
                        {
                            this.KeypadMode = 0;
                            this.KeypadMode2 = 1;
                        }
                        else
                        {
                            this.KeypadMode = 0;
                            this.KeypadMode2 = 0;

                        }

                    }
                    else if (pair.Key == ItemTerminationMode)
                    {
                        this.TerminationMode = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemTerminationCode)
                    {
                        // The stored value is a two-character escape text such as backslash plus
                        // r, not a control character. It maps to CR, CRLF, LF or TAB. Any other
                        // value leaves TerminationCode as it was, which is "" from the defaults.
                        string Code = pair.Value;
                        if (Code == "\\r")
                        {
                            this.TerminationCode = "CR";
                        }
                        else if (Code == "\\r\\n")
                        {
                            this.TerminationCode = "CRLF";
                        }
                        else if (Code == "\\n")
                        {
                            this.TerminationCode = "LF";
                        }
                        else if (Code == "\\t")
                        {
                            this.TerminationCode = "TAB";
                        }
                    }
                    else if (pair.Key == ItemLocked)
                    {
                        this.LockedValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMinValue)
                    {
                        // Reading an allowed-minimum literal both selects the literal half
                        // (CheckAllowMinCluster 0) and switches the group on. So AllowMinCanUse=0
                        // followed by AllowMinValue=5 ends with the group in use.
                        this.INAllowMinValue = pair.Value;
                        this.CheckAllowMinCluster = 0;
                        this.INUseAllowMinValue = 1;
                    }
                    else if (pair.Key == ItemAllowMinCluster)
                    {
                        this.AllowMinCluster = pair.Value;
                        this.CheckAllowMinCluster = 1;
                        this.INUseAllowMinValue = 1;
                    }
                    else if (pair.Key == ItemAllowMinCanUse)
                    {
                        // An explicit AllowMinCanUse overrides the flag that AllowMinValue or
                        // AllowMinCluster set, but only if it is yielded after them.
                        this.INUseAllowMinValue = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinBackgroundColor)
                    {
                        //4bit色に変換処理
                        this.INBackAllowMinValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinFontName)
                    {
                        this.INFontAllowMinValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMinFontSize)
                    {
                        this.INSizeAllowMinValue = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinFontWeight)
                    {
                        this.INWeightAllowMinValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMinFontColor)
                    {
                        //4bit色に変換処理
                        this.INColorAllowMinValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMinInvalidMessage)
                    {
                        // Three spellings are accepted: "False" or "True" as booleans, otherwise
                        // an integer. For example, "1" gives 1, while "yes" fails Int32.Parse, is
                        // caught by the inner handler and gives 0, so this key never leaves the
                        // value unchanged.
                        if (pair.Value == "False")
                        {
                            INMessageAllowMinValue = 0;
                        }
                        else if (pair.Value == "True")
                        {
                            INMessageAllowMinValue = 1;
                        }
                        else
                        {
                            try
                            {
                                INMessageAllowMinValue = Int32.Parse(pair.Value);
                            }
                            catch
                            {
                                INMessageAllowMinValue = 0;
                            }
                        }
                    }
                    else if (pair.Key == ItemAllowMaxValue)
                    {
                        // Same rules as the allowed-minimum literal: this selects the literal half
                        // and switches the allowed-maximum group on.
                        this.INAllowMaxValue = pair.Value;
                        this.CheckAllowMaxCluster = 0;
                        this.INUseAllowMaxValue = 1;
                    }
                    else if (pair.Key == ItemAllowMaxCluster)
                    {
                        this.AllowMaxCluster = pair.Value;
                        this.CheckAllowMaxCluster = 1;
                        this.INUseAllowMaxValue = 1;
                    }
                    else if (pair.Key == ItemAllowMaxCanUse)
                    {
                        this.INUseAllowMaxValue = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxBackgroundColor)
                    {
                        //4bit色に変換処理
                        this.INBackAllowMaxValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxFontName)
                    {
                        this.INFontAllowMaxValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMaxFontSize)
                    {
                        this.INSizeAllowMaxValue = Int32.Parse(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxFontWeight)
                    {
                        this.INWeightAllowMaxValue = pair.Value;
                    }
                    else if (pair.Key == ItemAllowMaxFontColor)
                    {
                        //4bit色に変換処理
                        this.INColorAllowMaxValue = ColorToString(pair.Value);
                    }
                    else if (pair.Key == ItemAllowMaxInvalidMessage)
                    {
                        // Same tolerant parsing as AllowMinInvalidMessage: "False" gives 0, "True"
                        // gives 1, an integer is used as is, and anything else gives 0.
                        if (pair.Value == "False")
                        {
                            INMessageAllowMaxValue = 0;
                        }
                        else if (pair.Value == "True")
                        {
                            INMessageAllowMaxValue = 1;
                        }
                        else
                        {
                            try
                            {
                                INMessageAllowMaxValue = Int32.Parse(pair.Value);
                            }
                            catch
                            {
                                INMessageAllowMaxValue = 0;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

        }

        LanguageFile La = new LanguageFile();
        /// <summary>
        /// Used only inside the ParameterText getter, to check the decimal count, round the limits
        /// to that count and compare maximum with minimum.
        /// </summary>
        private ClusterRestriction restric = new ClusterRestriction();

        //小数点以下桁数を規定
        public int Decimal { set; get; }

        //0を切り捨てるオプション
        public int TruncateZeroMode { get; set; }

        //Default値 
        public double DefaultValue { set; get; }

        //フォーカスが外れた際のチェック項目
        public string LockedValue;

        //最小値
        public string MinimumValue { get; set; }

        //最小値（クラスター情報）
        public string MinCluster { set; get; }

        //最小値の方法制御
        //0：常にMinimumValueの内容を最小値に用いる。
        //1：MinCluster逆参照を最小値に用いる。
        public int CheckMinCluster { get; set; }


        //最大値
        public string MaximumValue { set; get; }

        //最大値（クラスター情報）
        public string MaxCluster { set; get; }

        // 最大値の方法制御
        //0：常にMaximumValueの内容を最大値に用いる。
        //1：MaxCluster逆参照を最大値に用いる。
        public int CheckMaxCluster { set; get; }

        //表示および入力項目
        //入力項目内の文字位置
        public string InputNumericAlignValue { set; get; }

        //入力項目　上下位置
        public string InputNumericVerticalAlignValue { set; get; }

        //入力項目に各桁ごとのカンマ使用の是非
        public int IsInputNumericComma { set; get; }

        //入力項目内のPrefix
        public string InputNumericPrefix { set; get; }

        //入力項目内のSuffix
        public string InputNumericSuffix { set; get; }

        //入力項目内のフォント
        public string InputNumericFontValue { set; get; }

        //入力項目内のフォントサイズ
        public int InputNumericFontSizeValue { set; get; }

        //入力項目内のフォントの太さ
        public string InputNumericWeightValue { set; get; }

        //入力項目内のフォントの色
        public string InputNumericColorValue { set; get; }

        //自動的にフォントサイズ拡大オプション
        public int EnableAutoFontSize { set; get; }

        //数値キーパッドモード変数
        public int KeypadMode { set; get; }

        //数値キーパッドモード２
        /// 数値キーパッド2も用意されているためKeypadModeに1は入らない。
        /// 数値キーパッド1で任意に操作させる仕組みが存在しないため、画面
        //側での制御のために新規変数を追加
        public int KeypadMode2 { set; get; }

        //入力時の最小値（状態等制御）
        public int INUseAllowMinValue { set; get; }
        /// <summary>
        /// Literal allowed-minimum limit kept as text. It is parsed with Double.Parse only when
        /// CheckAllowMinCluster is 0 and INUseAllowMinValue is 1.
        /// </summary>
        public string INAllowMinValue { set; get; }
        /// <summary>
        /// Cluster reference for the allowed minimum, written out only when CheckAllowMinCluster is
        /// 1.
        /// </summary>
        public string AllowMinCluster { set; get; }
        public int CheckAllowMinCluster { set; get; }
        /// <summary>
        /// Styling applied below the allowed minimum. Colors pass through ColorToString when read,
        /// and the getter blanks these strings when the group is off.
        /// </summary>
        public string INBackAllowMinValue { set; get; }
        public string INFontAllowMinValue { set; get; }
        public int INSizeAllowMinValue { set; get; }
        public string INWeightAllowMinValue { set; get; }
        public string INColorAllowMinValue { set; get; }
        /// <summary>
        /// 0 or 1 after parsing booleans or integers; written back as its integer text, or as ""
        /// when the group is off.
        /// </summary>
        public int INMessageAllowMinValue { set; get; }


        //入力時の最大値（状態等制御）
        public int INUseAllowMaxValue { set; get; }
        /// <summary>
        /// Allowed-maximum counterpart of INAllowMinValue, chosen by CheckAllowMaxCluster and used
        /// only when INUseAllowMaxValue is 1.
        /// </summary>
        public string INAllowMaxValue { set; get; }
        public string AllowMaxCluster { set; get; }
        public int CheckAllowMaxCluster { set; get; }
        public string INBackAllowMaxValue { set; get; }
        public string INFontAllowMaxValue { set; get; }
        public int INSizeAllowMaxValue { set; get; }
        public string INWeightAllowMaxValue { set; get; }
        public string INColorAllowMaxValue { set; get; }
        public int INMessageAllowMaxValue { set; get; }

        /// <summary>
        /// Holds one of the names CR, CRLF, LF, TAB or "". It is turned back into an escape text
        /// only when TerminationMode is 1.
        /// </summary>
        public string TerminationCode { get; set; }
        public int TerminationMode { get; set; }
        /// <summary>
        /// Keys of the parameter text; the setter also looks for each key followed by "=" to tell
        /// whether it was present.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemMinimum = "Minimum";
        public static readonly string ItemMinCluster = "MinCluster";
        public static readonly string ItemMaximum = "Maximum";
        public static readonly string ItemMaxCluster = "MaxCluster";
        public static readonly string ItemDecimal = "Decimal";
        public static readonly string ItemTruncateZeroMode = "TruncateZeroMode";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemComma = "Comma";
        public static readonly string ItemPrefix = "Prefix";
        public static readonly string ItemSuffix = "Suffix";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        /// <summary>
        /// Written by the getter with the same value as FontSize, but never matched when parsing,
        /// so on reading only FontSize sets the size.
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemKeypadMode = "KeypadMode";
        public static readonly string ItemTerminationCode = "TerminationCode";
        public static readonly string ItemTerminationMode = "TerminationMode";
        public static readonly string ItemLocked = "Locked";
        //最小値（状態等制御）
        public static readonly string ItemAllowMinBackgroundColor = "AllowMinBackgroundColor";
        public static readonly string ItemAllowMinFontColor = "AllowMinFontColor";
        public static readonly string ItemAllowMinFontName = "AllowMinFontName";
        public static readonly string ItemAllowMinFontSize = "AllowMinFontSize";
        public static readonly string ItemAllowMinFontWeight = "AllowMinFontWeight";
        public static readonly string ItemAllowMinInvalidMessage = "AllowMinInvalidMessage";
        public static readonly string ItemAllowMinValue = "AllowMinValue";
        public static readonly string ItemAllowMinCluster = "AllowMinCluster";
        public static readonly string ItemAllowMinCanUse = "AllowMinCanUse";

        //最大値（状態等制御）
        public static readonly string ItemAllowMaxBackgroundColor = "AllowMaxBackgroundColor";
        public static readonly string ItemAllowMaxFontColor = "AllowMaxFontColor";
        public static readonly string ItemAllowMaxFontName = "AllowMaxFontName";
        public static readonly string ItemAllowMaxFontSize = "AllowMaxFontSize";
        public static readonly string ItemAllowMaxFontWeight = "AllowMaxFontWeight";
        public static readonly string ItemAllowMaxInvalidMessage = "AllowMaxInvalidMessage";
        public static readonly string ItemAllowMaxValue = "AllowMaxValue";
        public static readonly string ItemAllowMaxCluster = "AllowMaxCluster";
        public static readonly string ItemAllowMaxCanUse = "AllowMaxCanUse";

        /// <summary>
        /// Reading yields the serialized settings or the text "false" when validation fails.
        /// Writing parses text into the properties and keeps earlier values for keys that are
        /// absent, except for the cases reset after the loop.
        /// </summary>
        public override string ParameterText
        {
            get
            {
                //クラスター情報を生パラメータに流用する処理制御
                string TempMaximumValue = this.MaximumValue;
                string TempMaxCluster = this.MaxCluster;
                // Exactly one half of each limit pair goes out. With CheckMaxCluster 1 the literal
                // is blanked and only MaxCluster is written; with 0 the cluster is blanked. An
                // empty Temp literal also excludes that limit from every numeric check below.
                if (this.CheckMaxCluster == 1)
                {
                    TempMaximumValue = "";
                }
                else
                {
                    TempMaxCluster = "";
                }

                string TempMinimumValue = this.MinimumValue;
                string TempMinCluster = this.MinCluster;
                if (this.CheckMinCluster == 1)
                {
                    TempMinimumValue = "";
                }
                else
                {
                    TempMinCluster = "";
                }

                //同様に最小値・最大値の状態等制御の場合についても行う。
                string TempINAllowMaxValue = this.INAllowMaxValue;
                string TempAllowMaxCluster = this.AllowMaxCluster;
                // The same choice is made for the allowed limits. A cluster-referenced allowed
                // limit therefore skips the rounding and ordering checks, because those checks
                // test the Temp literal for emptiness.
                if(this.CheckAllowMaxCluster == 1)
                {
                    TempINAllowMaxValue = "";
                }
                else
                {
                    TempAllowMaxCluster = "";
                }

                string TempINAllowMinValue = this.INAllowMinValue;
                string TempAllowMinCluster = this.AllowMinCluster;
                if (this.CheckAllowMinCluster == 1)
                {
                    TempINAllowMinValue = "";
                }
                else
                {
                    TempAllowMinCluster = "";
                }



                //小数点以下の桁数の制限確認
                if (!restric.NumericMax(this.Decimal))
                {
                    // No message box is shown here before returning "false"; any message comes
                    // from restric.NumericMax itself.
                    return "false";
                }

                //パラメータチェック：小数点以下の桁数制限
                if (!string.IsNullOrEmpty(TempMaximumValue))
                {
                    // The literal maximum is replaced in place by the string restric.DecimalPlaces
                    // returns. Digits before the first '.' (minus sign removed) plus Decimal may
                    // not exceed 15. For example, "-1234567890123.5" with Decimal 3 gives 13 + 3 =
                    // 16, which is rejected, while the default 999999999 with Decimal 2 gives 11,
                    // which passes.
                    MaximumValue = restric.DecimalPlaces(this.Decimal, Double.Parse(this.MaximumValue), La.LblMax);
                    if (MaximumValue.Split('.')[0].Replace("-", "").Length + this.Decimal > 15)
                    {
                        MessageBox.Show(String.Format("[" + La.LblMax + "]\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }
                if (!string.IsNullOrEmpty(TempMinimumValue))
                {
                    // Same rounding and 15-digit rule for the literal minimum. The property is
                    // overwritten even when a later check fails.
                    MinimumValue = restric.DecimalPlaces(this.Decimal, Double.Parse(this.MinimumValue), La.LblMin);
                    if (MinimumValue.Split('.')[0].Replace("-", "").Length + this.Decimal > 15)
                    {
                        MessageBox.Show(String.Format("[" + La.LblMin + "]\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }

                // Allowed limits are rounded and counted only while their group is in use, so an
                // unused group keeps its text unchanged here.
                if ((this.INUseAllowMaxValue == 1) && (!string.IsNullOrEmpty(TempINAllowMaxValue)))
                {
                    INAllowMaxValue = restric.DecimalPlaces(this.Decimal, Double.Parse(this.INAllowMaxValue), La.LblAllowMaxValue);
                    if (INAllowMaxValue.Split('.')[0].Replace("-", "").Length + this.Decimal > 15)
                    {
                        MessageBox.Show(String.Format("[" + La.LblAllowMaxValue + "]\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }
                if ((this.INUseAllowMinValue == 1) && (!string.IsNullOrEmpty(TempINAllowMinValue)))
                {
                    INAllowMinValue = restric.DecimalPlaces(this.Decimal, Double.Parse(this.INAllowMinValue), La.LblAllowMinValue);
                    if (INAllowMinValue.Split('.')[0].Replace("-", "").Length + this.Decimal > 15)
                    {
                        MessageBox.Show(String.Format("[" + La.LblAllowMinValue + "]\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return "false";
                    }
                }

                //パラメータチェック：最大値・最小値逆転防止
                if ((this.INUseAllowMinValue == 1) && (this.INUseAllowMaxValue == 1) &&
                    (!string.IsNullOrEmpty(TempINAllowMaxValue)) && (!string.IsNullOrEmpty(TempINAllowMinValue)) &&
                    (Double.Parse(this.INAllowMaxValue) < Double.Parse(this.INAllowMinValue)))
                {
                    // Reached when both allowed limits are literals in use and the allowed maximum
                    // is below the allowed minimum; for example, allowed max 10 with allowed min
                    // 20 is rejected.
                    MessageBox.Show(String.Format(La.ClusterMessage25), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // The allowed minimum may not sit below the field minimum. For example, minimum 0
                // with allowed minimum -5 is rejected, while allowed minimum 0 passes because the
                // test is strictly less than.
                if ((this.INUseAllowMinValue == 1) && (!string.IsNullOrEmpty(TempMinimumValue)) &&
                    (!string.IsNullOrEmpty(TempINAllowMinValue)) &&
                    (Double.Parse(this.INAllowMinValue) < Double.Parse(this.MinimumValue)))
                {
                    MessageBox.Show(String.Format(La.ClusterMessage27), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // The allowed maximum may not exceed the field maximum. For example, maximum 100
                // with allowed maximum 150 is rejected.
                if ((this.INUseAllowMaxValue == 1) && (!string.IsNullOrEmpty(TempMaximumValue)) &&
                    (!string.IsNullOrEmpty(TempINAllowMaxValue)) &&
                    (Double.Parse(this.MaximumValue) < Double.Parse(this.INAllowMaxValue)))
                {
                    MessageBox.Show(String.Format(La.ClusterMessage28), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                //2019.07.18:最大値のクラスターIDが入力されている場合も検査対象に含める。
                if ((this.INUseAllowMinValue == 0) && (this.INUseAllowMaxValue == 1) &&
                    (!string.IsNullOrEmpty(TempMinimumValue)) && (!string.IsNullOrEmpty(TempINAllowMaxValue)) &&
                    (Double.Parse(this.INAllowMaxValue) < Double.Parse(this.MinimumValue)))
                {
                    // With only the allowed-maximum group in use, its value still may not fall
                    // below the field minimum. For example, minimum 10 with allowed maximum 5 is
                    // rejected.
                    MessageBox.Show(String.Format(La.ClusterMessage51), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                //2019.07.18:最小値のクラスターIDが入力されている場合も検査対象に含める。
                if ((this.INUseAllowMinValue == 1) && (this.INUseAllowMaxValue == 0) &&
                    (!string.IsNullOrEmpty(TempMaximumValue)) && (!string.IsNullOrEmpty(TempINAllowMinValue)) &&
                    (Double.Parse(this.MaximumValue) < Double.Parse(this.INAllowMinValue)))
                {
                    // With only the allowed-minimum group in use, its value still may not exceed
                    // the field maximum. For example, maximum 50 with allowed minimum 60 is
                    // rejected.
                    MessageBox.Show(String.Format(La.ClusterMessage52), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "false";
                }
                // The plain maximum and minimum are compared last, and only when both are
                // literals; restric.NumericComparison decides, and this getter adds no message of
                // its own.
                if (!string.IsNullOrEmpty(TempMaximumValue) && !string.IsNullOrEmpty(TempMinimumValue))
                {
                    if (!restric.NumericComparison(Double.Parse(this.MaximumValue), Double.Parse(this.MinimumValue)))
                    {
                        return "false";
                    }

                }

                //デフォルト値を格納していない文字と数字を文字列に格納
                string _INAllowMinValueFontSize = this.INSizeAllowMinValue.ToString();
                // Int-valued settings are turned into strings so that they can be blanked to ""
                // below; otherwise an unused group would still write numbers such as 30 and 0.
                string _INAllowMinValueMessage = this.INMessageAllowMinValue.ToString();

                string _INAllowMaxValueFontSize = this.INSizeAllowMaxValue.ToString();
                string _INAllowMaxValueMessage = this.INMessageAllowMaxValue.ToString();
                string _INAllowMinValueBack = this.INBackAllowMinValue;
                string _INAllowMinValueFont = this.INFontAllowMinValue;
                string _INAllowMinValueWeight = this.INWeightAllowMinValue;
                string _INAllowMinValueColor = this.INColorAllowMinValue;
                string _INAllowMaxValueBack = this.INBackAllowMaxValue;
                string _INAllowMaxValueFont = this.INFontAllowMaxValue;
                string _INAllowMaxValueWeight = this.INWeightAllowMaxValue;
                string _INAllowMaxValueColor = this.INColorAllowMaxValue;

                //最小値の状態制御を使用していない場合
                if(this.INUseAllowMinValue == 0)
                {
                    // An unused group writes empty values for everything except its CanUse flag.
                    // Only the local copies are blanked, so the style properties keep their
                    // values if the group is switched back on later.
                    TempINAllowMinValue = "";
                    TempAllowMinCluster = "";
                    _INAllowMinValueFontSize = "";
                    _INAllowMinValueMessage = "";
                    _INAllowMinValueBack = "";
                    _INAllowMinValueFont = "";
                    _INAllowMinValueWeight = "";
                    _INAllowMinValueColor = "";
                }

                //最大値の状態制御を使用していない場合
                if (this.INUseAllowMaxValue == 0)
                {
                    // The allowed-maximum group is blanked the same way, in local copies only.
                    TempINAllowMaxValue = "";
                    TempAllowMaxCluster = "";
                    _INAllowMaxValueFontSize = "";
                    _INAllowMaxValueMessage = "";
                    _INAllowMaxValueBack = "";
                    _INAllowMaxValueFont = "";
                    _INAllowMaxValueWeight = "";
                    _INAllowMaxValueColor = "";
                }

                //入力項目：上下をパラメータ用数値に変換
                string _InputNumericVerticalAlignValue = "";
                // Reverse of the parsing map: Top becomes "0", Center "1", Bottom "2", and any
                // other name becomes "".
                if (this.InputNumericVerticalAlignValue == "Top")
                {
                    _InputNumericVerticalAlignValue = "0";
                }
                else if (this.InputNumericVerticalAlignValue == "Center")
                {
                    _InputNumericVerticalAlignValue = "1";
                }
                else if (this.InputNumericVerticalAlignValue == "Bottom")
                {
                    _InputNumericVerticalAlignValue = "2";
                }

                string TermCode = "";
                // With TerminationMode other than 1, the code is written as "" no matter what
                // TerminationCode holds. With mode 1 and an unknown name it is also "".
                if (this.TerminationMode == 1)
                {
                    if (this.TerminationCode == "CR")
                    {
                        TermCode = "\\r";
                    }
                    else if (this.TerminationCode == "CRLF")
                    {
                        TermCode = "\\r\\n";
                    }
                    else if (this.TerminationCode == "LF")
                    {
                        TermCode = "\\n";
                    }
                    else if (this.TerminationCode == "TAB")
                    {
                        TermCode = "\\t";
                    }
                }

                string _KeypadMode = "0";
                // KeypadMode is tested first, so if both flags were set to 1 through the
                // properties, "1" is written. Only when KeypadMode is not 1 does KeypadMode2
                // produce "2", and otherwise "0".
                if (this.KeypadMode == 1)
                {
                    _KeypadMode = "1";
                }
                else if (this.KeypadMode2 == 1)
                {
                    _KeypadMode = "2";
                }
                // Keys are passed as alternating key and value arguments. The CanUse flags are
                // written as raw integers even when the rest of their group is blank, so the
                // setter can still read whether a group was switched off.
                return MakeParameterText(
                    ItemRequired, this.Required,
                    ItemMaximum, TempMaximumValue,
                    ItemMaxCluster, TempMaxCluster,
                    ItemMinimum, TempMinimumValue,
                    ItemMinCluster, TempMinCluster,
                    ItemDecimal, this.Decimal,
                    ItemTruncateZeroMode, this.TruncateZeroMode,
                    ItemAlign, this.InputNumericAlignValue,
                    ItemVerticalAlignment, _InputNumericVerticalAlignValue,
                    ItemComma, this.IsInputNumericComma,
                    ItemPrefix, this.InputNumericPrefix,
                    ItemSuffix, this.InputNumericSuffix,
                    ItemFont, this.InputNumericFontValue,
                    ItemFontSize, this.InputNumericFontSizeValue,
                    ItemDefaultFontSize, this.InputNumericFontSizeValue,
                    ItemWeight, this.InputNumericWeightValue,
                    ItemColor, this.InputNumericColorValue,
                    ItemEnableAutoFontSize, this.EnableAutoFontSize,
                    ItemKeypadMode, _KeypadMode,
                    ItemTerminationMode, this.TerminationMode,
                    ItemTerminationCode, TermCode,
                    ItemLocked, this.LockedValue,
                    //最小値
                    ItemAllowMinCanUse, this.INUseAllowMinValue,
                    ItemAllowMinValue, TempINAllowMinValue,
                    ItemAllowMinCluster, TempAllowMinCluster,
                    ItemAllowMinBackgroundColor, _INAllowMinValueBack,
                    ItemAllowMinFontName, _INAllowMinValueFont,
                    ItemAllowMinFontSize, _INAllowMinValueFontSize,
                    ItemAllowMinFontWeight, _INAllowMinValueWeight,
                    ItemAllowMinFontColor, _INAllowMinValueColor,
                    ItemAllowMinInvalidMessage, _INAllowMinValueMessage,
                    //最大値
                    ItemAllowMaxCanUse, this.INUseAllowMaxValue,
                    ItemAllowMaxValue, TempINAllowMaxValue,
                    ItemAllowMaxCluster, TempAllowMaxCluster,
                    ItemAllowMaxBackgroundColor, _INAllowMaxValueBack,
                    ItemAllowMaxFontName, _INAllowMaxValueFont,
                    ItemAllowMaxFontSize, _INAllowMaxValueFontSize,
                    ItemAllowMaxFontWeight, _INAllowMaxValueWeight,
                    ItemAllowMaxFontColor, _INAllowMaxValueColor,
                    ItemAllowMaxInvalidMessage, _INAllowMaxValueMessage
                    );
            }
            // Applies the same per-pair rules as the constructor, but onto the current state.
            // Properties whose keys are missing keep their present values, apart from vertical
            // alignment, prefix, suffix and the two CanUse flags, which are reset for absent keys.
            set
            {
                // Cleared first so that text without a VerticalAlignment key ends with "" rather
                // than the previous alignment.
                this.InputNumericVerticalAlignValue = "";

                // Each pair is wrapped in its own try, so one unparsable value skips only that
                // pair and the loop continues with the rest.
                foreach (var pair in ParseParameterText(value))
                {
                    //値の解析に失敗しても無視するように変更
                    try
                    {
                        if (pair.Key == ItemMaximum)
                        {
                            this.MaximumValue = pair.Value;
                            this.CheckMaxCluster = 0;
                        }
                        else if (pair.Key == ItemMaxCluster)
                        {
                            this.MaxCluster = pair.Value;
                            this.CheckMaxCluster = 1;
                        }
                        else if (pair.Key == ItemMinimum)
                        {
                            this.MinimumValue = pair.Value;
                            this.CheckMinCluster = 0;
                        }
                        else if (pair.Key == ItemMinCluster)
                        {
                            this.MinCluster = pair.Value;
                            this.CheckMinCluster = 1;

                        }
                        else if (pair.Key == ItemDecimal)
                        {
                            this.Decimal = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemTruncateZeroMode)
                        {
                            this.TruncateZeroMode = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemRequired)
                        {
                            this.Required = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAlign)
                        {
                            this.InputNumericAlignValue = pair.Value;
                        }
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            if (pair.Value == "0")
                            {
                                this.InputNumericVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                this.InputNumericVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                this.InputNumericVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.InputNumericVerticalAlignValue = "";
                            }
                        }
                        else if (pair.Key == ItemComma)
                        {
                            this.IsInputNumericComma = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemPrefix)
                        {
                            this.InputNumericPrefix = pair.Value;
                        }
                        else if (pair.Key == ItemSuffix)
                        {
                            this.InputNumericSuffix = pair.Value;
                        }
                        else if (pair.Key == ItemFont)
                        {
                            this.InputNumericFontValue = pair.Value;
                        }
                        else if (pair.Key == ItemFontSize)
                        {
                            this.InputNumericFontSizeValue = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemWeight)
                        {
                            this.InputNumericWeightValue = pair.Value;
                        }
                        else if (pair.Key == ItemColor)
                        {
                            //4bit色に変換処理
                            this.InputNumericColorValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemKeypadMode)
                        {
                            int keypad = Int32.Parse(pair.Value);
                            if (keypad == 1)
                            {
                                this.KeypadMode = 1;
                                this.KeypadMode2 = 0;
                            }
                            else if (keypad == 2)
                            {
                                this.KeypadMode = 0;
                                this.KeypadMode2 = 1;
                            }
                            else
                            {
                                this.KeypadMode = 0;
                                this.KeypadMode2 = 0;

                            }
                        }
                        else if (pair.Key == ItemTerminationMode)
                        {
                            this.TerminationMode = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemTerminationCode)
                        {
                            string Code = pair.Value;
                            if (Code == "\\r")
                            {
                                this.TerminationCode = "CR";
                            }
                            else if (Code == "\\r\\n")
                            {
                                this.TerminationCode = "CRLF";
                            }
                            else if (Code == "\\n")
                            {
                                this.TerminationCode = "LF";
                            }
                            else if (Code == "\\t")
                            {
                                this.TerminationCode = "TAB";
                            }
                        }
                        else if (pair.Key == ItemLocked)
                        {
                            this.LockedValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMinValue)
                        {
                            this.INAllowMinValue = pair.Value;
                            this.CheckAllowMinCluster = 0;
                            this.INUseAllowMinValue = 1;
                        }
                        else if (pair.Key == ItemAllowMinCluster)
                        {
                            this.AllowMinCluster = pair.Value;
                            this.CheckAllowMinCluster = 1;
                            this.INUseAllowMinValue = 1;
                        }
                        else if (pair.Key == ItemAllowMinCanUse)
                        {
                            this.INUseAllowMinValue = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinBackgroundColor)
                        {
                            //4bit色に変換処理
                            this.INBackAllowMinValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinFontName)
                        {
                            this.INFontAllowMinValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMinFontSize)
                        {
                            this.INSizeAllowMinValue = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinFontWeight)
                        {
                            this.INWeightAllowMinValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMinFontColor)
                        {
                            //4bit色に変換処理
                            this.INColorAllowMinValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMinInvalidMessage)
                        {
                            if (pair.Value == "False")
                            {
                                INMessageAllowMinValue = 0;
                            }
                            else if (pair.Value == "True")
                            {
                                INMessageAllowMinValue = 1;
                            }
                            else
                            {
                                try
                                {
                                    INMessageAllowMinValue = Int32.Parse(pair.Value);
                                }
                                catch
                                {
                                    INMessageAllowMinValue = 0;
                                }
                            }
                        }
                        else if (pair.Key == ItemAllowMaxValue)
                        {
                            this.INAllowMaxValue = pair.Value;
                            this.CheckAllowMaxCluster = 0;
                            this.INUseAllowMaxValue = 1;
                        }
                        else if (pair.Key == ItemAllowMaxCluster)
                        {
                            this.AllowMaxCluster = pair.Value;
                            this.CheckAllowMaxCluster = 1;
                            this.INUseAllowMaxValue = 1;
                        }
                        else if (pair.Key == ItemAllowMaxCanUse)
                        {
                            this.INUseAllowMaxValue = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxBackgroundColor)
                        {
                            //4bit色に変換処理
                            this.INBackAllowMaxValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxFontName)
                        {
                            this.INFontAllowMaxValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMaxFontSize)
                        {
                            this.INSizeAllowMaxValue = Int32.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxFontWeight)
                        {
                            this.INWeightAllowMaxValue = pair.Value;
                        }
                        else if (pair.Key == ItemAllowMaxFontColor)
                        {
                            //4bit色に変換処理
                            this.INColorAllowMaxValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemAllowMaxInvalidMessage)
                        {
                            if (pair.Value == "False")
                            {
                                INMessageAllowMaxValue = 0;
                            }
                            else if (pair.Value == "True")
                            {
                                INMessageAllowMaxValue = 1;
                            }
                            else
                            {
                                try
                                {
                                    INMessageAllowMaxValue = Int32.Parse(pair.Value);
                                }
                                catch
                                {
                                    INMessageAllowMaxValue = 0;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                //PrefixおよびSuffixの情報が含まれていない場合、空欄とする。
                if (!value.Contains(ItemPrefix + "="))
                {
                    // Presence is tested by looking for the key followed by "=" in the raw text,
                    // so a key with an empty value still counts as present and keeps whatever the
                    // loop assigned.
                    InputNumericPrefix = "";
                }
                if (!value.Contains(ItemSuffix + "="))
                {
                    InputNumericSuffix = "";
                }
                //最小値・最大値情報が存在しない場合は未使用と設定する。
                if (!value.Contains(ItemAllowMinValue + "=")
                    && !value.Contains(ItemAllowMinCluster + "="))
                {
                    // Without either an AllowMinValue or an AllowMinCluster key the group is
                    // forced off, even if AllowMinCanUse=1 was read. For example,
                    // "AllowMinCanUse=1" alone ends with INUseAllowMinValue 0.
                    INUseAllowMinValue = 0;
                }

                if (!value.Contains(ItemAllowMaxValue + "=")
                    && !value.Contains(ItemAllowMaxCluster + "="))
                {
                    // Same rule for the allowed-maximum group: with no value key and no cluster
                    // key, the group is switched off.
                    INUseAllowMaxValue = 0;
                }

            }
        }
        /// <summary>
        /// Always reports InputNumeric for this settings class.
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.InputNumeric; }
        }


    }
}
