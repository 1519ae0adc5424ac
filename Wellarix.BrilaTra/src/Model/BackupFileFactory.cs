/*
 * Builds the backup file object that matches a BackupFileType, so callers can treat the result as
 * a plain BackupFile.
 */
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Model
{
    public static class BackupFileFactory
    {
        /// <summary>
        /// 创建文件备份的实例。
        /// </summary>
        /// <param name="fileType">非法值请传BackupFileType.Unknown。</param>
        /// <param name="directoryPath">文件夹绝对物理路径。</param>
        /// <param name="fileName">文件名。不含文件夹部分。</param>
        /// <returns></returns>
        public static BackupFile Create(BackupFileType fileType, string directoryPath, string fileName)
        {
            switch (fileType)
            {
                case BackupFileType.Log: return new BackupLog(directoryPath, fileName);
                // Logs and images get their own subclasses; any other value, including Unknown,
                // falls back to a plain BackupFile for the same directory and name.
                case BackupFileType.Image: return new BackupImage(directoryPath, fileName);
                default: return new BackupFile(directoryPath, fileName);
            }
        }
    }
}
