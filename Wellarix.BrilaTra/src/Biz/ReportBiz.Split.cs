using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 分割ダウンロード・分割登録(009 アプリ): 先頭(Top)で報告書XMLを一時ファイルにし、シートごとに渡す・受け取る
    /// </summary>
    public partial class ReportBiz : ReportBase
    {
        /// <summary>取得中の報告書XML(GetReportTop / MakeReportFromDefinitionTop が保存)</summary>
        private string GetFilePath { get { return ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\get_{0}.xml", page.Session.SessionID); } }
        /// <summary>登録中の報告書XML(RegistTop / RegistSheet が保存、Regist が読む)</summary>
        private string SetFilePath { get { return ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\set_{0}.xml", page.Session.SessionID); } }
        /// <summary>登録中に受け取った画像ファイルの一覧</summary>
        private string ImageListFilePath { get { return ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\image_{0}.xml", page.Session.SessionID); } }

        /// <summary>
        /// 定義からの報告書情報取得(先頭部分。シートは MakeReportFromDefinitionSheet で取得)
        /// </summary>
        public XElement MakeReportFromDefinitionTop(ConMasPage page)
        {
            this.page = page;
            if (!bool.TryParse(page.Request.Params["backgroundImage"], out needBackground)) needBackground = true;
            int topId = int.Parse(page.Request.Params["topId"]);

            XElement xReturn = GetDefinitionData(topId, true, true, true, false, true, null);
            if (xReturn.Element("top") == null) return xReturn;
            xReturn.Element("top").Element("repTopName").Value = xReturn.Element("top").Element("defTopName").Value;

            xReturn.Save(GetFilePath);
            xReturn.Element("top").Element("sheets").RemoveAll();
            if (!needBackground)
            {
                xReturn.Element("top").Element("backgroundImage").Value = string.Empty;
                xReturn.Element("top").Element("thumbnail").Value = string.Empty;
            }
            InitTemporaryImageDirectory();
            SaveTemporarySheetsImage(topId, true, false);
            return xReturn;
        }

        /// <summary>
        /// 定義からの報告書情報取得(シート部分)
        /// </summary>
        public XElement MakeReportFromDefinitionSheet(ConMasPage page)
        {
            return GetReportSheet(page);
        }

        /// <summary>
        /// 報告書情報取得(シート部分): 先頭取得で保存した報告書XMLから sheetNo のシートを返します。
        /// </summary>
        public XElement GetReportSheet(ConMasPage page)
        {
            this.page = page;
            if (!bool.TryParse(page.Request.Params["backgroundImage"], out needBackground)) needBackground = true;
            int sheetNo;
            if (!int.TryParse(page.Request.Params["sheetNo"], out sheetNo))
                return CommonErrorGenerator.GenerateError(2, "sheetNo");
            if (!File.Exists(GetFilePath))
                return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");

            XElement xReport = XElement.Load(GetFilePath);
            XElement xSheet = xReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("sheetNo").Value == sheetNo.ToString());
            if (xSheet == null)
                return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
            if (!needBackground && xSheet.Element("backgroundImage") != null) xSheet.Element("backgroundImage").Value = string.Empty;

            return new XElement("conmas", new XElement("top", new XElement("sheets", xSheet)));
        }

        /// <summary>
        /// シートの画像(背景・サムネイル・入力画像、先頭取得で一時保存したもの)を zip にしてレスポンスに書き込みます。
        /// </summary>
        public void GetSheetBinaries(ConMasPage page)
        {
            this.page = page;
            string sheetNo = page.Request.Params["sheetNo"];
            using (var zip = new Ionic.Zip.ZipFile(System.Text.Encoding.UTF8))
            {
                foreach (string name in new[] { tempSheetBackgroundImage, tempSheetThumbnail, tempSheetInputImage }.Select(f => string.Format(f, sheetNo)))
                {
                    if (ExistsTemporaryImageFile(name)) zip.AddEntry(name, GetTemporaryImageFile(name));
                }
                page.Response.ContentType = "application/zip";
                page.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=sheet_{0}.zip", sheetNo));
                zip.Save(page.Response.OutputStream);
            }
        }

        /// <summary>
        /// シートの背景画像(PNG)
        /// </summary>
        public byte[] GetBackgroundImage(ConMasPage page)
        {
            this.page = page;
            string name = string.Format(tempSheetBackgroundImage, page.Request.Params["sheetNo"]);
            return ExistsTemporaryImageFile(name) ? GetTemporaryImageFile(name) : new byte[0];
        }

        /// <summary>
        /// シートの背景画像を1ページのPDFにしたもの
        /// </summary>
        public byte[] GetBackgroundPdf(ConMasPage page)
        {
            byte[] png = GetBackgroundImage(page);
            if (png.Length == 0) return png;
            var image = iTextSharp.text.Image.GetInstance(png);
            using (var stream = new MemoryStream())
            {
                var document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(image.Width, image.Height), 0, 0, 0, 0);
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                image.SetAbsolutePosition(0, 0);
                document.Add(image);
                document.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 分割登録(先頭): シートを除いた報告書XML(Files[0])を一時ファイルに保存します。
        /// </summary>
        public XElement RegistTop(ConMasPage page)
        {
            this.page = page;
            XElement xTop = XElement.Load(System.Xml.XmlReader.Create(page.Request.Files[0].InputStream));
            if (xTop.Element("top") == null) return CommonErrorGenerator.GenerateError(2, "top");
            if (xTop.Element("top").Element("sheets") == null) xTop.Element("top").Add(new XElement("sheets"));
            xTop.Element("top").Element("sheets").RemoveAll();
            Directory.CreateDirectory(Path.GetDirectoryName(SetFilePath.Replace('\\', Path.DirectorySeparatorChar)));
            xTop.Save(SetFilePath);
            new XElement("images").Save(ImageListFilePath);
            return CommonErrorGenerator.GenerateError(0);
        }

        /// <summary>
        /// 分割登録(シート): 受け取ったシート(Files[0] の sheet 要素)を一時ファイルの報告書XMLに加えます。
        /// 続くファイル(Files[1]…)は画像として一時画像ディレクトリに保存します。
        /// </summary>
        public XElement RegistSheet(ConMasPage page)
        {
            this.page = page;
            if (!File.Exists(SetFilePath)) return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
            XElement xSet = XElement.Load(SetFilePath);
            XElement xUpload = XElement.Load(System.Xml.XmlReader.Create(page.Request.Files[0].InputStream));
            foreach (XElement xSheet in xUpload.DescendantsAndSelf("sheet").Where(s => s.Element("sheetNo") != null).ToList())
            {
                xSet.Element("top").Element("sheets").Elements("sheet").Where(s => s.Element("sheetNo").Value == xSheet.Element("sheetNo").Value).Remove();
                xSet.Element("top").Element("sheets").Add(xSheet);
            }
            xSet.Save(SetFilePath);

            XElement xImages = XElement.Load(ImageListFilePath);
            for (int i = 1; i < page.Request.Files.Count; i++)
            {
                string name = Path.GetFileName(page.Request.Files[i].FileName);
                AddTemporaryImageFile(page.Request.Files[i].InputStream, name);
                xImages.Add(new XElement("image", name));
            }
            xImages.Save(ImageListFilePath);
            return CommonErrorGenerator.GenerateError(0);
        }

        /// <summary>
        /// 分割登録(完了): 一時ファイルの報告書XMLを登録し、一時ファイルを削除します。
        /// </summary>
        public XElement RegistFinish(ConMasPage page)
        {
            this.page = page;
            if (!File.Exists(SetFilePath)) return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
            try
            {
                return Regist(page);
            }
            finally
            {
                File.Delete(SetFilePath);
                if (File.Exists(ImageListFilePath)) File.Delete(ImageListFilePath);
            }
        }
    }
}
