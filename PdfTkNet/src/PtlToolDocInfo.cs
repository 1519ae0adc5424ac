/*
 * Document information tool: it passes TYPE_DOC_INFO (2) to PtlTool, either with a document, an
 * empty string and zero, or alone.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>ドキュメント情報操作のクラス。</summary>
	public class PtlToolDocInfo : PtlTool
	{
		// コンストラクタ
		public PtlToolDocInfo(PtlPDFDocument doc) : base(TYPE_DOC_INFO(), doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolDocInfo() : base(TYPE_DOC_INFO()) {
		}

		// メソッド
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			// Forwards the flag unchanged to PtlTool.
			if (b == true) {
				// 明示的に破棄
				base.Dispose(true); 
			}
			else {
				// ファイナライザによって破棄
				base.Dispose(false); 
			} 
		} 
	} 
} // namespace
