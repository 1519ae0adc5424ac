/*
 * Serves an image stored in a custom master record to an authenticated terminal. Page_Load passes
 * a ConMasHttpContext to CustomMasterBiz.GetCustomMasterImage, whose result is untyped. The reply
 * depends on the result: null gives an empty attachment, an XElement is written as XML, and
 * anything else is treated as the image bytes. Errors are logged and returned as XML error
 * documents.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class GetMasterImage : ConMasPage
    {
        public GetMasterImage() : base()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // 端末認証チェック
                if (AuthManager.CheckTerminal() != this.ERROR_SUCCESS)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(this.ERROR_INVALID_TOKEN));
                    return;
                }

                ConMasHttpContext context = new ConMasHttpContext(this.Context, AuthManager.UserInfo);

                CustomMasterBiz biz = (CustomMasterBiz)CreateBizInstance(typeof(CustomMasterBiz));
                object rslt = biz.GetCustomMasterImage(context);

                // A null result means there is no image; the client still gets a zero-byte
                // download named "empty".
                if (rslt == null)
                {
                    Response.ContentType = "image";
                    Response.AddHeader("Content-Disposition", "attachment; filename=empty");
                    Response.BinaryWrite(new byte[0]);
                }
                else if (rslt.GetType().Name == "XElement")
                {
                    // The result type is matched by its simple name, so an XElement result is sent
                    // as text/xml instead of as a file.
                    Response.ContentType = "text/xml";
                    Response.Write(rslt.ToString());
                }
                else
                {
                    // The name comes from the recordId and fieldNo request parameters. For
                    // example, recordId 15 and fieldNo 3 give image_15_3, and an absent parameter
                    // leaves its slot empty.
                    string fileName = string.Format("image_{0}_{1}",
                        context.Request.Params["recordId"],
                        context.Request.Params["fieldNo"]);
                    string contentType = "image";

                    Response.ContentType =contentType;
                    Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                    // The cast expects every result that is neither null nor an XElement to be a
                    // byte array; any other type throws and ends in the generic server error.
                    Response.BinaryWrite((byte[])rslt);
                }
            }
            catch (NoSessionException nse)
            {
                Global.logger.Error(Request.UserHostName, nse);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_INVALID_SESSION, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(ERROR_FATAL, "server error.").ToString());
            }
        }

        private XElement MakeResultFromFile()
        {
            // debug
            const string FILE_NAME = "..\\Files\\ConMasIReporter\\TestSample\\GetReportDetail.xml";
            string target = Server.MapPath("./") + FILE_NAME;
            return XElement.Load(target);
        }
    }
}
