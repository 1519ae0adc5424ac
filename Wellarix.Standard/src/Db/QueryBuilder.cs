/*
 * Fills "{Key}" placeholders in a string from name-value pairs, treating doubled braces as
 * escapes. The class is itself a NameValueCollection: pairs are added to it, and Build replaces
 * each key in turn through Replace. Build then collapses "{{" and "}}" to single braces.
 * BuildQuery wraps these steps in one call.
 */
using System;
using System.Collections.Specialized;

namespace Wellarix.Standard.Db
{
    /// <summary>
    /// ユーティリティ関数を効果的に記述するために、クエリを作成するクラスです。
    /// </summary>
    public class QueryBuilder : NameValueCollection
    {
        /// <summary>{Key}を含んだ元の文字列</summary>
        private string _source;

        /// <summary>
        /// {Key}を含んだ元の文字列です。
        /// </summary>
        public string Source
        {
          get
          {
            return _source;
          }
          set
          {
            _source = value;
          }
        }

        /// <summary>
        /// クエリを作成
        /// </summary>
        public static string BuildQuery(string source, NameValueCollection bindingData)
        {
            QueryBuilder qb = new QueryBuilder(source);

            // A key with several values in bindingData comes back from the indexer as one
            // comma-separated string.
            qb.Add(bindingData);

            return qb.Build();
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="source">{Key}を含んだ元の文字列。</param>
        public QueryBuilder(string source)
        {
            _source = source;
        }

        /// <summary>
        /// 保存されたキーからクエリを作成します。
        /// </summary>
        /// <returns> クエリ </returns>
        public String Build()
        {
            // Heritate the original string.
            string built = _source;

            // Fill up the values from Keys
            foreach (string key in Keys)
            {
                // Each pass works on the previous pass's output, so text inserted for one key is
                // also scanned for keys that come later in Keys.
                built = Replace(built, key, this[key]);
            }

            // Unescaping runs once, after every key, so "{{Key}}" survives Replace and ends up as
            // the literal "{Key}".
            built = built.Replace("}}", "}");
            built = built.Replace("{{", "{");

            return built;
        }

        /// <summary>
        /// 文字列内の指定された{Key}を値で変換します。
        /// </summary>
        /// <param name="source">元の文字列</param>
        /// <param name="key">{Key}</param>
        /// <param name="value">値</param>
        /// <returns> クエリ </returns>
        private string Replace(string source, string key, string value)
        {
            string replacedSource = "";
            // A null or empty key leaves the text unchanged, and a null value is treated as empty.
            if (key == null || key == "")
            {
                return source;
            }
            if (value == null)
            {
                value = "";
            }
            // 値の中の"{{"・"}}"は重ねておき、Buildの最後のエスケープ解除で元に戻るようにする。
            value = value.Replace("{{", "{{{{").Replace("}}", "}}}}");

            // オリジナルの{Key}
            //
            string orgKey1 = "{" + key + "}";

            // 保管された{Key}を含んだ文字列を見つけるための文字列
            // e.g. "{{value1}"のように見つからないようにする。
            //
            string orgKey2 = "{{" + key + "}";

            // 保管された{Key}を含んだ文字列を見つけるための文字列
            // e.g. "{{value1}}"のように見つからないようにする。
            //
            string orgKey3 = "{" + key + "}}";

            while (true)
            {
                // Example with key x and value 1 on "a={x} b={{x}}": the first match, at index 2,
                // is replaced, leaving " b={{x}}". The next match is preceded by '{', so " b={{x}"
                // is copied as is. The final "}" is appended when no match remains, giving "a=1
                // b={{x}}", which Build turns into "a=1 b={x}".
                int start = source.IndexOf(orgKey1);
                if (start < 0)
                {
                    // オリジナルのキー情報が見つからない場合は、残りのsourceをそのままQueryとして設定する。
                    replacedSource += source;
                    break;
                }

                // オリジナルの{Key}発見
                //

                // {Key}を含むのか確認
                // e.g. "{{value1}"
                //
                if (start > 0 && source[start - 1] == '{')
                {
                    // Copies through the end of the match and resumes after it, so the escaped
                    // placeholder stays literal.
                    replacedSource += source.Substring(0, start + orgKey1.Length);

                    if (source.Length > start + orgKey1.Length)
                    {
                        source = source.Substring(start + orgKey1.Length);
                    }
                    else
                    {
                        // 残りがない
                        break;
                    }
                    continue;
                }

                // {Key}を含むのか確認
                // e.g. "{value1}}"
                //
                if (source.Length > start + orgKey1.Length && source[start + orgKey1.Length] == '}')
                {
                    // Includes the trailing brace, so "{x}}" is copied whole and the search
                    // resumes after it.
                    replacedSource += source.Substring(0, start + orgKey1.Length + 1);

                    if (source.Length > start + orgKey1.Length + 1)
                    {
                        source = source.Substring(start + orgKey1.Length + 1);
                    }
                    else
                    {
                        // 残りがない
                        break;
                    }
                    continue;
                }

                // 置換
                replacedSource += source.Substring(0, start) + value;

                // When the match ends the string, nothing is left to append and the loop stops.
                if (source.Length > start + orgKey1.Length)
                {
                    source = source.Substring(start + orgKey1.Length);
                }
                else
                {
                    // 残りがない
                    break;
                }
            }
            return replacedSource;
        }
    }
}
