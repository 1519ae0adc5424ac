/*
 * Parses the first uploaded file as XML, stores it in the session as LastResult and echoes it
 * back. With no upload, Files[0] throws, and a malformed file fails in XElement.Load; both cases
 * become a data error element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Linq;

namespace ConMasWeb.Rests.Test
{
	public partial class UploadTest : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.ContentType = "text/xml";
			try
			{
                // Only the first file is read, whatever name it was posted under.
                XElement result = XElement.Load(XmlReader.Create(Request.Files[0].InputStream));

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
