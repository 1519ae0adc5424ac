/*
 * Returns the group affiliation list: GroupAffiliationBiz.GetList receives a ConMasHttpContext
 * built from the request context and AuthManager.UserInfo, and its text form is the response. A
 * NoSessionException and any other exception are each logged with the client host name and written
 * back as an error document.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class GetGroupAffiliation : ConMasPage
    {
        public GetGroupAffiliation()
            : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // base.Page_Load runs inside the try, so exceptions it raises are answered by the
                // catches below rather than escaping the page.
                base.Page_Load(sender, e);
                GroupAffiliationBiz biz = (GroupAffiliationBiz)this.CreateBizInstance(typeof(GroupAffiliationBiz));
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                Response.Write(biz.GetList(ConMasHttpContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                // ErrorCodes resolves through the Wellarix.BrilaTra.Biz using directive. This
                // catch must stay above the general one.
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
