/*
 * Describes files in a folder for listing and download. BackupFile stores the directory, the name
 * and a default "text/plain" content type, and builds the full path and a download name from them.
 * AutoOutputFile reads the entry's last write time, whether it is a folder, and its size once in
 * its constructor, then derives a readable size and a content type from the extension. BackupLog
 * reads a date and an id from the '@'-separated parts of its name.
 */
using System;
using System.Linq;

namespace Wellarix.BrilaTra.Model
{
    public class AutoOutputFile : BackupFile
    {
        public AutoOutputFileFolder FileFolder { get; protected set; }
        public double FileSize { get; protected set; }
        public DateTime FileDate { get; protected set; }
        public string FileReadbleSize { get; protected set; }

        public AutoOutputFile(string folderPath, string fileName) : base(folderPath, fileName)
        {
            var fileInfo = new System.IO.FileInfo(System.IO.Path.Combine(this.DirectoryPath, this.FileName));
            this.FileDate = fileInfo.LastWriteTime;


            // Folders get size 0 because FileInfo.Length throws for a directory. GetAttributes
            // throws if the path does not exist.
            if (System.IO.File.GetAttributes(System.IO.Path.Combine(this.DirectoryPath, this.FileName)).HasFlag(System.IO.FileAttributes.Directory))
            {
                this.FileFolder = AutoOutputFileFolder.Folder;
                this.FileSize = 0;
            }
            else
            {
                this.FileFolder = AutoOutputFileFolder.File;
                this.FileSize = fileInfo.Length;
            }
            this.FileReadbleSize = ToReadableSize(FileSize);

            // Must run after the base constructor, because unknown extensions fall back to the
            // "text/plain" set there.
            ContentType = GetContentType();
        }

        //ファイルサイズの確認UTILITY
        public string ToReadableSize(double size, int scale = 0, int standard = 1024)
        {
            // Divides by the standard until the value is at most the standard or GB is reached.
            // For example, 1536 becomes 1.5 at scale 1, which gives "1.5KB", while 1024 stays
            // "1024B". Formatting follows the current culture's decimal separator.
            if (size == 0) return "0B";

            var scales = new string[] { "B", "KB", "MB", "GB" };
            if (scale == scales.Length - 1 || size <= standard) return size.ToString(".##") + scales[scale];
            return ToReadableSize(size / standard, scale + 1, standard);
        }
        //コンテンツタイプの指定
        public string GetContentType()
        {
            var contentType = this.ContentType;
            // The switch compares exactly, so ".PDF" falls to the default.
            switch (System.IO.Path.GetExtension(this.FileName))
            {
                case ".xlsx":
                    contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case ".xls":
                    contentType = "application/vnd.ms-excel";
                    break;
                case ".csv":
                    contentType = "text/csv";
                    break;
                case ".zip":
                    contentType = "application/zip";
                    break;
                case ".pdf":
                    contentType = "application/pdf";
                    break;
                case ".png":
                    contentType = "image/png";
                    break;
                case ".jpeg":
                    contentType = "image/jpeg";
                    break;
                case ".jpg":
                    contentType = "image/jpeg";
                    break;
                case ".xml":
                    contentType = "application/xml; charset=\"UTF-8\"";
                    break;
                case ".xdw":
                    contentType = "application/vnd.fujixerox.docuworks";
                    break;
                default:
                    contentType = this.ContentType;
                    break;
            }
            return contentType;
        }
    }

    public class BackupFile
    {
        public static readonly char FileNameSeparator = '@';
        public string DirectoryPath { get; private set; }
        public string FileName { get; private set; }
        public string ContentType { get; protected set; }
        public string FilePath { get { return System.IO.Path.Combine(this.DirectoryPath, this.FileName); } }
        /// <summary>
        /// Appends fileNameExtension to the full name. For example, "a" becomes "a.txt", or "a.log"
        /// for BackupLog.
        /// </summary>
        public string FileDownloadName { get { return string.Join(".", FileName, this.fileNameExtension); } }
        public byte[] FileBinaryData
        {
            get
            {
                // Opens and reads the whole file on every access, so read it once per use.
                using (var fs = new System.IO.FileStream(this.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (var br = new System.IO.BinaryReader(fs))
                    return br.ReadBytes((int)fs.Length);
            }
        }

        protected string fileNameExtension = "txt";

        public BackupFile(string directoryPath, string fileName)
        {
            this.DirectoryPath = directoryPath;
            this.FileName = fileName;
            this.ContentType = "text/plain";
        }
    }

    public class BackupLog : BackupFile
    {
        private const string DateFormat = "yyyyMMdd";
        /// <summary>
        /// Splits the name on '@' and drops the last part. "X@Y@Z" gives ["X","Y"], and a name with
        /// no '@' gives no fields.
        /// </summary>
        private string[] fields => this.FileName.Split(BackupFile.FileNameSeparator).Take(this.FileName.Split(BackupFile.FileNameSeparator).Length - 1).ToArray();

        private DateTime date;
        public DateTime? Date
        {
            get
            {
                // Null when there are no fields or when the first field is not exactly yyyyMMdd.
                // The parsed value is stored in the date field.
                return fields.Count() > 0 && DateTime.TryParseExact(this.fields[0], DateFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out date) ? date : (DateTime?)null;
            }
        }
        /// <summary>
        /// Needs at least two '@' in the name; otherwise it is null.
        /// </summary>
        public string PhysicalId { get { return fields.Count() > 1 ? this.fields[1] : null; } }

        public BackupLog(string directoryPath, string fileName) : base(directoryPath, fileName)
        {
            this.fileNameExtension = "log";
        }
    }
}
