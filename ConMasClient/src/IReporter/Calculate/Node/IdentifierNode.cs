/*
 * A leaf node for an identifier that serializes as a cluster reference. It keeps two values: Id
 * can be replaced later and is used by JSON creation, printing and GetResultString. OrigId starts
 * equal to the constructor argument and changes only through SetOrigId.
 */
using System;
using System.Text;

namespace IReporter.Calculate.Node {
	/// <summary>
	/// 識別子ノードを表現するクラスです。
	/// </summary>
	public class IdentifierNode : AbstractNode {
		/// <summary>
		/// 対象のノード名を返却します。
		/// </summary>
		protected override string FuncName {
			get { return ""; }
		}

		/// <summary>
		/// IDを取得するプロパティです。
		/// </summary>
		public string Id {
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Id defaults to an empty string only until the constructor assigns the given identifier.
		/// </summary>
		private string _id = "";

		/// <summary>
		/// 元IDを取得するプロパティです。
		/// </summary>
		public string OrigId {
			get { return _origId; }
		}
		private string _origId = "";

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="id">識別子</param>
		public IdentifierNode(string id) {
			_id = id;
			_origId = id;   // 置換前の値を保持する。
		}

		/// <summary>
		/// 関数の評価を行います。
		/// </summary>
		/// <returns>評価結果（自分自身）</returns>
		public override INode Evaluate() {
			return this;
		}

		/// <summary>
		/// 引数のセルをクラスターへ変換します。
		/// </summary>
		/// <param name="cell">変換対象のセル</param>
		/// <param name="convertFunc">変換関数</param>
		/// <param name="funcName">関数名</param>
		/// <param name="argument">引数文字列</param>
		public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument) {
			// このノードは、引数の中に埋め込まれ、ここには来ない	
		}
		/// <summary>
		/// jsonオブジェクトを作成します。
		/// </summary>
		/// <returns></returns>
		public override object CreateJsonObject()
		{
			// Sends the current Id, not OrigId, so any replacement made through the setter is what
			// the server sees.
			return new { type = "cluster", value = _id };
		}

		/// <summary>
		/// 計算結果がありうる場合はその計算結果を出力します。
		/// </summary>
		/// <returns>計算結果またはnull</returns>
		public override string GetResultString()
		{
			return _id.ToString();
		}

		/// <summary>
		/// ノードを表示します。
		/// </summary>
		/// <param name="depth">深さ</param>
		/// <param name="builder">表示用</param>
		public override void PrintNode(int depth, StringBuilder builder) {
			builder.AppendLine(String.Format("[IdentifierNode: {0}]", _id));
		}

		/// <summary>
		/// IDを設定します。
		/// </summary>
		/// <param name="id"></param>
		public void SetOrigId(string id)
		{
			// This is the only way to change OrigId after construction, and it leaves Id
			// unchanged.
			_origId = id;
		}
	}
}
