/*
 * Registers a report's top record for a terminal. It mirrors the other register pages, with one
 * difference: the constructor sets DeleteCustomMasterSyncTerminal. After base setup, a terminal
 * check other than OK yields error 3; otherwise ReportBiz.RegistTop's XML is written, and session
 * loss or other exceptions give errors 5 and -1.
 */
namespace ConMasWeb.Rests {

    /// <summary>
    /// RegistReportTop の概要の説明です
    /// </summary>
    public class RegistReportTop : Wellarix.BrilaTra.WebPage.ConMasPage {
        public RegistReportTop() {
            // Set in the constructor so the flag already holds true when base.Page_Load runs.
            this.DeleteCustomMasterSyncTerminal = true;
        }

        protected override void Page_Load(global::System.Object sender, global::System.EventArgs e) {
            try {
                base.Page_Load(sender, e);

                // 帳票作成可能判定
                if ((int)this.AuthManager.CheckTerminal()
                    != (int)Wellarix.BrilaTra.Auth.AuthManager.AUTH_TERMINAL.OK) {
                    // Ends the request with error 3 before any ReportBiz call.
                    this.Response.Write(
                        Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError(3));
                    return;
                }

                Wellarix.BrilaTra.Biz.ReportBiz biz = (Wellarix.BrilaTra.Biz.ReportBiz)this.CreateBizInstance(
                    typeof(Wellarix.BrilaTra.Biz.ReportBiz));

                this.Response.Write(biz.RegistTop(this)
                    .ToString());
            } catch (Wellarix.Standard.Auth.NoSessionException ex) {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(
                    Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError(5, "no session.")
                        .ToString());
            } catch (global::System.Exception ex) {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(
                    Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError(-1, "server error.")
                        .ToString());
            }

        }

		/// <summary>
		/// Loads a fixed sample XML found relative to the page's mapped directory.
		/// </summary>
		private global::System.Xml.Linq.XElement MakeResultFromFile() {
			string filePath = this.Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";
            return global::System.Xml.Linq.XElement.Load(filePath);
        }

    }
}
