/*
 * Represents COUNTBLANK over a range given by two bound nodes. Cell conversion touches both
 * bounds, and printing shows them as two children. The JSON comes from the base builder, fed with
 * the nodes that CreateRangedNodeList yields between the bounds. Unlike the other function nodes
 * here, it makes no OrNode or AndNode check before serializing.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// COUNTBLANK関数のノードを表現するクラスです。
    /// </summary>
    public class CountblankNode : AbstractNode
    {
        /// <summary>
        /// 対象のノード名を返却します。
        /// </summary>
        protected override string FuncName
        {
            get { return "COUNTBLANK"; }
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
        public CountblankNode(INode arg1, INode arg2) : base()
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
            // The bounds are turned into a node list first because this overload of the base
            // builder takes the range nodes explicitly, whereas the aggregate nodes pass only a
            // name and a flag.
            var cluster = CreateRangedNodeList(_arg1, _arg2);
            return CreateJsonObject("COUNTBLANK", false, cluster);
        }

        /// <summary>
        /// ノードを表示します。
        /// </summary>
        /// <param name="depth">深さ</param>
        /// <param name="builder">表示用</param>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[CountblankNode]");
            // The bounds print in order, start then end, each one level deeper than this node.
            builder.Append("|" + new String('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new String('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
