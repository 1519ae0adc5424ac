/*
 * Represents a one-argument function that is exported to the calculation engine as SQRT, with its
 * argument under the number key. It also evaluates locally from its single child, converts that
 * child's cell references, and prints an indented debug line.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class SqrtNode : AbstractNode
    {
        INode _arg1;

        protected override string FuncName
        {
            get
            {
                return "SQRT";
            }
        }

        public SqrtNode(INode arg1)
        {
            this._arg1 = arg1;
        }

        public override INode Evaluate()
        {
            // A missing argument, or one that evaluates to null, yields null, so no local number
            // is produced.
            if (_arg1 == null)
                return null;
            // The child must evaluate to an ObjectNode or to null; any other node type makes this
            // cast throw.
            var evaledArg1 = (ObjectNode)this._arg1.Evaluate();
            if (evaledArg1 == null)
                return null;

            decimal val1;
            // An unparsable value falls back to 0 instead of failing the evaluation.
            if (!decimal.TryParse(evaledArg1.Value.ToString(), out val1)) {
                val1 = (decimal)0;
            }

            decimal ans = val1;

            if (ans < decimal.Zero)
                ans = ans * decimal.MinusOne;

            return new NumberNode((decimal)Math.Sqrt((double)ans));
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            this.ConvertCellToCluster(this._arg1, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // An OrNode or AndNode argument, matched by type name, makes the export return the
            // marker string in place of a function object.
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
                    function_name = "SQRT",
                    arguments = new
                    {
                        number = arg1,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[SqrtNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg1.PrintNode(depth + 1, builder);
        }
    }
}
