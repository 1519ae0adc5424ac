/*
 * Signature object derived from PtlObject that keeps its own native signature pointer; disposal
 * frees that pointer first and then the PtlObject part.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>署名クラス</summary>
	public partial class PtlSignature : PtlObject
	{
		// アクセサ
		public unsafe PdfTk.PtlSignature* getNative() { 
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlSignature* m_native; 

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			if (b == true) {
				// 明示的に破棄
				try {
					// The finally block makes sure the PtlObject cleanup still runs if DISPOSE
					// throws.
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
