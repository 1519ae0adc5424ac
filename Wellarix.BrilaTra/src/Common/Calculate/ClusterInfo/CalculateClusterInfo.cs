using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;

namespace Wellarix.BrilaTra.Common.Calculate.ClusterInfo
{
    /// <summary>
    /// 計算結果
    /// </summary>
    public class CalculateResult : ICalculateResult
    {
        public string Value { get; set; }
        public string DisplayValue { get; set; }
        public object CalculateValue { get; set; }
        public bool OccuredCalculateError { get; set; }
        public bool OccuredConvertError { get; set; }
    }

    /// <summary>
    /// 計算クラスター(入力パラメータ Function の計算式を持つ)
    /// </summary>
    public class CalculateClusterInfo : ClusterInfoBase
    {
        private int calculatedRound = -1;
        private bool calculating;

        /// <summary>計算式の式木(変換できなかったときは null)</summary>
        public IExpression Expression { get; private set; }
        /// <summary>計算式が参照するクラスター(S{シート}C{クラスター})</summary>
        public List<string> References { get; private set; } = new List<string>();
        /// <summary>最後の計算結果(未計算は null)</summary>
        public ICalculateResult CalculateResult { get; private set; }

        /// <summary>
        /// 計算式を式木にする。変換できない式、使えない関数(isEnabledFunction が false)は変換エラー
        /// </summary>
        public void Parse(IParser parser, string autoCalculateType, Func<string, bool> isEnabledFunction, Provider.IProvider provider)
        {
            try
            {
                IExpression expression = parser.Parse(GetInputParameterValue("Function", string.Empty), "S" + SheetNo + "C" + Index, autoCalculateType);
                var nodes = new Stack<IExpression>(new[] { expression });
                var references = new List<string>();
                while (nodes.Count > 0)
                {
                    IExpression node = nodes.Pop();
                    if (node is IFunctionExpression && !isEnabledFunction(node.GetType().Name.Replace("Expression", string.Empty)))
                    {
                        throw new NotSupportedException(node.GetType().Name);
                    }
                    if (node is ILocatable) references.Add(((ILocatable)node).UniqueIndex);
                    node.ChildExpressions.ForEach(nodes.Push);
                }
                expression.Context.Provider = provider;
                Expression = expression;
                References = references;
            }
            catch (Exception)
            {
                Expression = null;
                CalculateResult = new CalculateResult { OccuredConvertError = true, Value = Value, DisplayValue = DisplayValue };
            }
        }

        /// <summary>
        /// round 回目の計算をする(同じ回ではもう一度計算しない)。循環参照は #REF!
        /// </summary>
        public void Calculate(int round)
        {
            if (Expression == null || calculatedRound == round) return;
            if (calculating) throw new CalculateException(CalculateJSon.Constraint.Common.REF_ERROR);
            calculating = true;
            var result = new CalculateResult();
            try
            {
                Expression.Context.ProviderContext = round;
                object value = Expression.Eval();
                decimal number;
                if (!(value is string) && !(value is bool) && CalculateJSon.Utils.ExpressionHelpers.TryToDecimal(value, out number))
                {
                    result.Value = CreateDecimalNumberString(number.ToString(CultureInfo.InvariantCulture), false);
                    result.DisplayValue = CreateFormattedNumberString(CreateDecimalNumberString(result.Value, true));
                    result.CalculateValue = decimal.Parse(result.Value, CultureInfo.InvariantCulture);
                }
                else
                {
                    result.Value = result.DisplayValue = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
                    result.CalculateValue = value;
                }
            }
            catch (CalculateException ex)
            {
                result.OccuredCalculateError = true;
                result.Value = result.DisplayValue = ex.ErrorValue;
            }
            catch (Exception)
            {
                result.OccuredCalculateError = true;
                result.Value = result.DisplayValue = CalculateJSon.Constraint.Common.ERROR;
            }
            finally
            {
                calculating = false;
            }
            calculatedRound = round;
            CalculateResult = result;
            Value = result.Value;
            DisplayValue = result.DisplayValue;
        }

        /// <summary>
        /// 計算に使う値(context は計算の回)。未計算なら先に計算し、計算エラーはそのまま伝える
        /// </summary>
        public override object GetCalculateValue(object context)
        {
            if (Expression == null) return base.GetCalculateValue(context);
            Calculate((int)context);
            if (CalculateResult.OccuredCalculateError) throw new CalculateException(CalculateResult.Value);
            return CalculateResult.CalculateValue;
        }
    }
}
