/*
 * Registers group affiliations: GroupAffiliationBiz.Regist gets a ConMasHttpContext made from the
 * request context and AuthManager.UserInfo, and its result's text becomes the response. A missing
 * session and any other exception are logged with the client host name and answered with an error
 * document.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class RegistGroupAffiliation : ConMasPage
    {
        public RegistGroupAffiliation()
            : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                GroupAffiliationBiz biz = (GroupAffiliationBiz)this.CreateBizInstance(typeof(GroupAffiliationBiz));
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                // Regist gets false as its second argument here, where most register pages call a
                // one-argument Regist.
                Response.Write(biz.Regist(ConMasHttpContext, false).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(Wellarix.BrilaTra.Biz.ErrorCodes.E_NOSEESION, createEx.ToString()).ToString());
            }
            catch (Exception createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL, createEx.ToString()).ToString());
            }
        }
    }
}
