/*
 * Returns document information from DocumentInfoBiz.GetDocumentInfo as text after the terminal
 * check, which writes error code 3 on failure. Errors are logged with the client host name and map
 * to code 5 for no session and code -1 otherwise.
 */
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;

namespace ConMasWeb.Rests
{
    public partial class GetDocumentInfo : ConMasPage
    {
        public GetDocumentInfo()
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

                // The biz is built with Activator.CreateInstance from the request,
                // connectionManager and AuthManager rather than CreateBizInstance. Its constructor
                // is matched to these three arguments at runtime, so a mismatch raises
                // MissingMethodException, which is reported here as code -1.
                DocumentInfoBiz biz = (DocumentInfoBiz)System.Activator.CreateInstance(typeof(DocumentInfoBiz), new Object[] { this.Request, this.connectionManager, this.AuthManager});

                Response.Write(biz.GetDocumentInfo().ToString());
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
