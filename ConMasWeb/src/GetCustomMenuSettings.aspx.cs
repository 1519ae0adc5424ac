/*
 * Serves the custom menu settings to a terminal that passes the terminal check. CustomMenuBiz
 * receives a context built from the HTTP context and the signed-in user. Its result is either an
 * XElement written as text/xml, or a file path whose file is streamed as a zip attachment. Every
 * failure is logged with the client host and answered with an XML error body, and a missing
 * session gets its own status.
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
    /// GetCustomMenuSettings に対する概要の説明です
    /// </summary>
    public partial class GetCustomMenuSettings : ConMasPage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GetCustomMenuSettings()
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
                // Only SUCCESS goes on; any other result writes the unauthorized error and returns
                // before a business object is created.
                if (AuthManager.CheckTerminal() != CommonConst.AuthResult.SUCCESS)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_UN_AUTH));
                    return;
                }
                CustomMenuBiz biz = (CustomMenuBiz)CreateBizInstance(typeof(CustomMenuBiz));

                ConMasHttpContext context = new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                // The result is typed as object because it may be either an XElement or a path
                // string.
                object obj=biz.GetCustomMenuSettings(context);

                // A null result is turned into an exception so that the general catch below
                // answers it with the server error status.
                if (obj == null) throw new Exception("Error : Nothing data.");

                // The match is on the runtime type's simple name; any other result is cast to
                // string and used as a server file path.
                if (obj.GetType().Name == "XElement")
                {
                    Response.ContentType = "text/xml";
                    Response.Write(obj.ToString());
                }
                else
                {
                    Response.ContentType = "application/octet-stream";
                    Response.AddHeader("Content-Disposition", "attachment; filename=customMenu.zip");
                    // WriteFile sends the contents of the file at that path as the response body.
                    Response.WriteFile((string)obj);
                }
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                // The session exception is caught ahead of the general one, which C# requires for
                // a more specific catch clause.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_NO_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_SERVER_ERROR, "server error.").ToString());
            }

        }
    }
}
