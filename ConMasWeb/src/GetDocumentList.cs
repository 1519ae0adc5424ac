/*
 * Answers a document-list request with XML text. After the inherited load step and a terminal
 * check pass, a DocumentListBiz built from the request, the connection manager and the auth
 * manager produces the list. Every failure is written as a generated error instead of a thrown
 * exception.
 */
using System;
using System.Web;
using System.Web.UI;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.Standard;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// GetDocumentList
	/// </summary>
	public class GetDocumentList : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GetDocumentList()
		{
			// Set in the constructor, so the flag already holds before any page event runs.
			this.DeleteCustomMasterSyncTerminal = true;
		}
		#region Page_Load


		protected override void Page_Load(object sender, EventArgs e)
		{
			try
			{
				base.Page_Load(sender, e);

				// Any result other than ok ends the request with the M0003 error, and the biz
				// object is never created.
				if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
				{
					this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
					return;
				}
				DocumentListBiz bizObj = new DocumentListBiz(this.Request, connectionManager, this.AuthManager);
				this.Response.Write(bizObj.GetDocumentList().ToString());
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
        #endregion
    }
}
