/*
 * Registers a user sign through UserSignBiz.Regist, given a ConMasHttpContext made from this
 * page's context and the user's info, and writes the string form of the result as the response.
 * Exceptions are logged with the client host name and returned as a generated error document.
 * NoSessionException is named through its using directive rather than by its full name.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;

namespace ConMasAPI.Rests
{
    public class RegistUserSign : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs inside the try, so a failure during setup, a missing session included, is
                // answered with an error body.
                base.Page_Load(sender, e);

                UserSignBiz biz = (UserSignBiz)CreateBizInstance(typeof(UserSignBiz));
                ConMasHttpContext conMasContext = new ConMasHttpContext(this.Context, AuthManager.UserInfo);

                Response.Write(biz.Regist(conMasContext).ToString());
            }
            catch (NoSessionException ex)
            {
                // This catch stays ahead of the one for Exception, as C# requires.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
            }
            catch (Exception ex)
            {
                // Any other failure is reported as APPLICATION_ERROR with the full exception text.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
            }
        }
    }
}
