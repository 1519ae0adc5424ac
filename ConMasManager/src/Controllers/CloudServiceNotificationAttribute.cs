/*
 * Before each action it decorates runs, this filter wraps the current request and session in their
 * MVC base types and passes both to ConMasUtility.ConfirmCloudServerNotification, then continues
 * with the normal filter pipeline.
 */
using Wellarix.BrilaTra.Util;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// クラウドサービス通知を既読した場合はセッションに0をセットする。
    /// MVCが受け取ったリクエストがパラメータに:confirmという文字列が付加されているかどうかを調べ、
    /// あれば、セッションに0をセットし、Javascriptにて、前画面を再表示するコードを返却する。
    /// </summary>
    public class CloudServiceNotificationAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpRequestBase request = new HttpRequestWrapper(HttpContext.Current.Request);
            HttpSessionStateBase session = new HttpSessionStateWrapper(HttpContext.Current.Session);

            // This runs before the base call, so whatever it does to the session is already in
            // place when the action executes.
            ConMasUtility.ConfirmCloudServerNotification(request, session);

            base.OnActionExecuting(filterContext);
        }
    }
}
