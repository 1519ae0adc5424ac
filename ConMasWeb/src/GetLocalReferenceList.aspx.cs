/*
 * Returns the common library list as XML to an authenticated terminal. Page_Load runs the base
 * setup, checks the terminal, then writes the element that
 * LocalReferenceListBiz.GetCommonLibraryList builds from this page. NoSessionException becomes an
 * invalid-session error and any other exception a fatal one, both logged with the caller's host
 * name.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class GetLocalReferenceList : ConMasPage
    {
        public GetLocalReferenceList() : base()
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
                    // Returning here means no business object is created for a terminal that fails
                    // the check.
                    return;
                }

                LocalReferenceListBiz biz = (LocalReferenceListBiz)CreateBizInstance(typeof(LocalReferenceListBiz));
                // The list element is serialized with ToString and written without an explicit
                // content type.
                Response.Write(biz.GetCommonLibraryList(this).ToString());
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
            const string FILE_NAME = "..\\Files\\ConMasIReporter\\TestSample\\GetReportList.xml";
            string target = Server.MapPath("./") + FILE_NAME;
            return XElement.Load(target);
        }
    }
}
