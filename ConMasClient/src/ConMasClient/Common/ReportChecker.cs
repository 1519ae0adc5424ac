/*
 * Reads the header line of a PDF file and reports whether its version is 1.4 or later. Any header
 * it cannot read is logged and counted as supported.
 */
using System;
using System.Windows;
using System.IO;
using System.Globalization;
using LibConMas;

namespace ConMasClient.Common
{
	/// <summary>
	/// 帳票チェッカー
	/// </summary>
	public class ReportChecker
	{
		private static readonly string _section = "ReportChecker";

		/// <summary>
		/// サポートバージョンチェッカー
		/// </summary>
		/// <param name="pdfPath">PDFファイル</param>
		/// <returns>サポートバージョン</returns>
		public static bool IsSupportedVersion(string pdfPath)
		{
			try
			{
				using (StreamReader reader = new StreamReader(pdfPath))
				{
					// An empty file gives null here, and the StartsWith call below then throws;
					// the catch block turns that into true.
					string headerBuffer = reader.ReadLine();
					string token = "%PDF-";
					// 1行目のヘッダ情報だけじゃ取れない場合は無視する
					if (!headerBuffer.StartsWith(token))
					{
						// サポート対象か不明なためPDFを生成してアプリケーション動作にかかわるエラー発生リスク回避
						Log.Error(_section, $"Get PDF Version Error. header: {headerBuffer}");
						return true;
					}
					// The text after "%PDF-" is parsed as a number: "%PDF-1.7" gives 1.7 and
					// returns true, while "%PDF-1.3" gives 1.3 and returns false.
					if (double.TryParse(headerBuffer.Substring(token.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out double version))
					{
						if (version < 1.4)
						{
							// Only a version that parses and is below 1.4 is reported as
							// unsupported.
							return false;
						}
						else
						{
							return true;
						}
					}
					else
					{
						// サポート対象か不明なためPDFを生成してアプリケーション動作にかかわるエラー発生リスク回避
						Log.Error(_section, $"Get PDF Version Error. header: {headerBuffer}");
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception(_section, ex);
				// サポート対象か不明なためPDFを生成してアプリケーション動作にかかわるエラー発生リスク回避
				Log.Error(_section, "Get PDF Version Error.");
				return true;
			}
		}
	}
}
