/*
 * Returns a report's free-draw sheet after the terminal check. ReportFreeDrawSheetBiz is executed
 * and its result is written either as an XML body or as binary file data with the file's content
 * type and disposition header. A failed check writes code 3, a missing session code 5 and any
 * other exception code -1.
 */
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ConMasWeb.Rests
{
    public partial class GetReportFreeDrawSheet : ConMasPage
    {
        public GetReportFreeDrawSheet()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (this.AuthManager.CheckTerminal() != Wellarix.BrilaTra.Auth.AuthManager.CheckResult.OK)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }

                // Built with Activator.CreateInstance from the request, connectionManager and
                // AuthManager; a constructor mismatch raises MissingMethodException, reported as
                // code -1.
                ReportFreeDrawSheetBiz biz = (ReportFreeDrawSheetBiz)System.Activator.CreateInstance(typeof(ReportFreeDrawSheetBiz), new Object[] { this.Request, this.connectionManager, this.AuthManager });

                ApiResult result = biz.Execute();

                // Only ResultXml and ResultFile are handled. Any other result type leaves the
                // response body empty.
                if (result is ResultXml)
                {
                    ResultXml resultXml = result as ResultXml;
                    Response.Write(resultXml.ResponseBody);
                }
                else if (result is ResultFile)
                {
                    // Only the Data byte array is sent here, whatever the ResopnseMode of the
                    // file, so a file result must carry its content in Data.
                    ResultFile resultFile = result as ResultFile;

                    Response.ContentType = resultFile.ContentType;
                    Response.AppendHeader("Content-Disposition", resultFile.ContentDisposition);
                    Response.BinaryWrite(resultFile.Data);
                }
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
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
