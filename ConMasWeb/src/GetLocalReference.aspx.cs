/*
 * Downloads one stored reference document to an authenticated terminal. Page_Load fetches the
 * document row through LocalReferenceListBiz and sends an empty attachment if there is none. A row
 * whose document_save_kbn is "2", requested with fileType "1", must first pass the FreeDraw
 * license check. Outside preview mode it also needs the edit role and a successful document lock,
 * and any failed check returns an XML error instead of the file. Otherwise the first row's name,
 * content type and bytes are written as the attachment, with fallbacks for missing values.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class GetLocalReference : ConMasPage
    {
        public GetLocalReference() : base()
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

                LocalReferenceListBiz biz = (LocalReferenceListBiz)CreateBizInstance(typeof(LocalReferenceListBiz));
                // The table is disposed when the block ends; every reply, including the early
                // returns, is written inside it.
                using (var tbl = biz.GetDocumentInfo(this))
                {
                    // No matching row gives a zero-byte attachment named "empty" rather than an
                    // error.
                    if (tbl.Rows.Count == 0)
                    {
                        Response.ContentType = "application";
                        Response.AddHeader("Content-Disposition", "attachment; filename=empty");
                        Response.BinaryWrite(new byte[0]);
                    }
                    else
                    {
                        // Only this combination goes through the license, role and lock checks;
                        // any other save kind or fileType goes straight to the download.
                        if (tbl.Rows[0]["document_save_kbn"].ToString() == "2" && Request.Params["fileType"] == "1")
                        {
                            if (!biz.HasFreeDrawLicence())
                            {
                                // The content type is switched to text/xml because the body here
                                // is an error document, not the file.
                                Response.ContentType = "text/xml";
                                Response.Write(CommonErrorGenerator.GenerateError(this.ERROR_FREEDRAW_LICENSE_FAILED, "i-Repo FreeDraw Licence Error").ToString());
                                return;
                            }

                            string previewMode = Request.Params["previewMode"];
                            // Any previewMode other than "1", including a missing one, counts as
                            // an edit request and needs the role check and the lock; "1" skips
                            // both.
                            if (string.IsNullOrEmpty(previewMode) || previewMode != "1")
                            {
                                if (!biz.HasFdEditRole())
                                {
                                    Response.ContentType = "text/xml";
                                    Response.Write(CommonErrorGenerator.GenerateError(this.ERROR_INVALID_TOKEN, "Unauthorized to editor the document.").ToString());
                                    return;
                                }
                                else if (!biz.LockDocument(tbl))
                                {
                                    // The lock is tried only after the role check passes; if it
                                    // fails, the reply is an exclusive error and no file is sent.
                                    Response.ContentType = "text/xml";
                                    Response.Write(CommonErrorGenerator.GenerateError(this.ERROR_FATAL, "Exclusive Error").ToString());
                                    return;
                                }
                            }
                        }

                        // The fallbacks are "unknown" for the name, "application" for the type and
                        // an empty body. A DBNull name or type converts to an empty string and so
                        // also falls back.
                        string fileName = "unknown";
                        string contentType = "application";
                        byte[] binFile = new byte[0];
                        if (!string.IsNullOrEmpty(tbl.Rows[0]["document_name_org"].ToString()))
                            fileName = tbl.Rows[0]["document_name_org"].ToString();
                        if (!string.IsNullOrEmpty(tbl.Rows[0]["content_type"].ToString()))
                            contentType = tbl.Rows[0]["content_type"].ToString();
                        // document_file is tested against DBNull directly because it is cast to
                        // byte[] rather than converted to text.
                        if (tbl.Rows[0]["document_file"] != System.DBNull.Value)
                            binFile = (byte[])tbl.Rows[0]["document_file"];

                        Response.ContentType = contentType;
                        // The stored original name goes into the header as is. For an edit request
                        // the file is sent only after the lock has been taken.
                        Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                        Response.BinaryWrite(binFile);
                    }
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
