using System;
using System.Text.RegularExpressions;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    /// <summary>
    /// 数値({"type":"number","value":1.5})
    /// </summary>
    public class NumberExpression : AbstractExpression
    {
        public NumberExpression(IExpression parentExpression, decimal value) : base(parentExpression)
        {
            Value = value;
        }

        public decimal Value { get; private set; }

        protected override object EvalOperation()
        {
            return Value;
        }
    }

    /// <summary>
    /// 文字列({"type":"text","value":"abc"})
    /// </summary>
    public class TextExpression : AbstractExpression
    {
        public TextExpression(IExpression parentExpression, string value) : base(parentExpression)
        {
            Value = value ?? string.Empty;
        }

        public string Value { get; private set; }

        protected override object EvalOperation()
        {
            return Value;
        }
    }

    /// <summary>
    /// 真偽値({"type":"boolean","value":true})
    /// </summary>
    public class BooleanExpression : AbstractExpression
    {
        public BooleanExpression(IExpression parentExpression, bool value) : base(parentExpression)
        {
            Value = value;
        }

        public bool Value { get; private set; }

        protected override object EvalOperation()
        {
            return Value;
        }
    }

    /// <summary>
    /// クラスター参照({"type":"cluster","value":"S1C2"})。値は IProvider から取る
    /// </summary>
    public class ClusterExpression : AbstractExpression, ILocatable
    {
        private static readonly Regex IndexRegex = new Regex(@"^S(\d+)C(\d+)$");

        public ClusterExpression(IExpression parentExpression, string uniqueIndex) : base(parentExpression)
        {
            Match match = IndexRegex.Match(uniqueIndex ?? string.Empty);
            // 参照の形でなければ無効な参照
            if (!match.Success) throw new FormatException(Constraint.Common.REF_ERROR + " " + uniqueIndex);
            UniqueIndex = uniqueIndex;
            Sheet = int.Parse(match.Groups[1].Value);
            ClusterID = int.Parse(match.Groups[2].Value);
        }

        public string UniqueIndex { get; private set; }
        public int Sheet { get; private set; }
        public int ClusterID { get; private set; }

        protected override object EvalOperation()
        {
            Context ctx = Context;
            object value;
            if (ctx != null && ctx.Enviroment != null && ctx.Enviroment.TryGet(UniqueIndex, out value))
            {
                return value;
            }
            if (ctx == null || ctx.Provider == null) throw new CalculateException(Constraint.Common.REF_ERROR);
            return ctx.Provider.GetValue(Sheet, ClusterID, ctx.ProviderContext);
        }
    }

    /// <summary>
    /// 条件({"type":"condition","value":{"left_operand":…,"operation":"&gt;=","right_operand":…}})
    /// </summary>
    public class ConditionExpression : AbstractExpression
    {
        public ConditionExpression(IExpression parentExpression, string operation) : base(parentExpression)
        {
            Operation = operation;
        }

        public string Operation { get; private set; }

        protected override object EvalOperation()
        {
            object left = ChildExpressions[0].Eval();
            object right = ChildExpressions[1].Eval();
            decimal leftNumber, rightNumber;
            int compare;
            if (Utils.ExpressionHelpers.TryToDecimal(left, out leftNumber) && Utils.ExpressionHelpers.TryToDecimal(right, out rightNumber))
            {
                compare = leftNumber.CompareTo(rightNumber);
            }
            else
            {
                compare = string.Compare(Convert.ToString(left), Convert.ToString(right), StringComparison.OrdinalIgnoreCase);
            }
            switch (Operation)
            {
                case TypeList.EQUAL: return compare == 0;
                case TypeList.NOT_EQUAL: return compare != 0;
                case TypeList.GREATER_EQUAL: return compare >= 0;
                case TypeList.GREATER_THAN: return compare > 0;
                case TypeList.LESS_EQUAL: return compare <= 0;
                case TypeList.LESS_THAN: return compare < 0;
                default: throw new CalculateException(Constraint.Common.ERROR);
            }
        }
    }
}
