/*
 * Keeps a slicer part as an opaque byte array. Load copies the whole part stream into memory, and
 * Save writes those bytes back unchanged, so the slicer part is round-tripped byte-for-byte
 * without being parsed.
 */
using System;
using Infragistics.Documents.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelSlicerPartManager : Infragistics.Documents.OfficeOpenXml.Excel.PartManagers.SlicerPartManager
	{
		#region Constructor

		private ObjectModelSlicerPartManager()
		{
		}

		#endregion // Constructor

		#region Static Instance

		public static readonly ObjectModelSlicerPartManager Instance = new ObjectModelSlicerPartManager();

		#endregion // Static Instance

		#region Overrides 

		#region Load

		public override object Load()
		{
			// The whole stream is buffered, so memory use grows with the size of the part.
			return Infragistics.Documents.Core.Utilities.StreamToArray( this.PartStream );
		}

		#endregion	//	Load

		#region Save

		public override void Save( object context )
		{
			byte[] binaryData = context as byte[];
			// A context that is not a byte array, including null, writes nothing; an empty array
			// writes an empty part.
			if ( binaryData == null )
				return;

			this.PartStream.Write( binaryData, 0, binaryData.Length );
		}

		#endregion	//	Save

		#region SaveCore
		/// <summary>
		/// Save writes the bytes itself and never calls this method.
		/// </summary>
		protected override void SaveCore(object context)
		{
			// this should never be called
			throw new InvalidOperationException();
		}
		#endregion //SaveCore

		#endregion	//	Overrides

		#region Utility Properties

		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager( this ); } }

		#endregion	//	Utility Properties

		#region Utility Methods

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager( Infragistics.Documents.OfficeOpenXml.Core.PartManagers.PartManagerBase partManager )
		{
			return ( ObjectModelExcelDocumentManager )partManager.DocumentManager;
		}

		#endregion	//	Utility Methods
	}
}
