/*
 * Returns the signed-in user's info. After the inherited load step, the XML from
 * AuthManager.GetUserInfoXml is wrapped in a conmas root element and written as text. Unlike most
 * endpoints here, it makes no terminal check.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.Standard;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// GetUserInfo
    /// </summary>
    public class GetUserInfo : ConMasPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GetUserInfo()
        {
            // Set in the constructor, so it holds before the page's Page_Load starts.
            this.DeleteCustomMasterSyncTerminal = true;
        }

        #region Page_Load


        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // XElement takes the result as content; a null result gives an empty conmas
                // element.
                this.Response.Write(new XElement("conmas", this.AuthManager.GetUserInfoXml()).ToString());
                return;
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
            }
        }
        #endregion


    }
}
