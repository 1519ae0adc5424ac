/*
 * File version tool: it passes TYPE_FILE_HEADER (1) to PtlTool, either with a document, an empty
 * string and zero, or alone.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>文書バージョン操作契のクラス
	///PDF1.0から1.5までの任意バージョンを付与出来る。
	///PPKLite暗号化時に1.4 以上とすること。
	///</summary>
	public class PtlToolFileHeader : PtlTool
	{
		// コンストラクタ
		public PtlToolFileHeader(PtlPDFDocument doc) : base(TYPE_FILE_HEADER(), doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolFileHeader() : base(TYPE_FILE_HEADER()) {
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
