/*
 * Creates a report from a definition's top part through ReportBiz.MakeReportFromDefinitionTop,
 * which receives this page, and writes the resulting XML. The constructor sets
 * DeleteCustomMasterSyncTerminal before the page lifecycle runs. Page_Load needs both the
 * inherited load step and an ok terminal check before the biz is made. A missing session gives
 * M0005 and any other failure gives M0099.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// MakeReport
	/// </summary>
	public class MakeReportFromDefinitionTop : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MakeReportFromDefinitionTop()
		{
            this.DeleteCustomMasterSyncTerminal = true;
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
                {
                    this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
                    return;
                }
                ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));
                // ToString turns the XElement result into indented XML text.
                this.Response.Write(bizObj.MakeReportFromDefinitionTop(this).ToString());
                return;
            }
            catch (NoSessionException ex)
            {
                // The NoSessionException catch comes before the general one, as C# requires for a
                // more specific exception type.
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
            }
        }
        #region MakeResultFromFile
        /// <summary>
        /// Reads a sample file whose path is built from MapPath.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            string myPath = this.Server.MapPath("./");
            myPath += @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";

            return XElement.Load(myPath);

        }
        #endregion
    }
}
