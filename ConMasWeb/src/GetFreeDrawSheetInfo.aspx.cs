/*
 * Returns free-draw sheet information from FreeDrawSheetInfoBiz as an XML body after the terminal
 * check, which writes error code 3 on failure. Errors map to code 5 for no session and code -1
 * otherwise.
 */
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ConMasWeb.Rests
{
    public partial class GetFreeDrawSheetInfo : ConMasPage
    {
        public GetFreeDrawSheetInfo()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (this.AuthManager.CheckTerminal() != Wellarix.BrilaTra.Auth.AuthManager.CheckResult.OK)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }

                // Built with Activator.CreateInstance from the request, connectionManager and
                // AuthManager. A missing matching constructor raises MissingMethodException, which
                // is reported as code -1.
                FreeDrawSheetInfoBiz biz = (FreeDrawSheetInfoBiz)System.Activator.CreateInstance(typeof(FreeDrawSheetInfoBiz), new Object[] { this.Request, this.connectionManager, this.AuthManager });

                // The result of Execute is cast straight to ResultXml, so any other ApiResult type
                // throws InvalidCastException and the response becomes the code -1 error.
                Response.Write(((Wellarix.BrilaTra.API.Biz.ResultXml)biz.Execute()).ResponseBody);
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error.").ToString());
            }
        }
    }
}
