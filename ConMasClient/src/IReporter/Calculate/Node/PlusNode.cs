/*
 * Adds two sub-expressions. Evaluate reduces both children to values and adds them as decimals,
 * and cell remaps are forwarded to both children. CreateJsonObject emits a FOUR_OPERATIONS call of
 * type ADDITION, unless an operand is a logical OrNode/AndNode. PrintNode writes an indented debug
 * tree of the same two children.
 */
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class PlusNode : AbstractNode
    {
        private INode _left;
        private INode _right;

        protected override string FuncName => "FOUR_OPERATIONS";

        public PlusNode(INode left, INode right)
        {
            _left = left;
            _right = right;
        }

        public override INode Evaluate()
        {
            // Each child must evaluate to an ObjectNode or a subclass, or the cast throws.
            var evaledLeft = (ObjectNode)_left.Evaluate();
            var evaledRight = (ObjectNode)_right.Evaluate();

            // Values pass through their string form, and anything that does not parse becomes 0:
            // "2" plus "abc" gives 2, and "2" plus "3.5" gives 5.5 in a culture that uses a dot
            // for decimals.
            if (!decimal.TryParse(evaledLeft.Value.ToString(), out var valLeft))
                valLeft = 0;
            if (!decimal.TryParse(evaledRight.Value.ToString(), out var valRight))
                valRight = 0;

            // Decimal addition throws OverflowException when the sum leaves the decimal range.
            return new NumberNode(valLeft + valRight);
        }

        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_left, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_right, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            var rightType = _right.GetType().Name;
            var leftType = _left.GetType().Name;
            // A logical operand on either side makes the whole node serialize to the fixed
            // "#REF.10001" string rather than an object.
            if (leftType == "OrNode" || leftType == "AndNode" || rightType == "OrNode" || rightType == "AndNode")
            {
                return "#REF.10001";
            }
            else
            {
                List<dynamic> operands = new List<dynamic>();

                // The operands keep source order, left before right.
                operands.Add(_left.CreateJsonObject());
                operands.Add(_right.CreateJsonObject());

                return new
                {
                    type = "function",
                    value = new
                    {
                        function_name = "FOUR_OPERATIONS",
                        arguments = new
                        {
                            type = "ADDITION",
                            values = operands
                        }
                    }
                };
            }
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[PlusNode]");
            // The bar prefix has depth + 2 bars before the dash, so nested children line up one
            // column further right per level.
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
