/*
 * Represents LEN with a single text argument. CreateJsonObject rejects a logical operator as that
 * argument and otherwise wraps the argument's JSON under text. Cell conversion and printing handle
 * only that one argument.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// LEN関数のノードを表現するクラスです。
    /// </summary>
    public class LenNode : AbstractNode {
        /// <summary>
        /// 対象のノード名を返却します。
        /// </summary>
        protected override string FuncName
        {
            get { return "LEN"; }
        }

        /// <summary>
        /// 引数1ノードを保持するプロパティです。
        /// </summary>
        private INode _arg1 = null;

        /// <summary>
        /// ノードをコンストラクトします
        /// </summary>
        public LenNode(INode arg1) : base()
        {
            // The single argument is stored as given. Every method below reads it without a null
            // check, so it must be set.
            _arg1 = arg1;
        }

        /// <summary>
        /// 関数の評価を行います。
        /// </summary>
        /// <returns>評価結果</returns>
        public override INode Evaluate() {
            return new StringNode("Not Implemented");
        }

        /// <summary>
        /// 引数のセルをクラスターへ変換します。
        /// </summary>
        /// <param name="cell">変換対象のセル</param>
        /// <param name="convertFunc">変換関数</param>
        /// <param name="funcName">関数名</param>
        /// <param name="argument">引数文字列</param>
        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument) {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
        }

        /// <summary>
        /// jsonオブジェクトを作成します。
        /// </summary>
        /// <returns></returns>
        public override object CreateJsonObject()
        {
            // The argument's simple type name decides whether the marker string is returned
            // instead of the function object.
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode")
            {
                return "#REF.10001";
            }
            // The argument's own JSON is nested as is, whether it is a cluster reference, a
            // literal or another function object.
            object value = _arg1.CreateJsonObject();
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "LEN",
                    arguments = new
                    {
                        text = value,
                    }
                }
            };
        }

        /// <summary>
        /// ノードを表示します。
        /// </summary>
        /// <param name="depth">深さ</param>
        /// <param name="builder">表示用</param>
        public override void PrintNode(int depth, StringBuilder builder) {
            builder.AppendLine("[LenNode]");
            // There is only one child: at depth 0 this writes "||-" followed by the argument's own
            // lines at depth 1.
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
        }
    }
}
