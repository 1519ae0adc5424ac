using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
	/// <summary>
	/// Contains methods for reading/writing WordprocessingML elements in the Strict namespace:
	/// http://purl.oclc.org/ooxml/wordprocessingml/main
	/// </summary>
	internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
	{
		#region Methods

			#region ReadStartElement

		/// <summary>
		/// Reads the "start" start element for an instance of CT_Border.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the start element to read.</param>
		/// <param name="valValue">A <see cref="ST_Border"/> value representing the value of the val attribute of the element prefixed with w.</param>
		/// <param name="colorValue">A nullable <see cref="ST_HexColor"/> value representing the value of the color attribute that is prefixed with w.</param>
		/// <param name="themeColorValue">A nullable <see cref="ST_ThemeColor"/> value representing the value of the themeColor attribute that is prefixed with w.</param>
		/// <param name="themeTintValue">A nullable <see cref="ST_UcharHexNumber"/> value representing the value of the themeTint attribute that is prefixed with w.</param>
		/// <param name="themeShadeValue">A nullable <see cref="ST_UcharHexNumber"/> value representing the value of the themeShade attribute that is prefixed with w.</param>
		/// <param name="szValue">A nullable <see cref="ST_EighthPointMeasure"/> value representing the value of the sz attribute that is prefixed with w.</param>
		/// <param name="spaceValue">A nullable <see cref="ST_PointMeasure"/> value representing the value of the space attribute that is prefixed with w.</param>
		/// <param name="shadowValue">A nullable bool value representing the boolean value of the shadow attribute that is prefixed with w.</param>
		/// <param name="frameValue">A nullable bool value representing the boolean value of the frame attribute that is prefixed with w.</param>
		/// <param name="verifyElementName">If true, the name of the element is checked against the expected name. Additionally if the element is namespace qualified,
		/// the namespace qualification is also checked since an element could have the same name as another in a different namespace.
		/// If this is false, no check for the name of the element or its namespace is performed.</param>
		/// <exception cref="InvalidOperationException">Thrown if <paramref name="verifyElementName"/> is true and the current reader element is not prefixed with w, if there is a 
		/// a mismatch in the expected element name for each prefix being probed and if the 
		/// the prefix is not bound to the http://purl.oclc.org/ooxml/wordprocessingml/main namespace.
		/// </exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not a valid value (see spec for allowed values).</exception>
		public static void ReadStartElement( 
			XmlPartManagerBase partManager,
			out ST_Border valValue,
			out ST_HexColor? colorValue,
			out ST_ThemeColor? themeColorValue,
			out ST_UcharHexNumber? themeTintValue,
			out ST_UcharHexNumber? themeShadeValue,
			out ST_EighthPointMeasure? szValue,
			out ST_PointMeasure? spaceValue,
			out bool? shadowValue,
			out bool? frameValue,
			bool verifyElementName = true
		)
		{
			// The element-name check uses the start constant, and verifyElementName is passed
			// through unchanged, so passing false reads the attributes of whatever element is
			// current under the CT_Border rules without checking its name or namespace.
			ReadCT_BorderElement(partManager, start, out valValue, out colorValue, out themeColorValue, out themeTintValue, out themeShadeValue, out szValue, out spaceValue, out shadowValue, out frameValue, verifyElementName);
		}

			#endregion // ReadStartElement 

			#region WriteStartElement

		/// <summary>
		/// Writes the "start" start element for an instance of CT_Border.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_Border"/> value representing the value of the val attribute to write. This will be written with w prefix.</param>
		/// <param name="colorValue">A nullable <see cref="ST_HexColor"/> value representing the value of the color attribute to write. This will be written with w prefix.</param>
		/// <param name="themeColorValue">A nullable <see cref="ST_ThemeColor"/> value representing the value of the themeColor attribute to write. This will be written with w prefix.</param>
		/// <param name="themeTintValue">A nullable <see cref="ST_UcharHexNumber"/> value representing the value of the themeTint attribute to write. This will be written with w prefix.</param>
		/// <param name="themeShadeValue">A nullable <see cref="ST_UcharHexNumber"/> value representing the value of the themeShade attribute to write. This will be written with w prefix.</param>
		/// <param name="szValue">A nullable <see cref="ST_EighthPointMeasure"/> value representing the value of the sz attribute to write. This will be written with w prefix.</param>
		/// <param name="spaceValue">A nullable <see cref="ST_PointMeasure"/> value representing the value of the space attribute to write. This will be written with w prefix.</param>
		/// <param name="shadowValue">A nullable bool value representing the boolean value of the shadow attribute to write. This will be written with w prefix.</param>
		/// <param name="frameValue">A nullable bool value representing the boolean value of the frame attribute to write. This will be written with w prefix.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		public static void WriteStartElement(
			XmlPartManagerBase partManager,
			ST_Border valValue,
			ST_HexColor? colorValue,
			ST_ThemeColor? themeColorValue,
			ST_UcharHexNumber? themeTintValue,
			ST_UcharHexNumber? themeShadeValue,
			ST_EighthPointMeasure? szValue,
			ST_PointMeasure? spaceValue,
			bool? shadowValue,
			bool? frameValue
		)
		{
			// Begin with the strict element name; only the transitional branch below replaces it,
			// so Strict and any other conformance value keep start.
			string elementName = start;

			// In a transitional document this border goes out under the left element name instead.
			// For example, Conformance set to Transitional gives a left element carrying the same
			// ten attributes, while Strict gives a start element.
			if ( partManager.DocumentManager.Conformance == OfficeDocumentConformance.Transitional )
				elementName = left;

			// Every attribute value is handed on untouched to the shared CT_Border writer, so the
			// two conformance modes differ only in the element name passed here.
			WriteCT_BorderElement(partManager, elementName, valValue, colorValue, themeColorValue, themeTintValue, themeShadeValue, szValue, spaceValue, shadowValue, frameValue);
		}

			#endregion // WriteStartElement 

			#region ReadStartOverrideElement

		/// <summary>
		/// Reads the "startOverride" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the start override element to read.</param>
		/// <param name="valValue">A nullable <see cref="ST_DecimalNumber"/> value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element or if element does not have the required attributes.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not a valid value (see spec for allowed values).</exception>		
		public static void ReadStartOverrideElement( XmlPartManagerBase partManager, out ST_DecimalNumber valValue )
		{
			// startOverride has the CT_DecimalNumber shape, a single val attribute, so the shared
			// decimal-number reader does the name check and the parsing; only the element-name
			// constant differs from other decimal-number elements.
			ReadCT_DecimalNumberElement( partManager, startOverride, out valValue );
		}

			#endregion // ReadStartOverrideElement

			#region WriteStartOverrideElement

		/// <summary>
		/// Writes the "startOverride" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_DecimalNumber"/> value that represents the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteStartOverrideElement( XmlPartManagerBase partManager, ST_DecimalNumber valValue )
		{
			// Writing goes through the same CT_DecimalNumber helper as reading, so the val format
			// written here matches what ReadStartOverrideElement accepts.
			WriteCT_DecimalNumberElement( partManager, startOverride, valValue );
		}

			#endregion // WriteStartOverrideElement

			#region ReadStrikeElement

		/// <summary>
		/// Reads the "strike" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the strike element to read.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadStrikeElement( XmlPartManagerBase partManager, out bool valValue )
		{
			// strike is a CT_OnOff element; the shared on/off reader turns its val into a plain
			// bool, so the caller cannot tell an absent val from an explicit one.
			ReadCT_OnOffElement( partManager, strike, out valValue );
		}

			#endregion // ReadStrikeElement

			#region WriteStrikeElement

		/// <summary>
		/// Writes out the "strike" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteStrikeElement( XmlPartManagerBase partManager, bool valValue )
		{
			// The shared on/off writer decides how the bool is rendered; this method adds nothing
			// beyond choosing the strike element name.
			WriteCT_OnOffElement( partManager, strike, valValue );
		}

			#endregion // WriteStrikeElement

			#region ReadStyleElement

		/// <summary>
		/// Reads the "style" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the style element to read. The default namespace is considered WordProcessingMLMain namespace.</param>
		/// <param name="typeValue">A <see cref="ST_StyleType"/> value representing the value of the type attribute read from the element.</param>
		/// <param name="styleIdValue">A string value containing the value of the styleId attribute read from the element.</param>
		/// <param name="defaultValue">A boolean value representing the value of the default attribute read from the element.</param>
		/// <param name="customStyleValue">A boolean value representing the value of the customStyle attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>		
		public static void ReadStyleElement(
			XmlPartManagerBase partManager,
			out ST_StyleType typeValue,
			out string styleIdValue,
			out bool defaultValue,
			out bool customStyleValue
		)
		{
			// Initialize optional attributes
			typeValue = ST_StyleType.paragraph;
			// styleId has no default, so it stays null when the attribute is absent and callers
			// must be ready for a null id.
			styleIdValue = null;
			// default and customStyle count as false when absent, which matches how
			// WriteStyleElement leaves them out unless they are true.
			defaultValue = false;
			customStyleValue = false;

			// Declared once outside the loop and overwritten for every attribute, since each name
			// is only needed inside its own iteration.
			string qualifiedAttributeName;

			// Each attribute is visited once in document order and each case simply assigns, so
			// the last value seen for a name is the one returned.
			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				// The raw name may carry a transitional or strict namespace; it is normalised on
				// the next step before any case is matched.
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName(partManager.DocumentManager);

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch (qualifiedAttributeName)
				{
					// Attribute names that match no case are skipped, because the switch has no
					// default branch; unknown or foreign attributes are ignored rather than
					// rejected.
					case type:
						// The value already held (paragraph unless changed) is passed as the
						// second argument to ParseAttributeEnumValue, so the initial default is
						// what the parser gets alongside the attribute text.
						typeValue = ParseAttributeEnumValue<ST_StyleType>(attribute.Value, typeValue);

						break;
					case styleId:
						// styleId is copied exactly as it appears, with no trimming or validation,
						// so any string in the document comes back unchanged.
						styleIdValue = attribute.Value;

						break;
					case _default:
						// ST_OnOff.Parse turns the on/off text into a bool; a value it does not
						// accept surfaces as the InvalidDataException the summary describes.
						defaultValue = ST_OnOff.Parse(attribute.Value);

						break;
					case customStyle:
						// customStyle is parsed the same way as default and overwrites the false
						// set at the top only when the attribute is present.
						customStyleValue = ST_OnOff.Parse(attribute.Value);

						break;
				}
			}
		}

			#endregion // ReadStyleElement

			#region WriteStyleElement

		/// <summary>
		/// Writes out the "style" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="typeValue">A <see cref="ST_StyleType"/> value representing the value of the type attribute to write.</param>
		/// <param name="styleIdValue">A string value containing the value of the styleId attribute to write.</param>
		/// <param name="defaultValue">A nullable boolean value representing the value of the default attribute to write.</param>
		/// <param name="customStyleValue">A nullable boolean value representing the value of the customStyle attribute to write.</param>
		/// <exception cref="ArgumentException">Can be throw if the value for an attribute is not valid.</exception>		
		/// <exception cref="InvalidOperationException">Can be throw if the writer is not currently positioned on a valid element to write at.</exception>		
		public static void WriteStyleElement(
			XmlPartManagerBase partManager,
			ST_StyleType typeValue = ST_StyleType.paragraph,
			string styleIdValue = null,
			bool? defaultValue = default( Nullable<bool> ),
			bool? customStyleValue = default( Nullable<bool> )
		)
		{
			// A local alias for opening the element; the attribute calls below reach the same
			// manager through partManager.XmlWriteManager.
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			// One scratch string is reused for every attribute, each value converted just before
			// it is written.
			string sValue;

			// Write start element tag
			writeManager.WriteStartElement( style, "w" );

			// Write out the required attributes
			sValue = GetEnumAttributeString<ST_StyleType>( typeValue, default(ST_StyleType), false );
			// type is written on every call, even for the paragraph default, so a style element
			// written here always carries its type.
			partManager.XmlWriteManager.WriteAttribute( type, sValue );

			// styleId is written unconditionally with whatever string the caller supplied,
			// including the null default of the parameter.
			sValue = styleIdValue;
			partManager.XmlWriteManager.WriteAttribute( styleId, sValue );

			// Write out the optional attributes if they are true

			if ( defaultValue.GetValueOrDefault() && defaultValue.HasValue )
			{
				// Reached only when defaultValue holds true: for both null and false
				// GetValueOrDefault returns false, so the attribute is left out instead of being
				// written as off. For example, null and false both omit it, and true writes
				// default through ST_OnOff's conversion from bool.
				sValue = ST_OnOff.ToString( (ST_OnOff)defaultValue.Value );
				// Written after type and styleId, so default follows them on the element.
				partManager.XmlWriteManager.WriteAttribute( _default, sValue );
			}

			// customStyle follows the same rule as default: it is written only for true, and both
			// null and false leave it out.
			if ( customStyleValue.GetValueOrDefault() && customStyleValue.HasValue )
			{
				// The bool is converted to ST_OnOff and then to text, the same path used for
				// default above.
				sValue = ST_OnOff.ToString( (ST_OnOff)customStyleValue.Value );
				partManager.XmlWriteManager.WriteAttribute( customStyle, sValue );
			}
		}

			#endregion // WriteStyleElement

			#region ReadStyleLinkElement

		/// <summary>
		/// Reads the "styleLink" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the styleLink element to read.</param>
		/// <param name="valValue">A string representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadStyleLinkElement( XmlPartManagerBase partManager, out string valValue )
		{
			// styleLink has the CT_String shape, so its val comes back as raw text through the
			// shared string reader.
			ReadCT_StringElement( partManager, styleLink, out valValue );
		}

			#endregion // ReadStyleLinkElement

			#region WriteStyleLinkElement

		/// <summary>
		/// Writes out the "styleLink" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A string value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteStyleLinkElement( XmlPartManagerBase partManager, string valValue )
		{
			// The shared string writer puts out val exactly as passed; this method only picks the
			// styleLink element name.
			WriteCT_StringElement( partManager, styleLink, valValue );
		}

			#endregion // WriteStyleLinkElement
		
			#region ReadStylesElement

		/// <summary>
		/// Reads the "styles" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the styles element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadStylesElement( XmlPartManagerBase partManager )
		{
			// Because the method is marked Conditional("DEBUG"), the compiler drops every call to
			// it when DEBUG is not defined, so this loop runs only in debug builds.
			string qualifiedAttributeName;

			// Attribute names are resolved with the same strict-qualified lookup the other readers
			// use, so strict and transitional input take the same path.
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
				}
			}
		}

			#endregion // ReadStylesElement

			#region WriteStylesElement

		/// <summary>
		/// Writes out the "styles" element. Note that this will write out the required namespaces.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteStylesElement( XmlPartManagerBase partManager )
		{
			// Opening styles and declaring the namespace must stay in this order, because the
			// declaration attaches to the element that is currently open.
			XmlWriteManager writeManager = partManager.XmlWriteManager;

			// Write start element tag
			writeManager.WriteStartElement( styles, "w" );

			// Write out the namespace declaration
			partManager.XmlWriteManager.WriteNamespaceDeclaration( Instance, false );
		}

			#endregion // WriteStylesElement
		
			#region ReadSuffElement

		/// <summary>
		/// Reads the "suff" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the suff element to read.</param>
		/// <param name="valValue">A <see cref="ST_LevelSuffix"/> value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadSuffElement( XmlPartManagerBase partManager, out ST_LevelSuffix valValue )
		{
			// Initialize optional attributes
			valValue = ST_LevelSuffix.tab;

			// val defaults to tab before the loop, so a suff element without val reads as tab.
			string qualifiedAttributeName;

			// One pass over the attributes; anything other than val falls through the switch
			// untouched.
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
					case val:
						// The current value, tab unless changed, is passed as the second argument
						// to the generic enum parser together with the attribute text.
						valValue = ParseAttributeEnumValue<ST_LevelSuffix>( attribute.Value, valValue );

						break;
				}
			}
		}

			#endregion // ReadSuffElement

			#region WriteSuffElement

		/// <summary>
		/// Writes out the "suff" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_LevelSuffix"/>value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteSuffElement( XmlPartManagerBase partManager, ST_LevelSuffix valValue )
		{
			// Local alias for opening the element; the attribute call below uses the same manager
			// through partManager.
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			string sValue;

			// Write start element tag
			writeManager.WriteStartElement( suff, "w" );

			// Write out the attributes if they are not default values
			sValue = GetEnumAttributeString<ST_LevelSuffix>( valValue, ST_LevelSuffix.tab, false );
			// WriteAttribute is called for val on every call, with tab and false passed to
			// GetEnumAttributeString as its extra arguments.
			partManager.XmlWriteManager.WriteAttribute( val, sValue );
		}

			#endregion // WriteSuffElement

			#region ReadSuppressAutoHyphensElement

		/// <summary>
		/// Reads the "suppressAutoHyphens" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the suppressAutoHyphens element to read.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadSuppressAutoHyphensElement( XmlPartManagerBase partManager, out bool valValue )
		{
			// suppressAutoHyphens is an on/off element and is read through the same helper as
			// strike, differing only in the name constant.
			ReadCT_OnOffElement( partManager, suppressAutoHyphens, out valValue );
		}

			#endregion // ReadSuppressAutoHyphensElement

			#region WriteSuppressAutoHyphensElement

		/// <summary>
		/// Writes out the "suppressAutoHyphens" element..
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteSuppressAutoHyphensElement( XmlPartManagerBase partManager, bool valValue )
		{
			// The same on/off writer as strike; only the element name differs.
			WriteCT_OnOffElement( partManager, suppressAutoHyphens, valValue );
		}

			#endregion // WriteSuppressAutoHyphensElement
		
			#region ReadSuppressLineNumbersElement

		/// <summary>
		/// Reads the "suppressLineNumbers" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the suppressLineNumbers element to read.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadSuppressLineNumbersElement( XmlPartManagerBase partManager, out bool valValue )
		{
			// suppressLineNumbers also uses the shared on/off reader, so its result is a plain
			// bool like the other suppress flags.
			ReadCT_OnOffElement( partManager, suppressLineNumbers, out valValue );
		}

			#endregion // ReadSuppressLineNumbersElement

			#region WriteSuppressLineNumbersElement

		/// <summary>
		/// Writes out the "suppressLineNumbers" element..
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteSuppressLineNumbersElement( XmlPartManagerBase partManager, bool valValue )
		{
			// Shares the on/off writer with the other suppress flags; only the element name
			// differs.
			WriteCT_OnOffElement( partManager, suppressLineNumbers, valValue );
		}

			#endregion // WriteSuppressLineNumbersElement
	
			#region ReadSuppressOverlapElement

		/// <summary>
		/// Reads the "suppressOverlap" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the suppressOverlap element to read.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadSuppressOverlapElement( XmlPartManagerBase partManager, out bool valValue )
		{
			// suppressOverlap follows the same on/off pattern, read through ReadCT_OnOffElement.
			ReadCT_OnOffElement( partManager, suppressOverlap, out valValue );
		}

			#endregion // ReadSuppressOverlapElement

			#region WriteSuppressOverlapElement

		/// <summary>
		/// Writes out the "suppressOverlap" element..
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A boolean value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteSuppressOverlapElement( XmlPartManagerBase partManager, bool valValue )
		{
			// Written through the shared on/off writer with the suppressOverlap name.
			WriteCT_OnOffElement( partManager, suppressOverlap, valValue );
		}

			#endregion // WriteSuppressOverlapElement

			#region ReadSzCsElement

		/// <summary>
		/// Reads the "szCs" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the szCs element to read.</param>
		/// <param name="valValue">A <see cref="ST_HpsMeasure"/> value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadSzCsElement( XmlPartManagerBase partManager, out ST_HpsMeasure valValue )
		{
			// szCs and sz share the CT_HpsMeasure helper and differ only in the name constant, so
			// both return the same ST_HpsMeasure type.
			ReadCT_HpsMeasureElement( partManager, szCs, out valValue );
		}

			#endregion // ReadSzCsElement

			#region WriteSzCsElement

		/// <summary>
		/// Writes out the "szCs" element..
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_HpsMeasure"/> representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteSzCsElement( XmlPartManagerBase partManager, ST_HpsMeasure valValue )
		{
			// Uses the same half-point measure writer as sz, so both size elements render their
			// val the same way.
			WriteCT_HpsMeasureElement( partManager, szCs, valValue );
		}

			#endregion // WriteSzCsElement
			
			#region ReadSzElement

		/// <summary>
		/// Reads the "sz" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the sz element to read.</param>
		/// <param name="valValue">A <see cref="ST_HpsMeasure"/> value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadSzElement( XmlPartManagerBase partManager, out ST_HpsMeasure valValue )
		{
			// Reads sz through the same half-point measure reader as szCs.
			ReadCT_HpsMeasureElement( partManager, sz, out valValue );
		}

			#endregion // ReadSzElement

			#region WriteSzElement

		/// <summary>
		/// Writes out the "sz" element..
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_HpsMeasure"/> representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>		
		public static void WriteSzElement( XmlPartManagerBase partManager, ST_HpsMeasure valValue )
		{
			// The shared writer turns the ST_HpsMeasure value into the val text.
			WriteCT_HpsMeasureElement( partManager, sz, valValue );
		}

			#endregion // WriteSzElement
		
			#region ReadTabElement - empty

		/// <summary>
		/// Reads the "tab" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tab element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadTabElement( XmlPartManagerBase partManager )
		{
		}

			#endregion // ReadTabElement - empty

			#region WriteTabElement - empty

		/// <summary>
		/// Writes out the "tab" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTabElement( XmlPartManagerBase partManager )
		{
			// This overload writes tab as an empty element with no attributes through the CT_Empty
			// helper; it is picked when only partManager is passed, while the overload below
			// writes a tab stop with val, leader and pos.
			WriteCT_EmptyElement( partManager, tab );
		}

			#endregion // WriteTabElement - empty
		
			#region ReadTabElement

		/// <summary>
		/// Reads the "tab" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tab element to read. The default namespace is considered WordProcessingMLMain namespace.</param>
		/// <param name="valValue">A <see cref="ST_TabJc"/> value representing the value of the val attribute read from the element.</param>
		/// <param name="leaderValue">A value in the form of <see cref="ST_TabTlc"/> enumeration. This will get set to null if the attribute was not found in the element.</param>
		/// <param name="posValue">A value in the form of <see cref="ST_SignedTwipsMeasure"/>. This will get set to the default value if the attribute was not found in the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadTabElement( 
			XmlPartManagerBase partManager,
			out ST_TabJc valValue,
			out ST_TabTlc? leaderValue,
			out ST_SignedTwipsMeasure posValue )
		{
			// Initialize optional attributes
			valValue = ST_TabJc.bar;
			// leader has no default, so null means the attribute was absent, which lets callers
			// tell a missing leader from an explicit none.
			leaderValue = null;
			// pos starts as a default-constructed ST_SignedTwipsMeasure and is replaced only if a
			// pos attribute is present.
			posValue = new ST_SignedTwipsMeasure();

			string qualifiedAttributeName;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
					case val:
						// Unlike the other enum attributes, val goes through ParseST_TabJcText,
						// which is given partManager as well as the text and the current value;
						// GetST_TabJcText does the reverse on the write side.
						valValue = ParseST_TabJcText( attribute.Value, valValue, partManager );

						break;
					case leader:
						// ST_TabTlc.none is passed as the second argument rather than the null
						// held so far; once a leader attribute is present, leaderValue always has
						// a value.
						leaderValue = ParseAttributeEnumValue<ST_TabTlc>( attribute.Value, ST_TabTlc.none );

						break;
					case pos:
						// pos is parsed directly by ST_SignedTwipsMeasure.Parse, so a value that
						// type rejects stops the read instead of keeping the default.
						posValue = ST_SignedTwipsMeasure.Parse( attribute.Value );

						break;
				}
			}
		}

			#endregion // ReadTabElement

			#region WriteTabElement

		/// <summary>
		/// Writes out the "tab" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_TabJc"/> value representing the value of the val attribute to write.</param>
		/// <param name="leaderValue">A value in the form of <see cref="ST_TabTlc"/> enumeration. This will not get written to the result if this is null.</param>
		/// <param name="posValue">A value in the form of <see cref="ST_SignedTwipsMeasure"/> representing the value of the pos attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTabElement( 
			XmlPartManagerBase partManager,
			ST_TabJc valValue,
			ST_TabTlc? leaderValue,
			ST_SignedTwipsMeasure posValue
		)
		{
			// Local alias used only to open the element; attributes are written through
			// partManager.XmlWriteManager.
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			string sValue;

			// Write start element tag
			writeManager.WriteStartElement( tab, "w" );

			// Write out the required attributes
			sValue = GetST_TabJcText( partManager, valValue );
			partManager.XmlWriteManager.WriteAttribute( val, sValue );

			// Write out the optional attributes if they are not null

			if ( leaderValue.HasValue )
			{
				// Entered only when leaderValue has a value, so a null leader is left out; this
				// mirrors the reader, where an absent leader gives null.
				sValue = GetEnumAttributeString<ST_TabTlc>( leaderValue.Value );
				partManager.XmlWriteManager.WriteAttribute( leader, sValue );
			}
			
			// pos is always written, using the measure's ToString, so a default-constructed pos
			// from the reader is written back as well.
			sValue = posValue.ToString();
			partManager.XmlWriteManager.WriteAttribute( pos, sValue );
		}

			#endregion // WriteTabElement
		
			#region ReadTabsElement

		/// <summary>
		/// Reads the "tabs" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tabs element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadTabsElement( XmlPartManagerBase partManager )
		{
			// Debug-only like the other Conditional readers; the attribute loop is compiled into
			// callers only when DEBUG is defined.
			string qualifiedAttributeName;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
				}
			}
		}

			#endregion // ReadTabsElement

			#region WriteTabsElement

		/// <summary>
		/// Writes out the "tabs" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTabsElement( XmlPartManagerBase partManager )
		{
			// tabs has no attributes; the element is left open after this call so that the tab
			// stops written by later calls end up inside it.
			XmlWriteManager writeManager = partManager.XmlWriteManager;

			// Write start element tag
			writeManager.WriteStartElement( tabs, "w" );
		}

			#endregion // WriteTabsElement
		
			#region ReadTblBordersElement

		/// <summary>
		/// Reads the "tblBorders" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblBorders element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadTblBordersElement( XmlPartManagerBase partManager )
		{
			// Debug-only attribute pass for tblBorders; release builds drop every call to this
			// method.
			string qualifiedAttributeName;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
				}
			}
		}

			#endregion // ReadTblBordersElement

			#region WriteTblBordersElement

		/// <summary>
		/// Writes out the "tblBorders" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblBordersElement( XmlPartManagerBase partManager )
		{
			// tblBorders is only opened here with no attributes; the border elements that follow
			// are written by separate calls.
			XmlWriteManager writeManager = partManager.XmlWriteManager;

			// Write start element tag
			writeManager.WriteStartElement( tblBorders, "w" );
		}

			#endregion // WriteTblBordersElement
		
			#region ReadTblCellMarElement

		/// <summary>
		/// Reads the "tblCellMar" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblCellMar element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadTblCellMarElement( XmlPartManagerBase partManager )
		{
			// Same debug-only attribute pass as the other container elements, here for tblCellMar.
			string qualifiedAttributeName;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
				}
			}
		}

			#endregion // ReadTblCellMarElement

			#region WriteTblCellMarElement

		/// <summary>
		/// Writes out the "tblCellMar" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblCellMarElement( XmlPartManagerBase partManager )
		{
			// Opens tblCellMar without attributes; the margin elements inside it come from later
			// calls.
			XmlWriteManager writeManager = partManager.XmlWriteManager;

			// Write start element tag
			writeManager.WriteStartElement( tblCellMar, "w" );
		}

			#endregion // WriteTblCellMarElement
		
			#region ReadTblCellSpacingElement

		/// <summary>
		/// Reads the "tblCellSpacing" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblCellSpacing element to read.</param>
		/// <param name="wValue">A <see cref="ST_MeasurementOrPercent"/> value representing the value of the w attribute read from the element.</param>
		/// <param name="typeValue">A <see cref="ST_TblWidth"/> value representing the value of the type attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadTblCellSpacingElement(
			XmlPartManagerBase partManager,
			out ST_MeasurementOrPercent wValue,
			out ST_TblWidth typeValue
		)
		{
			// tblCellSpacing has the CT_TblWidth shape; the shared reader returns both w and type
			// and is passed true as its final argument, as tblInd is.
			ReadCT_TblWidthElement( partManager, tblCellSpacing, out wValue, out typeValue, true );
		}

			#endregion // ReadTblCellSpacingElement

			#region WriteTblCellSpacingElement

		/// <summary>
		/// Writes out the "tblCellSpacing" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="wValue">A <see cref="ST_MeasurementOrPercent"/> value representing the value of the w attribute to write.</param>
		/// <param name="typeValue">A <see cref="ST_TblWidth"/> value representing the value of the type attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblCellSpacingElement( XmlPartManagerBase partManager, ST_MeasurementOrPercent wValue, ST_TblWidth typeValue )
		{
			// Writes through the shared table-width helper, so w and type come out in the same
			// form tblInd uses.
			WriteCT_TblWidthElement( partManager, tblCellSpacing, wValue, typeValue );
		}

			#endregion // WriteTblCellSpacingElement
		
			#region ReadTblElement

		/// <summary>
		/// Reads the "tbl" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tbl element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadTblElement( XmlPartManagerBase partManager )
		{
			// Debug-only attribute pass for tbl, removed from release builds by the Conditional
			// attribute.
			string qualifiedAttributeName;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
				}
			}
		}

			#endregion // ReadTblElement

			#region WriteTblElement

		/// <summary>
		/// Writes out the "tbl" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblElement( XmlPartManagerBase partManager )
		{
			// tbl is opened without attributes and left open, so its properties, grid and rows are
			// written inside it by subsequent calls.
			XmlWriteManager writeManager = partManager.XmlWriteManager;

			// Write start element tag
			writeManager.WriteStartElement( tbl, "w" );
		}

			#endregion // WriteTblElement
		
			#region ReadTblGridElement

		/// <summary>
		/// Reads the "tblGrid" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblGrid element to read.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		[Conditional( "DEBUG" )]
		public static void ReadTblGridElement( XmlPartManagerBase partManager )
		{
			// Debug-only attribute pass for tblGrid.
			string qualifiedAttributeName;

			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
				}
			}
		}

			#endregion // ReadTblGridElement

			#region WriteTblGridElement

		/// <summary>
		/// Writes out the "tblGrid" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblGridElement( XmlPartManagerBase partManager )
		{
			// Opens tblGrid with no attributes; its column entries are written afterwards by other
			// calls.
			XmlWriteManager writeManager = partManager.XmlWriteManager;

			// Write start element tag
			writeManager.WriteStartElement( tblGrid, "w" );
		}

			#endregion // WriteTblGridElement

			#region ReadTblIndElement

		/// <summary>
		/// Reads the "tblInd" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblInd element to read.</param>
		/// <param name="wValue">A <see cref="ST_MeasurementOrPercent"/> value representing the value of the w attribute read from the element.</param>
		/// <param name="typeValue">A <see cref="ST_TblWidth"/> value representing the value of the type attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadTblIndElement(
			XmlPartManagerBase partManager,
			out ST_MeasurementOrPercent wValue,
			out ST_TblWidth typeValue
		)
		{
			// tblInd reuses the CT_TblWidth reader with the same true final argument as
			// tblCellSpacing, returning the measurement and its type together.
			ReadCT_TblWidthElement( partManager, tblInd, out wValue, out typeValue, true );
		}

			#endregion // ReadTblIndElement

			#region WriteTblIndElement

		/// <summary>
		/// Writes out the "tblInd" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="wValue">A <see cref="ST_MeasurementOrPercent"/> value representing the value of the w attribute to write.</param>
		/// <param name="typeValue">A <see cref="ST_TblWidth"/> value representing the value of the type attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblIndElement( XmlPartManagerBase partManager, ST_MeasurementOrPercent wValue, ST_TblWidth typeValue )
		{
			// The shared table-width writer emits w and type for tblInd exactly as for
			// tblCellSpacing.
			WriteCT_TblWidthElement( partManager, tblInd, wValue, typeValue );
		}

			#endregion // WriteTblIndElement

			#region ReadTblLayoutElement

		/// <summary>
		/// Reads the "tblLayout" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblLayout element to read.</param>
		/// <param name="typeValue">A <see cref="ST_TblLayoutType"/> value representing the value of the type attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadTblLayoutElement( XmlPartManagerBase partManager, out ST_TblLayoutType typeValue )
		{
			// Initialize optional attributes
			typeValue = ST_TblLayoutType.autofit;

			// type was set to autofit above, so a tblLayout element without type reads as autofit.
			string qualifiedAttributeName;

			// A single pass over the attributes; only type is acted on and all others are ignored.
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
					case type:
						// As in the other enum readers, the current value (autofit unless changed)
						// is passed along with the text to ParseAttributeEnumValue.
						typeValue = ParseAttributeEnumValue<ST_TblLayoutType>( attribute.Value, typeValue );

						break;
				}
			}
		}

			#endregion // ReadTblLayoutElement

			#region WriteTblLayoutElement

		/// <summary>
		/// Writes out the "tblLayout" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="typeValue">A <see cref="ST_TblLayoutType"/> value representing the value of the type attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblLayoutElement( XmlPartManagerBase partManager, ST_TblLayoutType typeValue )
		{
			// Local alias for opening tblLayout; the attribute call below goes through
			// partManager.
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			string sValue;

			// Write start element tag
			writeManager.WriteStartElement( tblLayout, "w" );

			// Write out the attributes if they are not default values
			sValue = GetEnumAttributeString<ST_TblLayoutType>( typeValue );
			// type is written on every call; here GetEnumAttributeString receives only the value,
			// unlike the suff and style writers, which pass extra arguments.
			partManager.XmlWriteManager.WriteAttribute( type, sValue );
		}

			#endregion // WriteTblLayoutElement
		
			#region ReadTblLookElement

		/// <summary>
		/// Reads the "tblLook" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblLook element to read.</param>
		/// <param name="firstRowValue">A nullable boolean value representing the value of the firstRow attribute read from the element.</param>
		/// <param name="lastRowValue">A nullable boolean value representing the value of the lastRow attribute read from the element.</param>
		/// <param name="firstColumnValue">A nullable boolean value representing the value of the firstColumn attribute read from the element.</param>
		/// <param name="lastColumnValue">A nullable boolean value representing the value of the lastColumn attribute read from the element.</param>
		/// <param name="noHBandValue">A nullable boolean value representing the value of the noHBand attribute read from the element.</param>
		/// <param name="noVBandValue">A nullable boolean value representing the value of the noVBand attribute read from the element.</param>
		/// <param name="valValue">A string containing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadTblLookElement(
			XmlPartManagerBase partManager,
			out bool? firstRowValue,
			out bool? lastRowValue,
			out bool? firstColumnValue,
			out bool? lastColumnValue,
			out bool? noHBandValue,
			out bool? noVBandValue,
			out string valValue
		)
		{
			// Initialize optional attributes
			firstRowValue = null;
			// Every tblLook flag starts as null, so after the loop null means absent and a bool
			// means the attribute was present, with true or false as it said.
			lastRowValue = null;
			firstColumnValue = null;
			lastColumnValue = null;
			noHBandValue = null;
			noVBandValue = null;
			// val also starts null and is filled only from an attribute named val.
			valValue = null;

			// Unlike the other readers, the qualified name is computed inline in the switch
			// expression without a temporary; the matching works the same way.
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
					case firstRow:
						// Each flag goes through ST_OnOff.Parse and is stored in a nullable, so an
						// explicit off becomes false rather than staying null.
						firstRowValue = ST_OnOff.Parse( attribute.Value );

						break;
					case lastRow:
						lastRowValue = ST_OnOff.Parse( attribute.Value );

						break;
					case firstColumn:
						firstColumnValue = ST_OnOff.Parse( attribute.Value );

						break;
					case lastColumn:
						lastColumnValue = ST_OnOff.Parse( attribute.Value );

						break;
					case noHBand:
						noHBandValue = ST_OnOff.Parse( attribute.Value );

						break;
					case noVBand:
						noVBandValue = ST_OnOff.Parse( attribute.Value );

						break;
					case val:
						// val is kept as the raw attribute text with no parsing or validation.
						valValue = attribute.Value;

						break;
				}
			}
		}

			#endregion // ReadTblLookElement

			#region WriteTblLookElement

		/// <summary>
		/// Writes out the "tblLook" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="firstRowValue">A nullable boolean value representing the value of the firstRow attribute to write.</param>
		/// <param name="lastRowValue">A nullable boolean value representing the value of the lastRow attribute to write.</param>
		/// <param name="firstColumnValue">A nullable boolean value representing the value of the firstColumn attribute to write.</param>
		/// <param name="lastColumnValue">A nullable boolean value representing the value of the lastColumn attribute to write.</param>
		/// <param name="noHBandValue">A nullable boolean value representing the value of the noHBand attribute to write.</param>
		/// <param name="noVBandValue">A nullable boolean value representing the value of the noVBand attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblLookElement(
			XmlPartManagerBase partManager,
			bool? firstRowValue,
			bool? lastRowValue,
			bool? firstColumnValue,
			bool? lastColumnValue,
			bool? noHBandValue,
			bool? noVBandValue
		)
		{
			// Local alias used to open tblLook; attributes go out through
			// partManager.XmlWriteManager.
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			string sValue;

			// Write start element tag
			writeManager.WriteStartElement( tblLook, "w" );

			// Write out the optional attributes if they are not null
			if ( firstRowValue.HasValue )
			{
				// Entered whenever firstRowValue has a value, so, unlike the default attribute of
				// style, an explicit false is written as off and only null is left out. For
				// example, true and false both produce a firstRow attribute, and null produces
				// none.
				sValue = ST_OnOff.ToString( (ST_OnOff)firstRowValue.Value );
				partManager.XmlWriteManager.WriteAttribute( firstRow, sValue );
			}

			if ( lastRowValue.HasValue )
			{
				// lastRow follows the same rule: written for true or false and left out only for
				// null.
				sValue = ST_OnOff.ToString( (ST_OnOff)lastRowValue.Value );
				partManager.XmlWriteManager.WriteAttribute( lastRow, sValue );
			}

			if ( firstColumnValue.HasValue )
			{
				// firstColumn is written whenever set, with the bool converted through ST_OnOff.
				sValue = ST_OnOff.ToString( (ST_OnOff)firstColumnValue.Value );
				partManager.XmlWriteManager.WriteAttribute( firstColumn, sValue );
			}

			if ( lastColumnValue.HasValue )
			{
				// lastColumn is written whenever set; attributes come out in this fixed order
				// whatever order they were read in.
				sValue = ST_OnOff.ToString( (ST_OnOff)lastColumnValue.Value );
				partManager.XmlWriteManager.WriteAttribute( lastColumn, sValue );
			}

			if ( noHBandValue.HasValue )
			{
				// noHBand is written whenever set, the same way as the other flags.
				sValue = ST_OnOff.ToString( (ST_OnOff)noHBandValue.Value );
				partManager.XmlWriteManager.WriteAttribute( noHBand, sValue );
			}

			if ( noVBandValue.HasValue )
			{
				// noVBand is the last flag written; no val attribute is written by this method.
				sValue = ST_OnOff.ToString( (ST_OnOff)noVBandValue.Value );
				partManager.XmlWriteManager.WriteAttribute( noVBand, sValue );
			}
		}

			#endregion // WriteTblLookElement

            #region ReadTblOverlapElement

		/// <summary>
		/// Reads the "tblOverlap" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlReadeManager's current element should be the tblOverlap element to read.</param>
		/// <param name="valValue">A <see cref="ST_TblOverlap"/> value representing the value of the val attribute read from the element.</param>
		/// <exception cref="InvalidOperationException">Thrown if the current element does not match the expected element.</exception>
		/// <exception cref="InvalidDataException">Thrown when the value for an attribute is not valid.</exception>
		public static void ReadTblOverlapElement( XmlPartManagerBase partManager, out ST_TblOverlap valValue )
		{
			// Initialize optional attributes
			valValue = ST_TblOverlap.overlap;

			// val was set to overlap above, so a tblOverlap element without val reads as overlap.
			string qualifiedAttributeName;

			// One pass over the attributes; only val changes the result, and unknown names fall
			// through.
			foreach ( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				QualifiedNameInfo qualifiedAttributeNameInfo = attribute.AttributeName;

				// Expressed in this form so it can be changed easily if a different prefix is used
				qualifiedAttributeName = qualifiedAttributeNameInfo.GetStrictQualifiedName( partManager.DocumentManager );

				// This is expressed as a switch statement so that the namespace
				// qualification of the attribute can be checked if it is different from the default
				switch ( qualifiedAttributeName )
				{
					case val:
						// The current value (overlap unless changed) is passed with the text to
						// ParseAttributeEnumValue, the same pattern as suff and tblLayout.
						valValue = ParseAttributeEnumValue<ST_TblOverlap>( attribute.Value, valValue );

						break;
				}
			}
		}

			#endregion // ReadTblOverlapElement

			#region WriteTblOverlapElement

		/// <summary>
		/// Writes out the "tblOverlap" element.
		/// </summary>
		/// <param name="partManager">The <see cref="XmlPartManagerBase"/> whose XmlWriteManager should be used to write.</param>
		/// <param name="valValue">A <see cref="ST_TblOverlap"/> value representing the value of the val attribute to write.</param>
		/// <exception cref="ArgumentException">Can be thrown if there is an invalid value for one of the attributes.</exception>
		/// <exception cref="InvalidOperationException">Can be thrown if the writer is not currently positioned on a valid element to write the attribute to.</exception>
		public static void WriteTblOverlapElement( XmlPartManagerBase partManager, ST_TblOverlap valValue )
		{
			// Local alias for opening tblOverlap; the attribute below is written through
			// partManager.
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			string sValue;

			// Write start element tag
			writeManager.WriteStartElement( tblOverlap, "w" );

			// Write out the attributes if they are not default values
			sValue = GetEnumAttributeString<ST_TblOverlap>( valValue );
			// val is written on every call, even for overlap, with GetEnumAttributeString given
			// only the value.
			partManager.XmlWriteManager.WriteAttribute( val, sValue );
		}

			#endregion // WriteTblOverlapElement
		
		#endregion Methods
    }
}
