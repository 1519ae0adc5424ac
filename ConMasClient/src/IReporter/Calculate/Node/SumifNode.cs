/*
 * Represents SUMIF as a node with five arguments, which CreateJsonObject uses as the start and end
 * of the condition range, the criterion, and the start and end of the sum range. CreateJsonObject
 * splits the criterion once into an operator and a right operand. It pairs them with every cell of
 * the condition range as condition objects and lists the sum range cells as JSON values.
 * ConvertArgsCellToCluster passes all five arguments through the base conversion, and PrintNode
 * writes them as an indented tree.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>多項目キー検索により集計した値を返す関数SUMIFを表すノードです。</summary>
    public class SumifNode : AbstractNode
    {
        /// <summary>関数名を示す文字列を取得します。</summary>
        protected override string FuncName
        {
            get
            {
                return "SUMIF";
            }
        }

        /// <summary>引数1を表すノードを取得します。</summary>
        private INode _arg1;

        /// <summary>引数2を表すノードを取得します。</summary>
        private INode _arg2;

        /// <summary>引数3を表すノードを取得します。</summary>
        private INode _arg3;

        /// <summary>引数4を表すノードを取得します。</summary>
        private INode _arg4;

        /// <summary>引数5を表すノードを取得します。</summary>
        private INode _arg5;

        /// <summary>
        /// SUMIFを表すノードのインスタンスを初期化します。
        /// </summary>
        /// <param name="arg1">引数１を示すノードインスタンス。</param>
        /// <param name="arg2">引数２を示すノードインスタンス。</param>
        /// <param name="arg3">引数３を示すノードインスタンス。</param>
        /// <param name="arg4">引数４を示すノードインスタンス。</param>
        /// <param name="arg5">引数５を示すノードインスタンス。</param>
        public SumifNode(INode arg1, INode arg2, INode arg3, INode arg4, INode arg5)
        {
            this._arg1 = arg1;
            this._arg2 = arg2;
            this._arg3 = arg3;
            this._arg4 = arg4;
            this._arg5 = arg5;
        }

        /// <summary>数式を評価し結果を返します。</summary>
        /// <returns>数式を評価した結果。</returns>
        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // Each argument goes to ConvertCellToCluster with the same cell, converter, function
            // name and argument index, in order from arg1 to arg5.
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg3, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg4, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg5, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // Every argument must be non-null, since GetType is called on each. Matching is by
            // simple type name, so an OR or AND expression anywhere among the five makes the
            // method return the error string instead of a function object.
            if (this._arg1.GetType().Name == "OrNode" || this._arg1.GetType().Name == "AndNode"
                || this._arg2.GetType().Name == "OrNode" || this._arg2.GetType().Name == "AndNode"
                || this._arg3.GetType().Name == "OrNode" || this._arg3.GetType().Name == "AndNode"
                || this._arg4.GetType().Name == "OrNode" || this._arg4.GetType().Name == "AndNode"
                || this._arg5.GetType().Name == "OrNode" || this._arg5.GetType().Name == "AndNode"
            )
            {
                // OrNode、AndNodeが入っている場合はエラーメッセージのJsonが返される
                return "#REF.10001";
            }

            string cond_operator;
            object cond;
            // The criterion is split once here, and the same operator and operand are reused for
            // every cell of the condition range.
            CreateOperatorAndRightOperand(_arg3, out cond_operator, out cond);

            var cond_nodes = new List<object>();
            // A condition range of three cells adds three condition objects, each with one cell as
            // its left operand.
            foreach (var node in CreateRangedNodeList(this._arg1, this._arg2))
            {
                var temp = new
                {
                    type = "condition",
                    value = new {
                        left_operand = node.CreateJsonObject(),
                        operation = cond_operator,
                        right_operand = cond,
                    },
                };
                cond_nodes.Add(temp);
            }

            var value_nodes = new List<object>();
            foreach (var node in CreateRangedNodeList(this._arg4, this._arg5))
            {
                value_nodes.Add(node.CreateJsonObject());
            }
            // The result nests as type function, then function_name SUMIF, with arguments holding
            // the condition_range and sum_range lists; the two lists come from separate ranges and
            // keep their own lengths.
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "SUMIF",
                    arguments = new
                    {
                        condition_range = cond_nodes,
                        sum_range = value_nodes,
                    }
                }
            };
        }

        #region デバック用
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[SumifNode]");
            // arg1
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            // arg2
            builder.Append("|" + new String('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
            // arg3
            builder.Append("|" + new String('|', depth) + "|-");
            _arg3.PrintNode(depth + 1, builder);
            // arg4
            builder.Append("|" + new String('|', depth) + "|-");
            _arg4.PrintNode(depth + 1, builder);
            // arg5
            builder.Append("|" + new String('|', depth) + "|-");
            _arg5.PrintNode(depth + 1, builder);
        }
        #endregion
    }
}
