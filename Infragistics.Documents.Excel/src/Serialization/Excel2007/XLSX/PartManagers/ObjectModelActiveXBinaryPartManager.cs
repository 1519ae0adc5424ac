/*
 * Copies ActiveX binary parts through unchanged. Loading returns the whole part stream as a byte
 * array, and saving writes a byte-array context back as it is. Only the shared Instance exists,
 * since the constructor is private.
 */
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelActiveXBinaryPartManager : ActiveXBinaryPartManager
	{
		#region Constructor
		private ObjectModelActiveXBinaryPartManager()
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
		/// A context that is not a byte[], including null, writes nothing, so the part stays empty.
		/// </summary>
		public override void Save(object context)
		{
			var PartData = context as byte[];
			if (PartData == null)
				return;

			this.PartStream.Write(PartData, 0, PartData.Length);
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
		/// Uses a direct cast, so a document manager of another type throws InvalidCastException
		/// instead of returning null.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}
		#endregion //Private
		#endregion //Methods

		#region Fields
		public static readonly ObjectModelActiveXBinaryPartManager Instance = new ObjectModelActiveXBinaryPartManager();
		#endregion //Fields
	}
}
