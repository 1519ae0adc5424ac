/*
 * Loads and saves a defined-name record. Its layout is option flags, name length, formula length,
 * sheet scope, four optional string lengths, the name, then the formula. Load builds a
 * NamedReference in workbook or worksheet scope, undoes the function prefix and built-in encoding,
 * and passes the formula to FinalizeNamedReference. Save writes the same layout, but it only
 * learns the formula length after writing the formula, so it goes back to patch that field.
 */
#region Using Directives

using System;
using System.Diagnostics;

#endregion // Using Directives

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class NAMERecord : Biff8RecordBase
    {
        #region Methods

        #region Load

	    public override void Load( WorkbookLoadManagerExcel2003 loadManager )
        {
            // buffer and position are passed by ref through every read below and into LoadFormula,
            // so each read continues where the last one stopped.
            byte[] buffer = new byte[0];
            int position = 0;

            // load the options
            ushort options = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref buffer, ref position);

            // extract out important aspects
            bool isHidden = ( options & 0x01 ) == 1;
            bool isFunction = ( options & 0x02 ) == 2;
            bool isMacroName = ( options & 0x08 ) == 8;
            bool isBuiltInName = ( options & 0x20 ) == 32;
            // Records with this flag are skipped: Load returns before reading the rest, and no
            // name is created.
            bool isReferenceToRange = ( options & 0x1000 ) == 0x1000;


            // PV 8/9/02 Per bug# GNA2201
            // Changed this to exit, rather than Debug.Assert.  This is not a crash
            // issue, and still produces a valid file.
            //
            if (isReferenceToRange)
                return;

            // jump over the other stuff we don't care about
            loadManager.CurrentRecordStream.ReadByteFromBuffer(ref buffer, ref position);
            // This byte is used below as the character count of the name; Save writes name.Length
            // in the same position.
            byte keyboardShortCut = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref buffer, ref position);

		    // load the length of the names/formula definiton
            ushort definitionLength = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref buffer, ref position);
            // Read and discarded; Save writes 0 here.
            loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref buffer, ref position);

            // which sheet index does this name belong to, zero == workbook
            ushort sheetIndex = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref buffer, ref position);

            // read in optional menu, descriptions, help and other stuff lengths
            byte menuLength = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref buffer, ref position);
    	    byte descriptionLength = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref buffer, ref position);
		    byte helpLength = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref buffer, ref position);
		    byte statusBarLength = loadManager.CurrentRecordStream.ReadByteFromBuffer(ref buffer, ref position);

    		// The name comes before the formula in the record, so it must be read first.
    		string name = loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(keyboardShortCut, ref buffer, ref position).UnformattedString;

            // read out the special vba funciton prefix if we need to
            if ( isFunction && name.StartsWith("_xlfn.") )
            {
                // whack off the leading stuff
                name = name.Substring(6);
            }

            // get the reference out
		    Formula formula = loadManager.LoadFormula( FormulaType.NamedRef, definitionLength, ref buffer, ref position );

		    // read in optional menu, descriptions, help and other stuff
		    if( menuLength > 0 ) loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer( menuLength, ref buffer, ref position );
		    if( descriptionLength > 0 ) loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(descriptionLength, ref buffer, ref position);
		    if( helpLength > 0 ) loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(helpLength, ref buffer, ref position);
		    if( statusBarLength > 0 ) loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(statusBarLength, ref buffer, ref position);

            // Sheet index 0 means workbook scope; other values are one-based, so 2 selects
            // Worksheets[1].
            object scope = loadManager.Workbook;
            if (sheetIndex > 0)
                scope = loadManager.Workbook.Worksheets[sheetIndex - 1];

            // MD 8/6/07 - BR24397 
            // A built-in name is stored as a single character identifying which built-in name it is.
            if ( isBuiltInName )
                name = NamedReferenceBase.NameFromBuiltInName( (BuiltInName)name[0] );

            // Construct the named reference.  Since it is hard to construct a NameReference without passing in a 
            // name, and NameReferences created here would add themselves to the collection, we need to override
            // the name that was generated in the constructor with the name we read with setNameInternal
            NamedReference nr = new NamedReference(loadManager.Workbook.NamedReferences, scope, isHidden);
            // Replaces the name the constructor generated with the name read from the record.
            nr.SetNameInternal(name, false);

            // Added to the workbook reference before the flags and formula are applied.
            loadManager.Workbook.CurrentWorkbookReference.AddNamedReference(nr);
            nr.IsFunction = isFunction;
            nr.IsMacroName = isMacroName;

            // MD 7/30/07 - BR24920
            // Details are explained in the method
            loadManager.FinalizeNamedReference( nr, formula, isHidden );
        }

        #endregion // Load

        #region Save

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
        {
		// Needs the named reference on the context stack; otherwise nothing is written.
		NamedReferenceBase nr = saveManager.ContextStack.Get<NamedReferenceBase>( );

		if( nr == null )
			return;

		// A built-in name is written as the single character of its BuiltInName value, the reverse
		// of what Load does.
		string name = nr.Name;

		// Get the name and compute the length of the name.
		if( nr.IsBuiltIn )
			name = ( (char) nr.BuiltInName ).ToString( );

		ushort options = 0;
		if( nr.Hidden ) options |= 0x01;
		if( nr.IsFunction )
		{
			// The prefix is counted in the length byte written below, and Load strips it again for
			// function names.
			name = "_xlfn." + name;
			options |= 0x02;
		}
		if( nr.IsMacroName )
			options |= 0x08;
		if( nr.IsBuiltIn )
			options |= 0x20;
		
		saveManager.CurrentRecordStream.Write( options );

		// write the zeros
		saveManager.CurrentRecordStream.Write( (byte)0 );
		// Offsets so far are options at 0 to 1, a zero byte at 2 and this length at 3, so the
		// formula length placeholder written next sits at offset 4.
		saveManager.CurrentRecordStream.Write( (byte)(name.Length) );
		saveManager.CurrentRecordStream.Write( (ushort)0 );
		saveManager.CurrentRecordStream.Write( (ushort)0 ); 
        // Workbook scope is written as 0 and a worksheet as its index plus one, so the second
        // sheet writes 2.
        if (nr.Scope is Workbook)
            saveManager.CurrentRecordStream.Write((ushort)0);
        else
        {
            int indexInWorkbook = saveManager.Workbook.Worksheets.IndexOf((Worksheet)nr.Scope);
            saveManager.CurrentRecordStream.Write((ushort)(indexInWorkbook + 1));
        }

		// write the zeros
		saveManager.CurrentRecordStream.Write( (byte)0 );
		// Zero lengths for the menu, description, help and status bar texts, so Load reads none of
		// those strings.
		saveManager.CurrentRecordStream.Write( (byte)0 );
		saveManager.CurrentRecordStream.Write( (byte)0 );
		saveManager.CurrentRecordStream.Write( (byte)0 );
		saveManager.CurrentRecordStream.Write( name );
		int formulaLength = 0;
		if( nr.FormulaInternal != null )
			formulaLength = saveManager.SaveFormula( nr.FormulaInternal, false, false, true );
		// Goes back to patch the placeholder at offset 4, then moves to the end so later writes
		// append.
		saveManager.CurrentRecordStream.Position = 4;
		saveManager.CurrentRecordStream.Write( (ushort)formulaLength );
		saveManager.CurrentRecordStream.Position = saveManager.CurrentRecordStream.Length;
        }

        #endregion // Save

        #endregion // Methods

        #region Properties

        #region Type
        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.NAME; }
        }
        #endregion // Type

        #endregion // Properties
    }
}
