using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;

namespace Wellarix.BrilaTra.Common.Irfd
{
    /// <summary>
    /// FD文書(irfd)の中の1データ(ページの画像・テキスト)です。
    /// </summary>
    [Serializable]
    public class IrfdData
    {
        /// <summary>ページ番号</summary>
        public int PageNumber { get; set; }
        /// <summary>名前(拡張子なし)</summary>
        public string Name { get; set; }
        /// <summary>形式(IrfdManager.FORMAT_*)</summary>
        public string Format { get; set; }
        /// <summary>データ</summary>
        public byte[] ByteData { get; set; }
        /// <summary>テキストデータ(FORMAT_TEXT のとき)</summary>
        public string TextData { get; set; }
    }

    /// <summary>
    /// FD文書(irfd)を読みます。irfd は ZIP 書庫で、ページ番号のフォルダの下にそのページの画像(jpg/png)とテキスト(txt, UTF-8)を持ちます。
    /// 例: "1/photo1.jpg", "1/memo.txt", "2/sketch.png"
    /// </summary>
    public static class IrfdManager
    {
        public const string FORMAT_JPEG = "jpg";
        public const string FORMAT_PNG = "png";
        public const string FORMAT_TEXT = "txt";

        /// <summary>
        /// irfd を読み、ページのデータ一覧を返します。irfd として読めない場合は null。
        /// </summary>
        public static List<IrfdData> GetFdDocument(byte[] irfdFile)
        {
            if (irfdFile == null || irfdFile.Length == 0) return null;
            try
            {
                using (var stream = new MemoryStream(irfdFile))
                {
                    if (!ZipFile.IsZipFile(stream, false)) return null;
                    stream.Position = 0;
                    using (var zip = ZipFile.Read(stream))
                    {
                        var list = new List<IrfdData>();
                        foreach (var entry in zip.Entries.Where(e => !e.IsDirectory))
                        {
                            string[] parts = entry.FileName.Split('/');
                            int pageNumber;
                            if (parts.Length != 2 || !int.TryParse(parts[0], out pageNumber)) continue;
                            string format = Path.GetExtension(parts[1]).TrimStart('.').ToLower();
                            if (format == "jpeg") format = FORMAT_JPEG;
                            byte[] data;
                            using (var output = new MemoryStream())
                            {
                                entry.Extract(output);
                                data = output.ToArray();
                            }
                            list.Add(new IrfdData
                            {
                                PageNumber = pageNumber,
                                Name = Path.GetFileNameWithoutExtension(parts[1]),
                                Format = format,
                                ByteData = data,
                                TextData = format == FORMAT_TEXT ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : null,
                            });
                        }
                        return list.OrderBy(d => d.PageNumber).ToList();
                    }
                }
            }
            catch (ZipException)
            {
                return null;
            }
        }

        /// <summary>
        /// irfd のデータのうち、指定した形式のものを返します(形式の指定が無ければすべて)。
        /// </summary>
        public static IEnumerable<IrfdData> GetIrfdDataList(byte[] irfdFile, params string[] formats)
        {
            var list = GetFdDocument(irfdFile) ?? new List<IrfdData>();
            if (formats == null || formats.Length == 0) return list;
            return list.Where(d => formats.Contains(d.Format)).ToList();
        }
    }
}
