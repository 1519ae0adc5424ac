/*
 * MVC action result that sends a DotNetZip archive as a download. It sets the zip content type and
 * an attachment header carrying fileName, saves the archive directly to the response stream, and
 * then ends the response.
 */
using Ionic.Zip;
using System;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// ZIPファイル保存クラス
    /// </summary>
    [Serializable()]
    public class ZipFileResult : ActionResult
    {
        /// <summary>
        /// ZIPファイル
        /// </summary>
        public ZipFile zip { get; set; }

        /// <summary>
        /// ZIP保存パス
        /// </summary>
        public String fileName { get; set; }

        public ZipFileResult(ZipFile zip, String fileName)
        {
            this.zip = zip;
            this.fileName = fileName;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            HttpResponseBase Response = context.HttpContext.Response;
            Response.ContentType = "application/zip";
            // fileName is appended unquoted, exactly as the caller passed it.
            Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
            zip.Save(Response.OutputStream);
            // Response.End stops further request processing once the archive has been written.
            Response.End();
        }
    }
}
