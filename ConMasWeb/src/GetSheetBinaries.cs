/*
 * Streams sheet binaries to the client. After the inherited load and an ok terminal check,
 * ReportBiz.GetSheetBinaries is given this page, and whatever it puts into the response is
 * flushed.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;

namespace ConMasWeb.Rests
{
    public class GetSheetBinaries : ConMasPage
    {
        public GetSheetBinaries()
        {
        }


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
                ReportBiz bizObj = (ReportBiz)CreateBizInstance(typeof(ReportBiz));

                // The page itself is passed in, and the reply is only what reaches Response during
                // this call.
                bizObj.GetSheetBinaries(this);
                Response.Flush();

                return;
            }
            catch (NoSessionException ex)
            {
                // Any NoSessionException, whether from the inherited load or from the biz call,
                // lands here and writes the M0005 error.
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
            }
        }
    }
}
