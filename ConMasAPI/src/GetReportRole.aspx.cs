/*
 * Serves one request by having a ReportRoleBiz build a list from the HTTP context and the current
 * user, then writing the list's text to the response. Any exception is logged with the client host
 * and answered with generated error text.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
    public class GetReportRole : ConMasPage {

        public GetReportRole() {
        }

        protected override void Page_Load(object sender, EventArgs e) {
            try {
                // Kept inside the try, so a failure in the base load is logged and answered like
                // any other.
                base.Page_Load(sender, e);

                ReportRoleBiz biz = (ReportRoleBiz)this.CreateBizInstance(typeof(ReportRoleBiz));
                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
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
