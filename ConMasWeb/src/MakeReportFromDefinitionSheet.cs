/*
 * Creates a report from a definition sheet. After the inherited load step and an ok terminal
 * check, ReportBiz.MakeReportFromDefinitionSheet receives this page and its XML result is written
 * as text. Errors are logged and answered with generated error XML.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.Standard;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// MakeReport
	/// </summary>
	public class MakeReportFromDefinitionSheet : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MakeReportFromDefinitionSheet()
		{
		}

		protected override void Page_Load(object sender, EventArgs e)
		{
			try
			{
				base.Page_Load(sender, e);

				// Any result other than ok writes M0003 and returns, so no report is made.
				if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
				{
					this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
					return;
				}
				ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));
				this.Response.Write(bizObj.MakeReportFromDefinitionSheet(this).ToString());
				return;
			}
			catch (NoSessionException ex)
			{
				Global.logger.Error(this.Request.UserHostName, ex);
				// Reached by a NoSessionException from either the inherited load or the biz call.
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
        /// Loads a sample XML file from a path relative to the page's mapped folder.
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
