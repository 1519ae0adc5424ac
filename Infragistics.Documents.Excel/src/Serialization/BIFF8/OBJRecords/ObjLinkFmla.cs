/*
 * Reads and writes the link formula of a form control object. Both directions choose the
 * sub-record type from the owner's object type: 14 for spinners, scroll bars, list boxes and combo
 * boxes, and 20 for check boxes and option buttons. The type value is written first, followed by
 * the formula handled by ObjFmla. Other object types have no link formula here.
 */
#region Using Directives

using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.Serialization;

#endregion // Using Directives

namespace Infragistics.Documents.Excel.Serialization.BIFF8.OBJRecords
{
	internal class ObjLinkFmla
	{
		#region Member Variables

		private ObjFmla fmla;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Private, so instances come only from TryLoad.
		/// </summary>
		private ObjLinkFmla( ) { }

		#endregion // Constructor

		#region Public Methods

		public void Save( WorkbookSaveManagerExcel2003 saveManager, Obj owner )
		{
			// Without a formula nothing is written, not even the sub-record type.
			if ( this.fmla == null )
				return;

			ushort ot;

			if ( owner.Cmo.Ot == ObjectType.Spinner ||
				owner.Cmo.Ot == ObjectType.ScrollBar ||
				owner.Cmo.Ot == ObjectType.ListBox ||
				owner.Cmo.Ot == ObjectType.ComboBox )
			{
				ot = 14;
			}
			else if ( owner.Cmo.Ot == ObjectType.CheckBox ||
				owner.Cmo.Ot == ObjectType.OptionButton )
			{
				ot = 20;
			}
			else
			{
				// Any other object type writes nothing.
				return;
			}

			saveManager.CurrentRecordStream.Write( ot );
			fmla.Save( saveManager );
		}

		#endregion // Public Methods

		#region Public Methods

		public static ObjLinkFmla TryLoad( WorkbookLoadManagerExcel2003 loadManager, Obj owner )
		{
			if ( owner.Cmo.Ot == ObjectType.CheckBox ||
				owner.Cmo.Ot == ObjectType.OptionButton )
			{
				// If the sub-record type doesn't match, TryLoad returns null instead of reading a
				// formula.
				if ( !ObjUtilities.ReadAndVerifyFt( loadManager, (OBJRecordType)(ushort)20, false ) ) 
					return null;
			}
			else if (owner.Cmo.Ot == ObjectType.Spinner ||
				owner.Cmo.Ot == ObjectType.ScrollBar ||
				owner.Cmo.Ot == ObjectType.ListBox ||
				owner.Cmo.Ot == ObjectType.ComboBox )
			{
				if ( !ObjUtilities.ReadAndVerifyFt( loadManager, (OBJRecordType)(ushort)14, false ) )
					return null;
			}
			else
				return null;

			return new ObjLinkFmla( ) { fmla = ObjFmla.Load( loadManager ) };
		}

		#endregion // Public Methods

		#region Public Properties

		public ObjFmla Fmla
		{
			get { return this.fmla; }
		}

		#endregion // Public Properties
	}
}
