/*
 * Standard password encryption tool: it fixes the operation code to TYPE_ENCRYPT_STANDARD (7) and
 * defines permission flags. Each flag is a single bit, so the flags combine with bitwise OR.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>標準暗号化クラス。</summary>
	public class PtlToolEncryptStandard : PtlToolEncrypt// 標準暗号化初期化クラス
	{
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_PRINT() {
			// 4, 8, 16 and 32 are bits 2 to 5, and 256, 512, 1024 and 2048 are bits 8 to 11.
			return 4;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_MODIFY() {
			return 8;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_COPY() {
			return 16;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_MODIFY_MORE() {
			return 32;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_MODIFY_FIELD() {
			return 256;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_ACCESSIBILITY() {
			return 512;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_ASSEMBLE() {
			return 1024;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_PRINT_HIGH_QUALITY() {
			return 2048;
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_NO_PERMIT() {
			// Clears bits 0 to 5 and 8 to 11, which includes every flag above, and keeps all other
			// bits set; OR-ing in FLAG_PRINT gives 0xfffff0c4, so printing is the only flag set.
			return unchecked((int)0xfffff0c0);
		}
		/// <summary>閲覧可能フラグ</summary>
		public static int FLAG_ALL_PERMIT() {
			// Every flag above is set here, and only bits 0 and 1 are clear.
			return unchecked((int)0xfffffffc);
		}

		// コンストラクタ
		public PtlToolEncryptStandard(PtlPDFDocument doc) : base(TYPE_ENCRYPT_STANDARD(), doc) {
		}
		/// <summary>
		/// Without a document, only the code reaches PtlToolEncrypt.
		/// </summary>
		public PtlToolEncryptStandard() : base(TYPE_ENCRYPT_STANDARD()) {
		}

		// メソッド
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
			// Passes the flag on to PtlToolEncrypt.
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
