/*
 * Returns the report list as XML. The inherited load runs, the terminal check must return ok, and
 * then ReportListBiz.GetList gets this page and its XElement result is written as text. Any
 * NoSessionException maps to M0005 with "no session.", and every other exception maps to M0099
 * with "server error.", each after the host name is logged.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// GetReportList
    /// </summary>
    public class GetReportList : ConMasPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GetReportList()
        {
            // Set in the constructor, so it already holds when the page events run.
            this.DeleteCustomMasterSyncTerminal = true;
        }

        #region Page_Load


        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
                {
                    this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
                    return;
                }
                // CreateBizInstance does not return ReportListBiz as its static type, so the cast
                // is needed to call GetList.
                ReportListBiz bizObj = (ReportListBiz)CreateBizInstance(typeof(ReportListBiz));

                this.Response.Write(bizObj.GetList(this).ToString());
                return;
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
            }
        }
        #endregion
        #region MakeResultFromFile
        /// <summary>
        /// Loads a list sample from a fixed relative path under the page's mapped folder; a missing
        /// file makes XElement.Load throw.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            string myPath = this.Server.MapPath("./");
            myPath += @"..\Files\ConMasIReporter\TestSample\GetReportList.xml";

            return XElement.Load(myPath);

        }
        #endregion
    }


}
