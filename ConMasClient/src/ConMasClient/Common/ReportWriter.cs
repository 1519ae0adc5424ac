/*
 * Builds PDF files from images passed as base64 strings. CreateDefPdf decodes each string, makes a
 * page the exact size of that image with no margins, and places the image on it. The whole
 * document is built in a MemoryStream and written to disk only at the end. EditPdf takes an open
 * document and writer from its caller and draws a given image stretched over the whole current
 * page.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using LibConMas;
using LibConMas.ConMasService;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;

namespace ConMasClient.Common
{
	/// <summary>
	/// 帳票作成共通クラス
	/// </summary>
	public class ReportWriter
	{
		public ReportWriter()
		{
			
		}
		
		/// <summary>
		/// 帳票出力元ネットワークフォルダ
		/// </summary>
		public string BaseFolder
		{
			get
			{
				return baseFolder;
			}
			set
			{
				baseFolder = value;
			}
		}
		/// <summary>
		/// 雛形データファイルがあるフォルダ
		/// </summary>
		public string BaseFile
		{
			get
			{
				return baseFile;
			}
			set
			{
				baseFile = value;
			}
		}
		/// <summary>
		/// 帳票出力元基本ファイル名称(同じファイル名称のファイルが出力対象)
		/// </summary>
		public string FileNameBase
		{
			get
			{
				return fileNameBase;
			}
			set
			{
				fileNameBase = value;
			}
		}
		/// <summary>
		/// PDFダウンロード先
		/// </summary>
		public string PdfDownLoadPath { get; set; }

		/// <summary>
		/// 言語ファイル
		/// </summary>
		public string Locale { get; set; }

		private string baseFolder = string.Empty;	// 帳票出力元ネットワークフォルダ
		private string baseFile = string.Empty; // 雛形データファイルがあるフォルダ
		private string fileNameBase = string.Empty;	// 帳票出力元基本ファイル名称(同じファイル名称のファイルが出力対象)

		/// <summary>
		/// PDFファイル作成
		/// </summary>
		/// <param name="pdfPath">PDFファイルパス</param>
		/// <param name="imageString">帳票内容（Base64String形式の画像）</param>
		public void CreateDefPdf(string pdfPath, List<string> imageString)
		{
			try
			{
				// Holds the finished PDF bytes once the document and its stream have been closed.
				byte[] temp = null;
				using (MemoryStream tempms = new MemoryStream())
				{
					using (Document doc = new Document())
					{

						// The writer sends its output into tempms, so nothing reaches pdfPath
						// until every image has been added.
						using (PdfWriter writer = PdfWriter.GetInstance(doc, tempms))
						{
							doc.Open();

							foreach (string msg in imageString)
							{
								iTextSharp.text.Image imageTemp = null;
								// A string that is not valid base64 throws here, and the exception
								// goes back to the caller.
								byte[] convertTemp = Convert.FromBase64String(msg);
								imageTemp = iTextSharp.text.Image.GetInstance(convertTemp);

								// 画像のサイズに合わせてページのサイズを再設定
								iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(imageTemp.Width, imageTemp.Height);
								// The page size must be set before NewPage, since it only applies
								// to pages started after the call. Width and height are the
								// image's own values, so the image fills the page exactly.
								doc.SetPageSize(pageSize);

								// 余白なし
								doc.SetMargins(0f, 0f, 0f, 0f);
								doc.NewPage();
								// A second image instance is made from the same bytes and added to
								// the new page.
								doc.Add(iTextSharp.text.Image.GetInstance(convertTemp));
							}
							// With this set, closing the document leaves tempms open so that its
							// using block disposes of it.
							writer.CloseStream = false;
							doc.Close();
						}
					}
					temp = tempms.ToArray();
				}
				// FileMode.Create replaces any existing file at pdfPath. A failure in any earlier
				// step leaves that file untouched.
				using (FileStream fs = new FileStream(pdfPath, FileMode.Create, FileAccess.Write))
				{
					fs.Write(temp, 0, temp.Length);
					fs.Close();
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// PDF編集メソッド
		/// </summary>
		/// <param name="sheetImage">編集対象Image</param>
		/// <param name="imageString">pdfに描画する画像（Base64String形式）</param>
		/// <param name="doc">ドキュメント</param>
		/// <param name="writer">編集対象ライター</param>
		private void EditPdf(iTextSharp.text.Image sheetImage, string imageString, ref Document doc, ref PdfWriter writer)
		{
			try
			{
				new System.Drawing.ImageConverter();
				// Byte[]配列化して展開しがちな元データをAPI受け渡し仕様に合わせて「Base64String」に変更
				byte[] WriteData = Convert.FromBase64String(imageString);// Base64String -> ByteArray
				using (MemoryStream dataMs = new MemoryStream(WriteData, 0, WriteData.Length))
				{
					// The decoded image is added to the document flow at the current position
					// before sheetImage is drawn.
					doc.Add(iTextSharp.text.Image.GetInstance(iTextSharp.text.Image.GetInstance(dataMs.ToArray())));
				}
				// ドキュメント + 編集対象画像の読み出し(Rendering)
				PdfContentByte cb = writer.DirectContent;
				// pdfImageをページサイズにあわせる
				sheetImage.ScaleAbsolute(doc.PageSize.Width, doc.PageSize.Height);
				// PDF coordinates start at the bottom-left, so (0,0) together with page-sized
				// scaling makes sheetImage cover the whole page.
				sheetImage.SetAbsolutePosition(0, 0);//左下から始まる座標系 
				cb.AddImage(sheetImage);
			}
			catch (Exception exc)
			{
				// Closes the caller's document before the exception is passed on.
				doc.Close();
				throw exc;
			}
		}
	}
}
