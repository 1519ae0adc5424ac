/*
 * Reports license information to an authenticated terminal as XML. After the terminal check, a new
 * LicenseManager is created and its XLicense content is placed under a root element named conmas.
 * That document is written as text, and errors are logged and returned as XML error documents.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;

using System.Xml.Linq;

namespace ConMasWeb.Rests
{
    public class GetLicense : ConMasPage
    {
        public GetLicense() : base()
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

                // A fresh manager is created for each request; nothing is kept on the page between
                // requests.
                LicenseManager license = new LicenseManager();

                // The conmas root gives the reply a single top-level element with the license
                // content inside it.
                XElement xele = new XElement("conmas");
                xele.Add(license.XLicense);
                Response.Write(xele.ToString());
                return;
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
    }
}
