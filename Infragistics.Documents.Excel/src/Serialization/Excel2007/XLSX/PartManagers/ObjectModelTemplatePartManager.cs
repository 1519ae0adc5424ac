namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	#region Imports


	#endregion // Imports

	/// <summary>
	/// A class which provides the content type of the workbook template main part.
	/// </summary>
	internal sealed class ObjectModelTemplatePartManager : ObjectModelWorkbookPartManagerBase
	{
        #region Constructor

        /// <summary>
        /// The constructor is private so that the shared Instance below is the only object.
        /// </summary>
        private ObjectModelTemplatePartManager()
		{
		}

		#endregion // Constructor

		#region Base class overrides

        #region ContentType

        /// <summary>
		/// Gets the content type of the part managed by the <see cref="PartManagerBase"/>-derived instance.
		/// </summary>
		public override string ContentType
		{
			get 
			{
				// Only the content type differs from the workbook base, which marks the main part
				// as a template.
				return "application/vnd.openxmlformats-officedocument.spreadsheetml.template.main+xml";
			}
		} 

		#endregion // ContentType

		#endregion // Base class overrides

		#region Static

		/// <summary>
		/// The one and only instance which can be used by multiple threads.
		/// </summary>
		public static readonly ObjectModelTemplatePartManager Instance = new ObjectModelTemplatePartManager();

		#endregion // Static
	}
}
