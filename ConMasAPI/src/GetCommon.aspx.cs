/*
 * Serves one request by having a CommonBiz build a list from the HTTP context and current user,
 * then writing its text to the response; if any step throws, generated error text is written
 * instead.
 */
using System;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;

namespace ConMasAPI.Rests {
	public class GetCommon : ConMasPage {

		public GetCommon() {
		}

		protected override void Page_Load(object sender, EventArgs e) {
			try {
				base.Page_Load(sender, e);

				CommonBiz biz = (CommonBiz)this.CreateBizInstance(typeof(CommonBiz));

                ConMasHttpContext context = new ConMasHttpContext(Context, this.AuthManager.UserInfo);
                Response.Write(biz.GetList(context).ToString());
			}
            catch (Wellarix.Standard.Auth.NoSessionException sessionEx) {
                // A lost session is logged, then answered with code 5. This handler must stay
                // above the general one, since C# rejects a specific catch placed after catch
                // (Exception).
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
