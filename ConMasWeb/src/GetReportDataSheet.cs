/*
 * Serves one report sheet as XML in three steps: the inherited load, the terminal check, then
 * ReportBiz.GetReportSheet on this page. A lost session and other failures are each mapped to
 * their own error XML.
 */
using System;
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
	/// GetReportDataSheet
	/// </summary>
	public class GetReportDataSheet : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GetReportDataSheet() : base()
		{
		}

		protected override void Page_Load(object sender, EventArgs e)
		{
			try
			{
				// Called inside the try, so a NoSessionException from the inherited load is
				// reported as the no-session error rather than as a server error.
				base.Page_Load(sender, e);

				if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
				{
					this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
					return;
				}
				ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

				this.Response.Write(bizObj.GetReportSheet(this).ToString());
				return;
			}
			catch (NoSessionException ex)
			{
				Global.logger.Error(this.Request.UserHostName, ex);
				// This catch must come before the general Exception catch, because C# rejects a
				// specific catch clause that follows a general one.
				this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR , "no session.").ToString());
			}
			catch (Exception ex)
			{
				Global.logger.Error(this.Request.UserHostName, ex);
				this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR , "server error.").ToString());
			}
		}
        #region MakeResultFromFile
        private XElement MakeResultFromFile()
		{
			string myPath = this.Server.MapPath("./");
			myPath += @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";

			return XElement.Load(myPath);

		}
		#endregion
	}
}
