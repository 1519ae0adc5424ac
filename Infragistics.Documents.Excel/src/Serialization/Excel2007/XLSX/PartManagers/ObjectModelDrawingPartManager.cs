/*
 * Reads and writes the spreadsheet drawing part that holds a worksheet's shapes in an XLSX
 * package. On load, the wsDr element pushes the owning worksheet onto the context stack. Each
 * shape-level element (sp, cxnSp, pic, grpSp, graphicFrame) raises a nesting counter when it
 * opens. When it closes, only the outermost one is passed to the nested ShapeLoader visitor, which
 * builds WorksheetShape objects into the root list registered for the drawing part. On save,
 * SaveCore numbers every resolved shape depth-first, saves images and pushes their relationship
 * ids, then writes one two-cell anchor per top-level shape. Each anchor's content is built by
 * shape type and merged with the content kept from load. The superscript and subscript baseline
 * constants are shared by the load and save directions, so the style round-trips.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel.PredefinedShapes;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Imaging;
using CT_Connector = Infragistics.Documents.OfficeOpenXml.Core.CT_Connector;
using CT_GraphicalObjectFrame = Infragistics.Documents.OfficeOpenXml.Core.CT_GraphicalObjectFrame;
using CT_GroupShape = Infragistics.Documents.OfficeOpenXml.Core.CT_GroupShape;
using CT_GroupTransform2D = Infragistics.Documents.OfficeOpenXml.Core.CT_GroupTransform2D;
using CT_LineProperties = Infragistics.Documents.OfficeOpenXml.Core.CT_LineProperties;
using CT_PresetGeometry2D = Infragistics.Documents.OfficeOpenXml.Core.CT_PresetGeometry2D;
using CT_Shape = Infragistics.Documents.OfficeOpenXml.Core.CT_Shape;
using CT_ShapeNonVisual = Infragistics.Documents.OfficeOpenXml.Core.CT_ShapeNonVisual;
using CT_ShapeProperties = Infragistics.Documents.OfficeOpenXml.Core.CT_ShapeProperties;
using CT_ShapePropertiesBase = Infragistics.Documents.OfficeOpenXml.Core.CT_ShapePropertiesBase;
using CT_Transform2D = Infragistics.Documents.OfficeOpenXml.Core.CT_Transform2D;
using CT_GraphicalObject = Infragistics.Documents.OfficeOpenXml.Core.CT_GraphicalObject;
using CT_GraphicalObjectData = Infragistics.Documents.OfficeOpenXml.Core.CT_GraphicalObjectData;
using DrawingPartManager = Infragistics.Documents.OfficeOpenXml.Excel.PartManagers.DrawingPartManager;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using ExcelNamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Part manager for worksheet drawing parts, used only through the single Instance.
	/// Per-operation state lives in instance fields of that instance. LoadCore replaces the root
	/// shape list, and SaveCore rebuilds the shape id map before anything is written.
	/// </summary>
	internal sealed class ObjectModelDrawingPartManager : DrawingPartManager
	{
		/// <summary>
		/// The constructor is private, so this is the only instance. Its element callbacks are
		/// registered once, when it is created.
		/// </summary>
		public static readonly ObjectModelDrawingPartManager Instance = new ObjectModelDrawingPartManager();

		private ObjectModelDrawingPartManager() 
		{

			// The wsDr root element looks up the worksheet that owns this drawing and pushes it.
			// Every shape end-element handler needs that worksheet on the context stack.
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/wsDr", LoadWsDrElement);

			// The custom color and extra color scheme elements get handlers that store nothing
			// from them in the object model.
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/custClr", LoadCustClrElement);
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/custClrLst", LoadCustClrLstElement);
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/extraClrScheme", LoadExtraClrSchemeElement);
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/extraClrSchemeLst", LoadExtraClrSchemeLstElement);

			// Anchor element callbacks (from, to, pos, ext and the anchors themselves) come from a
			// helper shared with other object-model part managers.
			ObjectModelCommonPartHelpers.RegisterShapeAnchorElementCallbacks(this);
		}

		/// <summary>
		/// Runs before each load or save. The shared load callbacks are registered before the five
		/// shape-level elements are wrapped, so each wrapper captures the helper's callback as the
		/// one it forwards to.
		/// </summary>
		protected override void InitializeForSerialization()
		{
			base.InitializeForSerialization();
			// ShapeLoader reads LoadManager from the document manager in its constructor. A fresh
			// loader is therefore built each time serialization is initialized, rather than one
			// being kept across documents.
			_shapeLoader = new ShapeLoader(this);
			DrawingPartManagerHelpers.RegisterLoadCallbacks(this);
			RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/cxnSp");
			RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/graphicFrame");
			RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/grpSp");
			RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/pic");
			RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/sp");
		}

		/// <summary>
		/// Casts the base DocumentManager. A document manager of any other type makes this property
		/// throw InvalidCastException.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		/// <summary>
		/// Shapes read from this part are collected in a new root list. The list is shared with the
		/// load manager under the part's URI, so it can be matched to the sheet later.
		/// </summary>
		protected override object LoadCore()
		{
			_rootLevelShapes = new List<WorksheetShape>();
			var edm = this.ExcelDocumentManager;
			var loadManager = edm.LoadManager;
			// The root shape list is registered under this drawing part's URI before any content
			// is read, because the shape loaders append to the same list during base.LoadCore.
			loadManager.RootLevelShapesByDrawingPartName.Add(edm.ActivePart.Uri.ToString(), _rootLevelShapes);
			return base.LoadCore();
		}

		/// <summary>
		/// Writes the whole drawing part for one worksheet. A context that is not a Worksheet
		/// writes nothing, not even the root element.
		/// </summary>
		protected override void SaveCore(object context)
		{
            var worksheet = context as Worksheet;
			if (worksheet == null) return;

			var saveManager = this.ExcelDocumentManager.SaveManager;
			// Ids must be assigned before any markup is written, because groups and every content
			// builder look shapes up in _shapeIds and would throw on a shape that is missing.
			this.CacheShapeIdentityInfo(saveManager, worksheet);

			// Maps each saved Image to the relationship id of its image part. CreateCT_Picture
			// indexes this map with every WorksheetImage's Image.
			var imageMetadata = new Dictionary<Image, string>();
			saveManager.SaveAllImages(worksheet.Shapes, imageMetadata);
			// Relationship ids for saved images are pushed on the context stack here.
			// CreateCT_Picture reads them back and writes no picture element when they are
			// missing.
			ContextStack.Push(imageMetadata);

			// Top-level shapes are resolved the same way as in CacheShapeIdentityInfo. A shape
			// that resolves to null has no id and no anchor, so the two passes must stay in step.
			var topLevelShapes = worksheet.Shapes;
			var shapes = new List<WorksheetShape>(topLevelShapes.Count);
			for (int i = 0; i < topLevelShapes.Count; i++)
			{
				WorksheetShape shape = saveManager.GetResolvedShape(topLevelShapes[i]);
				if(shape != null)
					shapes.Add(shape);
			}

			// Opens the wsDr root element. The WriteEndElement at the end of the method closes it
			// after all anchors are written.
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteWsDrElement(this);

			// Every top-level shape is written with a two-cell anchor. The absolute and one-cell
			// anchor writers are not reached from here.
			foreach (var shape in shapes)
				this.SaveTwoCellAnchorElement(saveManager, shape);

			XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Baseline offsets, as percentages, written for superscript and subscript runs. The loader
		/// compares against the same values, so changing one changes both directions.
		/// </summary>
		private const double SuperscriptBaseline = 30;
		private const double SubscriptBaseline = -25;

		/// <summary>
		/// Depth of open shape-level elements during load. It goes up in the wrapped load callback
		/// and down in LoadGraphicalObjectContentEndElement, so 0 after a decrement means an
		/// outermost element has just closed.
		/// </summary>
		private int _currentObjectNestingLevel;
		/// <summary>
		/// Shape built from the most recent outermost element, or null when that element produced
		/// nothing. It is used at once to attach the anchor read from the context stack.
		/// </summary>
		private WorksheetShape _previouslyLoadedShape;
		/// <summary>
		/// Receives the top-level shapes of the part being loaded. The same list object is
		/// registered with the load manager in LoadCore.
		/// </summary>
		private List<WorksheetShape> _rootLevelShapes;
		/// <summary>
		/// Save-time map from each resolved shape to its drawing id and name. Every content builder
		/// looks shapes up here with the indexer, which throws KeyNotFoundException for a shape
		/// that was not numbered.
		/// </summary>
		private Dictionary<WorksheetShape, ShapeIdentity> _shapeIds;
		/// <summary>
		/// Visitor that turns loaded graphical-object content into shapes. It is recreated in
		/// InitializeForSerialization.
		/// </summary>
		private ShapeLoader _shapeLoader;

		/// <summary>
		/// Starts a fresh id map for one worksheet. For example, shapes [A, group G containing B
		/// and C, D] get A=1, G=2, B=3, C=4 and D=5.
		/// </summary>
		private void CacheShapeIdentityInfo(WorkbookSaveManagerExcel2007 saveManager, Worksheet worksheet)
		{
			_shapeIds = new Dictionary<WorksheetShape, ShapeIdentity>();
			// Ids start at 1 and are assigned depth-first: a group gets its id before its
			// children, so ids are unique across the whole worksheet drawing, nested shapes
			// included.
			uint currentId = 1;
			CacheShapeIdentityInfo(saveManager, worksheet.Shapes, ref currentId);
		}

		private void CacheShapeIdentityInfo(WorkbookSaveManager saveManager, WorksheetShapeCollection shapes, ref uint currentId)
		{
			for (int i = 0; i < shapes.Count; i++)
			{
				// The same resolution is used when the content is built. Shapes that resolve to
				// null get no id and are skipped there as well.
				WorksheetShape shape = saveManager.GetResolvedShape(shapes[i]);
				if (shape != null)
				{
					// Dictionary.Add throws ArgumentException if the same resolved shape is
					// reached twice. Each shape must therefore appear only once across the tree.
					_shapeIds.Add(shape, new ShapeIdentity(shape, currentId++));
					var group = shape as WorksheetShapeGroup;
					if (group != null)
					{
						// Recursion shares currentId by reference, so numbering continues through
						// nested groups instead of restarting at each group.
						CacheShapeIdentityInfo(saveManager, group.Shapes, ref currentId);
					}
				}
			}
		}

		/// <summary>
		/// Builds the cxnSp element for a shape saved as a connector. A shape without a 2007 shape
		/// type produces null here.
		/// </summary>
		private CT_Connector CreateCT_Connector(WorksheetShape shape)
		{
			ST_ShapeType? shapeType = shape.Type2007;
			if (shapeType == null) return null;

			// This throws if the shape was not given an id in CacheShapeIdentityInfo.
			ShapeIdentity identity = _shapeIds[shape];

			var result = new CT_Connector
			{
				Macro = shape.Macro,
				FPublished = shape.FPublished,
				NvCxnSpPr = new CT_ConnectorNonVisual
				{
					CNvPr = new CT_NonVisualDrawingProps
					{
						Id = (ST_DrawingElementId)identity.Id,
						Name = identity.Name,
						Hidden = !shape.Visible,
					},
					CNvCxnSpPr = new CT_NonVisualConnectorProperties(),
				},
				SpPr = new CT_ShapeProperties
				{
					Geom = new CT_PresetGeometry2D { Prst = shape.Type2007.Value, AvLst = new CT_GeomGuideList() },
					Fill = shape.FillResolved.ToIEG_FillProperties(),
					Ln = shape.OutlineResolved.ToCT_LineProperties(),
					Xfrm = Utilities.GetCT_Transform2D(shape),
				},
				Style = CreateDefaultCT_ShapeStyle(shape),
			};

			return result;
		}

		/// <summary>
		/// Builds a graphicFrame that points at a chart part. A chart with no
		/// Excel2007GraphicalObjectContent produces no frame, and so no chart part is created for
		/// it either.
		/// </summary>
		private CT_GraphicalObjectFrame CreateCT_GraphicalObjectFrame(WorksheetChart chart)
		{
			if (chart.Excel2007GraphicalObjectContent == null) return null;

			var edm = this.ExcelDocumentManager;

			string rId;
			// The chart part is created first so that its relationship id can be put into the
			// graphic data.
			edm.CreatePart(ObjectModelChartPartManager.Instance, chart, out rId, null);

			ShapeIdentity identity = _shapeIds[chart];

			return new CT_GraphicalObjectFrame
			{
				Graphic = new CT_GraphicalObject
				{
					GraphicData = new CT_GraphicalObjectData
					{
						ContentByStrictElementName = new List<Tuple<string, object>>
						{
							Tuple.Create("http://purl.oclc.org/ooxml/drawingml/chart/chart", (object)new CT_RelId { Id = rId })
						}
					}
				},
				Macro = chart.Macro,
				FPublished = chart.FPublished,
				Xfrm = Utilities.GetCT_Transform2D(chart)
			};
		}

		/// <summary>
		/// Builds the slicer frame used as the preferred choice of alternate content. Shapes
		/// without SlicerName2007 return null, which makes CreateRootGraphicalObjectContent write
		/// the ordinary shape only.
		/// </summary>
		private IGraphicalObjectContent CreateCT_GraphicalObjectFrameForSlicer(WorksheetShape shape)
		{
			if (shape.SlicerName2007 == null) return null;

			var edm = this.ExcelDocumentManager;

			ShapeIdentity identity = _shapeIds[shape];

			var result = new CT_GraphicalObjectFrame
			{
				Graphic = new CT_GraphicalObject
				{
					GraphicData = new CT_GraphicalObjectData
					{
						Uri = NamespaceDefinitions.Drawing2010Slicer.Instance.GetNamespaceUri(edm.Conformance),
						ContentByStrictElementName = new List<Tuple<string, object>>
							{
								Tuple.Create("http://schemas.microsoft.com/office/drawing/2010/slicer/slicer", (object)new CT_Slicer
								{
									Name = shape.SlicerName2007,
								}),
							},
					},
				},
				Macro = shape.Macro,
				FPublished = shape.FPublished,
				NvGraphicFramePr = new CT_GraphicalObjectFrameNonVisual
				{
					CNvPr = new CT_NonVisualDrawingProps
					{
						Id = (ST_DrawingElementId)identity.Id,
						Name = shape.SlicerName2007,
					},
					CNvGraphicFramePr = new CT_NonVisualGraphicFrameProperties(),
				},
				Xfrm = Utilities.GetCT_Transform2D(shape),
			};

			// The generated frame is merged with the frame kept from load, so details read from
			// the file are preserved when the shape is saved again.
			return Utilities.MergeObject<IGraphicalObjectContent>(result, shape.Slicer2007GraphicalObjectContent);
		}

		/// <summary>
		/// Builds a grpSp element with the group's id, visibility and group transform, then appends
		/// one content element per resolved child.
		/// </summary>
		private CT_GroupShape CreateCT_GroupShape(WorkbookSaveManagerExcel2007 saveManager, WorksheetShapeGroup group)
		{
			var identity = _shapeIds[group];

			var result = new CT_GroupShape
			{
				NvGrpSpPr = new CT_GroupShapeNonVisual
				{
					CNvPr = new CT_NonVisualDrawingProps
					{
						Id = (ST_DrawingElementId)identity.Id,
						Name = identity.Name,
						Hidden = !group.Visible,
					},
					CNvGrpSpPr = new CT_NonVisualGroupDrawingShapeProps(),
				},
				GrpSpPr = new CT_GroupShapeProperties
				{
					Xfrm = Utilities.GetCT_GroupTransform2D(group),
				}
			};

			// Children are resolved exactly as in CacheShapeIdentityInfo, so each one has an id.
			// They go through CreateRootGraphicalObjectContent, so nested groups, merging with
			// loaded content and slicer alternates apply inside groups too.
			for (int i = 0; i < group.Shapes.Count; ++i)
			{
				var shape = saveManager.GetResolvedShape(group.Shapes[i]);
				if (shape != null)
					result.Shapes.Add(this.CreateRootGraphicalObjectContent(saveManager, shape));
			}

			return result;
		}

		/// <summary>
		/// Builds a pic element for an image. Without the image map pushed by SaveCore this returns
		/// null, and no picture is produced for the image.
		/// </summary>
		private CT_Picture CreateCT_Picture(WorksheetImage image)
		{
			var imageMetadata = this.ContextStack.Get<Dictionary<Image, string>>();
			if (imageMetadata == null) return null;

			ShapeIdentity identity = _shapeIds[image];

			var result = new CT_Picture
			{
				Macro = image.Macro,
				FPublished = image.FPublished,
				NvPicPr = new CT_PictureNonVisual
				{
					CNvPr = new CT_NonVisualDrawingProps
					{
						Id = (ST_DrawingElementId)identity.Id,
						Name = identity.Name,
						Descr = identity.Name,
						Hidden = !image.Visible,
					},
					CNvPicPr = new CT_NonVisualPictureProperties
					{
						PicLocks = new CT_PictureLocking
						{
							NoChangeAspect = true,
						},
					},
				},
				BlipFill = new CT_BlipFillProperties
				{
					Blip = new CT_Blip { Embed = imageMetadata[image.Image] },
					FillMode = new CT_StretchInfoProperties
					{
						FillRect = new CT_RelativeRect(),
					},
				},
				SpPr = new CT_ShapeProperties
				{
					Geom = new CT_PresetGeometry2D
					{
						Prst = ST_ShapeType.rect,
						AvLst = new CT_GeomGuideList(),
					},
					Xfrm = Utilities.GetCT_Transform2D(image),
				},
			};

			return result;
		}

		/// <summary>
		/// Builds an sp element for an ordinary shape. It has the same non-visual, geometry, fill,
		/// line and style parts as a connector, plus the text-related attributes and a text body.
		/// </summary>
		private CT_Shape CreateCT_Shape(WorksheetShape shape)
		{
			ST_ShapeType? shapeType = shape.Type2007;
			if (shapeType == null) return null;

			ShapeIdentity identity = _shapeIds[shape];

			var result = new CT_Shape
			{
				Macro = shape.Macro,
				Textlink = shape.Textlink,
				FLocksText = shape.FLocksText,
				FPublished = shape.FPublished,
				NvSpPr = new CT_ShapeNonVisual
				{
					CNvPr = new CT_NonVisualDrawingProps
					{
						Id = (ST_DrawingElementId)identity.Id,
						Name = identity.Name,
						Hidden = !shape.Visible,
					},
					CNvSpPr = new CT_NonVisualDrawingShapeProps(),
				},
				SpPr = new CT_ShapeProperties
				{
					Geom = new CT_PresetGeometry2D { Prst = shape.Type2007.Value, AvLst = new CT_GeomGuideList() },
					Fill = shape.FillResolved.ToIEG_FillProperties(),
					Ln = shape.OutlineResolved.ToCT_LineProperties(),
					Xfrm = Utilities.GetCT_Transform2D(shape),
				},
				Style = CreateDefaultCT_ShapeStyle(shape),
				TxBody = CreateCT_TextBody(shape),
			};

			return result;
		}

		/// <summary>
		/// Converts an RGB color to a solid fill. An opaque color gets no alpha transform; A = 128
		/// adds alpha 128 / 255 * 100, about 50.2 percent.
		/// </summary>
		public static CT_SolidFillProperties CreateCT_SolidFillProperties(Color solidFillColor)
		{
			CT_SolidFillProperties result = new CT_SolidFillProperties
			{
				Value = new CT_SRgbColor
				{
					Value = new ST_HexColorRGB(solidFillColor),
				},
			};


			if (solidFillColor.A != 255)
				result.Value.ColorTransforms.Add(new ColorTransform_Alpha { Value = (ST_PositiveFixedPercentage)new ST_Percentage(solidFillColor.A / 255.0 * 100) });

			return result;
		}

		/// <summary>
		/// Converts a workbook color to a run fill. Automatic is checked first, then a fixed RGB
		/// color, then a theme color, so an RGB value wins over a theme type when both are set.
		/// </summary>
		private static CT_SolidFillProperties CreateCT_SolidFillProperties(WorkbookColorInfo solidFillColorInfo)
		{
			if (solidFillColorInfo.IsAutomatic)
			{
				// An automatic color maps to the system window-text color instead of a fixed RGB.
				return new CT_SolidFillProperties { Value = new CT_SysColor { Value = ST_SystemColorVal.windowText }, };
			}

			CT_SolidFillProperties result = null;

			if (solidFillColorInfo.Color != null)
			{
				var backingColor = solidFillColorInfo.Color.Value;
				result = new CT_SolidFillProperties
				{
					Value = new CT_SRgbColor
					{
						Value = new ST_HexColorRGB(backingColor),
					},
				};
				if (backingColor.A != 255)
					result.Value.ColorTransforms.Add(new ColorTransform_Alpha { Value = (ST_PositiveFixedPercentage)new ST_Percentage(backingColor.A / 255.0 * 100) });
			}
			else if (solidFillColorInfo.ThemeColorType != null)
			{
				result = new CT_SolidFillProperties
				{
					Value = new CT_SchemeColor
					{
						Value = Utilities.ToST_SchemeColorVal(solidFillColorInfo.ThemeColorType.Value),
					},
				};
			}
			else
			{
				// A color info that is neither automatic nor has an RGB or theme color produces no
				// fill, so the run's fill element is left out.
				return result;
			}

			// Tint is shifted by 1 and scaled to a percentage, for example a tint of -0.25 becomes
			// a tint transform of 75 percent. It is added after either the RGB or the theme color
			// value.
			if (solidFillColorInfo.Tint != null)
				result.Value.ColorTransforms.Add(new ColorTransform_Tint 
					{ Value = new ST_PositiveFixedPercentage((ST_Percentage)((solidFillColorInfo.Tint.Value + 1) * 100)), });

			return result;
		}

		/// <summary>
		/// Builds the txBody for a shape with text, or null when the shape has no text. Each
		/// formatted paragraph becomes one paragraph with its alignment, and each formatting run
		/// becomes one text run.
		/// </summary>
		private CT_TextBody CreateCT_TextBody(WorksheetShape shape)
		{

			ShapeIdentity identity = _shapeIds[shape];

			Workbook workbook = ExcelDocumentManager.Workbook;

			var shapeWithText = shape as WorksheetShapeWithText;
			if (shapeWithText == null || shapeWithText.Text == null)
				return null;

			// An empty list style is always written along with the body.
			var textBody = new CT_TextBody
			{
				LstStyle = new CT_TextListStyle()
			};

			// The body properties kept from load are reused, so attributes not modelled here
			// survive; only the anchor is overwritten.
			textBody.BodyProperties = shapeWithText.Text.RoundTrip2007Properties
				?? new CT_TextBodyProperties();

			textBody.BodyProperties.Anchor = Utilities.ToST_TextAnchoringType(shapeWithText.Text.VerticalAlignment);

			foreach(var paragraph in shapeWithText.Text.Paragraphs)
			{
				var xmlParagraph = new CT_TextParagraph
				{
					PPr = new CT_TextParagraphProperties
					{
						Algn = Utilities.ToST_TextAlignType(paragraph.Alignment)
					}
				};

				// Runs are resolved against the workbook, so the font returned for each run
				// reflects the workbook's fonts.
				foreach (var run in paragraph.GetFormattingRuns(workbook))
				{
					// When the run carries properties from load, that same object is assigned. The
					// assignments below change it in place, and any attribute not assigned keeps
					// its loaded value.
					var xmlRun = new CT_RegularTextRun
					{
						RPr = run.RoundTrip2007Properties
							?? new CT_TextCharacterProperties(),
						T = run.UnformattedString,
					};

					var font = run.HasFont
						? run.GetFontInternal(workbook)
						: null;

					if (font != null)
					{
						// Each font attribute is written only when it is explicitly set, so unset
						// values keep what the reused properties or the theme supply.
						if(font.Height > 0)
							xmlRun.RPr.Sz = font.Height * 100 / 20;

						if(font.Bold != ExcelDefaultableBoolean.Default)
							xmlRun.RPr.B = Utilities.ToBoolean(font.Bold);

						if(font.Italic != ExcelDefaultableBoolean.Default)
							xmlRun.RPr.I = Utilities.ToBoolean(font.Italic);

						FontUnderlineStyle underline = font.UnderlineStyle;
						if(underline != FontUnderlineStyle.Default)
							xmlRun.RPr.U = Utilities.ToST_TextUnderlineType(underline);

						// Only an explicit True writes a single strike. False and Default leave
						// Strike as the reused properties have it.
						if(font.Strikeout == ExcelDefaultableBoolean.True)
							xmlRun.RPr.Strike = ST_TextStrikeType.sngStrike;

						// Styles other than subscript and superscript leave Baseline untouched. A
						// baseline from reused properties therefore stays as loaded.
						switch (font.SuperscriptSubscriptStyle)
						{
							case FontSuperscriptSubscriptStyle.Subscript:
								xmlRun.RPr.Baseline = new ST_Percentage(SubscriptBaseline);
								break;
							case FontSuperscriptSubscriptStyle.Superscript:
								xmlRun.RPr.Baseline = new ST_Percentage(SuperscriptBaseline);
								break;
						}

						// CreateCT_SolidFillProperties can return null for a color with no RGB or
						// theme value. Fill is then set to null, which removes any fill reused
						// from load.
						if (font.ColorInfo != null)
							xmlRun.RPr.Fill = CreateCT_SolidFillProperties(font.ColorInfo);

						// The font name is written as the Latin typeface only. Other script
						// typefaces in reused properties are not changed.
						if (!string.IsNullOrEmpty(font.Name))
							xmlRun.RPr.Latin = new CT_TextFont { Typeface = font.Name };
					}

					xmlParagraph.R.Add(xmlRun);
				}

				textBody.P.Add(xmlParagraph);
			}

			return textBody;
		}

		/// <summary>
		/// Builds the style references written with every shape and connector. Connectors use line
		/// index 1, fill index 0 and text color tx1. Other shapes use line index 2, fill index 1,
		/// text color lt1 and a 50 percent shade on the line color.
		/// </summary>
		private static CT_ShapeStyle CreateDefaultCT_ShapeStyle(WorksheetShape shape)
		{
			var result = new CT_ShapeStyle
			{
				LnRef = new CT_StyleMatrixReference
				{
					Idx = (uint)(shape.IsConnector ? 1 : 2),
					Color = new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
				},
				FillRef = new CT_StyleMatrixReference
				{
					Idx = (uint)(shape.IsConnector ? 0 : 1),
					Color = new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
				},
				EffectRef = new CT_StyleMatrixReference
				{
					Idx = 0,
					Color = new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
				},
				FontRef = new CT_FontReference
				{
					Idx = ST_FontCollectionIndex.minor,
					Color = new CT_SchemeColor { Value = (shape.IsConnector ? ST_SchemeColorVal.tx1 : ST_SchemeColorVal.lt1) },
				},
			};

			if(!shape.IsConnector)
				result.LnRef.Color.ColorTransforms.Add(new ColorTransform_Shade { Value = (ST_PositiveFixedPercentage)new ST_Percentage(50.0) });

			return result;
		}

		/// <summary>
		/// Builds the content written under an anchor or inside a group. It dispatches by type,
		/// merges with the loaded content, and wraps slicers in alternate content.
		/// </summary>
		private IGraphicalObjectContent CreateRootGraphicalObjectContent(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
		{
			IGraphicalObjectContent basic = this.CreateRootGraphicalObjectContentHelper(saveManager, shape);

			// The freshly built content is merged with the content kept from load when the file
			// was read, which keeps unmodelled details.
			var result = Utilities.MergeObject(basic, shape.Excel2007GraphicalObjectContent);

			IGraphicalObjectContent frameForSlicer = this.CreateCT_GraphicalObjectFrameForSlicer(shape);
			// A slicer is written as alternate content. The slicer frame is the choice that needs
			// the Drawing 2010 namespace, and the ordinary shape is the fallback for readers that
			// do not know that namespace.
			if (frameForSlicer != null)
			{
				return new AlternateGraphicalObjectContent
				{
					ChoicesByRequiredNamespaces = new List<Tuple<NamespaceDefinitions.XmlNamespaceDefinitionBase[], IGraphicalObjectContent>>
					{
						Tuple.Create(new NamespaceDefinitions.XmlNamespaceDefinitionBase[] { NamespaceDefinitions.Drawing2010Main.Instance }, frameForSlicer)
					},
					FallbackContent = result,
				};
			}

			return result;
		}

		/// <summary>
		/// Can return null: a chart with no kept content, a picture without the image map, or a
		/// shape with no 2007 type all produce nothing.
		/// </summary>
		private IGraphicalObjectContent CreateRootGraphicalObjectContentHelper(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
		{
			// Order matters: the specific shape types are tested before the connector flag, and a
			// plain shape is the final fallback.
			var shapeGroup = shape as WorksheetShapeGroup;
			if (shapeGroup != null) 
				return this.CreateCT_GroupShape(saveManager, shapeGroup);

			var image = shape as WorksheetImage;
			if (image != null) 
				return this.CreateCT_Picture(image);

			var chart = shape as WorksheetChart;
			if (chart != null) 
				return this.CreateCT_GraphicalObjectFrame(chart);

			// UseCxnShapePropertiesElement is set true when a cxnSp is loaded, so a loaded
			// connector is written back as a connector rather than as sp.
			if (shape.UseCxnShapePropertiesElement)
				return this.CreateCT_Connector(shape);

			return this.CreateCT_Shape(shape);
		}

		/// <summary>
		/// Converts a corner position, given as a percentage of a cell, into column and row offsets
		/// in EMUs inside that cell.
		/// </summary>
		private static void GetOffsetsInCell(WorksheetCell cell, PointF position, out long colOffsetEmus, out long rowOffsetEmus)
		{
			Worksheet worksheet = cell.Worksheet;
			// Cell width and height come from the worksheet in twips, so the offsets follow the
			// current column width and row height.
			int width = worksheet.GetColumnWidthInTwips(cell.ColumnIndex);
			int height = worksheet.GetRowHeightInTwips(cell.RowIndex);
			float colOffset = position.X / 100;
			float rowOffset = position.Y / 100;
			// TopLeftCornerPosition and BottomRightCornerPosition hold percentages of the cell's
			// width and height. For example, X = 50 in a 1440-twip column gives 720 twips, rounded
			// away from zero, and that is then converted to EMUs.
			colOffsetEmus = Utilities.TwipsToEMU((double)MathUtilities.MidpointRoundingAwayFromZero(colOffset * width));
			rowOffsetEmus = Utilities.TwipsToEMU((double)MathUtilities.MidpointRoundingAwayFromZero(rowOffset * height));
		}

		private static void LoadCustClrElement(XmlPartManagerBase partManager)
		{
			string name;
			NamespaceDefinitions.DrawingMLMain.ReadCustClrElement(partManager, out name);
		}

		private static void LoadCustClrLstElement(XmlPartManagerBase partManager)
		{
		}

		private static void LoadExtraClrSchemeElement(XmlPartManagerBase partManager)
		{
		}

		private static void LoadExtraClrSchemeLstElement(XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Children-loaded handler for every shape-level element. It turns the outermost element
		/// just closed into a shape and attaches its anchor.
		/// </summary>
		private void LoadGraphicalObjectContentEndElement(XmlPartManagerBase partManager)
		{
			var content = partManager.ContextStack.Get<IGraphicalObjectContent>();
			var worksheet = partManager.ContextStack.Get<Worksheet>();
			var twoCellAnchor = partManager.ContextStack.Get<EG_Anchor>();
			// Every element registered through RegisterGraphicalObjectContentLoadCallbacks raises
			// the nesting level on open and lowers it here on close. Only the outermost element,
			// at level 0, is turned into a shape; nested children are built by the group visitor.
			this._currentObjectNestingLevel--;
			// The counter is lowered before this early return, so it stays balanced even when no
			// worksheet was pushed or no content was read.
			if (content == null || worksheet == null)
				return;

			if (0 < this._currentObjectNestingLevel)
				return;

			// Top-level shapes go into the root list registered in LoadCore. Groups switch to
			// their own collection inside the visitor.
			var context = new ShapeLoadContext
			{
				Worksheet = worksheet,
				Shapes = this._rootLevelShapes
			};

			// The result is kept so the anchor from the context stack can be attached to it. A
			// null result inside an alternate-content choice marks that choice unsupported, so the
			// reader can fall back to another one.
			_previouslyLoadedShape = content.Accept(_shapeLoader, context);

			if (_previouslyLoadedShape != null)
			{
				this.ExcelDocumentManager.LoadManager.SetShapeAnchor(this._previouslyLoadedShape, twoCellAnchor);
			}
			else if (this.XmlReadManager.IsInAlternateContentChoice)
			{
				this.XmlReadManager.MarkCurrentAlternateContentChoiceUnsupported();
			}
		}

		/// <summary>
		/// Finds the worksheet whose part references this drawing and pushes it on the context
		/// stack. The parent part stack's top is the worksheet part, and its URI is the key used by
		/// GetWorksheet.
		/// </summary>
		private static void LoadWsDrElement(XmlPartManagerBase partManager)
		{
			var edm = GetExcelDocumentManager(partManager);
			IPackagePart activePart = edm.ActivePart;

			if (activePart == null)
				return;

			Worksheet worksheet = null;
			if (edm.ParentPartStack.Count > 0)
			{
				IPackagePart parentPart = edm.ParentPartStack.Peek();
				worksheet = edm.LoadManager.GetWorksheet(parentPart.Uri.ToString());
			}

			// Without a worksheet nothing is pushed. Every shape end-element handler in this part
			// then returns early, and no shapes are loaded.
			if (worksheet == null)
				return;

			partManager.ContextStack.Push(worksheet);
		}

		/// <summary>
		/// Wraps one shape-level element so that opening it raises the nesting level and closing it
		/// runs LoadGraphicalObjectContentEndElement.
		/// </summary>
		private void RegisterGraphicalObjectContentLoadCallbacks(string strictElementName)
		{
			// The existing load callback is wrapped rather than replaced, so the default element
			// loading still runs after the nesting level is raised.
			var originalCallback = this.GetElementLoadCallbacks(strictElementName).OnElementLoaded;

			base.RegisterOnElementLoadedCallback(strictElementName,
				(XmlPartManagerBase p) =>
				{
					this._currentObjectNestingLevel++;

					originalCallback(p);
				});

			// The children-loaded callback runs after the element's children are read, so the
			// content object is complete when it is turned into a shape.
			base.RegisterOnChildrenLoadedCallback(strictElementName, LoadGraphicalObjectContentEndElement);
		}

		/// <summary>
		/// Writes an absolute anchor: position and size from the shape bounds in twips converted to
		/// EMUs, then the content and the client data. The child elements are written in that fixed
		/// order.
		/// </summary>
		private void SaveAbsoluteAnchorElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteAbsoluteAnchorElement(this);

			SavePosElement(shape);
			SaveExtElement(shape);

			var graphicalObjectContent = CreateRootGraphicalObjectContent(saveManager, shape);
			DrawingPartManagerHelpers.SaveGraphicalObjectContent(this, graphicalObjectContent);

			SaveClientDataElement(shape);

			XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Client data carries whether the shape locks with the sheet and prints with it. It is
		/// written as the last child of every anchor kind here.
		/// </summary>
		private void SaveClientDataElement(WorksheetShape shape)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteClientDataElement(this, shape.FLocksWithSheet, shape.FPrintsWithSheet);
			XmlWriteManager.WriteEndElement();
		}

		private void SaveColElement(int colValue)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteColElement(this, colValue);
			XmlWriteManager.WriteEndElement();
		}

		private void SaveColOffElement(long colOffset)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteColOffElement(this, (ST_Coordinate)colOffset);
			XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// The extent is the bounds width and height converted from twips to EMUs.
		/// </summary>
		private void SaveExtElement(WorksheetShape shape)
		{
			Rectangle bounds = shape.GetBoundsInTwips();
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteExtElement(this,
				new ST_PositiveCoordinate((long)Utilities.TwipsToEMU(bounds.Width)),
				new ST_PositiveCoordinate((long)Utilities.TwipsToEMU(bounds.Height)));
			XmlWriteManager.WriteEndElement();
		}

		private void SaveFromElement(WorksheetShape shape)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteFromElement(this);
			SaveToOrFromChildElements(shape.TopLeftCornerCell, shape.TopLeftCornerPosition);
			XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Writes a one-cell anchor: the from marker of the top-left cell, the size in EMUs, then
		/// the content and client data.
		/// </summary>
		private void SaveOneCellAnchorElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteOneCellAnchorElement(this);
			SaveFromElement(shape);
			SaveExtElement(shape);

			var graphicalObjectContent = CreateRootGraphicalObjectContent(saveManager, shape);
			DrawingPartManagerHelpers.SaveGraphicalObjectContent(this, graphicalObjectContent);

			SaveClientDataElement(shape);
			XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// The position is the bounds origin converted from twips to EMUs.
		/// </summary>
		private void SavePosElement(WorksheetShape shape)
		{
			Rectangle bounds = shape.GetBoundsInTwips();
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WritePosElement(this,
				new ST_Coordinate((ST_CoordinateUnqualified)(long)Utilities.TwipsToEMU(bounds.X)),
				new ST_Coordinate((ST_CoordinateUnqualified)(long)Utilities.TwipsToEMU(bounds.Y)));
			XmlWriteManager.WriteEndElement();
		}

		private void SaveRowElement(int rowValue)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteRowElement(this, rowValue);
			XmlWriteManager.WriteEndElement();
		}

		private void SaveRowOffElement(long rowOffset)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteRowOffElement(this, (ST_Coordinate)rowOffset);
			XmlWriteManager.WriteEndElement();
		}

		private void SaveToElement(WorksheetShape shape)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteToElement(this);
			SaveToOrFromChildElements(shape.BottomRightCornerCell, shape.BottomRightCornerPosition);
			XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Writes a marker's children in the order column, column offset, row, row offset. This is
		/// the child order of a drawing marker, and the offsets come from GetOffsetsInCell.
		/// </summary>
		private void SaveToOrFromChildElements(WorksheetCell cell, PointF position)
		{
			GetOffsetsInCell(cell, position, out long colOffset, out long rowOffset);

			SaveColElement(cell.ColumnIndex);
			SaveColOffElement(colOffset);

			SaveRowElement(cell.RowIndex);
			SaveRowOffElement(rowOffset);
		}

		/// <summary>
		/// Writes a two-cell anchor whose editAs value comes from the shape's positioning mode. The
		/// from and to markers are followed by the content and the client data.
		/// </summary>
		private void SaveTwoCellAnchorElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
		{
			ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteTwoCellAnchorElement(this, Utilities.ToST_EditAs(shape.PositioningMode));
			SaveFromElement(shape);
			SaveToElement(shape);

			var graphicalObjectContent = CreateRootGraphicalObjectContent(saveManager, shape);
			DrawingPartManagerHelpers.SaveGraphicalObjectContent(this, graphicalObjectContent);

			SaveClientDataElement(shape);
			XmlWriteManager.WriteEndElement();
		}

		
		/// <summary>
		/// Drawing id and name written for one shape in the non-visual properties. The shape's own
		/// name is used when it has one.
		/// </summary>
		private class ShapeIdentity
		{
			public readonly uint Id;
			public readonly string Name;

			public ShapeIdentity(WorksheetShape shape, uint id)
			{
				this.Id = id;
				// An unnamed shape gets a generated name from a localized prefix plus its id, for
				// example "<prefix> 3".
				this.Name = shape.Name ?? NameFromId(shape, id);
			}

			private static string NameFromId(WorksheetShape shape, uint id)
			{
				string stringResourceName;

				// The generated name uses an image, group or general shape prefix, chosen by the
				// shape's runtime type.
				if (shape is WorksheetImage)
					stringResourceName = "WorksheetShapeSerialization_ImageName";
				else if (shape is WorksheetShapeGroup)
					stringResourceName = "WorksheetShapeSerialization_GroupName";
				else
					stringResourceName = "WorksheetShapeSerialization_ShapeName";

				return string.Format("{0} {1}", Utilities.GetString(stringResourceName), id);
			}
		}

		/// <summary>
		/// Arguments for one visitor call: the worksheet, used for color resolution, and the
		/// collection that receives the shape built, either the root list or a group's shapes.
		/// </summary>
		private class ShapeLoadContext
		{
			public ICollection<WorksheetShape> Shapes;
			public Worksheet Worksheet;
		}

		/// <summary>
		/// Visitor over loaded graphical-object content. Each visit that builds a shape adds it to
		/// context.Shapes and returns it. A null return means nothing was added.
		/// </summary>
		private class ShapeLoader : IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>
		{
			private readonly WorkbookLoadManagerExcel2007 _loadManager;
			private readonly ObjectModelDrawingPartManager _partManager;

			public ShapeLoader(ObjectModelDrawingPartManager partManager)
			{
				_loadManager = partManager.ExcelDocumentManager.LoadManager;
				_partManager = partManager;
			}

			/// <summary>
			/// Alternate-content wrappers produce no shape here.
			/// </summary>
			WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitAlternateGraphicalObjectContent(
				AlternateGraphicalObjectContent value, ShapeLoadContext argument)
			{
				return null;
			}

			/// <summary>
			/// Loads a cxnSp. The preset geometry decides the shape class, and the identity,
			/// visibility, style, fill, line and transform are copied onto it.
			/// </summary>
			WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_Connector(CT_Connector value,
				ShapeLoadContext context)
			{
				WorksheetShape result;
				// A connector with no geometry still loads, as an UnknownShape, so it is kept for
				// saving.
				if(value.SpPr != null && value.SpPr.Geom != null)
					result = value.SpPr.Geom.Accept(ShapeTypeCreator.Instance, false);
				else
					result = new UnknownShape();

				result.Excel2007GraphicalObjectContent = value;
				result.Macro = value.Macro;
				result.FPublished = value.FPublished;
				result.Name = GetNameValue(value.NvCxnSpPr);
				// A missing id falls back to 0.
				result.ShapeId = (uint)GetIdValue(value.NvCxnSpPr).GetValueOrDefault();
				result.Visible = !GetHiddenValue(value.NvCxnSpPr);
				// Marks the shape so that save writes it as cxnSp again.
				result.UseCxnShapePropertiesElement = true;
				// The style is applied before the explicit fill and line, so explicit spPr values
				// take priority over the style references.
				this.ApplyStyle(result, value.Style, context);

				if (value.SpPr != null)
				{
					// A fill that ShapeFillCreator cannot map (blip, group or no fill) sets Fill
					// to null, replacing the fill taken from the style.
					if(value.SpPr.Fill != null)
						result.Fill = value.SpPr.Fill.Accept(ShapeFillCreator.Instance, context.Worksheet.Workbook);

					if(value.SpPr.Ln != null)
						result.Outline = this.UpdateShapeOutline(result.Outline, value.SpPr.Ln, context);

					this.ApplyXfrm(result, value.SpPr.Xfrm);
				}

				context.Shapes.Add(result);

				return result;
			}

			/// <summary>
			/// Loads a graphicFrame. A chart reference is checked first, then a slicer. Frames with
			/// neither, or with incomplete data, produce no shape.
			/// </summary>
			WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_GraphicalObjectFrame(
				CT_GraphicalObjectFrame value, ShapeLoadContext context)
			{
				if (value.Graphic == null || value.Graphic.GraphicData == null)
					return null;

				// FirstOrDefault returns null when no tuple has the chart element name, which
				// moves on to the slicer check.
				var chart = value.Graphic.GraphicData.ContentByStrictElementName.FirstOrDefault(
					t => t.Item1 == "http://purl.oclc.org/ooxml/drawingml/chart/chart");    

				if (chart != null)
				{
					CT_RelId container = chart.Item2 as CT_RelId;
					// A chart is created only when its related part data is available as bytes;
					// those bytes are kept for round-trip.
					if (container == null || container.Id == null)
						return null;

					var dataCache = this._partManager.DocumentManager.GetRelationshipDataFromActivePart(container.Id) as byte[];
					if (dataCache == null)
						return null;

					// The chart keeps the loaded frame and the related part bytes, so the chart is
					// written back from them.
					var shape = new WorksheetChart
					{
						Excel2007GraphicalObjectContent = value,
						Excel2007RoundTripData = dataCache,
						FPublished = value.FPublished,
						Macro = value.Macro,
						Name = GetNameValue(value.NvGraphicFramePr),
						ShapeId = (uint)GetIdValue(value.NvGraphicFramePr).GetValueOrDefault(),
						Visible = !GetHiddenValue(value.NvGraphicFramePr),
					};

					this.ApplyXfrm(shape, value.Xfrm);

					context.Shapes.Add(shape);
					return shape;
				}

				var slicer = value.Graphic.GraphicData.ContentByStrictElementName.FirstOrDefault(
					t => t.Item1 == "http://schemas.microsoft.com/office/drawing/2010/slicer/slicer");

				if (slicer != null)
				{
					CT_Slicer slicerContainer = slicer.Item2 as CT_Slicer;
					if (slicerContainer == null || slicerContainer.Name == null)
						return null;

					// A slicer loads as a placeholder rectangle. SlicerName2007 and the original
					// frame are kept so that the slicer is written again on save.
					var shape = new RectangleShape
					{
						SlicerName2007 = slicerContainer.Name,
						Slicer2007GraphicalObjectContent = value,
						ShapeId = (uint)GetIdValue(value.NvGraphicFramePr).GetValueOrDefault(),
						Fill = ShapeFill.FromColor(Utilities.ColorsInternal.White),
						Outline = ShapeOutline.FromColor(Utilities.ColorsInternal.Green),
					};
					shape.Text = new FormattedText("This shape represents a slicer. Slicers can be used in at least Excel 2010.\r\n\r\n" +
						"If the shape was modified in an earlier version of Excel, or if the workbook was saved in Excel 2003 or earlier, the slicer cannot be used.");
					this.ApplyXfrm(shape, value.Xfrm);

					context.Shapes.Add(shape);
					return shape;
				}

				return null;
			}

			/// <summary>
			/// Loads a grpSp into a WorksheetShapeGroup. Its children are visited into the group's
			/// own collection.
			/// </summary>
			WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_GroupShape(CT_GroupShape value,
				ShapeLoadContext context)
			{
				var shape = new WorksheetShapeGroup(true)
				{
					Excel2007GraphicalObjectContent = value,
					ShapeId = (uint)GetIdValue(value.NvGrpSpPr).GetValueOrDefault(),
					Name = GetNameValue(value.NvGrpSpPr),
					Visible = !GetHiddenValue(value.NvGrpSpPr),
				};

				if (value.GrpSpPr != null)
				{
					// Only the group fill is read from the group properties. Group line settings
					// are not applied.
					if (value.GrpSpPr.Fill != null)
						shape.Fill = value.GrpSpPr.Fill.Accept(ShapeFillCreator.Instance, context.Worksheet.Workbook);

					this.ApplyXfrm(shape, value.GrpSpPr.Xfrm);
				}

				var childContext = new ShapeLoadContext
				{
					Worksheet = context.Worksheet,
					Shapes = shape.Shapes,
				};

				// Children are added to the group's own collection, not to the root list.
				value.Shapes.ForEach(s => s.Accept(this, childContext));

				// The group is added to its parent only after all children are loaded. A child
				// visit that returns null simply leaves that child out of the group.
				context.Shapes.Add(shape);
				return shape;
			}

			/// <summary>
			/// Loads a pic element into a WorksheetImage. The image data is taken from the linked
			/// resource when it can be read, otherwise from the embedded relationship.
			/// </summary>
			WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_Picture(CT_Picture value, ShapeLoadContext context)
			{
				ImageData imageData = null;
				if (value.BlipFill != null)
				{
					var blip = value.BlipFill.Blip;
					if (blip != null)
					{
						ObjectModelExcelDocumentManager edm = this._partManager.ExcelDocumentManager;

						// A linked image is tried first and read as PNG; any failure while reading
						// it is ignored, and the embedded image is used instead.
						if (blip.Link != null)
						{
							var linkedResourceUri = edm.GetRelationshipDataFromActivePart(blip.Link) as Uri;
							if (linkedResourceUri != null)
							{
								try
								{
									// The stream is disposed after ImageData is built from it.
									using (var stream = edm.LoadManager.GetStream(linkedResourceUri))
									{
										if (stream != null)
											imageData = new ImageData(ImageFormat.Png, stream);
									}
								}
								catch (Exception) { }
							}
						}

						if (imageData == null && blip.Embed != null)
							imageData = edm.GetRelationshipDataFromActivePart(blip.Embed) as ImageData;

						// NOTE: we are clearing these out because we need to write new values for them after resolving
						// the shape.
						blip.Embed = null;
						blip.Link = null;
					}
				}

				// A picture without image data produces no shape.
				if (imageData == null)
					return null;

				var shape = new WorksheetImage(false)
				{
					Excel2007GraphicalObjectContent = value,
					FPublished = value.FPublished,
					Macro = value.Macro,
					Name = GetNameValue(value.NvPicPr),
					ShapeId = (uint)GetIdValue(value.NvPicPr).GetValueOrDefault(),
					Visible = !GetHiddenValue(value.NvPicPr),
				};

				// The image holder supplies both the image and the preferred save format.
				var imageHolder = Utilities.GetImageHolder(imageData);
				shape.Image = imageHolder.Image;
				((IWorksheetImage)shape).PreferredFormat = imageHolder.PreferredFormat;

				if (value.SpPr != null)
				{
					if (value.SpPr.Fill != null)
						shape.Fill = value.SpPr.Fill.Accept(ShapeFillCreator.Instance, context.Worksheet.Workbook);

					if (value.SpPr.Ln != null)
						shape.Outline = this.UpdateShapeOutline(shape.Outline, value.SpPr.Ln, context);

					this.ApplyXfrm(shape, value.SpPr.Xfrm);
				}

				context.Shapes.Add(shape);
				return shape;
			}

			/// <summary>
			/// Loads an sp element. The preset geometry decides the shape class, and text, style,
			/// fill, line and transform are applied in that order.
			/// </summary>
			WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_Shape(CT_Shape value, ShapeLoadContext context)
			{
				WorksheetShape result;
				if (value.SpPr != null && value.SpPr.Geom != null)
					result = value.SpPr.Geom.Accept(ShapeTypeCreator.Instance, false);
				else
					result = new UnknownShape();
				result.Excel2007GraphicalObjectContent = value;
				result.Macro = value.Macro;
				result.Textlink = value.Textlink;
				result.FLocksText = value.FLocksText;
				result.FPublished = value.FPublished;
				result.Name = GetNameValue(value.NvSpPr);
				result.ShapeId = (uint)GetIdValue(value.NvSpPr).GetValueOrDefault();
				result.Visible = !GetHiddenValue(value.NvSpPr);

				var shapeWithText = result as WorksheetShapeWithText;
				if (shapeWithText != null)
					shapeWithText.Text = this.CreateFormattedText(value.TxBody, this.GetStyleFontColor(value));

				// Cleared so that the shape is saved as sp, not as a connector.
				result.UseCxnShapePropertiesElement = false;
				this.ApplyStyle(result, value.Style, context);

				if (value.SpPr != null)
				{
					if (value.SpPr.Fill != null)
						result.Fill = value.SpPr.Fill.Accept(ShapeFillCreator.Instance, context.Worksheet.Workbook);

					if (value.SpPr.Ln != null)
						result.Outline = this.UpdateShapeOutline(result.Outline, value.SpPr.Ln, context);

					this.ApplyXfrm(result, value.SpPr.Xfrm);
				}

				context.Shapes.Add(result);

				return result;
			}

			/// <summary>
			/// Only the colors of the fill and line style references are used, as a solid fill and
			/// a solid outline. The matrix indexes and the effect and font references are not read
			/// here.
			/// </summary>
			private void ApplyStyle(WorksheetShape shape, CT_ShapeStyle style, ShapeLoadContext context)
			{
				if(style == null)
					return;

				if(style.FillRef != null && style.FillRef.Color != null)
					shape.Fill = new ShapeFillSolid(Utilities.ToColor(style.FillRef.Color, context.Worksheet.Workbook));

				if(style.LnRef != null && style.LnRef.Color != null)
					shape.Outline = new ShapeOutlineSolid(Utilities.ToColor(style.LnRef.Color, context.Worksheet.Workbook));
			}

			/// <summary>
			/// Copies rotation in degrees and both flips onto the shape, then passes the full
			/// transform to the load manager together with the shape.
			/// </summary>
			private void ApplyXfrm(WorksheetShape shape, CT_Transform2D transform)
			{
				if(transform == null)
					return;

				shape.Rotation = transform.Rotation.ToDegrees();
				shape.FlippedHorizontally = transform.HorizontalFlip;
				shape.FlippedVertically = transform.VerticalFlip;

				_loadManager.SetShapeTransform(shape, transform);
			}

			/// <summary>
			/// The same as the shape overload, for the group transform, which also carries the
			/// child offset and extent.
			/// </summary>
			private void ApplyXfrm(WorksheetShapeGroup shape, CT_GroupTransform2D transform)
			{
				if(transform == null)
					return;

				shape.Rotation = transform.Rotation.ToDegrees();
				shape.FlippedHorizontally = transform.HorizontalFlip;
				shape.FlippedVertically = transform.VerticalFlip;

				_loadManager.SetShapeTransform(shape, transform);
			}

			/// <summary>
			/// Builds FormattedText from a text body. The body properties object is kept for save,
			/// and each paragraph is filled by RunCreator.
			/// </summary>
			private FormattedText CreateFormattedText(CT_TextBody textBody, WorkbookColorInfo styleFontColor)
			{
				// A missing or empty text body gives no text instead of an empty FormattedText.
				if (textBody == null || textBody.P.Count == 0)
					return null;

				var edm = this._partManager.ExcelDocumentManager;
				var workbook = edm.Workbook;

				var runCreator = new RunCreator(this._partManager, styleFontColor);

				var result = new FormattedText { RoundTrip2007Properties = textBody.BodyProperties };
				if (textBody.BodyProperties != null && textBody.BodyProperties.Anchor != null)
					result.VerticalAlignment = Utilities.ToVerticalTextAlignment(textBody.BodyProperties.Anchor.Value);

				foreach (var paragraphProperties in textBody.P)
				{
					// Each paragraph starts with empty text. RunCreator appends each run's text to
					// it in order.
					var paragraph = result.Paragraphs.Add(string.Empty);
					if (paragraphProperties.PPr != null && paragraphProperties.PPr.Algn != null)
						paragraph.Alignment = Utilities.ToHorizontalTextAlignment(paragraphProperties.PPr.Algn.Value);

					// Only regular text runs go through VisitCT_RegularTextRun.
					paragraphProperties.R.ForEach(r => r.Accept(runCreator, paragraph));
				}

				return result;
			}

			/// <summary>
			/// A missing non-visual element or cNvPr counts as not hidden, so the shape loads as
			/// visible.
			/// </summary>
			public static bool GetHiddenValue(CT_NonVisualBase nonVisual)
			{
				if(nonVisual == null)
					return false;

				if(nonVisual.CNvPr == null)
					return false;

				return nonVisual.CNvPr.Hidden;
			}

			/// <summary>
			/// Null when the id cannot be read. The callers turn that into 0.
			/// </summary>
			public static ST_DrawingElementId? GetIdValue(CT_NonVisualBase nonVisual)
			{
				if(nonVisual == null)
					return null;

				if(nonVisual.CNvPr == null)
					return null;

				return nonVisual.CNvPr.Id;
			}

			/// <summary>
			/// Null when the name cannot be read. The shape then has no name, and save generates
			/// one from its id.
			/// </summary>
			public static string GetNameValue(CT_NonVisualBase nonVisual)
			{
				if(nonVisual == null)
					return null;

				if(nonVisual.CNvPr == null)
					return null;

				return nonVisual.CNvPr.Name;
			}

			/// <summary>
			/// The font reference color of the shape style, or null when there is no style or no
			/// font reference.
			/// </summary>
			private WorkbookColorInfo GetStyleFontColor(CT_Shape shape)
			{
				CT_ShapeStyle style = shape.Style;
				if (style == null)
					return null;

				CT_FontReference fontRef = style.FontRef;
				if (fontRef == null)
					return null;

				Workbook workbook = this._partManager.ExcelDocumentManager.Workbook;
				WorkbookColorInfo colorInfo = Utilities.ToWorkbookColorInfo(fontRef.Color, workbook);

				return colorInfo;
			}

			/// <summary>
			/// Starts from the outline already on the shape, usually from the style reference. A
			/// line without a fill keeps that outline and only changes its width and line ends.
			/// </summary>
			private ShapeOutline UpdateShapeOutline(ShapeOutline outline, CT_LineProperties lineProperties, ShapeLoadContext context)
			{
				if(lineProperties != null)
				{
					if(lineProperties.Fill != null)
					{
						outline = lineProperties.Fill.Accept(ShapeOutlineCreator.Instance, context.Worksheet.Workbook);
					}

					// An explicit no-fill line, or a fill type with no outline mapping, removes
					// the outline; width and ends are then not applied.
					if(outline == null)
						return null;

					if(lineProperties.W != null)
						outline.WidthInternal = (int)lineProperties.W.Value;
					outline.HeadEndProperties = lineProperties.HeadEnd;
					outline.TailEndProperties = lineProperties.TailEnd;
				}

				return outline;
			}


			/// <summary>
			/// Visitor that turns a loaded text run into a FormattedTextRun on the given paragraph
			/// and applies the run's character properties to its font.
			/// </summary>
			private class RunCreator : IEG_TextRunVisitor<FormattedTextParagraph, FormattedTextRun>
			{
				public RunCreator(ObjectModelDrawingPartManager partManager, WorkbookColorInfo styleFontColor)
				{
					_partManager = partManager;
					_styleFontColor = styleFontColor;
					_workbook = _partManager.ExcelDocumentManager.Workbook;
				}

				FormattedTextRun IEG_TextRunVisitor<FormattedTextParagraph, FormattedTextRun>.VisitCT_RegularTextRun(CT_RegularTextRun value,
					FormattedTextParagraph paragraph)
				{
					// Each run starts at the current end of the paragraph text, and that text
					// grows by the run's text right after, so run offsets stay in order.
					var run = new FormattedTextRun(paragraph, paragraph.UnformattedString.Length)
					{
						RoundTrip2007Properties = value.RPr
					};
					paragraph.AddFormattingRun(run);
					paragraph.UnformattedString += value.T;

					// The font defaults resolver is whatever the context stack holds at this point
					// of the load.
					var fontDefaultsResolver = this._partManager.ContextStack.Get<IWorkbookFontDefaultsResolver>();
					WorkbookFontProxy font = run.GetFontInternal(this._workbook);

					// The style color is set before the explicit properties are read, so a run
					// fill replaces it.
					if (_styleFontColor != null)
						font.ColorInfo = _styleFontColor;

					// fontProps starts from the resolved font data. Only the attributes present in
					// rPr are overwritten before SetFontFormatting applies the whole set.
					var fontProps = font.Element.ResolvedFontData(fontDefaultsResolver);

					// The value is in hundredths of a point so just round up.
					CT_TextCharacterProperties props = value.RPr;
					if (props != null)
					{
						if(props.Sz != null)
							fontProps.Height = (int)Math.Ceiling(props.Sz.Value / 100f * 20f);

						if(props.B != null)
							fontProps.Bold = Utilities.ToExcelDefaultableBoolean(props.B.Value);

						if (props.Baseline != null)
						{
							// Load and save share the same thresholds: a baseline of 30 or more
							// reads back as superscript, -25 or less as subscript, and anything
							// between clears the style. The save side writes exactly 30 or -25, so
							// the style round-trips.
							if ((double)props.Baseline.Value >= SuperscriptBaseline)
								fontProps.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.Superscript;
							else if ((double)props.Baseline.Value <= SubscriptBaseline)
								fontProps.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.Subscript;
							else
								fontProps.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.None;
						}

						if (props.Fill != null)
							fontProps.ColorInfo = Utilities.ToWorkbookColorInfo(props.Fill, this._workbook);

						if(props.I != null)
							fontProps.Italic = Utilities.ToExcelDefaultableBoolean(props.I.Value);

						if(props.U != null)
							fontProps.UnderlineStyle = Utilities.ToFontUnderlineStyle(props.U.Value);

						// noStrike maps to False and any other strike type to True. Save writes a
						// True strikeout back as a single strike.
						if(props.Strike != null)
							fontProps.Strikeout = (props.Strike.Value == ST_TextStrikeType.noStrike
								? ExcelDefaultableBoolean.False
								: ExcelDefaultableBoolean.True);

						if (props.Latin != null && props.Latin.Typeface != null)
							fontProps.Name = props.Latin.Typeface;
					}

					font.SetFontFormatting(fontProps);

					return run;
				}

				private readonly ObjectModelDrawingPartManager _partManager;
				private readonly WorkbookColorInfo _styleFontColor;
				private readonly Workbook _workbook;
			}

			/// <summary>
			/// Maps shape fills. Only a solid fill with a color value gives a fill. Blip, group and
			/// no-fill properties give null, which leaves the shape without a fill.
			/// </summary>
			private class ShapeFillCreator : IEG_FillPropertiesVisitor<Workbook, ShapeFill>
			{
				private ShapeFillCreator() { }

				ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_BlipFillProperties(CT_BlipFillProperties value,
					Workbook workbook)
				{
					return null;
				}

				ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_GroupFillProperties(CT_GroupFillProperties value,
					Workbook workbook)
				{
					return null;
				}

				ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_NoFillProperties(CT_NoFillProperties value, Workbook workbook)
				{
					return null;
				}

				ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_SolidFillProperties(CT_SolidFillProperties value,
					Workbook workbook)
				{
					if(value.Value == null)
						return null;

					return new ShapeFillSolid(Utilities.ToColor(value.Value, workbook));
				}

				public static readonly ShapeFillCreator Instance = new ShapeFillCreator();
			}

			/// <summary>
			/// Maps a line fill to an outline. Only a solid fill with a color gives an outline; no
			/// fill gives null, which removes the outline.
			/// </summary>
			private class ShapeOutlineCreator : IEG_LineFillPropertiesVisitor<Workbook, ShapeOutline>
			{
				private ShapeOutlineCreator() { }

				ShapeOutline IEG_LineFillPropertiesVisitor<Workbook, ShapeOutline>.VisitCT_NoFillProperties(CT_NoFillProperties value,
					Workbook workbook)
				{
					return null;
				}

				ShapeOutline IEG_LineFillPropertiesVisitor<Workbook, ShapeOutline>.VisitCT_SolidFillProperties(CT_SolidFillProperties value,
					Workbook workbook)
				{
					if(value.Value == null)
						return null;

					return new ShapeOutlineSolid(Utilities.ToColor(value.Value, workbook));
				}

				public static readonly ShapeOutlineCreator Instance = new ShapeOutlineCreator();
			}

			/// <summary>
			/// Creates the shape object for a preset geometry. Callers pass false as the argument,
			/// and the visit does not read it.
			/// </summary>
			private class ShapeTypeCreator : IEG_GeometryVisitor<bool, WorksheetShape>
			{
				private ShapeTypeCreator() { }

				WorksheetShape IEG_GeometryVisitor<bool, WorksheetShape>.VisitCT_PresetGeometry2D(CT_PresetGeometry2D value, bool argument)
				{
					// Unfortunately the OOXML spec does not map ShapeType to the 2003 values that PredefinedShape
					// uses, but they do say that the values were borrowed from an existing implementation owned by
					// Microsoft. So we will convert then into our internal enum.

					var shapeType = WorksheetShape.ConvertShapeType(value.Prst);
					PredefinedShapeType predefinedShapeType;

					// A preset maps to a predefined shape only when the converted value is a
					// defined PredefinedShapeType. Any other preset becomes an UnknownShape that
					// keeps the preset value.
					if (shapeType != null && Enum.IsDefined(typeof(PredefinedShapeType), (predefinedShapeType = (PredefinedShapeType)shapeType)))
						return WorksheetShape.CreatePredefinedShape(predefinedShapeType, false);

					var unknown = new UnknownShape();
					// The unknown shape keeps both the converted type, which may be null, and the
					// original preset value.
					unknown.SetType(shapeType, value.Prst);
					return unknown;
				}

				public static readonly ShapeTypeCreator Instance = new ShapeTypeCreator();
			}
		}
	}
}
