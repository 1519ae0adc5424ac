/*
 * Holds the left and right operands of a subtraction. It evaluates the difference on decimals,
 * serializes it as a FOUR_OPERATIONS function of type SUBTRACTION, maps cell references in both
 * operands, and prints a two-child debug tree.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MinusNode : AbstractNode
    {
        /// <summary>
        /// This name is shared with the other arithmetic nodes. The type field inside the JSON
        /// arguments is what marks this one as subtraction.
        /// </summary>
        protected override string FuncName => "FOUR_OPERATIONS";

        private INode _left;
        private INode _right;

        public MinusNode(INode left, INode right)
        {
            _left = left;
            _right = right;
        }

        public override INode Evaluate()
        {
            // Both children are evaluated and cast to ObjectNode. The text of each value is parsed
            // as a decimal using the current culture, and any text that does not parse becomes 0.
            // So "12" minus "abc" gives 12 - 0 = 12, and "abc" minus "5" gives -5.
            ObjectNode l = (ObjectNode)(_left.Evaluate());
            ObjectNode r = (ObjectNode)(_right.Evaluate());
            if (!Decimal.TryParse(l.Value.ToString(), out decimal valLeft))
                valLeft = 0;
            if (!Decimal.TryParse(r.Value.ToString(), out decimal valRight))
                valRight = 0;
            return new NumberNode(valLeft - valRight);
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // Both operands are mapped with identical parameters.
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
            // The order matters for subtraction: values[0] is the minuend and values[1] is the
            // subtrahend.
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
                        type = "SUBTRACTION",
                        values = args
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            // The header line comes first, then the left operand and the right operand, each under
            // the pipe prefix.
            builder.AppendLine("[MinusNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _left.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _right.PrintNode(depth + 1, builder);
        }
    }
}
