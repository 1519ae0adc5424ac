/*
 * Answers one request by having a ReportLabelMasterBiz build a list from the HTTP context and
 * current user, then writing its text to the response. If any step throws, it logs the exception
 * and writes generated error text instead.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
	public class GetReportLabelMaster : ConMasPage {

		public GetReportLabelMaster() {
		}

		protected override void Page_Load(object sender, EventArgs e) {
			try {
				base.Page_Load(sender, e);

				ReportLabelMasterBiz biz = (ReportLabelMasterBiz)this.CreateBizInstance(typeof(ReportLabelMasterBiz));
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
            }
			catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
				Global.logger.Error(this.Request.UserHostName, sessionEx);
				Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
			}
			catch (Exception ex) {
				Global.logger.Error(this.Request.UserHostName, ex);
				// The error body holds ex.ToString(), which includes the message, any inner
				// exceptions and the stack trace.
				Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
			}
		}
	}
}
