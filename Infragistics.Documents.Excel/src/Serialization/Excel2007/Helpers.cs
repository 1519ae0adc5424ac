/*
 * Plain data holders for reading and writing legacy shapes, cell protection and cell comments in
 * Excel 2007 workbook parts. LegacyShapeData keeps nullable shape attributes, links to path and
 * lock data, and an eight-slot pixel anchor array computed from a WorksheetShape's corner cells.
 * ProtectionInfo holds nullable hidden and locked flags, compares them by value, and converts to
 * and from WorksheetCellFormatData. WorksheetCellCommentData pairs a comment with its author id
 * and cell position.
 */
using System;
using System.IO;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Core.Text;
using Infragistics.Documents.Core.Interactive;
using Infragistics.Documents.Core.Serialization;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	/// <summary>
	/// Nullable fields let an unset attribute be told apart from an explicit false or zero.
	/// </summary>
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
		/// Even slots hold cell indexes and odd slots hold pixel offsets inside that cell: [0] left
		/// column, [1] its offset, [2] top row, [3] its offset, [4] right column, [5] its offset,
		/// [6] bottom row, [7] its offset.
		/// </summary>
		int[] _anchorData;
		ImageHolder _imageHolder;
		WorksheetShape _shape;

		public LegacyShapeData()
		{
			// Allocated here so AnchorData is never null; every slot stays zero until
			// InitializeAnchorData fills it.
			this._anchorData = new int[8];
		}

		/// <summary>
		/// The shape is stored before the check below, so Shape is set even when the anchors are
		/// left at zero.
		/// </summary>
		public void InitializeAnchorData(WorksheetShape shape)
		{
			this._shape = shape;
			Worksheet worksheet = shape.Worksheet;
			// If either corner cell has no worksheet, the method returns and every anchor slot
			// keeps its previous value.
			if (shape.TopLeftCornerCell.Worksheet == null || shape.BottomRightCornerCell.Worksheet == null)
				return;

			this._anchorData[0] = shape.TopLeftCornerCell.ColumnIndex;
			this._anchorData[2] = shape.TopLeftCornerCell.RowIndex;
			this._anchorData[4] = shape.BottomRightCornerCell.ColumnIndex;
			this._anchorData[6] = shape.BottomRightCornerCell.RowIndex;

			double topLeftColumnWidthInPixels = worksheet.GetColumnWidthInPixels(shape.TopLeftCornerCell.ColumnIndex);
			// Corner positions are percentages of the cell's size, so a 64 px wide column with X =
			// 50 gives a 32 px offset.
			double dColumnMargin1 = (topLeftColumnWidthInPixels) * shape.TopLeftCornerPosition.X / (double)100;
			// Values are rounded with midpoints away from zero, so 2.5 px becomes 3 and not 2.
			this._anchorData[1] = (int)MathUtilities.MidpointRoundingAwayFromZero(dColumnMargin1);

			double topLeftRowHeightInPixels = worksheet.GetRowHeightInPixels(shape.TopLeftCornerCell.RowIndex);
			double dRowMargin1 = (topLeftRowHeightInPixels) * shape.TopLeftCornerPosition.Y / (double)100;
			this._anchorData[3] = (int)MathUtilities.MidpointRoundingAwayFromZero(dRowMargin1);

			double bottomRightColumnWidthInPixels = worksheet.GetColumnWidthInPixels(shape.BottomRightCornerCell.ColumnIndex);
			double dColumnMargin2 = (bottomRightColumnWidthInPixels) * shape.BottomRightCornerPosition.X / (double)100;
			this._anchorData[5] = (int)MathUtilities.MidpointRoundingAwayFromZero(dColumnMargin2);

			double bottomRightRowHeightInPixels = worksheet.GetRowHeightInPixels(shape.BottomRightCornerCell.RowIndex);
			double dRowMargin2 = (bottomRightRowHeightInPixels) * shape.BottomRightCornerPosition.Y / (double)100;
			this._anchorData[7] = (int)MathUtilities.MidpointRoundingAwayFromZero(dRowMargin2);
		}

		public int[] AnchorData
		{
			get { return this._anchorData; }
		}

		public ImageHolder ImageHolder
		{
			get { return this._imageHolder; }
			set { this._imageHolder = value; }
		}

		public WorksheetShape Shape
		{
			get { return this._shape; }
		}

		/// <summary>
		/// A null flag never hides the shape; it is hidden only when Visible is explicitly false or
		/// RowHidden or ColHidden is explicitly true.
		/// </summary>
		public bool VisibleResolved
		{
			get
			{
				if ((bool)(this.Visible == false))
					return false;

				if((bool)(this.RowHidden == true))
					return false;

				if ((bool)(this.ColHidden == true))
					return false;

				return true;
			}
		}
	}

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

	internal class ProtectionInfo
	{
		bool? hidden;
		bool? locked;

		public override bool Equals(object obj)
		{
			return ProtectionInfo.HasSameData(this, obj as ProtectionInfo);
		}
		public override int GetHashCode()
		{
			int result = 0;
			// Convert.ToInt32 maps null and false to 0 and true to 1. Locked is shifted into the
			// second bit, so the hash ranges from 0 to 3. Null and false hash the same, which is
			// allowed because Equals can still tell them apart.
			result ^= Convert.ToInt32(this.hidden);
			result ^= Convert.ToInt32(this.locked) << 1;

			return result;
		}

		public bool? Hidden
		{
			get { return this.hidden; }
			set { this.hidden = value; }
		}

		public bool? Locked
		{
			get { return this.locked; }
			set { this.locked = value; }
		}

		/// <summary>
		/// True only when neither flag has been set.
		/// </summary>
		public bool IsDefault
		{
			get { return (!this.hidden.HasValue) && (!this.locked.HasValue); }
		}

		#region ApplyTo

		/// <summary>
		/// Only Locked is transferred; Hidden has no effect on the format data.
		/// </summary>
		internal void ApplyTo(WorksheetCellFormatData formatData)
		{
			formatData.Locked = Utilities.ToExcelDefaultableBoolean(this.Locked);
		}
		#endregion // ApplyTo

		#region CreateProtectionInfo

		public static ProtectionInfo CreateProtectionInfo(WorksheetCellFormatData formatData)
		{
			return CreateProtectionInfo(formatData, false);
		}
		public static ProtectionInfo CreateProtectionInfo(WorksheetCellFormatData formatData, bool forceCreate)
		{
			ExcelDefaultableBoolean lockedResolved = formatData.LockedResolved;
			// When the resolved lock state is True and creation is not forced, the method returns
			// null instead of an object.
			if (!forceCreate && lockedResolved == ExcelDefaultableBoolean.True)
				return null;

			// Locked is always given a value here, false for any resolved state other than True,
			// and Hidden stays null.
			return new ProtectionInfo() { Locked = lockedResolved == ExcelDefaultableBoolean.True };
		}
		#endregion // CreateProtectionInfo

		#region HasSameData

		internal static bool HasSameData(ProtectionInfo prot1, ProtectionInfo prot2)
		{
			// Two null references are equal and a single null is unequal. After that, a null flag
			// matches only another null flag.
			if (object.ReferenceEquals(prot1, null) && object.ReferenceEquals(prot2, null))
				return true;
			if (object.ReferenceEquals(prot1, null) || object.ReferenceEquals(prot2, null))
				return false;

			bool? h1 = prot1.hidden;
			bool? h2 = prot2.hidden;
			if (h1 != h2)
				return false;

			bool? l1 = prot1.locked;
			bool? l2 = prot2.locked;
			if (l1 != l2)
				return false;

			return true;
		}
		#endregion // HasSameData
	}

	/// <summary>
	/// Read-only after construction, so the author id and cell coordinates given to the constructor
	/// stay fixed.
	/// </summary>
	internal class WorksheetCellCommentData
	{
		uint authorId;
		short columnIndex;
		WorksheetCellComment comment;
		int rowIndex;

		public WorksheetCellCommentData(WorksheetCellComment comment, uint authorId, int rowIndex, short columnIndex)
		{
			this.authorId = authorId;
			this.columnIndex = columnIndex;
			this.comment = comment;
			this.rowIndex = rowIndex;
		}

		public uint AuthorId
		{
			get { return this.authorId; }
		}

		public short ColumnIndex
		{
			get { return this.columnIndex; }
		}

		public WorksheetCellComment Comment
		{
			get { return this.comment; }
		}

		public int RowIndex
		{
			get { return this.rowIndex; }
		}
	}
}
