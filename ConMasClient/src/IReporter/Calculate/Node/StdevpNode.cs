/*
 * Represents the STDEVP function as a formula node. FuncName and CreateJsonObject pass the name to
 * the aggregate base class, which builds the server JSON. PrintNode writes a debug header before
 * the base class prints the arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>母集団の標準偏差を求める関数STDEVPを表すノードです。</summary>
    public class StdevpNode : AbstractAggregateFunctionNode
    {
        /// <summary>関数名を示す文字列を取得します。</summary>
        protected override string FuncName
        {
            get
            {
                return "STDEVP";
            }
        }

        /// <summary>
        /// STDEVPを表すノードのインスタンスを初期化します。
        /// </summary>
        public StdevpNode() : base() { }

        /// <summary>数式を評価し結果を返します。</summary>
        /// <returns>数式を評価した結果。</returns>
		public override INode Evaluate()
        {
            var list = EvaluateValues();
            // 引数の平均値をまず計算する
            decimal avg = list.Average();

            // 各引数から平均値を差し引いた値を２乗した総和を計算する
            decimal tmpTotal = 0;
            // Sums the squared deviations from the mean; for example, values 2 and 4 give a mean
            // of 3 and a total of 1 + 1 = 2.
            foreach (decimal d in list)
            {
                tmpTotal += (d - avg) * (d - avg);
            }

            // 引数の個数で除した値をまず求める(hは標準偏差の2乗＝分散)
            decimal h;
            // Dividing by the count, not by count minus one, gives the population variance; for 2
            // and 4 that is 2 / 2 = 1, whose square root is 1.
            h = tmpTotal / list.Count();

            // その値の正の平方根の値を返す
            return new NumberNode((decimal)Math.Sqrt((double)h));
        }

        public override object CreateJsonObject()
        {
			return CreateJsonObject("STDEVP", false);
        }

        #region デバック用
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[StdEvpNode]");
            base.PrintNode(depth, builder);
        }
        #endregion		
    }
}
