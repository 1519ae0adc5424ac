/*
 * Wraps a bool as a leaf node that evaluates to itself, prints its value and serializes as a JSON
 * boolean of the form type "boolean" plus the value.
 */
using System;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// bool型を表現するノードです。
	/// </summary>
	public class BoolNode : ObjectNode {
		/// <summary>
		/// 値を取得するプロパティです。
		/// </summary>
		public bool Value {
			// Reads the stored value from ObjectNode and treats null as false. The only
			// constructor stores a bool, so the cast holds for any value set through it.
			get { return (base.Value == null ? false : (bool)base.Value); }
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="value">値</param>
		public BoolNode(bool value) : base(value) {
		}

		/// <summary>
		/// 関数の評価を行います。
		/// </summary>
		/// <returns>評価結果（自分自身）</returns>
		public override INode Evaluate() {
			return this;
		}

		/// <summary>
		/// jsonオブジェクトを作成します。
		/// </summary>
		/// <returns></returns>
		public override object CreateJsonObject()
		{
			if (Value == true)
			{
				return new { type = "boolean", value = true };
			}
			else
			{
				return new { type = "boolean", value = false };
			}
		}

		/// <summary>
		/// 計算結果がありうる場合はその計算結果を出力します。
		/// </summary>
		/// <returns>計算結果またはnull</returns>
		public override string GetResultString()
		{
			// bool.ToString gives "True" or "False", capitalized, which differs from the lowercase
			// JSON literal.
			return Value.ToString();
		}

		/// <summary>
		/// ノードを表示します。
		/// </summary>
		/// <param name="depth">深さ</param>
		/// <param name="builder">表示用</param>
		public override void PrintNode(int depth, StringBuilder builder) {
			builder.AppendLine(String.Format("[BoolNode: {0}]", Value));
		}
	}
}
