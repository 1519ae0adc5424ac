/*
 * Echoes each query string parameter back as a child of a ConMas element. It also stores that
 * element in the session as LastResult for SessionTest to read, and reports any exception as a
 * data error element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace ConMasWeb.Rests.Test
{
	public partial class GetTest : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.ContentType = "text/xml";
			try
			{
                XElement result = new XElement("ConMas");
				foreach (var key in Request.QueryString.AllKeys)
				{
                    // Each key becomes an element name, so a key that is not a valid XML name, or
                    // a null key from a bare value, throws and lands in the catch.
                    result.Add(new XElement(key, Request.QueryString[key]));
				}

				// Clearing first leaves LastResult as the only session entry.
				Session.Clear();
				Session.Add("LastResult", result);

				Response.Write(result.ToString());
			}
			catch (Exception ex)
			{
                XElement result = new XElement("data"
                    , new XAttribute("type","error")
                    , new XElement("message",ex.ToString()));
				Response.Write(result.ToString());
			}
		}
	}
}
