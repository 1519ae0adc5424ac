/*
 * Tests whether two values differ and yields a BoolNode. The protected Evaluate overload receives
 * both sides already evaluated as ObjectNode, and it holds only the comparison rule; the debug
 * print lists left then right.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class NotEqualNode : AbstractConditionNode
    {
        protected override string FuncName => "";

        public override string Operator { get; set; }

        public NotEqualNode(INode left, INode right)
        {
            Operator = "<>";
            _left = left;
            _right = right;
        }

        protected override INode Evaluate(ObjectNode evaledLeft, ObjectNode evaledRight)
        {
            bool result = false;

            // The comparison is numeric only when both sides are NumberNode, so decimal 1 and 1.0
            // count as equal. Otherwise both values are compared as strings, so the number 1 and
            // the text "1.0" differ.
            if (evaledLeft is NumberNode && evaledRight is NumberNode)
            {
                var numberLeft = (NumberNode)evaledLeft;
                var numberRight = (NumberNode)evaledRight;
                if (numberLeft.Value != numberRight.Value)
                {
                    result = true;
                }
            }
            else
            {
                // Any nonzero CompareTo result counts as different. Both Values must be non-null
                // here, because each is turned to a string first.
                if (evaledLeft.Value.ToString().CompareTo(evaledRight.Value.ToString()) != 0)
                {
                    result = true;
                }
            }
            return new BoolNode(result);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[NotEqualNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
