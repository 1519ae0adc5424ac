/*
 * Passes the control-properties part straight through to RoundTripControlData. Load returns the
 * object built from the part stream and content type, and Save writes only when its context is
 * such an object. The Excel document manager is reached by casting the part's DocumentManager.
 */
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.Functions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;


namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelCtrlPropPartManager : CtrlPropPartManager
	{
		public static readonly ObjectModelCtrlPropPartManager Instance = new ObjectModelCtrlPropPartManager();


		#region Constructors
		private ObjectModelCtrlPropPartManager()
		{
		} // ctor
		#endregion // Constructors


		#region Base class overrides

		#region Load

		public override object Load()
		{
			return RoundTripControlData.Load(this.ExcelDocumentManager, this.PartStream, this.ContentType);
		} // Load

		#endregion // Load

		#region Save

		public override void Save(object context)
		{
			// Any other context, including null, writes nothing to the part stream.
			var round = context as RoundTripControlData;
			if (round == null)
				return;

			round.Save(this.ExcelDocumentManager, this.PartStream);
		} // Save

		#endregion // Save

		#endregion // Base class overrides


		#region Methods

		#region ExcelDocumentManager

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		} // ExcelDocumentManager

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			// The cast throws InvalidCastException if the part belongs to a document manager of
			// another type.
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		} // GetExcelDocumentManager

		#endregion // ExcelDocumentManager

		#endregion // Methods
	}
}
