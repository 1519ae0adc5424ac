/*
 * Reads and writes cluster parameter strings, which are semicolon-separated key=value pairs where
 * ";;" stands for a literal ';'. ToClusterParameter picks a concrete subclass by cluster type
 * string and builds it from the former parameter text. If an update list of alternating keys and
 * values gives non-empty text through MakeParameterText, that text then replaces ParameterText.
 * MakeParameterText runs color-related values through ColorToRGB, and ColorToString maps RGB
 * strings back to color names. Subclasses also get shared numeric checks and an error-string
 * builder.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    public abstract class ClusterParameterBase
    {
        public abstract List<string> errorList { get; set; }
        public abstract ClusterType ClusterType { get;}
        public abstract string ParameterText { get; set; }

        /// <summary>
        /// パラメータ(ingredient.input_parameter)を";"文字で分割する
        /// </summary>
        /// <param name="text">ingredient.input_parameter</param>
        /// <returns>";" で分割した内容</returns>
        protected static Dictionary<string, string> ParseParameterText(string text)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            List<string> parameterList = new List<string>();
            StringBuilder shuriWork = new StringBuilder();
            //第一段階
            // (String)";文字で区切って、ArrayLIstに入れる
            for (int num = 0; num < text.Length; num++)
            {

                // Scans character by character rather than using Split, so that a doubled ";;" can
                // be kept as data instead of being treated as two separators.
                char ch = text[num];
                if (ch == ';')
                {
                    //最後まで行った
                    if (num == text.Length - 1)
                    {
                        // A ';' in the last position ends the scan without adding anything, and
                        // the segment collected so far is still added after the loop; "a=1;" and
                        // "a=1" both give the single segment "a=1".
                        break;
                    }
                    // ;;で一つの;になる
                    if (text[num + 1] == ';')
                    {
                        // The pair ";;" becomes one ';' inside the current segment, and num++
                        // skips the second one; "a=x;;y;b=2" gives the segments "a=x;y" and "b=2".
                        shuriWork.Append(';');
                        num++;
                    }
                    else
                    {
                        //ここで区切る
                        parameterList.Add(shuriWork.ToString());
                        shuriWork.Clear();
                    }
                    continue;
                }
                shuriWork.Append(ch);
            }
            // A trailing segment is added only when non-empty. Empty segments between separators
            // are added inside the loop but are dropped below because they contain no '='.
            if (0 < shuriWork.Length)
            {
                parameterList.Add(shuriWork.ToString());
            }
            // ParameterListに入ったそれぞれの文字列をHashにいれる
            foreach (string parameter in parameterList)
            {
                int separatorIndex = parameter.IndexOf('=');
                // Segments with no '=' or with '=' first (an empty key) are ignored. Because only
                // the first '=' splits, "k=a=b" gives key "k" and value "a=b".
                if (separatorIndex == 0 || separatorIndex == -1)
                {
                    continue;
                }
                // Assigning through the indexer means a repeated key keeps its last value instead
                // of throwing.
                result[parameter.Substring(0, separatorIndex)] = parameter.Substring(separatorIndex + 1);
            }
            return result;
        }
        /// <summary>
        /// 新パラメータ設定文字列作成
        /// </summary>
        /// <param name="args">Item=Value</param>
        /// <returns></returns>
        protected static string MakeParameterText(params object[] args)
        {
            // Arguments alternate key, value; an odd count cannot form pairs and throws
            // ArgumentException.
            if (args.Length % 2 != 0)
            {
                throw new ArgumentException("MakeParamterText parameter must be even");
            }
            StringBuilder stringBuilder = new StringBuilder();
            bool isFirst = true;
            for (int i = 0; i < args.Length; i += 2)
            {
                // Escaping ';' as ";;" here is the inverse of the unescaping in
                // ParseParameterText, so text built here parses back to the same keys and values.
                string key = args[i].ToString().Replace(";", ";;");
                string value = "";
                if (args[i + 1] != null)
                {
                    value = args[i + 1].ToString().Replace(";", ";;");
                }
                // The key is compared after escaping, and the literal "color" is accepted besides
                // the constants; a non-empty value for any of these keys is replaced by
                // ColorToRGB's RGB string, and unknown names become R0_G0_B0.
                if (key == ClusterConstants.COLOR || key == "color"
                    || key == ClusterConstants.LINE_COLOR || key == ClusterConstants.BRUSH_COLOR
                    || key == ClusterConstants.BACKGROUND_COLOR || key == ClusterConstants.BUTTON_FONT_COLOR
                    || key == ClusterConstants.FONT_COLOR || key == ClusterConstants.ALLOW_MIN_BACKGROUND_COLOR
                    || key == ClusterConstants.ALLOW_MIN_FONT_COLOR || key == ClusterConstants.ALLOW_MAX_BACKGROUND_COLOR
                    || key == ClusterConstants.ALLOW_MAX_FONT_COLOR)
                {
                    if (value != "")
                    {
                        value = ColorToRGB(value);
                    }
                }
                // A pair whose value is null or empty is not written at all; ("a","x;y","b",null)
                // produces "a=x;;y".
                if (value != "")
                {
                    if (!isFirst)
                    {
                        stringBuilder.Append(";");
                    }
                    stringBuilder.AppendFormat("{0}={1}", key, value);
                }
                isFirst = false;
            }
            return stringBuilder.ToString();
        }
        public static ClusterParameterBase ToClusterParameter(string clusterType, string formerInputParameter,
                                                              List<string> updateArray)
        {
            ClusterParameterBase clusterParameterBase = null;
            // Each listed cluster type constant selects its own subclass, constructed from the
            // former text; an unlisted type leaves null and skips the update step below.
            switch (clusterType)
            {
                case ClusterConstants.KEYBOARD_TEXT:
                    clusterParameterBase = new KeyboardClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.NUMERIC:
                    clusterParameterBase = new NumericClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.INPUT_NUMERIC:
                    clusterParameterBase = new InputNumericClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.NUMBER_HOURS:
                    clusterParameterBase = new NumberHoursClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.TIME:
                    clusterParameterBase = new TimeClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.CHECK:
                    clusterParameterBase = new CheckClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.SELECT:
                    clusterParameterBase = new SelectClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.MULTI_SELECT:
                    clusterParameterBase = new MultiSelectClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.IMAGE:
                    clusterParameterBase = new ImageClusterParameter(formerInputParameter);
                    break;
                case ClusterConstants.FREE_DRAW:
                    clusterParameterBase = new FreeDrawClusterParameter(formerInputParameter);
                    break;
                default:
                    clusterParameterBase = null;
                    break;
            }
            if (clusterParameterBase != null)
            {
                string text = "";
                // At least two entries are needed for one pair. An odd count of three or more
                // still reaches MakeParameterText and throws ArgumentException.
                if (updateArray != null && updateArray.Count() >= 2)
                {
                    object[] args = updateArray.ToArray();
                    text = MakeParameterText(args);
                }
                // When every supplied value was empty the built text is "", and ParameterText
                // keeps whatever the constructor left.
                if (text != "")
                {
                    clusterParameterBase.ParameterText = text;
                }
            }
            return clusterParameterBase;
        }
        /// <summary>
        /// Exact, case-sensitive comparisons in a fixed order map each WellarixConstants color name
        /// to its ClusterConstants RGB string. NO_FILL is returned unchanged, and any other input,
        /// including null, yields R0_G0_B0.
        /// </summary>
        public static string ColorToRGB(string color)
        {
            if (color == WellarixConstants.WHITE)
            {
                return ClusterConstants.R255_G255_B255;
            }
            if (color == WellarixConstants.GRAY)
            {
                return ClusterConstants.R125_G125_B125;
            }
            if (color == WellarixConstants.BLACK)
            {
                return ClusterConstants.R0_G0_B0;
            }
            if (color == WellarixConstants.LIGHT_YELLOW)
            {
                return ClusterConstants.R255_G255_B153;
            }
            if (color == WellarixConstants.YELLOW)
            {
                return ClusterConstants.R255_G255_B0;
            }
            if (color == WellarixConstants.ORANGE)
            {
                return ClusterConstants.R255_G153_B0;
            }
            if (color == WellarixConstants.RED)
            {
                return ClusterConstants.R255_G0_B0;
            }
            if (color == WellarixConstants.PINK)
            {
                return ClusterConstants.R255_G102_B153;
            }
            if (color == WellarixConstants.VIOLET_RED)
            {
                return ClusterConstants.R204_G0_B255;
            }
            if (color == WellarixConstants.PURPLE)
            {
                return ClusterConstants.R102_G153_B255;
            }
            if (color == WellarixConstants.BLUE)
            {
                return ClusterConstants.R0_G51_B255;
            }
            if (color == WellarixConstants.LIGHT_BLUE)
            {
                return ClusterConstants.R153_G204_B255;
            }
            if (color == WellarixConstants.LIGHT_GREEN)
            {
                return ClusterConstants.R102_G255_B0;
            }
            if (color == WellarixConstants.GREEN)
            {
                return ClusterConstants.R0_G102_B0;
            }
            if (color == WellarixConstants.BROWN)
            {
                return ClusterConstants.R153_G102_B0;
            }
            if (color == WellarixConstants.NO_FILL)
            {
                return color;
            }
            return ClusterConstants.R0_G0_B0;
        }
        public static string ColorToString(string stRGB)
        {
            string text = ClusterConstants.R0_G0_B0;
            // A four-part comma list keeps only its first three parts rejoined with ','; "a,b,c,d"
            // becomes "a,b,c". Any other part count leaves the whole input to be compared.
            string[] array = stRGB.Split(new char[]
            {
                ','
            }
                );
            if (array.Count() == 4)
            {
                text = array[ClusterConstants.ARRAY_ZERO] + "," + array[ClusterConstants.ARRAY_ONE] + "," +
                       array[ClusterConstants.ARRAY_TWO];
            }
            else
            {
                text = stRGB;
            }
            // RGB strings are tried first, then color names are accepted and returned as they are;
            // anything matching neither, NO_FILL included, falls through to BLACK.
            if (text == ClusterConstants.R255_G255_B255)
            {
                return WellarixConstants.WHITE;
            }
            if (text == ClusterConstants.R125_G125_B125)
            {
                return WellarixConstants.GRAY;
            }
            if (text == ClusterConstants.R0_G0_B0)  
            {
                return WellarixConstants.BLACK;
            }
            if (text == ClusterConstants.R255_G255_B153)
            {
                return WellarixConstants.LIGHT_YELLOW;
            }
            if (text == ClusterConstants.R255_G255_B0)
            {
                return WellarixConstants.YELLOW;
            }
            if (text == ClusterConstants.R255_G153_B0)
            {
                return WellarixConstants.ORANGE;
            }
            if (text == ClusterConstants.R255_G0_B0)
            {
                return WellarixConstants.RED;
            }
            if (text == ClusterConstants.R255_G102_B153)
            {
                return WellarixConstants.PINK;
            }
            if (text == ClusterConstants.R204_G0_B255)
            {
                return WellarixConstants.VIOLET_RED;
            }
            if (text == ClusterConstants.R102_G153_B255)
            {
                return WellarixConstants.PURPLE;
            }
            if (text == ClusterConstants.R0_G51_B255)
            {
                return WellarixConstants.BLUE;
            }
            if (text == ClusterConstants.R153_G204_B255)
            {
                return WellarixConstants.LIGHT_BLUE;
            }
            if (text == ClusterConstants.R102_G255_B0)
            {
                return WellarixConstants.LIGHT_GREEN;
            }
            if (text == ClusterConstants.R0_G102_B0)
            {
                return WellarixConstants.GREEN;
            }
            if (text == ClusterConstants.R153_G102_B0)
            {
                return WellarixConstants.BROWN;
            }
            if (text == WellarixConstants.WHITE)
            {
                return WellarixConstants.WHITE;
            }
            if (text == WellarixConstants.GRAY)
            {
                return WellarixConstants.GRAY;
            }
            if (text == WellarixConstants.BLACK)
            {
                return WellarixConstants.BLACK;
            }
            if (text == WellarixConstants.LIGHT_YELLOW)
            {
                return WellarixConstants.LIGHT_YELLOW;
            }
            if (text == WellarixConstants.YELLOW)
            {
                return WellarixConstants.YELLOW;
            }
            if (text == WellarixConstants.ORANGE)
            {
                return WellarixConstants.ORANGE;
            }
            if (text == WellarixConstants.RED)
            {
                return WellarixConstants.RED;
            }
            if (text == WellarixConstants.PINK)
            {
                return WellarixConstants.PINK;
            }
            if (text == WellarixConstants.VIOLET_RED)
            {
                return WellarixConstants.VIOLET_RED;
            }
            if (text == WellarixConstants.PURPLE)
            {
                return WellarixConstants.PURPLE;
            }
            if (text == WellarixConstants.BLUE)
            {
                return WellarixConstants.BLUE;
            }
            if (text == WellarixConstants.LIGHT_BLUE)
            {
                return WellarixConstants.LIGHT_BLUE;
            }
            if (text == WellarixConstants.LIGHT_GREEN)
            {
                return WellarixConstants.LIGHT_GREEN;
            }
            if (text == WellarixConstants.GREEN)
            {
                return WellarixConstants.GREEN;
            }
            if (text == WellarixConstants.BROWN)
            {
                return WellarixConstants.BROWN;
            }
            return WellarixConstants.BLACK;
        }
        /// <summary>
        /// 数値の大小比較
        /// </summary>
        public bool NumericComparison(double MaxNum, double MinNum) //大きい数・小さい数
        {
            // Only a strictly smaller MaxNum fails, so (5, 5) returns true and (3, 5) returns
            // false.
            if (MaxNum < MinNum) //小さい数より、大きい数が小さいの時
            {
                //その場合ここが該当項目なので、エラー表示をする。
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数値が0以下か
        /// </summary>
        public bool NumericMoreZero(double InputNum)
        {
            // Zero and negative values fail; 0.001 passes.
            if (InputNum <= 0) //指定数以下の時
            {
                //その場合ここが該当項目なので、エラー表示をする。
                return false;
            }
            return true;
        }
        /// <summary>
        /// 小数点以下の桁数が規定以上か
        /// </summary>
        public bool DecimalPlaces(double InputDeimal, double InputNum)  //受け取る数・受け取る数値
        {
            int decimalPlaces;

            // A custom format with "0." and optional '#' digits writes the number in plain
            // positional form without an exponent, in invariant culture so the separator is always
            // '.'. Digits after the dot can then be counted; 1.25 becomes "1.25".
            string stInputNum = InputNum.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture).TrimEnd('0');

            int dotIndex = stInputNum.IndexOf('.');  //。の位置
            // No dot means the value printed as a whole number, so it has zero decimal places.
            if (dotIndex == -1)
                decimalPlaces = 0;
            else
                decimalPlaces = (stInputNum.Substring(dotIndex + 1)).Length; //小数の個数

            // InputDeimal is the allowed maximum. With 1 allowed, 1.25 has 2 places and returns
            // false; with 2 allowed, it returns true.
            if (InputDeimal < decimalPlaces)
            {
                return false;
            }
            return true;
        }
        //パラメータエラーの処理
        public string MakeErrString(string key, string value)
        {
            string paramErr = string.Empty;

                // Produces text of the form "invalid data : key , value" with both parts inserted
                // as given.
                paramErr = "invalid data : " + key + " , " + value;

            return paramErr;
        }
        /// <summary>
        /// Each instance creates its own ClusterParameterEntity when it is constructed.
        /// </summary>
        public ClusterParameterEntity cpe = new ClusterParameterEntity();
    }
}
