namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	#region Imports


	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

	#endregion Imports

	/// <summary>
	/// A <see cref="PartManagerBase"/>-derived class for serialization and deserialization of Excel 2007 Workbook vba project part.
	/// </summary>
	internal sealed class ObjectModelVbaProjectPartManager  : VbaProjectPartManager
	{
		#region Constructor

		private ObjectModelVbaProjectPartManager()
            : base()
		{
		} 

		#endregion Constructor

		#region Base Class Overrides

		#region Load

		/// <summary>
		/// Deserializes the object from the <see cref="PartManagerBase.PartStream"/>.
		/// </summary>
		/// <returns>
		/// Returns the object instance which is read from the underlying stream.
		/// </returns>
		public override object Load()
		{
			Workbook workbook = this.ExcelDocumentManager.Workbook;

			// The whole part is read into memory as raw bytes and kept unparsed, so it can be
			// written back exactly as read.
			byte[] oleData = Infragistics.Documents.Core.Utilities.StreamToArray(this.PartStream);
			workbook.VBAData2007 = oleData;

			return workbook.VBAData2007;
		}

		#endregion Load

		#region Save

		/// <summary>
		/// Serializes the object to the <see cref="PartManagerBase.PartStream"/>.
		/// </summary>
		/// <param name="context">Specifies additional context provided by external object which uses <see cref="PartManagerBase"/>-derived instance.</param>
		public override void Save(object context)
		{
			Workbook workbook = this.ExcelDocumentManager.Workbook;
			byte[] data = workbook.VBAData2007;
			// The stored bytes are written back unchanged; this expects VBAData2007 to be
			// non-null, as set by Load or by the caller.
			this.PartStream.Write(data, 0, data.Length);
		}

		#endregion Save

		#endregion Base Class Overrides

		#region ExcelDocumentManager

		/// <summary>
		/// Gets the <see cref="ExcelDocumentManager"/> instance owning the current partManager.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager(this); } }

		/// <summary>
		/// The cast assumes the owning document manager is an ObjectModelExcelDocumentManager; any
		/// other type throws InvalidCastException.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		#endregion ExcelDocumentManager

		#region Static

		/// <summary>
		/// The one and only instance which can be used by multiple threads.
		/// </summary>
		public static readonly ObjectModelVbaProjectPartManager Instance = new ObjectModelVbaProjectPartManager();

		#endregion // Static
	}
}
