/*
 * Writes a user list. After the inherited load and an ok terminal check, the API UserBiz gets a
 * context that pairs the current HttpContext with the auth manager's user info, and its GetList
 * result is written straight to the response.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;

namespace ConMasWeb.Rests
{
    public class GetUser : ConMasPage
    {
        public GetUser()
        {
        }
        #region Page_Load

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
                {
                    // Any check result other than ok gives the M0003 error before a biz object
                    // exists.
                    this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
                    return;
                }
                Wellarix.BrilaTra.Biz.API.UserBiz bizObj = (Wellarix.BrilaTra.Biz.API.UserBiz)CreateBizInstance(typeof(Wellarix.BrilaTra.Biz.API.UserBiz));

                // GetList takes this context rather than the page, so the user info is handed over
                // explicitly.
                ConMasHttpContext context = new ConMasHttpContext(Context, AuthManager.UserInfo);
                this.Response.Write(bizObj.GetList(context));
                return;
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
            }
        }
        #endregion

    }
}
