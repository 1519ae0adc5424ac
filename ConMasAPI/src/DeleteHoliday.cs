/*
 * Handles a holiday-deletion request. It builds a HolidayBiz and a ConMasHttpContext from the
 * current HTTP context and the signed-in user, then writes whatever DeleteHoliday returns straight
 * into the response. Any exception is logged with the caller's host name and answered with an
 * error document instead.
 */
using System;
using System.Security.Cryptography;
using System.Web.UI;
using System.Xml.Serialization;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;

namespace ConMasAPI.Rests
{
    public class DeleteHoliday : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The base page load sits inside the try, so anything it throws is turned into an
                // error response by the handlers below.
                base.Page_Load(sender, e);

                HolidayBiz biz = (HolidayBiz)CreateBizInstance(typeof(HolidayBiz));
                ConMasHttpContext conMasHttpContext = new ConMasHttpContext(this.Context, base.AuthManager.UserInfo);

                Response.Write(biz.DeleteHoliday(conMasHttpContext));
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                // A missing session gets its own error code, so the client can tell it apart from
                // every other failure.
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_AUTH_ERROR_SESSION_UNAUTHORIZED, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_DEFAULT_ERROR_OUTPUT_TO_CLIENT, ex.ToString()));
            }
        }
    }
}
