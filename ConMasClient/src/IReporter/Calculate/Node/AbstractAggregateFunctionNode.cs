/*
 * Base for aggregate functions whose arguments are a list of WeltadorArgNodes entries. Each entry is
 * either a single reference (only RangeFrom) or a range (RangeFrom and RangeTo). Parsers fill the
 * list through AddWeltadorArgNodes or the setter. The shared export helper expands each range into cell
 * nodes through the static range callback and hands the flat list to AbstractNode's JSON builder.
 * The debug dump labels every entry as a range or a single reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public abstract class AbstractAggregateFunctionNode : AbstractNode, IAggregateFunctionNode
    {
        IList<WeltadorArgNodes> _weltadorNodesList;

        /// <summary>
        /// The setter stores the given list itself, not a copy, so later changes the caller makes
        /// to that list show up here.
        /// </summary>
        public IList<WeltadorArgNodes> WeltadorNodesList 
        {
            get
            {
                return this._weltadorNodesList;
            }
            set
            {
                this._weltadorNodesList = value;
            }
        }

        public AbstractAggregateFunctionNode()
            :base()
        {
            // The list starts empty, so a node that never receives entries exports an empty
            // argument list.
            this._weltadorNodesList = new List<WeltadorArgNodes>();
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            foreach (WeltadorArgNodes argNodes in this._weltadorNodesList)
            {
                this.ConvertCellToCluster(argNodes.RangeFrom, cell, convertFunc, funcName, argument);
                this.ConvertCellToCluster(argNodes.RangeTo, cell, convertFunc, funcName, argument);
                // Formula is converted along with both range ends, although the JSON export below
                // reads only RangeFrom and RangeTo.
                this.ConvertCellToCluster(argNodes.Formula, cell, convertFunc, funcName, argument);
            }
        }

        public virtual void ClearNode() 
        {
            this._weltadorNodesList.Clear();
        }

        public void AddWeltadorArgNodes(WeltadorArgNodes argNodes) 
        {
            this._weltadorNodesList.Add(argNodes);
        }

        /// <summary>
        /// Gathers the argument values for a local evaluation, a range expanded as in the JSON
        /// export below. Each value passes through its text as in the arithmetic nodes, so text
        /// that does not parse counts as 0.
        /// </summary>
        protected IList<decimal> EvaluateValues()
        {
            var values = new List<decimal>();
            foreach (WeltadorArgNodes argNodes in this._weltadorNodesList)
            {
                IList<INode> nodes = argNodes.RangeTo != null ? this.CreateRangedNodeList(argNodes.RangeFrom, argNodes.RangeTo) : new List<INode> { argNodes.RangeFrom };
                foreach (INode node in nodes)
                {
                    var evaled = (ObjectNode)node.Evaluate();
                    if (!decimal.TryParse(evaled.Value.ToString(), out var value))
                        value = 0;
                    values.Add(value);
                }
            }
            return values;
        }

        protected object CreateJsonObject(string functionName, Boolean isNumbers)
        {
            IList<INode> rangeNodeList = new List<INode>();
            foreach (WeltadorArgNodes argNodes in this._weltadorNodesList)
            {
                // A null RangeTo marks a single reference. A range such as A1:A3 is replaced by
                // whatever node list the range callback returns for its two ends.
                if (argNodes.RangeTo != null)
                {
                    foreach (INode arg in this.CreateRangedNodeList(argNodes.RangeFrom, argNodes.RangeTo))
                    {
                        rangeNodeList.Add(arg);
                    }
                }
                else
                {
                    rangeNodeList.Add(argNodes.RangeFrom);
                }
            }
            // isNumbers only selects the JSON key, numbers or values, under which the flattened
            // arguments are sent.
            return this.CreateJsonObject(functionName, isNumbers, rangeNodeList);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            foreach (WeltadorArgNodes argNodes in this._weltadorNodesList)
            {
                if (argNodes.RangeTo != null)
                {
                    builder.AppendLine("[範囲]");
                    builder.Append("|" + new string('|', depth) + "|-");
                    argNodes.RangeFrom.PrintNode(depth + 1, builder);
                    builder.Append("|" + new string('|', depth) + "|-");
                    argNodes.RangeTo.PrintNode(depth + 1, builder);
                    // continue keeps a range entry from also being printed as a single reference.
                    continue;
                }

                builder.AppendLine("[単一指定]");
                builder.Append("|" + new string('|', depth) + "|-");
                argNodes.RangeFrom.PrintNode(depth + 1, builder);
            }
        }
    }
}
