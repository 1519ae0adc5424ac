/*
 * Holds the pointer to a native PDF document, which the tool classes take in their constructors,
 * and frees it through DISPOSE from Dispose or the finalizer.
 */
namespace PdfTkNet { 
	using System; 
	using System.Runtime.InteropServices; 

	/// <summary>PDF文書へのアクセスクラス。</summary>
	public partial class PtlPDFDocument : System.IDisposable
	{
		// アクセサ
		public unsafe PdfTk.PtlPDFDocument* getNative() { 
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlPDFDocument* m_native; 

		/// <summary>///バージョン</summary>
		public static string verRes() {
			// Returns a fixed identification string that does not depend on any document.
			return "@(#) $Id: NetPDFDocument.h,v 1.3 2010/05/10 08:05:36 devuser Exp $";
		}
 
		// ファイナライザ
		~PtlPDFDocument() {
			Dispose(false); 
		} 

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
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
			// Keeps the finalizer from reaching DISPOSE again after an explicit Dispose.
			System.GC.SuppressFinalize(this); 
		} 



	} 
} // namespace
