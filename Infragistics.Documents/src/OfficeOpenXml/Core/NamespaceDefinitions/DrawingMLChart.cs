/*
 * Defines the DrawingML chart namespace and reads and writes the chart reference element, whose
 * only data is the relationship id of the chart part it points to. The namespace URI is chosen by
 * conformance class. The element and attribute names are kept in strict qualified form, to match
 * how names are compared on read. Reading scans the current element's attributes for the
 * relationships id. Writing opens the element with the c prefix, declares this namespace and the
 * relationships namespace on it, and writes the id.
 */
#pragma warning disable 1591
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
#pragma warning restore 1591
{
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Word.PartManagers;

#pragma warning disable 1591
	/// <summary>
	/// DrawingML Charting namespace, which defines the chart reference element used by OfficeOpenXml documents.
	/// </summary>
	internal sealed class DrawingMLChart : XmlNamespaceDefinitionBase
	{
		#region Constants

		#region NamespacePrefix

		/// <summary>
		/// 4) "drawingml/chart"
		/// </summary>
		private const string _NamespacePrefix = @"c";

		#endregion // NamespacePrefix

		#region Namespace

		/// <summary>
		/// 4) "drawingml/chart", 5) http://purl.oclc.org/ooxml/drawingml/chart
		/// </summary>
		private const string NamespaceStrict = @"http://purl.oclc.org/ooxml/drawingml/chart";

		/// <summary>
		/// 4) "drawingml/chart", 5) http://schemas.openxmlformats.org/drawingml/2006/chart
		/// </summary>
		private const string NamespaceTransitional = @"http://schemas.openxmlformats.org/drawingml/2006/chart";

		#endregion // Namespace

		#region Q Names

		/// <summary>
		/// chart
		/// </summary>
		public const string chart = "http://purl.oclc.org/ooxml/drawingml/chart/chart";

		#endregion // Q Names
		#endregion // Constants

		#region Constructor
		/// <summary>
		/// Instantiates a new instance of <see cref="DrawingMLChart"/>.
		/// </summary>
		private DrawingMLChart() { }
		#endregion // Constructor

		#region Methods

		#region Public Methods

		#region GetNamespaceUri
		/// <summary>
		/// Gets the namespace URI for this namespace definition based on the specified conformance class.
		/// </summary>
		/// <param name="conformance">The conformance class specifying that the namespace URI should be for use with either Transitional or Strict conformance.</param>
		/// <returns>The namespace URI.</returns>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Transitional and any value not listed get the Transitional URI; only strict gets the
			// purl.oclc.org URI.
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
					return NamespaceTransitional;
				case ST_ConformanceClass.strict:
					return NamespaceStrict;
				default:
					return NamespaceTransitional;
			}
		}

		#endregion // GetNamespaceUri

		#region NamespacePrefix

		/// <summary>
		/// 4) "drawingml/chart"
		/// </summary>
		public override string NamespacePrefix { get { return _NamespacePrefix; } }

		#endregion // NamespacePrefix

		#region ReadChartElement
		/// <summary>
		/// Reads the chart element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="idValue">The relationship id of the referenced chart part.</param>
		public static void ReadChartElement(XmlPartManagerBase partManager, out string idValue)
		{
			// idValue stays null when the element has no relationships id attribute.
			idValue = null;
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					// The id attribute belongs to the relationships namespace, so it is matched by
					// its full strict name, not by a constant of this class. All other attributes
					// are ignored.
					case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
						idValue = av.Value;
						break;
				}
			}
		}
		#endregion // ReadChartElement

		#region WriteChartElement
		/// <summary>
		/// Writes the chart element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="idValue">The relationship id of the referenced chart part.</param>
		public static void WriteChartElement(XmlPartManagerBase partManager, string idValue = null)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(chart, _NamespacePrefix);
			// Both namespaces are declared on this element, so the c prefix and the relationships
			// id attribute each have a declaration in scope.
			partManager.XmlWriteManager.WriteNamespaceDeclaration(Instance, false);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(OfficeDocumentRelationships.Instance, false);
			str = idValue;
			// The id attribute is written without any HasValue-style check, unlike the optional
			// attributes in the Word writers. Nothing here closes the element.
			partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/id", str);
		}
		#endregion // WriteChartElement

		#endregion // Public Methods

		#endregion // Methods

		#region Instance
		/// <summary>
		/// Singleton Instance
		/// </summary>
		public static readonly DrawingMLChart Instance = new DrawingMLChart();
		#endregion // Instance
	}
#pragma warning restore 1591
}
