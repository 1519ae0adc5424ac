using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票自動出力ファイル(出力先フォルダのファイルとフォルダ)の一覧・取得・削除。
    /// </summary>
    public static class AutoOutputFileBiz
    {
        /// <summary>
        /// ひとつの<see cref="AutoOutputFile"/>インスタンスを返す。
        /// </summary>
        public static AutoOutputFile GetAutoOutputFile(string path, string fileName)
        {
            return new AutoOutputFile(path, fileName);
        }

        /// <summary>
        /// フォルダ内のファイルとフォルダの件数を返す。
        /// </summary>
        public static int Count(string path, string searchText = null)
        {
            if (!Directory.Exists(path))
                return 0;

            return Directory.EnumerateFileSystemEntries(path)
                .Select(filePath => Path.GetFileName(filePath))
                .Count(fileName => IsTarget(fileName, searchText));
        }

        /// <summary>
        /// <see cref="AutoOutputFile"/>のリストを返す(名前順)。
        /// </summary>
        public static IList<AutoOutputFile> List(string path, int skip = 0, int take = int.MaxValue, string searchText = null)
        {
            if (!Directory.Exists(path))
                return new List<AutoOutputFile>();

            return Directory.EnumerateFileSystemEntries(path)
                .Select(filePath => Path.GetFileName(filePath))
                .Where(fileName => IsTarget(fileName, searchText))
                .OrderBy(fileName => fileName)
                .Skip(skip)
                .Take(take)
                .Select(fileName => new AutoOutputFile(path, fileName))
                .ToList();
        }

        /// <summary>
        /// ファイル(フォルダは中身ごと)を削除し、無くなったかを返す(開かれている場合などは false)。
        /// </summary>
        public static bool DeleteAutoOutputFile(string path, string fileName)
        {
            var filePath = Path.Combine(path, fileName);
            try
            {
                if (Directory.Exists(filePath)) Directory.Delete(filePath, true);
                else File.Delete(filePath);
                return !File.Exists(filePath) && !Directory.Exists(filePath);
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// 帳票自動出力のルートフォルダ(mst_common OUTPUT_SETTING/BASE_FOLDER、未設定なら ClientSettings\output\)を返す。
        /// </summary>
        public static string GetAutoOutputRootPath()
        {
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            {
                cm.GetConnection().Open();
                string baseFolder = ConMasUtility.GetMstCommonValue(cm, "OUTPUT_SETTING", ReportWriter.OutputSetting.BASE_FOLDER.ToString());
                return string.IsNullOrEmpty(baseFolder) ? ConfigurationManager.AppSettings["ClientSettings"] + @"output\" : baseFolder;
            }
        }

        /// <summary>
        /// 名前が検索語(空白区切り、すべてを含む)に合うか。
        /// </summary>
        private static bool IsTarget(string fileName, string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
                return true;
            return searchText.Split().All(word => fileName.Contains(word));
        }
    }
}
