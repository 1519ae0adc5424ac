/*
 * Registers a definition by handing this page to DefinitionBiz.Regist and writing the string form
 * of the returned result. Failures are logged with the caller's host name and answered with a
 * generated error: code 5 for NoSessionException, -1 for any other exception.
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
    public partial class RegistDefinition : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                DefinitionBiz bfUnit = (DefinitionBiz)base.CreateBizInstance(typeof(DefinitionBiz));
                Response.Write(bfUnit.Regist(this).ToString());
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
            // Builds a path from the page directory up one level into the Files folder and parses
            // that sample file; XElement.Load throws if it is absent.
            string path = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\RegistDefinition.xml";
            return XElement.Load(path);
        }
        #endregion
    }
}
