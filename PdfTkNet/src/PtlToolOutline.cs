/*
 * Outline tool: it passes TYPE_OUTLINE (4) to PtlTool, either with a document, an empty string and
 * zero, or alone.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>しおり操作クラス。</summary>
	public class PtlToolOutline : PtlTool
	{
		// コンストラクタ
		public PtlToolOutline(PtlPDFDocument doc) : base(TYPE_OUTLINE(), doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolOutline() : base(TYPE_OUTLINE()) {
		}

		/// <summary>
		/// Forwards the flag unchanged to PtlTool.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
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
