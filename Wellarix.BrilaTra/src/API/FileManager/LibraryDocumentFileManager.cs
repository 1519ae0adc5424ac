/*
 * Manages files in a single flat library folder, chosen once in the constructor. It uses the
 * LIBRARY/BASE_FOLDER row of mst_common when that folder exists, and otherwise a Library subfolder
 * of the ClientSettings app setting. Every name-based operation resolves its name through
 * GetFilePathOf, which rejects any name that resolves outside that folder. A backup file sits in
 * the same folder under the same name with a leading underscore. TemporarilyBackup, then a change
 * such as Save or Remove, then Revert therefore form a save-and-restore sequence: Revert moves
 * "_name" back over "name".
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Web;

namespace Wellarix.BrilaTra.API.FileManager
{
    /// <summary>
    /// ライブラリ文書のファイルを管理します。
    /// </summary>
    public class LibraryDocumentFileManager
    {
        /// <summary>
        /// Fixed for the lifetime of the instance; later changes to the mst_common row are not seen
        /// by it.
        /// </summary>
        private readonly string libraryFolder;

        public LibraryDocumentFileManager(ConnectionManager connectionManager)
        {
            string baseFolder = ConMasUtility.GetMstCommonValue(
                connectionManager,
                "LIBRARY", "BASE_FOLDER",
                string.Empty
            );

            //ライブラリのベースフォルダ(mst_common.com_name = 'BASE_FOLDER')が存在するとき
            if (!string.IsNullOrEmpty(baseFolder) && Directory.Exists(baseFolder))
                libraryFolder = baseFolder;
            else
                libraryFolder = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "Library");
        }

        /// <summary>
        /// ファイルを検索します。
        /// </summary>
        /// <param name="targetFileName"></param>
        /// <returns></returns>
        public IEnumerable<string> Find(string targetFileName)
        {
            if (!Directory.Exists(libraryFolder))
                return null;

            // Lists only top-level files and compares names with case-sensitive string equality,
            // so the sequence holds zero or one name. Null means the folder itself is missing,
            // while an empty sequence means no file matched.
            return (
                from filePath in Directory.EnumerateFiles(libraryFolder)
                let fileName = Path.GetFileName(filePath)
                where fileName == targetFileName
                select fileName
            );
        }

        /// <summary>
        /// ファイルパスを取得します。
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFilePathOf(string fileName)
        {
            // Path.Combine returns fileName unchanged when it is a rooted path, which is why the
            // containment check follows.
            string filePath = Path.Combine(libraryFolder, fileName);
            EnsureInsideLibraryFolder(filePath);
            return filePath;
        }

        private void EnsureInsideLibraryFolder(string filePath)
        {
            string basePath = Path.GetFullPath(libraryFolder);
            // The trailing separator stops a sibling folder such as "C:\Lib2\a.pdf" from passing
            // the prefix test against the base "C:\Lib". A name like "..\a.pdf" resolves outside
            // the base and throws ArgumentException.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
        }

        /// <summary>
        /// 指定したファイルのバックアップファイルを退避を行います。
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="copy">true:コピー、false:移動。既定はtrueです。</param>
        public void TemporarilyBackup(string fileName, bool copy = true)
        {
            if (!VerifyExistenceOf(fileName)) return;

            string originFilePath = GetFilePathOf(fileName);
            // For "spec.pdf" the backup is "_spec.pdf". File.Copy and File.Move throw IOException
            // if that backup already exists.
            string backupFilePath = GetFilePathOf(GetBackupFileNameOf(fileName));
            if (copy)
                File.Copy(originFilePath, backupFilePath);
            else
                File.Move(originFilePath, backupFilePath);
        }

        /// <summary>
        /// 指定したファイルを保存する。
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileName"></param>
        /// <param name="allowOverwrite"></param>
        /// <exception cref="IOException">指定した名前のファイルがすでに存在する場合。</exception>
        public void Save(HttpPostedFile file, string fileName = null, bool allowOverwrite = false)
        {
            if (!Directory.Exists(libraryFolder)) Directory.CreateDirectory(libraryFolder);

            // Path.GetFileName strips any client-side directory from the uploaded name, so
            // "C:\docs\spec.pdf" becomes "spec.pdf".
            if (string.IsNullOrEmpty(fileName)) fileName = Path.GetFileName(file.FileName);
            string filePath = GetFilePathOf(fileName);
            if (!allowOverwrite && File.Exists(filePath))
                throw new IOException("File does already exist.");

            file.SaveAs(filePath);
        }

        /// <summary>
        /// ファイル名からバックアップファイルの名前を取得します。
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetBackupFileNameOf(string fileName)
        {
            return "_" + fileName;
        }

        /// <summary>
        /// 指定したファイルを削除する。
        /// </summary>
        /// <param name="fileName"></param>
        /// <exception cref="FileNotFoundException">指定した名前のファイルがすでに存在しない場合。</exception>
        public void Remove(string fileName)
        {
            // Here a missing file is an error, whereas TemporarilyBackup and Revert return
            // silently in that case.
            if (!VerifyExistenceOf(fileName)) throw new FileNotFoundException("File does not exist.");

            string filePath = GetFilePathOf(fileName);
            File.Delete(filePath);
        }

        /// <summary>
        /// バックアップファイルに戻します。
        /// </summary>
        /// <param name="fileName"></param>
        public void Revert(string fileName)
        {
            string backupFileName = GetBackupFileNameOf(fileName);
            //バックアップフライルが存在しない場合は何もせず抜ける。
            if (!VerifyExistenceOf(backupFileName)) return;

            //同名のファイルが存在する場合は削除し、バックアップファイルを元の名前に修正する
            if (VerifyExistenceOf(fileName)) Remove(fileName);
            string backupFilePath = GetFilePathOf(backupFileName);
            string originFilePath = GetFilePathOf(fileName);
            // The current file is removed first because File.Move throws when the destination
            // exists. After the move, the backup name no longer exists in the folder.
            File.Move(backupFilePath, originFilePath);
        }

        /// <summary>
        /// ファイルの存在を検証します。
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool VerifyExistenceOf(string fileName)
        {
            string filePath = GetFilePathOf(fileName);
            return File.Exists(filePath);
        }
    }
}
