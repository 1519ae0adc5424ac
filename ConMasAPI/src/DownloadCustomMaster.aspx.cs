/*
 * Returns custom master data either as XML or as a file download, depending on what
 * CustomMasterBiz.GetCustomMasterCsv returns. The biz call also sets a flag through a ref
 * argument, and that flag chooses between a zip and a CSV attachment. A string result is treated
 * as a server file path whose contents are streamed out. Failures are logged and answered with a
 * generated error document.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Xml.Linq;

namespace ConMasAPI.Rests {
    public class DownloadCustomMaster : ConMasPage {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                CustomMasterBiz biz = (CustomMasterBiz)CreateBizInstance(typeof(CustomMasterBiz));
                ConMasHttpContext conMasContext = new ConMasHttpContext(Context, AuthManager.UserInfo);

                // Starts as false, so the CSV branch is taken unless the biz call sets the flag to
                // true through the ref argument.
                bool hasMaxFileCountOver = false;
                object result = biz.GetCustomMasterCsv(conMasContext, ref hasMaxFileCountOver);

                // A null result throws on GetType and ends in the APPLICATION_ERROR catch. A
                // result that is neither an XElement nor a string writes nothing at all.
                if (result.GetType() == typeof(XElement))
                {
                    Response.ContentType = "text/xml";
                    Response.Write(result.ToString());
                }
                else if(result.GetType() == typeof(string))
                {
                    // When the flag is true, the file is sent as userCustomMasterCsv.zip, and when
                    // it is false, as userCustomMasterCsv.csv. Only the headers differ; the same
                    // returned path is written in both cases.
                    if (hasMaxFileCountOver == true)
                    {
                        Response.ContentType = "application/zip";
                        Response.AddHeader("Content-Disposition", "attachment; filename=userCustomMasterCsv.zip");
                    }
                    else
                    {
                        Response.ContentType = "text/csv";
                        Response.AddHeader("Content-Disposition", "attachment; filename=userCustomMasterCsv.csv");
                    }
                    // WriteFile reads the file at the returned server path into the response. The
                    // headers above are set first, and Flush then sends the headers together with
                    // the body.
                    Response.WriteFile((string)result);
                    Response.Flush();
                }
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.NOSESSION_ERROR, ex.ToString()).ToString());
            }
            catch (Exception ex)
            {
                // Any other failure, including an unreadable file path, is reported as
                // APPLICATION_ERROR.
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(Wellarix.BrilaTra.Biz.CommonErrorGenerator.GenerateError((int)Wellarix.BrilaTra.Biz.CommonErrorGenerator.ErrorNumber.APPLICATION_ERROR, ex.ToString()).ToString());
            }
        }
    }
}
