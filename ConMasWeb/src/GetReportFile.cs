/*
 * Downloads a report file. After the inherited load and a terminal check,
 * DownloadReportBiz.DownloadFile gets a context built from the HttpContext and the user info, and
 * the type of the returned object picks the reply. An XElement is sent as text/xml, a byte array
 * as an attachment with the biz's content type and file name, and any other type as an M0099
 * error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// GetReportFile
	/// </summary>
	public class GetReportFile : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GetReportFile()
		{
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
				DownloadReportBiz bizObj = (DownloadReportBiz)CreateBizInstance(typeof(DownloadReportBiz));

				// The context wraps the current HttpContext together with the caller's user info.
				ConMasHttpContext context = new ConMasHttpContext(Context, AuthManager.UserInfo);
				object fileObj = bizObj.DownloadFile(context);

				// Compares exact runtime types. A null result throws here and is answered by the
				// general catch with M0099.
				if (fileObj.GetType() == typeof(XElement))
				{
					this.Response.ContentType = "text/xml";
					this.Response.Write(((XElement)fileObj).ToString());
				}
				else if (fileObj.GetType() == typeof(byte[]))
				{
					this.Response.ContentType = bizObj.FileContentType;
					// The file name is escaped so that characters outside the header's allowed
					// set, such as spaces or non-ASCII letters, become percent-escapes.
					this.Response.AddHeader("Content-Disposition", "attachment; filename=" + RFC3986Uri.EscapeDataString(bizObj.FileGetName));

					this.Response.BinaryWrite((byte[])fileObj);
					// Flush sends the buffered binary to the client at once.
					this.Response.Flush();
				}
				else
				{
					this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, (new Exception("empty")).ToString()).ToString());
				}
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
	}
}
