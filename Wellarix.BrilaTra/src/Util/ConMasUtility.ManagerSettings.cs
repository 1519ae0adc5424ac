using System;
using System.Linq;
using System.Text.RegularExpressions;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 管理サイトのシステム設定画面が使う共通処理(容量表示、クラウドの出力先、ユーザーIDの文字)
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// バイト数を読みやすい単位(B, KB, MB, GB, TB)の文字列にします。
        /// </summary>
        public static string GetPrettySize(ConnectionManager cm, long size)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            int unit = 0;
            while (value >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? size + " " + units[0] : value.ToString("0.##") + " " + units[unit];
        }

        /// <summary>
        /// クラウド版の出力先パスから先頭のフォルダ(WebDAV フォルダ)を取り除きます。
        /// </summary>
        public static string ClipCloudBaseFolderPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            string trimmed = path.TrimStart('\\', '/');
            int index = trimmed.IndexOfAny(new[] { '\\', '/' });
            return index < 0 ? string.Empty : trimmed.Substring(index + 1);
        }

        /// <summary>
        /// クラウド版の WebDAV フォルダ(mst_common OUTPUT_SETTING/WEBDAV_FOLDER)
        /// </summary>
        public static string GetCloudWebDavPath(ConnectionManager cm)
        {
            return new ConMasUtility(cm).GetMstCommonValue("OUTPUT_SETTING", "WEBDAV_FOLDER");
        }

        /// <summary>
        /// ユーザーIDとして使える文字(半角英数字と - _ . @)だけか
        /// </summary>
        public static bool ValidUser(ConnectionManager cm, string userId)
        {
            return !string.IsNullOrWhiteSpace(userId) && Regex.IsMatch(userId.Trim(), @"^[0-9A-Za-z\-_.@]+$");
        }
    }
}
