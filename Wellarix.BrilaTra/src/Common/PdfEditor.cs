using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票のPDF作成クラス
    /// シートごとに背景画像の大きさのページを作り、背景画像を敷いて、クラスターの値(表示値、無ければ入力値)と画像をその位置に描きます。
    /// クラスターの位置(left/top/right/bottom)はシートに対する比率です。背景画像の無いシートは A4 です。
    /// </summary>
    public partial class PdfEditor : IDisposable
    {
        private readonly ConnectionManager cm;
        private readonly int repTopId;
        private readonly string locale;
        private readonly string userId;
        private string tempFilePath;

        public PdfEditor(int repTopId, ConnectionManager cm, string locale, string userId)
        {
            this.repTopId = repTopId;
            this.cm = cm;
            this.locale = locale;
            this.userId = userId;
        }

        public PdfEditor(ConnectionManager cm, string locale, string userId, int defTopId, int repTopId) : this(repTopId, cm, locale, userId)
        {
            this.defTopId = defTopId;
        }

        /// <summary>出力するレイヤー(null はすべて)</summary>
        public List<int> Layer { get; set; }
        /// <summary>初期判定表示</summary>
        public bool IsInitJudgeDisplay { get; set; }

        /// <summary>
        /// 帳票全シートのPDFを一時ファイルに作成します。
        /// </summary>
        /// <param name="isXdw">DocuWorks に変換するか(変換はしません)</param>
        public void EditPdfFull(bool isXdw)
        {
            DataTable sheets = Select("SELECT rep_sheet_id, rep_sheet_no, background_image_file FROM rep_sheet WHERE rep_top_id = :id ORDER BY rep_sheet_no", repTopId);
            tempFilePath = Path.Combine(Path.GetTempPath(), string.Format("report_{0}_{1}.pdf", repTopId, Guid.NewGuid().ToString("N")));
            using (var stream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
            using (var doc = new Document(PageSize.A4, 0f, 0f, 0f, 0f))
            {
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                var font = new Font(CreateBaseFont(), 10f);
                bool opened = false;
                foreach (DataRow sheet in sheets.Rows)
                {
                    var background = sheet["background_image_file"] as byte[];
                    Image image = background != null && background.Length > 0 ? Image.GetInstance(background) : null;
                    doc.SetPageSize(image != null ? new Rectangle(image.Width, image.Height) : PageSize.A4);
                    if (!opened) { doc.Open(); opened = true; } else doc.NewPage();
                    // 背景も記入もないシートも1ページとして残す(iText は何も描かないページを捨てる)
                    writer.PageEmpty = false;
                    Rectangle page = doc.PageSize;
                    PdfContentByte cb = writer.DirectContent;
                    if (image != null)
                    {
                        image.SetAbsolutePosition(0, 0);
                        cb.AddImage(image);
                    }
                    foreach (DataRow cluster in Select(@"SELECT left_position, top_position, right_position, bottom_position, input_value, display_value, image_file
                        FROM rep_cluster WHERE rep_sheet_id = :id ORDER BY cluster_id", (int)sheet["rep_sheet_id"]).Rows)
                    {
                        decimal left, top, right, bottom;
                        if (!decimal.TryParse(Convert.ToString(cluster["left_position"]), out left) || !decimal.TryParse(Convert.ToString(cluster["top_position"]), out top)
                            || !decimal.TryParse(Convert.ToString(cluster["right_position"]), out right) || !decimal.TryParse(Convert.ToString(cluster["bottom_position"]), out bottom))
                            continue;
                        float x1 = (float)left * page.Width, x2 = (float)right * page.Width;
                        float y1 = page.Height - (float)bottom * page.Height, y2 = page.Height - (float)top * page.Height;
                        var picture = cluster["image_file"] as byte[];
                        if (picture != null && picture.Length > 0)
                        {
                            Image clusterImage = Image.GetInstance(picture);
                            clusterImage.ScaleToFit(x2 - x1, y2 - y1);
                            clusterImage.SetAbsolutePosition(x1, y1);
                            cb.AddImage(clusterImage);
                            continue;
                        }
                        string text = Convert.ToString(cluster["display_value"]);
                        if (string.IsNullOrEmpty(text)) text = Convert.ToString(cluster["input_value"]);
                        if (string.IsNullOrEmpty(text)) continue;
                        var column = new ColumnText(cb);
                        column.SetSimpleColumn(new Phrase(text, font), x1, y1, x2, y2, 12f, Element.ALIGN_LEFT);
                        column.Go();
                    }
                }
                if (!opened)
                {
                    doc.Open();
                    doc.Add(new Chunk(" "));
                }
                doc.Close();
            }
        }

        /// <summary>
        /// EditPdfFull で作ったPDFのパス
        /// </summary>
        public string GetTempFilePath()
        {
            return tempFilePath;
        }

        /// <summary>
        /// シートの大きさ(背景画像のピクセル数、無ければ A4 のポイント数)
        /// </summary>
        public System.Drawing.SizeF GetSheetSize(int sheetNo)
        {
            DataTable dt = Select("SELECT background_image_file FROM rep_sheet WHERE rep_top_id = :id AND rep_sheet_no = " + sheetNo, repTopId);
            var background = dt.Rows.Count > 0 ? dt.Rows[0]["background_image_file"] as byte[] : null;
            if (background == null || background.Length == 0) return new System.Drawing.SizeF(PageSize.A4.Width, PageSize.A4.Height);
            Image image = Image.GetInstance(background);
            return new System.Drawing.SizeF(image.Width, image.Height);
        }

        /// <summary>
        /// 帳票のサムネイル(rep_top.thumbnail_file)を1枚目のシートの背景画像から作り直します。
        /// </summary>
        /// <param name="isUpdateTime">帳票の更新日時も更新するか</param>
        public void UpdateThumbnail(bool isUpdateTime)
        {
            DataTable dt = Select("SELECT background_image_file FROM rep_sheet WHERE rep_top_id = :id ORDER BY rep_sheet_no LIMIT 1", repTopId);
            var background = dt.Rows.Count > 0 ? dt.Rows[0]["background_image_file"] as byte[] : null;
            if (background == null || background.Length == 0) return;
            byte[] thumbnail;
            using (var source = System.Drawing.Image.FromStream(new MemoryStream(background)))
            using (var small = source.GetThumbnailImage(Math.Max(1, source.Width * 200 / Math.Max(source.Width, source.Height)),
                Math.Max(1, source.Height * 200 / Math.Max(source.Width, source.Height)), null, IntPtr.Zero))
            using (var ms = new MemoryStream())
            {
                small.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                thumbnail = ms.ToArray();
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "UPDATE rep_top SET thumbnail_file = :thumbnail_file"
                    + (isUpdateTime ? ", sys_update_user = :user_id, sys_update_time = now()" : string.Empty) + " WHERE rep_top_id = :id";
                command.Parameters.Add(DbFactory.CreateParameter("thumbnail_file", thumbnail));
                if (isUpdateTime) command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("id", repTopId));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 文字を描くフォント(共通設定 PDF_BASE_FONT/FONT_FILE のフォントファイル、日本語も描けるよう埋め込み)
        /// </summary>
        private BaseFont CreateBaseFont()
        {
            return BaseFont.CreateFont(ConMasUtility.GetMstCommonValue(cm, "PDF_BASE_FONT", "FONT_FILE"), BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        }

        private DataTable Select(string sql, int id)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = sql;
                command.Parameters.Add(DbFactory.CreateParameter("id", id));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// 一時PDFは残します(呼び出し元が Dispose の後に返すため)。
        /// </summary>
        public void Dispose()
        {
        }
    }
}
