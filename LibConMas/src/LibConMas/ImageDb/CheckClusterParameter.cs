/*
 * Holds the settings of a check-mark field and converts them to and from ClusterParameter's
 * key=value text. The constructor sets defaults and then overlays any keys found in its input
 * text. The ParameterText setter does the same overlay on the current values, while the getter
 * writes back only Required, Marker, LineColor, BrushColor and Group. Colours are kept here as
 * names such as "Black"; the base class helpers turn them into RGB text on output and back into
 * names on input. CheckMarkValue maps Marker to and from strings held by La.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    public class CheckClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Defaults are set first, so any key missing from inputParameter keeps its default, and an
        /// empty string skips parsing entirely. With only the defaults, ParameterText yields
        /// "Required=0;Marker=Circle;LineColor=0,0,0;BrushColor=0,0,0;Group=-1".
        /// </summary>
        public CheckClusterParameter(string inputParameter)
        {
            Required = 0;
            Marker = CheckClusterMarkerType.Circle;
            // -1 is the Group value kept when the text gives no valid Group.
            Group = -1;
            CheckBrushColorValue = "Black";
            CheckLineColorValue = "Black";
            CheckLineWidthValue = 2.0;

            CheckUseKeyboardCheck = 0;
            CheckInputRestrictionValue = "None";
            CheckProhibitedCharValue = "";
            CheckMaxValue = 0;
            CheckPaddingValue = "Left";
            CheckPaddingCharValue = "";

            if (inputParameter != "")
            {
                Dictionary<string, string> parameters = ParseParameterText(inputParameter);
                foreach (KeyValuePair<string, string> paramter in parameters)
                {
                    // Each key is converted inside its own try and failures are swallowed, so a
                    // bad value only keeps that field's earlier value. Example:
                    // "Group=abc;Required=1" leaves Group at -1 but sets Required to 1.
                    try
                    {
                        if (paramter.Key == ItemMarker)
                        {
                            // Enum.Parse needs the member name as written, for example
                            // "Marker=Oval". Other text throws, the catch swallows it, and Marker
                            // stays Circle.
                            Marker = (CheckClusterMarkerType)Enum.Parse(typeof(CheckClusterMarkerType),
                                paramter.Value);
                        }
                        else if (paramter.Key == ItemGroup)
                        {
                            Group = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemRequired)
                        {
                            Required = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemLineColor)
                        {
                            // Incoming colours are RGB text, optionally with a fourth component.
                            // ColorToString maps "255,0,0" or "255,0,0,x" to "Red", and anything
                            // it does not know to "Black".
                            CheckLineColorValue = ColorToString(paramter.Value);
                        }
                        else if (paramter.Key == ItemBrushColor)
                        {
                            CheckBrushColorValue = ColorToString(paramter.Value);
                        }
                        else if (paramter.Key == ItemUseKeyboard)
                        {
                            CheckUseKeyboardCheck = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemInputRestriction)
                        {
                            CheckInputRestrictionValue = paramter.Value;
                        }
                        else if (paramter.Key == ItemProhibitedCharacters)
                        {
                            CheckProhibitedCharValue = paramter.Value;
                        }
                        else if (paramter.Key == ItemMaxLength)
                        {
                            CheckMaxValue = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemPaddingDirection)
                        {
                            CheckPaddingValue = paramter.Value;
                        }
                        else if (paramter.Key == ItemPaddingCharacter)
                        {
                            CheckPaddingCharValue = paramter.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Key names shared by both parsers and by the ParameterText getter; renaming one changes
        /// the stored text format.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemMarker = "Marker";
        public static readonly string ItemLineColor = "LineColor";
        public static readonly string ItemLineWidth = "LineWidth";
        public static readonly string ItemBrushColor = "BrushColor";
        public static readonly string ItemGroup = "Group";
        public static readonly string ItemUseKeyboard = "UseKeyboard";
        public static readonly string ItemInputRestriction = "InputRestriction";
        public static readonly string ItemProhibitedCharacters = "ProhibitedCharacters";
        public static readonly string ItemMaxLength = "MaxLength";
        public static readonly string ItemPaddingDirection = "PaddingDirection";
        public static readonly string ItemPaddingCharacter = "PaddingCharacter";

        /// <summary>
        /// Separate LanguageFile instance read by CheckMarkValue.
        /// </summary>
        private LanguageFile La = new LanguageFile();

        /// <summary>
        /// Translates between Marker and the matching La strings, for example Circle and
        /// La.LblCycle. The getter returns "" for a Marker outside the ten listed. The setter
        /// ignores text that matches none of them, leaving Marker unchanged.
        /// </summary>
        public string CheckMarkValue
        {
            get
            {
                if (Marker == CheckClusterMarkerType.Circle) { return La.LblCycle; }
                if (Marker == CheckClusterMarkerType.Oval) { return La.LblOval; }
                if (Marker == CheckClusterMarkerType.CheckBox) { return La.LblCheckBox; }
                if (Marker == CheckClusterMarkerType.Check) { return La.LblCheck; }
                if (Marker == CheckClusterMarkerType.FillOval) { return La.LblFillOval; }
                if (Marker == CheckClusterMarkerType.FillRect) { return La.LblFillRect; }
                if (Marker == CheckClusterMarkerType.HorizontalLine) { return La.LblHorizontalLine; }
                if (Marker == CheckClusterMarkerType.HorizontalDouble) { return La.LblHorizontalDouble; }
                if (Marker == CheckClusterMarkerType.Cross) { return La.LblCross; }
                if (Marker == CheckClusterMarkerType.StretchCross) { return La.LblStretchCross; }
                return "";
            }
            set
            {
                if (value == La.LblCycle) { Marker = CheckClusterMarkerType.Circle; }
                else if (value == La.LblOval) { Marker = CheckClusterMarkerType.Oval; }
                else if (value == La.LblCheckBox) { Marker = CheckClusterMarkerType.CheckBox; }
                else if (value == La.LblCheck) { Marker = CheckClusterMarkerType.Check; }
                else if (value == La.LblFillOval) { Marker = CheckClusterMarkerType.FillOval; }
                else if (value == La.LblFillRect) { Marker = CheckClusterMarkerType.FillRect; }
                else if (value == La.LblHorizontalLine) { Marker = CheckClusterMarkerType.HorizontalLine; }
                else if (value == La.LblHorizontalDouble) { Marker = CheckClusterMarkerType.HorizontalDouble; }
                else if (value == La.LblCross) { Marker = CheckClusterMarkerType.Cross; }
                else if (value == La.LblStretchCross) { Marker = CheckClusterMarkerType.StretchCross; }
            }
        }
        public CheckClusterMarkerType Marker
        {
            get;
            set;
        } // ﾏｰｸの種類

        public bool DefaultChecked
        {
            get;
            set;
        } // 初期状態
        public int Group
        {
            get;
            set;
        } // 複数一枚

        public string CheckLineColorValue
        {
            get;
            set;
        }  // 線の色

        /// <summary>
        /// Set to 2.0 by the constructor; neither parser nor the getter reads or writes it in the
        /// parameter text.
        /// </summary>
        public double CheckLineWidthValue
        {
            get;
            set;
        } // 太さ

        public string CheckBrushColorValue
        {
            get;
            set;
        }  // 中身の色


        public int CheckUseKeyboardCheck
        {
            get;
            set;
        }   // 使用するか

        public string CheckInputRestrictionValue
        {
            get;
            set;
        }         // 入力制限 ※元のiniファイル記載のタイトルと同様に命名

        public string CheckProhibitedCharValue
        {
            get;
            set;
        }       // 禁止文字
        public int CheckMaxValue
        {
            get;
            set;

        }           // 初期最大出力文字
        public string CheckPaddingValue
        {
            get;
            set;
        }         // 0埋め方向 ※元のiniファイル記載のタイトルと同様に命名
        public string CheckPaddingCharValue
        {
            get;
            set;
        }       // 0埋め文字 ※元のiniファイル記載のタイトルと同様に命名


        /// <summary>
        /// Builds the text from five pairs only. The keyboard, restriction, prohibited-character,
        /// length and padding values that the setter parses are not written back, so they do not
        /// carry over through a get followed by a set.
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // Reading ParameterText sets CheckUseKeyboardCheck back to 0 when it was 1, so
                // calling the getter changes the object.
                if (CheckUseKeyboardCheck == 1)
                {
                    CheckUseKeyboardCheck = 0;
                }

                //マーカー、ラインの色、内部の色、グループ情報を設定
                string sParameterText = MakeParameterText
                (
                    ItemRequired, Required,
                        ItemMarker, Marker,
                        ItemLineColor, CheckLineColorValue,
                        ItemBrushColor, CheckBrushColorValue,
                        ItemGroup, Group
                );
                // MakeParameterText has already turned the two colour names into RGB text and
                // dropped any pair whose value was empty. Marker was written as its enum member
                // name.
                return sParameterText;
            }
            // Overlays the parsed keys on the current values without resetting first, so keys
            // missing from value keep what the object already holds. Per-key failures are
            // swallowed, as in the constructor.
            set
            {
                Dictionary<string, string> parameters = ParseParameterText(value);
                foreach (KeyValuePair<string, string> paramter in parameters)
                {
                    try
                    {
                        if (paramter.Key == ItemMarker)
                        {
                            Marker = (CheckClusterMarkerType)Enum.Parse(typeof(CheckClusterMarkerType),
                                paramter.Value);
                        }
                        else if (paramter.Key == ItemGroup)
                        {
                            Group = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemRequired)
                        {
                            Required = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemLineColor)
                        {
                            CheckLineColorValue = ColorToString(paramter.Value);
                        }
                        else if (paramter.Key == ItemBrushColor)
                        {
                            CheckBrushColorValue = ColorToString(paramter.Value);
                        }
                        else if (paramter.Key == ItemUseKeyboard)
                        {
                            CheckUseKeyboardCheck = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemInputRestriction)
                        {
                            CheckInputRestrictionValue = paramter.Value;
                        }
                        else if (paramter.Key == ItemProhibitedCharacters)
                        {
                            CheckProhibitedCharValue = paramter.Value;
                        }
                        else if (paramter.Key == ItemMaxLength)
                        {
                            CheckMaxValue = int.Parse(paramter.Value);
                        }
                        else if (paramter.Key == ItemPaddingDirection)
                        {
                            CheckPaddingValue = paramter.Value;
                        }
                        else if (paramter.Key == ItemPaddingCharacter)
                        {
                            CheckPaddingCharValue = paramter.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Always Check, the type that ToClusterParameter builds from default slot 11.
        /// </summary>
        public override ClusterType ClusterType { get { return ClusterType.Check; } }
    }
}
