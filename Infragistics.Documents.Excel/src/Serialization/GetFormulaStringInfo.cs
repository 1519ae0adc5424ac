/*
 * Carries options for turning formulas into text: a map from workbook references to integers, and
 * a flag that forces the scope name to be included.
 */
namespace Infragistics.Documents.Excel.Serialization {
    #region Using Directives

    using System.Collections.Generic;
    using Infragistics.Documents.Excel;

    #endregion // Using Directives

    internal struct GetFormulaStringInfo
    {
        #region Members


        public readonly Dictionary<WorkbookReferenceBase, int> ExternalReferences;
        public bool ForceIncludeScopeName;


        #endregion Members

        #region Constructor

        public GetFormulaStringInfo(Dictionary<WorkbookReferenceBase, int> externalReferences)
        {
            this.ExternalReferences = externalReferences;
            this.ForceIncludeScopeName = false;
        }

        #endregion Constructor

        #region Empty

        /// <summary>
        /// A parameterless new on a struct yields all default values, so Empty has a null
        /// ExternalReferences map and ForceIncludeScopeName set to false.
        /// </summary>
        public static GetFormulaStringInfo Empty = new GetFormulaStringInfo(); 

        #endregion Empty       
    } 
}
