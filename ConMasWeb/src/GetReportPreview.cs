/*
 * Runs the inherited load step and creates a ReportBiz through CreateBizInstance, with no terminal
 * check. The success path writes nothing itself, while a missing session or any other failure
 * writes the M0005 or M0099 error XML after logging the host name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// GetReportPreview の概要の説明です
    /// </summary>
    public class GetReportPreview : ConMasPage
    {
       
        #region Page_Load
       

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

            }
            catch (NoSessionException ex)
            {
                // The NoSessionException catch has to come before the general one, because C#
                // rejects a catch clause that an earlier one already covers.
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
        /// Reads a preview sample XML file from a path relative to the page's mapped folder.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            string myPath = this.Server.MapPath("./");
            myPath += @"..\Files\ConMasIReporter\TestSample\GetReportPreview.xml";

            return XElement.Load(myPath);

        }
        #endregion
    }
}
