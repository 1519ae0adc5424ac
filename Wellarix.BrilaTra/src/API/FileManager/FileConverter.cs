/*
 * Reads file content into a byte array from one of three sources: an uploaded HttpPostedFile, a
 * file path on disk, or an arbitrary Stream. The overloads are independent of each other. Each one
 * validates its input, throws when the source is missing, and returns a newly allocated array.
 */
using System;
using System.IO;
using System.Web;

namespace Wellarix.BrilaTra.API.FileManager
{
    /// <summary>
    /// ファイルを変換するユーティリティです。
    /// </summary>
    public static class FileConverter
    {
        /// <summary>
        /// ファイルをバイナリデータにして取得する
        /// </summary>
        /// <param name="postedFile"></param>
        /// <returns></returns>
        public static byte[] AsBinary(HttpPostedFile postedFile)
        {
            // The array is sized from ContentLength and filled by repeated Read calls.
            if (postedFile == null) throw new ArgumentNullException();

            int size = postedFile.ContentLength;
            byte[] bytes = new byte[size];

            using (Stream stream = postedFile.InputStream)
            {
                int offset = 0;
                int read;
                // The loop ends when the buffer is full or when Read returns 0 at end of stream.
                // When ContentLength is 0 the array is empty and Read is never called.
                while (offset < size && (read = stream.Read(bytes, offset, size - offset)) > 0)
                {
                    offset += read;
                }
                return bytes;
            }
        }

        /// <summary>
        /// ファイルをバイナリデータにして取得する
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] AsBinary(string filePath)
        {
            // A missing path raises FileNotFoundException before any stream is opened.
            if (!File.Exists(filePath)) throw new FileNotFoundException();

            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }

        /// <summary>
        /// ファイルをバイナリデータにして取得する
        /// </summary>
        /// <param name="fileInputStream"></param>
        /// <returns></returns>
        public static byte[] AsBinary(Stream fileInputStream)
        {
            if (fileInputStream == null) throw new ArgumentNullException();
            // An empty stream is rejected with ArgumentException. CopyTo reads from the stream's
            // current position, and the caller's stream is left open because only the MemoryStream
            // is disposed.
            if (fileInputStream.Length == 0) throw new ArgumentException();

            using (var ms = new MemoryStream())
            {
                fileInputStream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
