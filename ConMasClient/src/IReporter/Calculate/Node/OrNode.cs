/*
 * Represents an OR call with any number of arguments in the formula tree. Cell conversion hands
 * the enclosing function name and argument index, unchanged, to every argument. The JSON form is a
 * function object named OR whose condition_range lists each argument's JSON in order. PrintNode
 * writes the debug tree and indents the children by depth.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class OrNode : AbstractNode
    {

        IList<INode> _argList;
        protected override string FuncName { get { return "OR"; } }

        public OrNode(IList<INode> argList)
        {
            _argList = argList;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            foreach (INode node in _argList)
            {
                ConvertCellToCluster(node, cell, convertFunc, funcName, argument);
            }
        }

        public override Object CreateJsonObject()
        {
            List<Object> args = new List<Object>();
            foreach (INode node in _argList)
            {
                args.Add(node.CreateJsonObject());
            }
            // EDATE and POWER replace themselves with "#REF.10001" when an argument is this node,
            // so this object never appears inside them.
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "OR",
                    arguments = new
                    {
                        condition_range = args
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[OrNode]");
            foreach (INode node in _argList)
            {
                // Each child line gets one more bar per depth level: depth 0 gives "||-" and depth
                // 1 gives "|||-".
                builder.Append("|" + new string('|', depth) + "|-");
                node.PrintNode(depth + 1, builder);
            }
        }
    }
}
