/*
 * Backup file for server logs that reads size and last write time from the file system when it is
 * constructed, formats the size for display, and picks a content type from the file extension.
 * Everything is computed once, so later changes to the file are not reflected.
 */
using System;
using System.IO;

namespace Wellarix.BrilaTra.Model
{
    public class ServerLogFile : BackupFile
    {
        #region 属性
        public double FileSize { get; protected set; }
        public DateTime FileDate { get; protected set; }
        public string FileReadbleSize { get; protected set; }
        #endregion

        public ServerLogFile(string folderPath, string fileName) : base(folderPath, fileName)
        {
            // FileInfo.Length throws FileNotFoundException if the file does not exist, so
            // construction requires an existing file.
            FileInfo file = new FileInfo(Path.Combine(this.DirectoryPath, FileName));
            this.FileDate = file.LastWriteTime;
            this.FileSize = file.Length;
            this.FileReadbleSize = ToReadableSize(FileSize);
            this.ContentType = GetContentType();
        }

        /// <summary>
        /// 文件大小格式化
        /// </summary>
        /// <param name="size"></param>
        /// <param name="scale">单位0Byte,1KB,2MB,3GB</param>
        /// <param name="standard">1024或者1000</param>
        /// <returns></returns>
        public string ToReadableSize(double size, int scale = 0, int standard = 1024)
        {
            // Zero is handled up front because the ".##" format would otherwise print an empty
            // number.
            if (size == 0) { return "0B"; }
            string[] units = { "B", "KB", "MB", "GB" };
            // Recursion stops at GB or once the value is no longer above the base: 1024 stays
            // "1024B", while 1536 becomes 1.5 and prints "1.5KB".
            if (scale == units.Length - 1 || size <= standard)
            {
                // The ".##" format drops trailing zeros and a leading zero, so 0.5 prints as ".5"
                // and 512 as "512".
                return size.ToString(".##") + units[scale];
            }
            return ToReadableSize(size / standard, ++scale, standard);
        }


        public string GetContentType()
        {
            string contentType = ContentType;
            // Path.GetExtension includes the dot and the match is case-sensitive, so ".LOG" falls
            // through to the default.
            switch (Path.GetExtension(FileName))
            {
                case ".log":
                    contentType = "text/plain";
                    break;
                case ".zip":
                    contentType = "application/zip";
                    break;
                // Unknown extensions keep whatever ContentType already holds from the base class.
                default:
                    contentType = ContentType;
                                        break;
            }
            return contentType;
        }
    }
}
