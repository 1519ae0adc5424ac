/*
 * Represents IFERROR with an expression and a fallback value. CreateJsonObject rejects logical
 * operators in either argument and otherwise nests both arguments' JSON as value and
 * value_if_error. Cell conversion and printing visit the two arguments in order.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// IFERROR関数のノードを表現するクラスです。
    /// </summary>
    public class IfErrorNode : AbstractNode
    {
        /// <summary>
        /// 対象のノード名を返却します。
        /// </summary>
        protected override string FuncName
        {
            get { return "IFERROR"; }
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
        /// ノードをコンストラクトします
        /// </summary>
        public IfErrorNode(INode arg1, INode arg2) : base()
        {
            _arg1 = arg1;
            _arg2 = arg2;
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
        }

        /// <summary>
        /// jsonオブジェクトを作成します。
        /// </summary>
        /// <returns></returns>
        public override object CreateJsonObject()
        {
            // Both arguments are checked before either is serialized. When one matches, only the
            // marker string is returned, and a parent that embeds this node's JSON receives that
            // string in place of the IFERROR object.
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode" 
                || _arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode" )
            {
                return "#REF.10001";
            }
            // Serialization recurses into each argument, so a nested function becomes a nested
            // function object. A marker string returned by a nested node passes through unchanged
            // as that argument's value.
            object expression = _arg1.CreateJsonObject();
            object replace = _arg2.CreateJsonObject();
            // The field order follows the formula's argument order: value first, then
            // value_if_error.
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "IFERROR",
                    arguments = new
                    {
                        value = expression,
                        value_if_error = replace,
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
            builder.AppendLine("[IfErrorNode]");
            // Children print one level deeper, the expression first and the fallback second.
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new String('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
