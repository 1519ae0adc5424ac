/*
 * Holds the settings of a free-text field and converts them to and from the parameter text: the
 * Required value, width, color, the shortcut camera value and a photo date choice. The photo date
 * is one number in the text but two flags here, so the constructor and setter split it and the
 * getter joins it again. A failure for one key is swallowed and that key keeps its previous value.
 * Unlike the fixed-text field, Lines is neither read nor written.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// フリー文字クラスタ・パラメータについての情報を提供するクラス。
    /// </summary>
    public class FreeTextClusterParameter : TextClusterParameter
    {
        /// <summary>
        /// パラメータ内に文字幅属性があることを表す
        /// <see cref="ItemWidth"/> 文字列。
        /// </summary>
        public static readonly string ItemWidth = "Width";

        /// <summary>
        /// パラメータ内に文字色属性があることを表す
        /// <see cref="ItemColor"/> 文字列。
        /// </summary>
        public static readonly string ItemColor = "Color";

        /// <summary>
        /// パラメータ内にショートカットカメラ起動属性があることを表す
        /// <see cref="ItemEnableShortcut"/> 文字列。
        /// </summary>
        public static readonly string ItemEnableShortcut = "EnableShortcut";

        /// <summary>
        /// パラメータ内にフリー文字写真日付属性があることを表す
        /// <see cref="ItemPhotoDate"/> 文字列。
        /// </summary>
        public static readonly string ItemPhotoDate = "PhotoDate";

        /// <summary>
        /// <see cref="FreeTextClusterParameter"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="inputParameter">入力パラメータ。</param>
        public FreeTextClusterParameter(string inputParameter)
        {
            // Defaults are set only for empty text. For non-empty text a missing key leaves its
            // property at the type default, so an absent Color gives null rather than Black and an
            // absent Width gives 0 rather than 8. PhotoDateFreeTextValue2 is set on neither path
            // before parsing and starts at 0.
            if (inputParameter == "")
            {
                Required = 0;
                FreeTextWidthValue = 8;
                FreeTextColorValue = "Black";
                IsShortcutCameraFreeText = 0;
                PhotoDateFreeTextValue = 0;
                return;
            }

            // Each key is parsed inside its own try block with an empty catch, so a bad number
            // leaves that property unchanged and parsing continues.
            foreach (KeyValuePair<string, string> i in ParseParameterText(inputParameter))
            {
                try
                {
                    if (i.Key == TextClusterParameter.ItemRequired)
                    {
                        Required = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemWidth)
                    {
                        FreeTextWidthValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemColor)
                    {
                        FreeTextColorValue = ColorToString(i.Value);
                    }
                    else if (i.Key == ItemEnableShortcut)
                    {
                        IsShortcutCameraFreeText = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemPhotoDate)
                    {
                        var temp_value = i.Value;
                        // The single PhotoDate number becomes two mutually exclusive flags. 1 sets
                        // the date flag, 2 sets the time flag, and any other text, including 0 or
                        // a non-number, clears both.
                        if (temp_value == "1")
                        {
                            PhotoDateFreeTextValue = 1;
                            PhotoDateFreeTextValue2 = 0;
                        }
                        else if (temp_value == "2")
                        {
                            PhotoDateFreeTextValue = 0;
                            PhotoDateFreeTextValue2 = 1;
                        }
                        else
                        {
                            PhotoDateFreeTextValue = 0;
                            PhotoDateFreeTextValue2 = 0;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 文字幅値
        /// </summary>
        public int FreeTextWidthValue { get; set; }

        /// <summary>
        /// 文字色値
        /// </summary>
        public string FreeTextColorValue { get; set; }

        /// <summary>
        /// ショートカットカメラ起動値
        /// </summary>
        public int IsShortcutCameraFreeText { get; set; }

        /// <summary>
        /// フリー文字写真日付値
        /// </summary>
        public int PhotoDateFreeTextValue { get; set; }

        /// <summary>
        /// フリー文字写真時刻値
        /// </summary>
        public int PhotoDateFreeTextValue2 { get; set; }

        /// <summary>
        /// クラスタ・パラメータの入力パラメータを取得または設定します。
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // Joins the two flags back into one number, testing the date flag first. If both
                // flags were set to 1 directly, the text says 1 and the time flag is lost; with
                // neither set, it says 0.
                int PhotoDateValue = 0;

                if (PhotoDateFreeTextValue == 1)
                {
                    PhotoDateValue = 1;
                }
                else if (PhotoDateFreeTextValue2 == 1)
                {
                    PhotoDateValue = 2;
                }
                // Always writes all five keys in this order.
                return MakeParameterText(ItemRequired, Required,
                    ItemWidth, FreeTextWidthValue,
                    ItemColor, FreeTextColorValue,
                    ItemEnableShortcut, IsShortcutCameraFreeText,
                    ItemPhotoDate, PhotoDateValue);
            }
            set
            {
                // Applies only the keys found in the text on top of the current values; no
                // defaults are reset.
                foreach (KeyValuePair<string, string> i in ParseParameterText(value))
                {
                    try
                    {
                        if (i.Key == TextClusterParameter.ItemRequired)
                        {
                            Required = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemWidth)
                        {
                            FreeTextWidthValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemColor)
                        {
                            FreeTextColorValue = ColorToString(i.Value);
                        }
                        else if (i.Key == ItemEnableShortcut)
                        {
                            IsShortcutCameraFreeText = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemPhotoDate)
                        {
                            var temp_value = i.Value;
                            if (temp_value == "1")
                            {
                                PhotoDateFreeTextValue = 1;
                                PhotoDateFreeTextValue2 = 0;
                            }
                            else if (temp_value == "2")
                            {
                                PhotoDateFreeTextValue = 0;
                                PhotoDateFreeTextValue2 = 1;
                            }
                            else
                            {
                                PhotoDateFreeTextValue = 0;
                                PhotoDateFreeTextValue2 = 0;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// クラスタ・タイプを取得します。
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.FreeText; }
        }
    }
}
