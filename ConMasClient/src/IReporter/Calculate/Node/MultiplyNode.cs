/*
 * Multiplies two sub-expressions. Evaluate reduces both children to values and multiplies them as
 * decimals, and ConvertArgsCellToCluster passes a cell remap down to both children.
 * CreateJsonObject emits a FOUR_OPERATIONS call of type MULTIPLICATION for the server, and
 * PrintNode writes an indented debug tree through the same two children.
 */
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MultiplyNode : AbstractNode
    {
        private INode _left;
        private INode _right;

        protected override string FuncName => "FOUR_OPERATIONS";

        public MultiplyNode(INode left, INode right)
        {
            _left = left;
            _right = right;
        }

        public override INode Evaluate()
        {
            // Both children must evaluate to ObjectNode or a subclass; any other INode result
            // makes this cast throw InvalidCastException.
            var evaledLeft = (ObjectNode)_left.Evaluate();
            var evaledRight = (ObjectNode)_right.Evaluate();

            // Each value is turned into its string form and parsed back with the current culture,
            // so a number stored as text still multiplies, while text that does not parse counts
            // as 0: "3" times "abc" gives 0.
            if (!decimal.TryParse(evaledLeft.Value.ToString(), out var valLeft))
                valLeft = 0;
            if (!decimal.TryParse(evaledRight.Value.ToString(), out var valRight))
                valRight = 0;

            return new NumberNode(valLeft * valRight);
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
            // If either operand is an OrNode or AndNode, the node serializes to the fixed string
            // "#REF.10001" instead of an object, so callers can receive a string here.
            if (leftType == "OrNode" || leftType == "AndNode" || rightType == "OrNode" || rightType == "AndNode")
            {
                return "#REF.10001";
            }
            else
            {
                List<dynamic> operands = new List<dynamic>();

                // Left is added before right, so the server sees the operands in source order.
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
                            type = "MULTIPLICATION",
                            values = operands
                        }
                    }
                };
            }
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[MultiplyNode]");
            // The prefix grows by one bar per level: at depth 0 it is "||-", at depth 1 "|||-",
            // and the child then prints itself at depth + 1 on the same line.
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
