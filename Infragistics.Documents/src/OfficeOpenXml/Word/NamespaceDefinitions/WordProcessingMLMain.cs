/*
 * Reads and writes the main-namespace word-processing elements as static helpers on a partial
 * namespace-definition class. Read methods walk the current element's attributes from the part
 * manager's XmlReadManager, resolve each name through the DocumentManager with
 * GetStrictQualifiedName, switch on the known name constants, and parse matches into out
 * parameters; anything absent keeps the default set at the top of the method. Write methods open
 * the element with the "w" prefix through the XmlWriteManager and then add attributes; the methods
 * that write directly never close the element, so the caller must end it after writing any
 * children. Many Read/Write pairs only forward to shared CT_ helpers (on/off, border, table width,
 * string) with their own element-name constant, so their parsing and output rules live in those
 * helpers.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Word.PartManagers;


namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
	internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
	{
		#region Methods

		#region Public Methods

		#region Static

		#region WriteBackgroundElement

		/// <summary>
		/// Opens a background element and adds each colour attribute only when its argument has a
		/// value, in the fixed order color, themeColor, themeTint, themeShade; with every argument
		/// left at null the element is written with no attributes. The element stays open for the
		/// caller to fill and close.
		/// </summary>
		public static void WriteBackgroundElement(XmlPartManagerBase partManager,
			ST_HexColor? colorValue = null,
			ST_ThemeColor? themeColorValue = null,
			ST_UcharHexNumber? themeTintValue = null,
			ST_UcharHexNumber? themeShadeValue = null)
		{
			string attributeValue;

			XmlWriteManager writeManager = partManager.XmlWriteManager;

			writeManager.WriteStartElement(background, "w");

			if (colorValue.HasValue)
			{
				attributeValue = colorValue.Value.ToString();

				partManager.XmlWriteManager.WriteAttribute(color, attributeValue);
			}

			// Theme colour goes through GetEnumAttributeString rather than ToString, unlike the
			// other three values, which are written with their own ToString.
			if (themeColorValue.HasValue)
			{
				attributeValue = GetEnumAttributeString(themeColorValue.Value);

				partManager.XmlWriteManager.WriteAttribute(themeColor, attributeValue);
			}

			// On a nullable struct, comparing with null is the same test as HasValue, so this and
			// the next check behave exactly like the two above.
			if (themeTintValue != null)
			{
				attributeValue = themeTintValue.Value.ToString();

				partManager.XmlWriteManager.WriteAttribute(themeTint, attributeValue);
			}

			if (themeShadeValue != null)
			{
				attributeValue = themeShadeValue.Value.ToString();

				partManager.XmlWriteManager.WriteAttribute(themeShade, attributeValue);
			}
		}

		#endregion  // WriteBackgroundElement

		#region ReadBasedOnElement

		/// <summary>
		/// The result is whatever ReadCT_StringElement produces for the basedOn name.
		/// </summary>
		public static void ReadBasedOnElement(XmlPartManagerBase partManager, out string valValue)
		{
			ReadCT_StringElement(partManager, basedOn, out valValue);
		}

		#endregion // ReadBasedOnElement


		#region WriteBasedOnElement

		/// <summary>
		/// Output comes entirely from WriteCT_StringElement with the basedOn name.
		/// </summary>
		public static void WriteBasedOnElement(XmlPartManagerBase partManager,
			string valValue)
		{
			WriteCT_StringElement(partManager, basedOn, valValue);
		}

		#endregion  // WriteBasedOnElement

		#region ReadBdrElement

		/// <summary>
		/// All nine out values are filled by ReadCT_BorderElement; the Bdr, Between, Bottom and End
		/// border readers differ only in the element-name constant they pass.
		/// </summary>
		public static void ReadBdrElement(XmlPartManagerBase partManager,
			out ST_Border valValue,
			out ST_HexColor? colorValue,
			out ST_ThemeColor? themeColorValue,
			out ST_UcharHexNumber? themeTintValue,
			out ST_UcharHexNumber? themeShadeValue,
			out ST_EighthPointMeasure? szValue,
			out ST_PointMeasure? spaceValue,
			out bool? shadowValue,
			out bool? frameValue)
		{
			ReadCT_BorderElement(partManager, bdr,
				out valValue,
				out colorValue,
				out themeColorValue,
				out themeTintValue,
				out themeShadeValue,
				out szValue,
				out spaceValue,
				out shadowValue,
				out frameValue);
		}

		#endregion // ReadBdrElement

		#region WriteBdrElement

		/// <summary>
		/// Forwards every border value unchanged; which attributes appear is decided by
		/// WriteCT_BorderElement.
		/// </summary>
		public static void WriteBdrElement(XmlPartManagerBase partManager,
			ST_Border valValue,
			ST_HexColor? colorValue,
			ST_ThemeColor? themeColorValue,
			ST_UcharHexNumber? themeTintValue,
			ST_UcharHexNumber? themeShadeValue,
			ST_EighthPointMeasure? szValue,
			ST_PointMeasure? spaceValue,
			bool? shadowValue,
			bool? frameValue)
		{
			WriteCT_BorderElement(partManager, bdr, valValue, colorValue, themeColorValue,
				themeTintValue, themeShadeValue, szValue, spaceValue, shadowValue, frameValue);
		}

		#endregion // WriteBdrElement

		#region ReadBCsElement

		/// <summary>
		/// On/off elements such as bCs, b, bidi, caps, cs and emboss all share ReadCT_OnOffElement,
		/// so a single bool is all each read yields.
		/// </summary>
		public static void ReadBCsElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, bCs, out valValue);
		}

		#endregion // ReadBCsElement

		#region WriteBCsElement

		public static void WriteBCsElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, bCs, valValue);
		}

		#endregion // WriteBCsElement

		#region ReadBElement

		/// <summary>
		/// Same on/off helper as bCs, but keyed by the b constant, so the two are told apart only
		/// by element name.
		/// </summary>
		public static void ReadBElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, b, out valValue);
		}

		#endregion // ReadBElement

		#region WriteBElement

		public static void WriteBElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, b, valValue);
		}

		#endregion // WriteBElement

		#region ReadBetweenElement

		public static void ReadBetweenElement(XmlPartManagerBase partManager,
			out ST_Border valValue,
			out ST_HexColor? colorValue,
			out ST_ThemeColor? themeColorValue,
			out ST_UcharHexNumber? themeTintValue,
			out ST_UcharHexNumber? themeShadeValue,
			out ST_EighthPointMeasure? szValue,
			out ST_PointMeasure? spaceValue,
			out bool? shadowValue,
			out bool? frameValue)
		{
			ReadCT_BorderElement(partManager, between,
				out valValue,
				out colorValue,
				out themeColorValue,
				out themeTintValue,
				out themeShadeValue,
				out szValue,
				out spaceValue,
				out shadowValue,
				out frameValue);
		}

		#endregion // ReadBetweenElement

		#region WriteBetweenElement

		public static void WriteBetweenElement(XmlPartManagerBase partManager,
			ST_Border valValue,
			ST_HexColor? colorValue,
			ST_ThemeColor? themeColorValue,
			ST_UcharHexNumber? themeTintValue,
			ST_UcharHexNumber? themeShadeValue,
			ST_EighthPointMeasure? szValue,
			ST_PointMeasure? spaceValue,
			bool? shadowValue,
			bool? frameValue)
		{
			WriteCT_BorderElement(partManager, between, valValue, colorValue, themeColorValue,
				themeTintValue, themeShadeValue, szValue, spaceValue, shadowValue, frameValue);
		}

		#endregion // WriteBetweenElement

		#region ReadBidiElement

		/// <summary>
		/// The element name passed is bidi; ReadBidiVisualElement uses the separate bidiVisual
		/// constant.
		/// </summary>
		public static void ReadBidiElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, bidi, out valValue);
		}

		#endregion // ReadBidiElement

		#region WriteBidiElement

		public static void WriteBidiElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, bidi, valValue);
		}

		#endregion // WriteBidiElement

		#region ReadBidiVisualElement

		public static void ReadBidiVisualElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, bidiVisual, out valValue);
		}

		#endregion // ReadBidiVisualElement

		#region WriteBidVisualElement

		/// <summary>
		/// Writes bidiVisual even though the method name lacks the "i"; callers must use this exact
		/// name to pair with ReadBidiVisualElement.
		/// </summary>
		public static void WriteBidVisualElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, bidiVisual, valValue);
		}

		#endregion // WriteBidVisualElement

		#region ReadBodyElement

		/// <summary>
		/// Conditional("DEBUG") removes every call to this method from builds compiled without the
		/// DEBUG symbol. Even when compiled in, it only resolves each attribute name and discards
		/// the result, so it reads no values and changes no state.
		/// </summary>
		[Conditional("DEBUG")]
		public static void ReadBodyElement(XmlPartManagerBase partManager)
		{
			#region Test

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				attributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}

			#endregion	// Test
		}

		#endregion // ReadBodyElement

		#region WriteBodyElement

		/// <summary>
		/// Only opens the body element; it carries no attributes, and the caller writes the body's
		/// children and then closes it.
		/// </summary>
		public static void WriteBodyElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(body, "w");
		}

		#endregion // WriteBodyElement

		#region ReadBottomElement

		/// <summary>
		/// This overload reads bottom as a table-width element; the border overload below shares
		/// the name and is chosen by the types of the out arguments. The element name is always
		/// verified here, since true is passed.
		/// </summary>
		public static void ReadBottomElement(XmlPartManagerBase partManager,
			out ST_MeasurementOrPercent wValue,
			out ST_TblWidth typeValue)
		{
			ReadCT_TblWidthElement(partManager, bottom, out wValue, out typeValue, true);
		}

		#endregion // ReadBottomElement

		#region WriteBottomElement

		/// <summary>
		/// Table-width overload of the bottom writer, selected by the ST_MeasurementOrPercent and
		/// ST_TblWidth argument types.
		/// </summary>
		public static void WriteBottomElement(XmlPartManagerBase partManager,
			ST_MeasurementOrPercent wValue,
			ST_TblWidth typeValue)
		{
			WriteCT_TblWidthElement(partManager, bottom, wValue, typeValue);
		}

		#endregion // WriteBottomElement

		#region ReadBottomElement

		/// <summary>
		/// Border overload of the bottom reader; its out parameter list matches ReadBdrElement
		/// exactly, only the element name differs.
		/// </summary>
		public static void ReadBottomElement(XmlPartManagerBase partManager,
			out ST_Border valValue,
			out ST_HexColor? colorValue,
			out ST_ThemeColor? themeColorValue,
			out ST_UcharHexNumber? themeTintValue,
			out ST_UcharHexNumber? themeShadeValue,
			out ST_EighthPointMeasure? szValue,
			out ST_PointMeasure? spaceValue,
			out bool? shadowValue,
			out bool? frameValue)
		{
			ReadCT_BorderElement(partManager, bottom,
				out valValue,
				out colorValue,
				out themeColorValue,
				out themeTintValue,
				out themeShadeValue,
				out szValue,
				out spaceValue,
				out shadowValue,
				out frameValue);
		}

		#endregion // ReadBottomElement

		#region WriteBottomElement

		public static void WriteBottomElement(XmlPartManagerBase partManager,
			ST_Border valValue,
			ST_HexColor? colorValue,
			ST_ThemeColor? themeColorValue,
			ST_UcharHexNumber? themeTintValue,
			ST_UcharHexNumber? themeShadeValue,
			ST_EighthPointMeasure? szValue,
			ST_PointMeasure? spaceValue,
			bool? shadowValue,
			bool? frameValue)
		{
			WriteCT_BorderElement(partManager, bottom, valValue, colorValue, themeColorValue,
				themeTintValue, themeShadeValue, szValue, spaceValue, shadowValue, frameValue);
		}

		#endregion // WriteBottomElement

		#region ReadBrElement

		/// <summary>
		/// Starts from textWrapping and none so that a br with no type or clear attribute still
		/// yields usable values.
		/// </summary>
		public static void ReadBrElement(XmlPartManagerBase partManager,
			out ST_BrType typeValue,
			out ST_BrClear clearValue)
		{
			#region Output Variable Initialization

			// Initialize the out parameters to their defaults.
			typeValue = ST_BrType.textWrapping;
			clearValue = ST_BrClear.none;

			#endregion // Output Variable Initialization

			#region Read Attributes

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				switch (attributeName.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case type:
						// The current value is handed to ParseAttributeEnumValue as its second
						// argument, so the parse has the default to fall back on.
						typeValue = ParseAttributeEnumValue<ST_BrType>(attributeValue.Value, typeValue);
						break;
					case clear:
						clearValue = ParseAttributeEnumValue<ST_BrClear>(attributeValue.Value, clearValue);
						break;
					// Names matching neither constant fall through here and are ignored. If a name
					// were seen twice, the later value would overwrite the earlier one.
					default:
						break;
				}
			} 
			#endregion // Read Attributes
		}

		#endregion // ReadBrElement

		#region WriteBrElement

		/// <summary>
		/// Unlike the colour writers, both attributes are always passed to WriteAttribute, whatever
		/// their values.
		/// </summary>
		public static void WriteBrElement(XmlPartManagerBase partManager,
			ST_BrType typeValue,
			ST_BrClear clearValue)
		{
			string attributeValue;

			partManager.XmlWriteManager.WriteStartElement(br, "w");

			// GetEnumAttributeString is given the same defaults ReadBrElement starts from,
			// textWrapping and none, keeping the reader and writer in step.
			attributeValue = GetEnumAttributeString(typeValue, ST_BrType.textWrapping, false);

			partManager.XmlWriteManager.WriteAttribute(type, attributeValue);

			attributeValue = GetEnumAttributeString(clearValue, ST_BrClear.none, false);

			partManager.XmlWriteManager.WriteAttribute(clear, attributeValue);
		}

		#endregion // WriteBrElement

		#region ReadCantSplitElement

		public static void ReadCantSplitElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, cantSplit, out valValue);
		}

		#endregion // ReadCantSplitElement

		#region WriteCantSplitElement

		public static void WriteCantSplitElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, cantSplit, valValue);
		}

		#endregion // WriteCantSplitElement

		#region ReadCapsElement

		public static void ReadCapsElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, caps, out valValue);
		}

		#endregion // ReadCapsElement

		#region WriteCapsElement

		public static void WriteCapsElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, caps, valValue);
		}

		#endregion // WriteCapsElement

		#region ReadColorElement

		/// <summary>
		/// Every out value starts as null, so after the loop the caller can tell an attribute that
		/// was absent from one that was present. For example, an element carrying only val leaves
		/// themeColorValue, themeTintValue and themeShadeValue null and sets valValue from
		/// ST_HexColor.Parse.
		/// </summary>
		public static void ReadColorElement(XmlPartManagerBase partManager,
			out ST_HexColor? valValue,
			out ST_ThemeColor? themeColorValue,
			out ST_UcharHexNumber? themeTintValue,
			out ST_UcharHexNumber? themeShadeValue)
		{
			#region Output Variable Initialization

			// Initialize the out parameters to their defaults.
			valValue = null;
			themeColorValue = null;
			themeTintValue = null;
			themeShadeValue = null;

			#endregion // Output Variable Initialization

			#region Read Attributes

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				switch (attributeName.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val:
						valValue = ST_HexColor.Parse(attributeValue.Value);
						break;
					case themeColor:
						// The fallback passed here is ST_ThemeColor.none rather than the current
						// out value, because that value is a nullable that starts as null and
						// cannot serve as an ST_ThemeColor fallback.
						themeColorValue = ParseAttributeEnumValue<ST_ThemeColor>(attributeValue.Value, ST_ThemeColor.none);
						break;
					case themeTint:
						themeTintValue = ST_UcharHexNumber.Parse(attributeValue.Value);
						break;
					case themeShade:
						themeShadeValue = ST_UcharHexNumber.Parse(attributeValue.Value);
						break;
					default:
						break;
				}
			}

			#endregion // Read Attributes
		}

		#endregion // ReadColorElement

		#region WriteColorElement

		/// <summary>
		/// Writes the colour element with the same optional-attribute rule as
		/// WriteBackgroundElement: each attribute appears only when its argument has a value.
		/// </summary>
		public static void WriteColorElement(XmlPartManagerBase partManager, ST_HexColor? valValue, ST_ThemeColor? themeColorValue, ST_UcharHexNumber? themeTintValue, ST_UcharHexNumber? themeShadeValue)
		{
			string attributeValue;
			partManager.XmlWriteManager.WriteStartElement(color, "w");

			if (valValue.HasValue)
			{
				// ToString is called on the nullable itself; when HasValue is true,
				// Nullable<T>.ToString returns the wrapped value's ToString, so the text matches
				// what WriteBackgroundElement writes.
				attributeValue = valValue.ToString();

				partManager.XmlWriteManager.WriteAttribute(val, attributeValue);
			}

			if (themeColorValue.HasValue)
			{
				// Inside the HasValue check GetValueOrDefault returns the same value as Value.
				attributeValue = GetEnumAttributeString(themeColorValue.GetValueOrDefault()); 

				partManager.XmlWriteManager.WriteAttribute(themeColor, attributeValue);
			}

			if (themeTintValue != null)
			{
				attributeValue = themeTintValue.ToString();

				partManager.XmlWriteManager.WriteAttribute(themeTint, attributeValue);
			}

			if (themeShadeValue != null)
			{
				attributeValue = themeShadeValue.ToString();

				partManager.XmlWriteManager.WriteAttribute(themeShade, attributeValue);
			}
		}

		#endregion // WriteColorElement

		#region ReadContextualSpacingElement

		public static void ReadContextualSpacingElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, contextualSpacing, out valValue);
		}

		#endregion // ReadContextualSpacingElement

		#region WriteContextualSpacingElement

		public static void WriteContextualSpacingElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, contextualSpacing, valValue);
		}

		#endregion // WriteContextualSpacingElement

		#region ReadCsElement

		public static void ReadCsElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, cs, out valValue);
		}

		#endregion // ReadCsElement

		#region WriteCsElement

		public static void WriteCsElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, cs, valValue);
		}

		#endregion // WriteCsElement

		#region ReadDefaultTabStopElement

		/// <summary>
		/// If the element has no val attribute the result is default(ST_TwipsMeasure), and the
		/// caller cannot tell that apart from a parsed value equal to it.
		/// </summary>
		public static void ReadDefaultTabStopElement(XmlPartManagerBase partManager,
			out ST_TwipsMeasure valValue)
		{
			// Initialize the out parameters.
			valValue = default(ST_TwipsMeasure);

			#region Read Attributes

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				switch (attributeName.GetStrictQualifiedName(partManager.DocumentManager))
				{
					// Only val is recognised; any other attribute is skipped.
					case val:
						valValue = ST_TwipsMeasure.Parse(attributeValue.Value);
						break;
					default:
						break;
				}
			}
			#endregion // Read Attributes
		}

		#endregion // ReadDefaultTabStopElement

		#region WriteDefaultTabStopElement

		/// <summary>
		/// val is always written, even when valValue is the default the reader uses for a missing
		/// attribute.
		/// </summary>
		public static void WriteDefaultTabStopElement(XmlPartManagerBase partManager,
			ST_TwipsMeasure valValue)
		{
			string attributeValue;
			partManager.XmlWriteManager.WriteStartElement(defaultTabStop, "w");

			attributeValue = valValue.ToString();

			partManager.XmlWriteManager.WriteAttribute(val, attributeValue);
		}

		#endregion // WriteDefaultTabStopElement

		#region ReadDocDefaultsElement

		/// <summary>
		/// Same DEBUG-only name walk as ReadBodyElement; in other builds calls to it vanish and it
		/// yields nothing.
		/// </summary>
		[Conditional("DEBUG")]
		public static void ReadDocDefaultsElement(XmlPartManagerBase partManager)
		{
			#region Test

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				attributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}

			#endregion	// Test
		}

		#endregion // ReadDocDefaultsElement

		#region WriteDocDefaultsElement

		/// <summary>
		/// Opens docDefaults with no attributes; its children and the closing tag are up to the
		/// caller.
		/// </summary>
		public static void WriteDocDefaultsElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(docDefaults, "w");
		}

		#endregion // WriteDocDefaultsElement

		#region ReadEmbossElement

		/// <summary>
		/// emboss on/off element, read through the shared helper like b and caps.
		/// </summary>
		public static void ReadEmbossElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, emboss, out valValue);
		}

		#endregion // ReadEmbossElement

		#region WriteEmbossElement

		public static void WriteEmbossElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, emboss, valValue);
		}

		#endregion // WriteEmbossElement

		#region ReadDocumentElement

		/// <summary>
		/// Starts at transitional so a document root without a conformance attribute is read as
		/// transitional.
		/// </summary>
		public static void ReadDocumentElement(XmlPartManagerBase partManager,
			out ST_ConformanceClass conformanceValue)
		{
			// Initialize the out parameters.
			conformanceValue = ST_ConformanceClass.transitional;

			#region Read Attributes

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				switch (attributeName.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case conformance:
						// A recognised conformance value replaces the default; the default is also
						// passed as the parse fallback.
						conformanceValue = ParseAttributeEnumValue<ST_ConformanceClass>(attributeValue.Value, conformanceValue);
						break;
					default:
						break;
				}
			}

			#endregion // Read Attributes
		}

		#endregion // ReadDocumentElement

		#region WriteDocumentElement

		/// <summary>
		/// Opens the document root and declares its namespaces before any attribute is written, so
		/// every descendant element can use their prefixes.
		/// </summary>
		public static void WriteDocumentElement(XmlPartManagerBase partManager, 
			ST_ConformanceClass conformanceValue = ST_ConformanceClass.transitional)
		{
			partManager.XmlWriteManager.WriteStartElement(document, "w");

			// Declares the main namespace, the relationships namespace and the drawing namespace
			// on the root element, in that order.
			partManager.XmlWriteManager.WriteNamespaceDeclaration(WordProcessingMLMain.Instance, false);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(OfficeDocumentRelationships.Instance, false);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(DrawingMLWordProcessingDrawing.Instance, false);
			// The default(ST_ConformanceClass) argument and false are forwarded as given; the
			// resulting string is then written as the conformance attribute.
			string attributeValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(conformanceValue, default(ST_ConformanceClass), false);

			partManager.XmlWriteManager.WriteAttribute(conformance, attributeValue);
		}

		#endregion // WriteDocumentElement

		#region ReadDrawingElement

		/// <summary>
		/// DEBUG-only like the body and docDefaults readers: it resolves attribute names and
		/// discards them.
		/// </summary>
		[Conditional("DEBUG")]
		public static void ReadDrawingElement(XmlPartManagerBase partManager)
		{
			#region Test

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;

				attributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}

			#endregion	// Test
		}

		#endregion // ReadDrawingElement

		#region WriteDrawingElement

		/// <summary>
		/// Opens drawing with no attributes; the caller writes the drawing's content and closes it.
		/// </summary>
		public static void WriteDrawingElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(drawing, "w");
		}

		#endregion // WriteDrawingElement

		#region ReadDstrikeElement

		public static void ReadDstrikeElement(XmlPartManagerBase partManager, out bool valValue)
		{
			ReadCT_OnOffElement(partManager, dstrike, out valValue);
		}

		#endregion // ReadDstrikeElement

		#region WriteDstrikeElement

		public static void WriteDstrikeElement(XmlPartManagerBase partManager, bool valValue)
		{
			WriteCT_OnOffElement(partManager, dstrike, valValue);
		}

		#endregion // WriteDstrikeElement

		#region ReadEmElement

		/// <summary>
		/// ST_Em.none is the value returned when no val attribute is present.
		/// </summary>
		public static void ReadEmElement(XmlPartManagerBase partManager,
			out ST_Em valValue)
		{
			// Initialize the out parameters.
			valValue = ST_Em.none;

			#region Read Attributes

			foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attributeName = attributeValue.AttributeName;
				
				switch (attributeName.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val:
						// valValue is still none when passed as the fallback, so a failed parse
						// has none to fall back on.
						valValue = ParseAttributeEnumValue<ST_Em>(attributeValue.Value, valValue);
						break;
					default:
						break;
				}
			}

			#endregion // Read Attributes
		}

		#endregion // ReadEmElement

		#region WriteEmElement

		/// <summary>
		/// Always writes val, including when valValue is ST_Em.none.
		/// </summary>
		public static void WriteEmElement(XmlPartManagerBase partManager,
			ST_Em valValue)
		{
			string attributeValue;

			partManager.XmlWriteManager.WriteStartElement(em, "w");

			attributeValue = GetEnumAttributeString(valValue);

			partManager.XmlWriteManager.WriteAttribute(val, attributeValue);
		}

		#endregion // WriteEmElement

		#region ReadEndElement

		/// <summary>
		/// Unlike ReadBottomElement, which always passes true, this lets the caller turn off the
		/// element-name check through verifyElementName.
		/// </summary>
		public static void ReadEndElement(XmlPartManagerBase partManager,
			out ST_MeasurementOrPercent wValue,
			out ST_TblWidth typeValue,
			bool verifyElementName = true)
		{
			ReadCT_TblWidthElement(partManager, end, out wValue, out typeValue, verifyElementName);
		}

		#endregion // ReadEndElement

		#region WriteEndElement

		/// <summary>
		/// Table-width writer keyed by end; the pairing reader is the ReadEndElement overload with
		/// wValue and typeValue.
		/// </summary>
		public static void WriteEndElement(XmlPartManagerBase partManager,
			ST_MeasurementOrPercent wValue,
			ST_TblWidth typeValue)
		{
			WriteCT_TblWidthElement(partManager, end, wValue, typeValue);
		}

		#endregion // WriteEndElement

		#region ReadEndElement

		/// <summary>
		/// Border overload of the end reader; like the table-width version it forwards
		/// verifyElementName, defaulting to true.
		/// </summary>
		public static void ReadEndElement(XmlPartManagerBase partManager,
			out ST_Border valValue,
			out ST_HexColor? colorValue,
			out ST_ThemeColor? themeColorValue,
			out ST_UcharHexNumber? themeTintValue,
			out ST_UcharHexNumber? themeShadeValue,
			out ST_EighthPointMeasure? szValue,
			out ST_PointMeasure? spaceValue,
			out bool? shadowValue,
			out bool? frameValue,
			bool verifyElementName = true)
		{
			ReadCT_BorderElement(partManager, end,
				out valValue,
				out colorValue,
				out themeColorValue,
				out themeTintValue,
				out themeShadeValue,
				out szValue,
				out spaceValue,
				out shadowValue,
				out frameValue, verifyElementName);
		}

		#endregion // ReadEndElement

		#endregion // Static

		#endregion // Public Methods

		#endregion // Methods
	}
}
