/*
 * A COUNTA node built on AbstractAggregateFunctionNode. It supplies only its name, a header line
 * and a delegating JSON builder, and the base class handles the arguments.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>
    /// COUNTA関数のノードを表現するクラスです。
    /// </summary>
    public class CountaNode : AbstractAggregateFunctionNode 
    {
        /// <summary>
        /// 対象のノード名を返却します。
        /// </summary>
        protected override string FuncName
        {
            get { return "COUNTA"; }
        }

        /// <summary>
        /// 基底のコンストラクタを呼び出します。
        /// </summary>
        public CountaNode()
            : base()
        {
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
        /// jsonオブジェクトを作成します。
        /// </summary>
        /// <returns></returns>
        public override object CreateJsonObject()
        {
            // Uses the same shared builder and false flag as COUNT and AVERAGE. Only the function
            // name sent to the server differs.
            return CreateJsonObject("COUNTA", false);
        }

        /// <summary>
        /// ノードを表示します。
        /// </summary>
        /// <param name="depth">深さ</param>
        /// <param name="builder">表示用</param>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            // Writes the header line first, then whatever the base class prints for the arguments.
            builder.AppendLine("[CountaNode]");
            base.PrintNode(depth, builder);
        }
    }
}
