using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Wellarix.BrilaTra.Common.Linkage;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct(ビジネスチャット) API 連携
    /// </summary>
    public static partial class DirectApiManager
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
        /// API から JSON を GET します。
        /// </summary>
        public static JObject Get(string accessToken, string path)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
                client.Encoding = Encoding.UTF8;
                string json = client.DownloadString(OutsideServicesUri.Resolve(API_BASE_URL + path));
                return string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
            }
        }

        /// <summary>
        /// 組織(domainId)のユーザーを offset から limit 件返します(id, name, email)。
        /// </summary>
        public static List<Dictionary<string, string>> GetMembers(string accessToken, string domainId, int limit, int offset)
        {
            return Items(Get(accessToken, "/domains/" + Uri.EscapeDataString(domainId) + "/users?limit=" + limit + "&offset=" + offset), "id", "name", "email");
        }

        /// <summary>
        /// 組織(domainId)のグループトークを返します(id, name)。
        /// </summary>
        public static List<Dictionary<string, string>> GetGroupTalks(string accessToken, string domainId)
        {
            return Items(Get(accessToken, "/domains/" + Uri.EscapeDataString(domainId) + "/talks?type=group"), "id", "name");
        }

        /// <summary>応答の items の各要素から、指定した項目を文字列で取り出します(無い項目は空文字)。</summary>
        private static List<Dictionary<string, string>> Items(JObject response, params string[] names)
        {
            return ((response["items"] as JArray) ?? new JArray()).OfType<JObject>()
                .Select(item => names.ToDictionary(n => n, n => (string)item[n] ?? string.Empty)).ToList();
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
