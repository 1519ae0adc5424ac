/*
 * Locks a definition by handing the page itself to DefinitionBiz.Lock, not a ConMasHttpContext,
 * and writes the string form of the returned value. Errors are logged by host name and answered
 * with code 5 for a missing session or -1 otherwise.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;

namespace ConMasAPI.Rests
{
    public partial class LockDefinition : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                DefinitionBiz bfUnit = (DefinitionBiz)base.CreateBizInstance(typeof(DefinitionBiz));
                Response.Write(bfUnit.Lock(this).ToString());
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

        #region [TEST]
        /// <summary>
        /// TEST用XML作成
        /// </summary>
        /// <returns></returns>
        private XElement MakeResultFromFile()
        {
            // Server.MapPath("./") maps the directory of the current request, so the path climbs
            // one level to the Files folder and loads a fixed sample XML document from there.
            string path = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\LockDefinition.xml";
            return XElement.Load(path);
        }
        #endregion
    }
}
