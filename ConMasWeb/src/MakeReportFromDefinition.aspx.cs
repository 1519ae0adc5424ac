/*
 * Answers a request to build a report from a definition: it checks the terminal, lets ReportBiz
 * build the result from this page, and writes that result as text. Errors are logged with the
 * client host name and answered with code 5 for no session or -1 for anything else.
 */
using System;
using System.Xml.Linq;


namespace ConMasWeb.Rests
{
    /// <summary>
    /// MakeReportFromDefinition の概要の説明です。
    /// </summary>

    public class MakeReportFromDefinition : Wellarix.BrilaTra.WebPage.ConMasPage
    {
        public MakeReportFromDefinition()
        {
        }

        protected override void Page_Load(System.Object sender, System.EventArgs e)
        {

            try
            {

                base.Page_Load(sender, e);

                // Any result other than OK stops the request here with error code 3, before a
                // ReportBiz is created.
                if ((int)AuthManager.CheckTerminal() != (int)Wellarix.BrilaTra.Auth.AuthManager.AUTH_TERMINAL.OK)
                {
                    Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError(3));
                    return;
                }

                Wellarix.BrilaTra.Biz.ReportBiz biz = (Wellarix.BrilaTra.Biz.ReportBiz)CreateBizInstance(typeof(Wellarix.BrilaTra.Biz.ReportBiz));

                Response.Write(biz.MakeReportFromDefinition(this).ToString());

            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError(5, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError(-1, "server error.").ToString());
            }
        }

        private XElement MakeResultFromFile()
        {
            // Loads a fixed sample XML file from one folder above this page's folder;
            // XElement.Load throws if the file is absent.
            string filePath = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";
            return XElement.Load(filePath);
        }
    }
}
