/*
 * Unlocks a document. After the inherited load step and an ok terminal check, an UnlockDocumentBiz
 * built from the request, the connection manager and the auth manager performs the unlock, and its
 * result is written as text.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// UnlockDocument
	/// </summary>
	public class UnlockDocument : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UnlockDocument()
		{
		}

		protected override void Page_Load(object sender, EventArgs e)
		{
			try
			{
				base.Page_Load(sender, e);

				// Any check result other than ok writes M0003, and no unlock is attempted.
				if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
				{
					this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
					return;
				}
				// Built with new rather than CreateBizInstance, so the constructor receives the
				// request and the connection manager directly.
				UnlockDocumentBiz bizObj = new UnlockDocumentBiz(this.Request, connectionManager, this.AuthManager);
				this.Response.Write(bizObj.Unlock().ToString());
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
