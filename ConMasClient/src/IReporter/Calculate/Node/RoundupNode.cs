/*
 * Rounds a number away from zero at a given digit position. Evaluate evaluates both operands,
 * parses them as decimals, and scales the number by a power of ten. It rounds outward with Floor
 * or Ceiling depending on the sign, then scales back. The JSON form sends ROUNDUP with number and
 * num_digits.
 */
using System;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class RoundupNode : AbstractNode
    {
        private INode _arg1;
        private INode _arg2;
        protected override string FuncName => "ROUNDUP";

        public RoundupNode(INode arg1, INode arg2)
        {
            _arg1 = arg1;
            _arg2 = arg2;
        }

        public override INode Evaluate()
        {
            // A missing operand, or a child that evaluates to null, returns null instead of a
            // number.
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
            // Text that does not parse becomes 0 for both the number and the digit count.
            if (!decimal.TryParse(num.Value.ToString(), out var number))
                number = 0;
            if (!decimal.TryParse(digits.Value.ToString(), out var digit))
                digit = 0;

            // ten is 10 raised to digit: 2 gives 100, -2 gives 0.01. A fractional count such as
            // 1.5 acts like 2, because the loop runs for i = 0 and 1.
            decimal ten = 1;
            for (var i = 0; i < digit; i++)
            {
                ten = ten * 10;
            }
            for (var i = 0; i > digit; i--)
            {
                ten = ten / 10;
            }
            // Negative values use Floor and positive ones use Ceiling, so both move away from
            // zero. With 3.141 and digit 2: 314.1 becomes 315, giving 3.15. With -3.141: -314.1
            // becomes -315, giving -3.15. With 1201 and digit -2: 12.01 becomes 13, giving 1300. A
            // value already exact, such as 2.5 with digit 1, stays 2.5.
            var scaled = number * ten;
            return new NumberNode((scaled < 0 ? Math.Floor(scaled) : Math.Ceiling(scaled)) / ten);
        }

        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // Either operand being OrNode or AndNode returns the "#REF.10001" string instead of an
            // object.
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

                // The JSON shape matches RounddownNode's, differing only in function_name.
                return new
                {
                    type = "function",
                    value = new
                    {
                        function_name = "ROUNDUP",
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
            builder.AppendLine("[RoundupNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
