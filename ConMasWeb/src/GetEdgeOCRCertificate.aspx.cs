/*
 * Returns the edge OCR certificate data that EdgeOCRBiz produces for the current user, written as
 * text after the terminal check passes. A failed check writes code 3, a missing session code 5 and
 * any other exception code -1.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Web;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public partial class GetEdgeOCRCertificate : ConMasPage
    {
        public GetEdgeOCRCertificate()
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

                // The context pairs the page's HTTP context with the AuthManager's user info, and
                // it is built before the biz is created.
                ConMasHttpContext context = new ConMasHttpContext(this.Context, this.AuthManager.UserInfo);
                EdgeOCRBiz biz = (EdgeOCRBiz)this.CreateBizInstance(typeof(EdgeOCRBiz));

                Response.Write(biz.GetEdgeOCRCertificate(context).ToString());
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
