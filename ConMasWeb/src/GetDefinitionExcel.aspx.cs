/*
 * Sends a stored definition spreadsheet to an authenticated terminal as a download. Page_Load gets
 * a data table from ReportBiz, takes the def_file bytes and def_file_type extension from its first
 * row, and writes them as an attachment. When there is no usable file the reply is still a
 * download, but with zero bytes and the file name "empty". Errors are logged and answered with XML
 * error documents.
 */
using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public class GetDefinitionExcel : ConMasPage
    {
        public GetDefinitionExcel() : base()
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

                ReportBiz biz = (ReportBiz)CreateBizInstance(typeof(ReportBiz));
                // These defaults describe the empty download: no bytes, the file name "empty" and
                // no extension.
                byte[] rslt = new byte[0];
                string fileName = string.Empty;
                string name = "empty";
                string extension = string.Empty;
                // The using block disposes the table once its values have been read out; rslt
                // keeps its reference to the byte array after disposal.
                using (var tbl = biz.GetBackgroundExcel(this))
                {
                    // Covers a null table, no rows, a DBNull def_file and a zero-length array. The
                    // checks short-circuit in that order, so the byte[] cast is reached only for a
                    // non-null value.
                    if (tbl==null || tbl.Rows.Count == 0 || tbl.Rows[0]["def_file"] ==System.DBNull.Value || ((byte[])tbl.Rows[0]["def_file"]).Length == 0)
                    {
                        fileName = name;
                    }
                    else
                    {
                        rslt = (byte[])tbl.Rows[0]["def_file"];
                        name = "excel";
                        extension = tbl.Rows[0]["def_file_type"].ToString();
                        // Only the first row is used. For example, a def_file_type of "xlsx" gives
                        // excel.xlsx, and an empty type gives "excel.".
                        fileName = name + "." + extension;
                    }
                }

                // The same spreadsheet content type is sent for both outcomes, including the empty
                // download.
                Response.ContentType = "application/vnd.ms-excel";
                Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                Response.BinaryWrite(rslt);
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
