/*
 * Writes back the XElement stored under LastResult by GetTest, PostTest or UploadTest. If nothing
 * is stored, the cast gives null and ToString throws, so the response is a data error element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace ConMasWeb.Rests.Test
{
	public partial class SessionTest : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.ContentType = "text/xml";
			try
			{
                Response.Write(((XElement)Session["LastResult"]).ToString());
			}
			catch (Exception ex)
			{
                XElement result = new XElement("data"
                    , new XAttribute("type", "error")
                    , new XElement("message", ex.ToString()));
				Response.Write(result.ToString());
			}
		}
	}
}
