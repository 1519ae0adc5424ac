/*
 * Identifies the main workbook part of a macro-enabled Excel workbook by its content type, and
 * inherits all other workbook part handling from ObjectModelWorkbookPartManagerBase. The private
 * constructor makes Instance the only object of this class.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
#region ObjectModelMacroEnabledWorkbookPartManager

	internal sealed class ObjectModelMacroEnabledWorkbookPartManager : ObjectModelWorkbookPartManagerBase
	{
		#region Constructor

		private ObjectModelMacroEnabledWorkbookPartManager(){}
		#endregion // Constructor

		#region Base class overrides

		#region ContentType

		/// <summary>
		/// This is the value written for the main part's content type, so it decides whether the
		/// saved package is read as a macro-enabled workbook or a template.
		/// </summary>
		public override string ContentType { get { return "application/vnd.ms-excel.sheet.macroEnabled.main+xml"; } }
		#endregion //ContentType



		#endregion // Base class overrides

		#region Static Instance

		public static readonly ObjectModelMacroEnabledWorkbookPartManager Instance = new ObjectModelMacroEnabledWorkbookPartManager();


		#endregion // Static Instance

	}

	#endregion //ObjectModelMacroEnabledWorkbookPartManager
} //Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
