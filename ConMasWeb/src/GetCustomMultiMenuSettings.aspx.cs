/*
 * Returns the custom multi-menu settings for the calling terminal's user, either as XML or as a
 * zip file download. After the base page load the terminal check must pass, or only error code 3
 * is written. CustomMultiMenuBiz then receives a ConMasHttpContext built from the HTTP context and
 * the AuthManager's user info. A NoSessionException gives code 5, and any other failure, including
 * a null result, gives code -1.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using log4net;

namespace ConMasWeb.Rests
{
    public partial class GetCustomMultiMenuSettings : ConMasPage
    {
        /// <summary>
        /// Logger named after this type, used only for the debug trace in Page_Load; errors are
        /// written to Global.logger.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public GetCustomMultiMenuSettings()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // The terminal is checked before any biz work. The early return leaves the code 3
                // error as the whole response.
                if (this.AuthManager.CheckTerminal() != Wellarix.BrilaTra.Auth.AuthManager.CheckResult.OK)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }

                logger.Debug("★☆★ 2018.08.02 Page_Load started.");
                CustomMultiMenuBiz biz = (CustomMultiMenuBiz)this.CreateBizInstance(typeof(CustomMultiMenuBiz));

                ConMasHttpContext context = new ConMasHttpContext(this.Context, this.AuthManager.UserInfo);
                object obj = biz.GetCustomMultiMenuSettings(context);

                // A null result is turned into an exception, so the general catch answers with
                // code -1.
                if (obj == null)
                {
                    throw new Exception("Error : Nothing data.");
                }

                // The branch is chosen by runtime type name: an XElement is written as XML text.
                // Anything else is cast to String and streamed from that file path as
                // customMenu.zip, so a non-string result throws InvalidCastException and ends as
                // code -1.
                if (obj.GetType().Name == "XElement")
                {
                    Response.ContentType = "text/xml";
                    Response.Write(obj.ToString());
                }
                else
                {
                    Response.ContentType = "application/octet-stream";
                    Response.AddHeader("Content-Disposition", "attachment; filename=customMenu.zip");
                    Response.WriteFile((String)obj);
                }
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error.").ToString());
            }
        }
    }
}
