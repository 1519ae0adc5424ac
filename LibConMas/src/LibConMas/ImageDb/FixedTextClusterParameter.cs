/*
 * Holds the settings of a fixed-text field (the Required value, line count, width and color) and
 * converts them to and from the parameter text. The constructor sets defaults first and then
 * applies the keys found in the text. The ParameterText setter applies keys the same way without
 * resetting anything, and the getter always writes all four keys. A value that fails to parse is
 * dropped silently and the previous value stays.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// 固定文字クラスタ・パラメータについての情報を提供するクラス。
    /// </summary>
    public class FixedTextClusterParameter : TextClusterParameter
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
        /// <see cref="FixedTextClusterParameter"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="inputParameter">入力パラメータ。</param>
        public FixedTextClusterParameter(string inputParameter)
        {
            Required = 0;
            Lines = 1;
            FixedTextWidthValue = 8;
            FixedTextColorValue = "Black";

            // The empty catch swallows any failure for one key, such as a non-numeric Width. That
            // key keeps its default and later keys are still read.
            foreach (KeyValuePair<string, string> i in ParseParameterText(inputParameter))
            {
                try
                {
                    if (i.Key == TextClusterParameter.ItemRequired)
                    {
                        Required = int.Parse(i.Value);
                    }
                    else if (i.Key == TextClusterParameter.ItemLines)
                    {
                        Lines = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemWidth)
                    {
                        FixedTextWidthValue = int.Parse(i.Value);
                    }
                    else if (i.Key == ItemColor)
                    {
                        FixedTextColorValue = ColorToString(i.Value);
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
        public int FixedTextWidthValue { get; set; }

        /// <summary>
        /// 文字色値
        /// </summary>
        public string FixedTextColorValue { get; set; }

        /// <summary>
        /// クラスタ・パラメータの入力パラメータを取得または設定します。
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // Always emits Required, Lines, Width and Color in this order, even when they hold
                // the defaults.
                return MakeParameterText(ItemRequired, Required,
                    ItemLines, Lines,
                    ItemWidth, FixedTextWidthValue,
                    ItemColor, FixedTextColorValue);
            }
            set
            {
                // Only keys present in the text change; every other property keeps its current
                // value.
                foreach (KeyValuePair<string, string> i in ParseParameterText(value))
                {
                    try
                    {
                        if (i.Key == TextClusterParameter.ItemRequired)
                        {
                            Required = int.Parse(i.Value);
                        }
                        else if (i.Key == TextClusterParameter.ItemLines)
                        {
                            Lines = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemWidth)
                        {
                            FixedTextWidthValue = int.Parse(i.Value);
                        }
                        else if (i.Key == ItemColor)
                        {
                            FixedTextColorValue = ColorToString(i.Value);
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
            get { return ClusterType.FixedText; }
        }
    }
}
