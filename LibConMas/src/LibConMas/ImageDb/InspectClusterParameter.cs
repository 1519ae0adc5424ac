/*
 * Holds the settings of a stamp-or-signature check field and converts them to and from parameter
 * text. The constructor and the ParameterText setter both split the text with ParseParameterText
 * and copy the Required, SignType and SignShortcut entries into properties. The getter rebuilds
 * the text with MakeParameterText. InspectSignType 0 means a stamp and 1 a signature, and only the
 * signature case writes SignShortcut. A value that int.Parse rejects is dropped by the empty
 * catch, so that property keeps whatever it held before.
 */
using System.Collections.Generic;


namespace LibConMas.ImageDb
{
    /// <summary>印影検査用クラスター詳細設定クラス</summary>
    public class InspectClusterParameter : ClusterParameter
    {
        /// <summary>パラメータ</summary>
        ///<param name="inputParameter">パラメータテキスト</param>
        public InspectClusterParameter(string inputParameter)
        {
            // 未入力の場合は初期値
            if (inputParameter == "")
            {
                // Empty text leaves all three settings at 0, which IsInspectStamp reads as a stamp
                // check.
                this.Required = 0;
                this.InspectSignType = 0;
                this.SignShortcut = 0;
            }
            else
            {
                // Defaults are set before parsing, so any key that is missing from the text, or
                // whose value fails to parse, still ends at 0.
                this.Required = 0;
                this.InspectSignType = 0;
                this.SignShortcut = 0;

                // PraseParameterTextクラスメソッドを使用してKeyやValueに分割
                // 分解してClusterParameterの各アクセサへ設定
                foreach (KeyValuePair<string, string> pair in ParseParameterText(inputParameter))
                {
                    // 個別が設定してあればその値を採用する
                    try
                    {
                        // Keys not matched here are ignored. A duplicated key is applied in order,
                        // so its last parsable value wins.
                        if (pair.Key == ItemRequired)
                        {
                            this.Required = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemSignType)
                        {
                            this.InspectSignType = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemSignShortcut)
                        {
                            this.SignShortcut = int.Parse(pair.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>クラスタータイプ</summary>
        public override ClusterType ClusterType { get => ClusterType.Inspect; }

        /// <summary>サインタイプ</summary>
        public int InspectSignType { get; set; }

        /// <summary>サイン　ショートカット　ボタンコード</summary>
        public int SignShortcut { get; set; }

        /// <summary>印影検査用クラスタータイプ</summary>
        public bool IsInspectStamp
        {
            // Any InspectSignType other than 0 or 1 makes both IsInspectStamp and IsInspectSign
            // false.
            get { return (InspectSignType == 0); }
            // Assigning false changes nothing; only true switches the type.
            set { if (value) { InspectSignType = 0; } }
        }

        /// <summary>印影検査用クラスタータイプ</summary>
        public bool IsInspectSign
        {
            get { return (InspectSignType == 1); }
            set { if (value) { InspectSignType = 1; } }
        }

        /// <summary>パラメータテキスト</summary>
        public override string ParameterText
        {
            get
            {
                // The shortcut is written only for a signature, so the text of a stamp field never
                // carries SignShortcut.
                if (InspectSignType == 1) 
                {
                    return MakeParameterText(new object[]{
                        ItemRequired, this.Required,
                        ItemSignType, this.InspectSignType,
                        ItemSignShortcut, this.SignShortcut
                    });
                }
                else
                {
                    return MakeParameterText(new object[]{
                        ItemRequired, this.Required,
                        ItemSignType, this.InspectSignType
                    });
                }

            }
            set
            {
                // Only SignShortcut is reset before parsing. A text without the shortcut key
                // clears it, while Required and InspectSignType keep their current values when
                // their keys are absent.
                this.SignShortcut = 0;

                // PraseParameterTextクラスメソッドを使用してKeyやValueに分割
                // 分解してClusterパラメータの各アクセサへ設定
                foreach (KeyValuePair<string, string> pair in ParseParameterText(value))
                {
                    // 個別が設定してあればその値を採用する
                    try
                    {
                        if (pair.Key == ItemRequired)
                        {
                            this.Required = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemSignType)
                        {
                            this.InspectSignType = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemSignShortcut)
                        {
                            this.SignShortcut = int.Parse(pair.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary> 検査区分項目名 </summary>
        public static readonly string ItemRequired = "Required";
        /// <summary> サインタイプ </summary>
        public static readonly string ItemSignType = "SignType";
        /// <summary> サイン　ショートカット　ボタンコード </summary>
        public static readonly string ItemSignShortcut = "SignShortcut";
    }
}
