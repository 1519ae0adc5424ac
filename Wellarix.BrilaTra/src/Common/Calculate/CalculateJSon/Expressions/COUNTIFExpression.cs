/*
 * Counts how many condition expressions from the ConditionRangeExpression child evaluate to true,
 * and returns that count as a decimal.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    public class COUNTIFExpression : AbstractExpression, IFunctionExpression
    {
        public COUNTIFExpression(IExpression parentExpression)
            : base(parentExpression)
        { }

        protected override object EvalOperation()
        {
            var results = GetChildExpressionByArgType(typeof(ConditionRangeExpression)).Eval();
            // If the range result is not a List<IExpression>, this cast throws
            // InvalidCastException.
            var boolResult = (List<IExpression>) results;
            // An empty list returns 0.
            decimal count = 0;
            foreach (var singleResult in boolResult)
            {
                if (singleResult.Eval())
                    count += 1;
            }
            return count;
        }
    }
}
