/*
 * Represents the division of two operand nodes. Evaluate computes it locally as a decimal.
 * CreateJsonObject describes it for the server as a FOUR_OPERATIONS function of type DIVISION,
 * with the two operands in order. Cell conversion and printing visit left, then right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// 割り算を表現するノードです。
	/// </summary>
	public class DivideNode : AbstractNode {
		/// <summary>
		/// 対象のノード名を返却します。
		/// </summary>
		protected override string FuncName {
			// Reports the shared four-operations name rather than a division-specific one. The
			// division itself is identified by the type field in the JSON.
			get { return "FOUR_OPERATIONS"; }
		}

		/// <summary>
		/// 左オペランドのノードを保持するプロパティです。
		/// </summary>
		private INode _left = null;

		/// <summary>
		/// 右オペランドのノードを保持するプロパティです。
		/// </summary>
		private INode _right = null;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="left">左オペランド</param>
		/// <param name="right">右オペランド</param>
		public DivideNode(INode left, INode right) {
			_left = left;
			_right = right;
		}

		/// <summary>
		/// 関数の評価を行います。
		/// </summary>
		/// <returns>評価結果</returns>
		public override INode Evaluate() {
			// A missing operand yields null rather than a number, so callers of Evaluate must
			// handle null.
			if (_left == null || _right == null) {
				return null;
			}

			// Both operands must evaluate to ObjectNode or a subclass. Any other INode makes the
			// cast throw.
			ObjectNode evaledLeft = (ObjectNode)_left.Evaluate();
			ObjectNode evaledRight = (ObjectNode)_right.Evaluate();
			if (evaledLeft == null || evaledRight == null) {
				return null;
			}

			decimal valLeft;
			// Values are parsed from their text with decimal.TryParse under the current culture,
			// and anything unparseable counts as 0. Example: "6" and "3" give 2, while "abc" and
			// "3" give 0.
			if (!decimal.TryParse(evaledLeft.Value.ToString(), out valLeft)) {
				valLeft = 0;
			}
			decimal valRight;
			if (!decimal.TryParse(evaledRight.Value.ToString(), out valRight)) {
				valRight = 0;
			}
			if (valRight == 0) {
				return null;
			}
			return new NumberNode(valLeft / valRight);
		}

		/// <summary>
		/// 引数のセルをクラスターへ変換します。
		/// </summary>
		/// <param name="cell">変換対象のセル</param>
		/// <param name="convertFunc">変換関数</param>
		/// <param name="funcName">関数名</param>
		/// <param name="argument">引数文字列</param>
		public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument) {
			ConvertCellToCluster(_left, cell, convertFunc, funcName, argument);
			ConvertCellToCluster(_right, cell, convertFunc, funcName, argument);
		}

		/// <summary>
		/// jsonオブジェクトを作成します。
		/// </summary>
		/// <returns></returns>
		public override object CreateJsonObject()
		{
            if (_left.GetType().Name == "OrNode" || _left.GetType().Name == "AndNode" ||
                _right.GetType().Name == "OrNode" || _right.GetType().Name == "AndNode" )
            {
                return "#REF.10001";
            }
            // Order matters here: the server receives [left, right], meaning left divided by
            // right.
            var op = new List<object>();
			op.Add(_left.CreateJsonObject());
			op.Add(_right.CreateJsonObject());
			return new
			{
				type = "function",
				value = new
				{
					function_name = "FOUR_OPERATIONS",
					arguments = new
					{
						type = "DIVISION",
						values = op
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
			builder.AppendLine("[DivideNode]");
			builder.Append("|" + new String('|', depth) + "|-");
			_left.PrintNode(depth + 1, builder);
			builder.Append("|" + new String('|', depth) + "|-");
			_right.PrintNode(depth + 1, builder);
		}
	}
}
