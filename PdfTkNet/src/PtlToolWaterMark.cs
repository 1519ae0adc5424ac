/*
 * Watermark tool that keeps a native pointer of its own beside the one in PtlTool. Its getNative
 * and m_native hide the base members, so PtlTool code still sees its own pointer. Disposal frees
 * the watermark pointer first and then always runs the PtlTool cleanup.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 
	using Microsoft.VisualC; 

	/// <summary>透かし操作クラス。画像、テキスト、PDFそれぞれ透かしをいれるクラス</summary>
	public partial class PtlToolWaterMark : PtlTool
	{ 
		// アクセサ
		public unsafe PdfTk.PtlToolWaterMark* getNative() { 
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlToolWaterMark* m_native; 

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			if (b == true) {
				// 明示的に破棄
				try {
					this.DISPOSE();
				}
				finally {
					// The finally block keeps the PtlTool cleanup running even if DISPOSE here
					// throws.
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
