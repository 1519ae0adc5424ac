/*
 * Represents an AVERAGEIFS call as a node holding an averaged range (bounds in Arg1 and Arg2) and
 * a list of criteria pairs, each a range plus a condition formula. ConvertArgsCellToCluster passes
 * the same cell conversion to every child node, and PrintNode writes them as an indented tree.
 * CreateJsonObject builds the server description from the nodes that CreateRangedNodeList yields
 * for each range. Conditions are grouped by their position within the criteria ranges, not by
 * criteria pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// AVERAGEIFS関数のノードを表現するクラスです。
    /// </summary>
    public class AverageifsNode : AbstractNode, IWeltadorFunctionNode {

        /// <summary>
        /// 対象のノード名を返却します。
        /// </summary>
        protected override string FuncName
        {
            get { return "AVERAGEIFS"; }
        }

        /// <summary>
        /// 選択範囲を表すノードを保持するプロパティです。
        /// </summary>
        public INode Arg1
        {
            get { return _arg1; } set { _arg1 = value; }
        }
        private INode _arg1 = null;

        /// <summary>
        /// 選択範囲を表すノードを保持するプロパティです。
        /// </summary>
        public INode Arg2
        {
            get { return _arg2; } set { _arg2 = value; }
        }
        private INode _arg2 = null;

        /// <summary>
        /// 条件のペアのリストを保持するプロパティです。
        /// </summary>
        public IList<WeltadorArgNodes> ArgList
        {
            get { return _argList; }
            set { _argList = value; }
        }
        /// <summary>
        /// Each entry is one criteria pair. The methods below iterate this list directly, so it
        /// must be assigned, through the three-argument constructor or the setter, before
        /// conversion, printing or JSON creation.
        /// </summary>
        private IList<WeltadorArgNodes> _argList = null;

        /// <summary>
        /// 基底のコンストラクタを呼び出します。
        /// </summary>
        public AverageifsNode()
            : base()
        {
        }

        /// <summary>
        /// ノードをコンストラクトします
        /// </summary>
        public AverageifsNode(INode arg1, INode arg2, IList<WeltadorArgNodes> argList) : base()
        {
            _arg1 = arg1;
            _arg2 = arg2;
            _argList = argList;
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
            // Arguments are converted in formula order: first the averaged range bounds, then each
            // pair's range bounds and formula.
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
            foreach (var weltadorArgNodes in _argList)
            {
                ConvertCellToCluster(weltadorArgNodes.RangeFrom, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(weltadorArgNodes.RangeTo, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(weltadorArgNodes.Formula, cell, convertFunc, funcName, argument);
            }
        }

        /// <summary>
        /// jsonオブジェクトを作成します。
        /// </summary>
        /// <returns></returns>
        public override object CreateJsonObject()
        {
            // Holds one inner list per position within the criteria ranges, and list j collects
            // the condition for the j-th node of every pair's range. Example: two pairs whose
            // ranges each yield three nodes give three lists of two conditions each.
            var restrictionCluster = new List<IList<object>>();
            foreach (var weltadorArgNodes in _argList)
            {
                // j restarts for every pair, so the first node of each range always lands in list
                // 0.
                int j = 0;
                foreach (var item in CreateRangedNodeList(weltadorArgNodes.RangeFrom, weltadorArgNodes.RangeTo))
                {
                    // Matching is on the simple type name, so only classes named exactly OrNode or
                    // AndNode trigger the marker.
                    if (weltadorArgNodes.Formula.GetType().Name == "OrNode" || weltadorArgNodes.Formula.GetType().Name == "AndNode")
                    {
                        // Returns a bare string instead of the anonymous object and discards any
                        // conditions already built, so callers must accept either shape.
                        return "#REF.10001";
                    }
                    // A range longer than every earlier one opens new lists. With ranges of 3 and
                    // 5 nodes, lists 3 and 4 hold only the second pair's condition.
                    if (restrictionCluster.Count <= j)
                    {
                        restrictionCluster.Add(new List<object>());
                    }
                    // The operator and right operand come only from the pair's formula, so every
                    // node of the same range gets the same operation and right_operand.
                    CreateOperatorAndRightOperand(weltadorArgNodes.Formula, out string op, out object obj);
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
                    restrictionCluster[j].Add(condition);
                    j++;
                }
            }
            // The averaged range becomes a flat list of node JSON objects, separate from the
            // condition lists.
            var cluster = new List<object>();
            foreach (var item in CreateRangedNodeList(_arg1, _arg2))
            {
                cluster.Add(item.CreateJsonObject());
            }
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "AVERAGEIFS",
                    arguments = new
                    {
                        condition_range = restrictionCluster,
                        average_range = cluster,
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
            builder.AppendLine("[AverageifsNode]");
            // At depth d the prefix is d+2 pipes followed by a dash, for example "||-" at depth 0.
            // Each child then writes its own lines at depth+1 directly after the prefix.
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new String('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
            foreach (var weltadorArgNodes in _argList)
            {
                builder.Append("|" + new String('|', depth) + "|-");
                weltadorArgNodes.RangeFrom.PrintNode(depth + 1, builder);
                builder.Append("|" + new String('|', depth) + "|-");
                weltadorArgNodes.RangeTo.PrintNode(depth + 1, builder);
                builder.Append("|" + new String('|', depth) + "|-");
                weltadorArgNodes.Formula.PrintNode(depth + 1, builder);
            }
        }
    }
}
