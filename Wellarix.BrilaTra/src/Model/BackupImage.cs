/*
 * Loads a backup image once, when it is constructed, and keeps it in memory as a Base64 string
 * with a lowercase format name, shrunk to fit 100 by 75 when it is larger. Src combines the two
 * into a data URI for display. The other properties take their values from the file name: it is
 * split on FileNameSeparator, the last segment is dropped, and the remaining segments, in order,
 * are read as date, physical id, def id, sheet number, cluster index and rep id. A segment that is
 * missing or fails to parse gives null.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Hosting;

using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Model
{
    public class BackupImage : BackupFile
    {
        private const string DateFormat = "yyyyMMddHHmmssfff";
        private const int ThumbnailWidth = 100;
        private const int ThumbnailHeight = 75;

        /// <summary>
        /// Reads the image file once and keeps only its format name and encoded bytes, so the file
        /// is closed again when the constructor returns.
        /// </summary>
        private class ImageFileInfo
        {
            private readonly int thumbnailWidth;
            private readonly int thumbnailHeight;

            public string Format { get; private set; }
            public string Base64String { get; private set; }

            public ImageFileInfo(string imageFilePath, int thumbnailWidth, int thumbnailHeight)
            {
                try
                {
                    this.thumbnailWidth = thumbnailWidth;
                    this.thumbnailHeight = thumbnailHeight;
                    using (var image = System.Drawing.Image.FromFile(imageFilePath))
                    using (var memoryStream = new System.IO.MemoryStream())
                    {
                        Format = GetFormat(image);
                        Base64String = GetBase64String(image, memoryStream);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, such as a missing file or one that is not an image, leaves both
                    // values empty, so ContentType becomes "image/" and Src carries no data.
                    Format = string.Empty;
                    Base64String = string.Empty;
                    Global.logger.Error(exception);
                }
            }

            private string GetFormat(System.Drawing.Image image)
            {
                var format = "png";
                var imageCodecInfo = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders()
                                        .FirstOrDefault(info => info.FormatID == image.RawFormat.Guid);
                // The GDI+ decoder descriptions are upper case, so "JPEG" becomes "jpeg"; "png" is
                // used only when no decoder matches the image's raw format.
                return imageCodecInfo != null ? imageCodecInfo.FormatDescription.ToLower() : format;
            }

            private string GetBase64String(System.Drawing.Image image, MemoryStream memoryStream)
            {
                var widthRatio = thumbnailWidth / (double)image.Width;
                var heightRatio = thumbnailHeight / (double)image.Height;
                // The smaller ratio keeps the aspect ratio: a 200x100 image gives 0.5 and 0.75, so
                // 0.5 is used and the thumbnail is 100x50.
                var ratio = widthRatio < heightRatio ? widthRatio : heightRatio;
                // A ratio of 1 or more means the image already fits within 100 by 75 (for example
                // 80x60), so it is saved unchanged rather than enlarged.
                if (ratio < 1)
                {
                    // These locals hide the fields of the same name and hold the scaled size,
                    // truncated to whole pixels.
                    var thumbnailWidth = (int)(ratio * image.Width);
                    var thumbnailHeight = (int)(ratio * image.Height);
                    // The thumbnail is saved in the source's raw format, so the bytes still match
                    // the Format string.
                    using (var thumbnail = image.GetThumbnailImage(thumbnailWidth, thumbnailHeight, null, IntPtr.Zero))
                        thumbnail.Save(memoryStream, image.RawFormat);
                }
                else
                    image.Save(memoryStream, image.RawFormat);

                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Built in the constructor and never replaced; Src and ContentType read from it.
        /// </summary>
        private readonly ImageFileInfo image;
        /// <summary>
        /// Shared out-targets for TryParse; Date writes date, and every integer property overwrites
        /// num.
        /// </summary>
        private DateTime date;
        private int num;

        #region Properties

        private string[] fields
        {
            get
            {
                var split = FileName.Split(FileNameSeparator);
                // The split is recomputed on each access; a name without a separator splits into
                // one segment, so fields is empty and every parsed property returns null.
                return split.Take(split.Length - 1).ToArray();
            }
        }
        public DateTime? Date
        {
            get
            {
                // The first segment must be exactly 17 digits, year through milliseconds, read
                // with the invariant culture; any other length or text gives null.
                if (fields.Count() > 0 && DateTime.TryParseExact(fields[0], DateFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out date)) return date;
                else return null;
            }
        }

        public string PhysicalId { get { return fields.Count() > 1 ? fields[1] : null; } }

        public int? DefId
        {
            get
            {
                if (fields.Count() > 2 && int.TryParse(fields[2], out num)) return num;
                else return null;
            }
        }

        public int? SheetNo
        {
            get
            {
                if (fields.Count() > 3 && int.TryParse(fields[3], out num)) return num;
                else return null;
            }
        }

        public int? ClusterIndex
        {
            get
            {
                if (fields.Count() > 4 && int.TryParse(fields[4], out num)) return num;
                else return null;
            }
        }

        public int? RepId
        {
            get
            {
                if (fields.Count() > 5 && int.TryParse(fields[5], out num)) return num;
                else return null;
            }
        }

        /// <summary>
        /// If the image failed to load, this still returns a data URI, but with an empty type
        /// suffix and no payload.
        /// </summary>
        public string Src { get { return string.Format("data:{0};base64,{1}", ContentType, image.Base64String); } }

        #endregion

        public string ContentType { get { return string.Format("image/{0}", image.Format); } }

        public BackupImage(string directoryPath, string fileName) : base(directoryPath, fileName)
        {
            image = new ImageFileInfo(FilePath, ThumbnailWidth, ThumbnailHeight);
            // Uses the image's real format for the extension rather than the name's, spelling JPEG
            // as "jpg"; other formats such as "png" are used as they are.
            fileNameExtension = image.Format == "jpeg" ? "jpg" : image.Format;
        }
    }
}
