/*
 * Counts the blank values (null, or with an empty string form) among the items of the
 * ValuesExpression child, and returns the count as a decimal.
 */
using Wellarix.BrilaTra;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
	public class COUNTBLANKExpression : AbstractExpression, IFunctionExpression, IExpression
	{
		public COUNTBLANKExpression(IExpression parentExpression) : base(parentExpression)
		{
		}

		protected override object EvalOperation()
		{
			List<IExpression> childExpressionByArgType = GetChildExpressionByArgType(typeof(ValuesExpression)).Eval();
			decimal num = 0m;
			foreach (IExpression item in childExpressionByArgType)
			{
				dynamic val = item.Eval();
				// Null is tested first so ToString is not called on it; a value of 0 gives "0" and
				// is not counted.
				if (val == null || string.IsNullOrEmpty(val.ToString()))
				{
					num++;
				}
			}
			return num;
		}
	}
}
