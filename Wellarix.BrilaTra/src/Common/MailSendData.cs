namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 送信待ちのメール通知(コミット後に Mail.Send で送信)
    /// </summary>
    public class MailSendData
    {
        public Mail.Type MailType { get; set; }
        public int TopId { get; set; }
        public int SheetId { get; set; }
        public int ClusterId { get; set; }
        public string TempleteId { get; set; }

        public MailSendData(Mail.Type mailType, int topId, int sheetId, int clusterId, string templeteId)
        {
            MailType = mailType;
            TopId = topId;
            SheetId = sheetId;
            ClusterId = clusterId;
            TempleteId = templeteId;
        }
    }
}
