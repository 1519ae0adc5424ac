/*
 * Reads the attributes of a word-processing element into out parameters and writes elements with
 * their attributes, with one Read/Write pair per element, through the part manager's read and
 * write managers. Each reader first sets every output to a default. It then scans the current
 * element's attributes and matches each name after GetStrictQualifiedName with the document
 * manager. Unknown names are ignored, and a repeated name overwrites the earlier value. Each
 * writer opens its element with the "w" prefix, adds attributes and writes no end element itself.
 * Many pairs only pass their element name to shared CT_ helpers for on/off, decimal-number and
 * string values, so those elements share one attribute layout.
 */
#region Using directives

using System.Diagnostics;

using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.Serialization;

using ST_Double = Infragistics.Documents.OfficeOpenXml.Core.ST_Double;
using ST_OnOff = Infragistics.Documents.OfficeOpenXml.Core.ST_OnOff;
using ST_String = Infragistics.Documents.OfficeOpenXml.Core.ST_String;
using ST_Lang = Infragistics.Documents.OfficeOpenXml.Core.ST_Lang;
using ST_DecimalNumberOrPercent = Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumberOrPercent;
using ST_UnsignedDecimalNumberOrPercent = Infragistics.Documents.OfficeOpenXml.Core.ST_UnsignedDecimalNumberOrPercent;
using ST_PointMeasure = Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure;
using ST_HexColor = Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor;
using ST_Extension = Infragistics.Documents.OfficeOpenXml.Core.ST_Extension;
using ST_UcharHexNumber = Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber;
#endregion

namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
    internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
    {
		#region WordProcessingMLMain Serialization



		/// <summary>
		/// Strict documents get the element name held by end, and every other conformance level
		/// gets right. Both paths call WriteCT_BorderElement with all ten values passed through
		/// unchanged, so only the element name differs: the same val and sz produce the same
		/// attributes under either name.
		/// </summary>
		public static void WriteEndElement( XmlPartManagerBase partManager, ST_Border valValue, ST_HexColor? colorValue, ST_ThemeColor? themeColorValue, ST_UcharHexNumber? themeTintValue, ST_UcharHexNumber? themeShadeValue, ST_EighthPointMeasure? szValue, ST_PointMeasure? spaceValue, bool? shadowValue, bool? frameValue )
		{

			string	elementName;

			if( partManager.DocumentManager.Conformance == FileConformance.Strict )
				elementName = end;
			else
				elementName = right;

			WriteCT_BorderElement( partManager, elementName, valValue, colorValue, themeColorValue, themeTintValue, themeShadeValue, szValue, spaceValue, shadowValue, frameValue );
		}

		/// <summary>
		/// The defaults are begin, false and false, so a fldChar element with no attributes reads
		/// as a begin marker that is neither locked nor dirty.
		/// </summary>
		public static void ReadFldCharElement( XmlPartManagerBase partManager, out ST_FldCharType fldCharTypeValue, out bool fldLockValue, out bool dirtyValue )
		{

			fldCharTypeValue = ST_FldCharType.begin;
			fldLockValue = false;
			dirtyValue = false;
			foreach( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				switch( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
					case fldCharType:
						// The value held so far goes to the parser as its second argument; that is
						// begin, unless an earlier fldCharType attribute already set it.
						fldCharTypeValue = ParseAttributeEnumValue<ST_FldCharType>( attribute.Value, fldCharTypeValue );
						break;
					case fldLock:
						fldLockValue = (bool)ST_OnOff.Parse( attribute.Value );
						break;
					case dirty:
						dirtyValue = (bool)ST_OnOff.Parse( attribute.Value );
						break;
				}
			}
		}

		/// <summary>
		/// fldCharType is always written. The two flags default to false and are written only when
		/// true, which matches the reader's false default: writing fldLock as false emits nothing,
		/// and reading it back still yields false.
		/// </summary>
		public static void WriteFldCharElement( XmlPartManagerBase partManager, ST_FldCharType fldCharTypeValue, bool fldLockValue = false, bool dirtyValue = false )
		{

			string	attributeValue;

            partManager.XmlWriteManager.WriteStartElement( fldChar, "w" );

			attributeValue = GetEnumAttributeString<ST_FldCharType>( fldCharTypeValue );
			partManager.XmlWriteManager.WriteAttribute( fldCharType, attributeValue );

			if( fldLockValue )
			{
				attributeValue = ST_OnOff.ToString( fldLockValue );
				partManager.XmlWriteManager.WriteAttribute( fldLock, attributeValue );
			}

			if( dirtyValue )
			{
				attributeValue = ST_OnOff.ToString( dirtyValue );
				partManager.XmlWriteManager.WriteAttribute( dirty, attributeValue );
			}
		}

		/// <summary>
		/// Every output starts as null, so null means the attribute was absent. Once an attribute
		/// is found, the nullable always gets a value, even from an enum parse that falls back.
		/// Absent frame settings therefore stay separate from explicit ones, and
		/// WriteFramePrElement omits exactly the null ones.
		/// </summary>
		public static void ReadFramePrElement( XmlPartManagerBase partManager, out ST_DropCap? dropCapValue, out ST_DecimalNumber? linesValue, out ST_TwipsMeasure? wValue, out ST_TwipsMeasure? hValue, out ST_TwipsMeasure? vSpaceValue, out ST_TwipsMeasure? hSpaceValue, out ST_Wrap? wrapValue, out ST_HAnchor? hAnchorValue, out ST_VAnchor? vAnchorValue, out ST_SignedTwipsMeasure? xValue, out ST_XAlign? xAlignValue, out ST_SignedTwipsMeasure? yValue, out ST_YAlign? yAlignValue, out ST_HeightRule? hRuleValue, out bool? anchorLockValue )
		{

			dropCapValue = null;
			linesValue = null;
			wValue = null;
			hValue = null;
			vSpaceValue = null;
			hSpaceValue = null;
			wrapValue = null;
			hAnchorValue = null;
			vAnchorValue = null;
			xValue = null;
			xAlignValue = null;
			yValue = null;
			yAlignValue = null;
			hRuleValue = null;
			anchorLockValue = null;

			foreach( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				switch( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
					case dropCap:
						// Each enum case passes its own enum value as the parser's second
						// argument: none for dropCap and wrap, page for both anchors, left for
						// xAlign, bottom for yAlign and auto for hRule.
						dropCapValue = ParseAttributeEnumValue<ST_DropCap>( attribute.Value, ST_DropCap.none );
						break;
					case lines:
						// The numeric attributes use their type's own Parse: x and y use
						// ST_SignedTwipsMeasure, the sizes and spacings use ST_TwipsMeasure, and
						// lines uses ST_DecimalNumber.
						linesValue = ST_DecimalNumber.Parse( attribute.Value );
						break;
					case w:
						wValue = ST_TwipsMeasure.Parse( attribute.Value );
						break;
					case h:
						hValue = ST_TwipsMeasure.Parse( attribute.Value );
						break;
					case vSpace:
						vSpaceValue = ST_TwipsMeasure.Parse( attribute.Value );
						break;
					case hSpace:
						hSpaceValue = ST_TwipsMeasure.Parse( attribute.Value );
						break;
					case wrap:
						wrapValue = ParseAttributeEnumValue<ST_Wrap>( attribute.Value, ST_Wrap.none );
						break;
					case hAnchor:
						hAnchorValue = ParseAttributeEnumValue<ST_HAnchor>( attribute.Value, ST_HAnchor.page );
						break;
					case vAnchor:
						vAnchorValue = ParseAttributeEnumValue<ST_VAnchor>( attribute.Value, ST_VAnchor.page );
						break;
					case x:
						xValue = ST_SignedTwipsMeasure.Parse( attribute.Value );
						break;
					case xAlign:
						xAlignValue = ParseAttributeEnumValue<ST_XAlign>( attribute.Value, ST_XAlign.left );
						break;
					case y:
						yValue = ST_SignedTwipsMeasure.Parse( attribute.Value );
						break;
					case yAlign:
						yAlignValue = ParseAttributeEnumValue<ST_YAlign>( attribute.Value, ST_YAlign.bottom );
						break;
					case hRule:
						hRuleValue = ParseAttributeEnumValue<ST_HeightRule>( attribute.Value, ST_HeightRule.auto );
						break;
					// This case is qualified with the class name and matches the anchor lock name
					// built from the class's anchor constant; its parsed on/off value becomes
					// anchorLockValue.
					case WordProcessingMLMain.anchor + "Lock":
						anchorLockValue = (bool)ST_OnOff.Parse( attribute.Value );
						break;
				}
			}
		}

		/// <summary>
		/// Only attributes whose arguments have values are written, in a fixed order from dropCap
		/// to the anchor lock. Passing back what ReadFramePrElement returned therefore reproduces
		/// only the attributes that were present. For example, a frame with just dropCap and lines
		/// set writes exactly those two attributes.
		/// </summary>
		public static void WriteFramePrElement( XmlPartManagerBase partManager, ST_DropCap? dropCapValue, ST_DecimalNumber? linesValue, ST_TwipsMeasure? wValue, ST_TwipsMeasure? hValue, ST_TwipsMeasure? vSpaceValue, ST_TwipsMeasure? hSpaceValue, ST_Wrap? wrapValue, ST_HAnchor? hAnchorValue, ST_VAnchor? vAnchorValue, ST_SignedTwipsMeasure? xValue, ST_XAlign? xAlignValue, ST_SignedTwipsMeasure? yValue, ST_YAlign? yAlignValue, ST_HeightRule? hRuleValue, bool? anchorLockValue )
		{

			string	attributeValue;

            partManager.XmlWriteManager.WriteStartElement( framePr, "w" );

			if( dropCapValue.HasValue )
			{
				// Each enum is unwrapped from its nullable with a cast and then turned into
				// attribute text by GetEnumAttributeString.
				attributeValue = GetEnumAttributeString<ST_DropCap>( (ST_DropCap)dropCapValue );
				partManager.XmlWriteManager.WriteAttribute( dropCap, attributeValue );
			}

			// The null comparison tests the same thing as HasValue on the other nullable
			// parameters.
			if( linesValue != null )
			{
				attributeValue = linesValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( lines, attributeValue );
			}

			if( wValue.HasValue )
			{
				// ToString is called on the nullable only once it has a value, so the text is the
				// measure's own string form.
				attributeValue = wValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( w, attributeValue );
			}

			if( hValue.HasValue )
			{
				attributeValue = hValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( h, attributeValue );
			}

			if( vSpaceValue.HasValue )
			{
				attributeValue = vSpaceValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( vSpace, attributeValue );
			}

			if( hSpaceValue.HasValue )
			{
				attributeValue = hSpaceValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( hSpace, attributeValue );
			}

			if( wrapValue.HasValue )
			{
				attributeValue = GetEnumAttributeString<ST_Wrap>( (ST_Wrap)wrapValue );
				partManager.XmlWriteManager.WriteAttribute( wrap, attributeValue );
			}

			if( hAnchorValue.HasValue )
			{
				attributeValue = GetEnumAttributeString<ST_HAnchor>( (ST_HAnchor)hAnchorValue );
				partManager.XmlWriteManager.WriteAttribute( hAnchor, attributeValue );
			}

			if( vAnchorValue.HasValue )
			{
				attributeValue = GetEnumAttributeString<ST_VAnchor>( (ST_VAnchor)vAnchorValue );
				partManager.XmlWriteManager.WriteAttribute( vAnchor, attributeValue );
			}

			if( xValue.HasValue )
			{
				attributeValue = xValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( x, attributeValue );
			}

			if( xAlignValue.HasValue )
			{
				attributeValue = GetEnumAttributeString<ST_XAlign>( (ST_XAlign)xAlignValue );
				partManager.XmlWriteManager.WriteAttribute( xAlign, attributeValue );
			}

			if( yValue.HasValue )
			{
				attributeValue = yValue.ToString();
				partManager.XmlWriteManager.WriteAttribute( y, attributeValue );
			}

			if( yAlignValue.HasValue )
			{
				attributeValue = GetEnumAttributeString<ST_YAlign>( (ST_YAlign)yAlignValue );
				partManager.XmlWriteManager.WriteAttribute( yAlign, attributeValue );
			}

			if( hRuleValue.HasValue )
			{
				attributeValue = GetEnumAttributeString<ST_HeightRule>( (ST_HeightRule)hRuleValue );
				partManager.XmlWriteManager.WriteAttribute( hRule, attributeValue );
			}

			if( anchorLockValue.HasValue )
			{
				attributeValue = ST_OnOff.ToString( (bool)anchorLockValue );
				partManager.XmlWriteManager.WriteAttribute( WordProcessingMLMain.anchor + "Lock", attributeValue );
			}
		}

		/// <summary>
		/// Delegates to the shared decimal-number reader with the gridAfter element name;
		/// gridBefore, gridSpan and ilvl use the same helper and differ only in that name.
		/// </summary>
		public static void ReadGridAfterElement( XmlPartManagerBase partManager, out ST_DecimalNumber valValue )
		{

			ReadCT_DecimalNumberElement( partManager, gridAfter, out valValue );
		}

		public static void WriteGridAfterElement( XmlPartManagerBase partManager, ST_DecimalNumber valValue )
		{

			WriteCT_DecimalNumberElement( partManager, gridAfter, valValue );
		}

		public static void ReadGridBeforeElement( XmlPartManagerBase partManager, out ST_DecimalNumber valValue )
		{

			ReadCT_DecimalNumberElement( partManager, gridBefore, out valValue );
		}

		public static void WriteGridBeforeElement( XmlPartManagerBase partManager, ST_DecimalNumber valValue )
		{

			WriteCT_DecimalNumberElement( partManager, gridBefore, valValue );
		}

		public static void ReadGridColElement( XmlPartManagerBase partManager, out ST_TwipsMeasure wValue )
		{

			// When the current element has no w attribute, the width stays
			// default(ST_TwipsMeasure), so a missing width looks the same as an explicit default
			// value.
			wValue = default( ST_TwipsMeasure );
			foreach( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				switch( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
					case w:
						wValue = ST_TwipsMeasure.Parse( attribute.Value );
						break;
				}
			}
		}

		/// <summary>
		/// Unlike the framePr attributes, the width is not optional here, and w is always written.
		/// </summary>
		public static void WriteGridColElement( XmlPartManagerBase partManager, ST_TwipsMeasure wValue )
		{

			string	attributeValue;

            partManager.XmlWriteManager.WriteStartElement( gridCol, "w" );

			attributeValue = wValue.ToString();
			partManager.XmlWriteManager.WriteAttribute( w, attributeValue );
		}

		public static void ReadGridSpanElement( XmlPartManagerBase partManager, out ST_DecimalNumber valValue )
		{

			ReadCT_DecimalNumberElement( partManager, gridSpan, out valValue );
		}

		public static void WriteGridSpanElement( XmlPartManagerBase partManager, ST_DecimalNumber valValue )
		{

			WriteCT_DecimalNumberElement( partManager, gridSpan, valValue );
		}

		/// <summary>
		/// header follows the same pattern as the grid elements and passes its element name to the
		/// shared CT_String helpers.
		/// </summary>
		public static void ReadHeaderElement( XmlPartManagerBase partManager, out string valValue )
		{

			ReadCT_StringElement( partManager, header, out valValue );
		}

		public static void WriteHeaderElement( XmlPartManagerBase partManager, string valValue )
		{

			WriteCT_StringElement( partManager, header, valValue );
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are compiled only in builds
		/// that define DEBUG, and it has no outputs.
		/// </summary>
		[ Conditional( "DEBUG" ) ]
		public static void ReadHeadersElement( XmlPartManagerBase partManager )
		{

			foreach( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				switch( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
				}
			}
		}

		/// <summary>
		/// Writes only the opening headers element, with no attributes or content.
		/// </summary>
		public static void WriteHeadersElement( XmlPartManagerBase partManager )
		{

            partManager.XmlWriteManager.WriteStartElement( headers, "w" );
		}

		/// <summary>
		/// hidden, hideMark, iCs, i and imprint each map to a single on/off value through the
		/// shared CT_OnOff helpers, under their own element names.
		/// </summary>
		public static void ReadHiddenElement( XmlPartManagerBase partManager, out bool valValue )
		{

			ReadCT_OnOffElement( partManager, hidden, out valValue );
		}

		public static void WriteHiddenElement( XmlPartManagerBase partManager, bool valValue )
		{

			WriteCT_OnOffElement( partManager, hidden, valValue );
		}

		public static void ReadHideMarkElement( XmlPartManagerBase partManager, out bool valValue )
		{

			ReadCT_OnOffElement( partManager, hideMark, out valValue );
		}

		public static void WriteHideMarkElement( XmlPartManagerBase partManager, bool valValue )
		{

			WriteCT_OnOffElement( partManager, hideMark, valValue );
		}

		public static void ReadHighlightElement( XmlPartManagerBase partManager, out ST_HighlightColor valValue )
		{

			// An element without a val attribute reads as none. A present val passes none, or the
			// value an earlier val produced, as the parser's second argument.
			valValue = ST_HighlightColor.none;
			foreach( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				switch( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
					case val:
						valValue = ParseAttributeEnumValue<ST_HighlightColor>( attribute.Value, valValue );
						break;
				}
			}
		}

		public static void WriteHighlightElement( XmlPartManagerBase partManager, ST_HighlightColor valValue )
		{

			string	attributeValue;

            // val is always written, including for none, so the writer always emits the attribute
            // the reader looks for.
            partManager.XmlWriteManager.WriteStartElement( highlight, "w" );

			attributeValue = GetEnumAttributeString<ST_HighlightColor>( valValue );
			partManager.XmlWriteManager.WriteAttribute( val, attributeValue );
		}

		/// <summary>
		/// The string outputs default to null and history defaults to false, so an absent attribute
		/// can be told apart from an empty one only for the strings. The last case matches the
		/// relationship id attribute by its full namespace-qualified name instead of a class
		/// constant and keeps the raw attribute text.
		/// </summary>
		public static void ReadHyperlinkElement( XmlPartManagerBase partManager, out string tgtFrameValue, out string tooltipValue, out string docLocationValue, out bool historyValue, out string anchorValue, out string idValue )
		{

			tgtFrameValue = null;
			tooltipValue = null;
			docLocationValue = null;
			historyValue = false;
			anchorValue = null;
			idValue = null;

			foreach( AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes )
			{
				switch( attribute.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) )
				{
					case tgtFrame:
						tgtFrameValue = attribute.Value;
						break;
					case tooltip:
						tooltipValue = attribute.Value;
						break;
					case docLocation:
						docLocationValue = attribute.Value;
						break;
					case history:
						historyValue = (bool)ST_OnOff.Parse( attribute.Value );
						break;
					case anchor:
						anchorValue = attribute.Value;
						break;
					case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
						idValue = attribute.Value;
						break;
				}
			}
		}

		/// <summary>
		/// history is written only when true, like the fldChar flags. The five string attributes
		/// are passed to WriteAttribute on every call with no null check here, so WriteAttribute's
		/// handling of null decides whether an absent attribute stays absent on output.
		/// </summary>
		public static void WriteHyperlinkElement( XmlPartManagerBase partManager, string tgtFrameValue, string tooltipValue, string docLocationValue, bool historyValue, string anchorValue, string idValue )
		{

			string	attributeValue;

            partManager.XmlWriteManager.WriteStartElement( hyperlink, "w" );

			attributeValue = tgtFrameValue;
			partManager.XmlWriteManager.WriteAttribute( tgtFrame, attributeValue );

			attributeValue = tooltipValue;
			partManager.XmlWriteManager.WriteAttribute( tooltip, attributeValue );

			attributeValue = docLocationValue;
			partManager.XmlWriteManager.WriteAttribute( docLocation, attributeValue );

			if( historyValue )
			{
				attributeValue = ST_OnOff.ToString( historyValue );
				partManager.XmlWriteManager.WriteAttribute( history, attributeValue );
			}

			attributeValue = anchorValue;
			partManager.XmlWriteManager.WriteAttribute( anchor, attributeValue );

			attributeValue = idValue;
			// The relationship id is written under the same full name the reader matches, so an id
			// read from a hyperlink is written back under the same attribute.
			partManager.XmlWriteManager.WriteAttribute( "http://purl.oclc.org/ooxml/officeDocument/relationships/id", attributeValue );
		}

		public static void ReadICsElement( XmlPartManagerBase partManager, out bool valValue )
		{

			ReadCT_OnOffElement( partManager, iCs, out valValue );
		}

		public static void WriteICsElement( XmlPartManagerBase partManager, bool valValue )
		{

			WriteCT_OnOffElement( partManager, iCs, valValue );
		}

		public static void ReadIElement( XmlPartManagerBase partManager, out bool valValue )
		{

			ReadCT_OnOffElement( partManager, i, out valValue );
		}

		public static void WriteIElement( XmlPartManagerBase partManager, bool valValue )
		{

			WriteCT_OnOffElement( partManager, i, valValue );
		}

		/// <summary>
		/// ilvl reuses the decimal-number helpers, so its value has the same form as gridSpan and
		/// the other grid counts.
		/// </summary>
		public static void ReadIlvlElement( XmlPartManagerBase partManager, out ST_DecimalNumber valValue )
		{

			ReadCT_DecimalNumberElement( partManager, ilvl, out valValue );
		}

		public static void WriteIlvlElement( XmlPartManagerBase partManager, ST_DecimalNumber valValue )
		{

			WriteCT_DecimalNumberElement( partManager, ilvl, valValue );
		}

		/// <summary>
		/// imprint is another on/off element, handled entirely by the shared CT_OnOff helpers.
		/// </summary>
		public static void ReadImprintElement( XmlPartManagerBase partManager, out bool valValue )
		{

			ReadCT_OnOffElement( partManager, imprint, out valValue );
		}

		public static void WriteImprintElement( XmlPartManagerBase partManager, bool valValue )
		{

			WriteCT_OnOffElement( partManager, imprint, valValue );
		}

		#endregion // WordProcessingMLMain Serialization
	}
}
