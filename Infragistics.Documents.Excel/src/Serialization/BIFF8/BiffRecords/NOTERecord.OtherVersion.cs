/*
 * Links a NOTE record to a cell comment. Load reads the cell, option flags, object id and author.
 * It finds the text-box comment with that id in loadManager.LoadedComments, fills in its author
 * and flags, and attaches it to the cell. Save writes the same fields from the comment of the
 * WorksheetCell on the context stack.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region NOTERecord

    internal class NOTERecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
            if (worksheet == null)
                return;

            UInt16 row = loadManager.CurrentRecordStream.ReadUInt16();
            Int16 col = loadManager.CurrentRecordStream.ReadInt16();
            WorksheetRow wsRow = worksheet.Rows[row];

            UInt16 grbit = loadManager.CurrentRecordStream.ReadUInt16();
            UInt16 objID = loadManager.CurrentRecordStream.ReadUInt16();

            StringElement author = loadManager.CurrentRecordStream.ReadFormattedString(LengthType.SixteenBit);

            if (loadManager.LoadedComments != null)
            {
                foreach (WorksheetCellComment cellAnnotation in loadManager.LoadedComments)
                {
                    // A comment matches only if its 2003 shape type is TextBox, it has an Obj with
                    // a Cmo, and the Cmo id equals objID; all others are skipped.
                    if (cellAnnotation.Type2003 != null)
                    {
                        if (cellAnnotation.Type2003.Value != ShapeType.TextBox)
							continue;

						if (cellAnnotation.Obj == null)
							continue;

						if (cellAnnotation.Obj.Cmo == null)
							continue;

						if (cellAnnotation.Obj.Cmo.Id != objID)
							continue;

						cellAnnotation.Author = author.UnformattedString;
						cellAnnotation.NoteOptionFlags = grbit;

						wsRow.SetCellCommentInternal(col, cellAnnotation);

						// Removing the match keeps a later NOTE record from pairing with it again,
						// and the break ends the enumeration right after the collection changes.
						loadManager.LoadedComments.Remove(cellAnnotation);
						break;
                    }
                }
            }
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            WorksheetCell cell = saveManager.ContextStack.Get<WorksheetCell>();
            if (cell == null)
                return;

            if (cell.Worksheet == null)
                return;

            if (cell.Comment == null)
                return;

            // Nothing is written without a comment object id, since Load pairs notes with comments
            // by that id.
            if (cell.Comment.Obj == null || cell.Comment.Obj.Cmo == null)
                return;

            saveManager.CurrentRecordStream.Write((UInt16)cell.RowIndex);
            saveManager.CurrentRecordStream.Write((UInt16)cell.ColumnIndex);
            saveManager.CurrentRecordStream.Write(cell.Comment.NoteOptionFlags);
            saveManager.CurrentRecordStream.Write(cell.Comment.Obj.Cmo.Id);

            saveManager.CurrentRecordStream.Write(cell.Comment.Author, LengthType.SixteenBit);

            //Add an extra byte if stream length is even
            if (saveManager.CurrentRecordStream.Length % 2 == 0)
                saveManager.CurrentRecordStream.Write((Byte)0);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.NOTE; }
        }
    }
    #endregion //NOTERecord
}
