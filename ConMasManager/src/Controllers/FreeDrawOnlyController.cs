/*
 * Sends the user to a start page chosen by the license. Under a FreeDrawOnly license, the user
 * goes to the first menu that the GroupRoleManager role flags permit; otherwise the user goes to
 * the InputReport list. Any exception is logged and answered with an empty response.
 */
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Util;
using ConMasManager.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    [SessionExpireFilter]
    public class FreeDrawOnlyController : Controller
    {
        /// <summary>
        /// 描画専用ライセンスの切替えを行う
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                var licenseManager = new LicenseManager();
                // LicenseManager and GroupRoleManager are created fresh on every request, and only
                // their properties are read.
                if (licenseManager.FreeDrawOnly)
                {
                    // 描画専用ライセンスの場合
                    GroupRoleManager grpm = new GroupRoleManager();
                    if (grpm.role_library_read
                        || grpm.role_library_create
                        || grpm.role_library_update
                        || grpm.role_library_delete)
                    {
                        // ライブラリ → ラベル → システム → 権限エラーの順に遷移を試みて
                        // 最初に遷移できるメニューに表示する

                        return RedirectToAction("Index", "Library");
                    }
                    else if (grpm.IsReferLabel)
                    {
                        return RedirectToAction("Index", "Label");
                    }
                    else if (grpm.IsShowSystemTab)
                    {
                        return RedirectToAction("Index", "System");
                    }
                    else
                    {
                        // When no role allows the library, label or system menu, the RoleError
                        // view is rendered directly instead of redirecting.
                        return View("RoleError");
                    }
                }
                else
                {
                    // 描画専用ライセンス以外の状態に遷移。

                    return RedirectToAction("Index", "InputReport");
                }
            }
            catch (Exception ex)
            {
                // The error is logged together with the client host name.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return new EmptyResult();
            }
        }
    }
}
