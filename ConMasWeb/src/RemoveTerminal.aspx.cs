/*
 * Removes the calling terminal through AuthManager and writes the result inside a conmas root
 * element. No terminal check and no constructor come before the removal. Exceptions are logged and
 * answered with no-session or server-error XML.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Xml.Linq;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// RemoveTerminal に対する概要の説明です
    /// </summary>
    public partial class RemoveTerminal : ConMasPage
    {

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // The value returned by RemoveTerminal becomes the content of the conmas element,
                // which Response.Write serializes through ToString.
                this.Response.Write(new XElement("conmas",AuthManager.RemoveTerminal()));
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_NO_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_SERVER_ERROR, "server error.").ToString());
            }
        }
    }
}
