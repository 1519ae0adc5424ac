/*
 * Serves one request: the base page load runs, a DefinitionDetailBiz builds a detail result from
 * this page, and the result's text is written to the response. Exceptions are logged against the
 * client host and replaced by generated error text, with code 5 for NoSessionException and -1 for
 * everything else.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
    public class GetDefinitionDetail : ConMasPage {

        public GetDefinitionDetail() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                // The cast throws InvalidCastException if CreateBizInstance hands back another
                // type; the general catch then replies with -1.
                DefinitionDetailBiz biz = (DefinitionDetailBiz)this.CreateBizInstance(typeof(DefinitionDetailBiz));
                Response.Write(biz.GetDetail(this).ToString());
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
        private System.Xml.Linq.XElement MakeResultFromFile() {
            string path = this.Server.MapPath("./") + "..\\Files\\ConMasIReporter\\TestSample\\GetDefinitionList.xml";
            return System.Xml.Linq.XElement.Load(path);
        }
    }
}
