/*
 * Locks a workflow by calling LockWorkflow through the ReportBase type on a ReportBiz instance,
 * with this page as the argument, and writes the string form of the result. Errors are logged with
 * the caller's host name and answered with code 5 for a missing session or -1 for anything else.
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
    public partial class LockWorkflow : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                ReportBiz bfUnit = (ReportBiz)base.CreateBizInstance(typeof(ReportBiz));
                // The static type ReportBase decides which LockWorkflow is bound. A non-override
                // member of the same name declared on ReportBiz would not be reached through this
                // call.
                Response.Write(((ReportBase)bfUnit).LockWorkflow(this).ToString());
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
            string path = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\LockWorkflow.xml";
            return XElement.Load(path);
        }
        #endregion
    }
}
