/*
 * PDF-file watermark parameters: the base constructor gets kind code 1, or an existing object is
 * handed on.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>透かしパラメータ(PDFファイル)のクラス。</summary>
	public class PtlParamWaterMarkPDF : PtlParamWaterMark
	{
		// コンストラクタ
		public PtlParamWaterMarkPDF(PtlParamWaterMarkPDF obj) : base(obj) {
		}
		// コンストラクタ
		public PtlParamWaterMarkPDF() : base(WATERMARK_PDF()) {
		}

		// メソッド
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			// Forwards the flag unchanged to PtlParamWaterMark.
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
