/*
 * Text watermark parameters: the base constructor gets kind code 2, or an existing object is
 * handed on.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>透かしパラメータ(テキスト)のクラス。</summary>
	public class PtlParamWaterMarkText : PtlParamWaterMark
	{
		// コンストラクタ
		public PtlParamWaterMarkText(PtlParamWaterMarkText obj) : base(obj) {
		}
		// コンストラクタ
		public PtlParamWaterMarkText() : base(WATERMARK_TEXT()) {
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
