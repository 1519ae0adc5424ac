namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 送信待ちの Webhook 通知(コミット後に Webhook.Send で送信)
    /// </summary>
    public class WebhookSendData
    {
        public TemplateKey Key { get; set; }
        public int TopId { get; set; }
        public int SheetId { get; set; }
        public int ClusterId { get; set; }
        public string TemplateIds { get; set; }

        public WebhookSendData(TemplateKey key, int topId, int sheetId, int clusterId, string templateIds)
        {
            Key = key;
            TopId = topId;
            SheetId = sheetId;
            ClusterId = clusterId;
            TemplateIds = templateIds;
        }
    }
}
