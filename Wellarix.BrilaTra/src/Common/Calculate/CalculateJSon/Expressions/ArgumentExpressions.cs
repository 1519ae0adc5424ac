namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    /// <summary>
    /// 関数の引数(arguments の1キー)。配列の引数は子の一覧(List&lt;IExpression&gt;)を、
    /// 単一の引数は子の値を返す
    /// </summary>
    public abstract class ArgumentExpression : AbstractExpression
    {
        protected ArgumentExpression(IExpression parentExpression) : base(parentExpression)
        {
        }

        /// <summary>JSON の配列だった</summary>
        public bool IsList { get; set; }

        protected override object EvalOperation()
        {
            if (IsList) return ChildExpressions;
            return ChildExpressions[0].Eval();
        }
    }

    /// <summary>values</summary>
    public class ValuesExpression : ArgumentExpression
    {
        public ValuesExpression(IExpression parentExpression) : base(parentExpression) { }
    }

    /// <summary>value</summary>
    public class ValueExpression : ArgumentExpression
    {
        public ValueExpression(IExpression parentExpression) : base(parentExpression) { }
    }

    /// <summary>value_if_error</summary>
    public class ValueIfErrorExpression : ArgumentExpression
    {
        public ValueIfErrorExpression(IExpression parentExpression) : base(parentExpression) { }
    }

    /// <summary>condition_range</summary>
    public class ConditionRangeExpression : ArgumentExpression
    {
        public ConditionRangeExpression(IExpression parentExpression) : base(parentExpression) { }
    }
}
