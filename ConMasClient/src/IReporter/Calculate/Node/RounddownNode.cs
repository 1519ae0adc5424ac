/*
 * Truncates a number toward zero at a given digit position. Evaluate evaluates both operands,
 * parses them as decimals, and builds a power of ten from the digit count. It then scales the
 * number, truncates it and scales back. The JSON form sends ROUNDDOWN with number and num_digits.
 */
using System;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class RounddownNode : AbstractNode
    {
        private INode _arg1;
        private INode _arg2;
        protected override string FuncName => "ROUNDDOWN";

        public RounddownNode(INode arg1, INode arg2)
        {
            _arg1 = arg1;
            _arg2 = arg2;
        }

        public override INode Evaluate()
        {
            // A missing operand, or a child that evaluates to null, yields null rather than a
            // NumberNode, so callers must handle a null result.
            if (_arg1 == null || _arg2 == null)
            {
                return null;
            }
            var num = (ObjectNode)_arg1.Evaluate();
            var digits = (ObjectNode)_arg2.Evaluate();
            if (num == null || digits == null)
            {
                return null;
            }
            // Unparseable input falls back to 0, so a digit count of "abc" truncates to a whole
            // number.
            if (!decimal.TryParse(num.Value.ToString(), out var number))
                number = 0;
            if (!decimal.TryParse(digits.Value.ToString(), out var digit))
                digit = 0;

            // ten becomes 10 raised to digit: 2 gives 100, -1 gives 0.1 and 0 leaves 1. A
            // fractional count such as 1.5 runs the first loop for i = 0 and 1, which gives 100.
            decimal ten = 1;
            for (var i = 0; i < digit; i++)
            {
                ten = ten * 10;
            }
            for (var i = 0; i > digit; i--)
            {
                ten = ten / 10;
            }
            // With 3.14159 and digit 2: 314.159 truncates to 314, giving 3.14. With -3.149: -314.9
            // truncates toward zero to -314, giving -3.14. With 1234 and digit -2: 12.34 becomes
            // 12, then 12 / 0.01 gives 1200.
            return new NumberNode(Math.Truncate(number * ten) / ten);
        }

        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // Either operand being OrNode or AndNode makes the node serialize to the "#REF.10001"
            // string.
            var rightType = _arg1.GetType().Name;
            var leftType = _arg2.GetType().Name;
            if (leftType == "OrNode" || leftType == "AndNode" || rightType == "OrNode" || rightType == "AndNode")
            {
                return "#REF.10001";
            }
            else
            {
                var number = _arg1.CreateJsonObject();
                var digit = _arg2.CreateJsonObject();

                // The property named number takes its name from the local variable, so the server
                // sees the keys number and num_digits.
                return new
                {
                    type = "function",
                    value = new
                    {
                        function_name = "ROUNDDOWN",
                        arguments = new
                        {
                            number,
                            num_digits = digit
                        }
                    }
                };
            }
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[RounddownNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
