/*
 * Handles ActiveX control parts by passing both directions to RoundTripControlData. Loading builds
 * that object from the owning document manager, the part stream and the content type. Saving asks
 * a RoundTripControlData context to write itself to the part stream. Only the shared Instance
 * exists, since the constructor is private.
 */
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelActiveXPartManager : ActiveXPartManager
	{
		#region Constructor
		private ObjectModelActiveXPartManager()
		{
		}
		#endregion //Constructor

		#region Base Class Overrides
		#region Load
		public override object Load()
		{
			return RoundTripControlData.Load(this.ExcelDocumentManager, this.PartStream, this.ContentType);
		}
		#endregion //Load

		#region Save
		/// <summary>
		/// A context of any other type, or null, is ignored, so nothing is written to the part.
		/// </summary>
		public override void Save(object context)
		{
			var roundTripData = context as RoundTripControlData;
			if (roundTripData == null)
				return;

			roundTripData.Save(this.ExcelDocumentManager, this.PartStream);
		}
		#endregion //Save
		#endregion //Base Class Overrides

		#region Properties
		#region Public
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}
		#endregion //Public
		#endregion //Properties

		#region Methods
		#region Private
		/// <summary>
		/// Uses a cast rather than as, so a mismatched document manager fails at once with
		/// InvalidCastException instead of returning null.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}
		#endregion //Private
		#endregion //Methods

		#region Fields
		public static readonly ObjectModelActiveXPartManager Instance = new ObjectModelActiveXPartManager();
		#endregion //Fields
	}
}
