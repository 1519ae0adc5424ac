/*
 * Represents LEFT with a text argument and a character count. CreateJsonObject rejects logical
 * operators in either argument, then sends the two arguments as text and num_chars. Cell
 * conversion and printing visit the two arguments in order.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// LEFT関数のノードを表現するクラスです。
	/// </summary>
	public class LeftNode : AbstractNode {
		/// <summary>
		/// 対象のノード名を返却します。
		/// </summary>
		protected override string FuncName {
			get { return "LEFT"; }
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
		public LeftNode(INode arg1, INode arg2) : base()
		{
			_arg1 = arg1;
			_arg2 = arg2;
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
			ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
		}

		/// <summary>
		/// jsonオブジェクトを作成します。
		/// </summary>
		/// <returns></returns>
		public override object CreateJsonObject()
		{
			// Both arguments must be non-null here, because their type names are read before
			// anything else.
			if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode" ||
				_arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode")
			{
				return "#REF.10001";
			}
			// Each argument serializes through its own node, so an IdentifierNode becomes a
			// cluster object and a nested function becomes a function object.
			object value = _arg1.CreateJsonObject();
			object numberOfCharacters = _arg2.CreateJsonObject();
			// Sends text first and num_chars second, matching the formula's argument order.
			return new
			{
				type = "function",
				value = new
				{
					function_name = "LEFT",
					arguments = new
					{
						text = value,
						num_chars = numberOfCharacters,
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
			builder.AppendLine("[LeftNode]");
			// The text argument prints first and the count second, each one level deeper than this
			// node.
			builder.Append("|" + new String('|', depth) + "|-");
			_arg1.PrintNode(depth + 1, builder);
			builder.Append("|" + new String('|', depth) + "|-");
			_arg2.PrintNode(depth + 1, builder);
		}
	}
}
