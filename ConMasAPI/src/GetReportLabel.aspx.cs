/*
 * Writes report labels as XML once the base page has checked the session, building the list from
 * the HTTP context and the current user. Any failure is logged and written as an error instead.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
	/// <summary>
	/// Writes report labels as XML.
	/// </summary>
	public class GetReportLabel : ConMasPage {

		public GetReportLabel() {
		}
		
		protected override void Page_Load(object sender, EventArgs e) {
			try {
				// This runs first, so a NoSessionException here skips building the list and is
				// answered with code 5.
				base.Page_Load(sender, e);

				ReportLabelBiz biz = (ReportLabelBiz)this.CreateBizInstance(typeof(ReportLabelBiz));
                // The context is built after the session check.
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
			}
			catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
				Global.logger.Error(this.Request.UserHostName, sessionEx);
				// Code 5 marks a lost session.
				Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
			}
			catch (Exception ex) {
				Global.logger.Error(this.Request.UserHostName, ex);
				// Code -1 covers every other exception, such as a failed cast or a failure in
				// GetList.
				Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
			}
		}
	}
}
