/*
 * Registers a document master from the request and returns the result as XML. Page_Load calls
 * DocumentMasterBiz.Regist with a ConMasHttpContext directly after the base setup. Failures are
 * logged with the host name and returned as XML errors: invalid-session for NoSessionException,
 * fatal otherwise.
 */
using System;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class RegistDocumentMaster : ConMasPage
    {
        public RegistDocumentMaster() : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                DocumentMasterBiz biz = (DocumentMasterBiz)CreateBizInstance(typeof(DocumentMasterBiz));
                // The context carries both this request and AuthManager.UserInfo into Regist.
                ConMasHttpContext context = new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                // The registration result element is written as text.
                Response.Write(biz.Regist(context).ToString());
            }
            catch (NoSessionException nse)
            {
                Global.logger.Error(Request.UserHostName, nse);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_INVALID_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_FATAL, "server error.").ToString());
            }
        }
    }
}
