/*
 * Doubles single quotes so text can sit inside a single-quoted SQL string literal.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// SQL用の文字列を作成するクラス
    /// </summary>
    public class SqliteEscape
    {
        private SqliteEscape()
        {
            new System.InvalidOperationException("SqliteEscape");
        }

        /// <summary>
        /// 文字列をSQLのエスケープ処理を実行する
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string EscapeString(string s)
        {
            // Null is treated as empty text, so the result is never null; for example, it's
            // becomes it''s.
            if (s == null)
            {
                s = "";
            }
            return s.Replace("'", "''");
        }
    }
}
