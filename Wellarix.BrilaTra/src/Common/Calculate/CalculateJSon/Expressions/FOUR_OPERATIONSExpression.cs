using System;
using System.Collections.Generic;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Utils;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    /// <summary>
    /// 四則演算(arguments: {"type":"ADDITION"等,"values":[左,右]})
    /// </summary>
    public class FOUR_OPERATIONSExpression : AbstractExpression, IFunctionExpression
    {
        public FOUR_OPERATIONSExpression(IExpression parentExpression) : base(parentExpression)
        {
        }

        /// <summary>ADDITION / SUBTRACTION / MULTIPLICATION / DIVISION</summary>
        public string OperationType { get; set; }

        protected override object EvalOperation()
        {
            var operands = (List<IExpression>)GetChildExpressionByArgType(typeof(ValuesExpression)).Eval();
            decimal result = ExpressionHelpers.ToOperand(operands[0].Eval());
            for (int i = 1; i < operands.Count; i++)
            {
                decimal right = ExpressionHelpers.ToOperand(operands[i].Eval());
                try
                {
                    switch (OperationType)
                    {
                        case TypeList.Addition: result += right; break;
                        case TypeList.Subtraction: result -= right; break;
                        case TypeList.Multiplication: result *= right; break;
                        case TypeList.Division:
                            if (right == 0m) throw new CalculateException(Constraint.Common.DIV_ERROR);
                            result /= right;
                            break;
                        default: throw new CalculateException(Constraint.Common.ERROR);
                    }
                }
                catch (OverflowException)
                {
                    throw new CalculateException(Constraint.Common.NUM_ERROR);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// SUM(arguments: {"values":[…]})
    /// </summary>
    public class SUMExpression : AbstractExpression, IFunctionExpression
    {
        public SUMExpression(IExpression parentExpression) : base(parentExpression)
        {
        }

        protected override object EvalOperation()
        {
            decimal sum = 0m;
            foreach (decimal value in ExpressionHelpers.ExtractNumberValue((List<IExpression>)GetChildExpressionByArgType(typeof(ValuesExpression)).Eval()))
            {
                sum += value;
            }
            return sum;
        }
    }
}
