/*
 * Unlocks a report by handing this page object to ReportBiz.Unlock and writing the string form of
 * its result as the response body. Errors are logged with the caller's host name and turned into a
 * generated error document. A private helper can load an XML document from a fixed file under the
 * site's Files folder.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Xml.Linq;

namespace ConMasAPI.Rests {
    public class UnlockReport : ConMasPage {
        protected override void Page_Load(object sender, EventArgs e) {
            try {
                // Inside the try, so setup failures are reported like any other.
                base.Page_Load(sender, e);

                var biz = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

                Response.Write(biz.Unlock(this).ToString());
            } catch (Wellarix.Standard.Auth.NoSessionException ex) {
                // A missing session maps to NOSESSION_ERROR. This catch must stay first.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
            } catch (Exception ex) {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
            }
        }

        /// <summary>
        /// The path is the request folder from MapPath("./") followed by a relative part that goes
        /// up one level. XElement.Load throws when the file is missing or its XML is malformed.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            string SourceFile = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\UnlockReport.xml";

            return XElement.Load(SourceFile);
        }
    }
}
