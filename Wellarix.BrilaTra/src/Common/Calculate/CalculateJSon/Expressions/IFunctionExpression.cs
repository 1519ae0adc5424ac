namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    /// <summary>
    /// 関数(function_name を持つノード)の式
    /// </summary>
    public interface IFunctionExpression : IExpression
    {
    }
}
