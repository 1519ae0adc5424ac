/*
 * Holds the left and right operands of a remainder. It evaluates the remainder on decimals and
 * serializes it as a FOUR_OPERATIONS function of type MOD. Cell references in both operands are
 * mapped through the base conversion, and the node prints a two-child debug tree.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class ModNode : AbstractNode
    {
        /// <summary>
        /// This name is shared with the other arithmetic nodes. The MOD type field inside the JSON
        /// arguments tells it apart.
        /// </summary>
        protected override string FuncName => "FOUR_OPERATIONS";

        private INode _left;
        private INode _right;

        public ModNode(INode left, INode right)
        {
            _left = left;
            _right = right;
        }

        public override INode Evaluate()
        {
            // Both children are evaluated and cast to ObjectNode before their values are read as
            // text.
            ObjectNode l = (ObjectNode)(_left.Evaluate());
            ObjectNode r = (ObjectNode)(_right.Evaluate());
            // Each side's text is parsed as a decimal using the current culture, and unparsable
            // text becomes 0. For example, "10" and "3" parse to 10 and 3.
            if (!Decimal.TryParse(l.Value.ToString(), out decimal valLeft))
                valLeft = 0;
            if (!Decimal.TryParse(r.Value.ToString(), out decimal valRight))
                valRight = 0;

            // The decimal % operator keeps fractional parts and takes the sign of the dividend.
            // For example, 10 % 3 gives 1, 7.5 % 2 gives 1.5, and -7 % 3 gives -1.
            if (valRight == 0)
                return null;
            return new NumberNode(valLeft % valRight);
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_left, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_right, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            //-- START HARD CODE --
            //if式及び不一致時にエラーになる処理への対応
            if (_left.GetType().Name == "OrNode" || _left.GetType().Name == "AndNode"
                || _right.GetType().Name == "OrNode" || _right.GetType().Name == "AndNode")
                return "#REF.10001";
            //-- END HARD CODE --

            var args = new List<object>();
            // The order matters: values[0] is the dividend and values[1] is the divisor.
            args.Add(_left.CreateJsonObject());
            args.Add(_right.CreateJsonObject());

            return new
            {
                type = "function",
                value = new
                {
                    function_name = "FOUR_OPERATIONS",
                    arguments = new
                    {
                        type = "MOD",
                        values = args
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            // The header line comes first, then both operands, each one level deeper under the
            // pipe prefix.
            builder.AppendLine("[ModNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
