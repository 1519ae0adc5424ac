using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Wellarix.BrilaTra.Common.Linkage;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct(ビジネスチャット) API 連携
    /// </summary>
    public static class DirectApiManager
    {
        /// <summary>API のURL(appSettings "OutsideServicesBaseUri" で置き換え可)</summary>
        public const string API_BASE_URL = "https://api.direct4b.com/albero-app-server";

        /// <summary>
        /// API に JSON を POST し、応答の JSON を返します。
        /// </summary>
        public static JObject Post(string accessToken, string path, JObject body)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string json = Encoding.UTF8.GetString(client.UploadData(OutsideServicesUri.Resolve(API_BASE_URL + path), "POST", Encoding.UTF8.GetBytes(body.ToString())));
                return string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
            }
        }

        /// <summary>
        /// 認可要求の state / nonce に使う推測できないトークンを生成します。
        /// </summary>
        /// <returns>URL で使える英数字のトークン</returns>
        public static string GenerateDirectAuthorizationToken()
        {
            byte[] bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
