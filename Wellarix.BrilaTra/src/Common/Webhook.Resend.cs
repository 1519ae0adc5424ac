using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Webhook: 送信ログからの再送
    /// </summary>
    public partial class Webhook
    {
        /// <summary>
        /// 汎用 Webhook の送信内容を、その Webhook(テンプレートID)の URL へ送り直します。
        /// </summary>
        public void SendMail(TemplateKey templateKey, int webhookId, WebhookGeneralRequestItem item)
        {
            XElement template = FindTemplate(webhookId);
            if (template == null) return;
            int statusCode;
            TestSend(template.Element("url").Value, template.Attribute("method")?.Value, item, 0, out statusCode);
            InsertSendLog(templateKey, webhookId, Newtonsoft.Json.JsonConvert.SerializeObject(item), statusCode, null);
            Global.logger.Info(string.Format("webhook resent: {0} template={1} status={2}", templateKey, webhookId, statusCode));
        }

        /// <summary>
        /// 標準 Webhook の送信内容(項目名と値)を JSON で、その Webhook(テンプレートID)の URL へ送り直します。
        /// </summary>
        public void SendMail(TemplateKey templateKey, int webhookId, Dictionary<string, string> values)
        {
            XElement template = FindTemplate(webhookId);
            if (template == null) return;
            var body = new JObject();
            foreach (var value in values ?? new Dictionary<string, string>()) body[value.Key] = value.Value;
            var headers = new Dictionary<string, string>();
            int statusCode = Request(template.Element("url").Value, template.Attribute("method")?.Value, headers, "application/json", Encoding.UTF8.GetBytes(body.ToString()), 0);
            InsertSendLog(templateKey, webhookId, body.ToString(), statusCode, null);
            Global.logger.Info(string.Format("webhook resent: {0} template={1} status={2}", templateKey, webhookId, statusCode));
        }

        private XElement FindTemplate(int webhookId)
        {
            return NoticeTemplate.GetSetting(cm, key)?.Element("templates")?.Elements("template")
                .FirstOrDefault(t => t.Attribute("id")?.Value == webhookId.ToString());
        }
    }
}
