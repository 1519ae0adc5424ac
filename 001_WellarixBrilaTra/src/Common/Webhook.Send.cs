using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Webhook 通知
    /// 連携設定は mst_external_linkage の "webhook" 行です。
    /// </summary>
    public class Webhook
    {
        /// <summary>連携キー</summary>
        public const string key = "webhook";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string hostName;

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
        /// 通知送信(送信処理は Webhook 連携の作業で追加する)
        /// </summary>
        public void Send(TemplateKey templateKey, int topId)
        {
            throw new System.NotSupportedException("webhook notification: " + templateKey);
        }
    }
}
