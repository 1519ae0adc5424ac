/*
 * Answers one request: after the base page load, an ExecuteViewSelectBiz builds a list from the
 * HTTP context and the current user, and that list's text becomes the response body. Any exception
 * is logged with the client host and answered with generated error text instead.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
    public class ExecuteViewSelect : ConMasPage {

        public ExecuteViewSelect() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                // Sits inside the try, so a failure here, a NoSessionException included, gets the
                // same logged error reply as a failure in the biz.
                base.Page_Load(sender, e);

                ExecuteViewSelectBiz biz = (ExecuteViewSelectBiz)this.CreateBizInstance(typeof(ExecuteViewSelectBiz));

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
