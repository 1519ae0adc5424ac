using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct(ビジネスチャット)連携通知
    /// 連携設定は mst_external_linkage の "direct" 行です。
    /// </summary>
    public class Direct
    {
        /// <summary>連携キー</summary>
        public const string key = "direct";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string hostName;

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
        /// 既定テンプレートID
        /// </summary>
        public int GetDefaultTemplateId(TemplateKey templateKey)
        {
            return (int)templateKey;
        }

        /// <summary>
        /// メッセージ送信(送信処理は Direct 連携の作業で追加する)
        /// </summary>
        public void Send(TemplateKey templateKey, int topId, int sheetId, int clusterId, int templateId)
        {
            throw new System.NotSupportedException("direct notification: " + templateKey);
        }

        /// <summary>
        /// 端末承認通知
        /// </summary>
        public void SendTerminalApprove(int termId)
        {
            Send(TemplateKey.TerminalApprove, -1, -1, -1, GetDefaultTemplateId(TemplateKey.TerminalApprove));
        }
    }
}
