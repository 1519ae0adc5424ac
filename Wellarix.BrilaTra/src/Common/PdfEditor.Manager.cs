using System;
using System.Data;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 管理サイトの入力帳票のPDF(1シート)とサムネイル
    /// </summary>
    public partial class PdfEditor
    {
        /// <summary>このクラスターだけを描く(null はすべて)</summary>
        public int? ClusterId { get; set; }
        /// <summary>文字の大きさを枠に合わせず 10pt で描くか</summary>
        public bool IsForciblyFontSize { get; set; }

        /// <summary>
        /// 帳票の1シートのPDFを返します。IsClusterLine のときはクラスターの位置に枠線を描きます。
        /// </summary>
        public byte[] EditPdfSheet(int sheetNo)
        {
            DataTable sheets = Select("SELECT rep_sheet_id, background_image_file FROM rep_sheet WHERE rep_top_id = :id AND rep_sheet_no = " + sheetNo, repTopId);
            using (var stream = new MemoryStream())
            {
                using (var doc = new Document(PageSize.A4, 0f, 0f, 0f, 0f))
                {
                    PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                    var background = sheets.Rows.Count > 0 ? sheets.Rows[0]["background_image_file"] as byte[] : null;
                    Image image = background != null && background.Length > 0 ? Image.GetInstance(background) : null;
                    doc.SetPageSize(image != null ? new Rectangle(image.Width, image.Height) : PageSize.A4);
                    doc.Open();
                    doc.Add(new Chunk(" "));
                    Rectangle page = doc.PageSize;
                    PdfContentByte cb = writer.DirectContent;
                    if (image != null)
                    {
                        image.SetAbsolutePosition(0, 0);
                        cb.AddImage(image);
                    }
                    BaseFont baseFont = CreateBaseFont();
                    if (sheets.Rows.Count > 0)
                    {
                        foreach (DataRow cluster in Select(@"SELECT cluster_id, left_position, top_position, right_position, bottom_position, input_value, display_value, image_file
                            FROM rep_cluster WHERE rep_sheet_id = :id ORDER BY cluster_id", (int)sheets.Rows[0]["rep_sheet_id"]).Rows)
                        {
                            if (ClusterId.HasValue && Convert.ToInt32(cluster["cluster_id"]) != ClusterId.Value) continue;
                            decimal left, top, right, bottom;
                            if (!decimal.TryParse(Convert.ToString(cluster["left_position"]), out left) || !decimal.TryParse(Convert.ToString(cluster["top_position"]), out top)
                                || !decimal.TryParse(Convert.ToString(cluster["right_position"]), out right) || !decimal.TryParse(Convert.ToString(cluster["bottom_position"]), out bottom))
                                continue;
                            float x1 = (float)left * page.Width, x2 = (float)right * page.Width;
                            float y1 = page.Height - (float)bottom * page.Height, y2 = page.Height - (float)top * page.Height;
                            if (IsClusterLine)
                            {
                                cb.SetRgbColorStroke(255, 0, 0);
                                cb.Rectangle(x1, y1, x2 - x1, y2 - y1);
                                cb.Stroke();
                            }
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
                            // 枠の高さに収まる大きさ(IsForciblyFontSize のときは 10pt)
                            float size = IsForciblyFontSize ? 10f : Math.Max(4f, Math.Min(10f, (y2 - y1) * 0.8f));
                            var column = new ColumnText(cb);
                            column.SetSimpleColumn(new Phrase(text, new Font(baseFont, size)), x1, y1, x2, y2, size * 1.2f, Element.ALIGN_LEFT);
                            column.Go();
                        }
                    }
                    doc.Close();
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 1枚目のシートの背景画像から作ったサムネイル(PNG)を返します(書き込みは呼び出し元)。背景画像が無ければ null。
        /// </summary>
        public byte[] UpdateThumbnail()
        {
            DataTable dt = Select("SELECT background_image_file FROM rep_sheet WHERE rep_top_id = :id ORDER BY rep_sheet_no LIMIT 1", repTopId);
            var background = dt.Rows.Count > 0 ? dt.Rows[0]["background_image_file"] as byte[] : null;
            if (background == null || background.Length == 0) return null;
            using (var source = System.Drawing.Image.FromStream(new MemoryStream(background)))
            using (var small = source.GetThumbnailImage(Math.Max(1, source.Width * 200 / Math.Max(source.Width, source.Height)),
                Math.Max(1, source.Height * 200 / Math.Max(source.Width, source.Height)), null, IntPtr.Zero))
            using (var ms = new MemoryStream())
            {
                small.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
