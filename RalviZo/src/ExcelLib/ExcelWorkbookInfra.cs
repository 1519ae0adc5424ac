/*
 * Holds an Infragistics workbook, either empty or loaded from a file, and exposes its visible
 * sheets, the row and column limits of its file format, and saving. Private helpers open the saved
 * package as a zip archive and rewrite XML parts in place. The pre-load pass resets window
 * positions outside the signed 16-bit range and drops redundant applyBorder flags. The post-save
 * pass rewrites defined-name text and strips print flags from drawing anchors. Each helper
 * extracts a part, edits it with LINQ to XML and writes it back into the same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using RalviZo.Lib;
using Ionic.Zip;

namespace RalviZo.ExcelLib
{
	public class ExcelWorkbookInfra : ExcelWorkbookBase
	{
		private Infragistics.Documents.Excel.Workbook _workbook;
		private ExcelWorksheetsBase _worksheets;
		private string _fileName;

		/// <summary>
		/// Leaves _worksheets null, so Sheets returns null for a workbook made this way.
		/// </summary>
		public ExcelWorkbookInfra()
		{
			_workbook = new Infragistics.Documents.Excel.Workbook();
			_fileName = string.Empty;
		}

		public ExcelWorkbookInfra(string fileName)
		{
			_workbook = Infragistics.Documents.Excel.Workbook.Load(fileName);
			// The sheet wrapper takes a snapshot of the visible sheets at load time.
			_worksheets = new ExcelWorksheetsInfra(_workbook.Worksheets, this);
			_fileName = fileName;
		}

		public override ExcelWorksheetsBase Sheets
		{
			get
			{
				return _worksheets;
			}
		}

		public override int MaxRowCount
		{
			get
			{
				// The 2007-family package formats allow 1,048,576 rows. Any other format reports
				// 65,536.
				if (_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007 ||
					_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007MacroEnabled ||
					_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007MacroEnabledTemplate ||
					_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007Template)
				{
					return 1048576;
				}
				else
				{
					return 65536;
				}
			}
		}

		public override int MaxColumnCount
		{
			get
			{
				// Same format test as MaxRowCount: 16,384 columns for the 2007 family, otherwise
				// 256.
				if (_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007 ||
					_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007MacroEnabled ||
					_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007MacroEnabledTemplate ||
					_workbook.CurrentFormat == Infragistics.Documents.Excel.WorkbookFormat.Excel2007Template)
				{
					return 16384;
				}
				else
				{
					return 256;
				}
			}
		}

		public override void Save(string fileName)
		{
			_workbook.Save(fileName);
		}

		public override void Save()
		{
			// Writes back to the path the workbook was loaded from.
			_workbook.Save(_fileName);
		}

		private void PreLoad_EditWorkbook(string fileName)
		{
			// A file that is not a zip package, such as an older binary workbook, is left
			// untouched.
			if (!ZipFile.IsZipFile(fileName)) return;

			using (var zip = ZipFile.Read(fileName))
			{
				this.PreLoad_EditWorkbookParts(zip);
				this.PreLoad_EditStyleParts(zip);
			}
		}

		private void PreLoad_EditWorkbookParts(ZipFile zip)
		{
			// Entries are matched by substring, so the first entry whose path contains the name is
			// used.
			var entry = zip.FirstOrDefault(zipEntry => zipEntry.FileName.IndexOf("xl/workbook.xml") >= 0);

			if (entry != null)
			{
				XElement xmlWorkbook = null;
				using (var memStream = new MemoryStream())
				{
					entry.Extract(memStream);
					memStream.Position = 0;
					xmlWorkbook = XElement.Load(memStream, LoadOptions.SetLineInfo);
				}

				XNamespace xmlNamespace = xmlWorkbook.GetDefaultNamespace();
				// Only the first workbookView is checked, and both bookViews and workbookView are
				// assumed to exist.
				XElement xmlWorkbookView = xmlWorkbook.Element(xmlNamespace + "bookViews").Element(xmlNamespace + "workbookView");
				if (xmlWorkbookView.Attribute("xWindow") != null)
				{
					// int.Parse throws if the text is not an integer. For example, xWindow="40000"
					// is above 32767 and becomes "0", while "-1000" stays as it is.
					int xWindow = int.Parse(xmlWorkbookView.Attribute("xWindow").Value);
					//符号付き16進4桁
					if (xWindow < -32768 || 32767 < xWindow)
					{
						//省く
						xmlWorkbookView.Attribute("xWindow").Value = "0";
					}
				}
				if (xmlWorkbookView.Attribute("yWindow") != null)
				{
					int yWindow = int.Parse(xmlWorkbookView.Attribute("yWindow").Value);
					//符号付き16進4桁
					if (yWindow < -32768 || 32767 < yWindow)
					{
						//省く
						xmlWorkbookView.Attribute("yWindow").Value = "0";
					}
				}

				using (var memStream = new MemoryStream())
				{
					xmlWorkbook.Save(memStream, System.Xml.Linq.SaveOptions.DisableFormatting);
					memStream.Position = 0;
					// UpdateEntry replaces the part's content, and Save writes the archive back to
					// the file it was read from.
					zip.UpdateEntry(entry.FileName, memStream);
					zip.Save();
				}
			}
		}

		private void PreLoad_EditStyleParts(ZipFile zip)
		{
			//styleファイルの場所を取得
			var entry = zip.FirstOrDefault(zipEntry => zipEntry.FileName.IndexOf("xl/styles.xml") >= 0);

			if (entry != null)
			{
				XElement xmlStyle = null;
				using (var memStream = new MemoryStream())
				{
					entry.Extract(memStream);
					memStream.Position = 0;
					xmlStyle = XElement.Load(memStream, LoadOptions.SetLineInfo);
				}
				XNamespace xmlns = xmlStyle.GetDefaultNamespace();
				// The style xfs are held in a list so that a cell xf's xfId can index its parent
				// style by position.
				var cellxfs = xmlStyle.Element(xmlns + "cellStyleXfs").Elements(xmlns + "xf").ToList();
				var cellxfs2 = xmlStyle.Element(xmlns + "cellXfs").Elements(xmlns + "xf");
				foreach (var cellxf2 in cellxfs2)
				{
					// applyBorder is dropped only when both the cell xf and its parent style use
					// borderId 0. For example, a cell xf with borderId 0 and xfId 2, whose style
					// xf[2] also has borderId 0, loses the flag, and an xfId past the end of the
					// list is skipped. Every cell xf is assumed to carry borderId and xfId.
					if (cellxf2.Attribute("borderId").Value != "0") continue;
					var xfId = int.Parse(cellxf2.Attribute("xfId").Value);
					if (xfId >= cellxfs.Count) continue;
					if (cellxfs[xfId].Attribute("borderId").Value != "0") continue;
					var attribute = cellxf2.Attribute("applyBorder");
					if (attribute != null) attribute.Remove();
				}

				using (var memStream = new MemoryStream())
				{
					xmlStyle.Save(memStream, System.Xml.Linq.SaveOptions.DisableFormatting);
					memStream.Position = 0;
					zip.UpdateEntry(entry.FileName, memStream);
					zip.Save();
				}
			}
		}

		private void PostSave_EditWorkbook(string fileName)
		{
			// Same zip check and in-place rewrite as the pre-load pass, run over the workbook and
			// drawing parts.
			if (!ZipFile.IsZipFile(fileName)) return;

			using (var zip = ZipFile.Read(fileName))
			{
				this.PostSave_EditWorkbookParts(zip);
				this.PostSave_EditDrawingsParts(zip);
			}
		}

		private void PostSave_EditWorkbookParts(ZipFile zip)
		{
			var entry = zip.FirstOrDefault(zipEntry => zipEntry.FileName.IndexOf("xl/workbook.xml") >= 0);

			if (entry != null)
			{
				XElement xmlWorkbook = null;
				using (var memStream = new MemoryStream())
				{
					entry.Extract(memStream);
					memStream.Position = 0;
					xmlWorkbook = XElement.Load(memStream, LoadOptions.SetLineInfo);
				}

				XNamespace xmlNamespace = xmlWorkbook.GetDefaultNamespace();

				XElement xmlDefineNames = xmlWorkbook.Element(xmlNamespace + "definedNames");
				// Without a definedNames element the part is left unsaved.
				if (xmlDefineNames == null) return;

				foreach (XElement xmlDefineName in xmlDefineNames.Elements(xmlNamespace + "definedName"))
				{
					// Every defined name is rewritten, even if its text does not change.
					xmlDefineName.Value = RegExpUtility.EscapeR1C1(xmlDefineName.Value);
				}

				using (var memStream = new MemoryStream())
				{
					xmlWorkbook.Save(memStream, System.Xml.Linq.SaveOptions.DisableFormatting);
					memStream.Position = 0;
					zip.UpdateEntry(entry.FileName, memStream);
					zip.Save();
				}
			}
		}

		private void PostSave_EditDrawingsParts(ZipFile zip)
		{
			Dictionary<string, XElement> editXmlDrawings = new Dictionary<string, XElement>();
			// Selects DrawingML drawing parts by path and leaves out any path containing "vml".
			var entries = zip.Where(entry => entry.FileName.IndexOf("xl/drawings/drawing") >= 0 && entry.FileName.IndexOf("vml") < 0);

			foreach (var entry in entries)
			{
				XElement xmlDrawing = null;
				using (var memStream = new MemoryStream())
				{
					entry.Extract(memStream);
					memStream.Position = 0;
					xmlDrawing = XElement.Load(memStream, LoadOptions.SetLineInfo);
				}

				bool isEdit = false;
				// The xdr namespace is taken from the prefix declared on the drawing's root
				// element.
				XNamespace xmlXdr = xmlDrawing.GetNamespaceOfPrefix("xdr");
				// Only top-level anchors of the three anchor kinds are inspected.
				foreach (var xmlAnchor in xmlDrawing.Elements().Where(x => x.Name == xmlXdr + "oneCellAnchor" || x.Name == xmlXdr + "twoCellAnchor" || x.Name == xmlXdr + "absoluteAnchor"))
				{
					var xmlClientData = xmlAnchor.Element(xmlXdr + "clientData");
					if (xmlClientData != null)
					{
						var xmlFPrintsWithSheet = xmlClientData.Attribute("fPrintsWithSheet");
						if (xmlFPrintsWithSheet != null)
						{
							xmlFPrintsWithSheet.Remove();
							isEdit = true;
						}
					}
				}

				if (isEdit)
				{
					// Edited drawings are collected first and written only after the loop, because
					// entries is a lazy query over the archive and changing the archive during
					// enumeration would disturb it.
					editXmlDrawings.Add(entry.FileName, xmlDrawing);
				}
			}

			// If no drawing held the flag, the archive is not rewritten.
			if (editXmlDrawings.Count == 0) return;

			foreach (var editXmlDrawing in editXmlDrawings)
			{
				// Each edited part is removed and re-added under the same name, and the archive is
				// saved after both steps.
				zip.RemoveEntry(editXmlDrawing.Key);
				zip.Save();
				using (var memStream = new MemoryStream())
				{
					editXmlDrawing.Value.Save(memStream, System.Xml.Linq.SaveOptions.DisableFormatting);
					memStream.Position = 0;
					zip.AddEntry(editXmlDrawing.Key, memStream);
					zip.Save();
				}
			}
		}
	}
}
