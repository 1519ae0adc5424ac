/*
 * Decides whether the left operand is strictly less than the right and returns a BoolNode. It
 * prints the same two-child debug tree as the other comparison nodes.
 */
using System.Text;
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class LessThanNode : AbstractConditionNode
    {
        protected override string FuncName => "";
        public override string Operator { get; set; }

        /// <summary>
        /// The operator text is fixed to "&lt;". The operands go into the inherited _left and
        /// _right fields.
        /// </summary>
        public LessThanNode(INode left, INode right)
        {
            Operator = "<";
            _left = left;
            _right = right;
        }

        protected override INode Evaluate(ObjectNode evaledLeft, ObjectNode evaledRight)
        {
            bool result = false;

            // Two NumberNode values compare as numbers, so 9 < 10 is true. Any other pair compares
            // as text, where "9" against "10" is false because '9' sorts after '1'.
            if (evaledLeft is NumberNode && evaledRight is NumberNode)
            {
                var leftNumber = (NumberNode)evaledLeft;
                var rightNumber = (NumberNode)evaledRight;
                if (leftNumber.Value < rightNumber.Value)
                    result = true;
            }
            else if (evaledLeft.Value.ToString().CompareTo(evaledRight.Value.ToString()) < 0)
            {
                result = true;
            }

            return new BoolNode(result);

        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[LessThanNode]");
            // The prefix grows by one pipe per level of depth, and each child prints its own
            // subtree at depth + 1.
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
