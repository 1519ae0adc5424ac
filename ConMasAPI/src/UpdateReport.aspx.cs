/*
 * Updates a report through UpdateReportBiz.Generate, given a ConMasHttpContext built from the
 * request and the user's info, and writes the string form of the result as the response body.
 * Exceptions are logged with the client host name and returned as a generated error document.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;

namespace ConMasAPI.Rests {
    public class UpdateReport : ConMasPage {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
				// Kept inside the try, so a failure during page setup gets the same error
				// handling.
				base.Page_Load(sender, e);
			
                UpdateReportBiz biz = (UpdateReportBiz)CreateBizInstance(typeof(UpdateReportBiz));
                ConMasHttpContext conMasContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                Response.Write(biz.Generate(conMasContext).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                // This catch stays ahead of the general one, as C# requires.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
            }
            catch (Exception ex)
            {
                // Any other failure, including one from Generate, is reported as APPLICATION_ERROR
                // with the full exception text.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
            }
        }
    }
}
