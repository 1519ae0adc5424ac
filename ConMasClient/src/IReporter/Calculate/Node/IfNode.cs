/*
 * Represents IF with a logical test and optional true and false branches. Evaluate computes the
 * result locally from the test's BoolNode, and CreateJsonObject describes it for the server. Cell
 * conversion and printing visit all three arguments. The branches may be null, and the two methods
 * fill a missing branch differently: Evaluate uses an empty string, while JSON uses the booleans
 * true and false.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// IF関数のノードを表現するクラスです。
    /// </summary>
    public class IfNode : AbstractNode {
        protected override string FuncName {
            get { return "IF"; }
        }

        private INode _arg1 = null;
        private INode _arg2 = null;
        private INode _arg3 = null;

        public IfNode(INode arg1, INode arg2, INode arg3) : base()
        {
            _arg1 = arg1;
            _arg2 = arg2;
            _arg3 = arg3;
        }

        public override INode Evaluate()
        {
            // The test must evaluate to a BoolNode, such as the result of a comparison node. Any
            // other node makes the cast throw.
            BoolNode evaledArg1 = (BoolNode)_arg1.Evaluate();
            ObjectNode evaledArg2;
            // A missing branch evaluates to an empty StringNode.
            if (_arg2 != null)
            {
                // A branch must evaluate to ObjectNode or a subclass for this cast to succeed.
                evaledArg2 = (ObjectNode)_arg2.Evaluate();
            }
            else
            {
                evaledArg2 = new StringNode("");
            }
            ObjectNode evaledArg3;
            if (_arg3 != null)
            {
                evaledArg3 = (ObjectNode)_arg3.Evaluate();
            }
            else
            {
                evaledArg3 = new StringNode("");
            }

            // Both branches are evaluated before the choice is made, so the branch that is not
            // chosen is still evaluated. The chosen branch node is returned as is, so a
            // NumberNode or BoolNode keeps its type for comparison nodes given this result.
            return evaledArg1.Value ? evaledArg2 : evaledArg3;
        }


        /// <summary>
        /// 引数のセルをクラスターへ変換します。
        /// </summary>
        /// <param name="cell">変換対象のセル</param>
        /// <param name="convertFunc">変換関数</param>
        /// <param name="funcName">関数名</param>
        /// <param name="argument">引数文字列</param>
        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg3, cell, convertFunc, funcName, argument);
        }

        /// <summary>
        /// jsonオブジェクトを作成します。
        /// </summary>
        /// <returns></returns>
        public override object CreateJsonObject()
        {
            // Only the branches are checked, so the test in _arg1 may be a logical-operator node.
            if ((_arg2 != null && (_arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode"))
                || (_arg3 != null && (_arg3.GetType().Name == "OrNode" || _arg3.GetType().Name == "AndNode")))
            {
                return "#REF.10001";
            }
            object logicalTest = _arg1.CreateJsonObject();
            object valueIfTrue;
            if (_arg2 != null)
            {
                valueIfTrue = _arg2.CreateJsonObject();
            }
            else
            {
                // An omitted value_if_true becomes boolean true, and an omitted value_if_false
                // becomes boolean false.
                valueIfTrue = new { type = "boolean", value = true };
            }
            object valueIfFalse;
            if (_arg3 != null)
            {
                valueIfFalse = _arg3.CreateJsonObject();
            }
            else
            {
                valueIfFalse = new { type = "boolean", value = false };
            }
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "IF",
                    arguments = new
                    {
                        logical_test = logicalTest,
                        value_if_true = valueIfTrue,
                        value_if_false = valueIfFalse,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder) {
            builder.AppendLine("[IfNode]");
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new String('|', depth) + "|-");
            if (_arg2 != null) _arg2.PrintNode(depth + 1, builder); else builder.AppendLine();
            builder.Append("|" + new String('|', depth) + "|-");
            if (_arg3 != null) _arg3.PrintNode(depth + 1, builder); else builder.AppendLine();
        }
    }
}
