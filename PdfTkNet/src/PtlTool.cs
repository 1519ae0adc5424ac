/*
 * Base for all document operation tools: it keeps a pointer to a native tool and defines the
 * integer operation codes. Each subclass passes one of these codes to its constructor to choose
 * what it does. Subclasses give either a PtlPDFDocument with the code or the code alone. All of
 * them end in this class's DISPOSE, through Dispose or the finalizer.
 */
namespace PdfTkNet { 
	using System; 
	using System.Runtime.InteropServices; 

	/// <summary>文書操作クラス。</summary>
	public partial class PtlTool : System.IDisposable
	{
		// アクセサ
		public unsafe PdfTk.PtlTool* getNative() { 
			return m_native; 
		} 
		// メンバ変数
		protected unsafe PdfTk.PtlTool* m_native;

		/// <summary>操作タイプの定義</summary>
		public static int TYPE_FILE_HEADER() {
			// The basic operation codes run from 1 to 7 and then 9; no code 8 is defined here.
			return 1;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_DOC_INFO() {
			return 2;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_CATALOG() {
			return 3;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_OUTLINE() {
			return 4;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_PAGE() {
			return 5;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_ANNOT() {
			return 6;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_ENCRYPT_STANDARD() {
			return 7;
		}
		/// <summary>操作タイプの定義</summary>
		public static int TYPE_PERMS() {
			return 9;
		}


		/// <summary>操作タイプの定義（拡張版）</summary>
		public static int TYPE_MERGE() {
			// The extended operations start at 100, well apart from the basic codes.
			return 100;
		}
		/// <summary>操作タイプの定義（拡張版）</summary>
		public static int TYPE_WATER_MARK() {
			return 101;
		}
		/// <summary>操作タイプの定義（拡張版）</summary>
		public static int TYPE_DIGITALSIGNATURE() {
			return 102;
		}

 
		// ファイナライザ
		~PtlTool() {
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
			// Without this call, the finalizer would reach DISPOSE again after an explicit
			// Dispose.
			System.GC.SuppressFinalize(this); 
		} 
	} 
} // namespace
