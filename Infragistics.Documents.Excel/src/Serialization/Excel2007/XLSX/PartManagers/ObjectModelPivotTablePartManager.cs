/*
 * Keeps a pivot table definition part as an unparsed XML tree and ties it back to its worksheet,
 * its cache definition and the workbook's differential formats. On load, every element is kept as
 * a tree. Each format element's dxfId is resolved against the loaded dxf list and tagged with that
 * format, and the tree is paired with the cache definition data found through the part's
 * relationship, then added to the owning worksheet. On save, the tree is written out again. Each
 * tagged format registers its dxf with the save manager and gets a renumbered dxfId, and the
 * relationship to the cache definition part is recreated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using Infragistics.Documents.OfficeOpenXml;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.Serialization.Excel2007.XLSX;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelPivotTablePartManager : Infragistics.Documents.OfficeOpenXml.Excel.PartManagers.PivotTablePartManager
	{
		#region Constructor

		private ObjectModelPivotTablePartManager()
		{
		}

		#endregion // Constructor

		#region Static Instance

		public static readonly ObjectModelPivotTablePartManager Instance = new ObjectModelPivotTablePartManager();

		#endregion // Static Instance

		#region Overrides

		#region GetUnknownElementAction

		public override UnknownElementAction GetUnknownElementAction( string strictElementName )
		{
			// Every element, known or not, is kept as a tree, so the whole definition is preserved
			// and written out again as it was read.
			return UnknownElementAction.LoadAsTree;
		}

		#endregion	//	GetUnknownElementAction

		#region OnUnknownStructureLoaded

		public override void OnUnknownStructureLoaded( UnknownStructure unknownStructure )
		{
			// LoadedData is set before the worksheet lookup, so the structure is kept even when no
			// owning worksheet is found.
			this.LoadedData = unknownStructure;

			// The dxf tags must be attached now, while the loaded dxf list still matches the dxfId
			// values in the file.
			this.GatherDxfs( unknownStructure );

			Worksheet worksheet = this.GetOwningWorksheet();

			// With an empty parent part stack or an unknown parent URI, the pivot table is not
			// attached to any worksheet.
			if ( worksheet != null )
				worksheet.AddPivotTable( new PivotTableInfo( unknownStructure, this.GetAssociatedPivotCacheDefinition() ) );
		}

		#endregion	//	OnUnknownStructureLoaded

		#region SaveCore

		protected override void SaveCore( object context )
		{
			PivotTableInfo pivotTableInfo = context as PivotTableInfo;
			// A context that is not PivotTableInfo writes nothing at all, not even an empty root
			// element.
			if ( pivotTableInfo == null )
				return;

			this.XmlWriteManager.WriteUnknownStructure( pivotTableInfo.PivotTableData );

			// if we had an associated cache def, recreate the relationship
			if ( pivotTableInfo.PivotCacheDefinitionData != null )
			{
				// If the cache definition data has no part URI in this save, no relationship is
				// created and the pivot table is written without one.
				Uri partUri = this.ExcelDocumentManager.GetPartUri( pivotTableInfo.PivotCacheDefinitionData );
				if ( partUri != null )
					this.ExcelDocumentManager.CreateInternalRelationship( partUri, ObjectModelPivotCacheDefinitionPartManager.Instance );
			}
		}

		#endregion	//	SaveCore

		#region TryOverwriteRoundTripData

		/// <summary>
		/// Renumbers dxf references in a written pivot table. Only format elements carrying a
		/// WorksheetCellFormatData tag from GatherDxfs are changed, and every call returns
		/// Continue, so the element is still written. For example, a format loaded with dxfId="3"
		/// was tagged with the loaded Dxfs[3]. If AddDxf now returns 0, the attribute is rewritten
		/// to dxfId="0" to match the saved dxf list.
		/// </summary>
		public override OverwriteRoundTripDataResult TryOverwriteRoundTripData( UnknownElementCache elementData, System.Collections.Generic.Stack<UnknownElementCache> ancestorStack )
		{
			string strictQualifiedName = elementData.ElementName.GetStrictQualifiedName( this.ExcelDocumentManager );

			switch ( strictQualifiedName )
			{
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/format":
					{
						WorksheetCellFormatData cellFormatData = elementData.RoundTripTag as WorksheetCellFormatData;

						if ( cellFormatData != null )
						{
							uint dxfIndex = this.ExcelDocumentManager.SaveManager.AddDxf( cellFormatData );

							// find the dxfid attribute
							for ( int i = 0; i < elementData.Attributes.Count; i++ )
							{
								AttributeValue attrValue = elementData.Attributes[ i ];
								
								// The attribute is matched by local name only, and only the first
								// match is replaced because of the break.
								if (attrValue.AttributeName.LocalName == "dxfId")
								{
									elementData.Attributes[ i ] = new AttributeValue( attrValue.AttributeName, dxfIndex.ToString() );
									break;
								}
							}
						}
					}
					break;
			}

			return OverwriteRoundTripDataResult.Continue;
		} 

		#endregion	//	TryOverwriteRoundTripData

		#endregion	//	Overrides

		#region Methods

		/// <summary>
		/// Finds the first internal relationship of the active part whose type is the cache
		/// definition type for the current conformance, then returns that target's loaded data. It
		/// returns null when there is no such relationship or when the data is not
		/// RoundTripControlData.
		/// </summary>
		private RoundTripControlData GetAssociatedPivotCacheDefinition()
		{
			OfficeDocumentManager manager = this.DocumentManager;
			string cacheDefRelationshipType = ObjectModelPivotCacheDefinitionPartManager.Instance.GetRelationshipType( manager.Conformance );

			// get the relationship between the pivot table and cache def
			IPackageRelationship packageRelationship = manager.ActivePart.GetRelationships().Where(
				( r ) => r.TargetMode == RelationshipTargetMode.Internal && r.RelationshipType == cacheDefRelationshipType ).FirstOrDefault();

			if ( packageRelationship == null )
				return null;

			return manager.GetPartData( packageRelationship ) as RoundTripControlData;
		}

		#endregion	//	Methods

		#region Utility Properties

		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager( this ); } }

		#endregion	//	Utility Properties

		#region Utility Methods

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager( PartManagerBase partManager )
		{
			return ( ObjectModelExcelDocumentManager )partManager.DocumentManager;
		}

		#endregion	//	Utility Methods

		#region Private Methods

		/// <summary>
		/// Uses the URI of the part on top of ParentPartStack as the key for the load manager's
		/// worksheet lookup, so the pivot table must be loaded while its worksheet part is that top
		/// entry.
		/// </summary>
		private Worksheet GetOwningWorksheet()
		{
			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookLoadManagerExcel2007 loadManager = excelDocumentManager.LoadManager;

			if ( excelDocumentManager.ParentPartStack.Count == 0 )
				return null;

			string parentPartName = excelDocumentManager.ParentPartStack.Peek().Uri.ToString();
			Worksheet owningWorksheet = loadManager.GetWorksheet( parentPartName );
			return owningWorksheet;
		}

		private void GatherDxfs( UnknownStructure unknownStructure )
		{
			ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
			WorkbookLoadManagerExcel2007 loadManager = manager.LoadManager;
			string rootName = unknownStructure.RootElement.ElementName.GetStrictQualifiedName( manager );

			// Other root elements are skipped, so no format is tagged and no dxfId is rewritten on
			// save.
			if ( rootName != "http://purl.oclc.org/ooxml/spreadsheetml/main/pivotTableDefinition" )
				return;

			UnknownElementCache formatsElement = unknownStructure.RootElement.GetChild( "http://purl.oclc.org/ooxml/spreadsheetml/main/formats", manager );

			if ( formatsElement == null )
				return;

			foreach ( UnknownElementCache formatElement in formatsElement.GetChildren( "http://purl.oclc.org/ooxml/spreadsheetml/main/format", manager ) )
			{
				// record the dxf so we can associate the format's attributes with the dxf on save
				WorksheetCellFormatData dxf;

				if ( TryGetDxf( formatElement, manager, out dxf ) )
					formatElement.RoundTripTag = dxf;
			}
		}

		/// <summary>
		/// Returns false, with dxf null, when dxfId is missing, not an integer, negative, or past
		/// the end of the loaded dxf list. For example, with 2 loaded dxfs, "1" yields Dxfs[1],
		/// while "2", "-1" and "x" all yield false.
		/// </summary>
		private static bool TryGetDxf( UnknownElementCache formatElement, ObjectModelExcelDocumentManager manager, out WorksheetCellFormatData dxf )
		{
			dxf = null;
			AttributeValue? dxfIdAttribute = formatElement.GetAttribute( "dxfId", manager );

			if ( !dxfIdAttribute.HasValue )
				return false;

			int dxfIndex;
			if ( !int.TryParse( dxfIdAttribute.Value.Value, out dxfIndex ) )
				return false;

			if ( dxfIndex < 0 || manager.LoadManager.Dxfs.Count <= dxfIndex )
				return false;

			dxf = manager.LoadManager.Dxfs[ dxfIndex ];

			return true;
		}

		#endregion	//  Private Methods
	}
}
