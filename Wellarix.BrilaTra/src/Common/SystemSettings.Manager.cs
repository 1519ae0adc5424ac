using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.Common.Linkage;

namespace Wellarix.BrilaTra.Model
{
    /// <summary>
    /// 取り込んだ EdgeOCR 設定証明書(mst_external_linkage の "edgeocr" 行)
    /// </summary>
    [Serializable]
    public class EdgeocrInfo
    {
        /// <summary>ライセンスのトークンID</summary>
        public string TokenId { get; set; }
        /// <summary>設定証明書</summary>
        public string Certificate { get; set; }
        /// <summary>取り込んだ日時</summary>
        public DateTime? UpdateTime { get; set; }
    }
}

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 文字コード(コードページ)
    /// </summary>
    public enum EncodingType
    {
        SHIFT_JIS = 932,
        UTF8 = 65001
    }

    /// <summary>
    /// ワークフローオプション(ライセンスの WorkFlow)
    /// </summary>
    public class WorkFlowOption : IWorkFlowOption
    {
        public bool IsWorkFlowLicense { get; set; }

        public WorkFlowOption()
        {
            IsWorkFlowLicense = new Wellarix.Standard.Util.LicenseManager().WorkFlow;
        }
    }

    /// <summary>
    /// Direct API の呼び出しに失敗した(認可・トークン取得)
    /// </summary>
    public class DirectApiException : Exception
    {
        public DirectApiException(string message) : base(message)
        {
        }

        public DirectApiException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Direct(ビジネスチャット) API の OAuth 認可
    /// </summary>
    public static partial class DirectApiManager
    {
        /// <summary>認可画面のURL</summary>
        public const string AUTHORIZE_URL = "https://api.direct4b.com/albero-app-server/oauth/authorize";

        /// <summary>トークンのURL</summary>
        public const string TOKEN_URL = "https://api.direct4b.com/albero-app-server/oauth/token";

        /// <summary>
        /// 認可画面のURL(state に CSRF 対策のトークン)
        /// </summary>
        public static string CreateAuthorizeUrl(string clientId, string redirectUrl, string state)
        {
            return OutsideServicesUri.Resolve(AUTHORIZE_URL) + "?response_type=code&client_id=" + Uri.EscapeDataString(clientId ?? string.Empty)
                + "&redirect_uri=" + Uri.EscapeDataString(redirectUrl ?? string.Empty) + "&state=" + Uri.EscapeDataString(state);
        }

        /// <summary>
        /// 認可コードをトークン(access_token, refresh_token …)に交換します。
        /// </summary>
        public static Dictionary<string, string> GetAuthorizationCode(HttpRequestBase request, string clientId, string clientSecret, string code, string redirectUrl)
        {
            return Token(clientId, clientSecret, "grant_type=authorization_code&code=" + Uri.EscapeDataString(code) + "&redirect_uri=" + Uri.EscapeDataString(redirectUrl ?? string.Empty));
        }

        /// <summary>
        /// リフレッシュトークンでアクセストークンを取得します。
        /// </summary>
        public static Dictionary<string, string> RefreshAccessToken(string clientId, string clientSecret, string refreshToken)
        {
            return Token(clientId, clientSecret, "grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(refreshToken));
        }

        private static Dictionary<string, string> Token(string clientId, string clientSecret, string form)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    form += "&client_id=" + Uri.EscapeDataString(clientId ?? string.Empty) + "&client_secret=" + Uri.EscapeDataString(clientSecret ?? string.Empty);
                    string json = Encoding.UTF8.GetString(client.UploadData(OutsideServicesUri.Resolve(TOKEN_URL), "POST", Encoding.UTF8.GetBytes(form)));
                    return JObject.Parse(json).Properties().ToDictionary(p => p.Name, p => (string)p.Value);
                }
            }
            catch (WebException e)
            {
                throw new DirectApiException("Direct token request failed: " + e.Message, e);
            }
        }
    }
}
