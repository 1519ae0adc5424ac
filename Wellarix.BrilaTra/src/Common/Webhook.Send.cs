using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Webhook 通知
    /// 連携設定は mst_external_linkage の "webhook" 行です: templates/template(NoticeTemplate)に
    /// 属性 type(WebhookType: StandardWebhook / StandardWebhookForSlack / GeneralWebhook)、method(RequestType、既定 POST)と要素 url。
    /// </summary>
    public partial class Webhook
    {
        /// <summary>連携キー</summary>
        public const string key = "webhook";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string hostName;

        public Webhook(ConnectionManager cm)
        {
            this.cm = cm;
        }

        public Webhook(ConnectionManager cm, string userId, string hostName)
        {
            this.cm = cm;
            this.userId = userId;
            this.hostName = hostName;
        }

        /// <summary>
        /// Webhook が連携されているか
        /// </summary>
        public static bool isLinked(ConnectionManager cm)
        {
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            return linkage != null && !string.IsNullOrEmpty(linkage.XmlData);
        }

        /// <summary>
        /// Webhook が連携されているか(接続設定 "db" のデータベース)
        /// </summary>
        public static bool isLinked()
        {
            using (var manager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            {
                return isLinked(manager);
            }
        }

        /// <summary>
        /// 帳票の指定テンプレートID(top の completeWebhook / editWebhook、未指定は既定)
        /// </summary>
        public string GetTemplateIds(XElement top, TemplateKey templateKey)
        {
            string element = templateKey == TemplateKey.Complete ? "completeWebhook" : templateKey == TemplateKey.Edit ? "editWebhook" : string.Empty;
            return NoticeTemplate.TemplateIds(NoticeTemplate.GetSetting(cm, key), top, element, templateKey);
        }

        /// <summary>
        /// 値が変わり、フィルター条件(management/webhook)に合うクラスターの変更通知を送信待ちリストに追加します。
        /// </summary>
        public void AppendSendData(string beforeValue, string currentValue, int topId, int sheetId, XElement xCluster, ref List<WebhookSendData> webhookSendDatas)
        {
            string ids = NoticeTemplate.ChangeTemplateIds(key, beforeValue, currentValue, xCluster);
            if (ids != null) webhookSendDatas.Add(new WebhookSendData(TemplateKey.Change, topId, sheetId, int.Parse(xCluster.Element("clusterId").Value), ids));
        }

        /// <summary>
        /// 種別の既定テンプレートで通知します。
        /// </summary>
        public void Send(TemplateKey templateKey, int topId)
        {
            Send(templateKey, topId, NoticeTemplate.DefaultIds(NoticeTemplate.GetSetting(cm, key), templateKey), "rep");
        }

        /// <summary>
        /// テンプレート(カンマ区切りのID)ごとに、その URL へ通知します。target は "rep"(帳票)または "def"(定義)。
        /// </summary>
        public void Send(TemplateKey templateKey, int topId, string templateIds, string target)
        {
            XElement setting = NoticeTemplate.GetSetting(cm, key);
            if (setting == null || string.IsNullOrEmpty(templateIds)) return;
            var values = NoticeTemplate.Values(cm, target, topId, -1, -1, userId, hostName);
            var ids = templateIds.Split(',');
            foreach (XElement template in NoticeTemplate.Templates(setting, templateKey).Where(t => ids.Contains(t.Attribute("id").Value)))
            {
                string content = NoticeTemplate.Replace(template.Element("content")?.Value ?? string.Empty, values);
                WebhookType type;
                if (!Enum.TryParse(template.Attribute("type")?.Value, out type)) type = WebhookType.GeneralWebhook;
                string body;
                switch (type)
                {
                    case WebhookType.StandardWebhookForSlack:
                        body = new JObject { ["text"] = content }.ToString();
                        break;
                    case WebhookType.StandardWebhook:
                        body = new JObject { ["key"] = NoticeTemplate.KeyName(templateKey), ["target"] = target, ["id"] = topId, ["text"] = content }.ToString();
                        break;
                    default:
                        body = content;
                        break;
                }
                RequestType method;
                if (!Enum.TryParse(template.Attribute("method")?.Value, true, out method)) method = RequestType.POST;
                int webhookId;
                int.TryParse(template.Attribute("id").Value, out webhookId);
                string paramContent = type == WebhookType.GeneralWebhook ? new JObject { ["text"] = body }.ToString() : body;
                try
                {
                    using (var client = new WebClient())
                    {
                        string url = template.Element("url").Value;
                        if (method == RequestType.GET)
                        {
                            client.DownloadData(url);
                        }
                        else
                        {
                            client.Headers[HttpRequestHeader.ContentType] = "application/json";
                            client.UploadData(url, NoticeTemplate.KeyName(method), Encoding.UTF8.GetBytes(body));
                        }
                    }
                }
                catch (WebException e)
                {
                    InsertSendLog(templateKey, webhookId, paramContent, (int)((e.Response as HttpWebResponse)?.StatusCode ?? 0), e.Message);
                    throw;
                }
                InsertSendLog(templateKey, webhookId, paramContent, 200, null);
                Global.logger.Info(string.Format("webhook sent: {0} template={1} {2}", templateKey, template.Attribute("id").Value, template.Element("url").Value));
            }
        }
    }
}
