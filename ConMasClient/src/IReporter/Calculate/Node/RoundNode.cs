/*
 * Represents a two-argument rounding function in the formula tree. Locally it scales the number by
 * ten to the power of the digit count, rounds half away from zero and scales back. It can also
 * rename the cell references in both children through a caller-supplied converter and write an
 * indented debug dump. For the calculation engine it builds a function object with the number and
 * num_digits arguments. Evaluation, conversion, printing and export all walk the same two child
 * nodes.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class RoundNode : AbstractNode
    {
        INode _arg1;
        INode _arg2;

        protected override string FuncName
        {
            get
            {
                return "ROUND";
            }
        }

        public RoundNode(INode arg1, INode arg2)
        {
            this._arg1 = arg1;
            this._arg2 = arg2;
        }

        public override INode Evaluate()
        {
            // A missing argument gives a null result rather than a number, so callers must handle
            // null as "no local result".
            if ((this._arg1 == null) || (this._arg2 == null)) {
                return null;
            }

            // Children must evaluate to an ObjectNode or to null; any other node type makes this
            // cast throw InvalidCastException.
            var evaledArg1 = (ObjectNode)this._arg1.Evaluate();
            var evaledArg2 = (ObjectNode)this._arg2.Evaluate();

            if ((evaledArg1 == null) || (evaledArg2 == null)) {
                return null;
            }

            decimal val1;
            // Text that does not parse as a decimal counts as 0 instead of stopping the
            // evaluation, so ROUND("abc", 1) yields 0.
            if (!decimal.TryParse(evaledArg1.Value.ToString(), out val1)) {
                val1 = (decimal)0;
            }

            decimal val2;
            if (!decimal.TryParse(evaledArg2.Value.ToString(), out val2)) {
                val2 = (decimal)0;
            }

            // kurai is the scale factor. With digits 2 it is 100, so 2.345 becomes 234.5, rounds
            // to 235 and divides back to 2.35. With digits -2 it is 0.01, so 1234.5 becomes
            // 12.345, rounds to 12 and ends as 1200.
            decimal kurai = decimal.One;
            // Both loops step in whole units, so a fractional digit count moves away from zero:
            // 0.5 runs one multiplication, and -1.5 runs two divisions.
            for (int i = 0; i < val2; i++) {
                kurai *= 10;
            }
            for (int i = 0; i > val2; i--) {
                kurai /= 10;
            }

            return new NumberNode(Math.Round(val1 * kurai, MidpointRounding.AwayFromZero) / kurai);
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // funcName here is this node's own name, because ConvertCellToCluster passes FuncName
            // down. Cell references directly under this node are therefore converted with "ROUND".
            this.ConvertCellToCluster(this._arg1, cell, convertFunc, funcName, argument);
            this.ConvertCellToCluster(this._arg2, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // If either argument is an OrNode or AndNode, matched by runtime type name, the whole
            // function exports as this marker string instead of an object.
            if (
                (this._arg1.GetType().Name == "OrNode") ||
                (this._arg1.GetType().Name == "AndNode") ||
                (this._arg2.GetType().Name == "OrNode") ||
                (this._arg2.GetType().Name == "AndNode")
                )
            {
                return "#REF.10001";
            }

            object arg1 = this._arg1.CreateJsonObject();
            object arg2 = this._arg2.CreateJsonObject();
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "ROUND",
                    arguments = new
                    {
                        number = arg1,
                        num_digits = arg2,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[RoundNode]");
            // Each child line is prefixed with one bar per depth level between two fixed bars:
            // "||-" at depth 0 and "|||-" at depth 1.
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg2.PrintNode(depth + 1, builder);
        }
    }
}
