/*
 * Registers references by passing a ConMasHttpContext, built from the request context and
 * AuthManager.UserInfo, to ReferenceBiz.Regist and writing its result's text. NoSessionException
 * and all other exceptions are logged with the client host name and written back as error
 * documents.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class RegistReference : ConMasPage
    {
        /// <summary>
        /// There is no explicit base() call, but C# still runs the parameterless ConMasPage
        /// constructor implicitly, so this behaves the same as the other pages.
        /// </summary>
        public RegistReference()
        {
        }

        protected override void Page_Load(System.Object sender, System.EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                ReferenceBiz biz = (ReferenceBiz)this.CreateBizInstance(typeof(ReferenceBiz));
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext(Context, AuthManager.UserInfo);
                Response.Write(biz.Regist(ConMasHttpContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                // ErrorCodes resolves through the Wellarix.BrilaTra.Biz using directive. This
                // catch stays above the general one.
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
