/*
 * Returns the definition update list as XML to an authenticated terminal. Page_Load performs the
 * base setup and rejects a terminal that fails the check with an invalid-token error. Otherwise it
 * writes the element DefinitionBiz builds from this page. Exceptions are logged with the
 * requesting host name and become XML errors: invalid-session for NoSessionException and fatal for
 * anything else.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class GetDefinitionUpdateList : ConMasPage
    {
        public GetDefinitionUpdateList() : base()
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

                DefinitionBiz biz = (DefinitionBiz)CreateBizInstance(typeof(DefinitionBiz));
                // The page instance itself is passed to the business object, and the returned
                // element is written as text.
                Response.Write(biz.GetDefinitionUpdateList(this).ToString());
            }
            catch (NoSessionException nse)
            {
                Global.logger.Error(Request.UserHostName, nse);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_INVALID_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_FATAL, "server error.").ToString());
            }
        }

        private XElement MakeResultFromFile()
        {
            // debug
            const string FILE_NAME = "..\\Files\\ConMasIReporter\\TestSample\\GetDefinitionList.xml";
            string target = Server.MapPath("./") + FILE_NAME;
            return XElement.Load(target);
        }
    }
}
