namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 送信待ちの Direct 通知(コミット後に Direct.Send で送信)
    /// </summary>
    public class DirectSendData
    {
        public TemplateKey Key { get; set; }
        public int TopId { get; set; }
        public int SheetId { get; set; }
        public int ClusterId { get; set; }
        public string TemplateIds { get; set; }

        public DirectSendData(TemplateKey key, int topId, int sheetId, int clusterId, string templateIds)
        {
            Key = key;
            TopId = topId;
            SheetId = sheetId;
            ClusterId = clusterId;
            TemplateIds = templateIds;
        }
    }
}
