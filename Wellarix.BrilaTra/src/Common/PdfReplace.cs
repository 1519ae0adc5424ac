using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 背景PDFの差し替え指定(top の pdfFileName = zip 内の PDF、pdfReplacePage = 差し替えるシート番号 "1,3")の確認
    /// </summary>
    public class PdfReplace
    {
        /// <summary>
        /// 差し替え指定を確認します: PDF が zip にあり、シート番号が帳票(type "rep")または定義("def")のシートにあること。
        /// </summary>
        public bool CheckData(XElement xSrcReport, ZipFile zipFiles, ConnectionManager cm, int topId, string type)
        {
            string fileName = (string)xSrcReport.Element("top").Element("pdfFileName");
            string pages = (string)xSrcReport.Element("top").Element("pdfReplacePage");
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(pages)) return false;
            if (zipFiles == null || !zipFiles.Any(entry => entry.FileName == fileName && fileName.ToLower().EndsWith(".pdf"))) return false;

            int sheetCount;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = type == "def" ? "SELECT COUNT(1) FROM def_sheet WHERE def_top_id = :top_id" : "SELECT COUNT(1) FROM rep_sheet WHERE rep_top_id = :top_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                sheetCount = System.Convert.ToInt32(command.ExecuteScalar());
            }
            foreach (string page in pages.Split(','))
            {
                int sheetNo;
                if (!int.TryParse(page.Trim(), out sheetNo) || sheetNo < 1 || sheetNo > sheetCount) return false;
            }
            return true;
        }
    }
}
