using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.Manager;
using DefinitionBiz = Wellarix.BrilaTra.Biz.Manager.DefinitionBiz;
using Wellarix.BrilaTra.WebPage;

namespace ConMasWeb.Views
{
    public class DefinitionDetail : ConMasPage
    {
        public XElement detail;
        public string label;

        protected HtmlHead Head1;
        protected HtmlForm form1;

        public DefinitionDetail() : base()
        {
            // Login is checked on this page; the flag set to true would skip the check.
            this.AuthenticAct = false; // false:ログインチェックする、true:ログインチェックしない
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The base load runs first, inside the try, so a failed login check or load is
                // logged and no exception reaches the client.
                base.Page_Load(sender, e);
                label = this.Request.Params["label"];

                DefinitionBiz definitionBiz = (DefinitionBiz)CreateBizInstance(typeof(DefinitionBiz));
                // On failure detail stays null, and the page markup must handle that.
                detail = definitionBiz.GetDetailXml(this);
            }
            catch (Exception ex)
            {
                Global.logger.Error(ex.ToString());
            }
        }
    }
}
