/*
 * Carries a custom XML item part through as raw bytes. Load copies the whole part stream into an
 * array, registers it with the workbook and returns that same array. Save expects a pair whose
 * first item is the item's content and whose second is the content of its properties part. It
 * creates the properties part through ObjectModelCustomXmlItemPropsPartManager, passing the second
 * item as context, and then writes the first item.
 */
using System;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.Functions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;


namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelCustomXmlItemPartManager : CustomXmlItemPartManager
	{
		public static readonly ObjectModelCustomXmlItemPartManager Instance = new ObjectModelCustomXmlItemPartManager();


		#region Constructors

		private ObjectModelCustomXmlItemPartManager()
		{
		} // ctor

		#endregion // Constructors


		#region Base class overrides

		#region Load

		public override object Load()
		{
			// The bytes are kept exactly as read and are never parsed.
			byte[] contents = this.PartStream.StreamToArray();
			this.ExcelDocumentManager.Workbook.AddCustomXmlPart(contents);
			return contents;
		} // Load

		#endregion // Load

		#region Save

		public override void Save(object context)
		{
			// Any context that is not a Tuple<byte[], byte[]>, including null, creates no
			// properties part and writes nothing.
			var tuple = context as Tuple<byte[], byte[]>;
			if (tuple == null)
				return;

			// Create the properties part so that its content type gets registered.
			this.DocumentManager.CreatePart(ObjectModelCustomXmlItemPropsPartManager.Instance, tuple.Item2, null);

			byte[] contents = tuple.Item1;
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
