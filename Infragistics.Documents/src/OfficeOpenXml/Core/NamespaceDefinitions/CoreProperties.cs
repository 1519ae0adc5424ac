/*
 * Describes the core-properties namespace and reads and writes the elements of a package's core
 * properties part. Each element name is kept as a strict qualified name, the namespace URI and
 * local name joined by a slash, which the write manager splits at the last slash. Most elements go
 * through the base class's string helpers with a chosen whitespace mode. The root and keywords
 * elements are handled directly, and their write methods leave the element open for the caller to
 * close with WriteEndElement.
 */
using System.Diagnostics;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;


namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	internal sealed class CoreProperties : XmlNamespaceDefinitionBase
	{
		private CoreProperties() { }

		private const string Namespace = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
		private const string _NamespacePrefix = "cp";

		#region Local name/value pairs

		/// <summary>
		/// Each constant is the namespace URI, a slash and the local name. For example, revision
		/// splits into the core-properties namespace and the local name revision.
		/// </summary>
		public const string category = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/category";
		public const string contentStatus = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/contentStatus";
		public const string coreProperties = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/coreProperties";
		public const string keywords = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/keywords";
		public const string lastModifiedBy = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/lastModifiedBy";
		public const string revision = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/revision";
		public const string version = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/version";

		#endregion // Local name/value pairs

		/// <summary>
		/// The same URI serves every conformance class, so the argument is never used.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.strict:
				case ST_ConformanceClass.transitional:
				default:
					return Namespace;
			}
		}

		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}

		#region Element Methods

		public static void ReadCategoryElement(XmlPartManagerBase partManager, out string value)
		{
			// category and contentStatus use HonorBoth, while lastModifiedBy, revision and version
			// use None. The base helpers decide what each mode does with whitespace.
			ReadXmlStringElement(partManager, category, out value, XmlNamespaceDefinitionBase.PreserveSpaceMode.HonorBoth);
		}

		public static void WriteCategoryElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement(partManager, category, CoreProperties._NamespacePrefix, value, null,
								  XmlNamespaceDefinitionBase.PreserveSpaceMode.HonorBoth);
		}

		public static void ReadContentStatusElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement(partManager, contentStatus, out value, XmlNamespaceDefinitionBase.PreserveSpaceMode.HonorBoth);
		}

		public static void WriteContentStatusElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement(partManager, contentStatus, CoreProperties._NamespacePrefix, value, null,
								  XmlNamespaceDefinitionBase.PreserveSpaceMode.HonorBoth);
		}

		/// <summary>
		/// Conditional("DEBUG") removes every call to this method from builds compiled without
		/// DEBUG. The loop only resolves each attribute name and discards the result.
		/// </summary>
		[Conditional("DEBUG")]
		public static void ReadCorePropertiesElement(XmlPartManagerBase partManager)
		{
			foreach (var attr in partManager.XmlReadManager.CurrentElementAttributes)
				attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
		}

		public static void WriteCorePropertiesElement(XmlPartManagerBase partManager)
		{
			// Starts the root with cp as the fallback prefix. The cp declaration is written only
			// after this start tag, so the lookup finds no prefix unless an outer scope declared
			// one. The element is left open for the property elements and the caller's
			// WriteEndElement.
			partManager.XmlWriteManager.WriteStartElement(coreProperties, CoreProperties._NamespacePrefix);
			ST_ConformanceClass parentConformance = partManager.DocumentManager.Conformance;

			// These namespaces are declared on the root so every child element and attribute in
			// them can find its prefix by lookup.
			partManager.XmlWriteManager.WriteNamespaceDeclaration(CoreProperties.Instance);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(DcElements.Instance);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(DcTerms.Instance);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(DcDcmiType.Instance);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(XmlSchemaInstance.Instance);
		}

		public static void ReadKeywordsElement(XmlPartManagerBase partManager, out string langValue, out string value)
		{
			// langValue stays null unless an xml:lang attribute is present. All other attributes
			// are ignored.
			langValue = null;
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo strictQName = attr.AttributeName;
				string qualifiedName = strictQName.GetStrictQualifiedName(partManager.DocumentManager);

				// Attributes are compared by strict qualified name, meaning the xml namespace URI
				// and lang joined by a slash.
				switch (qualifiedName)
				{
					case "http://www.w3.org/XML/1998/namespace/lang":
						langValue = attr.Value;
						break;

					default:
						break;
				}
			}

			value = partManager.XmlReadManager.CurrentElementValue;
		}

		public static void WriteKeywordsElement(XmlPartManagerBase partManager, string langValue, string value)
		{
			partManager.XmlWriteManager.WriteStartElement(keywords, CoreProperties._NamespacePrefix);
			string attributeValue;

			attributeValue = langValue;
			// WriteAttribute skips a null value, so xml:lang appears only when langValue is set.
			partManager.XmlWriteManager.WriteAttribute("http://www.w3.org/XML/1998/namespace/lang", attributeValue);

			// Writing the text also writes out any queued Ignorable attribute. The keywords
			// element is left open for the caller to close.
			partManager.XmlWriteManager.WriteValue(value);
		}

		public static void ReadLastModifiedByElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement(partManager, lastModifiedBy, out value, XmlNamespaceDefinitionBase.PreserveSpaceMode.None);
		}

		public static void WriteLastModifiedByElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement(partManager, lastModifiedBy, CoreProperties._NamespacePrefix, value, null,
								  XmlNamespaceDefinitionBase.PreserveSpaceMode.None);
		}

		public static void ReadRevisionElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement(partManager, revision, out value, XmlNamespaceDefinitionBase.PreserveSpaceMode.None);
		}

		public static void WriteRevisionElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement(partManager, revision, CoreProperties._NamespacePrefix, value, null,
								  XmlNamespaceDefinitionBase.PreserveSpaceMode.None);
		}

		public static void ReadVersionElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement(partManager, version, out value, XmlNamespaceDefinitionBase.PreserveSpaceMode.None);
		}

		public static void WriteVersionElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement(partManager, version, CoreProperties._NamespacePrefix, value, null,
								  XmlNamespaceDefinitionBase.PreserveSpaceMode.None);
		}

		#endregion // Element Methods

		public static readonly CoreProperties Instance = new CoreProperties();
	}
}
