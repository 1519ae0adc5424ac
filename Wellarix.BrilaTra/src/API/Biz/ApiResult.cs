using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Biz
{
    /// <summary>
    /// APIの処理結果の基底クラスです。
    /// </summary>
    public abstract class ApiResult
    {
    }

    /// <summary>
    /// XMLを返す処理結果です。
    /// </summary>
    public class ResultXml : ApiResult
    {
        /// <summary>レスポンスボディ(XML文字列)</summary>
        public string ResponseBody { get; set; }

        public ResultXml()
        {
        }

        public ResultXml(XElement responseBody)
        {
            ResponseBody = responseBody.ToString();
        }
    }

    /// <summary>
    /// ファイルを返す処理結果です。
    /// </summary>
    public class ResultFile : ApiResult
    {
        /// <summary>ファイルの返し方</summary>
        public enum FileResponseMode
        {
            /// <summary>Path のファイルを送信</summary>
            ByPath,
            /// <summary>Data のバイナリを送信</summary>
            ByBinary,
        }

        public string ContentType { get; set; }
        public string ContentDisposition { get; set; }
        public FileResponseMode ResopnseMode { get; set; }
        /// <summary>ファイルパス(ByPath)</summary>
        public string Path { get; set; }
        /// <summary>バイナリ(ByBinary)</summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// 添付ファイル名から Content-Disposition を設定します。
        /// </summary>
        public void SetFileName(string fileName)
        {
            ContentDisposition = "attachment; filename=" + System.Web.HttpUtility.UrlPathEncode(fileName);
        }
    }
}
