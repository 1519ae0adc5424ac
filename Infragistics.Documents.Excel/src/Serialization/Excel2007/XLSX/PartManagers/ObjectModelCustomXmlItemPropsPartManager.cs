/*
 * Stores and rewrites the properties part of a custom XML item as an opaque byte array. Load hands
 * the bytes read from the part stream to the workbook and returns them. Save writes the byte array
 * it is given as context, which ObjectModelCustomXmlItemPartManager supplies from the second item
 * of its pair when it creates this part.
 */
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.Functions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;


namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelCustomXmlItemPropsPartManager : CustomXmlItemPropsPartManager
	{
		public static readonly ObjectModelCustomXmlItemPropsPartManager Instance = new ObjectModelCustomXmlItemPropsPartManager();


		#region Constructors

		private ObjectModelCustomXmlItemPropsPartManager()
		{
		} // ctor

		#endregion // Constructors


		#region Base class overrides

		#region Load

		public override object Load()
		{
			byte[] contents = this.PartStream.StreamToArray();
			this.ExcelDocumentManager.Workbook.AddCustomXmlPropertiesPart(contents);
			return contents;
		} // Load

		#endregion // Load

		#region Save

		public override void Save(object context)
		{
			// Any context that is not a byte array, including null, writes nothing.
			var contents = context as byte[];
			if (contents == null)
				return;

			// A zero-length array writes no bytes either.
			this.PartStream.Write(contents, 0, contents.Length);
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
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		} // GetExcelDocumentManager

		#endregion // ExcelDocumentManager

		#endregion // Methods
	}
}
