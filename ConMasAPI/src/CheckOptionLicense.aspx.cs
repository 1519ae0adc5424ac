/*
 * Answers an option-license query by passing a context that wraps the request and the signed-in
 * user to LicenseOptionBiz, then writing the string form of its result to the response. Failures
 * are logged with the caller's host name and answered with code 5 for a missing session or -1
 * otherwise.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using log4net.Appender;
using System.Data.OleDb;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;


namespace ConMasAPI.Rests
{
    public partial class CheckOptionLicense : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs inside the try, so any exception from the base load, including
                // NoSessionException, reaches the catch blocks below.
                base.Page_Load(sender, e);
                LicenseOptionBiz bfUnit = (LicenseOptionBiz)base.CreateBizInstance(typeof(LicenseOptionBiz));
                ConMasHttpContext tmpContext = (ConMasHttpContext)new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                Response.Write(bfUnit.GetOptionLicense(tmpContext).ToString());
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
            }
        }
    }
}
