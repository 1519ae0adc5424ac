using System;
using System.Data;
using System.IO;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 報告書のファイル(PDF・CSV)ダウンロード
    /// </summary>
    public class DownloadReportBiz : APIBiz
    {
        /// <summary>ファイルの Content-Type</summary>
        public string FileContentType { get; private set; }
        /// <summary>ファイル名</summary>
        public string FileGetName { get; private set; }

        /// <summary>
        /// 報告書の PDF(topId)。ファイルなら byte[]、エラーなら XElement を返します。
        /// </summary>
        public object DownloadReport(ConMasHttpContext httpContext)
        {
            return Download(httpContext, "pdf");
        }

        /// <summary>
        /// 報告書のクラスター値の CSV(画像があれば zip)。
        /// </summary>
        public object DownloadCsv(ConMasHttpContext httpContext)
        {
            return Download(httpContext, FileType.csv.ToString());
        }

        /// <summary>
        /// 報告書のファイル(type=pdf または csv、既定は pdf)。
        /// </summary>
        public object DownloadFile(ConMasHttpContext httpContext)
        {
            return Download(httpContext, string.IsNullOrEmpty(httpContext.Request.Params["type"]) ? "pdf" : httpContext.Request.Params["type"]);
        }

        private object Download(ConMasHttpContext httpContext, string type)
        {
            this.httpContext = httpContext;
            int topId;
            if (!int.TryParse(httpContext.Request.Params["topId"], out topId) || (type != "pdf" && type != FileType.csv.ToString()))
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            string userId = httpContext.UserInfo.UserId;
            // 参照権限または更新権限のある報告書だけ
            using (DataTable role = new ConMasUtility(ConnectionManager).GetReportRole(topId, ConMasUtility.DefRepType.REPORT, userId))
            {
                if (role.Rows[0]["role_read"].ToString() != "1" && role.Rows[0]["role_update"].ToString() != "1")
                {
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
                }
            }

            string locale = Wellarix.BrilaTra.API.Utility.SystemUtil.GetLocale(ConnectionManager);
            ReportWriter writer = new ReportWriter(ConnectionManager) { UserId = userId, Locale = locale };
            writer.SetBaseSetting(topId, false);
            if (type == FileType.csv.ToString())
            {
                writer.WriteCsv(topId, true);
                if (writer.CsvZipFile != null)
                {
                    using (var stream = new MemoryStream())
                    {
                        writer.CsvZipFile.Save(stream);
                        FileContentType = "application/zip";
                        FileGetName = writer.BaseFile + ".zip";
                        return stream.ToArray();
                    }
                }
                FileContentType = "text/csv";
                FileGetName = writer.BaseFile + ".csv";
                return writer.CsvBinary;
            }

            using (PdfEditor pdfEditor = new PdfEditor(topId, ConnectionManager, locale, userId))
            {
                pdfEditor.EditPdfFull(false);
                FileContentType = "application/pdf";
                FileGetName = writer.BaseFile + ".pdf";
                return File.ReadAllBytes(pdfEditor.GetTempFilePath());
            }
        }
    }
}
