/*
 * Returns one image from a custom master record. The result of
 * CustomMasterBiz.GetCustomMasterImage is handled in three ways: null, an XElement, or otherwise a
 * byte array. These produce, in turn, an empty image attachment, an XML document, or the bytes as
 * an attachment named from the request's recordId and fieldNo. Failures are logged and answered
 * with a generated error document.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;

namespace ConMasAPI.Rests {
    public class GetMasterImage : ConMasPage {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
				base.Page_Load(sender, e);

                ConMasHttpContext conMasContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                CustomMasterBiz biz = (CustomMasterBiz)CreateBizInstance(typeof(CustomMasterBiz));

                object result = biz.GetCustomMasterImage(conMasContext);

                // A null result still yields an attachment, with zero bytes, the file name empty
                // and content type image.
                if (result == null)
                {
                    Response.ContentType = "image";
                    Response.AddHeader("Content-Disposition", "attachment; filename=empty");
                    Response.BinaryWrite(new byte[] { });
                }
                else
                {
                    // Matched by the type's simple name rather than by the type itself, so any
                    // class named XElement takes this branch.
                    if (result.GetType().Name == "XElement")
                    {
                        Response.ContentType = "text/xml";
                        Response.Write(result.ToString());
                    }
                    else
                    {
                        // For example, recordId=12 and fieldNo=3 give image_12_3. A missing
                        // parameter reads as null and leaves its slot empty, as in image__3.
                        string fileName = string.Format("image_{0}_{1}", conMasContext.Request.Params["recordId"], conMasContext.Request.Params["fieldNo"]);
                        string mime = "image";

                        Response.ContentType = mime;
                        Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                        // A result that is not a byte array fails this cast and is reported as
                        // APPLICATION_ERROR by the general catch.
                        Response.BinaryWrite((byte[])result);
                    }
                }
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
            }
            catch (Exception ex)
            {
                // Catches every failure not caught above, including a failed cast, and reports it
                // as APPLICATION_ERROR.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
            }
        }
    }
}
