using System;
using System.Collections.Generic;
using System.Globalization;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Utils
{
    /// <summary>
    /// 式の評価で使う値の変換
    /// </summary>
    public static class ExpressionHelpers
    {
        /// <summary>
        /// 一覧の各式を評価し、数値を取り出す。クラスター参照は数値のものだけ、
        /// それ以外(定数・関数)は数値に変換できるものを数える
        /// </summary>
        public static List<decimal> ExtractNumberValue(IEnumerable<IExpression> expressions)
        {
            var numbers = new List<decimal>();
            foreach (IExpression expression in expressions)
            {
                object value = expression.Eval();
                decimal number;
                if (expression is ClusterExpression)
                {
                    if (value is decimal) numbers.Add((decimal)value);
                }
                else if (!(value is string) && TryToDecimal(value, out number))
                {
                    numbers.Add(number);
                }
                else if (value is string && decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                {
                    numbers.Add(number);
                }
            }
            return numbers;
        }

        /// <summary>
        /// 四則演算の被演算子を数値にする。空は 0、真偽値は 1/0、数値にできない文字列は #VALUE!
        /// </summary>
        public static decimal ToOperand(object value)
        {
            if (value == null || (value is string && ((string)value).Length == 0)) return 0m;
            decimal number;
            if (TryToDecimal(value, out number)) return number;
            throw new CalculateException(Constraint.Common.ERROR);
        }

        /// <summary>
        /// 数値(文字列は数値の書式のもの)を decimal にする
        /// </summary>
        public static bool TryToDecimal(object value, out decimal number)
        {
            number = 0m;
            if (value == null) return false;
            if (value is bool)
            {
                number = (bool)value ? 1m : 0m;
                return true;
            }
            if (value is string)
            {
                return decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
            }
            try
            {
                number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
