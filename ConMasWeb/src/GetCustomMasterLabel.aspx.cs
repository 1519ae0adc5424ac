/*
 * Returns the custom master label list as XML to an authenticated terminal. After the base setup
 * and terminal check, Page_Load wraps the HTTP context and the user's info in a ConMasHttpContext.
 * It hands that context to CustomMasterBiz and writes the returned element as text. Failures
 * become logged XML error responses.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class GetCustomMasterLabel : ConMasPage
    {
        public GetCustomMasterLabel() : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // 端末認証チェック
                if (AuthManager.CheckTerminal() != this.ERROR_SUCCESS)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(this.ERROR_INVALID_TOKEN));
                    return;
                }

                CustomMasterBiz biz = (CustomMasterBiz)CreateBizInstance(typeof(CustomMasterBiz));
                // Built only after the terminal check passes, so AuthManager.UserInfo is read for
                // a terminal that was accepted.
                ConMasHttpContext context = new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                XElement rslt = biz.GetCustomMasterLabelList(context);
                Response.Write(rslt.ToString());
            }
            catch (NoSessionException nse)
            {
                Global.logger.Error(Request.UserHostName, nse);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_INVALID_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                // Any other exception, including one from the business call, yields a generic
                // server error; the detail stays in the log.
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_FATAL, "server error.").ToString());
            }
        }
    }
}
