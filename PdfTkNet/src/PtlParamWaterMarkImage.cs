/*
 * Image watermark parameters: a PtlParamWaterMark whose base constructor gets the image kind code
 * 0, plus integer codes for the image format. The other constructor hands an existing object to
 * the base constructor.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>透かしパラメータ(画像)のクラス。</summary>
	public class PtlParamWaterMarkImage : PtlParamWaterMark
	{
		/// <summary>画像の種類</summary>
		public static int IMAGE_RESERVE() {
			// Format codes run from 0 to 6, with IMAGE_RESERVE at 0 and IMAGE_STENCILMASK at 6.
			return 0;
		}
		/// <summary>画像の種類</summary>
		public static int IMAGE_BMP() {
			return 1;
		}
		/// <summary>画像の種類</summary>
		public static int IMAGE_JPEG() {
			return 2;
		}
		/// <summary>画像の種類</summary>
		public static int IMAGE_TIFF() {
			return 3;
		}
		/// <summary>画像の種類</summary>
		public static int IMAGE_GIF() {
			return 4;
		}
		/// <summary>画像の種類</summary>
		public static int IMAGE_PNG() {
			return 5;
		}
		/// <summary>画像の種類</summary>
		public static int IMAGE_STENCILMASK() {
			return 6;
		}

		// コンストラクタ
		public PtlParamWaterMarkImage(PtlParamWaterMarkImage obj) : base(obj) {
		}
		// コンストラクタ
		public PtlParamWaterMarkImage() : base(WATERMARK_IMAGE()) {
		}

		// メソッド
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			// Passes the same flag to the base, so cleanup is exactly that of PtlParamWaterMark.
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
