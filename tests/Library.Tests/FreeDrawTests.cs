using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.Biz;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// The 009 FreeDraw sheet jobs (GetFreeDrawSheetInfo, GetReportFreeDrawSheet) through the Api classes the pages build.
    /// </summary>
    public class FreeDrawTests : IDisposable
    {
        readonly LibraryDb db = new LibraryDb();
        readonly int topId = 800000 + new Random().Next(99999);

        public FreeDrawTests()
        {
            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, sys_regist_user) VALUES (:p, '図面帳票', :u)", topId);
        }

        public void Dispose()
        {
            db.Dispose();
        }

        [Fact]
        public void SheetInfoIsReadBackAndBadTopIdRefused()
        {
            db.Exec("UPDATE rep_top SET fd_sheet_info = '<sheets><sheet no=\"1\"/></sheets>' WHERE rep_top_id = :p", topId);

            var page = db.Page("topId=" + topId);
            var result = (ResultXml)new FreeDrawSheetInfoBiz(page.Request, db.Cm, page.AuthManager).Execute();
            Assert.Equal("1", XElement.Parse(result.ResponseBody).Element("fdSheetInfo").Element("sheets").Element("sheet").Attribute("no").Value);

            page = db.Page("topId=x");
            var invalid = (ResultXml)new FreeDrawSheetInfoBiz(page.Request, db.Cm, page.AuthManager).Execute();
            Assert.Equal("2", XElement.Parse(invalid.ResponseBody).Element("error").Element("code").Value);
        }

        [Fact]
        public void SheetFileIsSentAsBinaryOrNotFound()
        {
            db.Exec("INSERT INTO rep_fd_sheet (top_id, fd_sheet_no, pdf_file) VALUES (:p, 1, '\\x255044'::bytea)", topId);

            var page = db.Page("topId=" + topId + "&fdSheetNo=1");
            var file = Assert.IsType<ResultFile>(new ReportFreeDrawSheetBiz(page.Request, db.Cm, page.AuthManager).Execute());
            Assert.Equal("application/pdf", file.ContentType);
            Assert.Equal(new byte[] { 0x25, 0x50, 0x44 }, file.Data);

            page = db.Page("topId=" + topId + "&fdSheetNo=1&fileType=1");
            var missing = Assert.IsType<ResultXml>(new ReportFreeDrawSheetBiz(page.Request, db.Cm, page.AuthManager).Execute());
            Assert.Equal("10060", XElement.Parse(missing.ResponseBody).Element("error").Element("code").Value);
        }
    }
}
