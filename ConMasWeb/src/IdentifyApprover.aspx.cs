/*
 * Writes the result of UserBiz.IdentifyApprover as text for the current request, after the
 * terminal check, which writes error code 3 on failure. Errors are logged with the client host
 * name and map to code 5 for no session and code -1 otherwise.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;

namespace ConMasWeb.Rests
{
    public partial class IdentifyApprover : ConMasPage
    {
        public IdentifyApprover()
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

                UserBiz biz = (UserBiz)this.CreateBizInstance(typeof(UserBiz));
                // Pairs the page's HTTP context with the AuthManager's user info, so the biz sees
                // both the request and the user making it.
                ConMasHttpContext context = new ConMasHttpContext(this.Context, this.AuthManager.UserInfo);
                Response.Write(biz.IdentifyApprover(context).ToString());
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
