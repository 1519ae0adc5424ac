/*
 * Catalog tool: it passes TYPE_CATALOG (3) to PtlTool, either with a document, an empty string and
 * zero, or alone.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>カタログ操作のクラス。</summary>
	public class PtlToolCatalog : PtlTool
	{
		// コンストラクタ
		public PtlToolCatalog(PtlPDFDocument doc) : base(TYPE_CATALOG(), doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolCatalog() : base(TYPE_CATALOG()) {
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
