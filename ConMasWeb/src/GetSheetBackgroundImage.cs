/*
 * Sends a sheet's background image as a PNG attachment. After the inherited load and an ok
 * terminal check, ReportBiz.GetBackgroundImage receives this page and its bytes are written as
 * binary. Errors are written as XML error text instead: M0005 for a missing session and M0099 for
 * anything else.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Xml.Linq;
using Wellarix.Standard;

namespace ConMasWeb.Rests
{
    public class GetSheetBackgroundImage : ConMasPage
    {
        public GetSheetBackgroundImage()
        {
        }


        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // Anything other than ok writes M0003 and stops before the biz is created.
                if (this.AuthManager.CheckTerminal() != AuthManager.CheckTerminalResult.ok)
                {
                    this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0003_INTERNAL_SERVER_ERROR));
                    return;
                }
                ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

                byte[] result = bizObj.GetBackgroundImage(this);
                // The reply is always labelled image/png with the name background.png, whatever
                // bytes GetBackgroundImage returns.
                this.Response.ContentType = "image/png";
                this.Response.AddHeader("Content-Disposition", "attachment; filename=background.png");
                this.Response.BinaryWrite(result);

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
        #region MakeResultFromFile
        /// <summary>
        /// Parses a sample XML file at a fixed relative path under the mapped page folder.
        /// </summary>
        private XElement MakeResultFromFile()
        {
            string myPath = this.Server.MapPath("./");
            myPath += @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";

            return XElement.Load(myPath);

        }
        #endregion
    }
}
