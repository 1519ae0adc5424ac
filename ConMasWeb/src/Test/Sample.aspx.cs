/*
 * Runs SampleBiz with AuthenticAct set to false and writes its result. A NoTokenExeption is
 * answered by redirecting to the configured EntryClientUrl. Any other exception is logged and
 * rethrown to the page pipeline.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Configuration;
using System.Threading;

using Wellarix.Standard.Auth;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;

namespace ConMasWeb.Rests.Test
{
	public partial class Sample : ConMasPage
	{
		public Sample()
		{
			this.AuthenticAct = false;
		}

		protected override void Page_Load(object sender, EventArgs e)
		{
			try
			{
				base.Page_Load(sender, e);
				SampleBiz biz = (SampleBiz)CreateBizInstance(typeof(SampleBiz));
				Response.Write(biz.Execute().ToString());
			}
			catch (NoTokenExeption ex)
			{
				try
				{
					Global.logger.Warn(Request.UserHostName, ex);
					// Response.Redirect ends the request by throwing ThreadAbortException, which
					// the catch below logs at debug level only.
					Response.Redirect(ConfigurationManager.AppSettings["EntryClientUrl"]);
				}
				catch (ThreadAbortException tex)
				{
					Global.logger.Debug(Request.UserHostName, tex);
				}
			}
			catch (Exception ex)
			{
				Global.logger.Error(Request.UserHostName, ex);
				throw ex;
			}
		}
	}
}
