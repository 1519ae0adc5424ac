/*
 * Lists, counts and deletes the files in a server log folder, whose location is taken from a named
 * log4net file appender. Count and List apply the same IsTarget word filter to file names, so a
 * count taken with the same searchText equals the number of entries List can page through. List
 * sorts by name before Skip and Take, which keeps pages consistent between calls. Every method is
 * static and takes the folder path on each call, and no state is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Wellarix.Standard.Biz;

using Wellarix.BrilaTra.Model;

using log4net;
using log4net.Appender;

namespace Wellarix.BrilaTra.Biz
{
    public class ServerLogFileBiz : BaseBiz
    {
        /// <summary>
        /// ひとつの<see cref="ServerLogFile"/>インスタンスを返す。
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ServerLogFile GetServerLogFile(string path, string fileName)
        {
            return new ServerLogFile(path, fileName);
        }

        /// <summary>
        /// <see cref="ServerLogFile"/>の全件数を返す。
        /// </summary>
        /// <param name="path"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public static int Count(string path, string searchText = null)
        {
            // A missing folder counts as zero files rather than raising an error.
            if (!Directory.Exists(path))
                return 0;

            return Directory.EnumerateFiles(path)
                .Select(filePath => Path.GetFileName(filePath))
                .Count(fileName => IsTarget(fileName, searchText));
        }

        /// <summary>
        /// <see cref="ServerLogFile"/>のリストを返す。
        /// </summary>
        /// <param name="path"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public static IList<ServerLogFile> List(string path, int skip = 0, int take = int.MaxValue, string searchText = null)
        {
            if (!Directory.Exists(path))
                return new List<ServerLogFile>();

            // Only files directly inside the folder are enumerated, not subfolders, and names are
            // filtered without the folder part.
            return Directory.EnumerateFiles(path)
                .Select(filePath => Path.GetFileName(filePath))
                .Where(fileName => IsTarget(fileName, searchText))
                .OrderBy(fileName => fileName)
                .Skip(skip)
                .Take(take)
                .Select(fileName => new ServerLogFile(path, fileName))
                .ToList();
        }

        /// <summary>
        /// ファイルを削除を行う
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool DeleteServerLogFile(string path, string fileName)
        {
            var filePath = GetFilePath(path, fileName);
            try
            {
                // File.Delete does not throw when the file is already absent, so that case also
                // returns true.
                File.Delete(filePath);
                return !File.Exists(filePath);
            }
            catch (IOException)
            {
                // e.g. ファイルが開かれている場合
                return false;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// ログファイルがあるフォルダのパスを、log4netの設定値から取り出して返す。
        /// </summary>
        /// <param name="appenderName"></param>
        /// <returns></returns>
        public static string GetServerLogFileRootPath(string appenderName)
        {
            try
            {
                // The cast assumes log4net's hierarchy repository, and the appender is looked up
                // only on the root logger.
                var loggerHierarchy = (log4net.Repository.Hierarchy.Hierarchy)Global.logger.Logger.Repository;
                var loggerRoot = loggerHierarchy.Root;
                // If no appender has that name, or the appender is not a FileAppender, the as cast
                // gives null and the next line throws; the catch rethrows that exception.
                var appender = loggerRoot.GetAppender(appenderName) as FileAppender;
                var logFilePath = appender.File;
                // The configured file path is reduced to its containing folder, which is the path
                // that Count and List expect.
                logFilePath = Directory.GetParent(logFilePath).FullName;
                return logFilePath;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 対象とするログファイルであるかどうかをチェックする。
        /// </summary>
        /// <param name="option"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        protected static bool IsTarget(string option, string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
                return true;

            // Split with no arguments breaks on whitespace; empty pieces from repeated spaces
            // match any name, so they never exclude a file.
            var words = searchText.Split();
            // Every word must appear as a case-sensitive substring; searchText "error 05" matches
            // any name containing both "error" and "05", in any order.
            return words.All(word => option.Contains(word));
        }

        protected static string GetFilePath(string path, string fileName)
        {
            return Path.Combine(path, fileName);
        }
    }
}
