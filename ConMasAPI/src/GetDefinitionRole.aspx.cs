/*
 * Answers one request: after the base page load, a DefinitionRoleBiz builds a list from the HTTP
 * context and the current user, and that list's text is the response body. Exceptions are logged
 * with the client host and replaced by generated error text.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
    public class GetDefinitionRole : ConMasPage {

        public GetDefinitionRole() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                // A type mismatch in this cast throws InvalidCastException, which the general
                // catch answers with code -1.
                DefinitionRoleBiz biz = (DefinitionRoleBiz)this.CreateBizInstance(typeof(DefinitionRoleBiz));
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
                Global.logger.Error(this.Request.UserHostName, sessionEx);
                Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
            }
            catch (Exception ex) {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
            }
        }
    }
}
