/*
 * Serves a report-view download. DownloadReportViewBiz.DownloadCsv receives a ConMasHttpContext
 * for the current request and user, and the response body is written only when the call returns an
 * XElement. A session error or any other exception is logged with the caller's host name and
 * answered with an error document.
 */
using System;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;
using System.Xml.Linq;

namespace ConMasAPI.Rests
{
    public class DownloadReportViewCsv : ConMasPage
    {
        public DownloadReportViewCsv()
        {

        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {

                base.Page_Load(sender, e);
                DownloadReportViewBiz biz = (DownloadReportViewBiz)CreateBizInstance(typeof(DownloadReportViewBiz));
                ConMasHttpContext conMasHttpContext = new ConMasHttpContext(this.Context, base.AuthManager.UserInfo);

                Object result = biz.DownloadCsv(conMasHttpContext);
                // This compares the exact runtime type, so a result of any other type leaves the
                // body empty. A null result throws here and is answered through the generic
                // handler.
                if (result.GetType() == typeof(System.Xml.Linq.XElement))
                {   
                   Response.Write(((System.Xml.Linq.XElement)result).ToString());
                }

            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_AUTH_ERROR_SESSION_UNAUTHORIZED, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_DEFAULT_ERROR_OUTPUT_TO_CLIENT, ex.ToString()));
            }

        }


    }
}
