using Infragistics.Documents.Excel.FormulaUtilities;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a cell reference with a worksheet.
	/// </summary>
	internal struct WorksheetCellAddress
	{
		private short	columnIndex;
		private int	rowIndex;

		/// <summary>
		/// Constructs a reference.
		/// </summary>
		/// <param name="rowIndex">Zero based row index.</param>
		/// <param name="columnIndex">Zero based column index.</param>
		public WorksheetCellAddress( int rowIndex, short columnIndex )
		{
			this.rowIndex	= rowIndex;
			this.columnIndex = columnIndex;
		}

		public override bool Equals(object obj)
		{
			if ( obj is WorksheetCellAddress == false )
				return false;

			WorksheetCellAddress cellRef = (WorksheetCellAddress)obj;
			if ( this.rowIndex != cellRef.rowIndex )
				return false;

			return this.columnIndex == cellRef.columnIndex;
		}

		public override int GetHashCode()
		{
			// Shift binds tighter than XOR, so this is row ^ (column << 16). For example, row 5
			// and column 2 give 5 ^ 131072 = 131077.
			return this.rowIndex ^ this.columnIndex << 16;
		}

		/// <summary>
		/// Returns the string representation of the reference.
		/// </summary>
		public override string ToString()
		{
			// Defaults to the absolute A1 form in Excel 2007 format.
			return this.ToString( false, false, WorkbookFormat.Excel2007, CellReferenceMode.A1 );
		}

		public static bool operator ==( WorksheetCellAddress a, WorksheetCellAddress b )
		{
			return a.columnIndex == b.columnIndex && a.rowIndex == b.rowIndex;
		}

		public static bool operator !=( WorksheetCellAddress a, WorksheetCellAddress b )
		{
			return !( a == b );
		}

		/// <summary>
		/// Its row of -1 makes IsValid false, so ToString gives "#REF!".
		/// </summary>
		public static readonly WorksheetCellAddress	InvalidReference = new WorksheetCellAddress( -1, -1 );

		/// <summary>
		/// Accesses the column index property.
		/// </summary>
		/// <value>A zero based column index value.</value>
		public short ColumnIndex
		{
			get { return this.columnIndex; }
		}

		/// <summary>
		/// Accesses the IsValid property.
		/// </summary>
		/// <value>    
		/// True if the object represents a valid valid cell reference within the a workesheet.
		/// </value>
		public bool IsValid
		{
			// Only the row is checked. A negative column with a non-negative row still counts as
			// valid.
			get { return this.rowIndex >= 0; }
		}

		/// <summary>
		/// Accesses the row index property.
		/// </summary>
		/// <value>A zero based row index value.</value>
		public int RowIndex
		{
			get { return this.rowIndex; }
			// This is a struct, so setting it on a copy, such as a dictionary value or a property
			// result, leaves the original unchanged.
			set { this.rowIndex = value; }
		}

		/// <summary>
		/// Converts the referenc to its string representation.
		/// </summary>
		/// <param name="format">The <see cref="WorkbookFormat"/> format used to generate the reference.</param>
		/// <param name="useRelativeRow">Determines whether the row part of the reference is converted to relative or absolute.</param>
		/// <param name="useRelativeColumn">Determines whether the column part of the reference is converted to relative or absolute.</param>
		/// <param name="cellReferenceMode">The <see cref="CellReferenceMode"/> instance of the reference.</param>
		/// <returns>The string representation of the address.</returns>
		public string ToString(bool useRelativeRow, bool useRelativeColumn, WorkbookFormat format, CellReferenceMode cellReferenceMode)
		{
			if (this.IsValid == false)
				return "#REF!";

			// Positions without a valid row never reach the formatter, because the check above
			// returns first.
			return CellAddress.GetCellReferenceString(this.rowIndex, this.columnIndex, format, useRelativeRow, useRelativeColumn, this.rowIndex, this.columnIndex, false, cellReferenceMode);
		}
	}
}
