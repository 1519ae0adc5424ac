/*
 * Writes the voice grammar XML for a terminal that passes the terminal check. An AmiVoice business
 * object builds the grammar from the page itself, and its string form becomes the response.
 * Exceptions are logged and answered with no-session or server-error XML. MakeResultFromFile loads
 * a sample report list XML from disk.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Xml.Linq;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// GetVoiceGrammar に対する概要の説明です
    /// </summary>
    public partial class GetVoiceGrammar : ConMasPage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GetVoiceGrammar()
        {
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
                base.Page_Load(sender, e);
                if (AuthManager.CheckTerminal() != CommonConst.AuthResult.SUCCESS)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_UN_AUTH));
                    return;
                }

                // AmiVoice is given the page itself rather than a ConMasHttpContext, so it reads
                // the request and user from the page.
                AmiVoice biz = (AmiVoice)CreateBizInstance(typeof(AmiVoice));
                this.Response.Write(biz.GetVoiceGrammarXML(this).ToString());
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_NO_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_SERVER_ERROR, "server error.").ToString());
            }
        }

        private XElement MakeResultFromFile()
        {
            // The path is built the same way as in the other pages: the page folder, then one
            // level up into the sample files.
            string path = Server.MapPath(@"./") + @"..\Files\ConMasIReporter\TestSample\GetReportList.xml";
            return XElement.Load(path);
        }

    }
}
