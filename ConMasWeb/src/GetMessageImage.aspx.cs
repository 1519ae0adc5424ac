/*
 * Returns the image attached to a message, for a terminal that passes the terminal check.
 * MessageBiz gets the request context and a file name passed by ref, which it may replace. An
 * XElement result is written as XML, and any other result as raw bytes under that file name. A
 * null result is answered with a key-value error. Exceptions are logged and answered with
 * no-session or server-error XML.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Xml.Linq;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// GetMessageImage に対する概要の説明です
    /// </summary>
    public partial class GetMessageImage : ConMasPage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GetMessageImage()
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

                ConMasHttpContext context = new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                MessageBiz biz = (MessageBiz)CreateBizInstance(typeof(MessageBiz));
                // "image" is only the default attachment name; whatever value the business call
                // leaves here after the ref call goes into Content-Disposition.
                string imageName = "image";
                object obj=biz.GetMessageImage(context,ref imageName);
                // Unlike the custom menu page, a null result is answered directly with a key-value
                // error instead of being thrown.
                if (obj == null)
                {
                    Response.ContentType = "text/xml";
                    Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_KEY_VALUE_ERROR).ToString());
                    return;
                }
                if (obj.GetType().Name == "XElement")
                {
                    Response.ContentType = "text/xml";
                    Response.Write(obj.ToString());
                }
                else
                {
                    // Non-XML results are cast straight to a byte array and written unchanged.
                    Response.ContentType = "image";
                    Response.AddHeader("Content-Disposition", "attachment; filename="+imageName);
                    Response.BinaryWrite((byte[])obj);
                }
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
            // MapPath("./") resolves the page's folder, and the relative part climbs one level to
            // a Files folder holding a sample report detail XML.
            string path = Server.MapPath(@"./") + @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";
            return XElement.Load(path);
        }

    }
}
