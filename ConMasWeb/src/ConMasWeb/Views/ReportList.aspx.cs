using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.Manager;
using ReportBiz = Wellarix.BrilaTra.Biz.Manager.ReportBiz;
using Wellarix.BrilaTra.WebPage;

namespace ConMasWeb.Views
{
    public class ReportList : ConMasPage
    {
        public DataTable dt;

        protected HtmlHead Head1;
        protected HtmlForm form1;

        public ReportList() : base()
        {
            // Login is checked on this page; the flag set to true would skip the check.
            this.AuthenticAct = false; // false:ログインチェックする、true:ログインチェックしない
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                ReportBiz reportBiz = (ReportBiz)CreateBizInstance(typeof(ReportBiz));
                // Any exception is only logged, so dt stays null and the markup must cope with an
                // empty result.
                dt = reportBiz.GetList(this);
            }
            catch (Exception ex)
            {
                Global.logger.Error(ex.ToString());
            }
        }
    }
}
