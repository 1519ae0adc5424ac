using System;
using System.Text;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// RFC 3986 に従って URI の文字列をエスケープします。
    /// </summary>
    public static class RFC3986Uri
    {
        // RFC 2396 では予約されず、RFC 3986 で予約された文字
        private static readonly char[] UriRfc3986CharsToEscape = new[] { '!', '*', '\'', '(', ')' };

        /// <summary>
        /// 文字列を RFC 3986 のデータ文字列としてエスケープします。
        /// </summary>
        public static string EscapeDataString(string value)
        {
            StringBuilder escaped = new StringBuilder(Uri.EscapeDataString(value));
            foreach (char c in UriRfc3986CharsToEscape)
            {
                escaped.Replace(c.ToString(), Uri.HexEscape(c));
            }
            return escaped.ToString();
        }
    }
}
