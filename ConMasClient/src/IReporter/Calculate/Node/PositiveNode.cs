/*
 * Unary plus. Evaluate parses the child's value as a decimal and multiplies it by one, so its
 * practical effect is turning text into a number: "12" becomes 12 and "abc" becomes 0. The JSON
 * form sends a FOUR_OPERATIONS multiplication of the number 1 by the child. Remaps and printing go
 * to the single child.
 */
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class PositiveNode : AbstractNode
    {
        private INode _right;

        protected override string FuncName => "";

        public PositiveNode(INode right)
        {
            _right = right;
        }

        public override INode Evaluate()
        {
            var evaledRight = (ObjectNode)_right.Evaluate();

            if (!decimal.TryParse(evaledRight.Value.ToString(), out var num))
                num = 0;

            // Multiplying by one keeps the value and its scale, so a parsed "1.50" stays 1.50.
            return new NumberNode(decimal.One * num);
        }

        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_right, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            var rightObj = _right.CreateJsonObject();

            var numberNode = new
            {
                type = "number",
                value = 1
            };

            List<dynamic> operands = new List<dynamic>();

            // The constant comes first and the child second. There is no OrNode/AndNode check, so
            // the child is always serialized.
            operands.Add(numberNode);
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

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[PositiveNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
