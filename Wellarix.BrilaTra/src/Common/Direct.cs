using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct(ビジネスチャット)連携通知
    /// 連携設定は mst_external_linkage の "direct" 行です: accessToken、talkId(送信先トーク)、templates/template(NoticeTemplate)。
    /// </summary>
    public partial class Direct
    {
        /// <summary>連携キー</summary>
        public const string key = "direct";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string hostName;

        public Direct(ConnectionManager cm)
        {
            this.cm = cm;
        }

        public Direct(ConnectionManager cm, string userId, string hostName)
        {
            this.cm = cm;
            this.userId = userId;
            this.hostName = hostName;
        }

        /// <summary>
        /// Direct が連携されているか
        /// </summary>
        public static bool isLinked(ConnectionManager cm)
        {
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            return linkage != null && !string.IsNullOrEmpty(linkage.XmlData);
        }

        /// <summary>
        /// Direct が連携されているか(接続設定 "db" のデータベース)
        /// </summary>
        public static bool isLinked()
        {
            using (var manager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            {
                return isLinked(manager);
            }
        }

        /// <summary>
        /// 既定テンプレートID(カンマ区切り)
        /// </summary>
        public string GetDefaultTemplateId(TemplateKey templateKey)
        {
            return NoticeTemplate.DefaultIds(NoticeTemplate.GetSetting(cm, key), templateKey);
        }

        /// <summary>
        /// 帳票の指定テンプレートID(top の completeDirect / editDirect、未指定は既定)
        /// </summary>
        public string GetTemplateIds(XElement top, TemplateKey templateKey)
        {
            string element = templateKey == TemplateKey.Complete ? "completeDirect" : templateKey == TemplateKey.Edit ? "editDirect" : string.Empty;
            return NoticeTemplate.TemplateIds(NoticeTemplate.GetSetting(cm, key), top, element, templateKey);
        }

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
        public List<SelectListExItem> GetDirectTemplateSelectItems(TemplateKey templateKey)
        {
            return NoticeTemplate.SelectItems(NoticeTemplate.GetSetting(cm, key), templateKey);
        }

        /// <summary>
        /// テンプレート名(無ければ空文字)
        /// </summary>
        public string GetTemplateName(TemplateKey templateKey, string templateId)
        {
            return NoticeTemplate.Find(NoticeTemplate.GetSetting(cm, key), templateKey, templateId)?.Element("name")?.Value ?? string.Empty;
        }

        /// <summary>
        /// 種別にテンプレートがあるか
        /// </summary>
        public bool IsExistTemplate(TemplateKey templateKey, string templateId)
        {
            return NoticeTemplate.Find(NoticeTemplate.GetSetting(cm, key), templateKey, templateId) != null;
        }

        /// <summary>
        /// 値が変わり、フィルター条件(management/direct)に合うクラスターの変更通知を送信待ちリストに追加します。
        /// </summary>
        public void AppendSendData(string beforeValue, string currentValue, int topId, int sheetId, XElement xCluster, ref List<DirectSendData> directSendDatas)
        {
            string ids = NoticeTemplate.ChangeTemplateIds(key, beforeValue, currentValue, xCluster);
            if (ids != null) directSendDatas.Add(new DirectSendData(TemplateKey.Change, topId, sheetId, int.Parse(xCluster.Element("clusterId").Value), ids));
        }

        /// <summary>
        /// テンプレート(カンマ区切りのID)ごとにメッセージを連携設定のトークへ送信します。
        /// </summary>
        public void Send(TemplateKey templateKey, int topId, int sheetId, int clusterId, string templateIds)
        {
            XElement setting = NoticeTemplate.GetSetting(cm, key);
            if (setting == null || string.IsNullOrEmpty(templateIds)) return;
            string target = templateKey == TemplateKey.DefApply || templateKey == TemplateKey.DefRemand || templateKey == TemplateKey.DefApprove ? "def" : "rep";
            var values = NoticeTemplate.Values(cm, target, topId, sheetId, clusterId, userId, hostName);
            var ids = templateIds.Split(',');
            foreach (XElement template in NoticeTemplate.Templates(setting, templateKey).Where(t => ids.Contains(t.Attribute("id").Value)))
            {
                SendByTalkId(templateKey, template.Attribute("id").Value, template.Element("name")?.Value, "talk",
                    template.Element("talkId")?.Value ?? setting.Element("talkId")?.Value,
                    NoticeTemplate.Replace(template.Element("content")?.Value ?? string.Empty, values), setting.Element("accessToken")?.Value);
            }
        }

        /// <summary>
        /// 端末承認通知
        /// </summary>
        public void SendTerminalApprove(int termId)
        {
            Send(TemplateKey.TerminalApprove, -1, -1, -1, GetDefaultTemplateId(TemplateKey.TerminalApprove));
        }

        /// <summary>
        /// トークへメッセージを送信します。
        /// </summary>
        public void SendByTalkId(TemplateKey templateKey, string templateId, string templateName, string destinationType, string talkId, string content, string accessToken)
        {
            Logged(templateKey, templateId, templateName, destinationType, null, null, talkId, content,
                () => DirectApiManager.Post(accessToken, "/talks/" + talkId + "/messages", new JObject { ["type"] = "text", ["text"] = content }));
            Global.logger.Info(string.Format("direct sent: {0} template={1}({2}) {3}={4}", templateKey, templateId, templateName, destinationType, talkId));
        }

        /// <summary>
        /// 組織(domainId)のユーザー(メールアドレス)へメッセージを送信します。
        /// </summary>
        public void SendByMailAddress(TemplateKey templateKey, string templateId, string templateName, string destinationType, string domainId, string mailAddress, string content, string accessToken)
        {
            Logged(templateKey, templateId, templateName, destinationType, domainId, mailAddress, null, content,
                () => DirectApiManager.Post(accessToken, "/domains/" + domainId + "/users/" + mailAddress + "/messages", new JObject { ["type"] = "text", ["text"] = content }));
            Global.logger.Info(string.Format("direct sent: {0} template={1}({2}) {3}={4}", templateKey, templateId, templateName, destinationType, mailAddress));
        }
    }
}
