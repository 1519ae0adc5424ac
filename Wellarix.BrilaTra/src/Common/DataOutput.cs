using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票のデータ出力(CSV)です。定義(原本ID)ごとの出力レイアウト(conmas/top の fields・sheets/sheet の fields・clusters)に従い、
    /// 帳票1件を1行(isClusterDetail が True ならクラスター1件を1行)にしたCSVを一時フォルダに書き、GetZip でまとめます。
    /// 項目ID は TopField・SheetField のプロパティ名("Top_列名"・"Sheet_列名")で、値は帳票・シートの同名の列です(列が無ければ空)。
    /// </summary>
    public class DataOutput
    {
        /// <summary>出力レイアウトと出力する帳票</summary>
        public class ProductDesign
        {
            /// <summary>定義の原本ID</summary>
            public int DefTopOrg { get; set; }
            /// <summary>定義名</summary>
            public string DefTopName { get; set; }
            /// <summary>出力する帳票</summary>
            public List<RepTopLayoutInfo> Reports { get; set; } = new List<RepTopLayoutInfo>();
            /// <summary>出力レイアウト(conmas 要素)</summary>
            public XElement XOutputLayout { get; set; }
        }

        /// <summary>出力する帳票</summary>
        public class RepTopLayoutInfo
        {
            /// <summary>帳票ID</summary>
            public int RepTopId { get; set; }
        }

        /// <summary>帳票の出力項目(プロパティ名が項目ID、リソースキー)</summary>
        public class TopField
        {
            public string Top_rep_top_id { get; set; }
            public string Top_rep_top_name { get; set; }
            public string Top_rep_top_org { get; set; }
            public string Top_rep_top_org_name { get; set; }
            public string Top_rev_no { get; set; }
            public string Top_def_top_id { get; set; }
            public string Top_def_top_name { get; set; }
            public string Top_public_status { get; set; }
            public string Top_public_status_name { get; set; }
            public string Top_edit_refer_status { get; set; }
            public string Top_edit_refer_status_name { get; set; }
            public string Top_report_type { get; set; }
            public string Top_report_type_name { get; set; }
            public string Top_rep_sheet_count { get; set; }
            public string Top_display_sheet_number { get; set; }
            public string Top_server_version { get; set; }
            public string Top_auto_gen { get; set; }
            public string Top_auto_gen_name { get; set; }
            public string Top_auto_select_gen { get; set; }
            public string Top_auto_select_gen_name { get; set; }
            public string Top_mobile_save { get; set; }
            public string Top_mobile_save_name { get; set; }
            public string Top_remarks_edit { get; set; }
            public string Top_remarks_edit_name { get; set; }
            public string Top_rep_row_no { get; set; }
            public string Top_rep_row_name { get; set; }
            public string Top_pin_point { get; set; }
            public string Top_pin_x { get; set; }
            public string Top_pin_y { get; set; }
            public string Top_deleted { get; set; }
            public string Top_top_thumbnail { get; set; }
            public string Top_top_remarks_name1 { get; set; }
            public string Top_top_remarks1 { get; set; }
            public string Top_top_remarks_name2 { get; set; }
            public string Top_top_remarks2 { get; set; }
            public string Top_top_remarks_name3 { get; set; }
            public string Top_top_remarks3 { get; set; }
            public string Top_top_remarks_name4 { get; set; }
            public string Top_top_remarks4 { get; set; }
            public string Top_top_remarks_name5 { get; set; }
            public string Top_top_remarks5 { get; set; }
            public string Top_top_remarks_name6 { get; set; }
            public string Top_top_remarks6 { get; set; }
            public string Top_top_remarks_name7 { get; set; }
            public string Top_top_remarks7 { get; set; }
            public string Top_top_remarks_name8 { get; set; }
            public string Top_top_remarks8 { get; set; }
            public string Top_top_remarks_name9 { get; set; }
            public string Top_top_remarks9 { get; set; }
            public string Top_top_remarks_name10 { get; set; }
            public string Top_top_remarks10 { get; set; }
            public string Top_sys_regist_term { get; set; }
            public string Top_sys_regist_user { get; set; }
            public string Top_sys_regist_user_name { get; set; }
            public string Top_sys_regist_time { get; set; }
            public string Top_sys_update_term { get; set; }
            public string Top_sys_update_user { get; set; }
            public string Top_sys_update_user_name { get; set; }
            public string Top_sys_update_time { get; set; }
        }

        /// <summary>シートの出力項目(プロパティ名が項目ID、リソースキー)</summary>
        public class SheetField
        {
            public string Sheet_rep_sheet_id { get; set; }
            public string Sheet_rep_sheet_name { get; set; }
            public string Sheet_rep_sheet_no { get; set; }
            public string Sheet_def_sheet_id { get; set; }
            public string Sheet_def_sheet_name { get; set; }
            public string Sheet_background_image { get; set; }
            public string Sheet_input_image { get; set; }
            public string Sheet_sheet_thumbnail { get; set; }
            public string Sheet_layer_input_value { get; set; }
            public string Sheet_sheet_remarks_name1 { get; set; }
            public string Sheet_sheet_remarks1 { get; set; }
            public string Sheet_sheet_remarks_name2 { get; set; }
            public string Sheet_sheet_remarks2 { get; set; }
            public string Sheet_sheet_remarks_name3 { get; set; }
            public string Sheet_sheet_remarks3 { get; set; }
            public string Sheet_sheet_remarks_name4 { get; set; }
            public string Sheet_sheet_remarks4 { get; set; }
            public string Sheet_sheet_remarks_name5 { get; set; }
            public string Sheet_sheet_remarks5 { get; set; }
            public string Sheet_sheet_remarks_name6 { get; set; }
            public string Sheet_sheet_remarks6 { get; set; }
            public string Sheet_sheet_remarks_name7 { get; set; }
            public string Sheet_sheet_remarks7 { get; set; }
            public string Sheet_sheet_remarks_name8 { get; set; }
            public string Sheet_sheet_remarks8 { get; set; }
            public string Sheet_sheet_remarks_name9 { get; set; }
            public string Sheet_sheet_remarks9 { get; set; }
            public string Sheet_sheet_remarks_name10 { get; set; }
            public string Sheet_sheet_remarks10 { get; set; }
            public string Sheet_sys_regist_term { get; set; }
            public string Sheet_sys_regist_user { get; set; }
            public string Sheet_sys_regist_user_name { get; set; }
            public string Sheet_sys_regist_time { get; set; }
            public string Sheet_sys_update_term { get; set; }
            public string Sheet_sys_update_user { get; set; }
            public string Sheet_sys_update_user_name { get; set; }
            public string Sheet_sys_update_time { get; set; }
        }

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string locale;
        private readonly string workFolder;
        private Encoding encoding = Encoding.UTF8;

        /// <summary>出力レイアウト(CustomDesign で作る)</summary>
        public List<ProductDesign> ProductDesigns { get; set; } = new List<ProductDesign>();
        /// <summary>画像クラスターの画像もファイルに書くか</summary>
        public bool WithImage { get; set; }
        /// <summary>出力ファイル名に AutoOutputBaseFileName を使うか</summary>
        public bool UseAutoOutputFileName { get; set; }
        /// <summary>自動出力のファイル名(拡張子なし)</summary>
        public string AutoOutputBaseFileName { get; set; }

        public DataOutput(ConnectionManager cm, string userId, string locale)
        {
            this.cm = cm;
            this.userId = userId;
            this.locale = locale;
            workFolder = Path.Combine(TemporaryDirectory.DirectoryPath, "dataoutput", Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// CSV の文字コードを mst_common の ENCODING(言語ごと、コードページ)にします。未設定なら UTF-8。
        /// </summary>
        public void SetEncoding(string locale)
        {
            int codePage;
            string value = ConMasUtility.GetMstCommonValue(cm, "ENCODING", locale);
            encoding = int.TryParse(value, out codePage) ? Encoding.GetEncoding(codePage) : Encoding.UTF8;
        }

        /// <summary>
        /// 帳票の定義ごとに、保存した出力レイアウト(data_output_layout.manager_output_layout)、無ければ全シート・全クラスターを出す
        /// レイアウトで ProductDesigns を作ります。
        /// </summary>
        /// <param name="repTopIds">帳票ID</param>
        /// <param name="isClusterDetail">保存レイアウトが無いとき、クラスター1件を1行にするか</param>
        public void CustomDesign(List<int> repTopIds, bool isClusterDetail)
        {
            ProductDesigns = new List<ProductDesign>();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                foreach (var group in repTopIds.Select(id => new { RepTopId = id, Def = GetDef(command, id) })
                    .Where(rep => rep.Def != null).GroupBy(rep => (int)rep.Def["def_top_org"]))
                {
                    DataRow def = group.First().Def;
                    command.Parameters.Clear();
                    command.CommandText = "SELECT manager_output_layout FROM data_output_layout WHERE def_top_org = :def_top_org";
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_org", group.Key));
                    string saved = command.ExecuteScalar() as string;
                    ProductDesigns.Add(new ProductDesign
                    {
                        DefTopOrg = group.Key,
                        DefTopName = def["def_top_name"].ToString(),
                        Reports = group.Select(rep => new RepTopLayoutInfo { RepTopId = rep.RepTopId }).ToList(),
                        XOutputLayout = !string.IsNullOrEmpty(saved) ? XElement.Parse(saved) : DefaultLayout(command, (int)def["def_top_id"], isClusterDetail),
                    });
                }
            }
        }

        /// <summary>
        /// 出力レイアウトに従い、帳票をCSVファイル(subFolder\fileBaseName.csv)に書きます。
        /// </summary>
        /// <param name="design">出力レイアウトと帳票</param>
        /// <param name="subFolder">zip の中のフォルダ(空ならなし)</param>
        /// <param name="fileBaseName">ファイル名(拡張子なし。UseAutoOutputFileName なら AutoOutputBaseFileName)</param>
        /// <param name="withHeader">見出し行を書くか</param>
        public void OutputData(ProductDesign design, string subFolder, string fileBaseName, bool withHeader)
        {
            string folder = string.IsNullOrEmpty(subFolder) ? workFolder : Path.Combine(workFolder, subFolder);
            Directory.CreateDirectory(folder);
            if (UseAutoOutputFileName && !string.IsNullOrEmpty(AutoOutputBaseFileName)) fileBaseName = AutoOutputBaseFileName;
            fileBaseName = ReportUtils.ReplaceProhibition(fileBaseName);

            XElement xTop = design.XOutputLayout.Element("top");
            bool isClusterDetail = xTop.Element("isClusterDetail") != null && xTop.Element("isClusterDetail").Value.Equals("True", StringComparison.OrdinalIgnoreCase);
            List<string> topFields = xTop.Element("fields")?.Elements("field").Select(f => f.Value).ToList() ?? new List<string>();
            var sheets = (xTop.Element("sheets")?.Elements("sheet") ?? Enumerable.Empty<XElement>()).Select(xSheet => new
            {
                SheetOrg = xSheet.Element("sheetOrg")?.Value,
                Fields = xSheet.Element("fields")?.Elements("field").Select(f => f.Value).ToList() ?? new List<string>(),
                Clusters = (xSheet.Element("clusters")?.Elements("cluster") ?? Enumerable.Empty<XElement>())
                    .Where(c => c.Attribute("isOutput")?.Value == "1")
                    .Select(c => new { Id = int.Parse(c.Value), Name = c.Attribute("name")?.Value, Display = c.Attribute("outputType")?.Value == "1" }).ToList(),
            }).ToList();

            List<List<string>> lines = new List<List<string>>();
            if (withHeader)
            {
                List<string> header = topFields.Select(FieldLabel).ToList();
                if (isClusterDetail)
                {
                    header.AddRange(sheets.SelectMany(s => s.Fields).Distinct().Select(FieldLabel));
                    header.Add(IRResource.ResourceManager.GetString("cluster_name") ?? "cluster_name");
                    header.Add(IRResource.ResourceManager.GetString("Value") ?? "value");
                }
                else
                {
                    foreach (var sheet in sheets)
                    {
                        header.AddRange(sheet.Fields.Select(FieldLabel));
                        header.AddRange(sheet.Clusters.Select(c => c.Name));
                    }
                }
                lines.Add(header);
            }

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                foreach (RepTopLayoutInfo report in design.Reports)
                {
                    DataRow top = GetTop(command, report.RepTopId);
                    if (top == null) continue;
                    List<string> topValues = topFields.Select(f => ColumnValue(top, f, "Top_")).ToList();
                    List<string> line = new List<string>(topValues);
                    foreach (var sheet in sheets)
                    {
                        DataTable repSheets = GetSheets(command, report.RepTopId, sheet.SheetOrg);
                        DataRow repSheet = repSheets.Rows.Count > 0 ? repSheets.Rows[0] : null;
                        if (isClusterDetail)
                        {
                            foreach (DataRow detailSheet in repSheets.Rows)
                            {
                                DataTable clusters = GetClusters(command, (int)detailSheet["rep_sheet_id"]);
                                foreach (var cluster in sheet.Clusters)
                                {
                                    DataRow row = clusters.Rows.Find(cluster.Id);
                                    List<string> detail = new List<string>(topValues);
                                    detail.AddRange(sheets.SelectMany(s => s.Fields).Distinct().Select(f => sheet.Fields.Contains(f) ? ColumnValue(detailSheet, f, "Sheet_") : string.Empty));
                                    detail.Add(cluster.Name);
                                    detail.Add(ClusterValue(row, cluster.Display));
                                    lines.Add(detail);
                                    if (WithImage) WriteImage(folder, report.RepTopId, detailSheet, cluster.Id, row);
                                }
                            }
                            continue;
                        }
                        line.AddRange(sheet.Fields.Select(f => repSheet == null ? string.Empty : ColumnValue(repSheet, f, "Sheet_")));
                        DataTable sheetClusters = repSheet == null ? null : GetClusters(command, (int)repSheet["rep_sheet_id"]);
                        foreach (var cluster in sheet.Clusters)
                        {
                            DataRow row = sheetClusters?.Rows.Find(cluster.Id);
                            line.Add(ClusterValue(row, cluster.Display));
                            if (WithImage && repSheet != null) WriteImage(folder, report.RepTopId, repSheet, cluster.Id, row);
                        }
                    }
                    if (!isClusterDetail) lines.Add(line);
                }
            }

            using (StreamWriter writer = new StreamWriter(Path.Combine(folder, fileBaseName + ".csv"), false, encoding))
            {
                foreach (List<string> line in lines)
                {
                    writer.Write(string.Join(",", line.Select(v => "\"" + ConMasUtility.EscapeCsvValue(v) + "\"")) + "\r\n");
                }
            }
        }

        /// <summary>
        /// OutputData で書いたファイルを zip にまとめ、そのパスを返します。
        /// </summary>
        public string GetZip()
        {
            Directory.CreateDirectory(workFolder);
            string path = workFolder + ".zip";
            using (ZipFile zip = new ZipFile(Encoding.UTF8))
            {
                zip.AddDirectory(workFolder);
                zip.Save(path);
            }
            return path;
        }

        /// <summary>
        /// シートの複写枚数(同じ帳票で、指定シートと同じ定義シートから作られたシートの数)を返します。
        /// </summary>
        /// <param name="repSheetId">帳票シートID(空なら 0)</param>
        public static int GetCopySheetCount(string repSheetId)
        {
            int id;
            if (!int.TryParse(repSheetId, out id)) return 0;
            using (ConnectionManager connection = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connection.GetConnection();
                command.Connection.Open();
                command.CommandText = "SELECT COUNT(1) FROM rep_sheet s INNER JOIN rep_sheet o ON o.rep_top_id = s.rep_top_id AND o.def_sheet_id = s.def_sheet_id"
                    + " WHERE s.rep_sheet_id = :rep_sheet_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", id));
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// 印刷するシート番号の指定("1,3-5" のようにカンマ区切りの番号と範囲)を読み、番号の一覧を返します。
        /// </summary>
        /// <param name="selectNo">シート番号の指定</param>
        /// <param name="isValid">読めたとき true、空や読めない指定は false</param>
        public static List<int> GetPrintPage(string selectNo, ref bool isValid)
        {
            List<int> pages = new List<int>();
            isValid = false;
            if (string.IsNullOrWhiteSpace(selectNo)) return pages;
            foreach (string part in selectNo.Split(',').Select(p => p.Trim()))
            {
                string[] range = part.Split('-');
                int from, to;
                if (range.Length == 1 && int.TryParse(range[0], out from) && from > 0)
                {
                    pages.Add(from);
                }
                else if (range.Length == 2 && int.TryParse(range[0].Trim(), out from) && int.TryParse(range[1].Trim(), out to) && from > 0 && from <= to)
                {
                    pages.AddRange(Enumerable.Range(from, to - from + 1));
                }
                else
                {
                    return new List<int>();
                }
            }
            isValid = true;
            return pages.Distinct().OrderBy(p => p).ToList();
        }

        /// <summary>全シート・全クラスターを出力するレイアウト(帳票ID・帳票名と、シートごとのクラスター)</summary>
        public static XElement DefaultLayout(DbCommand command, int defTopId, bool isClusterDetail)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT s.def_sheet_no, c.cluster_id, c.cluster_name FROM def_sheet s INNER JOIN def_cluster c ON c.def_sheet_id = s.def_sheet_id"
                + " WHERE s.def_top_id = :def_top_id ORDER BY s.def_sheet_no, c.cluster_id";
            command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            XElement xSheets = new XElement("sheets");
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (var sheet in dt.AsEnumerable().GroupBy(row => row["def_sheet_no"].ToString()))
                {
                    xSheets.Add(new XElement("sheet", new XElement("sheetOrg", sheet.Key), new XElement("fields"),
                        new XElement("clusters", sheet.Select(row => new XElement("cluster", row["cluster_id"].ToString(),
                            new XAttribute("isOutput", "1"),
                            new XAttribute("name", string.IsNullOrEmpty(row["cluster_name"].ToString()) ? "cluster_" + row["cluster_id"] : row["cluster_name"].ToString()),
                            new XAttribute("outputType", "0"))))));
                }
            }
            return new XElement("conmas", new XElement("top",
                new XElement("fields", new XElement("field", "Top_rep_top_id"), new XElement("field", "Top_rep_top_name")),
                new XElement("isClusterDetail", isClusterDetail.ToString()), xSheets));
        }

        /// <summary>帳票の定義(def_top_id、原本ID、定義名)</summary>
        private static DataRow GetDef(DbCommand command, int repTopId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT d.def_top_id, COALESCE(d.def_top_org, d.def_top_id) AS def_top_org, d.def_top_name"
                + " FROM rep_top t INNER JOIN def_top d ON d.def_top_id = t.def_top_id WHERE t.rep_top_id = :rep_top_id";
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>帳票(rep_top の列と定義名・ユーザー名)</summary>
        private static DataRow GetTop(DbCommand command, int repTopId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT t.*, d.def_top_name, ru.user_name AS sys_regist_user_name, uu.user_name AS sys_update_user_name"
                + " FROM rep_top t LEFT JOIN def_top d ON d.def_top_id = t.def_top_id"
                + " LEFT JOIN mst_user ru ON ru.user_id = t.sys_regist_user LEFT JOIN mst_user uu ON uu.user_id = t.sys_update_user"
                + " WHERE t.rep_top_id = :rep_top_id";
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>帳票のシートのうち、定義シート番号が sheetOrg のもの(シート番号順)</summary>
        private static DataTable GetSheets(DbCommand command, int repTopId, string sheetOrg)
        {
            int sheetNo;
            int.TryParse(sheetOrg, out sheetNo);
            command.Parameters.Clear();
            command.CommandText = "SELECT s.*, d.def_sheet_name, d.def_sheet_no AS sheet_no_org FROM rep_sheet s LEFT JOIN def_sheet d ON d.def_sheet_id = s.def_sheet_id"
                + " WHERE s.rep_top_id = :rep_top_id AND COALESCE(d.def_sheet_no, s.rep_sheet_no) = :sheet_no ORDER BY s.rep_sheet_no";
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_no", sheetNo));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>シートのクラスター(cluster_id で引ける)</summary>
        private static DataTable GetClusters(DbCommand command, int repSheetId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT cluster_id, cluster_type, input_value, display_value, image_file FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id";
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
            dt.PrimaryKey = new[] { dt.Columns["cluster_id"] };
            return dt;
        }

        /// <summary>項目ID("Top_列名"・"Sheet_列名")の列の値(列が無ければ空)</summary>
        private static string ColumnValue(DataRow row, string fieldId, string prefix)
        {
            string column = fieldId.StartsWith(prefix) ? fieldId.Substring(prefix.Length) : fieldId;
            if (!row.Table.Columns.Contains(column) || row[column] is DBNull) return string.Empty;
            object value = row[column];
            return value is DateTime ? ((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss") : value.ToString();
        }

        /// <summary>クラスターの値(outputType 1 は表示値、0 は入力値)</summary>
        private static string ClusterValue(DataRow row, bool display)
        {
            if (row == null) return string.Empty;
            return (display ? row["display_value"] : row["input_value"]).ToString();
        }

        /// <summary>項目の見出し(リソース、無ければ項目ID)</summary>
        private static string FieldLabel(string fieldId)
        {
            return IRResource.ResourceManager.GetString(fieldId) ?? fieldId;
        }

        /// <summary>画像クラスターの画像を images\帳票ID_シートID_クラスターID.jpg に書きます。</summary>
        private static void WriteImage(string folder, int repTopId, DataRow repSheet, int clusterId, DataRow cluster)
        {
            byte[] image = cluster?["image_file"] as byte[];
            if (image == null || image.Length == 0) return;
            string imageFolder = Path.Combine(folder, "images");
            Directory.CreateDirectory(imageFolder);
            File.WriteAllBytes(Path.Combine(imageFolder, string.Format("{0}_{1}_{2}.jpg", repTopId, repSheet["rep_sheet_id"], clusterId)), image);
        }
    }
}
