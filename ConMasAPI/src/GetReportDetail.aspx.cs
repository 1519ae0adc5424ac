/*
 * Serves one request: the base page load runs, a ReportDetailBiz builds a detail result from this
 * page, and its text is written to the response. Any exception is logged with the client host and
 * answered with generated error text.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
    public class GetReportDetail : ConMasPage {

        public GetReportDetail() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                base.Page_Load(sender, e);

                ReportDetailBiz biz = (ReportDetailBiz)this.CreateBizInstance(typeof(ReportDetailBiz));
                Response.Write(biz.GetDetail(this).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
                // Must stay above the catch for Exception, since C# rejects a specific catch after
                // a general one; a missing session is answered with code 5.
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
