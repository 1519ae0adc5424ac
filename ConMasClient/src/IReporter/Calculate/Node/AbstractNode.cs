/*
 * Base of every formula node. It holds the static callbacks that expand a cell range into nodes,
 * drives the recursive remapping of cell references, and supplies shared helpers for exporting
 * argument lists and criteria strings. The public ConvertCellToCluster renames an IdentifierNode's
 * Id and then calls the node's ConvertArgsCellToCluster with its own FuncName. Each reference is
 * therefore converted under the name of its nearest enclosing function. The range helpers call the
 * callbacks with the endpoints' OrigId values, so the callbacks must be assigned before a ranged
 * argument is exported.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public abstract class AbstractNode : INode
    {
        /// <summary>
        /// These fields are static and shared by all nodes. Each callback receives the range
        /// start's OrigId, the range end's OrigId and the calling node's FuncName, and the range
        /// helpers below invoke it without a null check.
        /// </summary>
        public static Func<string, string, string, IList<INode>> CreateRangedNodeListCallBack = null;
        public static Func<string, string, string, IList<INode>> CreateRangedLeftNodeListCallBack = null;
        public static Func<string, string, string, IList<INode>> CreateRangedRightNodeListCallBack = null;
        /// <summary>
        /// The square variant returns a list of node lists instead of one flat list.
        /// </summary>
        public static Func<string, string, string, IList<IList<INode>>> CreateRangedSquareNodeListCallBack = null;

        /// <summary>
        /// The name passed to children during cell conversion and to the range callbacks.
        /// </summary>
        protected abstract string FuncName { get; }
        public abstract INode Evaluate();
        public abstract void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument);
        public abstract void PrintNode(int depth, StringBuilder builder);

        public AbstractNode()
        { }

        private IList<INode> DummyCreateRangedNodeListCallBack(string arg1, string arg2)
        {
            return new List<INode>
            {
                new StringNode("A1"),
                new StringNode("A2"),
                new StringNode("A3"),
            };
        }

        private IList<INode> DummyCreateRangedLeftNodeListCallBack(string arg1, string arg2)
        {
            return new List<INode>
            {
                new StringNode("LA"),
                new StringNode("LB"),
                new StringNode("LC"),
            };
        }

        private IList<INode> DummyCreateRangedRightNodeListCallBack(string arg1, string arg2)
        {
            return new List<INode>
            {
                new StringNode("RA"),
                new StringNode("RB"),
                new StringNode("RC"),
            };
        }

        private IList<IList<INode>> DummyCreateRangedSquareNodeListCallBack(string arg1, string arg2)
        {
            var returnList = new List<IList<INode>>();

            var nodeList = new List<INode>();
            nodeList.Add(new StringNode("A1"));
            nodeList.Add(new StringNode("A2"));
            nodeList.Add(new StringNode("A3"));
            returnList.Add(nodeList);

            nodeList = new List<INode>();
            nodeList.Add(new StringNode("B1"));
            nodeList.Add(new StringNode("B2"));
            nodeList.Add(new StringNode("B3"));
            returnList.Add(nodeList);

            nodeList = new List<INode>();
            nodeList.Add(new StringNode("C1"));
            nodeList.Add(new StringNode("C2"));
            nodeList.Add(new StringNode("C3"));
            returnList.Add(nodeList);

            return returnList;
        }

        public void ConvertCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // An identifier converts its Id with the funcName handed down from its parent. The
            // converter gets the current Id, the cell, that funcName and the argument number, and
            // its return value replaces the Id.
            if (this is IdentifierNode) {
                 IdentifierNode thisNode = (IdentifierNode)this;
                string convertedId = convertFunc(thisNode.Id, cell, funcName, argument);
                 thisNode.Id = convertedId;
            }
            // Recursion continues with this node's own FuncName, while the argument number is
            // passed through unchanged at every level.
            this.ConvertArgsCellToCluster(cell, convertFunc, this.FuncName, argument);
        }

        protected void ConvertCellToCluster(INode tmpNode, string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // Null children are skipped, so nodes may leave optional arguments null during
            // conversion.
            if (tmpNode == null)
            {
                return;
            }
            tmpNode.ConvertCellToCluster(cell, convertFunc, funcName, argument);
        }

        public virtual object CreateJsonObject()
        {
            // Nodes that do not override export an empty object.
            return new { };
        }

        protected object CreateJsonObject(string functionName, Boolean isNumbers, IList<INode> nodeList)
        {
            var lst = new List<object>();

            foreach (INode arg in nodeList)
            {
                // The first OrNode or AndNode argument aborts the whole export with the marker
                // string and discards the objects already built.
                if ((arg.GetType().Name == "OrNode") || (arg.GetType().Name == "AndNode"))
                {
                    return "#REF.10001";
                }

                object o = arg.CreateJsonObject();
                lst.Add(o);
            }

            object obj;

            // true sends the list under numbers (as AVEDEV does); false sends it under values (as
            // AVERAGEA does).
            if (isNumbers)
            {
                obj = new
                {
                    type = "function",
                    value = new
                    {
                        function_name = functionName,
                        arguments = new
                        {
                            numbers = lst,
                        }
                    }
                };
            }
            else
            {
                obj = new
                {
                    type = "function",
                    value = new
                    {
                        function_name = functionName,
                        arguments = new
                        {
                            values = lst,
                        }
                    }
                };
            }
            return obj;
        }

        protected IList<INode> CreateRangedNodeList(INode node1, INode node2) 
        {
            // Both ends must be identifiers. Otherwise the range expands to an empty list, so a
            // range from a cell to a constant adds no arguments.
            if ((node1 is IdentifierNode) && (node2 is IdentifierNode))
            {
                var idNode1 = (IdentifierNode)node1;
                var idNode2 = (IdentifierNode)node2;

                // The callback reads OrigId rather than the converted Id.
                return CreateRangedNodeListCallBack(
                    idNode1.OrigId,
                    idNode2.OrigId,
                    this.FuncName
                    );
            }
            else {
                return new List<INode>();
            }
        }
        /// <summary>
        /// Same endpoint rule as CreateRangedNodeList, but it calls the left-range callback.
        /// </summary>
        protected IList<INode> CreateRangedLeftNodeList(INode node1, INode node2)
        {
            if ((node1 is IdentifierNode) && (node2 is IdentifierNode))
            {
                var idNode1 = (IdentifierNode)node1;
                var idNode2 = (IdentifierNode)node2;

                return CreateRangedLeftNodeListCallBack(
                    idNode1.OrigId,
                    idNode2.OrigId,
                    this.FuncName
                    );
            }
            else
            {
                return new List<INode>();
            }
        }
        /// <summary>
        /// Same endpoint rule as CreateRangedNodeList, but it calls the right-range callback.
        /// </summary>
        protected IList<INode> CreateRangedRightNodeList(INode node1, INode node2)
        {
            if ((node1 is IdentifierNode) && (node2 is IdentifierNode))
            {
                var idNode1 = (IdentifierNode)node1;
                var idNode2 = (IdentifierNode)node2;

                return CreateRangedRightNodeListCallBack(
                    idNode1.OrigId,
                    idNode2.OrigId,
                    this.FuncName
                    );
            }
            else
            {
                return new List<INode>();
            }
        }
        /// <summary>
        /// Same endpoint rule, but it returns the nested lists from the square callback, or an
        /// empty outer list.
        /// </summary>
        protected IList<IList<INode>> CreateRangedSquareNodeList(INode node1, INode node2)
        {
            if ((node1 is IdentifierNode) && (node2 is IdentifierNode))
            {
                var idNode1 = (IdentifierNode)node1;
                var idNode2 = (IdentifierNode)node2;

                return CreateRangedSquareNodeListCallBack(
                    idNode1.OrigId,
                    idNode2.OrigId,
                    this.FuncName
                    );
            }
            else
            {
                return new List<IList<INode>>();
            }
        }
        /// <summary>
        /// Splits a criterion into a comparison operator and a JSON right operand for condition
        /// objects; both out values are set on every path.
        /// </summary>
        protected void CreateOperatorAndRightOperand(INode node, out string conditionString, out object rightOperandJsonObj)
        {
            if (node is StringNode)
            {
                var str = ((StringNode)node).Value;

                if (str != null)
                {
                    // "=" is tested first, and the two-character operators are tested before ">"
                    // and "<". So ">=10" gives ">=" with "10", rather than ">" with "=10".
                    if (str.StartsWith("="))
                    {
                        conditionString = "=";
                        str = str.Substring(1);
                    }
                    else if (str.StartsWith("<>"))
                    {
                        conditionString = "<>";
                        str = str.Substring(2);
                    }
                    else if (str.StartsWith(">="))
                    {
                        conditionString = ">=";
                        str = str.Substring(2);
                    }
                    else if (str.StartsWith("<="))
                    {
                        conditionString = "<=";
                        str = str.Substring(2);
                    }
                    else if (str.StartsWith(">"))
                    {
                        conditionString = ">";
                        str = str.Substring(1);
                    }
                    else if (str.StartsWith("<"))
                    {
                        conditionString = "<";
                        str = str.Substring(1);
                    }
                    else
                    {
                        // Without a leading operator the comparison is equality and the whole
                        // string is the operand, so "abc" means = "abc".
                        conditionString = "=";
                    }

                    decimal decimalValue;
                    // The remainder becomes a number when it parses as a decimal in the current
                    // culture, so ">=10" gives number 10 and "<>abc" gives text "abc".
                    if (decimal.TryParse(str, out decimalValue))
                    {
                        rightOperandJsonObj = new
                        {
                            type = "number",
                            value = decimalValue
                        };
                        return;
                    }
                    else
                    {
                        rightOperandJsonObj = new
                        {
                            type = "text",
                            value = str,
                        };
                        return;
                    }
                }
                else
                {
                    // A null string value compares for equality against empty text.
                    conditionString = "=";
                    rightOperandJsonObj = new
                    {
                        type = "text",
                        value = "",
                    };
                }
            }
            else
            {
                // A non-string criterion, such as a cell reference or a nested function, becomes
                // an equality test against that node's own JSON.
                conditionString = "=";
                rightOperandJsonObj = node.CreateJsonObject();
            }
        }

         /// <summary>
         /// Nodes that do not override report an empty result string.
         /// </summary>
         public virtual string GetResultString() {
             return "";
         }
    }
}
