/*
 * Merge tool built on TYPE_MERGE (100): it passes the code to PtlTool, either with a document, an
 * empty string and zero, or alone.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>マージ操作のクラス</summary>
	public class PtlToolMerge : PtlTool
	{
		/// <summary>文字列の定義</summary>
		public static string PAGE_RANGE_ALL() {
			// The merge range is a string here, while PtlParamWaterMark uses an integer code for
			// its PAGE_RANGE_ALL.
			return "*";
		}

		// コンストラクタ
		public PtlToolMerge(PtlPDFDocument doc) : base(TYPE_MERGE(), doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolMerge() : base(TYPE_MERGE()) {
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
