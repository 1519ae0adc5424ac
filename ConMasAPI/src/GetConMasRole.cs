/*
 * Answers whether the current user holds a requested role, writing the result straight to the
 * response. The "roleType" request parameter selects the check; only "documentCreateUpdate" is
 * handled, and any other value, including a missing one, gets a generated error.
 */
using System;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;

namespace ConMasAPI.Rests
{
    /// <summary>
    /// Get DocumentRole 
    /// </summary>
    public class GetConMasRole : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The base load runs inside the try, so its exceptions are also caught and written
                // out below.
                base.Page_Load(sender, e);
                string roleType = Request.Params["roleType"];
                switch (roleType)
                {
                    case "documentCreateUpdate":
                        DocumentMasterBiz biz = (DocumentMasterBiz)CreateBizInstance(typeof(DocumentMasterBiz));
                        // The role check takes the current HTTP context paired with the
                        // authenticated user's info.
                        ConMasHttpContext conMasHttpContext = new ConMasHttpContext(this.Context, base.AuthManager.UserInfo);
                        Response.Write(biz.IsDocumentCreateUpdateRole(conMasHttpContext));
                        break;
                    default:
                        Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_SP_RESULT_ERROR));
                        break;
                }

            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                // Session failures get the session-unauthorized code instead of the generic one.
                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_AUTH_ERROR_SESSION_UNAUTHORIZED, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                // Any other exception is logged and returned with the generic code and its
                // ToString text.
                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_DEFAULT_ERROR_OUTPUT_TO_CLIENT, ex.ToString()));
            }
        }
    }
}
