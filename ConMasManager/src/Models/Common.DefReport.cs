using System.Collections.Generic;
using System.Linq;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// 共通処理（定義一覧の簡易検索条件、メールテンプレートの選択）
    /// </summary>
    public partial class Common
    {
        /// <summary>
        /// メールテンプレートの選択肢（現在のテンプレートIDを選択状態にする）
        /// </summary>
        public static SelectListEx getMailCompleteTempleteList(string file, string selectedId, string locale)
        {
            return new SelectListEx(getMailCompleteTempleteList(file, locale), "Value", "Text", selectedId);
        }

        /// <summary>
        /// 定義の備考（A.TOP_REMARKS1～10）のいずれかに検索文字列を含む条件（AND から始まる）
        /// </summary>
        public static string ConstructRemarkSearchQuery(string searchRemarks)
        {
            string value = EscapeLike(searchRemarks);
            return " AND (" + string.Join(" OR ", Enumerable.Range(1, 10).Select(i => "A.TOP_REMARKS" + i + " LIKE '%" + value + "%'")) + ")";
        }

        /// <summary>
        /// 定義のシステムキー（A.SYSTEM_KEY1～5）のいずれかに検索文字列を含む条件（AND から始まる）
        /// </summary>
        public static string ConstructSystemKeySearchQuery(string searchSystemKey)
        {
            string value = EscapeLike(searchSystemKey);
            return " AND (" + string.Join(" OR ", Enumerable.Range(1, 5).Select(i => "A.SYSTEM_KEY" + i + " LIKE '%" + value + "%'")) + ")";
        }

        /// <summary>SQL の文字列リテラルに埋め込むため、前後の空白を除き ' を重ねる</summary>
        private static string EscapeLike(string value)
        {
            return value.Trim().Replace("'", "''");
        }
    }
}
