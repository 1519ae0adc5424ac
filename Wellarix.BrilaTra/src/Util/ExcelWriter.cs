using System;
using System.Data;
using System.Data.Common;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 帳票のExcelファイル作成クラス(サーバー側)
    /// 帳票定義の元Excel(def_top.def_file、形式は def_file_type)に、クラスターの値をセル(rep_cluster.cell_addr)へ書きます。
    /// シートは帳票シートの順(rep_sheet_no)にExcelのシートへ対応します。元Excelが無い定義では新しいブックに書きます。
    /// </summary>
    public class ExcelWriter
    {
        private readonly ConnectionManager cm;
        private string tempFilePath;

        public ExcelWriter(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>帳票出力元基本ファイル名称(出力先フォルダ + ファイル名、拡張子なし。ReportWriter.FileNameBase)</summary>
        public string FileNameBase { get; set; } = string.Empty;
        /// <summary>ユーザID</summary>
        public string UserId { get; set; }
        /// <summary>true なら一時ファイルだけを作り、出力先には書きません(ダウンロード用)</summary>
        public bool BinaryMode { get; set; }

        /// <summary>
        /// 帳票のExcelファイルを作成します。一時ファイルに書き、BinaryMode でなければ FileNameBase + 拡張子 にも書きます。
        /// </summary>
        /// <param name="repTopId">帳票ID</param>
        /// <returns>作成したファイルのパス(BinaryMode なら一時ファイル)</returns>
        public string WriteExcel(int repTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT d.def_file, d.def_file_type FROM rep_top t"
                    + " LEFT JOIN def_top d ON d.def_top_id = t.def_top_id WHERE t.rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                byte[] defFile = null;
                string fileType = null;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        defFile = dt.Rows[0]["def_file"] as byte[];
                        fileType = dt.Rows[0]["def_file_type"].ToString();
                    }
                }
                if (fileType != "xls") fileType = "xlsx";

                IWorkbook workbook = defFile != null && defFile.Length > 0
                    ? WorkbookFactory.Create(new MemoryStream(defFile))
                    : new XSSFWorkbook();

                command.Parameters.Clear();
                command.CommandText = "SELECT s.rep_sheet_no, s.rep_sheet_name, c.cell_addr, c.input_value, c.display_value"
                    + " FROM rep_sheet s INNER JOIN rep_cluster c ON c.rep_sheet_id = s.rep_sheet_id"
                    + " WHERE s.rep_top_id = :rep_top_id AND COALESCE(c.cell_addr, '') <> '' ORDER BY s.rep_sheet_no, c.cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        int sheetIndex = Convert.ToInt32(row["rep_sheet_no"]) - 1;
                        while (workbook.NumberOfSheets <= sheetIndex)
                        {
                            workbook.CreateSheet(workbook.NumberOfSheets == sheetIndex ? row["rep_sheet_name"].ToString() : null);
                        }
                        SetCellValue(workbook.GetSheetAt(sheetIndex), row["cell_addr"].ToString(), row["input_value"].ToString(), row["display_value"].ToString());
                    }
                }
                if (workbook.NumberOfSheets == 0) workbook.CreateSheet();

                string directory = Path.Combine(TemporaryDirectory.DirectoryPath, "excel");
                Directory.CreateDirectory(directory);
                tempFilePath = Path.Combine(directory, Guid.NewGuid().ToString("N") + "." + fileType);
                using (FileStream stream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(stream, false);
                }
                workbook.Close();

                if (BinaryMode) return tempFilePath;
                string path = FileNameBase + "." + fileType;
                int separator = Math.Max(path.LastIndexOf('\\'), path.LastIndexOf('/'));
                if (separator > 0) Directory.CreateDirectory(path.Substring(0, separator));
                File.Copy(tempFilePath, path, true);
                return path;
            }
        }

        /// <summary>
        /// WriteExcel で作成した一時ファイルのパスを返します。
        /// </summary>
        public string GetTempFilePath()
        {
            return tempFilePath;
        }

        /// <summary>セル("B3"、"$B$3")に値を書きます(入力値が数値なら数値、そうでなければ表示値、表示値が無ければ入力値)。</summary>
        private static void SetCellValue(ISheet sheet, string cellAddr, string inputValue, string displayValue)
        {
            CellReference reference = new CellReference(cellAddr.Replace("$", string.Empty));
            IRow row = sheet.GetRow(reference.Row) ?? sheet.CreateRow(reference.Row);
            ICell cell = row.GetCell(reference.Col) ?? row.CreateCell(reference.Col);
            double number;
            if (double.TryParse(inputValue, out number)) cell.SetCellValue(number);
            else cell.SetCellValue(string.IsNullOrEmpty(displayValue) ? inputValue : displayValue);
        }
    }
}
