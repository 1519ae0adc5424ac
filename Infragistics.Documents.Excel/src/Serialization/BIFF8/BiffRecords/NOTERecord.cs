/*
 * Attaches a cell note from the binary stream to a comment shape loaded before it, and writes the
 * note back on save. Load reads the row, column, option flags, object id and author, then looks
 * through the load manager's pending comments for a text-box comment whose object id matches. It
 * copies the author and flags onto that comment, places it in the cell and removes it from the
 * pending list. Save takes the cell from the context stack and writes the same fields from the
 * cell's comment.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	#region NOTERecord

	internal class NOTERecord : Biff8RecordBase
	{
		#region Public Methods

		/// <summary>
		/// Handles the records loading.
		/// </summary>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "High coplexity is acceptable." )]
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();

			if ( null == worksheet )
				return;

			ushort rowIndex = loadManager.CurrentRecordStream.ReadUInt16();
			short columnIndex = loadManager.CurrentRecordStream.ReadInt16();

			// The row is looked up from the first field before the remaining fields are read.
			WorksheetRow rowFound = worksheet.Rows[rowIndex];
			ushort flags = loadManager.CurrentRecordStream.ReadUInt16();
			ushort idOfOBJRecord = loadManager.CurrentRecordStream.ReadUInt16();
			StringElement author = loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit ); 

			// Only the first matching comment is used; a note whose id matches no pending comment
			// is read and then dropped.
			for ( int i = 0; i < loadManager.LoadedComments.Count; i++ )
			{
				WorksheetCellComment currentComment = loadManager.LoadedComments[i];

				int typeOrig = (int)ShapeType.TextBox;
				if ( null != currentComment.Type2003 && (int)currentComment.Type2003.Value == typeOrig &&
					currentComment.Obj != null && currentComment.Obj.Cmo != null && currentComment.Obj.Cmo.Id == idOfOBJRecord )
				{
					currentComment.Author = author.UnformattedString;
					currentComment.NoteOptionFlags = flags;
					rowFound.SetCellCommentInternal( columnIndex, currentComment );
					// Removing the comment means the same shape can't be attached to a second
					// cell, and returning at once keeps the loop from using the shifted index.
					loadManager.LoadedComments.RemoveAt( i );
					return;
				}
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			WorksheetCell cell = saveManager.ContextStack.Get<WorksheetCell>();

			if ( cell == null )
				return;

			Worksheet worksheet = cell.Worksheet;
			if ( worksheet == null )
				return;

			WorksheetCellComment comment = cell.Comment;
			if ( comment == null )
				return;

			if ( comment.Obj == null || comment.Obj.Cmo == null )
			{
				// This is effectively an assert, but we will be silent
				return;
			}
			// if atleast one of those are null, the file will be invalid!

			// OBJECTS 
			saveManager.CurrentRecordStream.Write( (ushort)cell.RowIndex );
			saveManager.CurrentRecordStream.Write( (ushort)cell.ColumnIndex );
			saveManager.CurrentRecordStream.Write( comment.NoteOptionFlags );
			saveManager.CurrentRecordStream.Write( comment.Obj.Cmo.Id );
			saveManager.CurrentRecordStream.Write( comment.Author, LengthType.SixteenBit );
			// When the written length is even, one zero byte is appended, so the record always
			// ends with an odd length; for example, 14 bytes become 15.
			if ( saveManager.CurrentRecordStream.Length % 2 == 0 )
				saveManager.CurrentRecordStream.Write( (byte)0 );
		}

		#endregion //Public Methods

		#region Properties

		#region Type

		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.NOTE;
			}
		}

		#endregion //Type

		#endregion //Properties
	}

	#endregion //NOTERecord
}
