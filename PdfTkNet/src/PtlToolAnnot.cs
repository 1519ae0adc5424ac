/*
 * Annotation tool: it passes TYPE_ANNOT (6) to PtlTool, either with a document, an empty string
 * and zero, or alone.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>アノテーション操作のクラス。</summary>
	public class PtlToolAnnot : PtlTool
	{
		// コンストラクタ
		public PtlToolAnnot(PtlPDFDocument doc) : base(TYPE_ANNOT(), doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolAnnot() : base(TYPE_ANNOT()) {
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
