/*
 * Represents COUNTIF as a range, whose bounds are the first two arguments, plus a condition in the
 * third. CreateJsonObject rejects logical operators in any argument. It then turns the condition
 * into one operator and right operand and pairs them with every node in the range, giving a flat
 * list of conditions. Cell conversion and printing visit the three arguments in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// COUNTIF関数のノードを表現するクラスです。
    /// </summary>
    public class CountifNode : AbstractNode
    {
        /// <summary>
        /// 対象のノード名を返却します。
        /// </summary>
        protected override string FuncName
        {
            get { return "COUNTIF"; }
        }

        /// <summary>
        /// 引数1ノードを保持するプロパティです。
        /// </summary>
        private INode _arg1 = null;
        /// <summary>
        /// 引数2ノードを保持するプロパティです。
        /// </summary>
        private INode _arg2 = null;
        /// <summary>
        /// 引数3ノードを保持するプロパティです。
        /// </summary>
        private INode _arg3 = null;

        /// <summary>
        /// ノードをコンストラクトします
        /// </summary>
        public CountifNode(INode arg1, INode arg2, INode arg3) : base()
        {
            _arg1 = arg1;
            _arg2 = arg2;
            _arg3 = arg3;
        }

        /// <summary>
        /// 関数の評価を行います。
        /// </summary>
        /// <returns>評価結果</returns>
        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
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
            // All three arguments are checked by simple type name, range bounds included, before
            // anything is serialized. So nothing is built when the marker string is returned.
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode"
                || _arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode"
                || _arg3.GetType().Name == "OrNode" || _arg3.GetType().Name == "AndNode" )
            {
                return "#REF.10001";
            }

            // Computed once outside the loop because the condition does not depend on the range
            // node, so every entry shares this op and obj.
            CreateOperatorAndRightOperand(_arg3, out string op, out object obj);
            var restrictionCluster = new List<object>();
            // Example: a range yielding four nodes produces four condition objects, each with one
            // of those nodes as left_operand. An empty range gives an empty condition_range.
            foreach (var item in CreateRangedNodeList(_arg1, _arg2))
            {
                var condition = new
                {
                    type = "condition",
                    value = new
                    {
                        left_operand = item.CreateJsonObject(),
                        operation = op,
                        right_operand = obj,
                    }
                };
                restrictionCluster.Add(condition);
            }
            // Unlike the AVERAGEIFS node, condition_range here is a single flat list rather than a
            // list of lists, and there is no separate value range.
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "COUNTIF",
                    arguments = new
                    {
                        condition_range = restrictionCluster,
                    }
                }
            };
        }

        /// <summary>
        /// ノードを表示します。
        /// </summary>
        /// <param name="depth">深さ</param>
        /// <param name="builder">表示用</param>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[CountifNode]");
            // At depth 1 each child is prefixed with "|||-", and the child prints at depth 2.
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new String('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
            builder.Append("|" + new String('|', depth) + "|-");
            _arg3.PrintNode(depth + 1, builder);
        }
    }
}
