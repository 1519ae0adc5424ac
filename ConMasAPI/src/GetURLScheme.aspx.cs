/*
 * Returns the caller's URL scheme as XML. After the base page load, a conmas root element gets one
 * urlScheme child, whose text ConMasUtility builds from authentication parameters taken from the
 * connection manager and the signed-in user. Errors follow the shared pattern: they are logged by
 * host name, then answered with code 5 for a missing session or -1 otherwise, with the exception
 * text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;

using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;

namespace ConMasAPI.Rests
{
    public partial class GetURLScheme : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                AutoGenerateBiz bfUnit = (AutoGenerateBiz)base.CreateBizInstance(typeof(AutoGenerateBiz));
                ConMasHttpContext tmpContext = new ConMasHttpContext(this.Context, AuthManager.UserInfo);

                // The response body is this single element, shaped as
                // <conmas><urlScheme>…</urlScheme></conmas>.
                XElement Result = new XElement("conmas");

                // URL Scheme
                Result.Add(new XElement("urlScheme", ConMasUtility.GetUrlScheme(ConMasUtility.GetUrlSchemeAuthParam(connectionManager, AuthManager.UserInfo, true))));

                Response.Write(Result.ToString());
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
            }
        }
    }
}
