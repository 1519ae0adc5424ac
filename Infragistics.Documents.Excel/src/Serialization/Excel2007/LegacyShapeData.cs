/*
 * Holds the attributes read or written for one legacy drawing shape, plus small records for its
 * shape type, stroke, path and lock child elements. Most settings are nullable, so an absent
 * attribute stays distinct from an explicit false or zero. InitializeAnchorData fills an
 * eight-slot anchor from a WorksheetShape's corner cells, converting their percentage offsets to
 * pixels. VisibleResolved combines the visibility flags into one answer.
 */
using System;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal class LegacyShapeData
	{
		public bool? AutoFill;
		public bool? AutoLine;
		public bool? AutoPict;
		public ST_CF? CF;
		public bool? ColHidden;
		public int? Column;
		public bool? DefaultSize;
		public bool? FirstButton;
		public Formula FmlaMacro;
		public bool HasShadow;
		public string ImageId;
		public ST_InsetMode? InsetMode;
		public LegacyShapeLockData LockElement;
		public bool? MapOCX;
		public bool? MoveWithCells;
		public bool? NoThreeD;
		public ST_ObjectType ObjectType;
		public LegacyShapePathData PathElement;
		public bool? PrintObject;
		public int? Row;
		public bool? RowHidden;
		public string ShapeId;
		public bool? SizeWithCells;
		public string SpId;
		public string Style;
		public bool? Stroked;
		public string StrokeColor;
		public UnknownStructure TextBoxCache;
		public string TextHAlign;
		public string TextVAlign;
		public string Type;
		public bool? Visible;

		/// <summary>
		/// The eight slots form pairs of cell index and pixel offset: column and left offset, row
		/// and top offset, then the same four values for the bottom-right corner.
		/// </summary>
		private int[] _anchorData;
		private ImageHolder _imageHolder;
		private WorksheetShape _shape;

		public LegacyShapeData()
			: base()
		{
			// Allocated up front so AnchorData never returns null; until InitializeAnchorData
			// runs, every slot reads zero.
			_anchorData = new int[8];
		}

		/// <summary>
		/// Initializes anchor data coordinates based on the specified shape.
		/// </summary>
		public void InitializeAnchorData(WorksheetShape shape)
		{
			// Stored before the worksheet check, so Shape is set even when the anchor is left at
			// zero.
			_shape = shape;

			Worksheet worksheet = shape.Worksheet;

			// If either corner cell has no worksheet, the anchor is left untouched, which means
			// all zeros for a fresh instance.
			if (shape.TopLeftCornerCell.Worksheet == null || shape.BottomRightCornerCell.Worksheet == null)
				return;

			_anchorData[0] = shape.TopLeftCornerCell.ColumnIndex;
			_anchorData[2] = shape.TopLeftCornerCell.RowIndex;
			_anchorData[4] = shape.BottomRightCornerCell.ColumnIndex;
			_anchorData[6] = shape.BottomRightCornerCell.RowIndex;
		
			double columnWidthInPixels = worksheet.GetColumnWidthInPixels(shape.TopLeftCornerCell.ColumnIndex, false);
			// Corner positions are percentages of the cell size. A 64-pixel column with an X of 50
			// gives 32, and a result of 12.5 rounds away from zero to 13.
			double left = (columnWidthInPixels * shape.TopLeftCornerPosition.X) / 100;
			_anchorData[1] = (int)MathUtilities.MidpointRoundingAwayFromZero(left);

			double rowHeightInPixels = worksheet.GetRowHeightInPixels(shape.TopLeftCornerCell.RowIndex, false);
			double top = (rowHeightInPixels * shape.TopLeftCornerPosition.Y) / 100;
			_anchorData[3] = (int)MathUtilities.MidpointRoundingAwayFromZero(top);

			double right_columnWidthInPixels = worksheet.GetColumnWidthInPixels(shape.BottomRightCornerCell.ColumnIndex, false);
			double right = (right_columnWidthInPixels * shape.BottomRightCornerPosition.X) / 100;
			_anchorData[5] = (int)MathUtilities.MidpointRoundingAwayFromZero(right);

			double bottom_rowHeightInPixels = worksheet.GetRowHeightInPixels(shape.BottomRightCornerCell.RowIndex, false);
			double bottom = (bottom_rowHeightInPixels * shape.BottomRightCornerPosition.Y) / 100;
			_anchorData[7] = (int)MathUtilities.MidpointRoundingAwayFromZero(bottom);
		}

		public int[] AnchorData
		{
			get { return _anchorData; }
		}

		public ImageHolder ImageHolder
		{
			get { return _imageHolder; }
			set { _imageHolder = value; }
		}

		public WorksheetShape Shape
		{
			get { return _shape; }
		}

		/// <summary>
		/// A null Visible counts as visible and only an explicit false hides the shape. A true
		/// RowHidden or ColHidden also hides it, whatever Visible says.
		/// </summary>
		public bool VisibleResolved
		{
			get
			{
				if (Visible == false)
					return false;

				if (RowHidden == true || ColHidden == true)
					return false;

				return true;
			}
		}
	}

	/// <summary>
	/// Shape-type attributes (id, coordinate size, path) together with the stroke, path and lock
	/// child elements that belong to them.
	/// </summary>
	internal class LegacyShapeTypeData
	{
		public string Id;
		public string Coordsize;
		public float? Spt;
		public string Path;

		public LegacyShapeStrokeData StrokeElement;
		public LegacyShapePathData PathElement;
		public LegacyShapeLockData LockElement;
	}

	internal class LegacyShapeStrokeData
	{
		public ST_StrokeJoinStyle? JoinStyle;
	}

	internal class LegacyShapePathData
	{
		public bool? ShadowOk;
		public bool? ExtrusionOk;
		public bool? StrokeOk;
		public bool? FillOk;
		public bool? GradientShapeOk;
		public ST_ConnectType? ConnectType;
	}

	internal class LegacyShapeLockData
	{
		public ST_Ext? Ext;
		public bool? Rotation;
		public bool? ShapeType;
	}
}
