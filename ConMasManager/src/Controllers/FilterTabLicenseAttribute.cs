/*
 * MVC action filter that, after an action runs, checks per-tab license options for a fixed set of
 * controllers by class name. When a check fails, it clears the response body and replaces the
 * result with an empty one.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using Wellarix.Standard.Util;

namespace ConMasManager.Controllers
{
    public class FilterTabLicenseAttribute : ActionFilterAttribute
    {

        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {


            HttpContext context = System.Web.HttpContext.Current;            

            // This runs after the action has executed, so the action's work is already done; only
            // its output is suppressed.
            if (!ValidLicense(filterContext.Controller))
            {
                context.Response.ClearContent();
                filterContext.Result = new EmptyResult();
            }
            else
                base.OnActionExecuted(filterContext);

        }





        /// <summary>
        /// Returns false only when lm.Tab is set and the controller's matching TabOption flag is
        /// off. For example, ScheduleController with Tab true and Schdule false gives false.
        /// </summary>
        private bool ValidLicense(ControllerBase controllerBaes)
        {
            bool ret = true;

            LicenseManager lm = new LicenseManager();

            // Matching uses the runtime type's simple name, so renaming a controller class drops
            // its check.
            switch (controllerBaes.GetType().Name)
            {

                // 자동 생성
                case "AutoGenerateController":
                    if (lm.Tab)
                        if (!lm.TabOption.AutoGenerate) ret = false;
                    break;

                // 개별 화면
                case "CustomMasterController":
                    if (lm.Tab)
                        if (!lm.TabOption.CustomMaster) ret = false;
                    break;


                // 출력 설정
                case "DataOutputController":
                    if (lm.Tab)
                        if (!lm.TabOption.DataOutput) ret = false;
                    break;

                // 좌측 메뉴
                case "LibraryController":
                    if (lm.Tab)
                        if (!lm.TabOption.Library) ret = false;
                    break;

                // 출력 스케줄
                case "ScheduleController":
                    if (lm.Tab)
                        if (!lm.TabOption.Schdule) ret = false;
                    break;



                // Controllers not listed here always pass.
                default:
                    break;
            }



            return ret;
        }
    }
}
