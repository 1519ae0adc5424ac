/*
 * Represents the absolute-value function. Locally it parses its single argument as a decimal and
 * negates it when it is below zero. It also converts the argument's cell references, prints an
 * indented debug line, and exports an ABS function object for the calculation engine.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class AbsNode : AbstractNode
    {
        INode _arg1;

        protected override string FuncName
        {
            get
            {
                return "ABS";
            }
        }

        public AbsNode(INode arg1)
        {
            this._arg1 = arg1;
        }

        public override INode Evaluate()
        {
            // A missing argument yields null instead of a number.
            if (_arg1 == null) {
                return null;
            }

            // The child must evaluate to an ObjectNode or to null; any other node type makes this
            // cast throw InvalidCastException.
            var evaledArg1 = (ObjectNode)this._arg1.Evaluate();
            if (evaledArg1 == null) {
                return null;
            }

            decimal val1;
            // A value that does not parse as a decimal is treated as 0, so text input evaluates to
            // 0.
            if (!decimal.TryParse(evaledArg1.Value.ToString(), out val1)) {
                val1 = (decimal)0;
            }

            decimal ans = val1;

            // Only negative values are flipped, so -3.5 becomes 3.5 while 0 and 2 are returned
            // unchanged.
            if (ans < decimal.Zero)
                ans = ans * decimal.MinusOne;

            return new NumberNode(ans);
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            this.ConvertCellToCluster(this._arg1, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // A logical OrNode or AndNode argument turns the whole export into the marker string.
            if ((this._arg1.GetType().Name == "OrNode") || (this._arg1.GetType().Name == "AndNode"))
            {
                return "#REF.10001";
            }

            object arg1 = this._arg1.CreateJsonObject();
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "ABS",
                    arguments = new
                    {
                        number = arg1,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[AbsNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg1.PrintNode(depth + 1, builder);
        }
    }
}
