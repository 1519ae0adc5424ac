using System;
using System.Diagnostics;
using System.IO;
using System.Web.Mvc;
using System.Xml.Linq;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Xunit;

namespace ConMasManager.Tests
{
    public partial class InputReportTests
    {
        [Fact]
        public void ACompletedReportWithTheDocuWorksInterfaceIsConvertedDeliveredAndDownloadedAsXdw()
        {
            // 自動出力レイアウトの AWFM 連携(データ出力画面が書く形)、移送先はテスト用の一時フォルダ
            string share = Path.Combine(Path.GetTempPath(), "irtest-dw-" + Guid.NewGuid().ToString("N")) + "/";
            var awfm = new XElement("interface", new XAttribute("name", "AWFM"), new XAttribute("enable", "True"),
                new XElement("csvFolder", share + "csv/"), new XElement("pdfFolder"), new XElement("excelFolder"), new XElement("xdwFolder", share + "xdw/"),
                new XElement("sharedFolder", new XElement("path"), new XElement("user"), new XElement("pass")),
                new XElement("variables", new XElement("dateFormat", "yyyyMMdd"), new XElement("csvpath"), new XElement("pdfpath"), new XElement("excelpath")));
            Exec("INSERT INTO data_output_layout (def_top_org, auto_output_layout) VALUES (:t, '" + new XElement("conmas", new XElement("top", new XElement("interfaces", awfm))) + "')");

            // 承認で完了 → 連携ファイル(interface/report/DW/pool)
            GrantManager();
            var model = new InputReportEditTopModel { rep_top = new rep_top { rep_top_id = TopId }, approveEditStatus = "4", approveRepSheetId = TopId, approveClusterId = 3, approveComment = "ok", approveIdentificationState = "token" };
            var approve = Controller(Ajax(), ApprovalSession());
            approve.DetailsTop(model);
            AssertNoError(approve);

            // ConMasCreateDW をその起動コマンドで(設定フォルダは ClientSettings の interface/report/DW/)
            var tool = Process.Start(new ProcessStartInfo("bash", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../scripts/start-tool.sh") + " ConMasCreateDW") { UseShellExecute = false });
            tool.WaitForExit();
            string xdw = Assert.Single(Directory.GetFiles(share + "xdw/"));
            string csv = File.ReadAllText(Assert.Single(Directory.GetFiles(share + "csv/")));
            Assert.Contains("山田", csv);
            Assert.DoesNotContain("sheetNo", csv);

            // サイトの xdw ダウンロードは report/<帳票ID>.xml の PDF の隣の xdw を返す
            ManagerDb.SignInWithRequest(UserId);
            var session = new ControllerHost.Session();
            Common.setLocaleSession(session, cm);
            var result = Controller(null, session).DownLoadAction("xdw", TopId.ToString());
            Assert.True(result is FilePathResult, (result as ViewResult)?.ViewName + ControllerHost.LoggedErrors());
            Assert.Equal(File.ReadAllBytes(xdw), File.ReadAllBytes(((FilePathResult)result).FileName));
            Directory.Delete(share, true);
        }
    }
}
