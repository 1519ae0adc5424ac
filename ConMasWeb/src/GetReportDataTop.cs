/*
 * Returns the top part of a report as XML through ReportBiz.GetReportTop, after the inherited load
 * and a terminal check. The constructor sets DeleteCustomMasterSyncTerminal before the page
 * lifecycle starts. Errors are never thrown to the client: a missing session gives the M0005 error
 * and anything else gives M0099, each logged with the caller's host name.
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
	/// GetReportDataTop
	/// </summary>
	public class GetReportDataTop : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GetReportDataTop() 
		{
            this.DeleteCustomMasterSyncTerminal = true;

        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // Only an ok result continues; any other check result writes M0003 and returns
                // before a biz object is made.
                if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
                {
                    this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
                    return;
                }
                ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

                this.Response.Write(bizObj.GetReportTop(this).ToString());
                return;
            }
            catch (NoSessionException ex)
            {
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
        /// Builds the path by appending a relative segment to the page folder from MapPath, then
        /// parses that whole file into an XElement.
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
