/*
 * Reads the description text from a NAMEEXT record and stores it as the Comment of the most
 * recently added named reference. Save writes the name and comment of the NamedReferenceBase on
 * the context stack. The body is a 12-byte header, two 2-byte lengths, then the name and comment
 * strings.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class NAMEEXTRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            // These three reads skip the 12-byte header, which Save writes as the record type, a
            // zero, and eight zero bytes.
            loadManager.CurrentRecordStream.ReadUInt16();
            loadManager.CurrentRecordStream.ReadUInt16();
            loadManager.CurrentRecordStream.ReadUInt64();

            UInt16 cswCustomMenuText = loadManager.CurrentRecordStream.ReadUInt16();
            UInt16 cchDescription = loadManager.CurrentRecordStream.ReadUInt16();

            String str = loadManager.CurrentRecordStream.ReadFormattedString(cswCustomMenuText).UnformattedString;
            String comment = loadManager.CurrentRecordStream.ReadFormattedString(cchDescription).UnformattedString;

            // The comment goes to the last entry in CurrentWorkbookReference.NamedReferences,
            // which NAMERecord.Load appends to, so the NAME record must come first. With no
            // entries the comment is dropped.
            var refs = loadManager.Workbook.CurrentWorkbookReference.NamedReferences;
            if (refs.Count == 0)
                return;

            var nr = (NamedReference)refs[refs.Count - 1];

            nr.Comment = comment;
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            NamedReferenceBase nr = saveManager.ContextStack.Get<NamedReferenceBase>();
            if (nr == null)
                return;

            saveManager.CurrentRecordStream.Write((UInt16)this.Type);
            saveManager.CurrentRecordStream.Write((UInt16)0);
            saveManager.CurrentRecordStream.Write((UInt64)0);
            saveManager.CurrentRecordStream.Write((UInt16)nr.Name.Length);
            saveManager.CurrentRecordStream.Write((UInt16)nr.Comment.Length);
            saveManager.CurrentRecordStream.Write(nr.Name);
            saveManager.CurrentRecordStream.Write(nr.Comment);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.NAMEEXT; }
        }
    }
}
