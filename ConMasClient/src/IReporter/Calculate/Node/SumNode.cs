/*
 * Represents SUM as an aggregate node. It supplies the function name to the base class for JSON
 * building and adds a debug header before the base class prints the arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>指定された値の合計値を求める関数SUMを表すノードです。</summary>
    public class SumNode : AbstractAggregateFunctionNode
    {
        /// <summary>関数名を示す文字列を取得します。</summary>
        protected override string FuncName
        {
            get
            {
                return "SUM";
            }
        }

        /// <summary>
        /// SUMを表すノードのインスタンスを初期化します。
        /// </summary>
        public SumNode()
            : base()
        {
        }

        /// <summary>数式を評価し結果を返します。</summary>
        /// <returns>数式を評価した結果。</returns>
        public override INode Evaluate()
        {
            return new NumberNode(EvaluateValues().Sum());
        }

        public override object CreateJsonObject()
        {
			// The base overload builds the JSON from this name and a false flag, as the STDEVP
			// node also does.
			return CreateJsonObject("SUM", false);
        }

        #region デバック用
        public override void PrintNode(int depth, StringBuilder builder)
        {
            // The header line comes first so that the base output for the arguments appears
            // beneath it.
            builder.AppendLine("[SumNode]");
            base.PrintNode(depth, builder);
        }
        #endregion		
    }
}
