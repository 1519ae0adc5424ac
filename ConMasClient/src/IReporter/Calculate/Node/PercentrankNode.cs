/*
 * Represents a PERCENTRANK call with four operands. The first two bound a range, the third is x
 * and the fourth is the significance. Cell remaps reach all four operands. The JSON form expands
 * the range bounds into a list of nodes and sends it as array, together with x and significance.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class PercentrankNode : AbstractNode
    {
        private INode _arg1;
        private INode _arg2;
        private INode _arg3;
        private INode _arg4;
        protected override string FuncName => "PERCENTRANK";

        public PercentrankNode(INode arg1, INode arg2, INode arg3, INode arg4)
        {
            _arg1 = arg1;
            _arg2 = arg2;
            _arg3 = arg3;
            _arg4 = arg4;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        /// <summary>
        /// The remap is applied to the range endpoints as well, so moving a cell can shift the
        /// bounds of the range.
        /// </summary>
        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg3, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg4, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // Only x (_arg3) and significance (_arg4) are checked for OrNode/AndNode; the range
            // endpoints are not. Either match returns the "#REF.10001" string.
            var rightType = _arg3.GetType().Name;
            var leftType = _arg4.GetType().Name;
            if (leftType == "OrNode" || leftType == "AndNode" || rightType == "OrNode" || rightType == "AndNode")
            {
                return "#REF.10001";
            }
            else
            {
                var arrayList = new List<dynamic>();

                // CreateRangedNodeList turns the two endpoints into a sequence of nodes. Each node
                // is serialized in that order into the array argument.
                var rangeArrayNode = CreateRangedNodeList(_arg1, _arg2);
                foreach (var item in rangeArrayNode)
                {
                    arrayList.Add(item.CreateJsonObject());
                }

                // The argument names array, x and significance are the keys the server receives,
                // so renaming them changes the wire format.
                return new
                {
                    type = "function",
                    value = new
                    {
                        function_name = "PERCENTRANK",
                        arguments = new
                        {
                            array = arrayList,
                            x = _arg3.CreateJsonObject(),
                            significance = _arg4.CreateJsonObject(),
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Prints all four operands in constructor order, each one level deeper than this node.
        /// </summary>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[PercentrankNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg3.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg4.PrintNode(depth + 1, builder);
        }
    }
}
