/*
 * Wraps a literal string as a formula node that evaluates to itself and serializes to a JSON
 * object of type text.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    /// <summary>文字列データを表すノードです。</summary>
    public class StringNode : ObjectNode
    {
        /// <summary>ノードが示す文字列を取得します。</summary>
        public string Value
        {
            // The cast holds because the only constructor takes a string.
            get { return (string)base.Value; }
        }

        /// <summary>
        /// 文字列を表すノードのインスタンスを初期化します。
        /// </summary>
        /// <param name="value">ノードが示す値。</param>
        public StringNode(string value)
            : base(value)
        {
        }

        /// <summary>数式を評価し結果を返します。</summary>
        /// <returns>数式を評価した結果。</returns>
        public override INode Evaluate()
        {
            return this;
        }

		public override object CreateJsonObject()
        {
            // Produces { type = "text", value = Value }; a null Value stays null in the object.
            return new { type = "text", value = Value };
        }

        public override string GetResultString()
        {
			string result = "";
			// A null Value yields an empty result string rather than an exception.
			if (Value != null)
			{
				result = Value.ToString();
			}
			return result;
        }

        #region デバック用
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine(string.Format("[StringNode: {0}]", this.Value));
        }
        #endregion
    }
}
