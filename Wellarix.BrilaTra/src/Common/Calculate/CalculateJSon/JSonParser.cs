using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon
{
    /// <summary>
    /// 計算クラスターの計算式(JSon文字列)を式木にする
    /// </summary>
    public class JSonParser : IParser
    {
        private readonly IConverter converter = new ConverterNotRecursive();

        public IExpression Parse(string expressionText, string autoCalculateType = "1")
        {
            return Parse(expressionText, null, autoCalculateType);
        }

        public IExpression Parse(string expressionText, string provateName, string autoCalculateType = "1")
        {
            IExpression expression = converter.ConvertJSonToExpression(expressionText);
            expression.Context = new Context { Name = provateName, AutoCalculateType = autoCalculateType };
            return expression;
        }
    }
}
