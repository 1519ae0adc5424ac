/*
 * Answers one request by running the base page load, then having a DefinitionBiz produce a
 * definition for this page with a second argument of -1, and writing its text to the response. The
 * page itself is handed to the biz, not a context built from it as in several sibling pages.
 * Failures are logged with the client host and answered with generated error text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests {
    public class GetDefinitionData : ConMasPage {

        public GetDefinitionData() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                DefinitionBiz biz = (DefinitionBiz)this.CreateBizInstance(typeof(DefinitionBiz));
                // If GetDefinition returns null, the ToString call throws and the general catch
                // answers with code -1.
                Response.Write(biz.GetDefinition(this, -1).ToString());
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
        private XElement MakeResultFromFile() {
            string path = this.Server.MapPath("./") + "..\\Files\\ConMasIReporter\\TestSample\\GetDefinitionData.xml";
            return XElement.Load(path);
        }
    }
}
