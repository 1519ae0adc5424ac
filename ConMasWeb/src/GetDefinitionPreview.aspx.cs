/*
 * Runs the base page load and creates a DefinitionBiz through CreateBizInstance, with no terminal
 * check. Exceptions are logged with the client host name and answered with code 5 for no session
 * or code -1 otherwise. MakeResultFromFile loads a sample preview XML file from a path relative to
 * the page's folder.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace ConMasWeb.Rests
{
    public partial class GetDefinitionPreview : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // CreateBizInstance returns an object, so the cast to DefinitionBiz throws if it
                // returns another type, and that ends as code -1.
                DefinitionBiz biz = (DefinitionBiz)this.CreateBizInstance(typeof(DefinitionBiz));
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

        /// <summary>
        /// XElement.Load throws if the file is missing or is not well-formed XML.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            String path = this.Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\GetDefinitionPreview.xml";

            return XElement.Load(path);
        }
    }
}
