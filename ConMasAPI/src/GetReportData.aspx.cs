/*
 * Answers one request by running the base page load, having a ReportBiz build a report from this
 * page, and writing the report's text to the response. Exceptions are logged with the client host
 * and turned into generated error text: code 5 for NoSessionException, -1 for anything else.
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
    public class GetReportData : ConMasPage {

        public GetReportData() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                ReportBiz biz = (ReportBiz)this.CreateBizInstance(typeof(ReportBiz));
                Response.Write(biz.GetReport(this).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
                Global.logger.Error(this.Request.UserHostName, sessionEx);
                Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
            }
            catch (Exception ex) {
                // The general handler also covers failures while writing the result, such as a
                // null report whose ToString throws.
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
            }
        }
        private XElement MakeResultFromFile() {
            string path = this.Server.MapPath("./") + "..\\Files\\ConMasIReporter\\TestSample\\GetReportData.xml";
            return XElement.Load(path);
        }
    }
}
