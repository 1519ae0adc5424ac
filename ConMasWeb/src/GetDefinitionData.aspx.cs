/*
 * Returns definition data as XML from DefinitionBiz.GetDefinition, passing the page itself and -1.
 * The call runs only after the terminal check, which writes error code 3 on failure. Session loss
 * maps to code 5 and any other exception to code -1. MakeResultFromFile loads a sample XML file
 * from a path relative to the page's folder.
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
    public partial class GetDefinitionData : ConMasPage
    {
        public GetDefinitionData()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // Checked after base.Page_Load and before the biz is created; on failure only the
                // code 3 error is written.
                if (this.AuthManager.CheckTerminal() != Wellarix.BrilaTra.Auth.AuthManager.CheckResult.OK)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }

                DefinitionBiz biz = (DefinitionBiz)this.CreateBizInstance(typeof(DefinitionBiz));
                Response.Write(biz.GetDefinition(this, -1).ToString());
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
        /// The path joins the physical path of the current folder with a relative backslash path.
        /// XElement.Load throws if the file is missing or is not well-formed XML.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            String path = this.Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";

            return XElement.Load(path);
        }
    }
}
