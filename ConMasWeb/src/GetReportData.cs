/*
 * Returns report data as XML. Once the inherited load and the terminal check succeed, a ReportBiz
 * from CreateBizInstance receives the page itself, and its result is written as text.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// GetReportData
	/// </summary>
	public class GetReportData : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GetReportData()
		{
		}

		protected override void Page_Load(object sender, EventArgs e)
		{
			try
			{
				base.Page_Load(sender, e);

				// A failed check writes the M0003 error. Response.Write on an object writes its
				// string form, so no ToString is needed here.
				if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
				{
					this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
					return;
				}
				ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

				this.Response.Write(bizObj.GetReport(this).ToString());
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
		/// Reads an XML file from a fixed relative path under the folder that MapPath gives for the
		/// current page. XElement.Load throws if the file is absent or not well formed.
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
