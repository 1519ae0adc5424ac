/*
 * Creates a report from a definition by passing this page to ReportBiz.MakeReportFromDefinition
 * and writing the string form of its result. The base page load runs first inside the try, so a
 * NoSessionException there is answered with code 5 and any other failure with code -1, each logged
 * with the caller's host name.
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
    public partial class MakeReportFromDefinition : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                ReportBiz bfUnit = (ReportBiz)base.CreateBizInstance(typeof(ReportBiz));
                Response.Write(bfUnit.MakeReportFromDefinition(this).ToString());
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
            // Loads a fixed sample XML document from the Files folder one level above the page
            // directory.
            string path = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\MakeReportFromDefinition.xml";
            return XElement.Load(path);
        }
        #endregion
    }
}
