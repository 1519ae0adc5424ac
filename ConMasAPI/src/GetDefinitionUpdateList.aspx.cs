/*
 * Serves one request by running the base page load, having a DefinitionBiz build an update list
 * from this page, and writing the result's text to the response. The page itself is passed, not a
 * separate context. Failures are logged against the client host and answered with generated error
 * text: code 5 for a missing session and -1 otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests {
    public class GetDefinitionUpdateList : ConMasPage {

        public GetDefinitionUpdateList() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                DefinitionBiz biz = (DefinitionBiz)this.CreateBizInstance(typeof(DefinitionBiz));
                Response.Write(biz.GetDefinitionUpdateList(this).ToString());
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
