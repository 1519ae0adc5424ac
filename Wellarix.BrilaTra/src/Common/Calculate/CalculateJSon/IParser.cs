/*
 * Declares parsing of expression text into an expression tree, and both overloads default the auto
 * calculate type to the string 1.
 */
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon
{
    /// <summary>
    /// 式文字列の解析インタフェース
    /// </summary>
    public interface IParser
    {
        IExpression Parse(string expressionText, string autoCalculateType = "1");
        IExpression Parse(string expressionText, string provateName, string autoCalculateType = "1");
    }
}
