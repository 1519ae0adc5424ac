/*
 * Closes the cloud service notification dialog by marking the notification as seen in the session.
 * It returns the EnptyPage partial, or the Error partial if anything throws.
 */
using Wellarix.Standard.Util;
using ConMasManager.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    public class StandardController : Controller
    {
        /// <summary>
        /// クラウドサービス通知ダイアログを閉じて空ページを返却する。
        /// セッションにはCloudServiceNotificationは0が入っているはずだが、他にも閉じるためのコードを書いておく。
        /// </summary>
        /// <returns></returns>
        public ActionResult CloseCloudServiceNotificationDialog()
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // The key is overwritten only when it already exists, so a session that never held
                // the notification does not gain one.
                if (Session["CloudServiceNotification"] != null)
                    Session["CloudServiceNotification"] = "0";
                MvcApplication.logger.Debug("End");
                return PartialView("EnptyPage");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return PartialView("Error");
            }
        }
    }
}
