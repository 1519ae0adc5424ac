/*
 * Expressions evaluate against an environment, reporting success as a bool with a possibly null
 * result.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions {
    public partial interface IExpression {
#nullable enable
        bool TryEvaluate(IExpressionEnviroment enviroment, out object? value);
    }
}
