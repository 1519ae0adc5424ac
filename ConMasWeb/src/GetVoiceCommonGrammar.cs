/*
 * Returns the common voice grammar as XML. After the inherited load and an ok terminal check, a
 * biz object from CreateBizInstance builds it from this page. A missing session writes the M0005
 * error and any other failure writes M0099, both logged with the caller's host name.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System;

namespace ConMasWeb.Rests
{
    public class GetVoiceCommonGrammar : ConMasPage
    {
        public GetVoiceCommonGrammar()
        {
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
                // The cast needs CreateBizInstance to return that biz type or a subclass;
                // otherwise an InvalidCastException reaches the general catch and M0099 is
                // written.
                AmiVoice bizObj = (AmiVoice)CreateBizInstance(typeof(AmiVoice));

                this.Response.Write(bizObj.GetVoiceCommonGrammarXML(this).ToString());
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
        /// Uses fully qualified XML type names because this file has no System.Xml.Linq using. It
        /// loads a list sample file from a fixed relative path.
        /// </summary>
        private System.Xml.Linq.XElement MakeResultFromFile()
        {
            string myPath = this.Server.MapPath("./");
            myPath += @"..\Files\ConMasIReporter\TestSample\GetReportList.xml";

            return System.Xml.Linq.XElement.Load(myPath);

        }
        #endregion
    }
}
