/*
 * Answers one request by running the base page load, then having a DefinitionListBiz build a list
 * from this page and writing the list's text to the response. The page itself goes to the biz
 * rather than a context built from it. Any exception is logged with the client host and answered
 * with generated error text: code 5 for a missing session, -1 otherwise.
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
    public class GetDefinitionList : ConMasPage {

        public GetDefinitionList() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                DefinitionListBiz biz = (DefinitionListBiz)this.CreateBizInstance(typeof(DefinitionListBiz));
                // A null result would make ToString throw, which lands in the general catch as
                // code -1.
                Response.Write(biz.GetList(this).ToString());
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
            string path = this.Server.MapPath("./") + "..\\Files\\ConMasIReporter\\TestSample\\GetDefinitionList.xml";
            return XElement.Load(path);
        }
    }
}
