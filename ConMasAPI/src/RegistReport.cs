/*
 * Registers reports by handing the page itself to ReportBiz.Regist and writing the result's text,
 * with failures logged by client host name and answered with error documents. A private helper
 * loads an XML file from a fixed path next to the site.
 */
using System;
using System.Xml.Linq;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistReport : ConMasPage
    {
        public RegistReport()
            : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                ReportBiz biz = (ReportBiz)this.CreateBizInstance(typeof(ReportBiz));
                // Regist takes the page object here, not a ConMasHttpContext, so it has direct
                // access to this page's request and response.
                Response.Write(biz.Regist(this).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(Wellarix.BrilaTra.Biz.ErrorCodes.E_NOSEESION, createEx.ToString()).ToString());
            }
            catch (Exception createEx)
            {
                Global.logger.Error(Request.UserHostName, createEx);
                Response.Write(CommonErrorGenerator.GenerateError(Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL, createEx.ToString()).ToString());
            }
        }

        private XElement MakeResultFromFile()
        {
            // MapPath("./") resolves to the physical folder of the current request, and the
            // relative part then climbs one level; XElement.Load throws if the file is missing or
            // not well-formed XML.
            String path = Server.MapPath("./") + "..\\Files\\ConMasIReporter\\TestSample\\RegistReport.xml";
            return XElement.Load(path);
        }
    }
}
