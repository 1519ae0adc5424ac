/*
 * Reads and writes WordprocessingML elements for table rows, row height, underline, style
 * visibility in the UI, vertical alignment, cell merging, row widths, text scaling and word
 * wrapping, all through one singleton namespace definition. Each Read method walks the attributes
 * of the element that the part manager's XmlReadManager is on. It turns each attribute name into
 * its strict qualified form, compares it against this class's name constants, and converts
 * matching values into typed out parameters. Each Write method opens the element with the
 * namespace prefix through XmlWriteManager and then writes its attributes, leaving the element
 * open. Many Read and Write pairs hand all the attribute work to shared CT_OnOff, CT_DecimalNumber
 * and CT_TblWidth helpers and pass only the element name.
 */
#pragma warning disable 1591
namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
#pragma warning restore 1591
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Infragistics.Documents.OfficeOpenXml.Word.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

#pragma warning disable 1591
	internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
	{
		#region Methods

		#region Public Static methods




		#region tr

		/// <summary>
		/// Reads the tr element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="rsidRPrValue">Single hexadecimal number where the top two bits are zeroed, which specifies a unique identifier for the set of properties associated with a table row marker.Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		/// <param name="rsidRValue">Single hexadecimal number where the top two bits are zeroed, which specifies the session in which a WordprocessingML author made an insertion of a sequence of content. This value can be used to track revision savings in a document and can also be used in conjunction with the w:rsidRPr attribute on a border property to determine how fragmented an author's addition was. Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		/// <param name="rsidDelValue">Single hexadecimal number where the top two bits are zeroed, which specifies the session in which a table or sequence of content was marked as deleted. Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		/// <param name="rsidTrValue">Single hexadecimal number where the top two bits are zeroed. It specifies the session in which the contents of a table row were last altered. Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		public static void ReadTrElement(XmlPartManagerBase partManager, out ST_LongHexNumber? rsidRPrValue, out ST_LongHexNumber? rsidRValue, out ST_LongHexNumber? rsidDelValue, out ST_LongHexNumber? rsidTrValue)
		{
			// Every out value starts as null, so any rsid attribute that is absent from the
			// element comes back as null instead of a zero number. C# also requires every out
			// parameter to be assigned before the method returns, even when the element has no
			// attributes at all.
			rsidRPrValue = null;
			rsidRValue = null;
			rsidDelValue = null;
			rsidTrValue = null;
			// Only the attributes of the element the reader currently stands on are examined. An
			// element with no attributes simply leaves all four results null.
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				// The name is converted to the strict qualified name for this document, so the
				// case labels need only the strict-form constants whatever conformance class the
				// file was written in.
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				// Attributes that match no case are skipped without error. If the same name
				// appears twice, the later value overwrites the earlier one, because each case
				// just assigns.
				switch (strictQName)
				{
					case rsidRPr:						
						// The four cases differ only in which out parameter receives the parsed
						// ST_LongHexNumber. What happens to malformed text is decided by
						// ST_LongHexNumber.Parse.
						rsidRPrValue = ST_LongHexNumber.Parse(av.Value);
						break;
					case rsidR:						
						rsidRValue = ST_LongHexNumber.Parse(av.Value);
						break;
					case rsidDel:						
						rsidDelValue = ST_LongHexNumber.Parse(av.Value);
						break;
					case rsidTr:						
						rsidTrValue = ST_LongHexNumber.Parse(av.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the tr element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="rsidRPrValue">Single hexadecimal number where the top two bits are zeroed, which specifies a unique identifier for the set of properties associated with a table row marker.Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		/// <param name="rsidRValue">Single hexadecimal number where the top two bits are zeroed, which specifies the session in which a WordprocessingML author made an insertion of a sequence of content. This value can be used to track revision savings in a document and can also be used in conjunction with the w:rsidRPr attribute on a border property to determine how fragmented an author's addition was. Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		/// <param name="rsidDelValue">Single hexadecimal number where the top two bits are zeroed, which specifies the session in which a table or sequence of content was marked as deleted. Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		/// <param name="rsidTrValue">Single hexadecimal number where the top two bits are zeroed. It specifies the session in which the contents of a table row were last altered. Rsids are generated in the WordprocessingML file in order to identify the session where an edit was made. There is no restriction on the order of rsids in a document, but it may be helpful to form an ascending chain across a session to identify edits made after an arbitrary point in a session. Representation of the values of this attribute is described in Section 17.18.47.</param>
		public static void WriteTrElement(XmlPartManagerBase partManager, ST_LongHexNumber? rsidRPrValue = null, ST_LongHexNumber? rsidRValue = null, ST_LongHexNumber? rsidDelValue = null, ST_LongHexNumber? rsidTrValue = null)
		{
			string str;
			// Opens the tr element with this namespace's prefix. Nothing here writes an end tag,
			// so the element stays open for whatever is written next.
			partManager.XmlWriteManager.WriteStartElement(tr, _NamespacePrefix);
			// An attribute is written only when its argument has a value, so passing null omits
			// it; null is the default for all four arguments. Attributes always come out in the
			// fixed order rsidRPr, rsidR, rsidDel, rsidTr, whatever order they were read in.
			if (rsidRPrValue.HasValue)
			{
				// Nullable ToString returns the underlying ST_LongHexNumber's ToString when a
				// value is present, which the HasValue check guarantees here.
				str = rsidRPrValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(rsidRPr, str);
			}
			if (rsidRValue.HasValue)
			{
				str = rsidRValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(rsidR, str);
			}
			if (rsidDelValue.HasValue)
			{
				str = rsidDelValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(rsidDel, str);
			}
			if (rsidTrValue.HasValue)
			{
				str = rsidTrValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(rsidTr, str);
			}
		}

		#endregion // tr

		#region trHeight

		/// <summary>
		/// Reads the trHeight element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies the height that will be used as the row height defined by the parent element. The number of points of row height shall be defined by the equation val / 20.</param>
		/// <param name="hRuleValue">Height Rule Specifies how the row height defined by the row's parent element shall be interpreted.</param>
		public static void ReadTrHeightElement(XmlPartManagerBase partManager, out ST_TwipsMeasure? valValue, out ST_HeightRule? hRuleValue)
		{
			// A missing val or hRule leaves the matching out parameter null, not a default height
			// or rule, so the caller can tell "absent" from "auto".
			valValue = null;
			hRuleValue = null;
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					case val:
						// The height is kept in twips exactly as parsed. By the parameter note, a
						// val of 360 means 360 / 20 = 18 points, but no conversion to points
						// happens here.
						valValue = ST_TwipsMeasure.Parse(av.Value);
						break;
					case hRule:						
						// ST_HeightRule.auto is handed to ParseAttributeEnumValue as its second
						// argument, together with the attribute text.
						hRuleValue = ParseAttributeEnumValue<ST_HeightRule>(av.Value, ST_HeightRule.auto);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the trHeight element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies the height that will be used as the row height defined by the parent element. The number of points of row height shall be defined by the equation val / 20.</param>
		/// <param name="hRuleValue">Height Rule Specifies how the row height defined by the row's parent element shall be interpreted.</param>
		public static void WriteTrHeightElement(XmlPartManagerBase partManager, ST_TwipsMeasure? valValue, ST_HeightRule? hRuleValue)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(trHeight, _NamespacePrefix);
			if (valValue.HasValue)
			{
				// No unit conversion is done on write either; the twips value goes out as
				// ST_TwipsMeasure formats it, so a height read by ReadTrHeightElement is written
				// back in the same units.
				str = valValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(val, str);
			}
			if (hRuleValue.HasValue)
			{
				// HasValue was checked just above, so GetValueOrDefault returns the caller's rule
				// and not the enum's default member.
				str = GetEnumAttributeString(hRuleValue.GetValueOrDefault());
				partManager.XmlWriteManager.WriteAttribute(hRule, str);
			}
		}

		#endregion // trHeight

		#region trPr

		/// <summary>
		/// Reads the trPr element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		[Conditional("DEBUG")]
		public static void ReadTrPrElement(XmlPartManagerBase partManager)
		{
			// The Conditional attribute removes every call to this method from builds compiled
			// without the DEBUG symbol. The method returns nothing and sets no state.
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		/// <summary>
		/// Writes the trPr element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		public static void WriteTrPrElement(XmlPartManagerBase partManager)
		{
			// Writes only the opening trPr tag with the prefix. The element takes no attributes
			// and is left open.
			partManager.XmlWriteManager.WriteStartElement(trPr, _NamespacePrefix);
		}

		#endregion // trPr

		#region u

		/// <summary>
		/// Reads the u element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">This element represents underline formatting and what style it is applied.val (Underline Pattern)Specifies the style of underline applied to the character. This specifies both the types of lines used for the underlines as well as the positioning of those lines.</param>
		/// <param name="colorValue">This attribute specifies the color of the underline.color (Underline Color)Specifies the color that is applied to the underline which is displayed underneath the run content.</param>
		/// <param name="themeColorValue">Specifies the color that shall be applied to the parent element's content.</param>
		/// <param name="themeTintValue">Specifies the color that shall be applied to the parent element's content using a tint. The theme color shall be determined first, and then the tint shall be applied.</param>
		/// <param name="themeShadeValue">Specifies the color that shall be applied to the parent element's content using a shade. The theme color shall be determined first, and then the shade shall be applied.</param>
		public static void ReadUElement(XmlPartManagerBase partManager, out ST_Underline? valValue, out ST_HexColor? colorValue, out ST_ThemeColor? themeColorValue, out ST_UcharHexNumber? themeTintValue, out ST_UcharHexNumber? themeShadeValue)
		{
			// All five underline values start null, so only the attributes actually present on the
			// element come back with values.
			valValue = null;
			colorValue = null;
			themeColorValue = null;
			themeTintValue = null;
			themeShadeValue = null;
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					case val:						
						// The underline pattern and the theme color are both parsed through
						// ParseAttributeEnumValue, and each is given its own enum's none member as
						// the second argument.
						valValue = ParseAttributeEnumValue<ST_Underline>(av.Value, ST_Underline.none);
						break;
					case color:						
						colorValue = ST_HexColor.Parse(av.Value);
						break;
					case themeColor:						
						themeColorValue = ParseAttributeEnumValue<ST_ThemeColor>(av.Value, ST_ThemeColor.none);
						break;
					case themeTint:						
						// Tint and shade share the ST_UcharHexNumber type and differ only in which
						// out parameter they fill.
						themeTintValue = ST_UcharHexNumber.Parse(av.Value);
						break;
					case themeShade:						
						themeShadeValue = ST_UcharHexNumber.Parse(av.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the u element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">This element represents underline formatting and what style it is applied.val (Underline Pattern)Specifies the style of underline applied to the character. This specifies both the types of lines used for the underlines as well as the positioning of those lines.</param>
		/// <param name="colorValue">This attribute specifies the color of the underline.color (Underline Color)Specifies the color that is applied to the underline which is displayed underneath the run content.</param>
		/// <param name="themeColorValue">Specifies the color that shall be applied to the parent element's content.</param>
		/// <param name="themeTintValue">Specifies the color that shall be applied to the parent element's content using a tint. The theme color shall be determined first, and then the tint shall be applied.</param>
		/// <param name="themeShadeValue">Specifies the color that shall be applied to the parent element's content using a shade. The theme color shall be determined first, and then the shade shall be applied.</param>
		public static void WriteUElement(XmlPartManagerBase partManager, ST_Underline? valValue, ST_HexColor? colorValue, ST_ThemeColor? themeColorValue, ST_UcharHexNumber? themeTintValue, ST_UcharHexNumber? themeShadeValue)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(u, _NamespacePrefix);
			// As in WriteTrElement, each attribute is written only when its nullable argument
			// holds a value. The order is fixed: val, color, themeColor, themeTint, themeShade.
			if (valValue.HasValue)
			{
				// valValue.Value passes the ST_Underline itself, so GetEnumAttributeString
				// produces the attribute text for the chosen pattern.
				str = GetEnumAttributeString(valValue.Value);
				partManager.XmlWriteManager.WriteAttribute(val, str);
			}
			if (colorValue.HasValue)
			{
				// The hex color is formatted by ST_HexColor through Nullable ToString, which
				// defers to the wrapped value when one is present.
				str = colorValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(color, str);
			}
			if (themeColorValue.HasValue)
			{
				str = GetEnumAttributeString(themeColorValue);
				partManager.XmlWriteManager.WriteAttribute(themeColor, str);
			}
			if (themeTintValue.HasValue)
			{
				str = themeTintValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(themeTint, str);
			}
			if (themeShadeValue.HasValue)
			{
				str = themeShadeValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(themeShade, str);
			}
		}

		#endregion // u

		#region uiPriority

		/// <summary>
		/// Reads the uiPriority element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Defines a new priority. Orders the items in the Recommended list within the UI. Lower Values are listed ahead of Higher values.</param>
		public static void ReadUIPriorityElement(XmlPartManagerBase partManager, out ST_DecimalNumber valValue)
		{
			// uiPriority has the single-val decimal shape, so the shared CT_DecimalNumber reader
			// does all the attribute work. Only the element name is supplied here.
			ReadCT_DecimalNumberElement(partManager, uiPriority, out valValue);
		}

		/// <summary>
		/// Writes the uiPriority element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Defines a new priority. Orders the items in the Recommended list within the UI. Lower Values are listed ahead of Higher values.</param>
		public static void WriteUIPriorityElement(XmlPartManagerBase partManager, ST_DecimalNumber valValue)
		{
			// Mirrors the reader: the shared CT_DecimalNumber writer emits the uiPriority element
			// with the given number.
			WriteCT_DecimalNumberElement(partManager, uiPriority, valValue);
		}

		#endregion // uiPriority

		#region unhideWhenUsed

		/// <summary>
		/// Reads the unhideWhenUsed element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies whether to unhide a style from the Recommended list in the UI, when it is applied.</param>
		public static void ReadUnhideWhenUsedElement(XmlPartManagerBase partManager, out bool valValue)
		{
			// How the on/off value is parsed, including what an absent val yields, is left to the
			// shared CT_OnOff reader; only the element name is supplied here.
			ReadCT_OnOffElement(partManager, unhideWhenUsed, out valValue);
		}

		/// <summary>
		/// Writes the unhideWhenUsed element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies whether to unhide a style from the Recommended list in the UI, when it is applied.</param>
		public static void WriteUnhideWhenUsedElement(XmlPartManagerBase partManager, bool valValue)
		{
			// The bool goes to the shared CT_OnOff writer under the unhideWhenUsed name.
			WriteCT_OnOffElement(partManager, unhideWhenUsed, valValue);
		}

		#endregion // unhideWhenUsed

		#region vAlign

		/// <summary>
		/// Reads the vAlign element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies the vertical alignment of the content.</param>
		public static void ReadVAlignElement(XmlPartManagerBase partManager, out ST_VerticalJc valValue)
		{
			// center is the result when the element carries no val attribute at all.
			valValue = ST_VerticalJc.center;
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					case val:
						// The current value is passed as the second argument to
						// ParseAttributeEnumValue. That value is still center unless an earlier
						// val attribute on the same element was already read.
						valValue = ParseAttributeEnumValue<ST_VerticalJc>(av.Value, valValue);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the vAlign element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies the vertical alignment of the content.</param>
		public static void WriteVAlignElement(XmlPartManagerBase partManager, ST_VerticalJc valValue)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(vAlign, _NamespacePrefix);
			// val is always written, even for center, because the argument is not nullable and no
			// default value is skipped.
			str = GetEnumAttributeString(valValue);
			partManager.XmlWriteManager.WriteAttribute(val, str);
		}

		#endregion // vAlign

		#region vanish

		/// <summary>
		/// Reads the vanish element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">This element specifies that the contents of this run should be hidden when the document is displayed in normal view. This property ties in with the w:rPr/w:webHidden element in that instance as to give finer granularity to the hidden properties on text when web documents are involved. End User Considerations for Vanishing RunsUsers shall be presented with a graphical method for instantly determining which properties are set on a given piece of text. Not allowing such a visible distinction may cause confusion with data that is generated for web and shared with other users.</param>
		public static void ReadVanishElement(XmlPartManagerBase partManager, out bool valValue)
		{
			// vanish uses the same shared on/off reader as webHidden, widowControl, wordWrap and
			// unhideWhenUsed; only the element name differs.
			ReadCT_OnOffElement(partManager, vanish, out valValue);
		}

		/// <summary>
		/// Writes the vanish element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">This element specifies that the contents of this run should be hidden when the document is displayed in normal view. This property ties in with the w:rPr/w:webHidden element in that instance as to give finer granularity to the hidden properties on text when web documents are involved. End User Considerations for Vanishing RunsUsers shall be presented with a graphical method for instantly determining which properties are set on a given piece of text. Not allowing such a visible distinction may cause confusion with data that is generated for web and shared with other users.</param>
		public static void WriteVanishElement(XmlPartManagerBase partManager, bool valValue)
		{
			// Writes vanish through the shared CT_OnOff writer, exactly as its reader delegates.
			WriteCT_OnOffElement(partManager, vanish, valValue);
		}

		#endregion // vanish

		#region vertAlign

		/// <summary>
		/// Reads the vertAlign element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies the vertical positioning location of the run content in relation to the automatically calculated baseline. This allows the text to be repositioned as subscript or superscript.</param>
		public static void ReadVertAlignElement(XmlPartManagerBase partManager, out ST_VerticalAlignRun valValue)
		{
			// baseline is returned when no val attribute is present, so a bare vertAlign element
			// reads as baseline text.
			valValue = ST_VerticalAlignRun.baseline;
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					case val:
						// As in ReadVAlignElement, the value so far, baseline at the start, goes
						// to ParseAttributeEnumValue as its second argument.
						valValue = ParseAttributeEnumValue<ST_VerticalAlignRun>(av.Value, valValue);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the vertAlign element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies the vertical positioning location of the run content in relation to the automatically calculated baseline. This allows the text to be repositioned as subscript or superscript.</param>
		public static void WriteVertAlignElement(XmlPartManagerBase partManager, ST_VerticalAlignRun valValue)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(vertAlign, _NamespacePrefix);
			// The alignment is always written as a val attribute, baseline included.
			str = GetEnumAttributeString(valValue);
			partManager.XmlWriteManager.WriteAttribute(val, str);
		}

		#endregion // vertAlign

		#region vMerge

		/// <summary>
		/// Reads the vMerge element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">If this element is omitted, its val value is assumed to be continue.</param>
		public static void ReadVMergeElement(XmlPartManagerBase partManager, out ST_Merge valValue)
		{
			// _continue is the starting value, matching the parameter note that an omitted val
			// means continue. continue is a C# keyword, so the enum member is spelled _continue.
			valValue = ST_Merge._continue;
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					case val:
						valValue = ParseAttributeEnumValue<ST_Merge>(av.Value, valValue);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the vMerge element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">If this element is omitted, its val value is assumed to be continue.</param>
		public static void WriteVMergeElement(XmlPartManagerBase partManager, ST_Merge valValue)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(vMerge, _NamespacePrefix);
			// val is written even when it is _continue, the value the reader assumes when val is
			// missing, so the output always states the merge explicitly.
			str = GetEnumAttributeString(valValue);
			partManager.XmlWriteManager.WriteAttribute(val, str);
		}

		#endregion // vMerge

		#region wAfter

		/// <summary>
		/// Reads the wAfter element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="wValue">Specifies the width value.</param>
		/// <param name="typeValue">Specifies the type of the width value.</param>
		public static void ReadWAfterElement(XmlPartManagerBase partManager, out ST_MeasurementOrPercent wValue, out ST_TblWidth typeValue)
		{
			// wAfter and wBefore share the CT_TblWidth reader and differ only in element name.
			// Both pass true as the helper's final argument.
			ReadCT_TblWidthElement(partManager, wAfter, out wValue, out typeValue, true);
		}

		/// <summary>
		/// Writes the wAfter element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="wValue">Specifies the width value.</param>
		/// <param name="typeValue">Specifies the type of the width value.</param>
		public static void WriteWAfterElement(XmlPartManagerBase partManager, ST_MeasurementOrPercent wValue, ST_TblWidth typeValue)
		{
			// Both width values are required, not nullable, and always go to the shared
			// CT_TblWidth writer under the wAfter name.
			WriteCT_TblWidthElement(partManager, wAfter, wValue, typeValue);
		}

		#endregion // wAfter

		#region wBefore

		/// <summary>
		/// Reads the wBefore element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="wValue">Specifies the width value.</param>
		/// <param name="typeValue">Specifies the type of the width value.</param>
		public static void ReadWBeforeElement(XmlPartManagerBase partManager, out ST_MeasurementOrPercent wValue, out ST_TblWidth typeValue)
		{
			// Same shared reader and the same true final argument as ReadWAfterElement, under the
			// wBefore name.
			ReadCT_TblWidthElement(partManager, wBefore, out wValue, out typeValue, true);
		}

		/// <summary>
		/// Writes the wBefore element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="wValue">Specifies the width value.</param>
		/// <param name="typeValue">Specifies the type of the width value.</param>
		public static void WriteWBeforeElement(XmlPartManagerBase partManager, ST_MeasurementOrPercent wValue, ST_TblWidth typeValue)
		{
			// Same shared writer as WriteWAfterElement, under the wBefore name.
			WriteCT_TblWidthElement(partManager, wBefore, wValue, typeValue);
		}

		#endregion // wBefore

		#region webHidden

		/// <summary>
		/// Reads the webHidden element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies whether the run content is hidden when the document is displayed in web page view.</param>
		public static void ReadWebHiddenElement(XmlPartManagerBase partManager, out bool valValue)
		{
			// webHidden delegates to the shared CT_OnOff reader, just as vanish does for normal
			// view.
			ReadCT_OnOffElement(partManager, webHidden, out valValue);
		}

		/// <summary>
		/// Writes the webHidden element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies whether the run content is hidden when the document is displayed in web page view.</param>
		public static void WriteWebHiddenElement(XmlPartManagerBase partManager, bool valValue)
		{
			// Writes webHidden through the shared CT_OnOff writer.
			WriteCT_OnOffElement(partManager, webHidden, valValue);
		}

		#endregion // webHidden

		#region w

		/// <summary>
		/// Reads the w element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="valValue">Specifies the percentage by which the run content is scaled horizontally.</param>
		public static void ReadWElement(XmlPartManagerBase partManager, out ST_TextScale valValue)
		{
			// A default ST_TextScale is returned when the element has no val attribute.
			valValue = new ST_TextScale();
			foreach (AttributeValue av in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo qn = av.AttributeName;
				string strictQName = qn.GetStrictQualifiedName(partManager.DocumentManager);
				switch (strictQName)
				{
					case val:
						// Parsing is given the document's conformance class, so which text form of
						// the scale is accepted follows whether the package is Strict or
						// Transitional.
						valValue = ST_TextScale.Parse(av.Value, partManager.DocumentManager.Conformance);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the w element
		/// </summary>
		/// <param name="partManager">The part manager</param>
		/// <param name="valValue">Specifies the percentage by which the run content is scaled horizontally.</param>
		public static void WriteWElement(XmlPartManagerBase partManager, ST_TextScale valValue)
		{
			string str;
			partManager.XmlWriteManager.WriteStartElement(w, _NamespacePrefix);
			// Formatting uses the same conformance setting as the reader, so the written text
			// takes the form that belongs to this document's conformance class.
			str = valValue.ToString(partManager.DocumentManager.Conformance);
			partManager.XmlWriteManager.WriteAttribute(val, str);
		}

		#endregion // w

		#region widowControl

		/// <summary>
		/// Reads the widowControl element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies whether the first and last lines of the paragraph are kept from appearing alone on a separate page.</param>
		public static void ReadWidowControlElement(XmlPartManagerBase partManager, out bool valValue)
		{
			// widowControl delegates to the shared CT_OnOff reader with only its element name.
			ReadCT_OnOffElement(partManager, widowControl, out valValue);
		}

		/// <summary>
		/// Writes the widowControl element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">Specifies whether the first and last lines of the paragraph are kept from appearing alone on a separate page.</param>
		public static void WriteWidowControlElement(XmlPartManagerBase partManager, bool valValue)
		{
			// Writes widowControl through the shared CT_OnOff writer.
			WriteCT_OnOffElement(partManager, widowControl, valValue);
		}

		#endregion // widowControl

		#region wordWrap

		/// <summary>
		/// Reads the wordWrap element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">If this attribute is omitted, its value is assumed to be true.</param>
		public static void ReadWordWrapElement(XmlPartManagerBase partManager, out bool valValue)
		{
			// The parameter note's rule that an omitted val means true is not applied in this
			// method; the result comes entirely from the shared ReadCT_OnOffElement.
			ReadCT_OnOffElement(partManager, wordWrap, out valValue);
		}

		/// <summary>
		/// Writes the wordWrap element.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="valValue">If this attribute is omitted, its value is assumed to be true.</param>
		public static void WriteWordWrapElement(XmlPartManagerBase partManager, bool valValue)
		{
			// Writes wordWrap through the shared CT_OnOff writer; the bool is passed as given.
			WriteCT_OnOffElement(partManager, wordWrap, valValue);
		}

		#endregion // wordWrap



		#endregion // Public Static methods

		#endregion // Methods

		#region Instance
		/// <summary>
		/// Singleton Instance
		/// </summary>
		public static readonly WordProcessingMLMain Instance = new WordProcessingMLMain();
		#endregion // Instance
	}
#pragma warning restore 1591
}
