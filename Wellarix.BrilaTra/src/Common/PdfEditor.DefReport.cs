using System;
using System.Data;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票定義のPDF(管理サイトの定義詳細の「PDF表示」)
    /// </summary>
    public partial class PdfEditor
    {
        private readonly int defTopId;

        /// <summary>クラスターの枠線を描くか</summary>
        public bool IsClusterLine { get; set; }

        /// <summary>
        /// 帳票定義のシートの背景画像を1ページずつ並べたPDFを返します。IsClusterLine のときはクラスターの位置に枠線を描きます。
        /// </summary>
        /// <param name="sheetNo">シート番号(-1 はすべてのシート)</param>
        public byte[] GetPdfDef(int sheetNo)
        {
            DataTable sheets = Select("SELECT def_sheet_id, def_sheet_no, background_image_file FROM def_sheet WHERE def_top_id = :id"
                + (sheetNo < 0 ? string.Empty : " AND def_sheet_no = " + sheetNo) + " ORDER BY def_sheet_no", defTopId);
            using (var stream = new MemoryStream())
            {
                using (var doc = new Document(PageSize.A4, 0f, 0f, 0f, 0f))
                {
                    PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                    bool opened = false;
                    foreach (DataRow sheet in sheets.Rows)
                    {
                        var background = sheet["background_image_file"] as byte[];
                        Image image = background != null && background.Length > 0 ? Image.GetInstance(background) : null;
                        doc.SetPageSize(image != null ? new Rectangle(image.Width, image.Height) : PageSize.A4);
                        if (!opened) { doc.Open(); opened = true; } else doc.NewPage();
                        // 背景も枠線もないシートも1ページとして残す(iText は何も描かないページを捨てる)
                        writer.PageEmpty = false;
                        Rectangle page = doc.PageSize;
                        PdfContentByte cb = writer.DirectContent;
                        if (image != null)
                        {
                            image.SetAbsolutePosition(0, 0);
                            cb.AddImage(image);
                        }
                        if (!IsClusterLine) continue;
                        foreach (DataRow cluster in Select(@"SELECT left_position, top_position, right_position, bottom_position
                            FROM def_cluster WHERE def_sheet_id = :id ORDER BY cluster_id", (int)sheet["def_sheet_id"]).Rows)
                        {
                            decimal left, top, right, bottom;
                            if (!decimal.TryParse(Convert.ToString(cluster["left_position"]), out left) || !decimal.TryParse(Convert.ToString(cluster["top_position"]), out top)
                                || !decimal.TryParse(Convert.ToString(cluster["right_position"]), out right) || !decimal.TryParse(Convert.ToString(cluster["bottom_position"]), out bottom))
                                continue;
                            cb.SetRgbColorStroke(255, 0, 0);
                            cb.Rectangle((float)left * page.Width, page.Height - (float)bottom * page.Height,
                                (float)(right - left) * page.Width, (float)(bottom - top) * page.Height);
                            cb.Stroke();
                        }
                    }
                    if (!opened)
                    {
                        doc.Open();
                        doc.Add(new Chunk(" "));
                    }
                    doc.Close();
                }
                return stream.ToArray();
            }
        }
    }
}
