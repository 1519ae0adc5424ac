/*
 * Holds the display settings of a last-editor name field and converts them to and from parameter
 * text. The constructor and the ParameterText setter share the same parsing: ParseParameterText
 * splits the text into key-value pairs, and each known key fills one property. Vertical alignment
 * is stored as 0, 1 or 2 and held as Top, Center or Bottom. The user display choice is stored as a
 * token but held as a label string from LanguageFile. The getter reverses both mappings and builds
 * the text with MakeParameterText. Each pair is parsed inside its own try, so a bad number leaves
 * only that property unchanged.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>最終更新者用クラスター詳細設定クラス</summary>
    public class LatestUpdateClusterParameter : ClusterParameter
    {
        /// <summary>
        /// The labels read from this instance are both assigned to LatestUpdateUserDisplayValue and
        /// compared against it in the ParameterText getter. Both sides must therefore see the same
        /// label strings for a round trip to keep the user display choice.
        /// </summary>
        private LanguageFile La = new LanguageFile();

        /// <summary>パラメータ</summary>
        /// <param name="inputParameter">パラメータテキスト</param>
        public LatestUpdateClusterParameter(string inputParameter)
        {
            // Set before the empty check, so auto font sizing stays 1 in both branches unless the
            // text carries EnableAutoFontSize.
            this.EnableAutoFontSize = 1;

            // 未入力の場合は初期値
            if (inputParameter == "")
            {
                // Empty text gets a full set of defaults, and only this branch sets them.
                this.LatestUpdateAlignValue = "Left";
                this.LatestUpdateVerticalAlignValue = "";
                this.LatestUpdateFontValue = "Arial";
                this.LatestUpdateFontSizeValue = 30;
                this.LatestUpdateWeightValue = "Normal";
                this.LatestUpdateColorValue = "Black";
                this.LatestUpdateUserDisplayValue = this.La.LblDisplayUserName;
            }
            else
            {

                // With non-empty text, only vertical alignment gets a value up front. Any other
                // key missing from the text leaves its property at the type default: null for
                // strings and 0 for the font size.
                this.LatestUpdateVerticalAlignValue = "";
                // PraseParameterTextクラスメソッドを使用してKeyやValueに分割
                // 分解してClusterパラメータの各アクセサへ設定
                foreach (KeyValuePair<string, string> pair in ParseParameterText(inputParameter))
                {                                 
                    // 個別が設定してあればその値を採用する
                    try
                    {
                        // A DisplayUserName value other than the three tokens below assigns
                        // nothing, so the property keeps its earlier value, or stays null in the
                        // constructor.
                        if (pair.Key == ItemDisplayUserName)
                        {
                            if (pair.Value == "UserID")
                            {
                                this.LatestUpdateUserDisplayValue = La.LblDisplayUserID;
                            }
                            else if (pair.Value == "UserIDandName")
                            {
                                this.LatestUpdateUserDisplayValue = La.LblDisplayUserIDandName;
                            }
                            else if (pair.Value == "UserName")
                            {
                                this.LatestUpdateUserDisplayValue = La.LblDisplayUserName;
                            }

                        }
                        else if (pair.Key == ItemAlign)
                        {
                            // ALign
                            this.LatestUpdateAlignValue = pair.Value;                            
                        }
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            // VerticalAlignment
                            if (pair.Value == "0")
                            {
                                // The stored codes are 0 for Top, 1 for Center and 2 for Bottom.
                                // For example, a stored "2" becomes "Bottom" here and is written
                                // back as "2" by the getter.
                                this.LatestUpdateVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                this.LatestUpdateVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                this.LatestUpdateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                // Any other code, an empty value included, means no vertical
                                // alignment and is kept as an empty string.
                                this.LatestUpdateVerticalAlignValue = "";
                            }
                        }
                        else if (pair.Key == ItemFont)
                        {
                            // Font
                            this.LatestUpdateFontValue = pair.Value;
                        }
                        else if (pair.Key == ItemFontSize)
                        {
                            // FontSize
                            this.LatestUpdateFontSizeValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemWeight)
                        {
                            // Weight
                            this.LatestUpdateWeightValue = pair.Value;
                        }
                        else if (pair.Key == ItemColor)
                        {
                            // Color
                            this.LatestUpdateColorValue = ColorToString(pair.Value);
                        }
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            // EnableAutoFontSize
                            this.EnableAutoFontSize = int.Parse(pair.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>Align</summary>
        public string LatestUpdateAlignValue
        {
            get;
            set;
        }

        /// <summary>VerticalAlignment</summary>
        public string LatestUpdateVerticalAlignValue
        {
            // Holds Top, Center, Bottom or an empty string. ParameterText maps only those three
            // names to codes, so any other string assigned here is written as an empty code.
            get;
            set;
        }

        /// <summary>Font</summary>
        public string LatestUpdateFontValue
        {
            get;
            set;
        }

        /// <summary>FontSize</summary>
        public int LatestUpdateFontSizeValue
        {
            // Font size read from FontSize; the getter also writes it under DefaultFontSize.
            get;
            set;
        }

        /// <summary>Weight</summary>
        public string LatestUpdateWeightValue
        {
            get;
            set;
        }

        /// <summary>Color</summary>
        public string LatestUpdateColorValue
        {
            // Filled through ColorToString when read from text, but written back as held, without
            // conversion.
            get;
            set;
        }

        /// <summary>EnableAutoFontSize</summary>
        public int EnableAutoFontSize
        {
            // Set to 1 by the constructor before parsing; an integer in the text replaces it and
            // is written back unchanged.
            get;
            set;
        }

        /// <summary>クラスタータイプ</summary>
        public override ClusterType ClusterType { get => ClusterType.LatestUpdate; }

        /// <summary>最終更新者_表示項目</summary>
        public string LatestUpdateUserDisplayValue
        {
            // Holds one of the three LanguageFile labels, not the stored token. ParameterText
            // converts it back by comparing it against those labels.
            get;
            set;
        }

        /// <summary>パラメータテキスト</summary>
        public override string ParameterText
        {
            get
            {
                // Any display value that matches neither the user ID label nor the combined label,
                // null included, is written as UserName.
                string displayName;
                if (this.LatestUpdateUserDisplayValue == this.La.LblDisplayUserID)
                {
                    // For example, a held value equal to La.LblDisplayUserID is written as the
                    // token UserID, which the setter maps back to the same label.
                    displayName = "UserID";
                }
                else if (this.LatestUpdateUserDisplayValue == this.La.LblDisplayUserIDandName)
                {
                    displayName = "UserIDandName";
                }
                else
                {
                    displayName = "UserName";
                }

                // Starts empty, so an alignment outside Top, Center and Bottom is written as an
                // empty code, which parsing turns back into an empty string.
                string verticalAlignment = "";
                if (this.LatestUpdateVerticalAlignValue == "Top")
                {
                    verticalAlignment = "0";
                }
                else if (this.LatestUpdateVerticalAlignValue == "Center")
                {
                    verticalAlignment = "1";
                }
                else if (this.LatestUpdateVerticalAlignValue == "Bottom")
                {
                    verticalAlignment = "2";
                }

                // Font size is written twice, under FontSize and DefaultFontSize; only FontSize is
                // read back by the parsing in this class.
                return MakeParameterText(new object[]{
                    ItemDisplayUserName, displayName,
                    ItemAlign, this.LatestUpdateAlignValue,
                    ItemVerticalAlignment, verticalAlignment,
                    ItemFont, this.LatestUpdateFontValue,
                    ItemFontSize, this.LatestUpdateFontSizeValue,
                    ItemDefaultFontSize, this.LatestUpdateFontSizeValue,
                    ItemWeight, this.LatestUpdateWeightValue,
                    ItemColor, this.LatestUpdateColorValue,
                    ItemEnableAutoFontSize, this.EnableAutoFontSize

                });
            }
            set
            {
                // Only vertical alignment is reset before parsing. A text without that key clears
                // it, while every other property keeps its current value when its key is missing.
                this.LatestUpdateVerticalAlignValue = "";

                // PraseParameterTextクラスメソッドを使用してKeyやValueに分割
                // 分解してClusterパラメータの各アクセサへ設定
                foreach (KeyValuePair<string, string> pair in ParseParameterText(value))
                {
                    // 個別が設定してあればその値を採用する
                    try
                    {                                               
                        // The branches below repeat the constructor's parsing, so a change to one
                        // mapping must be made in both places to keep them in step.
                        if (pair.Key == ItemDisplayUserName)
                        {
                            if (pair.Value == "UserID")
                            {
                                this.LatestUpdateUserDisplayValue = La.LblDisplayUserID;
                            }
                            else if (pair.Value == "UserIDandName")
                            {
                                this.LatestUpdateUserDisplayValue = La.LblDisplayUserIDandName;
                            }
                            else if (pair.Value == "UserName")
                            {
                                this.LatestUpdateUserDisplayValue = La.LblDisplayUserName;
                            }

                        }
                        else if (pair.Key == ItemAlign)
                        {
                            // ALign
                            this.LatestUpdateAlignValue = pair.Value;
                        }
                        else if (pair.Key == ItemVerticalAlignment)
                        {
                            // VerticalAlignment
                            if (pair.Value == "0")
                            {
                                // Same mapping as in the constructor: 0 is Top, 2 is Bottom, 1 is
                                // Center and anything else is empty.
                                this.LatestUpdateVerticalAlignValue = "Top";
                            }
                            else if (pair.Value == "2")
                            {
                                this.LatestUpdateVerticalAlignValue = "Bottom";
                            }
                            else if (pair.Value == "1")
                            {
                                this.LatestUpdateVerticalAlignValue = "Center";
                            }
                            else
                            {
                                this.LatestUpdateVerticalAlignValue = "";
                            }
                        }
                        else if (pair.Key == ItemFont)
                        {
                            // Font
                            this.LatestUpdateFontValue = pair.Value;
                        }
                        else if (pair.Key == ItemFontSize)
                        {
                            // FontSize
                            this.LatestUpdateFontSizeValue = int.Parse(pair.Value);
                        }
                        else if (pair.Key == ItemWeight)
                        {
                            // Weight
                            this.LatestUpdateWeightValue = pair.Value;
                        }
                        else if (pair.Key == ItemColor)
                        {
                            // Color
                            this.LatestUpdateColorValue = ColorToString(pair.Value);
                        }                        
                        else if (pair.Key == ItemEnableAutoFontSize)
                        {
                            // EnableAutoFontSize
                            this.EnableAutoFontSize = int.Parse(pair.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary> Align</summary>
        public static readonly string ItemAlign = "Align";
        /// <summary> VerticalAlignment </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        /// <summary> Font </summary>
        public static readonly string ItemFont = "Font";
        /// <summary> FontSize </summary>
        public static readonly string ItemFontSize = "FontSize";
        /// <summary> LatestUpdateDefaultFontSizeValue </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        /// <summary> Weight</summary>
        public static readonly string ItemWeight = "Weight";
        /// <summary> Color</summary>
        public static readonly string ItemColor = "Color";
        /// <summary> EnableAutoFontSize </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        /// <summary> 表示ユーザー名 </summary>
        public static readonly string ItemDisplayUserName = "DisplayUserName";
    }
}
