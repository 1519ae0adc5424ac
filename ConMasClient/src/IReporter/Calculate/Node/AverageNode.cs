/*
 * An AVERAGE node whose JSON description and tree printout come from
 * AbstractAggregateFunctionNode. It supplies only its function name, a header line and the
 * delegating calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// AVERAGE関数のノードを表現するクラスです。
	/// </summary>
	public class AverageNode : AbstractAggregateFunctionNode {
		/// <summary>
		/// 対象のノード名を返却します。
		/// </summary>
		protected override string FuncName {
			get { return "AVERAGE"; }
		}

        /// <summary>
        /// 基底のコンストラクタを呼び出します。
        /// </summary>
        public AverageNode()
            : base()
        {
        }

        /// <summary>
        /// 評価を行います。
        /// </summary>
        /// <returns></returns>
        public override INode Evaluate()
        {
            IList<decimal> values = EvaluateValues();
            return new NumberNode(values.Average());
        }

        /// <summary>
        /// jsonオブジェクトを作成します。
        /// </summary>
        /// <returns></returns>
        public override object CreateJsonObject()
        {
            // Delegates to the shared builder with the AVERAGE name and the same false flag that
            // the COUNT and COUNTA nodes pass.
            return CreateJsonObject("AVERAGE", false);
        }

        /// <summary>
        /// ノードを表示します。
        /// </summary>
        /// <param name="depth">深さ</param>
        /// <param name="builder">表示用</param>
        public override void PrintNode(int depth, StringBuilder builder) {
			// The header is written first so that the base output follows beneath it.
			builder.AppendLine("[AverageNode]");
			base.PrintNode(depth, builder);
		}
	}
}
