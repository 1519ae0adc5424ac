using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 検索条件の値を SQL の検索に使う形にします。
    /// </summary>
    public static class SearchValueUtility
    {
        /// <summary>
        /// 空白(半角・全角)で区切った検索語を返します(語ごとに AND 条件になる)。
        /// </summary>
        public static IEnumerable<string> SplitAndValueWhere(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return new string[0];
            return value.Split(new[] { ' ', '\u3000', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 部分一致の LIKE に使う文字列(% _ \ をエスケープして前後に %)にします。
        /// </summary>
        public static string GetLikeSearchString(string value)
        {
            return ConMasUtility.EscapeLikeString(value ?? string.Empty);
        }

        /// <summary>
        /// 全角英数字・記号・空白を半角にします(DB 側の convert_full2half と同じ比較にするため)。
        /// </summary>
        public static string ReplaceStringToHalfWidth(string value)
        {
            if (value == null) return null;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c >= '\uFF01' && c <= '\uFF5E') sb.Append((char)(c - 0xFEE0));
                else if (c == '\u3000') sb.Append(' ');
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
