/*
 * Answers one request: after the base page load, a ReportReferenceBiz builds a list from the HTTP
 * context and current user, and the list's text goes to the response. Exceptions are logged and
 * answered with generated error text.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
	public class GetReportReference : ConMasPage {

		public GetReportReference() {
		}
		
		protected override void Page_Load(object sender, EventArgs e) {
			try {
				base.Page_Load(sender, e);

				ReportReferenceBiz biz = (ReportReferenceBiz)this.CreateBizInstance(typeof(ReportReferenceBiz));
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
            }
			catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
				// Logged with the client host first, then answered with code 5 rather than the -1
				// used for other failures.
				Global.logger.Error(this.Request.UserHostName, sessionEx);
				Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
			}
			catch (Exception ex) {
				Global.logger.Error(this.Request.UserHostName, ex);
				Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
			}
		}
	}
}
