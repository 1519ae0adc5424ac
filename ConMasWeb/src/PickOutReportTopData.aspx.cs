/*
 * Answers the report top-data inquiry without any terminal check in this page. The constructor
 * sets AuthenticAct to false before any page event runs. The work is done by a TopDetailInquiry
 * command built from the request, the connection manager and the auth manager, which
 * GeneralProcess.Execute runs against the request and response. The start and end of each request
 * are logged at debug level.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// PickOutReportTopData に対する概要の説明です
    /// </summary>
    public partial class PickOutReportTopData : ConMasPage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PickOutReportTopData()
        {
            // Set in the constructor so the flag is already in place when base.Page_Load runs.
            this.AuthenticAct = false;
        }

        /// <summary>
        /// ページの読み込み時に呼ばれる。無効な場合は何もせずに処理が終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Page_Load(object sender,EventArgs e)
        {
            try
            {
                Global.logger.Debug(Request.UserHostName + ": Start");
                base.Page_Load(sender, e);

                var commandName = new Wellarix.BrilaTra.API.Biz.InputReport.TopDetailInquiry(Request, connectionManager, AuthManager);
                GeneralProcess.Execute(Request, Response, commandName);
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                // Here the error element is passed to Response.Write directly rather than as a
                // ToString result.
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_NO_SESSION, "no session."));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_SERVER_ERROR, "server error."));
            }
            finally
            {
                // Logging the end in finally records it after success, an early exit or a handled
                // error.
                Global.logger.Debug(Request.UserHostName + ": End");
            }
        }
    }
}
