/*
 * Page tool that keeps its own native page pointer beside the one in PtlTool. Disposal frees that
 * pointer through DISPOSE and then runs the PtlTool cleanup, even if DISPOSE throws.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>ページ情報操作のクラス。</summary>
	public partial class PtlToolPage : PtlTool
	{ 
		// アクセサ
		public unsafe PdfTk.PtlToolPage* getNative() { 
			// This m_native hides the PtlTool field of the same name, so code in this class reads
			// the page pointer while PtlTool code reads its own.
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlToolPage* m_native; 

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			if (b == true) {
				// 明示的に破棄
				try {
					this.DISPOSE();
				}
				finally {
					base.Dispose(true); 
				}
			}
			else {
				// ファイナライザによって破棄
				try {
					this.DISPOSE(); 
				}
				finally {
					base.Dispose(false); 
				}
			} 
		} 



	} 
} // namespace
