/*
 * Declares conversion of a JSON object, passed untyped as object, into an expression tree.
 */
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon
{
    /// <summary>
    /// JSonから式木への変換インタフェース
    /// </summary>
    public interface IConverter
    {
        IExpression ConvertJSonToExpression(object json);
    }
}
