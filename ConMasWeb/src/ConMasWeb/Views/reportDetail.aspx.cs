using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.Manager;
using ReportBiz = Wellarix.BrilaTra.Biz.Manager.ReportBiz;
using Wellarix.BrilaTra.WebPage;

namespace ConMasWeb.Views
{
    public class reportDetail : ConMasPage
    {
        public XElement detail;
        public string label;
        public string sheetNo;

        protected HtmlForm form1;

        public reportDetail() : base()
        {
            // Login is checked on this page; the flag set to true would skip the check.
            this.AuthenticAct = false; // false:ログインチェックする、true:ログインチェックしない
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                label = this.Request.Params["label"];

                // A missing or empty sheetNo falls back to sheet "1". Any other value is passed
                // through unchecked.
                if (string.IsNullOrEmpty(this.Request.Params["sheetNo"]))
                {
                    sheetNo = "1";
                }
                else
                {
                    sheetNo = this.Request.Params["sheetNo"];
                }

                ReportBiz reportBiz = (ReportBiz)CreateBizInstance(typeof(ReportBiz));
                detail = reportBiz.GetDetailXml(this);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the page still renders with detail possibly null.
                Global.logger.Error(ex.ToString());
            }
        }
    }
}
