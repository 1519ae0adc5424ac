using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Webhook: テンプレート(送信先)の参照とテスト送信
    /// </summary>
    public partial class Webhook
    {
        /// <summary>
        /// 帳票(topId)に指定されたテンプレートID(完了・修正依頼、未指定は既定)
        /// </summary>
        public string GetTemplateIds(int topId, TemplateKey templateKey)
        {
            return GetTemplateIds(NoticeTemplate.ReportTop(cm, topId), templateKey);
        }

        /// <summary>
        /// 帳票のクラスターに指定されたテンプレートID(申請・承認・差戻・変更、設定が無ければ既定)
        /// </summary>
        public string GetTemplateIds(int topId, int sheetId, int clusterId, TemplateKey templateKey)
        {
            return NoticeTemplate.ClusterTemplateIds(cm, NoticeTemplate.GetSetting(cm, key), key, topId, sheetId, clusterId, templateKey);
        }

        /// <summary>
        /// 種別のテンプレートの選択肢(Value: テンプレートID、Text: テンプレート名)
        /// </summary>
        public List<SelectListExItem> GetWebhookTemplateSelectItems(TemplateKey templateKey)
        {
            return NoticeTemplate.SelectItems(NoticeTemplate.GetSetting(cm, key), templateKey);
        }

        /// <summary>
        /// テンプレート名(無ければ空文字)
        /// </summary>
        public string GetTemplateName(int templateId)
        {
            return NoticeTemplate.GetSetting(cm, key)?.Element("templates")?.Elements("template")
                .FirstOrDefault(t => t.Attribute("id")?.Value == templateId.ToString())?.Element("name")?.Value ?? string.Empty;
        }

        /// <summary>
        /// 設定画面のテスト送信: パラメータ(項目名 = 種別)を JSON で送ります。token があれば Bearer 認証です。
        /// 失敗は retryCount 回まで再送し、最後の HTTP ステータスコードを返します。
        /// </summary>
        public void TestSend(TemplateKey templateKey, string name, string url, string request, List<Parameter> parameters, string token, int retryCount, string errorOccur, out int statusCode)
        {
            var body = new JObject { ["key"] = NoticeTemplate.KeyName(templateKey), ["name"] = name };
            foreach (Parameter p in parameters ?? new List<Parameter>())
            {
                if (!string.IsNullOrEmpty(p.paramContent)) body[p.paramContent] = p.paramType;
            }
            var headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(token)) headers["Authorization"] = "Bearer " + token;
            statusCode = Request(url, request, headers, "application/json", Encoding.UTF8.GetBytes(body.ToString()), retryCount);
            InsertSendLog(templateKey, null, body.ToString(), statusCode, null);
        }

        /// <summary>
        /// 汎用 Webhook のテスト送信: クエリ(Params)、認証、ヘッダー、ボディ(form-data / x-www-form-urlencoded / raw)を設定どおりに送ります。
        /// </summary>
        public void TestSend(string endpoint, string httpMethod, WebhookGeneralRequestItem item, int retryCount, out int statusCode)
        {
            var query = string.Join("&", item.Params.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
            string url = query.Length == 0 ? endpoint : endpoint + (endpoint.Contains("?") ? "&" : "?") + query;

            var headers = item.Headers.ToDictionary(h => h.Key, h => h.Value);
            if (item.Authentication.Type == AuthenticationType.BasicAuth.ToString())
            {
                headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(item.Authentication.Username + ":" + item.Authentication.Password));
            }
            else if (item.Authentication.Type == AuthenticationType.BearerToken.ToString())
            {
                headers["Authorization"] = "Bearer " + item.Authentication.Token;
            }
            if (!string.IsNullOrEmpty(item.AuthorizationHeader?.Key)) headers[item.AuthorizationHeader.Key] = item.AuthorizationHeader.Value;

            string contentType = null;
            byte[] body = null;
            if (item.Body.Type == BodyType.FormUrlEncoded.ToString())
            {
                contentType = "application/x-www-form-urlencoded";
                body = Encoding.UTF8.GetBytes(string.Join("&", item.Body.Items.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value))));
            }
            else if (item.Body.Type == BodyType.FormData.ToString())
            {
                string boundary = "----" + Guid.NewGuid().ToString("N");
                contentType = "multipart/form-data; boundary=" + boundary;
                var text = new StringBuilder();
                foreach (var p in item.Body.Items)
                {
                    text.Append("--").Append(boundary).Append("\r\nContent-Disposition: form-data; name=\"").Append(p.Key).Append("\"\r\n\r\n").Append(p.Value).Append("\r\n");
                }
                text.Append("--").Append(boundary).Append("--\r\n");
                body = Encoding.UTF8.GetBytes(text.ToString());
            }
            else if (item.Body.Type == BodyType.Raw.ToString())
            {
                contentType = string.IsNullOrEmpty(item.Body.RawContentType) ? "text/plain" : item.Body.RawContentType;
                body = Encoding.UTF8.GetBytes(item.Body.Raw ?? string.Empty);
            }
            statusCode = Request(url, httpMethod, headers, contentType, body, retryCount);
        }

        /// <summary>
        /// リクエストを送り、HTTP ステータスコードを返します。応答が無い・2xx 以外は retryCount 回まで再送します(応答が無ければ 0)。
        /// </summary>
        private static int Request(string url, string method, Dictionary<string, string> headers, string contentType, byte[] body, int retryCount)
        {
            RequestType type;
            method = Enum.TryParse(method, true, out type) ? NoticeTemplate.KeyName(type) : "POST";
            int status = 0;
            for (int i = 0; i <= retryCount; i++)
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                foreach (var h in headers) request.Headers[h.Key] = h.Value;
                try
                {
                    if (body != null && method != "GET")
                    {
                        request.ContentType = contentType;
                        using (Stream stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
                    }
                    using (var response = (HttpWebResponse)request.GetResponse()) status = (int)response.StatusCode;
                }
                catch (WebException e)
                {
                    var response = e.Response as HttpWebResponse;
                    status = response == null ? 0 : (int)response.StatusCode;
                    response?.Dispose();
                    Global.logger.Warn(string.Format("webhook test send failed: {0} {1}", url, e.Message));
                }
                if (status >= 200 && status < 300) break;
            }
            return status;
        }
    }
}
