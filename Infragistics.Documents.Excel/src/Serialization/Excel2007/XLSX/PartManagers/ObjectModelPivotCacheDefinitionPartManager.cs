/*
 * Round-trips a pivot cache definition part without parsing it into the workbook model. Load hands
 * the part stream and its content type to RoundTripControlData, and the returned object is what
 * the pivot table manager later finds through its relationship. Save writes that same
 * RoundTripControlData back to the part stream. Both methods replace the base XML path, so
 * SaveCore is never reached through this manager's own Save.
 */
using System;
using Infragistics.Documents.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelPivotCacheDefinitionPartManager : Infragistics.Documents.OfficeOpenXml.Excel.PartManagers.PivotCacheDefinitionPartManager
	{
		#region Constructor

		private ObjectModelPivotCacheDefinitionPartManager()
		{
		}

		#endregion // Constructor

		#region Static Instance

		public static readonly ObjectModelPivotCacheDefinitionPartManager Instance = new ObjectModelPivotCacheDefinitionPartManager();

		#endregion // Static Instance

		#region Overrides 

		#region Load

		public override object Load()
		{
			// The content type is passed along so the stored data can be written back under the
			// same type it was read with.
			return RoundTripControlData.Load( this.ExcelDocumentManager, this.PartStream, this.ContentType );
		}

		#endregion	//	Load

		#region Save

		public override void Save( object context )
		{
			RoundTripControlData roundTripControlData = context as RoundTripControlData;
			// Any context that is not RoundTripControlData, including null, leaves the part stream
			// empty and raises no error.
			if ( roundTripControlData == null )
				return;

			roundTripControlData.Save( this.ExcelDocumentManager, this.PartStream );
		}

		#endregion	//	Save

		#region SaveCore
		protected override void SaveCore(object context)
		{
			// this should never be called
			throw new InvalidOperationException();
		}
		#endregion //SaveCore

		#endregion	//	Overrides

		#region Utility Properties

		/// <summary>
		/// This is a hard cast, so it throws InvalidCastException if the part manager is driven by
		/// a document manager of another type.
		/// </summary>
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
