/*
 * 共通関数：リストの連結と、候補パスのうち最初に存在するファイルの検索。
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LibConMas.Utility
{
    public static class Functions
    {
        /// <summary>
        /// 各要素を文字列にして区切り文字で連結します
        /// </summary>
        public static string Implode<T>(IEnumerable<T> list, string separator)
        {
            return string.Join(separator, list.Select(e => e.ToString()));
        }

        /// <summary>
        /// 候補のうち最初に存在するファイルのパスを返します（相対パスはアプリケーション（LibConMas.ApplicationName、なければ実行中のドメイン）のフォルダから）。なければ null
        /// </summary>
        public static string SearchExistingFile(string[] candidates)
        {
            foreach (var candidate in candidates)
            {
                string appName = global::LibConMas.LibConMas.ApplicationName;
                string baseDir = string.IsNullOrEmpty(appName) ? System.AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(appName);
                // 候補は Windows 形式の相対パスなので、区切り文字をこの環境のものにしてから解決する
                string path = Path.GetFullPath(Path.Combine(baseDir, candidate.Replace('\\', Path.DirectorySeparatorChar)));
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }
    }
}
