/*
 * Reads and writes the Dublin Core created and modified dates in document properties, through a
 * singleton namespace definition with the dcterms prefix. Both conformance classes use the same
 * namespace URI. Each method passes the element's full qualified name to the shared XmlDateTime
 * helpers, and the writers also supply the dcterms prefix.
 */
#pragma warning disable 1591
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
#pragma warning restore 1591
{
	using System;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

#pragma warning disable 1591
	/// <summary>
	/// DcTerms
	/// </summary>
	internal sealed class DcTerms : XmlNamespaceDefinitionBase
	{
		#region Constants

		/// <summary>
		/// One URI serves Transitional and Strict alike; unlike DrawingMLChart, there is no
		/// separate Strict variant.
		/// </summary>
		private const string Namespace = @"http://purl.org/dc/terms/";
		#region _NamespacePrefix
		/// <summary>
		/// The prefix is supplied when writing created and modified, and it is also returned by
		/// NamespacePrefix.
		/// </summary>
		private const string _NamespacePrefix = @"dcterms";
		#endregion // _NamespacePrefix

		#region Element Names

		/// <summary>
		/// http://purl.org/dc/terms/created
		/// </summary>
		public const string created = @"http://purl.org/dc/terms/created";

		/// <summary>
		/// http://purl.org/dc/terms/modified
		/// </summary>
		public const string modified = @"http://purl.org/dc/terms/modified";

		#endregion // Element Names

		#region Attribute Values

		/// <summary>
		/// http://purl.org/dc/terms/W3CDTF
		/// </summary>
		public const string W3CDTF = @"http://purl.org/dc/terms/W3CDTF";

		#endregion // Attribute Values
		#endregion // Constants

		#region Constructor
		/// <summary>
		/// The constructor is private, so Instance is the only object of this class.
		/// </summary>
		private DcTerms() { }
		#endregion // Constructor

		#region GetNamespaceUri
		/// <summary>
		/// Gets the namespace URI.
		/// </summary>
		/// <param name="conformance">The conformance class specifying that the namespace URI should be for use with either Transitional or Strict conformance.</param>
		/// <returns>The namespace URI.</returns>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Both named conformance classes and any other value return the same URI, so the
			// result never depends on conformance.
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
				case ST_ConformanceClass.strict:
					return Namespace;
				default:
					return Namespace;
			}
		}

		#endregion // GetNamespaceUri

		#region NamespacePrefix
		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}
		#endregion // NamespacePrefix

		#region Methods

		#region Public Static methods

		#region created

		/// <summary>
		/// Reads the created element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="value">The date and time value.</param>
		public static void ReadCreatedElement(XmlPartManagerBase partManager, out DateTime value)
		{
			// Reading passes only the full qualified created name, with no prefix.
			DcTerms.ReadXmlDateTimeElement(partManager, DcTerms.created, out value);
		}

		/// <summary>
		/// Writes the created element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="value">The date and time value.</param>
		public static void WriteCreatedElement(XmlPartManagerBase partManager, DateTime value)
		{
			// Writing passes the prefix as well as the full name, so the element is written under
			// dcterms.
			DcTerms.WriteXmlDateTimeElement(partManager, DcTerms.created, _NamespacePrefix, value);
		}

		#endregion // created

		#region modified

		/// <summary>
		/// Reads the modified element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="value">The date and time value.</param>
		public static void ReadModifiedElement(XmlPartManagerBase partManager, out DateTime value)
		{
			// Same shared date reader as ReadCreatedElement, under the modified name.
			DcTerms.ReadXmlDateTimeElement(partManager, DcTerms.modified, out value);
		}

		/// <summary>
		/// Writes the modified element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="value">The date and time value.</param>
		public static void WriteModifiedElement(XmlPartManagerBase partManager, DateTime value)
		{
			// Same shared date writer as WriteCreatedElement, under the modified name and with the
			// dcterms prefix.
			DcTerms.WriteXmlDateTimeElement(partManager, DcTerms.modified, _NamespacePrefix, value);
		}

		#endregion // modified



		#endregion // Public Static methods

		#endregion // Methods

		#region Instance
		/// <summary>
		/// Singleton Instance
		/// </summary>
		public static readonly DcTerms Instance = new DcTerms();
		#endregion // Instance
	}
#pragma warning restore 1591
}
