using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
    /// <summary>
    /// A class representing the attributes from the 'http://www.w3.org/XML/1998/namespace' namespace.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class XmlNamespace : XmlNamespaceDefinitionBase
    {
        #region Constants
        private const string Namespace = "http://www.w3.org/XML/1998/namespace";
        private const string _NamespacePrefix = "xml";
        #endregion //Constants

        #region Member Variables
        public readonly static XmlNamespace Instance = new XmlNamespace();
        #endregion //Member Variables

        #region Constructor
        private XmlNamespace()
            : base()
        { }
        #endregion //Constructor

        #region Attributes
        /// <summary>
        /// Gets the 'lang' attribute.
        /// </summary>
        public const string lang = Namespace + "/lang";

        /// <summary>
        /// Gets the 'space' attribute.
        /// </summary>
        public const string space = Namespace + "/space";
        #endregion //Attributes

        #region Base Class Overrides
		/// <summary>
		/// Returns the namespace uri for the specified conformance.
		/// </summary>
		/// <param name="conformance">The conformance class for the library.</param>
		/// <returns>The namespace uri.</returns>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
				case ST_ConformanceClass.strict:
				default:
					return Namespace;
			}
		}

		/// <summary>
		/// Gets the default namespace prefix.
		/// </summary>
		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}
        #endregion //Base Class Overrides

        #region Methods
		#region WriteSpacePreserveAttribute
		/// <summary>
		/// Writes the attribute.
		/// </summary>
		/// <param name="writeManager">The write manager used to write the attribute.</param>
		public static void WriteSpacePreserveAttribute(XmlWriteManager writeManager)
		{
			// we could use the write attributes method of the XmlWriteManager since its just 
			// one attribute or we could just do it directly so we can reduce the overhead since
			// we'll be saving this attribute a lot on textbodies. we could add groups but we
			// don't want to hard reference a type from a shared project
			writeManager.WriteAttribute(_NamespacePrefix, "space", Namespace, "preserve");
		}
		#endregion //WriteSpacePreserveAttribute
        #endregion //Methods
    }
}
