/*
 * Identifies the main workbook part of a macro-enabled Excel template by its content type, and
 * inherits all other workbook part handling from ObjectModelWorkbookPartManagerBase. The private
 * constructor makes Instance the only object of this class.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
#region ObjectModelMacroEnabledTemplatePartManager

	internal sealed class ObjectModelMacroEnabledTemplatePartManager : ObjectModelWorkbookPartManagerBase
	{
		#region Constructor

		private ObjectModelMacroEnabledTemplatePartManager() { }
		#endregion // Constructor

		#region Base class overrides

		#region ContentType

		/// <summary>
		/// This content type differs from the macro-enabled workbook's only in "template" versus
		/// "sheet", so picking the wrong manager mislabels the saved file's kind.
		/// </summary>
		public override string ContentType { get { return "application/vnd.ms-excel.template.macroEnabled.main+xml"; } }

		#endregion //ContentType

		#endregion // Base class overrides

		#region Static Instance

		public static readonly ObjectModelMacroEnabledTemplatePartManager Instance = new ObjectModelMacroEnabledTemplatePartManager();

		#endregion // Static Instance
	}

#endregion //ObjectModelMacroEnabledTemplatePartManager
} //Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
