using System.Web;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// ConMasManager の共通処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>クラウドサービス通知を表示するかのセッションキー(0:既読)</summary>
        public const string SESSION_CLOUD_SERVICE_NOTIFICATION = "CloudServiceNotification";

        /// <summary>
        /// リクエストのパラメータに :confirm が付いていれば、クラウドサービス通知を既読(セッションに0)にします。
        /// </summary>
        /// <param name="request">リクエスト</param>
        /// <param name="session">セッション</param>
        public static void ConfirmCloudServerNotification(HttpRequestBase request, HttpSessionStateBase session)
        {
            if (request == null || session == null) return;
            string query = request.Url?.Query ?? string.Empty;
            if (HttpUtility.UrlDecode(query).Contains(":confirm"))
            {
                session[SESSION_CLOUD_SERVICE_NOTIFICATION] = "0";
            }
        }
    }
}
