/*
 * Blocks the actions it decorates while a FreeDrawOnly license is active. It clears the buffered
 * response and sets the RoleError view as the result, so MVC does not run the action. Otherwise
 * the filter continues normally.
 */
using Wellarix.Standard.Util;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 描画専用ライセンス使用による制限時にアクセスできないページに対して使用する
    /// アクションフィルター属性。
    /// </summary>
    public class UnavailableFreeDrawOnlyFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpContext httpContext = HttpContext.Current;

            LicenseManager licenseManager = new LicenseManager();
            if (licenseManager.FreeDrawOnly)
            {
                httpContext.Response.ClearContent();

                filterContext.Result = new ViewResult { ViewName = "RoleError" };
            }
            else
            {
                base.OnActionExecuting(filterContext);
            }
        }
    }
}
