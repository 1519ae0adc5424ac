using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.API.Biz.Schedule;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class DownloadReportList : ConMasPage
    {
        /// <summary>
        /// Login is checked on this endpoint; the flag set to true would skip the check.
        /// </summary>
        public DownloadReportList() : base() { this.AuthenticAct = false; } // false:ログインチェックする、true:ログインチェックしない

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Global.logger.Debug(Request.UserHostName + ": Start");

                base.Page_Load(sender, e);


                //ダウンロード用帳票リスト取得のサービスをコール
                ReportListForDownload service = new ReportListForDownload(this.Request, this.connectionManager, this.AuthManager, Session);
                // The service's own response is written by GeneralProcess; any exception thrown by
                // it is reported as error XML instead.
                GeneralProcess.Execute(Request, Response, service);
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                // A missing session returns error code 5 and any other failure returns -1,
                // matching the other service endpoints.
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session."));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error."));
            }
            finally
            {
                // Logged in finally, so each request's end is recorded even after an error.
                Global.logger.Debug(Request.UserHostName + ": End");
            }
        }
    }
}
