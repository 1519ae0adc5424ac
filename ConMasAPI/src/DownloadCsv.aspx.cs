/*
 * Asks DownloadReportBiz.DownloadCsv for a result and writes it to the response only when that
 * result is exactly an XElement. Any other result type leaves the body empty. Failures are logged
 * and reported as generated error documents.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Xml.Linq;

namespace ConMasAPI.Rests {
	public class DownloadCsv : ConMasPage {
		protected override void Page_Load(object sender, EventArgs e) {
			try {
				// Inside the try, so setup failures are reported like any other.
				base.Page_Load(sender, e);

				DownloadReportBiz biz = (DownloadReportBiz)CreateBizInstance(typeof(DownloadReportBiz));
				ConMasHttpContext conMasContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

				var result = biz.DownloadCsv(conMasContext);

				// This is an exact type comparison. A null result throws here and is reported as
				// APPLICATION_ERROR by the general catch.
				if (result.GetType() == typeof(XElement)) {
					Response.Write(result.ToString());
				} else {
					// apiのダウンロードは使用不可。
				}
			} catch (Wellarix.Standard.Auth.NoSessionException ex) {
				// A missing session maps to NOSESSION_ERROR. This catch stays ahead of the general
				// one.
				Global.logger.Error(Request.UserHostName, ex);
				Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
			} catch (Exception ex) {
				Global.logger.Error(Request.UserHostName, ex);
				Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
			}
		}
	}
}
