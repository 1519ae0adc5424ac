/*
 * Lists custom masters by passing a ConMasHttpContext, built from the request and the user's info,
 * to CustomMasterBiz.GetCustomMasterList and writing the string form of the result as the
 * response. Any exception is logged with the caller's host name and returned as a generated error
 * document.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;

namespace ConMasAPI.Rests {
    public class GetMasterList : ConMasPage {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
				// Runs inside the try, so a session failure during setup still yields an error
				// body.
				base.Page_Load(sender, e);
                ConMasHttpContext conMasContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                CustomMasterBiz biz = (CustomMasterBiz)CreateBizInstance(typeof(CustomMasterBiz));
                Response.Write(biz.GetCustomMasterList(conMasContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                // A missing session is reported as NOSESSION_ERROR. This catch must remain first.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
            }
            catch (Exception ex)
            {
                // Anything else, including failures in the biz call, becomes APPLICATION_ERROR
                // with the full exception text.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
            }
        }
    }
}
