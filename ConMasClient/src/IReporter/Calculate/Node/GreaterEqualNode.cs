/*
 * Represents the >= comparison, one of the condition nodes built on AbstractConditionNode. It sets
 * its operator text and supplies the comparison of two operands that are already evaluated.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// >=を表現するノードです。
	/// </summary>
	public class GreaterEqualNode : AbstractConditionNode {
		/// <summary>
		/// 対象のノード名を返却します。
		/// </summary>
		protected override string FuncName {
			get { return ""; }
		}

		/// <summary>
		/// オペレーター文字列を保持するプロパティです。
		/// </summary>
		public override string Operator {
			get;
			set;
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="left">左オペランド</param>
		/// <param name="right">右オペランド</param>
		public GreaterEqualNode(INode left, INode right) {
			// Operator is a settable property. The constructor sets it to ">=", and any later
			// assignment replaces it.
			Operator = ">=";
			_left = left;
			_right = right;
		}

		/// <summary>
		/// 計算処理を行います。
		/// </summary>
		/// <param name="evaledLeft">評価済みの左オペランド</param>
		/// <param name="evaledRight">評価済みの右オペランド</param>
		/// <returns>評価結果</returns>
		protected override INode Evaluate(ObjectNode evaledLeft, ObjectNode evaledRight) {
			bool setFlag = false;
			// Two NumberNodes are compared numerically. Every other pairing falls through to the
			// culture-sensitive text comparison below.
			if (evaledLeft is NumberNode && evaledRight is NumberNode) {
				NumberNode nLeft = (NumberNode)evaledLeft;
				NumberNode nRight = (NumberNode)evaledRight;
				if (nLeft.Value >= nRight.Value) {
					setFlag = true;
				}
			}
			else {
				// String.CompareTo returns a negative, zero or positive result, and zero or
				// positive means true. For example, "b" compared with "a" gives true.
				if (evaledLeft.Value.ToString().CompareTo(evaledRight.Value.ToString()) >= 0) {
					setFlag = true;
				}
			}
			return new BoolNode(setFlag);
		}
		/// <summary>
		/// ノードを表示します。
		/// </summary>
		/// <param name="depth">深さ</param>
		/// <param name="builder">表示用</param>
		public override void PrintNode(int depth, StringBuilder builder) {
			builder.AppendLine("[GreaterEqualNode]");
			builder.Append("|" + new String('|', depth) + "|-");
			_left.PrintNode(depth + 1, builder);
			builder.Append("|" + new String('|', depth) + "|-");
			_right.PrintNode(depth + 1, builder);
		}
	}
}
