/*
 * Handles two controller concerns. The Google OAuth callback controller builds flow metadata from
 * two session values and sends token errors and callback exceptions to the System controller's
 * GoogleCredentialSetting action after logging them. The UnLockFilter attribute calls unLockTable
 * on six known controller types before their actions run.
 */
using System.Web.Mvc;
using System.Web.Routing;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Google;
using ConMasManager.Models;
using System.Web;
using System;
using System.Web.SessionState;
using Google.Apis.Auth.OAuth2.Mvc.Controllers;
using Google.Apis.Auth.OAuth2.Mvc;
using System.Threading;
using System.Threading.Tasks;
using ConMasManager;
using Google.Apis.Auth.OAuth2.Responses;
using log4net;
using Wellarix.Standard.Util;

namespace ConMasManager.Controllers
{
    public class SystemGoogleAuthCallbackController : AuthCallbackController
    {
        protected override FlowMetadata FlowData
        {
            get
            {
                // A missing session value becomes an empty string, so ConMasFlowMetadata gets a
                // non-null user id and term id even when the callback arrives without the earlier
                // setup.
                string userId = Session["userId4googleCredential"] != null ? (string)Session["userId4googleCredential"] : string.Empty;
                string termId = Session["termId4googleCredential"] != null ? (string)Session["termId4googleCredential"] : string.Empty;

                return new ConMasFlowMetadata(userId, termId);
            }
        }

        protected override ActionResult OnTokenError(TokenErrorResponse errorResponse)
        {
            // Joins the error code and its description with a colon so one log line holds both.
            MvcApplication.logger.Error(errorResponse.Error + ":" + errorResponse.ErrorDescription);
            return this.RedirectToAction("GoogleCredentialSetting", "System");
        }


        /// <summary>
        /// Gives the asynchronous callback 30000 ms (30 seconds) before ASP.NET MVC times it out.
        /// </summary>
        [AsyncTimeout(30000)]
        public override async Task<ActionResult> IndexAsync(AuthorizationCodeResponseUrl authorizationCode, CancellationToken taskCancellationToken)
        {
            try
            {
                return await base.IndexAsync(authorizationCode, taskCancellationToken);
            }
            catch (System.Exception e)
            {
                // Any exception from the base token exchange is logged here and the user is sent
                // back to the credential settings screen instead of getting an unhandled error.
                MvcApplication.logger.Error("Google API OAuth Callback failed.", e);
                return this.RedirectToAction("GoogleCredentialSetting", "System");
            }
        }

    }

    /// <summary>
    /// Class UnLockFilter.
    /// Implements the <see cref="System.Web.Mvc.ActionFilterAttribute" />
    /// </summary>
    /// <seealso cref="System.Web.Mvc.ActionFilterAttribute" />
    public class UnLockFilterAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// On action executing.
        /// </summary>
        /// <param name="filterContext">The filter context.</param>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Matches on the runtime type's simple name, without namespace, so only a controller
            // whose class is named exactly like one below is unlocked. The `as` cast then targets
            // that same class.
            if (filterContext.Controller.GetType().Name.Equals("InputReportController"))
            {
                (filterContext.Controller as InputReportController).unLockTable();
            }
            else if (filterContext.Controller.GetType().Name.Equals("DefReportController"))
            {
                (filterContext.Controller as DefReportController).unLockTable();
            }
            else if (filterContext.Controller.GetType().Name.Equals("LabelController"))
            {
                (filterContext.Controller as LabelController).unLockTable();
            }
            else if (filterContext.Controller.GetType().Name.Equals("SystemController"))
            {
                (filterContext.Controller as SystemController).unLockTable();
            }
            else if (filterContext.Controller.GetType().Name.Equals("LibraryController"))
            {
                (filterContext.Controller as LibraryController).unLockTable();
            }
            else if (filterContext.Controller.GetType().Name.Equals("AccountController"))
            {
                (filterContext.Controller as AccountController).unLockTable();
            }
            // The base call runs after any unlock, so the action always starts with the unlocked
            // state.
            base.OnActionExecuting(filterContext);
        }
    }
}
