/*
 * Supplies library lookup data: reference-type option lists, a reference type derived from a file
 * extension, and the configured file storage location. The three instance properties share one
 * lazily built set from GetReferenceTypeOptions and each presents a different view of it. The
 * static methods take a ConnectionManager directly and hold no state. The extension mapping and
 * the storage lookup do not depend on the option lists.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.FileManager;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Wellarix.BrilaTra.API.Utility
{
    /// <summary>
    /// ライブラリのユーティリティです。
    /// </summary>
    public class LibraryUtil
    {
        private readonly ConnectionManager connectionManager;
        /// <summary>
        /// Shared cache for all three option properties. Its contents do not depend on which
        /// property fills it first.
        /// </summary>
        private IEnumerable<string> referenceTypeOptions;

        /// <summary>
        /// The connection manager is kept only to build the option set on the first read of any of
        /// the three properties.
        /// </summary>
        public LibraryUtil(ConnectionManager connectionManager)
        {
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// クエリ実行により取得できるファイルの参照種別の選択肢。（ユーザが直接指定することはできない）
        /// </summary>
        public IEnumerable<string> FileReferenceTypeOptions
        {
            get
            {
                if (referenceTypeOptions == null)
                    referenceTypeOptions = GetReferenceTypeOptions();
                // URL is filtered out on every read. The cached set itself still contains URL,
                // which UrlReferenceTypeOptions depends on.
                return referenceTypeOptions.Where(type => type != "URL");
            }
        }

        /// <summary>
        /// 新規登録すると自動的に指定される値の選択肢。
        /// </summary>
        public IEnumerable<string> UrlReferenceTypeOptions
        {
            get
            {
                if (referenceTypeOptions == null)
                    referenceTypeOptions = GetReferenceTypeOptions();
                // Returns the cached set object itself, so it includes URL and lacks FD.
                return referenceTypeOptions;
            }
        }

        /// <summary>
        /// 図面に使用することができる選択肢。
        /// </summary>
        public IEnumerable<string> FdReferenceTypeOptions
        {
            get
            {
                if (referenceTypeOptions == null)
                {
                    referenceTypeOptions = GetReferenceTypeOptions();
                }
                // "FD" is appended on every read and is never stored, so the cache stays intact
                // for the other properties.
                return referenceTypeOptions.Concat(new HashSet<string> { "FD" });
            }
        }

        /// <summary>
        /// 閲覧参照種別の選択肢を取得します。
        /// </summary>
        /// <returns></returns>
        private IEnumerable<string> GetReferenceTypeOptions()
        {
            return GetReferenceTypeOptions(connectionManager);
        }

        /// <summary>
        /// Tries the current culture name first, and falls back to "en-US" only when that lookup
        /// yields nothing.
        /// </summary>
        public static IEnumerable<string> GetReferenceTypeOptions(ConnectionManager connectionManager)
        {
            //デフォルトでは英語表記を打ち返す
            string defaultLocale = "en-US";

            //現在の言語で取得
            string currentLocale = CultureInfo.CurrentCulture.Name;
            IEnumerable<string> result = GetReferenceTypeOptions(connectionManager, currentLocale);

            // The private overload returns a HashSet, so checking Any() does not rerun the lookup.
            if (result.Any()) return result;

            //取得できなかったらデフォルト取得
            return GetReferenceTypeOptions(connectionManager, defaultLocale);
        }

        private static IEnumerable<string> GetReferenceTypeOptions(ConnectionManager connectionManager, string locale)
        {
            // A HashSet collapses members whose Value() strings coincide, so each option string
            // appears only once.
            var options = new HashSet<string>();
            foreach (Enum option in Enum.GetValues(typeof(ReferenceTypeOptions)))
            {
                options.Add(option.Value());
            }

            // PATH is removed after the set is built, so none of the option lists here ever offers
            // it.
            options.Remove("PATH");

            return options;
        }


        /// <summary>
        /// ファイルから参照種別文字列を判定する。
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="documentType"></param>
        /// <returns></returns>
        public static string ReferenceTypeOfFile(string fileName, DocumentCategory? documentType = null)
        {
            // The extension is lowercased, so "Plan.XLSM" maps to EXCEL. A name without an
            // extension yields "" and falls through to OTHERS.
            var ext = Path.GetExtension(fileName).ToLower();
            switch (ext)
            {
                case ".pdf":
                    return "PDF";
                case ".xlsx":
                case ".xls":
                case ".xlsm":
                    return "EXCEL";
                case ".ppt":
                case ".pptx":
                case ".pptm":
                    return "PowerPoint";
                case ".doc":
                case ".docx":
                case ".docm":
                    return "Word";
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                case ".gif":
                case ".pict":
                case ".tiff":
                case ".tif":
                    return "PHOTO";
                case ".wmv":
                case ".avi":
                case ".mpeg":
                case ".vob":
                case ".mpg":
                case ".ogm":
                case ".mov":
                case ".divx":
                case ".mp4":
                    return "MOVIE";
                case ".wav":
                case ".wma":
                case ".mp3":
                case ".ogg":
                case ".m4a":
                case ".cda":
                    return "SOUND";
                case ".xvl":
                case ".xv2":
                case ".xv3":
                    return "XVL";
                case ".mlmodel":
                    // ".mlmodel" maps to AIModel only when documentType is Report; null or any
                    // other category gives OTHERS.
                    return documentType == DocumentCategory.Report ? "AIModel" : "OTHERS";
                default:
                    return "OTHERS";
            }
        }

        /// <summary>
        /// 「FileStorage」もしくは「Server」のファイル保存先を取得する
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <returns></returns>
        public static LibraryFileLocation GetFileLocation(ConnectionManager connectionManager)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = @"
                    SELECT com_value
                      FROM mst_common
                     WHERE com_key = 'LIBRARY'
                           AND com_name = 'FILE_LOCATION'
                ";
                // The query above takes no parameters, so the command carries only the SQL text.
                command.Parameters.Clear();

                object fileLocation = command.ExecuteScalar();

                // A missing row and a NULL com_value both default to FileStorage.
                if (fileLocation == null || fileLocation == DBNull.Value)
                    return LibraryFileLocation.FileStorage;

                // The value goes through Convert.ToInt32 and then to the enum, so "1" becomes the
                // member numbered 1. A non-numeric string throws FormatException.
                return (LibraryFileLocation)Enum.ToObject(typeof(LibraryFileLocation), Convert.ToInt32(fileLocation));
            }
        }
    }
}
