/*
 * Represents SUMIFS as a node whose first two arguments bound the sum range and whose ArgList
 * holds one WeltadorArgNodes entry per condition, each with a range start, a range end and a criterion
 * formula. CreateJsonObject groups the conditions by cell position across all condition ranges and
 * pairs them with the sum range cells in a function object. ArgList must be set, through the
 * three-argument constructor or the property, before ConvertArgsCellToCluster, CreateJsonObject or
 * PrintNode runs, since each of them enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>多項目キー検索により集計した値を返す関数SUMIFSを表すノードです。</summary>
    public class SumifsNode : AbstractNode, IWeltadorFunctionNode
    {
        /// <summary>関数名を示す文字列を取得します。</summary>
        protected override string FuncName
        {
            get
            {
                return "SUMIFS";
            }
        }

        /// <summary>引数1を表すノードを取得します。</summary>
        private INode _arg1;

        /// <summary>INode引数1を表すノードを取得します。</summary>
        public INode Arg1
        {
            get
            {
                return _arg1;
            }
            set
            {
                _arg1 = value;
            }
        }

        /// <summary>引数2を表すノードを取得します。</summary>
        private INode _arg2;

        /// <summary>INode引数2を表すノードを取得します。</summary>
        public INode Arg2
        {
            get
            {
                return _arg2;
            }
            set
            {
                _arg2 = value;
            }
        }

        /// <summary>引数3以降 条件範囲,条件 の引数を表すリストを取得します。</summary>
        private IList<WeltadorArgNodes> _argList;

        /// <summary>IList&lt;WeltadorArgNodes&gt; 引数3以降 条件範囲,条件 の引数を表すリストを取得します。</summary>
        public IList<WeltadorArgNodes> ArgList
        {
            get
            {
                return _argList;
            }
            set
            {
                _argList = value;
            }
        }

        /// <summary>
        /// SUMIFSを表すノードのインスタンスを初期化します。
        /// </summary>
        public SumifsNode()
        {
        }

        /// <summary>
        /// SUMIFSを表すノードのインスタンスを初期化します。
        /// </summary>
        /// <param name="arg1">引数１を示すノードインスタンス。</param>
        /// <param name="arg2">引数２を示すノードインスタンス。</param>
        /// <param name="argList">引数3以降 条件範囲,条件 の引数を表すリスト。</param>
        public SumifsNode(INode arg1, INode arg2, IList<WeltadorArgNodes> argList)
        {
            this._arg1 = arg1;
            this._arg2 = arg2;
            this._argList = argList;
        }

        /// <summary>数式を評価し結果を返します。</summary>
        /// <returns>数式を評価した結果。</returns>
        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);

            // After the two sum range arguments, each condition entry converts its range start,
            // range end and formula.
            foreach (var fas in _argList)
            {
                ConvertCellToCluster(fas.RangeFrom, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(fas.RangeTo, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(fas.Formula, cell, convertFunc, funcName, argument);
            }
        }

        public override object CreateJsonObject()
        {
            // Holds one inner list per cell position: the i-th cell of every condition range lands
            // in cond_nodes[i], so two condition ranges of three cells each give three lists of
            // two conditions.
            var cond_nodes = new List<IList<object>>();
            foreach (var fas in this._argList)
            {
                // The position resets for each condition entry so that its cells line up with
                // those of the earlier entries.
                var i = 0;
                foreach (var node in CreateRangedNodeList(fas.RangeFrom, fas.RangeTo))
                {
                    // The OR/AND check runs per cell, so it is reached only for entries whose
                    // range yields at least one cell. A match returns the error string and drops
                    // everything built so far.
                    if (fas.Formula.GetType().Name == "OrNode" || fas.Formula.GetType().Name == "AndNode")
                    {
                        // OrNode、AndNodeが入っている場合はエラーメッセージのJsonが返される
                        return "#REF.10001";
                    }

                    // A longer range adds new inner lists, so when ranges differ in length the
                    // later positions hold fewer conditions; for ranges of 2 and 3 cells, position
                    // 2 holds one condition.
                    if (cond_nodes.Count <= i)
                    {
                        var new_cond = new List<object>();
                        cond_nodes.Add(new_cond);
                    }

                    string cond_operator;
                    object cond;
                    // The criterion is split anew for every cell, so each condition gets its own
                    // operator and right operand values.
                    CreateOperatorAndRightOperand(fas.Formula, out cond_operator, out cond);
                    var temp = new
                    {
                        type = "condition",
                        value = new
                        {
                            left_operand = node.CreateJsonObject(),
                            operation = cond_operator,
                            right_operand = cond,
                        },
                    };
                    cond_nodes[i].Add(temp);

                    i++;
                }
            }

            var value_nodes = new List<object>();
            foreach (var node in CreateRangedNodeList(this._arg1, this._arg2))
            {
                value_nodes.Add(node.CreateJsonObject());
            }
            // The sum range comes from Arg1 and Arg2 and is listed before the grouped
            // condition_range in the arguments object.
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "SUMIFS",
                    arguments = new
                    {
                        sum_range = value_nodes,
                        condition_range = cond_nodes,
                    }
                }
            };
        }

        #region デバック用
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[SumifsNode]");
            // arg1
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            // arg2
            builder.Append("|" + new String('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
            foreach (var fas in _argList)
            {
                // Each condition entry prints three children at this depth: range start, range end
                // and formula.
                builder.Append("|" + new String('|', depth) + "|-");
                fas.RangeFrom.PrintNode(depth + 1, builder);
                builder.Append("|" + new String('|', depth) + "|-");
                fas.RangeTo.PrintNode(depth + 1, builder);
                builder.Append("|" + new String('|', depth) + "|-");
                fas.Formula.PrintNode(depth + 1, builder);
            }
        }
        #endregion
    }
}
