/*
 * Base for watermark parameter objects: it holds a pointer to a native parameter object and a kind
 * code, and publishes integer codes for watermark kind, alignment, stacking order and page range.
 * Cleanup runs through Dispose or the finalizer, and both reach the same DISPOSE call. An explicit
 * Dispose stops the finalizer from running afterwards.
 */
namespace PdfTkNet { 
	using System; 
	using System.Runtime.InteropServices; 

	/// <summary>透かしパラメータの基底クラス。</summary>
	public partial class PtlParamWaterMark : System.IDisposable
	{
		// アクセサ
		public unsafe PdfTk.PtlParamWaterMark* getNative() { 
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlParamWaterMark* m_native; 
		/// <summary>
		/// Kind code that getType returns; compare it with WATERMARK_IMAGE, WATERMARK_PDF or
		/// WATERMARK_TEXT.
		/// </summary>
		protected int m_type; 

		/// <summary>タイプ</summary>
		public static int WATERMARK_IMAGE() {
			return 0;
		}
		/// <summary>タイプ</summary>
		public static int WATERMARK_PDF() {
			return 1;
		}
		/// <summary>タイプ</summary>
		public static int WATERMARK_TEXT() {
			return 2;
		}

		/// <summary>位置</summary>
		public static int ALIGN_LEFT_TOP() {
			// The code groups reuse the same numbers, so 0 is also WATERMARK_IMAGE, ZORDER_FRONT
			// and PAGE_RANGE_ALL, and a value alone does not show which group it came from.
			return 0;
		}
		/// <summary>位置</summary>
		public static int ALIGN_RIGHT_TOP() {
			return 1;
		}
		/// <summary>位置</summary>
		public static int ALIGN_LEFT_BOTTOM() {
			return 2;
		}
		/// <summary>位置</summary>
		public static int ALIGN_RIGHT_BOTTOM() {
			return 3;
		}
		/// <summary>位置</summary>
		public static int ALIGN_CENTER() {
			return 4;
		}
		
		/// <summary>Z軸</summary>
		public static int ZORDER_FRONT() {
			return 0;
		}
		/// <summary>Z軸</summary>
		public static int ZORDER_BACK() {
			return 1;
		}

		/// <summary>ページ範囲</summary>
		public static int PAGE_RANGE_ALL() {
			return 0;
		}
		/// <summary>ページ範囲</summary>
		public static int PAGE_RANGE_FIRST() {
			return 1;
		}
		/// <summary>ページ範囲</summary>
		public static int PAGE_RANGE_LAST() {
			return 2;
		}
		/// <summary>ページ範囲</summary>
		public static int PAGE_RANGE_ODD() {
			return 3;
		}
		/// <summary>ページ範囲</summary>
		public static int PAGE_RANGE_EVEN() {
			return 4;
		}
		/// <summary>ページ範囲</summary>
		public static int PAGE_RANGE_CUSTOM() {
			return 5;
		}

 
		// ファイナライザ
		~PtlParamWaterMark() {
			Dispose(false); 
		} 
		// メソッド
		public int getType() {
			return m_type;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			// Both branches make the same DISPOSE call, so the flag only tells subclasses which
			// path started the cleanup.
			if (b == true) {
				// 明示的に破棄
				this.DISPOSE();
			}
			else {
				// ファイナライザによって破棄
				this.DISPOSE(); 
			} 
		} 
		public void Dispose() {
			Dispose(true); 
			// Without this, the finalizer would reach DISPOSE a second time after an explicit
			// dispose.
			System.GC.SuppressFinalize(this); 
		} 
	} 
} // namespace
