/*
 * Translates a defined name between a NAME record and a NamedReference. The record holds a 2-byte
 * flag word, a shortcut byte, the name length and a 2-byte formula size. These are followed by a
 * reserved field, a 1-based sheet index, four 1-byte lengths of optional texts, the name, the
 * formula and those texts. Load builds and registers a NamedReference with its scope and formula.
 * Save writes the same layout with no optional texts and patches the formula size afterwards.
 */
using System;


using Infragistics.Documents.Excel.Serialization.RPN;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region NAMERecord

    internal class NAMERecord : Biff8RecordBase
    {
        /// <summary>
        /// Prefix stripped from function names on load and added back on save.
        /// </summary>
        private const String Excel2007FunctionPrefix = "_xlfn.";

        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            Byte[] data = new Byte[0];
            Int32 dataIndex = 0;
            UInt16 grbit = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
            // Bit 0x0001 is read as isLocal; Save sets the same bit from Hidden.
            Boolean isLocal = (grbit & 0x0001) == 0x0001;
            Boolean isFunction = (grbit & 0x0002) == 0x0002;
            Boolean isMacroName = (grbit & 0x0008) == 0x0008;
            Boolean autoCalculatedBuiltIn = (grbit & 0x0020) == 0x0020;
            Boolean isExcel2007BuiltIn = (grbit & 0x1000) == 0x1000; //In some rare cases when Excel2007 files are upgraded we find the built-in name encoded in this way even though we've never encountered it when dealing with Excel2003 only stuff

            if (isExcel2007BuiltIn)
            {
                return; //exclude such from named refs because they affect built-in refs like NamedReferenceBase.PrintArea in a bad way
            }

            loadManager.CurrentRecordStream.ReadByteFromBuffer(ref data, ref dataIndex);  // keyboard shorcut

            Byte length = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref data, ref dataIndex);

            UInt16 sz = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
            UInt16 res1 = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
            UInt16 itab = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
            Byte res3 = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref data, ref dataIndex); // custom menu name's sz
            Byte res4 = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref data, ref dataIndex); // description text's sz
            Byte res5 = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref data, ref dataIndex); // help topic text's sz
            Byte res6 = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref data, ref dataIndex); // status bar text's sz

            String name = loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(length, ref data, ref dataIndex).UnformattedString;

			if (isFunction && name.StartsWith(Excel2007FunctionPrefix))
				name = name.Substring(Excel2007FunctionPrefix.Length);

            Formula formula = loadManager.LoadFormula(FormulaType.Name, sz, ref data, ref dataIndex);

            // The four optional texts are read only to move past them; their contents are
            // discarded.
            if (res3 > 0)
                loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(res3, ref data, ref dataIndex);
            if (res4 > 0)
                loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(res4, ref data, ref dataIndex);
            if (res5 > 0)
                loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(res5, ref data, ref dataIndex);
            if (res6 > 0)
                loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(res6, ref data, ref dataIndex);

            Object scope = loadManager.Workbook;

            // itab is 1-based: 0, or a value above the sheet count, leaves the workbook as the
            // scope, and itab 2 selects Worksheets[1].
            if (itab > 0 && itab <= loadManager.Workbook.Worksheets.Count)
                scope = loadManager.Workbook.Worksheets[itab - 1];

            // A built-in name is stored as a single code character. It is cast to BuiltInName and
            // replaced by the readable name, and Save reverses this with (Char)nr.BuiltInName.
            if (autoCalculatedBuiltIn)
                name = NamedReferenceBase.NameFromBuiltInName((BuiltInName)name[0]);

            // The reference is added to CurrentWorkbookReference before its formula and flags are
            // set. NAMEEXTRecord.Load later attaches a comment to the last reference added there.
            NamedReference nr = new NamedReference(loadManager.Workbook.NamedReferences, scope, isLocal);
            nr.SetNameInternal(name, false);
            loadManager.Workbook.CurrentWorkbookReference.AddNamedReference(nr);
            nr.FormulaInternal = formula;
            nr.IsFunction = isFunction;
            nr.IsMacroName = isMacroName;

            loadManager.AddInternalNamedReference(nr, isLocal);

        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            NamedReferenceBase nr = saveManager.ContextStack.Get<NamedReferenceBase>();

            if (nr == null)
                return;

            String name = nr.Name;

            if (nr.IsBuiltIn)
                name = ((Char)nr.BuiltInName).ToString();

            UInt16 grbit = 0;

            if (nr.Hidden)
                grbit |= 0x0001;
            // The prefix is added after the built-in substitution, so the name-length byte written
            // below counts the prefix too.
            if (nr.IsFunction)
			{
				name = Excel2007FunctionPrefix + name;
				grbit |= 0x0002;
			}
			if (nr.IsMacroName)
                grbit |= 0x0008;
            if (nr.IsBuiltIn)
                grbit |= 0x0020;


            saveManager.CurrentRecordStream.Write(grbit);
            saveManager.CurrentRecordStream.Write((Byte)0);
            saveManager.CurrentRecordStream.Write((Byte)name.Length);

            // The first zero is the formula-size placeholder at byte offset 4 (2-byte flags,
            // shortcut byte, length byte). The second zero fills the reserved field.
            saveManager.CurrentRecordStream.Write((UInt16)0);
            saveManager.CurrentRecordStream.Write((UInt16)0);

            if (nr.Scope is Workbook)
                saveManager.CurrentRecordStream.Write((UInt16)0);
            else
            {
                Int32 index = saveManager.Workbook.Worksheets.IndexOf((Worksheet)nr.Scope);
                // The sheet index is written 1-based, the inverse of Load's itab - 1.
                saveManager.CurrentRecordStream.Write((UInt16)(index + 1));
            }

            // All four optional text lengths are 0, so no texts follow the formula.
            saveManager.CurrentRecordStream.Write((Byte)0);
            saveManager.CurrentRecordStream.Write((Byte)0);
            saveManager.CurrentRecordStream.Write((Byte)0);
            saveManager.CurrentRecordStream.Write((Byte)0);
            saveManager.CurrentRecordStream.Write(name);


            Int32 formulaSize = 0;
            if (nr.FormulaInternal != null)
            {
                formulaSize = saveManager.SaveFormula(nr.FormulaInternal, false, false, true);
            }

            // Back-patches the formula size at offset 4, then returns to the end of the stream so
            // later writes append.
            saveManager.CurrentRecordStream.Position = 4;
            saveManager.CurrentRecordStream.Write((UInt16)formulaSize);
            saveManager.CurrentRecordStream.Position = saveManager.CurrentRecordStream.Length;
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.NAME; }
        }
    }
    #endregion //NAMERecord
}
