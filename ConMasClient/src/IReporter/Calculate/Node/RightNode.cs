/*
 * Represents the RIGHT text function with two operands: the text and the number of characters.
 * Cell remaps are forwarded to both operands. The JSON form sends them under text and num_chars,
 * unless either operand is a logical OrNode/AndNode. PrintNode lists the text first and the count
 * second.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class RightNode : AbstractNode
    {
        private INode _arg1;
        private INode _arg2;
        protected override string FuncName => "RIGHT";

        public RightNode(INode arg1, INode arg2)
        {
            _arg1 = arg1;
            _arg2 = arg2;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // Both operands may hold cell references, so both receive the remap.
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // The names rightType and leftType read the operands in the opposite order, but the
            // test covers both, so order does not matter. Either logical operand returns
            // "#REF.10001".
            var rightType = _arg1.GetType().Name;
            var leftType = _arg2.GetType().Name;
            if (leftType == "OrNode" || leftType == "AndNode" || rightType == "OrNode" || rightType == "AndNode")
            {
                return "#REF.10001";
            }
            else
            {
                // The first constructor argument is always sent as text and the second as
                // num_chars, so swapping them at construction changes the meaning the server sees.
                return new
                {
                    type = "function",
                    value = new
                    {
                        function_name = "RIGHT",
                        arguments = new
                        {
                            text = _arg1.CreateJsonObject(),
                            num_chars = _arg2.CreateJsonObject(),
                        }
                    }
                };
            }
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[RightNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            // Children print in constructor order, text first, each one level deeper.
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
