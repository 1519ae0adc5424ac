/*
 * Registers users: UserBiz.Regist gets a ConMasHttpContext wrapping the request context and
 * AuthManager.UserInfo, and its result's text is the response. A missing session gets an
 * E_NOSEESION error document and any other exception gets E_FAIL_GENERAL, both logged with the
 * client host name first.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class RegistUser : ConMasPage
    {
        public RegistUser()
            : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                UserBiz biz = (UserBiz)this.CreateBizInstance(typeof(UserBiz));
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                // As in the group affiliation page, Regist is called with false as its second
                // argument.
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
