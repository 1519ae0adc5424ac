using System.Collections.Generic;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 共通エラーXML生成クラスです。
    /// 形式：&lt;conmas&gt;&lt;error&gt;&lt;code&gt;N&lt;/code&gt;&lt;remarks&gt;&lt;remark&gt;…&lt;/remark&gt;&lt;/remarks&gt;&lt;/error&gt;&lt;/conmas&gt;
    /// </summary>
    public static class CommonErrorGenerator
    {
        /// <summary>
        /// エラー番号
        /// </summary>
        public enum ErrorNum
        {
            /// <summary>エラーなし</summary>
            M0000_NO_ERROR = 0,
            /// <summary>サーバー内部エラー(認証)</summary>
            M0003_INTERNAL_SERVER_ERROR = 3,
            /// <summary>セッションなし</summary>
            M0005_XML_FORMAT_ERROR = 5,
            /// <summary>想定外エラー</summary>
            M0099_UNHANDLED_ERROR = -1,
        }

        /// <summary>
        /// エラー番号(API)
        /// </summary>
        public enum ErrorNumber
        {
            /// <summary>アプリケーションエラー</summary>
            APPLICATION_ERROR = -1,
            /// <summary>セッションなし</summary>
            NOSESSION_ERROR = 5,
        }

        /// <summary>
        /// エラー種別コード
        /// </summary>
        public enum ErrorTypeCodes
        {
            /// <summary>クライアントへ出力する既定のエラー</summary>
            E_DEFAULT_ERROR_OUTPUT_TO_CLIENT = -1,
            /// <summary>認証エラー(トークン)</summary>
            E_SP_RESULT_ERROR = 3,
            /// <summary>セッション未認証</summary>
            E_AUTH_ERROR_SESSION_UNAUTHORIZED = 5,
        }

        /// <summary>
        /// エラー種別
        /// </summary>
        public enum ErrorType
        {
            /// <summary>データなし</summary>
            DataNotFound = 10060,
            /// <summary>データ重複</summary>
            SysDataDuplicate = 10070,
        }

        /// <summary>
        /// エラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(int code)
        {
            return GenerateError(code, new List<string>());
        }

        /// <summary>
        /// エラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(int code, string remark)
        {
            return GenerateError(code, new List<string>() { remark });
        }

        /// <summary>
        /// エラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(int code, IEnumerable<string> remarks)
        {
            return new XElement("conmas", CreateErrorElement(null, code, remarks));
        }

        /// <summary>
        /// エラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(ErrorNum errorNum, string remark = null)
        {
            return remark == null ? GenerateError((int)errorNum) : GenerateError((int)errorNum, remark);
        }

        /// <summary>
        /// エラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(ErrorType errorType, string remark)
        {
            return GenerateError((int)errorType, remark);
        }

        /// <summary>
        /// 帳票IDつきのエラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(string topId, int code, IEnumerable<string> remarks)
        {
            return new XElement("conmas", CreateErrorElement(topId, code, remarks));
        }

        /// <summary>
        /// 帳票IDつきのエラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(int topId, int code, IEnumerable<string> remarks)
        {
            return GenerateError(topId.ToString(), code, remarks);
        }

        /// <summary>
        /// 帳票ID・シート番号・クラスターIDつきのエラーXMLを生成します。
        /// </summary>
        public static XElement GenerateError(int topId, string sheetNo, string clusterId, int code, IEnumerable<string> remarks)
        {
            XElement error = CreateErrorElement(topId.ToString(), code, remarks);
            error.Add(new XElement("sheetNo", sheetNo), new XElement("clusterId", clusterId));
            return new XElement("conmas", error);
        }

        /// <summary>
        /// error 要素を生成します。
        /// </summary>
        private static XElement CreateErrorElement(string topId, int code, IEnumerable<string> remarks)
        {
            XElement error = new XElement("error");
            if (!string.IsNullOrEmpty(topId)) error.Add(new XElement("topId", topId));
            error.Add(new XElement("code", code));
            XElement xRemarks = new XElement("remarks");
            foreach (string remark in remarks ?? new List<string>())
            {
                xRemarks.Add(new XElement("remark", remark));
            }
            error.Add(xRemarks);
            return error;
        }
    }

    /// <summary>
    /// エラーコード
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>一般エラー</summary>
        public const int E_FAIL_GENERAL = -1;
        /// <summary>セッションなし</summary>
        public const int E_NOSEESION = 5;
    }

    /// <summary>
    /// 共通定数
    /// </summary>
    public static class CommonConst
    {
        /// <summary>認証結果</summary>
        public static class AuthResult
        {
            /// <summary>成功</summary>
            public const Auth.AuthManager.LoginResult SUCCESS = Auth.AuthManager.LoginResult.Success;
        }

        /// <summary>サーバーエラー</summary>
        public const int STT_SERVER_ERROR = -1;
        /// <summary>パラメータ不正</summary>
        public const int STT_INVALID_PARAMETER = 2;
        /// <summary>キーに対応する値なし</summary>
        public const int STT_KEY_VALUE_ERROR = 2;
        /// <summary>未認証</summary>
        public const int STT_UN_AUTH = 3;
        /// <summary>セッションなし</summary>
        public const int STT_NO_SESSION = 5;
    }
}
