/*
 * Represents CONCATENATE with any number of argument nodes kept in call order. Cell conversion,
 * printing and JSON creation all walk the same list in that order, so the argument order in the
 * output matches the formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// CONCATENATE関数のノードを表現するクラスです。
	/// </summary>
	public class ConcatenateNode : AbstractNode {
		/// <summary>
		/// 対象のノード名を返却します。
		/// </summary>
		protected override string FuncName {
			get { return "CONCATENATE"; }
		}

		/// <summary>
		/// 引数のリストを保持するプロパティです。
		/// </summary>
		private IList<INode> _argList = null;

		/// <summary>
		/// コンストラクタを呼び出します。
		/// </summary>
		/// <param name="argList"></param>
		public ConcatenateNode(IList<INode> argList) {
			// The list reference is stored as passed. Later changes the caller makes to that list
			// show up in this node.
			_argList = argList;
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
			foreach (var arg in _argList) {
				ConvertCellToCluster(arg, cell, convertFunc, funcName, argument);
			}
		}

		/// <summary>
		/// jsonオブジェクトを作成します。
		/// </summary>
		/// <returns></returns>
		public override object CreateJsonObject()
		{
			var concatenate = new List<object>();
			// A single logical-operator argument anywhere aborts the whole result, even after
			// earlier arguments were serialized. An empty list yields a function object with an
			// empty texts array.
			foreach (var item in _argList)
			{
				if (item.GetType().Name == "OrNode" || item.GetType().Name == "AndNode")
				{
					return "#REF.10001";
				}
				concatenate.Add(item.CreateJsonObject());
			}
			return
				new
				{
					type = "function",
					value = new
					{
						function_name = "CONCATENATE",
						arguments = new
						{
							texts = concatenate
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
			builder.AppendLine("[ConcatenateNode]");
			foreach (var arg in _argList) {
				// Each argument gets its own prefixed line and is printed one level deeper than
				// this node.
				builder.Append("|" + new String('|', depth) + "|-");
				arg.PrintNode(depth + 1, builder);
			}
		}
	}
}
