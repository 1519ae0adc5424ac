/*
 * Serves one request: a DefinitionLabelMasterBiz builds a list from the HTTP context and current
 * user after the base page load. The list's text is written to the response, or generated error
 * text if anything throws.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
	public class GetDefinitionLabelMaster : ConMasPage {

		public GetDefinitionLabelMaster() {
		}

		protected override void Page_Load(object sender, EventArgs e) {
			try {
				base.Page_Load(sender, e);

				DefinitionLabelMasterBiz biz = (DefinitionLabelMasterBiz)this.CreateBizInstance(typeof(DefinitionLabelMasterBiz));
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
			}
			catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
				// Logged with the client host, then answered with code 5, which differs from the
				// -1 used for every other failure.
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
