/*
 * Round-trips chart parts as raw bytes. Loading returns the part stream's contents, and saving
 * writes back the bytes held in a WorksheetChart's Excel2007RoundTripData. Only the shared
 * Instance exists, since the constructor is private, and the document manager registers that
 * instance as the chart prototype.
 */
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelChartPartManager : ChartPartManager
	{
		#region Constructor
		private ObjectModelChartPartManager()
		{
		}
		#endregion //Constructor

		#region Base Class Overrides
		#region Load
		public override object Load()
		{
			return Infragistics.Documents.Core.Utilities.StreamToArray(this.PartStream);
		}
		#endregion //Load

		#region Save
		/// <summary>
		/// Nothing is written when the context is not a WorksheetChart or when the chart has no
		/// round-trip bytes, so the part is left empty in those cases.
		/// </summary>
		public override void Save(object context)
		{
			var chart = context as WorksheetChart;
			if (chart == null)
				return;

			var roundTripData = chart.Excel2007RoundTripData;
			if (roundTripData == null)
				return;

			this.PartStream.Write(roundTripData, 0, roundTripData.Length);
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
		/// Uses a direct cast, so a document manager of another type throws InvalidCastException.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}
		#endregion //Private
		#endregion //Methods

		#region Fields
		public static readonly ObjectModelChartPartManager Instance = new ObjectModelChartPartManager();
		#endregion //Fields
	}
}
