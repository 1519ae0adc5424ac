/*
 * Represents a one-argument text function exported to the calculation engine as ASC, with its
 * argument under the text key. It also converts the argument's cell references and prints an
 * indented debug line.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class AscNode : AbstractNode
    {
        INode _arg1;

        protected override string FuncName
        {
            get
            {
                return "ASC";
            }
        }

        public AscNode(INode arg1)
        {
            this._arg1 = arg1;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // The argument's references are converted under "ASC", because funcName carries this
            // node's own name.
            this.ConvertCellToCluster(this._arg1, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // An OrNode or AndNode argument, matched by runtime type name, replaces the export
            // with the marker string.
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
                    function_name = "ASC",
                    arguments = new
                    {
                        text = arg1,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[AscNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg1.PrintNode(depth + 1, builder);
        }
    }
}
