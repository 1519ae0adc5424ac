/*
 * Checks numeric setting values and cuts extra decimal places. Each check method shows a modal
 * Windows Forms error box and returns false when the value fails, or returns true with no message,
 * so the caller decides what to do with rejected input. DecimalPlaces counts the fractional digits
 * of a number. When there are more than allowed, it has ChangeDecimalDigit cut the text down,
 * truncating rather than rounding.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LibConMas.ImageDb
{
    public class ClusterRestriction
    {
        LanguageFile La = new LanguageFile();

        /// <summary>
        /// クラスター制限クラスコンストラクター
        /// </summary>
        public ClusterRestriction() { }

        #region ■数値型の制限

        /// <summary>
        /// 数値を比較し、最大数＜最小数ならばエラー
        /// </summary>
        /// <param name="MaxNum">最大の数</param>
        /// <param name="MinNum">最小の数</param>
        /// <returns>true...比較した先の値がtrue
        /// false...比較した先の値がfalse</returns>
        public bool NumericComparison(double MaxNum, double MinNum)
        {
            // Equal values pass; only a maximum strictly below the minimum fails. Example: 5 and 5
            // returns true, while 4 and 5 returns false.
            if (MaxNum < MinNum)
            {
                MessageBox.Show(String.Format(La.ClusterMessage1), La.ClusterMessageTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 数値がプラスならば制限内
        /// </summary>
        /// <param name="InputNum">比較する値</param>
        /// <param name="ItemName">対象の項目名</param>
        /// <returns>true:数値がプラス
        /// false..数値がマイナス</returns>
        public bool NumericMoreZero(double InputNum, string ItemName)
        {
            // Zero fails as well as negative values, unlike NumericMoreEqualZero.
            if (InputNum <= 0)
            {
                MessageBox.Show(String.Format(La.ClusterMessage2, ItemName), La.ClusterMessageTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数値がゼロを含みプラスならば制限内
        /// </summary>
        /// <param name="InputNum">比較する値</param>
        /// <param name="ItemName">対象の項目名</param>
        /// <returns>true:数値がプラス
        /// false..数値がマイナス</returns>
        public bool NumericMoreEqualZero(double InputNum, string ItemName)
        {
            // Zero passes; only values below zero fail.
            if (InputNum < 0)
            {
                MessageBox.Show(String.Format(La.ClusterMessage53, ItemName), La.ClusterMessageTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 小数点以下が指定された桁数を超える場合は指定桁数に切り捨てる
        /// </summary>
        /// <param name="InputDeimal"> 比較する最大桁数</param>
        /// <param name="InputNum">比較する値</param>
        /// <returns>桁数が指定した桁内ならば値をそのまま、
        /// 超過していれば指定桁数に切り捨てた値を文字列で返す
        /// </returns>
        public string DecimalPlaces(double InputDeimal, double InputNum, string ItemName)
        {
            //小数点以下を取得するためのシェイプアルゴリズム

            int DecimalCount;
            // Trailing zeros are trimmed so they are not counted. A whole number such as 100 trims
            // to 1, has no point and counts 0 digits.
            string FormatNum = InputNum.ToString().TrimEnd('0');

            int i = FormatNum.IndexOf('.');
            if (i == -1)
            {
                DecimalCount = 0;
            }
            else
            {
                DecimalCount = FormatNum.Substring(i + 1).Length;
            }

            // Truncates only when there are more fractional digits than allowed. Example: 1.2345
            // with 2 allowed counts 4 digits and returns 1.23, while 1.2 with 2 allowed returns
            // 1.2 unchanged.
            if (InputDeimal < DecimalCount)
            {
                return ChangeDecimalDigit(InputNum.ToString(), InputDeimal.ToString());
            }
            return InputNum.ToString();
        }

        /// <summary>
        /// 与えられた文字列を小数点以下指定の桁数に切り捨てる
        /// </summary>
        /// <param name="number">対象文字列</param>
        /// <param name="stDecimalCount">小数点以下指定の桁数</param>
        /// <returns>小数点以下指定の桁数に切り捨てられた文字列</returns>
        public string ChangeDecimalDigit(string number, string stDecimalCount)
        {
            try
            {
                if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(stDecimalCount))
                {
                    // A non-numeric digit count throws, and the catch returns the input unchanged.
                    // A negative count adds no digits, so only the integer part is kept.
                    int DecimalCount = int.Parse(stDecimalCount);
                    // Whole numbers are padded: 5 with 2 digits becomes 5.00. With 0 digits the
                    // lone point is dropped, and 5 is returned.
                    if (!number.Contains("."))
                    {
                        string strDecimalPoint = ".";
                        for (int i = 0; i < DecimalCount; i++)
                        {
                            strDecimalPoint = strDecimalPoint + "0";
                        }
                        if (strDecimalPoint == ".")
                        {
                            strDecimalPoint = "";
                        }
                        return number + strDecimalPoint;
                    }
                    // Exactly one point is needed; text with more than one is returned unchanged.
                    var array = number.Split('.');
                    if (array.Count() == 2)
                    {
                        string strDecimal = array[1];
                        string strDecimalPoint = ".";
                        // Copies digits up to the count and pads with zeros past the end, so the
                        // result has exactly that many digits. For example, 1.239 to 2 gives 1.23,
                        // 1.2 to 3 gives 1.200, and a count of 0 gives just the integer part.
                        for (int i = 0; i < DecimalCount; i++)
                        {
                            if ((strDecimal.Length - 1) >= i)
                            {
                                strDecimalPoint = strDecimalPoint + strDecimal[i];
                            }
                            else
                            {
                                strDecimalPoint = strDecimalPoint + "0";
                            }
                        }
                        if (strDecimalPoint == ".")
                        {
                            strDecimalPoint = "";
                        }
                        return array[0] + strDecimalPoint;
                    }
                    return number;
                }
                else
                {
                    return number;
                }
            }
            catch
            {
                return number;
            }
        }

        #endregion

        /// <summary>
        /// Values up to and including 10 pass; 11 and above show an error and return false.
        /// </summary>
        public bool NumericMax(int InputNum)
        {
            if (InputNum > 10)
            {
                MessageBox.Show(String.Format(La.NumCheckMessage2), La.ClusterMessageTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }
}
