/*
 * Writes report label definitions as XML for a caller with a session. base.Page_Load checks the
 * session, then ReportLabelDefinitionBiz builds the list from the request and the user, and its
 * string form goes to the response. Any failure is logged and answered in that same response with
 * an error code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests {
	/// <summary>
	/// Writes the label definitions of reports as XML.
	/// </summary>
	public class GetReportLabelDefinition : ConMasPage {

        public GetReportLabelDefinition() {
		}

		protected override void Page_Load(object sender, EventArgs e) {
			try {
				// This must run before AuthManager.UserInfo is read on the context line below.
				base.Page_Load(sender, e);

				ReportLabelDefinitionBiz biz = (ReportLabelDefinitionBiz)this.CreateBizInstance(typeof(ReportLabelDefinitionBiz));
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
            }
			catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
				Global.logger.Error(this.Request.UserHostName, sessionEx);
				// A lost session is logged under the host name before code 5 is written.
				Response.Write(CommonErrorGenerator.GenerateError(5, sessionEx.ToString()));
			}
			catch (Exception ex) {
				Global.logger.Error(this.Request.UserHostName, ex);
				// Code -1 with ex.ToString() covers every other failure, including a failed cast
				// at the biz line.
				Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
			}
		}
	}
}
