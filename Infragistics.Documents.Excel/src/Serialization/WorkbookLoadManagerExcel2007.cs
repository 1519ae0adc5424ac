/*
 * Reads an Excel 2007+ package from a stream into a Workbook, and is the shared state that part
 * readers fill in during parsing. The constructor wraps the stream in a document manager. LoadCore
 * registers the current workbook reference and then runs the manager's Load, while readers record
 * worksheets by part path, shape anchors and transforms, styles and theme fonts here. After global
 * settings load, the collected named references are added to the workbook. Every formula is then
 * scanned so that sheet references whose workbook file name is a numeric index get connected to
 * the matching entry in WorkbookReferences. Root-level shapes are attached later: their anchor is
 * applied first, then group children are sized from their recorded transforms.
 */
#region Using directives

using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Shared;
using System;
using System.IO;
using Infragistics.Documents.Excel.Serialization.Excel2007;

#endregion Using directives

namespace Infragistics.Documents.Excel.Serialization
{
	internal class WorkbookLoadManagerExcel2007 : WorkbookLoadManager
	{
		#region Member variables

		/// <summary>
		/// Holds the style lists (borders, fills, formats, cell styles) and the document manager;
		/// the matching properties below just delegate to it.
		/// </summary>
		private WorkbookSerializationDataExcel2007 _commonData;
		private readonly List<ColorInfo> _fontColorInfos;
        /// <summary>
        /// Raw bytes of legacy drawing parts, keyed by a string name.
        /// </summary>
        private readonly Dictionary<string, byte[]> _legacyDrawingDocuments;
        /// <summary>
        /// Legacy shapes already loaded, keyed by their numeric shape id so later parts can find
        /// them.
        /// </summary>
        private readonly Dictionary<uint, UnknownShape> _loadedLegacyShapesByShapeId;
		private readonly FontCollection _majorFonts;
		private readonly FontCollection _minorFonts;
		/// <summary>
		/// Named references gathered during parsing; they are only added to the workbook in
		/// OnAfterLoadGlobalSettings.
		/// </summary>
		private readonly List<NamedReferenceInfo> _namedReferenceInfos;
		/// <summary>
		/// Seeded with the current workbook reference in the constructor, so it is always the first
		/// entry.
		/// </summary>
		private readonly List<WorkbookReferenceBase> _orderedExternalReferences;
		private readonly Dictionary<string, List<WorksheetShape>> _rootLevelShapesByDrawingPartName;
		/// <summary>
		/// Anchors recorded per shape while parsing drawings; read back when the shape is attached
		/// to its worksheet.
		/// </summary>
		private readonly Dictionary<WorksheetShape, EG_Anchor> _shapeAnchors;
		/// <summary>
		/// Transforms recorded per shape; group children need these to compute their bounds
		/// relative to the owning group.
		/// </summary>
		public readonly Dictionary<WorksheetShape, CT_Transform2D> _shapeTransforms;
		/// <summary>
		/// Workbook styles keyed by their cell style xf index, so cell formats can be linked to the
		/// right style.
		/// </summary>
		private readonly Dictionary<int, WorkbookStyle> _stylesByCellStyleXfId;
		private readonly Dictionary<string, Worksheet> _worksheetsByPartName;
        
        #endregion Member variables

        #region Constructor

        /// <summary>
        /// The document manager is created last, so by the time it receives this instance every
        /// collection above already exists. The base constructor gets a file name derived from the
        /// stream.
        /// </summary>
        public WorkbookLoadManagerExcel2007(Workbook workbook, Stream stream, WorkbookLoadOptions loadOptions, ST_ConformanceClass? conformance = null)
            : base(workbook, Utilities.GetFileName(stream))
		{
			this._fontColorInfos = new List<ColorInfo>();
			this._legacyDrawingDocuments = new Dictionary<string, byte[]>();
			this._loadedLegacyShapesByShapeId = new Dictionary<uint, UnknownShape>();
			this._majorFonts = new FontCollection();
			this._minorFonts = new FontCollection();
			this._namedReferenceInfos = new List<NamedReferenceInfo>();
			this._orderedExternalReferences = new List<WorkbookReferenceBase> { this.Workbook.CurrentWorkbookReference };
			this._rootLevelShapesByDrawingPartName = new Dictionary<string, List<WorksheetShape>>();
			this._shapeAnchors = new Dictionary<WorksheetShape, EG_Anchor>();
			this._shapeTransforms = new Dictionary<WorksheetShape, CT_Transform2D>();
			this._stylesByCellStyleXfId = new Dictionary<int, WorkbookStyle>();
			this._worksheetsByPartName = new Dictionary<string, Worksheet>();

            this._commonData = new WorkbookSerializationDataExcel2007(
                new ObjectModelExcelDocumentManager(this, loadOptions.PackageFactoryResolved, stream, conformance)
            );
		}

		#endregion Constructor

		#region Base class overrides

		/// <summary>
		/// The document manager is disposed only on an explicit dispose, and always before the base
		/// class releases its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				((IDisposable)this.DocumentManager).Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Retrieves the loaded default cell format data.
		/// </summary>
		/// <returns>The <see cref="WorksheetCellFormatData"/> that represents the spreadsheet loaded default cell format data.</returns>
		public override WorksheetCellFormatData GetLoadedDefaultCellFormat()
		{
			// With no cell formats loaded there is no default, so null is returned; otherwise the
			// first entry of CellXfs is treated as the default format.
			if (this.CellXfs.Count == 0)
			{
				return null;
			}

			return this.CellXfs[0].FormatDataObject;
		}


	    /// <summary>
	    /// Handles parsing of Excel2007 xml to model - happens before the global settings are loaded
	    /// (style object are not created etc).
	    /// </summary>
	    protected override void LoadCore()
	    {
	        // Registered before parsing so it comes ahead of any reference the parse adds; numeric
	        // workbook indexes in formulas are later resolved against this list.
	        this.WorkbookReferences.Add(this.Workbook.CurrentWorkbookReference);
            ((OfficeDocumentManager)this.DocumentManager).Load();
        }

	    /// <summary>
	    /// Called after global settings are loaded - allows handling of style object that need iterating the whole workbook model.
	    /// </summary>
	    public override void OnAfterLoadGlobalSettings()
	    {
	        // Named references are added before the base global-settings handling runs, so
	        // everything after it sees the full set of names.
	        foreach (NamedReferenceInfo namedReferenceInfo in this.NamedReferenceInfos)
	        {
	            this.AddInternalNamedReference(namedReferenceInfo.Reference, namedReferenceInfo.Hidden);
	        }

	        base.OnAfterLoadGlobalSettings();

	        // Handle workbook references
	        this.Workbook.IterateFormulas((ws, f) =>
	        {
	            FormulaContext context = new FormulaContext(this.Workbook, f);
	            // Initialize returns a per-thread reused visitor, rebound here to this formula's
	            // context and this load manager.
	            var visitor = UpdateIndexedWorkbookReferencesVisitor.Initialize(context, this);
	            visitor.VisitAll();
	        });

	    }

	    #endregion Base class overrides

		#region Methods

		#region Public

		/// <summary>
		/// Registering a second worksheet under the same part path replaces the first.
		/// </summary>
		public void AddWorksheet(Worksheet worksheet, string partPath)
		{
			this._worksheetsByPartName[partPath] = worksheet;
		}

        /// <summary>
        /// The anchor is applied first because it sets the shape's own bounds, and group children
        /// are sized relative to those bounds. Only after that is the shape added to the worksheet.
        /// </summary>
        public void AttachRootLevelShapeToWorksheet(Worksheet worksheet, WorksheetShape shape)
		{
			var shapeAnchor = this.GetShapeAnchor(shape);
			shapeAnchor.Accept(ShapeAnchorApplicator.Instance, Tuple.Create(worksheet, shape));


         this.PrepareShapeToBeAttached(worksheet, shape);

			worksheet.Shapes.Add(shape);
		}

		/// <summary>
		/// Returns null when no anchor was recorded for the shape.
		/// </summary>
		public EG_Anchor GetShapeAnchor(WorksheetShape shape)
		{
			EG_Anchor value;
			this._shapeAnchors.TryGetValue(shape, out value);
			return value;
		}

		/// <summary>
		/// Returns null when no transform was recorded for the shape.
		/// </summary>
		public CT_Transform2D GetShapeTransform(WorksheetShape shape)
		{
			CT_Transform2D value;
			this._shapeTransforms.TryGetValue(shape, out value);
			return value;
		}

		/// <summary>
		/// Returns null when no worksheet was registered for the part path.
		/// </summary>
		public Worksheet GetWorksheet(string partPath)
		{
			Worksheet worksheet;
			this._worksheetsByPartName.TryGetValue(partPath, out worksheet);
			return worksheet;
		}

		/// <summary>
		/// This method gets called whenever we are loading a formula from Excel 2007.
		/// </summary>
		/// <param name="value">The formula string from Excel 2007.</param>
		public static void PreprocessLoadedFormula(ref string value)
		{
			// Only non-empty values without a leading equals sign are changed; for example
			// "SUM(A1)" becomes "=SUM(A1)", while null, "" and "=A1" are left as they are.
			if (!string.IsNullOrEmpty(value) && !value.StartsWith("="))
			{
				// Excel 2007 documents store values in the xml with 
				// an initial equals sign removed.  We need to add the 
				// equals sign back to internally model the value
				// similar to what we do when we interact with Excel via OLE
				// and retrieve the formula value directly from Excel.
				value = value.Insert(0, "=");
			}
		}

		/// <summary>
		/// A later anchor for the same shape replaces the earlier one.
		/// </summary>
		public void SetShapeAnchor(WorksheetShape shape, EG_Anchor anchor)
		{
			this._shapeAnchors[shape] = anchor;
		}

		public void SetShapeTransform(WorksheetShape shape, CT_Transform2D transform)
		{
			this._shapeTransforms[shape] = transform;
		}

		#endregion Public

		#region Internal or Private
		/// <summary>
		/// Walks groups depth first. Each child's bounds are set before the method recurses into
		/// that child, so a nested group has its own bounds before its children are computed from
		/// them. OnLoadComplete runs only after every child of the group is done. Shapes that are
		/// not groups return at once.
		/// </summary>
		private void PrepareShapeToBeAttached(Worksheet worksheet, WorksheetShape shape)
		{
         WorksheetShapeGroup groupShape = shape as WorksheetShapeGroup;
         if (groupShape == null)
         { 
            return;
         }

         foreach (WorksheetShape childShape in groupShape.Shapes)
         {
            SetChildShapeBoundsFromTransform(worksheet, childShape, groupShape);
            PrepareShapeToBeAttached(worksheet, childShape);
         }

         groupShape.OnLoadComplete();
		}

      /// <summary>
      /// Combines the child's transform, its rotation, the group's transform and the group's
      /// current twips bounds into absolute bounds. The owning group's transform is cast to
      /// CT_GroupTransform2D, so it must have been recorded as that type.
      /// </summary>
      private void SetChildShapeBoundsFromTransform(Worksheet worksheet, WorksheetShape shape, WorksheetShapeGroup owningGroup)
      {
         var transform = this.GetShapeTransform(shape);
         var groupTransform = (CT_GroupTransform2D)this.GetShapeTransform(owningGroup);

         Rectangle boundsInTwips = this.GetAbsoluteShapeBoundsInTwips(transform, shape.Rotation, groupTransform, owningGroup.GetBoundsInTwips());
         shape.SetBoundsInTwips(worksheet, boundsInTwips);

      }

		#endregion Internal or Private

		#endregion Methods

		#region Properties

		#region Public

		public List<BorderInfo> Borders
		{
			get { return this._commonData.Borders; }
		}

		public List<StyleInfo> CellStyles
		{
			get { return this._commonData.CellStyles; }
		}

		public List<FormatInfo> CellStyleXfs
		{
			get { return this._commonData.CellStyleXfs; }
		}

		public List<FormatInfo> CellXfs
		{
			get { return this._commonData.CellXfs; }
		}

		public ObjectModelExcelDocumentManager DocumentManager
		{
			get { return this._commonData.DocumentManager; }
		}

		public List<FillInfo> Fills
		{
			get { return this._commonData.Fills; }
		}

		public List<ColorInfo> FontColorInfos
		{
			get { return this._fontColorInfos; }
		}

		/// <summary>
		/// A flag readers can set while the built-in table styles are being loaded, as opposed to
		/// styles from the file.
		/// </summary>
		public bool IsLoadingPresetTableStyles
		{
			get;
			set;
		}

        internal Dictionary<string, byte[]> LegacyDrawingDocuments
        {
            get { return this._legacyDrawingDocuments; }
        }

        public Dictionary<uint, UnknownShape> LoadedLegacyShapesByShapeId
        {
            get { return this._loadedLegacyShapesByShapeId; }
        }

        public FontCollection MajorFonts
		{
			get { return this._majorFonts; }
		}

		public FontCollection MinorFonts
		{
			get { return this._minorFonts; }
		}

		public List<NamedReferenceInfo> NamedReferenceInfos
		{
			get { return this._namedReferenceInfos; }
		}

		public List<WorkbookReferenceBase> OrderedExternalReferences
		{
			get { return this._orderedExternalReferences; }
		}

		public Dictionary<string, List<WorksheetShape>> RootLevelShapesByDrawingPartName
		{
			get { return this._rootLevelShapesByDrawingPartName; }
		}

		public Dictionary<int, WorkbookStyle> StylesByCellStyleXfId
		{
			get { return this._stylesByCellStyleXfId; }
		}

		#endregion Public

		#endregion Properties

		#region Nested classes

		/// <summary>
		/// Maps script names to typefaces for a theme font set, using a case-insensitive comparison
		/// in the current culture.
		/// </summary>
		public class FontCollection
		{
			#region Member variables

			private readonly Dictionary<string, string> _fontScripts;

			#endregion Member variables

			#region Constructor

			public FontCollection()
			{
				this._fontScripts = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			}

			#endregion Constructor

			#region Methods

			#region Public

			/// <summary>
			/// Adding a script that already exists, in any letter case, replaces its typeface.
			/// </summary>
			public void AddFontScript(string script, string typeface)
			{
				this._fontScripts[script] = typeface;
			}

			public string GetCurrentFont()
			{
				string currentFont = null;

				// 1041 is the Windows LCID for Japanese (Japan). Only under that culture is the
				// "jpan" script typeface used; in every other case, or when no such script was
				// added, DefaultFontName is returned.
				if (Utilities.CurrentCulture.LCID == 1041)
				{
					this._fontScripts.TryGetValue("jpan", out currentFont);
				}

				if (currentFont != null)
				{
					return currentFont;
				}

				return this.DefaultFontName;
			}

			#endregion Public

			#endregion Methods

			#region Properties

			#region Public

			public string DefaultFontName { get; set; }

			#endregion Public

			#endregion Properties
		}

		/// <summary>
		/// Applies one of the three anchor kinds to a shape: it sets the positioning mode and the
		/// bounds. When a required element is missing it returns false after giving the shape a 1
		/// by 1 twip placeholder at the origin.
		/// </summary>
		private class ShapeAnchorApplicator : IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>
		{
			bool IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>.VisitCT_AbsoluteAnchor(CT_AbsoluteAnchor value, Tuple<Worksheet, WorksheetShape> argument)
			{
				Worksheet worksheet = argument.Item1;
				WorksheetShape shape = argument.Item2;
				// An absolute anchor is a fixed position on the sheet, so the shape neither moves
				// nor resizes with cells.
				shape.PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells;

				if (value.Pos == null || value.Ext == null)
				{
					shape.SetBoundsInTwips(worksheet, new Rectangle(0, 0, 1, 1));
					return false;
				}

				// Offset and extent are each converted to twips and rounded half away from zero,
				// so 2.5 becomes 3 and -2.5 becomes -3.
				Rectangle shapeBoundsInTwips = new Rectangle(
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Pos.X.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Pos.Y.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CX.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CY.GetTwips()));

				shape.SetBoundsInTwips(worksheet, shapeBoundsInTwips);
				return true;
			}

			bool IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>.VisitCT_OneCellAnchor(CT_OneCellAnchor value, Tuple<Worksheet, WorksheetShape> argument)
			{
				Worksheet worksheet = argument.Item1;
				WorksheetShape shape = argument.Item2;
				// A one-cell anchor fixes only the top-left corner to a cell, so the shape moves
				// with cells but keeps its own size from Ext.
				shape.PositioningMode = ShapePositioningMode.MoveWithCells;

				if (value.From == null || value.Ext == null)
				{
					shape.SetBoundsInTwips(worksheet, new Rectangle(0, 0, 1, 1));
					return false;
				}

				WorksheetCellAddress cellAddress;
				PointF leftTopPosition;
				Utilities.ToWorksheetCellAndPosition(value.From, worksheet, out cellAddress, out leftTopPosition);

				// Passing the same cell and offset as both corners gives zero-size bounds whose
				// Left and Top are the anchor point in twips.
				Rectangle boundsUpToAnchor = WorksheetShape.GetBoundsInTwips(worksheet, cellAddress, leftTopPosition, cellAddress, leftTopPosition);
                Rectangle shapeBoundsInTwips = new Rectangle(
                                                    boundsUpToAnchor.Left,
                                                    boundsUpToAnchor.Top,
                                                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CX.GetTwips()),
                                                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CY.GetTwips()));

				shape.SetBoundsInTwips(worksheet, shapeBoundsInTwips);
				return true;
			}

			bool IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>.VisitCT_TwoCellAnchor(CT_TwoCellAnchor value, Tuple<Worksheet, WorksheetShape> argument)
			{
				Worksheet worksheet = argument.Item1;
				WorksheetShape shape = argument.Item2;
				// A two-cell anchor takes its positioning mode from EditAs, and this is set even
				// when the corners are missing.
				shape.PositioningMode = Utilities.ToShapePositioningMode(value.EditAs);

                // must return after this
				if (value.From == null || value.To == null)
				{
                    shape.SetBoundsInTwips(worksheet, new Rectangle(0, 0, 1, 1));
					return false;
				}

				WorksheetCellAddress startingAddress;
				PointF startingPosition;
				Utilities.ToWorksheetCellAndPosition(value.From, worksheet, out startingAddress, out startingPosition);

                WorksheetCellAddress endingAddress;
                PointF endingPosition;
                Utilities.ToWorksheetCellAndPosition(value.To, worksheet, out endingAddress, out endingPosition);

				// Both corners are stored as cell anchors rather than as twips bounds, so the
				// shape follows those cells.
				shape.SetAnchors(worksheet, startingAddress, startingPosition, endingAddress, endingPosition);
				return true;
			}

			/// <summary>
			/// The applicator keeps no state, so a single shared instance serves every call.
			/// </summary>
			public static readonly ShapeAnchorApplicator Instance = new ShapeAnchorApplicator();
		}

		/// <summary>
		/// A visitor that performs work specific to the serialization namespace after workbook loading
		/// formulas have completed.
		/// </summary>
		internal class UpdateIndexedWorkbookReferencesVisitor : FormulaTokenVisitor
		{
			/// <summary>
			/// Each thread reuses its own instance; Initialize rebinds it on every call, so one
			/// visitor is never shared across threads.
			/// </summary>
			[ThreadStatic]
			private static UpdateIndexedWorkbookReferencesVisitor _instance;

			private WorkbookLoadManager _loadManager;
			

			private UpdateIndexedWorkbookReferencesVisitor() { }

			

			/// <summary>
			/// Resets the loaded references.
			/// </summary>
			public override void Reset()
			{
				// Clears the load manager so the reused instance does not keep a reference to the
				// previous load.
				this._loadManager = null;
				base.Reset();
			}
			#region Base class overrides

			/// <summary>
			/// Only cell reference tokens are handled. The token's sheet reference is replaced only
			/// when it was actually connected.
			/// </summary>
			public override void VisitCellReferenceToken(CellReferenceToken token)
			{
				WorksheetReference worksheetReference = token.WorksheetReference;
				if (this.UpdateIndexedWorkbookReference(ref worksheetReference))
				{
					token.WorksheetReference = worksheetReference;
				}
			}

			#endregion Base class overrides

			#region Methods

			#region Private
			
			public static UpdateIndexedWorkbookReferencesVisitor Initialize(FormulaContext context, WorkbookLoadManager loadManager)
			{
				if (_instance == null)
				{
					_instance = new UpdateIndexedWorkbookReferencesVisitor();
				}

				_instance._loadManager = loadManager;
				_instance.Context = context;
				return _instance;
			}


			/// <summary>
			/// Skips null, already connected, or nameless references. For example, a file name of
			/// "2" with three WorkbookReferences connects to index 2, while "5" (out of range) or
			/// "Book.xlsx" (not a number) return false.
			/// </summary>
			private bool UpdateIndexedWorkbookReference(ref WorksheetReference worksheet)
			{
				if (worksheet == null || worksheet.IsConnected || worksheet.WorkbookReference == null || String.IsNullOrEmpty(worksheet.WorkbookReference.FileName))
				{
					return false;
				}

				int workbookIndex;
				if (!int.TryParse(worksheet.WorkbookReference.FileName, out workbookIndex))
				{
					return false;
				}

				if (workbookIndex < 0 || this._loadManager.WorkbookReferences.Count <= workbookIndex)
				{
					return false;
				}

				WorkbookReferenceBase externalReference = this._loadManager.WorkbookReferences[workbookIndex];
				// Connect returns the connected reference, and it is written back through the ref
				// parameter for the caller to store.
				worksheet = worksheet.Connect(externalReference);
				return true;
			}

			#endregion Private

			#endregion Methods
		}

		/// <summary>
		/// Pairs a named reference with its hidden flag until both are added after global settings
		/// load.
		/// </summary>
		public struct NamedReferenceInfo
		{
			#region Member variables

			public bool Hidden;
			public NamedReference Reference;

			#endregion Member variables
		}

		#endregion Nested classes
	}
}
