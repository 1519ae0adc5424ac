/*
 * Encryption tool that lets the caller or a subclass choose the operation code, and lists the
 * encryption filter and subfilter names it supports. Both constructors forward the code to
 * PtlTool. The one that takes a document also passes an empty string and zero.
 */
namespace PdfTkNet { 
	using System.Runtime.InteropServices; 

	/// <summary>暗号化操作クラス。</summary>
	public class PtlToolEncrypt : PtlTool
	{
		/// <summary>サポートしている暗号化フィルタ</summary>
		public static string FILTER_STANDARD() {
			// The values are PDF security handler names, spelled as they appear in a PDF Filter
			// entry.
			return "Standard";
		}
		/// <summary>サポートしている暗号化フィルタ</summary>
		public static string FILTER_ENTRUST_PPKEF() {
			return "Entrust.PPKEF";
		}
		/// <summary>サポートしている暗号化フィルタ</summary>
		public static string FILTER_ADOBE_PPKLITE() {
			return "Adobe.PPKLite";
		}
		/// <summary>サポートしている暗号化フィルタ</summary>
		public static string FILTER_ADOBE_PUBSEC() {
			return "Adobe.PubSec";
		}

		/// <summary>サポートしているサブフィルタ</summary>
		public static string SUB_FILTER_ADBE_PKCS7_S3() {
			// Subfilter names for the public-key handlers, spelled as they appear in a PDF
			// SubFilter entry.
			return "adbe.pkcs7.s3";
		}
		/// <summary>サポートしているサブフィルタ</summary>
		public static string SUB_FILTER_ADBE_PKCS7_S4() {
			return "adbe.pkcs7.s4";
		}
		/// <summary>サポートしているサブフィルタ</summary>
		public static string SUB_FILTER_ADBE_PKCS7_S5() {
			return "adbe.pkcs7.s5";
		}


		// コンストラクタ
		public PtlToolEncrypt(int type, PtlPDFDocument doc) : base(type, doc, "", 0) {
		}
		// コンストラクタ
		public PtlToolEncrypt(int type) : base(type) {
		}


		/// <summary>
		/// Passes the flag straight to PtlTool.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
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
