/*
 * Returns the reference list: ReferenceBiz.GetList runs against a ConMasHttpContext made from the
 * request context and AuthManager.UserInfo, and the result's text is written out. Session failures
 * and all other exceptions are logged with the client host name and answered with an error
 * document.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class GetReference : ConMasPage
    {
        public GetReference()
            : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                ReferenceBiz biz = (ReferenceBiz)this.CreateBizInstance(typeof(ReferenceBiz));
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                // GetList finishes before Response.Write runs, so if it throws, this method writes
                // nothing but the error document.
                Response.Write(biz.GetList(ConMasHttpContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                // ErrorCodes resolves through the Wellarix.BrilaTra.Biz using directive. Keep this
                // catch before the Exception catch.
                Response.Write(CommonErrorGenerator.GenerateError(ErrorCodes.E_NOSEESION, createEx.ToString()).ToString());
            }
            catch (Exception createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(ErrorCodes.E_FAIL_GENERAL, createEx.ToString()).ToString());
            }
        }
    }
}
