/*
 * Tests whether a string looks like an absolute Windows path.
 */
using System.Text.RegularExpressions;
using System.Windows;
using LibConMas;

namespace ConMasClient.Common
{
	/// <summary>
	/// 正規表現ユーティリティ
	/// </summary>
	public class RegExpUtil
	{
		/// <summary>
		/// 絶対パス書式？
		/// </summary>
		/// <param name="source">チェック対象文字列</param>
		/// <returns>true = 絶対パス書式</returns>
		public static bool IsMatchAbsolutePath(string source)
		{
			// A drive path may stand anywhere, as inside a quoted reference ('C:\d\[b.xlsx]S'!A1);
			// a leading backslash counts only at the start or after ' or =, so "a\b" returns false.
			return Regex.IsMatch(source, @"[A-Za-z]:\\.*", RegexOptions.None) || Regex.IsMatch(source, @"(^|['=])\\.*", RegexOptions.None);
		}
	}
}
