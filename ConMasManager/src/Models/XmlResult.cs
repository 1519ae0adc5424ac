/*
 * MVC file result that sends the Data string as text/xml. WriteFile encodes the string as UTF-8
 * into a memory buffer, then copies that buffer to the response output.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// XML保存クラス
    /// </summary>
    [Serializable()]
    public class XmlResult : FileResult
    {
        /// <summary>
        /// XMLデータ
        /// </summary>
        public String Data { get; set; }

        /// <summary>
        /// The content type is fixed to text/xml for every instance.
        /// </summary>
        public XmlResult()
            : base("text/xml")
        {

        }

        protected override void WriteFile(HttpResponseBase response)
        {
            Stream outputStream = response.OutputStream;
            using (var buffer = new MemoryStream())
            {
                using (var writer = new StreamWriter(buffer, Encoding.UTF8))
                {
                    writer.Write(Data);
                    writer.Flush();
                    // GetBuffer returns the whole underlying array, including unused capacity, so
                    // the write is limited to buffer.Length bytes.
                    outputStream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
                }
            }

        }
    }
}
