/*
 * Returns the ValueExpression child's result, or the ValueIfErrorExpression child's result if
 * evaluating the first one throws.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    public class IFERRORExpression : AbstractExpression, IFunctionExpression
    {
        public IFERRORExpression(IExpression parentExpression)
            : base(parentExpression)
        { }

        protected override object EvalOperation()
        {
            try { return GetChildExpressionByArgType(typeof(ValueExpression)).Eval(); }
            catch { return GetChildExpressionByArgType(typeof(ValueIfErrorExpression)).Eval(); }
        }

    }
}
