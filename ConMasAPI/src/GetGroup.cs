/*
 * Returns the group list: after the base page load, a GroupBiz instance builds the list from a
 * ConMasHttpContext that wraps the request context and AuthManager.UserInfo, and its text form is
 * written to the response. A missing session and any other exception are each logged with the
 * client host name and answered with an error document.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class GetGroup : ConMasPage
    {
        public GetGroup()
            : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                // The direct cast throws InvalidCastException if CreateBizInstance returns some
                // other type, and the general catch turns that into an E_FAIL_GENERAL error.
                GroupBiz biz = (GroupBiz)this.CreateBizInstance(typeof(GroupBiz));
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                Response.Write(biz.GetList(ConMasHttpContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                // ErrorCodes resolves through the Wellarix.BrilaTra.Biz using directive, where
                // most endpoints spell the name in full.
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
