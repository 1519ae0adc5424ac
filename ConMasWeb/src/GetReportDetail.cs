/*
 * Writes a report's detail as XML produced by ReportDetailBiz.GetDetail, which receives this page.
 * The call runs only after the inherited load step and an ok terminal check.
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
	/// GetReportDetail
	/// </summary>
	public class GetReportDetail : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GetReportDetail() 
		{
            // Assigned in the constructor, so the value is in place before Page_Load or any other
            // page event.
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
				ReportDetailBiz bizObj = (ReportDetailBiz)CreateBizInstance(typeof(ReportDetailBiz));
				// ToString on the returned XElement gives indented XML text.
				this.Response.Write(bizObj.GetDetail(this).ToString());
				return;
			}
			catch (NoSessionException ex)
			{
				Global.logger.Error(this.Request.UserHostName, ex);
				this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
			}
			catch (Exception ex)
			{
				// Logged with the caller's host name; the client sees only the fixed server error
				// text, not the exception message.
				Global.logger.Error(this.Request.UserHostName, ex);
				this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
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
