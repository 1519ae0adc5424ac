/*
 * Decides whether the left operand is less than or equal to the right and returns the answer as a
 * BoolNode. It also prints itself and its two children as an indented debug tree.
 */
using System.Text;
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class LessEqualNode : AbstractConditionNode
    {
        protected override string FuncName => "";
        public override string Operator { get; set; }

        /// <summary>
        /// The operator text is fixed to "&lt;=". _left and _right are inherited fields that this
        /// constructor fills.
        /// </summary>
        public LessEqualNode(INode left, INode right)
        {
            Operator = "<=";
            _left = left;
            _right = right;
        }

        protected override INode Evaluate(ObjectNode evaledLeft, ObjectNode evaledRight)
        {
            bool result = false;

            // The test is numeric only when both sides are NumberNode. Any other pair, even a
            // number against numeric text, is compared as strings with CompareTo, so 5 against
            // "10" compares "5" with "10" and gives false.
            if (evaledLeft is NumberNode && evaledRight is NumberNode)
            {
                var leftNumber = (NumberNode)evaledLeft;
                var rightNumber = (NumberNode)evaledRight;
                if (leftNumber.Value <= rightNumber.Value)
                    result = true;
            }
            else if (evaledLeft.Value.ToString().CompareTo(evaledRight.Value.ToString()) <= 0)
            {
                result = true;
            }

            return new BoolNode(result);

        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[LessEqualNode]");
            // Each child line starts with "|", then depth more pipes, then "|-". Depth 0 gives
            // "||-" and depth 1 gives "|||-", and the child then writes its own header line.
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
