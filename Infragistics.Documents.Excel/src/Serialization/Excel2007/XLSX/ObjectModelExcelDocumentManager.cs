/*
 * Drives reading and writing of an Excel 2007-family package for a Workbook by plugging
 * object-model part managers into the generic ExcelDocumentManager. The constructor called decides
 * whether a load manager or a save manager is kept, and the workbook is taken from that manager.
 * Initialize registers the part prototypes the base class works with, and the base class then runs
 * LoadCore or SaveCore. Saving creates the two property parts, then the custom XML items, then the
 * workbook part chosen from the workbook's current format. Part managers reach back here through
 * their ExcelDocumentManager property to get the Workbook and the save manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal class ObjectModelExcelDocumentManager : ExcelDocumentManager
	{
		#region Members

		/// <summary>
		/// Set only by the load constructor, so it and LoadManager are null on a manager built for
		/// saving.
		/// </summary>
		private readonly WorkbookLoadManagerExcel2007 _loadManager;
		/// <summary>
		/// Set only by the save constructor and null when loading; the comments part manager reads
		/// it through SaveManager while saving.
		/// </summary>
		private readonly WorkbookSaveManagerExcel2007 _saveManager;
		private readonly Workbook                     _workbook;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Load constructor: passes true to the base and takes the workbook from the load manager.
		/// Conformance may be omitted here and defaults to null, while the save constructor
		/// requires it.
		/// </summary>
		public ObjectModelExcelDocumentManager(WorkbookLoadManagerExcel2007 loadManager, IPackageFactory packageFactory, Stream stream, ST_ConformanceClass? conformance = null)
			: base(packageFactory, stream, true, conformance)
		{
			this._workbook    = loadManager.Workbook;
			this._loadManager = loadManager;
		}

		/// <summary>
		/// Save constructor: passes false to the base, in contrast to the true of the load
		/// constructor, and takes the workbook from the save manager.
		/// </summary>
		public ObjectModelExcelDocumentManager(WorkbookSaveManagerExcel2007 saveManager, IPackageFactory packageFactory, Stream stream, ST_ConformanceClass? conformance)
			: base(packageFactory, stream, false, conformance)
		{
			this._workbook    = saveManager.Workbook;
			this._saveManager = saveManager;
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region Initialize

		/// <summary>
		/// Runs base initialization first, then registers the shared singleton of each object-model
		/// part manager as a prototype with the base class.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// Register the instances of the PartManagers.
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelActiveXBinaryPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelActiveXPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelCalcChainPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelChartPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelCommentsPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelCorePropertiesPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelCtrlPropPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelCustomXmlItemPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelCustomXmlItemPropsPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelDrawingPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelExtendedPropertiesPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelExternalLinkPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelMacroEnabledTemplatePartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelMacroEnabledWorkbookPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelPivotCacheDefinitionPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelPivotCacheRecordsPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelPivotTablePartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelSharedStringsPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelSlicerCachePartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelSlicerPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelStylesPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelTablePartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelTemplatePartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelThemePartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelVmlDrawingPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelWorkbookPartManager.Instance);
			this.RegisterPartManagerPrototype(PartManagers.ObjectModelWorksheetPartManager.Instance);

			// Under Strict conformance the VBA project part manager is not registered, while the
			// macro-enabled workbook and template managers above still are.
			if (this.Conformance != ST_ConformanceClass.Strict)
				this.RegisterPartManagerPrototype(PartManagers.ObjectModelVbaProjectPartManager.Instance);
		}

		#endregion //Initialize

		#region LoadCore

		/// <summary>
		/// Changes the format before the base load runs, so every part read afterwards sees
		/// StrictOpenXml. Example: an Excel2007 workbook read with Strict conformance becomes
		/// StrictOpenXml, while a macro-enabled or template workbook keeps its format whatever the
		/// conformance.
		/// </summary>
		protected override void LoadCore()
		{
			Workbook workbook = this.Workbook;

			//When strict markup is detected change the current workbook format to StrictOpenXml.
			if (workbook.CurrentFormat == WorkbookFormat.Excel2007 && this.Conformance == ST_ConformanceClass.Strict)
				workbook.SetCurrentFormatInternal(WorkbookFormat.StrictOpenXml);

			base.LoadCore();
		}

		#endregion //LoadCore

		#region SaveCore

		/// <summary>
		/// Creates parts in a fixed order: extended properties, core properties, custom XML items,
		/// then the workbook part. The workbook part is skipped when GetWorkbookPartManager returns
		/// null for the current format.
		/// </summary>
		protected override void SaveCore()
		{
			// Set up the "root" parts.
			this.CreatePart(PartManagers.ObjectModelExtendedPropertiesPartManager.Instance);
			this.CreatePart(PartManagers.ObjectModelCorePropertiesPartManager.Instance);

			// Save the CustomXml parts.
			this.SaveCustomXmlParts();

			// Save the Workbook part.
			this.CreateWorkbookPart();
		}

		#endregion //SaveCore

		#endregion //Base Class Overrides

		#region Methods

		#region CreateImagePart

		/// <summary>
		/// Encodes the image into a byte array, wraps it in ImageData and creates a part with the
		/// image part manager matched to the format. Returns the new part's URI and sets
		/// relationshipId through CreatePart. A null preferredFormat falls back to the image's
		/// RawFormat.
		/// </summary>
		public Uri CreateImagePart(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat preferredFormat,
			out string relationshipId, string preferredRelationshipId = null)
		{
			Guid imageFormatGuid;
			// Reading RawFormat or its Guid can throw, for example when the image has been
			// disposed. Any such exception is rethrown as InvalidOperationException, with the
			// original as the inner exception.
			try
			{
				if (preferredFormat == null)
					preferredFormat = image.RawFormat;

				imageFormatGuid = preferredFormat.Guid;
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException(Utilities.GetString("LE_InvalidOperationException_ImageDisposed"), ex);
			}

			// Bitmap and in-memory bitmap formats are grouped with PNG here, so they take the PNG
			// branch below.
			bool isMemoryBmp = imageFormatGuid == System.Drawing.Imaging.ImageFormat.Bmp.Guid ||
				imageFormatGuid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid;

			bool isPng = isMemoryBmp || imageFormatGuid == System.Drawing.Imaging.ImageFormat.Png.Guid;
			OfficeOpenXml.Core.PartManagers.ImagePartManagerBase pm;
			// Both the part manager and the encoding format switch to PNG, so the encoded bytes
			// match the part's type. Example: a MemoryBmp image ends up with preferredFormat Png
			// and PngPartManager.
			if (isPng)
			{
				pm = OfficeOpenXml.Core.PartManagers.PngPartManager.Instance;
				// PartManager.Load uses RawFormat so the image will be saved as a png which is the PartManager name.
				preferredFormat = System.Drawing.Imaging.ImageFormat.Png;
				imageFormatGuid = preferredFormat.Guid;
			}
			else if (imageFormatGuid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
			{
				pm = OfficeOpenXml.Core.PartManagers.JpegPartManager.Instance;
			}
			else if (imageFormatGuid == System.Drawing.Imaging.ImageFormat.Gif.Guid)
			{
				pm = OfficeOpenXml.Core.PartManagers.GifPartManager.Instance;
			}
			else if (imageFormatGuid == System.Drawing.Imaging.ImageFormat.Tiff.Guid)
			{
				pm = OfficeOpenXml.Core.PartManagers.TiffPartManager.Instance;
			}
			else if (imageFormatGuid == System.Drawing.Imaging.ImageFormat.Emf.Guid)
			{
				pm = OfficeOpenXml.Core.PartManagers.EmfPartManager.Instance;
			}
			else if (imageFormatGuid == System.Drawing.Imaging.ImageFormat.Wmf.Guid)
			{
				pm = OfficeOpenXml.Core.PartManagers.WmfPartManager.Instance;
			}
			else if (isMemoryBmp)
			{
				pm = OfficeOpenXml.Core.PartManagers.BmpPartManager.BmpInstance;
			}
			else
			{
				// use png as a last resort
				pm = OfficeOpenXml.Core.PartManagers.PngPartManager.Instance;
			}

			// since the ImagePartManagerBase classes don't write directly:
			object context;
			// ToArray copies the bytes out before the using block disposes the stream. ImageData
			// receives those bytes together with the format the manager derives from its base part
			// name.
			using (var memStream = new MemoryStream())
			{
				//Store the images as the preferredFormat.
				System.Drawing.Imaging.ImageCodecInfo encoderInfo = GetEncoderInfo(preferredFormat);
				// Encoding needs a codec whose FormatID equals the format's Guid. When
				// GetEncoderInfo returns null, no Save call is made here.
				if (encoderInfo != null)
				{
					var encoder = System.Drawing.Imaging.Encoder.Quality;
					var encoderParams = new System.Drawing.Imaging.EncoderParameters(1);
					// Sets encoder quality to 100, the top of the GDI+ quality range of 0 to 100.
					encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(encoder, 100L);
					image.Save(memStream, encoderInfo, encoderParams);
				}

				memStream.Flush();
				context = new ImageData(pm.GetFormat(pm.BaseExcelPartName), memStream.ToArray());
			}

			// Both preferredRelationshipId and the relationshipId produced are passed straight
			// through to CreatePart.
			return this.CreatePart(pm, context, out relationshipId, preferredRelationshipId);
		}

		#endregion // CreateImagePart

		#region GetImageRelationshipType

		/// <summary>
		/// Returns the image relationship type for this package's conformance class, using the
		/// shared image part manager helper.
		/// </summary>
		public string GetImageRelationshipType()
		{
			return OfficeOpenXml.Core.PartManagers.ImagePartManagerBase.GetImageRelationshipType(this.Conformance);
		}

		#endregion // GetImageRelationshipType

		#region Private Methods

		#region CreateWorkbookPart
		/// <summary>
		/// The workbook part is created only when the current format maps to a workbook part
		/// manager; otherwise this creates nothing.
		/// </summary>
		private void CreateWorkbookPart()
		{
			var pm = this.GetWorkbookPartManager();

			if (pm != null)
				this.CreatePart(pm);
		}
		#endregion //CreateWorkbookPart 

		#region GetEncoderInfo
		/// <summary>
		/// Searches the installed GDI+ encoders in order and returns the first whose FormatID
		/// equals the format's Guid, or null when none matches.
		/// </summary>
		private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(System.Drawing.Imaging.ImageFormat format)
		{
			int j;
			System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; j++)
			{
				if (encoders[j].FormatID == format.Guid)
				{
					return encoders[j];
				}
			}
			return null;
		}
		#endregion //GetEncoderInfo

		#region GetWorkbookPartManager
		/// <summary>
		/// Maps the current format to a workbook part manager. Excel2007 and StrictOpenXml share
		/// the plain one, and the macro-enabled, macro-enabled template and template formats each
		/// get their own. Any other format returns null.
		/// </summary>
		private PartManagers.ObjectModelWorkbookPartManagerBase GetWorkbookPartManager()
		{
			switch (this.Workbook.CurrentFormat)
			{
				case WorkbookFormat.Excel2007:
				case WorkbookFormat.StrictOpenXml:
					return PartManagers.ObjectModelWorkbookPartManager.Instance;
				case WorkbookFormat.Excel2007MacroEnabled:
					return PartManagers.ObjectModelMacroEnabledWorkbookPartManager.Instance;
				case WorkbookFormat.Excel2007MacroEnabledTemplate:
					return PartManagers.ObjectModelMacroEnabledTemplatePartManager.Instance;
				case WorkbookFormat.Excel2007Template:
					return PartManagers.ObjectModelTemplatePartManager.Instance;
				default:
					return null;
			}
		}
		#endregion //GetWorkbookPartManager

		#region SaveCustomXmlParts
		/// <summary>
		/// Pairs custom XML items with their property parts by index and creates one custom XML
		/// item part per pair, passing a tuple of the two byte arrays. If either list is null,
		/// nothing is saved. With unequal lengths only the shorter count is used: 3 items and 2
		/// property parts give 2 parts, for indexes 0 and 1.
		/// </summary>
		private void SaveCustomXmlParts()
		{
			List<byte[]> customXmlPropertiesParts = this.Workbook.CustomXmlPropertiesParts;
			if (customXmlPropertiesParts == null)
				return;

			List<byte[]> customXmlParts = this.Workbook.CustomXmlParts;
			if (customXmlParts == null)
				return;

			int itemIndex, itemCount;

			// Save a custom XML item part for each item in the
			// CustomXmlPart and CustomXmlPartProps collections.
			for (itemCount = Math.Min(customXmlPropertiesParts.Count, customXmlParts.Count),
				itemIndex = 0;
				itemIndex < itemCount; ++itemIndex)
			{
				this.CreatePart(
					PartManagers.ObjectModelCustomXmlItemPartManager.Instance,
					Tuple.Create(customXmlParts[itemIndex], customXmlPropertiesParts[itemIndex])
				);
			}
		}
		#endregion //SaveCustomXmlParts

		#endregion //Private Methods

		#endregion //Methods

		#region Properties

		public WorkbookLoadManagerExcel2007 LoadManager
		{
			get { return this._loadManager; }
		}

		public WorkbookSaveManagerExcel2007 SaveManager
		{
			get { return this._saveManager; }
		}

		/// <summary>
		/// Fixed at construction from whichever manager was passed in.
		/// </summary>
		public Workbook Workbook
		{
			get { return this._workbook; }
		}

		#endregion //Properties
	}
}
