/*
 * Counts the non-empty values among the expressions that the first child evaluates to, and returns
 * that count as a decimal.
 */
using Wellarix.BrilaTra;
using System.Collections.Generic;
using Microsoft.VisualBasic;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
	public class COUNTAExpression : AbstractExpression, IFunctionExpression, IExpression
	{
		public COUNTAExpression(IExpression parentExpression) : base(parentExpression)
		{
		}

		protected override object EvalOperation()
		{
			List<decimal> list = new List<decimal>();
			foreach (IExpression current in ChildExpressions[0].Eval())
			{
				dynamic obj = current.Eval();
				// Only a ClusterExpression result is checked for blankness: a cluster giving null
				// or an empty string adds nothing, while non-numeric text is counted as zero.
				if (!(current is ClusterExpression))
				{
					list.Add(System.Convert.ToDecimal(obj));
				}
				else if (Information.IsNumeric(obj) && !(obj is string))
				{
					list.Add(System.Convert.ToDecimal(obj));
				}
				else if (!string.IsNullOrEmpty(obj))
				{
					list.Add(decimal.Zero);
				}
			}
			return System.Convert.ToDecimal(list.Count);
		}
	}
}
