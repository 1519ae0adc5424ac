/*
 * Counts the decimal values that ExpressionHelpers.ExtractNumberValue takes from the first child's
 * result and returns that count as a decimal.
 */
using System.Collections.Generic;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Utils;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    public class COUNTExpression : AbstractExpression, IFunctionExpression
    {
        public COUNTExpression(IExpression parentExpression)
            : base(parentExpression)
        { }

        protected override object EvalOperation()
        {
            List<decimal> evalResults = ExpressionHelpers.ExtractNumberValue(ChildExpressions[0].Eval());
            // The int count is turned into a decimal by way of its string form, and any child
            // after ChildExpressions[0] is ignored.
            return decimal.Parse(evalResults.Count.ToString());
        }
    }
}
