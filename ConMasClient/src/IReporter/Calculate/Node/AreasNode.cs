/*
 * Represents a function over a list of reference entries, each a single cell or a from-to range.
 * Locally it returns how many entries it holds. For export it builds one inner list of cell
 * objects per entry, expanding ranges through the static range callback, and sends the lists under
 * the reference key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class AreasNode : AbstractNode
    {
        /// <summary>
        /// Each entry uses RangeFrom, plus RangeTo for a range, and the setter stores the caller's
        /// list itself.
        /// </summary>
        IList<WeltadorArgNodes> _argList;
       
        protected override string FuncName
        {
            get
            {
                return "AREAS";
            }
        }

        public IList<WeltadorArgNodes> ArgList 
        {
            get {
                return this._argList;
            }
            set {
                this._argList = value;
            }
        }

        public AreasNode(IList<WeltadorArgNodes> argList)
        {
            this._argList = argList;
        }

        public override INode Evaluate()
        {
            // This counts entries, not cells, so (A1:A3, B1) evaluates to 2.
            return new NumberNode(_argList.Count());
        }

        public override void ConvertArgsCellToCluster(
            string cell, 
            Func<string, string, string, int, string> convertFunc,
            string funcName,
            int argument
            ) 
        { 
            // Each end's conversion runs in its own try block and any exception is discarded. A
            // throwing end therefore does not stop the remaining ends or entries from being
            // converted.
            foreach (WeltadorArgNodes tmpNode in this._argList)
            {
                try
                {
                    this.ConvertCellToCluster(tmpNode.RangeFrom, cell, convertFunc, funcName, argument);
                }
                catch
                {
                }
                try
                {
                    this.ConvertCellToCluster(tmpNode.RangeTo, cell, convertFunc, funcName, argument);
                }
                catch
                {
                }
                try
                {
                    this.ConvertCellToCluster(tmpNode.Formula, cell, convertFunc, funcName, argument);
                }
                catch
                {
                }
            }  
        }

        public override object CreateJsonObject()
        {
            // The nesting keeps entries apart, so A1:A3 and B1 arrive as two lists rather than one
            // merged list.
            var lists = new List<IList<object>>();

            foreach (WeltadorArgNodes argNodes in this._argList)
            {
                var list = new List<object>();

                // A range whose ends are not both identifiers expands to nothing and leaves an
                // empty inner list.
                if (argNodes.RangeTo != null)
                {
                    foreach (INode arg in this.CreateRangedNodeList(argNodes.RangeFrom, argNodes.RangeTo))
                    {
                        list.Add(arg.CreateJsonObject());
                    }
                }
                else
                {
                    // A single reference becomes a one-element list.
                    list.Add(argNodes.RangeFrom.CreateJsonObject());
                }
                lists.Add(list);
            }

            return new
            {
                type = "function",
                value = new
                {
                    function_name = "AREAS",
                    arguments = new
                    {
                        reference = lists,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[AreasNode]");

            // Both ends of a range are printed under the node tag, with no range or single label.
            foreach (WeltadorArgNodes argNodes in this._argList)
            {
                builder.Append("|" + new string('|', depth) + "|-");
                argNodes.RangeFrom.PrintNode(depth + 1, builder);
                if (argNodes.RangeTo != null)
                {
                    builder.Append("|" + new string('|', depth) + "|-");
                    argNodes.RangeTo.PrintNode(depth + 1, builder);
                }
            }
        }
    }
}
