/*
 * Negates one sub-expression. Evaluate parses the child's value as a decimal and multiplies it by
 * minus one. The JSON form has no sign function of its own and expresses the sign as a
 * FOUR_OPERATIONS multiplication of the number -1 by the child. Cell remaps and debug printing go
 * to the single child.
 */
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class NegativeNode : AbstractNode
    {
        private INode _right;

        protected override string FuncName => "";

        public NegativeNode(INode right)
        {
            _right = right;
        }

        public override INode Evaluate()
        {
            var evaledRight = (ObjectNode)_right.Evaluate();

            // Text that does not parse counts as 0, so negating "abc" gives 0 rather than failing,
            // while "7" gives -7.
            if (!decimal.TryParse(evaledRight.Value.ToString(), out var num))
                num = 0;

            return new NumberNode(decimal.MinusOne * num);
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
                value = -1
            };

            // The constant comes first and the child second. Unlike the binary nodes, there is no
            // OrNode/AndNode check here, so the child is always serialized.
            List<dynamic> operands = new List<dynamic>();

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
            builder.AppendLine("[NegativeNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            // The child is printed one level deeper, after the same bar prefix the binary nodes
            // use.
            _right.PrintNode(depth + 1, builder);
        }
    }
}
