/*
 * Connects an ActiveX control part of the XML package to the object model's round-trip control
 * data. One shared instance serves every part. Load passes the part stream and content type to
 * RoundTripControlData.Load and returns what it builds. Save writes back only a
 * RoundTripControlData passed in as the context. Both go through the document manager, which must
 * be an ObjectModelExcelDocumentManager.
 */
#region Using directives

using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
using Infragistics.Documents.Excel.Serialization.Excel2007;
using Infragistics.Documents.OfficeOpenXml;
using Infragistics.Documents.OfficeOpenXml.Utilities;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core;

#endregion // Using directives

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelActiveXPartManager : ActiveXPartManager
	{
		#region Constructor

		/// <summary>
		/// Private, so the static Instance is the only object of this type.
		/// </summary>
		private ObjectModelActiveXPartManager( )
			: base( )
		{
		}

		#endregion // Constructor

		#region Instance Fields

		public static readonly ObjectModelActiveXPartManager Instance = new ObjectModelActiveXPartManager( );

		#endregion // Instance Fields

		#region 'ObjectModel' Properties

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager( this ); }
		}

		#endregion // 'ObjectModel' Properties

		#region 'ObjectModel' Methods

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager( PartManagerBase partManager )
		{
			// This is a direct cast, so a part manager whose DocumentManager is of another type
			// throws InvalidCastException here rather than returning null.
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		#endregion // 'ObjectModel' Methods

		#region Base class overrides

		#region Load

		public override object Load( )
		{
			return
				RoundTripControlData.Load(
					this.ExcelDocumentManager,
					base.PartStream,
					this.ContentType );
		}

		#endregion // Load

		#region Save

		public override void Save( object context )
		{
			// Any other context, including null, is ignored and nothing is written to the part
			// stream.
			RoundTripControlData controlData = context as RoundTripControlData;
			if ( controlData == null )
				return;

			controlData.Save( this.ExcelDocumentManager, base.PartStream );
		}

		#endregion // Save

		#endregion // Base class overrides
	}
}
