/*
 * Returns the user list: UserBiz.GetList takes a ConMasHttpContext wrapping the request context
 * and AuthManager.UserInfo, and its text form is written to the response. A NoSessionException
 * gets an E_NOSEESION error document and any other exception gets E_FAIL_GENERAL, both logged with
 * the client host name first.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class GetUser : ConMasPage
    {
        public GetUser()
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

                Response.Write(biz.GetList(ConMasHttpContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(Wellarix.BrilaTra.Biz.ErrorCodes.E_NOSEESION, createEx.ToString()).ToString());
            }
            catch (Exception createEx)
            {
                // The error text is createEx.ToString(), which carries the exception type, message
                // and stack trace into the response.
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL, createEx.ToString()).ToString());
            }
        }
    }
}
