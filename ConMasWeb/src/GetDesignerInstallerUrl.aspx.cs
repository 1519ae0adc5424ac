/*
 * Answers with a conmas XML element holding a url child, whose value ConMasUtility computes from
 * the appLanguage parameter and the request URL. No terminal check is made. Errors are returned
 * with the exception's own message: code 5 for no session and code -1 otherwise.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;
using System.Xml.Linq;

namespace ConMasWeb.Rests
{
    public partial class GetDesignerInstallerUrl : ConMasPage
    {
        public GetDesignerInstallerUrl()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // Request.Params looks through the query string, form, cookies and server
                // variables. A missing appLanguage yields null and is passed on unchanged.
                string appLanguage = Request.Params["appLanguage"];

                string url = ConMasUtility.GetDesignerInstallerUrl(appLanguage, Request.Url);
                // Response.Write takes the XElement as an object and writes its ToString output,
                // which is the serialized XML.
                Response.Write(new XElement("conmas", new XElement("url", url)));
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                // The error message here carries only the exception message, without the
                // stack trace.
                Response.Write(CommonErrorGenerator.GenerateError(5, ex.Message).ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.Message).ToString());
            }
        }
    }
}
