/*
 * Echoes each posted form field back as a child of a ConMas element and stores it in the session
 * as LastResult. Any exception is written as a data error element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace ConMasWeb.Rests.Test
{
	public partial class PostTest : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.ContentType = "text/xml";
			try
			{
                XElement result = new XElement("ConMas");
				foreach (var key in Request.Form.AllKeys)
				{
                    // As in GetTest, form keys become element names, so a key that is not a valid
                    // XML name throws into the catch.
                    result.Add(new XElement(key, Request.Form[key]));
				}

				// The whole session is cleared, not just LastResult.
				Session.Clear();
				Session.Add("LastResult", result);

				Response.Write(result.ToString());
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
