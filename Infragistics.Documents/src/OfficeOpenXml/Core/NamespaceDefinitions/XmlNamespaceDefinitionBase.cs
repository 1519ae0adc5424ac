/*
 * Maps the values of a package's core-properties part to and from XML. A shared abstract base
 * supplies static helpers that either read the current element's text and attributes through a
 * part manager's read manager, or start an element and write its value through the write manager.
 * Three sealed singletons name the core-properties, Dublin Core elements and DCMI type namespaces
 * with their URIs and prefixes. The per-element methods of CoreProperties and DcElements are thin
 * wrappers that pass a full element name, namespace URI plus '/' plus local name, to those
 * helpers. Writers start the element first, then write any attributes, then the value, so
 * attributes always precede content.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	#region XmlNamespaceDefinitionBase base class

	/// <summary>
	/// Base for each namespace definition: derived types supply a namespace URI per conformance
	/// class and a prefix, and inherit the static typed read and write helpers below.
	/// </summary>
	internal abstract class XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// Returns the namespace URI for the given conformance class; each derived type in this
		/// file returns one URI for every class.
		/// </summary>
		public abstract string GetNamespaceUri( ST_ConformanceClass conformance );
		/// <summary>
		/// Prefix used when this namespace is declared and when elements in it are started.
		/// </summary>
		public abstract string NamespacePrefix { get; }

		/// <summary>
		/// Conditional("DEBUG") removes every call to this method, arguments included, from builds
		/// that don't define DEBUG.
		/// </summary>
		[Conditional( "DEBUG" )]
		
		protected static void AssertUnknownAttributeAllowed(XmlPartManagerBase partManager, AttributeValue attribute)
		{
		}

		/// <summary>
		/// Returns null when the value is optional and equals its default, otherwise the attribute
		/// text; an optional value equal to defaultValue gives null, while the same value with
		/// valueIsRequired true still gives its text.
		/// </summary>
		public static string GetEnumAttributeString<T>(T value, T defaultValue, bool valueIsRequired)
		{
			// EqualityComparer<T>.Default is used because the == operator is not available on an
			// unconstrained T.
			if (!valueIsRequired && EqualityComparer<T>.Default.Equals(value, defaultValue))
				return null;

			return GetEnumAttributeString(value);
		}

		/// <summary>
		/// Turns an enum value into attribute text from its member name: the one spaced value is
		/// mapped by hand and any leading underscore is removed, so a member named _x would be
		/// written as x. ParseAttributeEnumValue reverses both steps.
		/// </summary>
		public static string GetEnumAttributeString<T>(T value)
		{
			Type t = typeof( T );
			// An enum member name can't contain a space, so linearsigma is spelled out explicitly.
			if ( t == typeof( ST_FillMethod ) )
			{
				if ( object.Equals( value, ST_FillMethod.linearsigma ) )
					return "linear sigma";
			}

			string s = value.ToString();
			// The underscore lets text that is not a valid identifier, such as text starting with
			// a digit, be a member name; it is not part of the XML text.
			if ( s[ 0 ] == '_' )
				return s.Substring( 1 );
			else
				return s;
		}

		protected static string GetLocalName( string fullyQualifiedName )
		{
			int indexOfLastSlash = fullyQualifiedName.LastIndexOf( '/' );
			if ( indexOfLastSlash < 0 )
				return fullyQualifiedName;

			return fullyQualifiedName.Substring( indexOfLastSlash + 1 );
		}

		/// <summary>
		/// Parses attribute text into an enum member, returning defaultValue when the text is null,
		/// empty, or matches no member either as written or with a leading underscore added.
		/// </summary>
		public static T ParseAttributeEnumValue<T>(string value, T defaultValue = default(T)) where T : struct
		{
			if ( string.IsNullOrEmpty( value ) )
				return defaultValue;

			// Set when the text may only be looked up in its underscore-prefixed form.
			bool skipCoreEnumParse = false;
			switch ( value )
			{
				// These words are C# keywords, so the text is looked up only in its prefixed form,
				// such as _double.
				case "continue":
				case "decimal":
				case "default":
				case "double":
				case "fixed":
				case "long":
				case "short":
					skipCoreEnumParse = true;
					break;

				// The spaced value is replaced by the member name linearsigma before lookup, the
				// inverse of GetEnumAttributeString.
				case "linear sigma":
					value = ((object)ST_FillMethod.linearsigma).ToString();
					break;

				default:
					// Text starting with a digit can't be a bare member name, so "1" is looked up
					// only as "_1"; value[0] exists because null or empty text already returned.
					if ( '0' <= value[ 0 ] && value[ 0 ] <= '9' )
						skipCoreEnumParse = true;

					break;
			}

			T result;
			// First attempt: the text as written, unless the cases above ruled it out.
			if ( !skipCoreEnumParse && Utilities.EnumTryParse( value, out result ) )
				return result;

			// Second attempt: the text with the underscore that GetEnumAttributeString strips.
			if ( Utilities.EnumTryParse( "_" + value, out result ) )
				return result;

			return defaultValue;
		}

		/// <summary>
		/// Returns defaultValue for a missing or empty attribute value; otherwise both the result
		/// and any exception come from parseMethod.
		/// </summary>
		public static T ParseAttributeValue<T>(AttributeValue value, T defaultValue, Func<string, T> parseMethod) where T : struct
		{
			if ( string.IsNullOrEmpty( value.Value ) )
				return defaultValue;

			return parseMethod( value.Value );
		}

		/// <summary>
		/// Splits on spaces, tabs and line breaks and drops empty entries, so "1  2\n3" yields
		/// three items and an all-blank string yields an empty list; value must not be null, and
		/// each item is converted by parseItem in order.
		/// </summary>
		public static List<T> ParseList<T>(string value, Func<string, T> parseItem)
		{
			var result = new List<T>();

			string[] items = value.Split( new char[] { ' ', '\t', '\r', '\n', }, StringSplitOptions.RemoveEmptyEntries );
			foreach ( string item in items )
				result.Add( parseItem( item ) );

			return result;
		}

		/// <summary>
		/// Reads the element text as a bool: Boolean.TryParse accepts "true" and "false" regardless
		/// of case and surrounding whitespace, and any other text is handed to ST_OnOff.Parse and
		/// converted through its cast to bool.
		/// </summary>
		protected static void ReadXmlBooleanElement( XmlPartManagerBase partManager, string elementName, out bool value )
		{
			// Each attribute's strict name is resolved, but no name is matched, so attributes
			// never change the result; the other typed readers repeat this loop.
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			if ( !Boolean.TryParse( partManager.XmlReadManager.CurrentElementValue, out value ) )
			{
				ST_OnOff v = ST_OnOff.Parse( partManager.XmlReadManager.CurrentElementValue );
				value = (bool)v;
			}
		}

		/// <summary>
		/// bool.ToString gives "True" or "False", which is lowercased to the XML Schema forms
		/// "true" and "false".
		/// </summary>
		protected static void WriteXmlBooleanElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, bool value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString().ToLowerInvariant() );
		}

		/// <summary>
		/// Parses the text as a signed byte with the invariant culture; text outside -128 to 127
		/// throws OverflowException and non-numeric text throws FormatException.
		/// </summary>
		protected static void ReadXmlByteElement( XmlPartManagerBase partManager, string elementName, out sbyte value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = SByte.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Written with the invariant culture so the text matches what the reader parses, whatever
		/// the thread's culture.
		/// </summary>
		protected static void WriteXmlByteElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, sbyte value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Reads a date-time whose text is in the W3CDTF form; an xsi:type attribute, if present,
		/// is passed to the read manager's ResolveRawEntityName, and that result plays no part in
		/// the value.
		/// </summary>
		protected static void ReadXmlDateTimeElement( XmlPartManagerBase partManager, string elementName, out DateTime value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo attributeQualifiedName = attribute.AttributeName;
				string attributeName = attributeQualifiedName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeName )
				{
					case "http://www.w3.org/2001/XMLSchema-instance/type":
						partManager.XmlReadManager.ResolveRawEntityName( attribute.Value );
						break;

					default:
						break;
				}
			}

			value = PackageUtilities.ParseW3CDTFValue( partManager.XmlReadManager.CurrentElementValue );
		}

		/// <summary>
		/// Writes an xsi:type attribute naming the W3CDTF type in the DcTerms namespace, then the
		/// value formatted by PackageUtilities; the attribute has to come before the value.
		/// </summary>
		protected static void WriteXmlDateTimeElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, DateTime value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );

			// The qualified type name combines the DcTerms prefix, its URI for the document's
			// conformance class, and the local name W3CDTF cut from the full type URI.
			QualifiedNameInfo qualifiedUri = new QualifiedNameInfo(
				DcTerms.Instance.NamespacePrefix,
				DcTerms.Instance.GetNamespaceUri( partManager.DocumentManager.Conformance ),
				GetLocalName( "http://purl.org/dc/terms/W3CDTF" ) );

			partManager.XmlWriteManager.WriteAttribute( "http://www.w3.org/2001/XMLSchema-instance/type", qualifiedUri.ToString() );
			partManager.XmlWriteManager.WriteValue( PackageUtilities.DateTimeToW3CDTFValue( value ) );
		}

		/// <summary>
		/// The decimal, double, float and integer readers share one pattern: attributes are
		/// resolved but unused, and the text is parsed with the invariant culture, so "1.5" reads
		/// the same under any thread culture; bad or out-of-range text throws from Parse.
		/// </summary>
		protected static void ReadXmlDecimalElement( XmlPartManagerBase partManager, string elementName, out decimal value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Decimal.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlDecimalElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, decimal value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Same pattern as the decimal reader; null or empty text throws rather than giving a
		/// default.
		/// </summary>
		protected static void ReadXmlDoubleElement( XmlPartManagerBase partManager, string elementName, out double value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Double.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// The invariant culture keeps '.' as the decimal separator, matching ReadXmlDoubleElement.
		/// </summary>
		protected static void WriteXmlDoubleElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, double value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		protected static void ReadXmlFloatElement( XmlPartManagerBase partManager, string elementName, out float value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Single.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlFloatElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, float value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Int32.Parse throws OverflowException for text beyond the int range, such as
		/// "2147483648".
		/// </summary>
		protected static void ReadXmlIntElement( XmlPartManagerBase partManager, string elementName, out int value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Int32.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlIntElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, int value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Same pattern, over the 64-bit signed range.
		/// </summary>
		protected static void ReadXmlLongElement( XmlPartManagerBase partManager, string elementName, out long value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Int64.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlLongElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, long value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Text outside -32768 to 32767 throws OverflowException.
		/// </summary>
		protected static void ReadXmlShortElement( XmlPartManagerBase partManager, string elementName, out short value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Int16.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlShortElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, short value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Flags telling the string reader and writer which ends of a value keep their whitespace;
		/// None trims both ends, HonorBoth (value 6) keeps both, and each end is tested by its own
		/// bit.
		/// </summary>
		[Flags]
		protected enum PreserveSpaceMode : byte
		{
			None = 0,
			HonorLeadingWhitespace = 1 << 1,
			HonorTrailingWhitespace = 1 << 2,
			HonorBoth = HonorLeadingWhitespace | HonorTrailingWhitespace,
		}

		/// <summary>
		/// Reads the element text and trims each end the mode doesn't keep; an xml:space="preserve"
		/// attribute raises the mode to HonorBoth, so "  a b  " stays as is with it and becomes "a
		/// b" under None. The mode parameter changes only locally.
		/// </summary>
		protected static void ReadXmlStringElement( XmlPartManagerBase partManager, string elementName, out string value, PreserveSpaceMode defaultPreserveSpaceMode = PreserveSpaceMode.None )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					case "http://www.w3.org/XML/1998/namespace/space":
						// Any other xml:space value leaves the passed mode in force.
						if ( attribute.Value == "preserve" )
							defaultPreserveSpaceMode = PreserveSpaceMode.HonorBoth;

						break;

					default:
						break;
				}
			}

			value = partManager.XmlReadManager.CurrentElementValue;

			// Null text is returned as null without trimming.
			if ( value != null )
			{
				// Under HonorLeadingWhitespace alone, "  a b  " becomes "  a b".
				if ( ( defaultPreserveSpaceMode & PreserveSpaceMode.HonorLeadingWhitespace ) == 0 )
					value = value.TrimStart();

				if ( ( defaultPreserveSpaceMode & PreserveSpaceMode.HonorTrailingWhitespace ) == 0 )
					value = value.TrimEnd();
			}
		}

		
		/// <summary>
		/// Starts the element, writes xml:space="preserve" only when the value has whitespace at an
		/// end the reader would otherwise trim, then calls beforeWriteValueCallback, then writes
		/// the value, so anything the callback writes lands after the start tag's space attribute
		/// and before the content.
		/// </summary>
		protected static void WriteXmlStringElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, string value, Action beforeWriteValueCallback = null, PreserveSpaceMode defaultPreserveSpaceMode = PreserveSpaceMode.None )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );

			// Under HonorBoth the reader trims nothing, so the attribute is never needed.
			if ( defaultPreserveSpaceMode != PreserveSpaceMode.HonorBoth )
			{
				if ( !string.IsNullOrEmpty( value ) )
				{
					// " a" under None gets the attribute, while the same value under
					// HonorLeadingWhitespace does not; a value with only inner whitespace never
					// does.
					if ( ( Char.IsWhiteSpace( value[ 0 ] ) && ( defaultPreserveSpaceMode & PreserveSpaceMode.HonorLeadingWhitespace ) == 0 ) ||
						( Char.IsWhiteSpace( value[ value.Length - 1 ] ) && ( defaultPreserveSpaceMode & PreserveSpaceMode.HonorTrailingWhitespace ) == 0 ) )
					{
						XmlNamespace.WriteSpacePreserveAttribute( partManager.XmlWriteManager );
					}
				}
			}

			if ( beforeWriteValueCallback != null )
				beforeWriteValueCallback();

			partManager.XmlWriteManager.WriteValue( value );
		}

		/// <summary>
		/// Text outside 0 to 255 throws OverflowException.
		/// </summary>
		protected static void ReadXmlUnsignedByteElement( XmlPartManagerBase partManager, string elementName, out byte value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = Byte.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlUnsignedByteElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, byte value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Negative text such as "-1" throws OverflowException.
		/// </summary>
		protected static void ReadXmlUnsignedIntElement( XmlPartManagerBase partManager, string elementName, out uint value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = UInt32.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlUnsignedIntElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, uint value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Same pattern, over the 64-bit unsigned range.
		/// </summary>
		protected static void ReadXmlUnsignedLongElement( XmlPartManagerBase partManager, string elementName, out ulong value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = UInt64.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlUnsignedLongElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, ulong value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Text outside 0 to 65535 throws OverflowException.
		/// </summary>
		protected static void ReadXmlUnsignedShortElement( XmlPartManagerBase partManager, string elementName, out ushort value )
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}

			value = UInt16.Parse( partManager.XmlReadManager.CurrentElementValue, CultureInfo.InvariantCulture );
		}

		protected static void WriteXmlUnsignedShortElement( XmlPartManagerBase partManager, string elementName, string defaultPrefix, ushort value )
		{
			partManager.XmlWriteManager.WriteStartElement( elementName, defaultPrefix );
			partManager.XmlWriteManager.WriteValue( value.ToString( CultureInfo.InvariantCulture ) );
		}
	}

	#endregion XmlNamespaceDefinitionBase base class

	#region CoreProperties class

	/// <summary>
	/// Namespace definition for the core-properties part, with read and write wrappers for its
	/// string elements and its root element; the public constants are full element names in the
	/// URI-slash-local form, the same form as the attribute names matched in the helpers.
	/// </summary>
	internal sealed class CoreProperties : XmlNamespaceDefinitionBase
	{
		#region Member Variables

		
		private const string Namespace = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";

		
		private const string _NamespacePrefix = "cp";

		public const string category = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/category";
		public const string contentStatus = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/contentStatus";
		public const string coreProperties = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/coreProperties";
		public const string keywords = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/keywords";
		public const string lastModifiedBy = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/lastModifiedBy";
		public const string revision = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/revision";
		public const string version = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties/version";

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Private, so Instance is the one instance other types get.
		/// </summary>
		private CoreProperties() { }

		#endregion Constructor

		#region Base class overrides

		#region GetNamespaceUri

		/// <summary>
		/// Every conformance class maps to the same URI.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch ( conformance )
			{
				case ST_ConformanceClass.transitional:
					return Namespace;
				case ST_ConformanceClass.strict:
					return Namespace;
				default:
					return Namespace;
			}
		}

		#endregion GetNamespaceUri

		#region NamespacePrefix

		public override string NamespacePrefix
		{
			get
			{
				return _NamespacePrefix;
			}
		}

		#endregion NamespacePrefix

		#endregion Base class overrides

		#region StatelessParsing Methods

		#region CategoryElement

		/// <summary>
		/// The value is trimmed at both ends, as PreserveSpaceMode.None is passed and only
		/// xml:space="preserve" overrides it.
		/// </summary>
		public static void ReadCategoryElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, CoreProperties.category, out value, PreserveSpaceMode.None );
		}

		/// <summary>
		/// Writes under the cp prefix; xml:space="preserve" is added only when the value starts or
		/// ends with whitespace.
		/// </summary>
		public static void WriteCategoryElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, CoreProperties.category, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion CategoryElement

		#region ContentStatusElement

		public static void ReadContentStatusElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, CoreProperties.contentStatus, out value, PreserveSpaceMode.None );
		}

		public static void WriteContentStatusElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, CoreProperties.contentStatus, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion ContentStatusElement

		#region CorePropertiesElement

		/// <summary>
		/// Calls are compiled out of non-DEBUG builds; the loop resolves each root attribute name
		/// without acting on any.
		/// </summary>
		[Conditional( "DEBUG" )]
		public static void ReadCorePropertiesElement(XmlPartManagerBase partManager)
		{
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Starts the root element and declares each namespace its children and attributes use, so
		/// elements later written under the cp or dc prefixes and the xsi:type attribute from
		/// WriteXmlDateTimeElement have their prefixes in scope.
		/// </summary>
		public static void WriteCorePropertiesElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement( CoreProperties.coreProperties, _NamespacePrefix );

			ST_ConformanceClass conformance = partManager.DocumentManager.Conformance;

			
			// Namespace declarations belong to the start tag, so they must follow
			// WriteStartElement before any child element is written.
			partManager.XmlWriteManager.WriteNamespaceDeclaration( CoreProperties.Instance, false );
			partManager.XmlWriteManager.WriteNamespaceDeclaration( DcElements.Instance, false );
			partManager.XmlWriteManager.WriteNamespaceDeclaration( DcTerms.Instance, false );
			partManager.XmlWriteManager.WriteNamespaceDeclaration( DcDcmiType.Instance, false );
			partManager.XmlWriteManager.WriteNamespaceDeclaration( XmlSchemaInstance.Instance, false );
		}

		#endregion CorePropertiesElement

		#region KeywordsElement

		/// <summary>
		/// Returns the xml:lang value, or null when that attribute is absent, and the keyword text
		/// untrimmed, unlike the other string readers here.
		/// </summary>
		public static void ReadKeywordsElement(XmlPartManagerBase partManager, out string langValue, out string value)
		{
			langValue = null;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				string attributeQualifiedName = attribute.AttributeName
					.GetStrictQualifiedName( partManager.DocumentManager );

				switch ( attributeQualifiedName )
				{
					case "http://www.w3.org/XML/1998/namespace/lang":
						langValue = attribute.Value;
						break;

					default:
						break;
				}
			}

			value = partManager.XmlReadManager.CurrentElementValue;
		}

		
		/// <summary>
		/// Writes xml:lang from langValue as given, before the value, and does no xml:space
		/// handling of the keyword text.
		/// </summary>
		public static void WriteKeywordsElement(XmlPartManagerBase partManager, string langValue, string value)
		{
			partManager.XmlWriteManager.WriteStartElement( CoreProperties.keywords, _NamespacePrefix );
			partManager.XmlWriteManager.WriteAttribute( "http://www.w3.org/XML/1998/namespace/lang", langValue );
			partManager.XmlWriteManager.WriteValue( value );
		}

		#endregion KeywordsElement

		#region LastModifiedByElement

		/// <summary>
		/// Trimmed at both ends like the other cp string elements.
		/// </summary>
		public static void ReadLastModifiedByElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, CoreProperties.lastModifiedBy, out value, PreserveSpaceMode.None );
		}

		public static void WriteLastModifiedByElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, CoreProperties.lastModifiedBy, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion LastModifiedByElement

		#region RevisionElement

		/// <summary>
		/// The revision is kept as text, not parsed as a number, and trimmed on read.
		/// </summary>
		public static void ReadRevisionElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, CoreProperties.revision, out value, PreserveSpaceMode.None );
		}

		public static void WriteRevisionElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, CoreProperties.revision, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion RevisionElement

		#region VersionElement

		/// <summary>
		/// Same trimmed string handling as the other cp elements.
		/// </summary>
		public static void ReadVersionElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, CoreProperties.version, out value, PreserveSpaceMode.None );
		}

		public static void WriteVersionElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, CoreProperties.version, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion VersionElement

		#endregion StatelessParsing Methods

		#region Static Variables

		
		/// <summary>
		/// Shared instance, the one passed to WriteNamespaceDeclaration in
		/// WriteCorePropertiesElement.
		/// </summary>
		public static readonly CoreProperties Instance = new CoreProperties();

		#endregion Static Variables
	}

	#endregion CoreProperties class

	#region DcDcmiType class

	/// <summary>
	/// Defines only the DCMI type namespace and its prefix, which WriteCorePropertiesElement
	/// declares on the root; it has no element helpers.
	/// </summary>
	[ SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Dcmi", Justification = "Not going to rename the type to be a different capitalization." ) ]
	internal sealed class DcDcmiType : XmlNamespaceDefinitionBase
	{
		#region Member Variables

		
		private const string Namespace = "http://purl.org/dc/dcmitype/";

		
		private const string _NamespacePrefix = "dcmitype";

		#endregion Member Variables

		#region Constructor

		private DcDcmiType() { }

		#endregion Constructor

		#region Base class overrides

		#region GetNamespaceUri

		/// <summary>
		/// Every conformance class maps to the same URI.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch ( conformance )
			{
				case ST_ConformanceClass.transitional:
					return Namespace;
				case ST_ConformanceClass.strict:
					return Namespace;
				default:
					return Namespace;
			}
		}

		#endregion GetNamespaceUri

		#region NamespacePrefix

		public override string NamespacePrefix
		{
			get
			{
				return _NamespacePrefix;
			}
		}

		#endregion NamespacePrefix

		#endregion Base class overrides

		#region Static Variables

		[ SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Dcmi", Justification = "Not going to rename the type to be a different capitalization." ) ]
		public static readonly DcDcmiType Instance = new DcDcmiType();

		#endregion Static Variables
	}

	#endregion DcDcmiType class

	#region DcElements class

	/// <summary>
	/// Dublin Core elements namespace, with wrappers for the creator, description, subject and
	/// title elements, written under the dc prefix and trimmed on read.
	/// </summary>
	internal sealed class DcElements : XmlNamespaceDefinitionBase
	{
		#region Member Variables

		
		private const string Namespace = "http://purl.org/dc/elements/1.1/";

		
		private const string _NamespacePrefix = "dc";

		public const string creator = "http://purl.org/dc/elements/1.1/creator";
		public const string description = "http://purl.org/dc/elements/1.1/description";
		public const string subject = "http://purl.org/dc/elements/1.1/subject";
		public const string title = "http://purl.org/dc/elements/1.1/title";

		#endregion Member Variables

		#region Constructor

		private DcElements() { }

		#endregion Constructor

		#region Base class overrides

		#region GetNamespaceUri

		/// <summary>
		/// Every conformance class maps to the same URI.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch ( conformance )
			{
				case ST_ConformanceClass.transitional:
					return Namespace;
				case ST_ConformanceClass.strict:
					return Namespace;
				default:
					return Namespace;
			}
		}

		#endregion GetNamespaceUri

		#region NamespacePrefix

		public override string NamespacePrefix
		{
			get
			{
				return _NamespacePrefix;
			}
		}

		#endregion NamespacePrefix

		#endregion Base class overrides

		#region StatelessParsing Methods

		#region CreatorElement

		/// <summary>
		/// As with the cp wrappers, the full element name is passed and the value is trimmed at
		/// both ends.
		/// </summary>
		public static void ReadCreatorElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, DcElements.creator, out value, PreserveSpaceMode.None );
		}

		public static void WriteCreatorElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, DcElements.creator, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion CreatorElement

		#region DescriptionElement

		public static void ReadDescriptionElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, DcElements.description, out value, PreserveSpaceMode.None );
		}

		public static void WriteDescriptionElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, DcElements.description, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion DescriptionElement

		#region SubjectElement

		public static void ReadSubjectElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, DcElements.subject, out value, PreserveSpaceMode.None );
		}

		public static void WriteSubjectElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, DcElements.subject, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion SubjectElement

		#region TitleElement

		public static void ReadTitleElement(XmlPartManagerBase partManager, out string value)
		{
			ReadXmlStringElement( partManager, DcElements.title, out value, PreserveSpaceMode.None );
		}

		/// <summary>
		/// Adds xml:space="preserve" only when the title starts or ends with whitespace, so the
		/// reader gets it back untrimmed.
		/// </summary>
		public static void WriteTitleElement(XmlPartManagerBase partManager, string value)
		{
			WriteXmlStringElement( partManager, DcElements.title, _NamespacePrefix, value, null, PreserveSpaceMode.None );
		}

		#endregion TitleElement

		#endregion StatelessParsing Methods

		#region Static Variables

		
		/// <summary>
		/// Shared instance, the one declared on the core-properties root by
		/// WriteCorePropertiesElement.
		/// </summary>
		public static readonly DcElements Instance = new DcElements();

		#endregion Static Variables
	}

	#endregion DcElements class
}
