/*
 * Answers one request by having a DefinitionLabelBiz build a list from the HTTP context and
 * current user, then writing that list's text to the response. Any exception is logged and
 * replaced by generated error text.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
    public class GetDefinitionLabel : ConMasPage {

        public GetDefinitionLabel() {

        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);
                
                DefinitionLabelBiz biz = (DefinitionLabelBiz)this.CreateBizInstance(typeof(DefinitionLabelBiz));

                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
                Global.logger.Error(this.Request.UserHostName, sessionEx);
                Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
            }
            catch (Exception ex) {
                Global.logger.Error(this.Request.UserHostName, ex);
                // The error body carries ex.ToString(), so the message, any inner exceptions and
                // the stack trace all reach the caller.
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
            }
        }
    }
}
