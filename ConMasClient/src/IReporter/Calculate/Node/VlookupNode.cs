/*
 * Represents VLOOKUP as a node with five arguments: the lookup value, the start and end of the
 * table range, the column index and the range lookup flag. CreateJsonObject serializes the
 * single-value arguments directly and expands the table range into a list of lists.
 * ConvertArgsCellToCluster and PrintNode treat all five arguments alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>範囲を縦方向に検索する関数VLOOKUPを表すノードです。</summary>
    public class VlookupNode : AbstractNode
    {
        /// <summary>関数名を示す文字列を取得します。</summary>
        protected override string FuncName
        {
            get
            {
                return "VLOOKUP";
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
        /// VLOOKUPを表すノードのインスタンスを初期化します。
        /// </summary>
        /// <param name="arg1">引数１を示すノードインスタンス。</param>
        /// <param name="arg2">引数２を示すノードインスタンス。</param>
        /// <param name="arg3">引数３を示すノードインスタンス。</param>
        /// <param name="arg4">引数４を示すノードインスタンス。</param>
        /// <param name="arg5">引数５を示すノードインスタンス。</param>
        public VlookupNode(INode arg1, INode arg2, INode arg3, INode arg4, INode arg5)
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
            // All five arguments go through ConvertCellToCluster with the same parameters,
            // including the single-value ones.
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg3, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg4, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg5, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // All five arguments must be non-null because GetType is called on each. An OR or AND
            // node in any position, matched by simple type name, returns the error string in place
            // of a function object.
            if (this._arg1.GetType().Name == "OrNode" || this._arg1.GetType().Name == "AndNode"
                || this._arg2.GetType().Name == "OrNode" || this._arg2.GetType().Name == "AndNode"
                || this._arg3.GetType().Name == "OrNode" || this._arg3.GetType().Name == "AndNode"
                || this._arg4.GetType().Name == "OrNode" || this._arg4.GetType().Name == "AndNode"
                || this._arg5.GetType().Name == "OrNode" || this._arg5.GetType().Name == "AndNode")
            {
                // OrNode、AndNodeが入っている場合はエラーメッセージのJsonが返される
                return "#REF.10001";
            }

            // The lookup value is a single node serialized on its own, not expanded as a range.
            var lookup_value = this._arg1.CreateJsonObject();

            var list_range = new List<IList<object>>();
            // Each group that CreateRangedSquareNodeList yields becomes one inner list of
            // serialized cells, so three groups of two cells each give table_array three lists of
            // two entries.
            foreach (var node in CreateRangedSquareNodeList(this._arg2, this._arg3))
            {
                var temp = new List<object>();
                foreach (var n in node)
                {
                    temp.Add(n.CreateJsonObject());
                }
                list_range.Add(temp);
            }

            // The column index and the range lookup flag are serialized as given, without being
            // evaluated first.
            var index = this._arg4.CreateJsonObject();
            var is_range_lookup = this._arg5.CreateJsonObject();

            // The JSON nests as type function, then function_name VLOOKUP, with the four values
            // under lookup_value, table_array, col_index_num and range_lookup.
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "VLOOKUP",
                    arguments = new
                    {
                        lookup_value = lookup_value,
                        table_array = list_range,
                        col_index_num = index,
                        range_lookup = is_range_lookup, 
                    }
                }
            };
        }

        #region デバック用
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[VlookupNode]");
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
