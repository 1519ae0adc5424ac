/*
 * Wraps a pointer to a native size object and frees it through DISPOSE, from Dispose or from the
 * finalizer.
 */
namespace PdfTkNet { 
	using System; 
	using System.Runtime.InteropServices; 

	/// <summary>サイズクラス</summary>
	public partial class PtlSize : System.IDisposable
	{
		// アクセサ
		public unsafe PdfTk.PtlSize* getNative() { 
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlSize* m_native; 
 
		// ファイナライザ
		~PtlSize() {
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
			// Stops the finalizer, so DISPOSE is not reached again after an explicit Dispose.
			System.GC.SuppressFinalize(this); 
		} 



	} 
} // namespace
