/*
 * Loads and saves the workbook theme part. Saving ignores the workbook's state and writes a theme
 * embedded in the assembly, rewriting its DrawingML namespace when the document uses Strict
 * conformance. Loading works through callbacks the constructor registers per element. Color slot
 * elements push a WorkbookThemeColorType, and majorFont and minorFont push a font collection onto
 * the part manager's ContextStack. Nested srgbClr, sysClr, font and latin handlers look those
 * values up to know where to store what they read. The handlers are static and keep their state on
 * the part manager passed to them, which lets the single static Instance be shared.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	#region Imports

	using System;
	using System.Text;
	using System.IO;

	using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Core;

	#endregion // Imports

	/// <summary>
	/// A class for loading the default themes used exactly like the Excel default themes.
	/// </summary>
	internal sealed class ObjectModelThemePartManager : ThemePartManager
	{
		#region Constructor

		private ObjectModelThemePartManager()
            : base(false)
		{
			// Each key joins the DrawingML namespace URI to a local element name, and the paired
			// handler runs when that element is loaded.
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/accent1", LoadAccent1Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/accent2", LoadAccent2Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/accent3", LoadAccent3Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/accent4", LoadAccent4Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/accent5", LoadAccent5Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/accent6", LoadAccent6Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/clrScheme", LoadClrSchemeElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/dk1", LoadDk1Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/dk2", LoadDk2Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/folHlink", LoadFolHlinkElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/font", LoadFontElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/fontScheme", LoadFontSchemeElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/hlink", LoadHlinkElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/latin", LoadLatinElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/lt1", LoadLt1Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/lt2", LoadLt2Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/majorFont", LoadMajorFontElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/minorFont", LoadMinorFontElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/srgbClr", LoadSrgbClrElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/sysClr", LoadSysClrElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/theme", LoadThemeElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/themeElements", LoadThemeElementsElement);
        }

		#endregion // Constructor

		#region Base Class Overrides

		#region Save

		/// <summary>
		/// Serializes the object to the <see cref="PartManagerBase.PartStream"/>.
		/// </summary>
		/// <param name="context">Specifies additional context provided by external object which uses <see cref="PartManagerBase"/>-derived instance.</param>
		public override void Save(object context)
		{
			// Every save writes the same embedded default theme, so nothing from the workbook's
			// ThemeColors or fonts is written to this part.
			using (Stream defaultThemeStream = typeof(ObjectModelThemePartManager).Assembly.GetManifestResourceStream("Infragistics.Documents.Excel.Serialization.Excel2007.DefaultTheme.xml"))
			{
				// For Strict documents the Transitional DrawingML namespace URI must be replaced
				// by the Strict one, which means reading the resource whole as text. A plain
				// string Replace changes every occurrence of that URI in the text, not only
				// namespace declarations.
				if (this.DocumentManager.Conformance == ST_ConformanceClass.Strict)
				{
					string themeXml;
					using (StreamReader reader = new StreamReader(defaultThemeStream))
					{
						themeXml = reader.ReadToEnd();
						themeXml = themeXml.Replace(DrawingMLMain.Instance.GetNamespaceUri(ST_ConformanceClass.Transitional), DrawingMLMain.Instance.GetNamespaceUri(ST_ConformanceClass.Strict));
						// The edited text is re-encoded as UTF-8 before writing, and
						// Encoding.UTF8.GetBytes emits no byte order mark.
						byte[] themeXmlAsBytes = Encoding.UTF8.GetBytes(themeXml);
						this.PartStream.Write(themeXmlAsBytes, 0, themeXmlAsBytes.Length);
					}
				}
				else
				{
					int bytesRead; 
					byte[] buffer = new byte[1024];
					// Transitional output is copied unchanged in 1024-byte chunks. Read returns 0
					// only at end of stream, and bytesRead limits each Write to the bytes actually
					// read, which matters for the final partial chunk.
					while ((bytesRead = defaultThemeStream.Read(buffer, 0, 1024)) != 0)
					{
						this.PartStream.Write(buffer, 0, bytesRead);
					} 

					this.PartStream.Flush();
				}
			}
		}

		/// <summary>
		/// Serializes the object to the <see cref="PartManagerBase.PartStream"/>.
		/// </summary>
		/// <param name="context">Specifies additional context provided by external object which uses <see cref="PartManagerBase"/>-derived instance.</param>
		protected override void SaveCore(object context)
		{
		}
		#endregion Save

		#endregion Base Class Overrides

		#region Methods

		#region Element Loading Methods

		/// <summary>
		/// Color slot handlers like this one push their WorkbookThemeColorType so that a nested
		/// srgbClr or sysClr child can look it up and know which ThemeColors entry to fill.
		/// </summary>
		private static void LoadAccent1Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Accent1);
		}

		private static void LoadAccent2Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Accent2);
		}

		private static void LoadAccent3Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Accent3);
		}

		private static void LoadAccent4Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Accent4);
		}

		private static void LoadAccent5Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Accent5);
		}

		private static void LoadAccent6Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Accent6);
		}

		/// <summary>
		/// The scheme name is read and discarded, so clrScheme contributes nothing to the workbook
		/// itself.
		/// </summary>
		private static void LoadClrSchemeElement(XmlPartManagerBase partManager)
		{
			string name;
			DrawingMLMain.ReadClrSchemeElement(partManager, out name); 
		}

		private static void LoadDk1Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Dark1);
		}

		private static void LoadDk2Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Dark2);
		}

		private static void LoadFolHlinkElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.FollowedHyperlink);
		}

		/// <summary>
		/// A font collection is on the stack only after majorFont or minorFont pushed one, so font
		/// elements without it are skipped. An entry is added only when both script and typeface
		/// are present.
		/// </summary>
		private static void LoadFontElement(XmlPartManagerBase partManager)
		{
			WorkbookLoadManagerExcel2007.FontCollection fc =
				partManager.ContextStack.Get<WorkbookLoadManagerExcel2007.FontCollection>();

			if (fc == null)
				return;

			string script, typeface;
			DrawingMLMain.ReadFontElement(partManager, out script, out typeface);

			if (script == null || typeface == null)
				return;

			fc.AddFontScript(script, typeface);
		}

		private static void LoadFontSchemeElement(XmlPartManagerBase partManager)
		{
			string name;
			DrawingMLMain.ReadFontSchemeElement(partManager, out name); 
		}

		private static void LoadHlinkElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Hyperlink);
		}

		/// <summary>
		/// The typeface becomes the DefaultFontName of whichever collection was pushed, for example
		/// MajorFonts under majorFont. Panose, pitch family and character set are read but unused.
		/// </summary>
		private static void LoadLatinElement(XmlPartManagerBase partManager)
		{
			WorkbookLoadManagerExcel2007.FontCollection fc =
				partManager.ContextStack.Get<WorkbookLoadManagerExcel2007.FontCollection>();

			if (fc == null)
				return;


			string typeface;
			ST_Panose panose;
			sbyte? pitchFamily;
			sbyte charSet;
			DrawingMLMain.ReadLatinElement(partManager, out typeface, out panose, out pitchFamily, out charSet);

			fc.DefaultFontName = typeface;
		}

		private static void LoadLt1Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Light1);
		}

		private static void LoadLt2Element(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(WorkbookThemeColorType.Light2);
		}

		/// <summary>
		/// MajorFonts and MinorFonts live on the load manager, so fonts read under these elements
		/// accumulate there rather than on the workbook directly.
		/// </summary>
		private static void LoadMajorFontElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(GetExcelDocumentManager(partManager).LoadManager.MajorFonts);
		}

		private static void LoadMinorFontElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(GetExcelDocumentManager(partManager).LoadManager.MinorFonts);
		}

		private static void LoadSrgbClrElement(XmlPartManagerBase partManager)
		{
			// This is null when no color slot value is found on the stack, so colors outside a
			// color slot are not written into ThemeColors.
			WorkbookThemeColorType? themeColorType = partManager.ContextStack.Get<WorkbookThemeColorType?>();

			if (themeColorType == null)
				return;

			ST_HexColorRGB srgbClr;
			DrawingMLMain.ReadSrgbClrElement(partManager, out srgbClr);

			// The enum value doubles as the array index: under accent1, the color lands in
			// ThemeColors[(int)WorkbookThemeColorType.Accent1].
			GetExcelDocumentManager(partManager).Workbook.ThemeColors[(int)themeColorType.Value] = srgbClr;
		}

		private static void LoadSysClrElement(XmlPartManagerBase partManager)
		{
			WorkbookThemeColorType? themeColorType = partManager.ContextStack.Get<WorkbookThemeColorType?>();

			if (themeColorType == null)
				return;

			ST_SystemColorVal val;
			ST_HexColorRGB lastClr;
			// Only the system color value is used, converted through Utilities.ToColor; the
			// lastClr RGB value that was read is ignored.
			DrawingMLMain.ReadSysClrElement(partManager, out val, out lastClr);

			GetExcelDocumentManager(partManager).Workbook.ThemeColors[(int)themeColorType.Value] = Utilities.ToColor(val);
		}

		private static void LoadThemeElement(XmlPartManagerBase partManager)
		{
			string name;
			DrawingMLMain.ReadThemeElement(partManager, out name); 

			// If the document was first treated as Transitional but the theme element's raw
			// namespace is the Strict DrawingML URI, the whole document manager is switched to
			// Strict.
			if (partManager.DocumentManager.Conformance == ST_ConformanceClass.Transitional 
                && string.Equals(partManager.XmlReadManager.NamespaceUriRaw, DrawingMLMain.Instance.GetNamespaceUri(ST_ConformanceClass.Strict)))
			{
				partManager.DocumentManager.UpdateConformance(ST_ConformanceClass.Strict);
			}
		}

		/// <summary>
		/// Nothing is read from themeElements itself, because its children are handled by their own
		/// registered callbacks.
		/// </summary>
		private static void LoadThemeElementsElement(XmlPartManagerBase partManager)
		{

		}
		#endregion Element Loading Methods

		#region ExcelDocumentManager

		/// <summary>
		/// Gets the <see cref="ExcelDocumentManager"/> instance owning the current partManager.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager(this); } }

		/// <summary>
		/// Casts the owner's DocumentManager. A manager of any other type makes the cast throw
		/// InvalidCastException, so these handlers work only under an
		/// ObjectModelExcelDocumentManager.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		} 
		#endregion ExcelDocumentManager

        #endregion Methods

		#region Static

		/// <summary>
		/// The one and only instance which can be used by multiple threads.
		/// </summary>
		public static readonly ObjectModelThemePartManager Instance = new ObjectModelThemePartManager();

		#endregion // Static
	}
}
