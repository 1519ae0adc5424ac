using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class DocumentRegistration : ConMasPage
    {

        public DocumentRegistration() : base() { }

        protected override void Page_Load(object sender, EventArgs e)
        {
            DocumentRegistrationBiz DocumentRegistrationBiz = null;
            try
            {
                base.Page_Load(sender, e);
                // Any nonzero terminal check result stops the request with error 3 before any
                // registration work is done.
                if ((int)this.AuthManager.CheckTerminal() != 0)
                {
                    // Unlike the other writes, this passes the error object directly and not its
                    // ToString().
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }
                // Bizインスタンスの生成
                DocumentRegistrationBiz = (DocumentRegistrationBiz)Activator.CreateInstance(typeof(DocumentRegistrationBiz), new object[] { this.Request, this.connectionManager, this.AuthManager });
                Response.Write(DocumentRegistrationBiz.Regist().ToString());
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session.").ToString());
            }
            catch (Exception ex)
            {
                // 障害ファイルロック解除
                if (DocumentRegistrationBiz != null)
                    DocumentRegistrationBiz.UnAutoLock();

                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error.").ToString());
            }
        }
    }
}
