using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 端末から送られたバックアップファイル(ログ・画像)を保存し、一覧・取得・削除します。
    /// 保存先は ClientSettings 配下の backup/Log、backup/Image。
    /// ファイル名は「日時@端末ID@送信ファイル名」(ログは yyyyMMdd、画像は yyyyMMddHHmmssfff)。
    /// </summary>
    public class BackupFileBiz : BaseBiz
    {
        /// <summary>
        /// 種別ごとの保存フォルダのパスを返します。
        /// </summary>
        public static string GetDirectoryPath(BackupFileType fileType)
        {
            return Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "backup", fileType.ToString());
        }

        /// <summary>
        /// 送信されたファイル(パラメータ client, terminalId, type, sendFileName, ファイル dataFile)を保存します。
        /// </summary>
        public XElement Store(ConMasPage page)
        {
            HttpRequest request = page.Request;
            return Store((BackupFileType)int.Parse(request.Params["type"]), request.Params["terminalId"], request.Params["sendFileName"],
                request.Files["dataFile"].InputStream, DateTime.Now);
        }

        /// <summary>
        /// ファイルを保存し、コード 0 の結果XMLを返します。
        /// </summary>
        public XElement Store(BackupFileType fileType, string terminalId, string sendFileName, Stream data, DateTime now)
        {
            string directoryPath = GetDirectoryPath(fileType);
            Directory.CreateDirectory(directoryPath);
            string date = now.ToString(fileType == BackupFileType.Image ? "yyyyMMddHHmmssfff" : "yyyyMMdd");
            string fileName = string.Join(BackupFile.FileNameSeparator.ToString(), date, Path.GetFileName(terminalId), Path.GetFileName(sendFileName));
            using (var file = new FileStream(Path.Combine(directoryPath, fileName), FileMode.Create, FileAccess.Write))
            {
                data.CopyTo(file);
            }
            return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
        }

        /// <summary>
        /// 件数を返します。
        /// </summary>
        public static int Count(BackupFileType fileType, string searchText = null)
        {
            return Names(fileType, searchText).Count();
        }

        /// <summary>
        /// ファイル名順の一覧を返します。
        /// </summary>
        public static IList<BackupFile> List(BackupFileType fileType, int skip = 0, int take = int.MaxValue, string searchText = null)
        {
            string directoryPath = GetDirectoryPath(fileType);
            return Names(fileType, searchText).OrderBy(name => name, StringComparer.Ordinal).Skip(skip).Take(take)
                .Select(name => BackupFileFactory.Create(fileType, directoryPath, name)).ToList();
        }

        /// <summary>
        /// 1件を返します。
        /// </summary>
        public static BackupFile GetBackupFile(BackupFileType fileType, string fileName)
        {
            return BackupFileFactory.Create(fileType, GetDirectoryPath(fileType), Path.GetFileName(fileName));
        }

        /// <summary>
        /// 1件を削除します。削除できなかったとき false。
        /// </summary>
        public static bool DeleteBackupFile(BackupFileType fileType, string fileName)
        {
            string filePath = Path.Combine(GetDirectoryPath(fileType), Path.GetFileName(fileName));
            try
            {
                File.Delete(filePath);
                return !File.Exists(filePath);
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static IEnumerable<string> Names(BackupFileType fileType, string searchText)
        {
            string directoryPath = GetDirectoryPath(fileType);
            if (!Directory.Exists(directoryPath)) return Enumerable.Empty<string>();
            var words = string.IsNullOrEmpty(searchText) ? new string[0] : searchText.Split();
            return Directory.EnumerateFiles(directoryPath).Select(Path.GetFileName).Where(name => words.All(word => name.Contains(word)));
        }
    }
}
