using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.WebPage;

namespace ConMasWeb.Rests
{
    public class ApprovalTerminal : ConMasPage
    {
        protected override void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                Response.Write(new XElement("conmas", this.AuthManager.ApprovalTerminal()));
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                // A missing session returns error code 5; any other failure returns -1 so the
                // client can tell the two apart.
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
