using System.Diagnostics;
using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
    internal sealed partial class SpreadsheetMLMain : XmlNamespaceDefinitionBase
    {
        #region Public Methods

        #region WriteHeaderFooterElement



        /// <summary>
        /// Writes a headerFooter element and its children.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="differentOddEvenValue">The differentOddEven property value. It specifies if odd pages 
        /// have different even headers and footers.</param>
        /// <param name="differentFirstValue">The differentFirst property value. It specifies if the first page 
        /// uses different headers and footers.</param>
        /// <param name="scaleWithDocValue">The scaleWithDoc property value. It specifies if header and 
        /// footer text should scale with the document.</param>
        /// <param name="alignWithMarginsValue">The alignWithMargins property value. It specifies if header and 
        /// footer should align with the page margins.</param>
        public static void WriteHeaderFooterElement(XmlPartManagerBase partManager, bool differentOddEvenValue = false, bool differentFirstValue = false, bool scaleWithDocValue = true, bool alignWithMarginsValue = true)
        {
            // Only the start element is written; the caller writes any child header and footer
            // elements and then closes the element.
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.headerFooter);

            // Each attribute is written only when it differs from its default, so a reader that
            // applies the same defaults rebuilds identical values while the output stays minimal.
            // The defaults in this signature must match the reader's.
            if (differentOddEvenValue != false)
            {
                string differentOddEven_Value = ST_OnOff.ToString(differentOddEvenValue);
                partManager.XmlWriteManager.WriteAttribute(differentOddEven_Attribute, differentOddEven_Value);
            }

            if (differentFirstValue != false)
            {
                string differentFirst_Value = ST_OnOff.ToString(differentFirstValue);
                partManager.XmlWriteManager.WriteAttribute(differentFirst_Attribute, differentFirst_Value);
            }

            if (scaleWithDocValue != true)
            {
                string scaleWithDoc_Value = ST_OnOff.ToString(scaleWithDocValue);
                partManager.XmlWriteManager.WriteAttribute(scaleWithDoc_Attribute, scaleWithDoc_Value);
            }

            if (alignWithMarginsValue != true)
            {
                string alignWithMargins_Value = ST_OnOff.ToString(alignWithMarginsValue);
                partManager.XmlWriteManager.WriteAttribute(alignWithMargins_Attribute, alignWithMargins_Value);
            }
        }

        #endregion WriteHeaderFooterElement
        #region CT_BorderPr

        #region ReadHorizontalElement



        /// <summary>
        /// Reads a horizontal element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="styleValue">The style property value. 
        /// It specifies the border style.</param>
        public static void ReadHorizontalElement(XmlPartManagerBase partManager, out ST_BorderStyle styleValue)
        {
            // Border sides share one CT_BorderPr routine and differ only in the element name
            // passed in.
            SpreadsheetMLMain.ReadCT_BorderPrElement(partManager, SpreadsheetMLMain.horizontal, out styleValue);
        }

        #endregion ReadHorizontalElement
        #region WriteHorizontalElement



        /// <summary>
        /// Writes a horizontal element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="styleValue">The style property value. 
        /// It specifies the border style.</param>
        public static void WriteHorizontalElement(XmlPartManagerBase partManager, ST_BorderStyle styleValue = ST_BorderStyle.none)
        {
            // The default style of none matches the shared border routine's handling of an absent
            // style.
            SpreadsheetMLMain.WriteCT_BorderPrElement(partManager, SpreadsheetMLMain.horizontal, styleValue);
        }

        #endregion WriteHorizontalElement
        #endregion CT_BorderPr
        #region ReadIconFilterElement



        /// <summary>
        /// Reads a iconFilter element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="iconSetValue">The iconSet property value.</param>
        /// <param name="iconIdValue">The iconId property value.</param>
        public static void ReadIconFilterElement(XmlPartManagerBase partManager, out ST_IconSetType iconSetValue, out uint? iconIdValue)
        {
            // The defaults cover an element without these attributes: the first icon set, and no
            // icon id.
            iconSetValue = ST_IconSetType._3Arrows;
            iconIdValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case iconSet_Attribute:
                        // If the iconSet token is not recognized, the fallback keeps the current
                        // value instead of failing.
                        iconSetValue = (ST_IconSetType)ParseAttributeEnumValue<ST_IconSetType>(attributeValue.Value, iconSetValue);
                        break;
                    case iconId_Attribute:
                        // iconId is nullable, so an absent attribute can be told apart from id 0.
                        iconIdValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        #endregion ReadIconFilterElement
        #region WriteIconFilterElement



        /// <summary>
        /// Writes a iconFilter element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="iconSetValue">The iconSet property value.</param>
        /// <param name="iconIdValue">The iconId property value.</param>
        public static void WriteIconFilterElement(XmlPartManagerBase partManager, ST_IconSetType iconSetValue, uint? iconIdValue = null)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.iconFilter);

            // iconSet is always written, even when it equals the reader's default, so the set is
            // explicit in the output.
            string iconSet_Value = GetEnumAttributeString(iconSetValue);
            partManager.XmlWriteManager.WriteAttribute(iconSet_Attribute, iconSet_Value);

            // iconId is written only when present, so a null id reads back as null.
            if (iconIdValue.HasValue)
            {
                string iconId_Value = iconIdValue.Value.ToString(CultureInfo.InvariantCulture);
                partManager.XmlWriteManager.WriteAttribute(iconId_Attribute, iconId_Value);
            }
        }

        #endregion WriteIconFilterElement
        #region CT_BooleanProperty

        #region ReadIElement



        /// <summary>
        /// Reads a i element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="valValue">The val attribute value.</param>
        public static void ReadIElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // The i element is a CT_BooleanProperty, so it is read through the shared
            // boolean-property routine under its own element name.
            SpreadsheetMLMain.ReadCT_BooleanPropertyElement(partManager, SpreadsheetMLMain.i, out valValue);
        }

        #endregion ReadIElement
        #region WriteIElement



        /// <summary>
        /// Writes a i element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="valValue">The val attribute value.</param>
        public static void WriteIElement(XmlPartManagerBase partManager, bool valValue = true)
        {
            // Writing defaults to true, since the bare presence of the element usually means the
            // flag is on.
            SpreadsheetMLMain.WriteCT_BooleanPropertyElement(partManager, SpreadsheetMLMain.i, valValue);
        }

        #endregion WriteIElement
        #endregion CT_BooleanProperty

        #region ReadIndexedColorsElement



        /// <summary>
        /// Reads an indexedColors element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        [Conditional("DEBUG")]
        public static void ReadIndexedColorsElement(XmlPartManagerBase partManager)
        {
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
#pragma warning disable 168
                // The variable is kept so the debug-only call below can run on each attribute; it
                // is never used otherwise.
                QualifiedNameInfo attributeName = attributeValue.AttributeName;
#pragma warning restore 168
                // The result is discarded; the call runs only for its checks on the attribute
                // name. The whole method is compiled only in DEBUG builds, so in release builds
                // its calls vanish and nothing is read.
                attributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        #endregion ReadIndexedColorsElement
        #region WriteIndexedColorsElement



        /// <summary>
        /// Writes an indexedColors element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        public static void WriteIndexedColorsElement(XmlPartManagerBase partManager)
        {
            // The element carries no attributes; the caller writes its children and closes it.
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.indexedColors);
        }

        #endregion WriteIndexedColorsElement
        #region ReadIsElement



        /// <summary>
        /// Reads an is element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        [Conditional("DEBUG")]
        public static void ReadIsElement(XmlPartManagerBase partManager)
        {
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
#pragma warning disable 168
                // Same pattern as ReadIndexedColorsElement: the name is resolved only for its side
                // effects, and the method exists only in DEBUG builds.
                QualifiedNameInfo attributeName = attributeValue.AttributeName;
#pragma warning restore 168
                attributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        #endregion ReadIsElement
        #region WriteIsElement



        /// <summary>
        /// Writes an is element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        public static void WriteIsElement(XmlPartManagerBase partManager)
        {
            // The language-keyword name is escaped with an underscore; the element written is
            // "is", with no attributes.
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain._is);
        }

        #endregion WriteIsElement
        #region CT_BorderPr

        #region ReadLeftElement



        /// <summary>
        /// Reads a left element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="styleValue">The style property value. 
        /// It specifies the border style.</param>
        public static void ReadLeftElement(XmlPartManagerBase partManager, out ST_BorderStyle styleValue)
        {
            // Same pattern as ReadHorizontalElement, using the left element name.
            SpreadsheetMLMain.ReadCT_BorderPrElement(partManager, SpreadsheetMLMain.left, out styleValue);
        }

        #endregion ReadLeftElement
        #region WriteLeftElement



        /// <summary>
        /// Writes a left element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="styleValue">The style property value. 
        /// It specifies the border style.</param>
        public static void WriteLeftElement(XmlPartManagerBase partManager, ST_BorderStyle styleValue = ST_BorderStyle.none)
        {
            // Same pattern as WriteHorizontalElement, using the left element name.
            SpreadsheetMLMain.WriteCT_BorderPrElement(partManager, SpreadsheetMLMain.left, styleValue);
        }

        #endregion WriteLeftElement
        #endregion CT_BorderPr

        #region ReadLegacyDrawingElement



        /// <summary>
        /// Reads a legacyDrawing element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="idValue">The id property value. 
        /// It specifies the relationship identifier.</param>
        public static void ReadLegacyDrawingElement(XmlPartManagerBase partManager, out string idValue)
        {
            // Stays null when the element lacks the relationship id, so callers must allow for a
            // missing id.
            idValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
                        idValue = attributeValue.Value;
                        break;
                }
            }
        }

        #endregion ReadLegacyDrawingElement
        #region WriteLegacyDrawingElement



        /// <summary>
        /// Writes a legacyDrawing element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="idValue">The id property value. 
        /// It specifies the relationship identifier.</param>
        public static void WriteLegacyDrawingElement(XmlPartManagerBase partManager, string idValue)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.legacyDrawing);

            string id_Value = idValue;
            // The id is written as given, with no check for null or empty.
            partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/id", id_Value);
        }

        #endregion WriteLegacyDrawingElement
        #region ReadLegacyDrawingHFElement



        /// <summary>
        /// Reads a legacyDrawingHF element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="idValue">The id property value. 
        /// It specifies the relationship identifier.</param>
        public static void ReadLegacyDrawingHFElement(XmlPartManagerBase partManager, out string idValue)
        {
            // Same handling as legacyDrawing: a null result means no relationship id was found.
            idValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
                        idValue = attributeValue.Value;
                        break;
                }
            }
        }

        #endregion ReadLegacyDrawingHFElement
        #region WriteLegacyDrawingHFElement



        /// <summary>
        /// Writes a legacyDrawingHF element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="idValue">The id property value. 
        /// It specifies the relationship identifier.</param>
        public static void WriteLegacyDrawingHFElement(XmlPartManagerBase partManager, string idValue)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.legacyDrawingHF);

            string id_Value = idValue;
            partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/id", id_Value);
        }

        #endregion WriteLegacyDrawingHFElement
        #region ReadMergeCellElement



        /// <summary>
        /// Reads a mergeCell element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="refValue">The ref property value.</param>
        public static void ReadMergeCellElement(XmlPartManagerBase partManager, out string refValue)
        {
            // refValue stays null when the attribute is absent; the range text is returned without
            // being parsed or checked.
            refValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case ref_Attribute:
                        refValue = attributeValue.Value;
                        break;
                }
            }
        }

        #endregion ReadMergeCellElement
        #region WriteMergeCellElement



        /// <summary>
        /// Writes a mergeCell element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="refValue">The ref property value.</param>
        public static void WriteMergeCellElement(XmlPartManagerBase partManager, string refValue)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.mergeCell);

            string ref_Value = refValue;
            partManager.XmlWriteManager.WriteAttribute(ref_Attribute, ref_Value);
        }

        #endregion WriteMergeCellElement
        #region ReadMergeCellsElement



        /// <summary>
        /// Reads a mergeCells element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="countValue">The count property value.</param>
        public static void ReadMergeCellsElement(XmlPartManagerBase partManager, out uint? countValue)
        {
            // Null means the count attribute was absent, which is distinct from an explicit count
            // of 0.
            countValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case count_Attribute:
                        countValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        #endregion ReadMergeCellsElement
        #region WriteMergeCellsElement



        /// <summary>
        /// Writes a mergeCells element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="countValue">The count property value.</param>
        public static void WriteMergeCellsElement(XmlPartManagerBase partManager, uint? countValue = null)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.mergeCells);

            // The count is written only when supplied, so a null count reads back as null.
            if (countValue.HasValue)
            {
                string count_Value = countValue.Value.ToString(CultureInfo.InvariantCulture);
                partManager.XmlWriteManager.WriteAttribute(count_Attribute, count_Value);
            }
        }

        #endregion WriteMergeCellsElement
        #region ReadNameElement



        /// <summary>
        /// Reads a name element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="valValue">The val attribute value.</param>
        public static void ReadNameElement(XmlPartManagerBase partManager, out string valValue)
        {
            // Stays null when the val attribute is absent.
            valValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case val_Attribute:
                        valValue = attributeValue.Value;
                        break;
                }
            }
        }

        #endregion ReadNameElement
        #region WriteNameElement



        /// <summary>
        /// Writes a name element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="valValue">The val attribute value.</param>
        public static void WriteNameElement(XmlPartManagerBase partManager, string valValue)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.name);

            string val_Value = valValue;
            partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_Value);
        }

        #endregion WriteNameElement
        #region ReadNumFmtElement



        /// <summary>
        /// Reads a numFmt element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="numFmtIdValue">The numFmtId property value.</param>
        /// <param name="formatCodeValue">The formatCode property value.</param>
        public static void ReadNumFmtElement(XmlPartManagerBase partManager, out uint numFmtIdValue, out string formatCodeValue)
        {
            // When numFmtId is absent the id reads as 0 and the format code as null; the caller
            // cannot tell 0 apart from a missing attribute.
            numFmtIdValue = 0;
            formatCodeValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case numFmtId_Attribute:
                        numFmtIdValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case formatCode_Attribute:
                        formatCodeValue = attributeValue.Value;
                        break;
                }
            }
        }

        #endregion ReadNumFmtElement
        #region WriteNumFmtElement



        /// <summary>
        /// Writes a numFmt element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="numFmtIdValue">The numFmtId property value.</param>
        /// <param name="formatCodeValue">The formatCode property value.</param>
        public static void WriteNumFmtElement(XmlPartManagerBase partManager, uint numFmtIdValue, string formatCodeValue)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.numFmt);

            // Both attributes are always written; the format code is passed through exactly as
            // given.
            string numFmtId_Value = numFmtIdValue.ToString(CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(numFmtId_Attribute, numFmtId_Value);

            string formatCode_Value = formatCodeValue;
            partManager.XmlWriteManager.WriteAttribute(formatCode_Attribute, formatCode_Value);
        }

        #endregion WriteNumFmtElement
        #region ReadNumFmtsElement



        /// <summary>
        /// Reads a numFmts element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="countValue">The count property value.</param>
        public static void ReadNumFmtsElement(XmlPartManagerBase partManager, out uint? countValue)
        {
            // Null means no count attribute, as in ReadMergeCellsElement.
            countValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case count_Attribute:
                        countValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        #endregion ReadNumFmtsElement
        #region WriteNumFmtsElement



        /// <summary>
        /// Writes a numFmts element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="countValue">The count property value.</param>
        public static void WriteNumFmtsElement(XmlPartManagerBase partManager, uint? countValue = null)
        {
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.numFmts);

            // The count is written only when supplied.
            if (countValue.HasValue)
            {
                string count_Value = countValue.Value.ToString(CultureInfo.InvariantCulture);
                partManager.XmlWriteManager.WriteAttribute(count_Attribute, count_Value);
            }
        }

        #endregion WriteNumFmtsElement
        #region CT_String

        #region ReadOddFooterElement



        /// <summary>
        /// Reads a oddFooter element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="value">The string value of the element.</param>
        public static void ReadOddFooterElement(XmlPartManagerBase partManager, out string value)
        {
            // Header and footer text is read without any whitespace preservation.
            SpreadsheetMLMain.ReadXmlStringElement(partManager, SpreadsheetMLMain.oddFooter, out value, PreserveSpaceMode.None);
        }

        #endregion ReadOddFooterElement
        #region WriteOddFooterElement



        /// <summary>
        /// Writes a oddFooter element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="value">The string value of the element.</param>
        public static void WriteOddFooterElement(XmlPartManagerBase partManager, string value)
        {
            // The null arguments are passed through unchanged to WriteXmlStringElement, and the
            // text is written without any whitespace preservation.
            SpreadsheetMLMain.WriteXmlStringElement(partManager, SpreadsheetMLMain.oddFooter, null, value, null, PreserveSpaceMode.None);
        }

        #endregion WriteOddFooterElement
        #region ReadOddHeaderElement



        /// <summary>
        /// Reads a oddHeader element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="value">The string value of the element.</param>
        public static void ReadOddHeaderElement(XmlPartManagerBase partManager, out string value)
        {
            SpreadsheetMLMain.ReadXmlStringElement(partManager, SpreadsheetMLMain.oddHeader, out value, PreserveSpaceMode.None);
        }

        #endregion ReadOddHeaderElement
        #region WriteOddHeaderElement



        /// <summary>
        /// Writes a oddHeader element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="value">The string value of the element.</param>
        public static void WriteOddHeaderElement(XmlPartManagerBase partManager, string value)
        {
            SpreadsheetMLMain.WriteXmlStringElement(partManager, SpreadsheetMLMain.oddHeader, null, value, null, PreserveSpaceMode.None);
        }

        #endregion WriteOddHeaderElement
        #endregion CT_String
        #region CT_BooleanProperty

        #region ReadOutlineElement



        /// <summary>
        /// Reads a outline element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="valValue">The val attribute value.</param>
        public static void ReadOutlineElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // Read through the shared boolean-property routine, the same way as the i element.
            SpreadsheetMLMain.ReadCT_BooleanPropertyElement(partManager, SpreadsheetMLMain.outline, out valValue);
        }

        #endregion ReadOutlineElement
        #region WriteOutlineElement



        /// <summary>
        /// Writes a outline element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="valValue">The val attribute value.</param>
        public static void WriteOutlineElement(XmlPartManagerBase partManager, bool valValue = true)
        {
            // Writing defaults to true, as in WriteIElement.
            SpreadsheetMLMain.WriteCT_BooleanPropertyElement(partManager, SpreadsheetMLMain.outline, valValue);
        }

        #endregion WriteOutlineElement
        #endregion CT_BooleanProperty
        #region ReadOutlinePrElement



        /// <summary>
        /// Reads a outlinePr element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="applyStylesValue">The applyStyles property value. 
        /// It specifies if new rows/columns should inherit the styles from the bounding rows/columns.</param>
        /// <param name="summaryBelowValue">The summaryBelow property value. 
        /// It specifies if summary rows are below detail in the outline.</param>
        /// <param name="summaryRightValue">The summaryRight property value. It specifies if summary rows are at 
        /// the right of detail in the outline.</param>
        /// <param name="showOutlineSymbolsValue">The showOutlineSymbols property value. It specifies if 
        /// outline symbols should be shown on the sheet.</param>
        public static void ReadOutlinePrElement(XmlPartManagerBase partManager, out bool applyStylesValue, out bool summaryBelowValue, out bool summaryRightValue, out bool showOutlineSymbolsValue)
        {
            // These defaults mirror those of WriteOutlinePrElement, so an attribute left out on
            // write reads back as the same value.
            applyStylesValue = false;
            summaryBelowValue = true;
            summaryRightValue = true;
            showOutlineSymbolsValue = true;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case applyStyles_Attribute:
                        // An ST_OnOff value is cast to bool directly; a token that does not parse
                        // to a bool throws here.
                        applyStylesValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case summaryBelow_Attribute:
                        summaryBelowValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case summaryRight_Attribute:
                        summaryRightValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case showOutlineSymbols_Attribute:
                        showOutlineSymbolsValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                }
            }
        }

        #endregion ReadOutlinePrElement
        #region WriteOutlinePrElement



        /// <summary>
        /// Writes a outlinePr element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="applyStylesValue">The applyStyles property value. 
        /// It specifies if new rows/columns should inherit the styles from the bounding rows/columns.</param>
        /// <param name="summaryBelowValue">The summaryBelow property value. 
        /// It specifies if summary rows are below detail in the outline.</param>
        /// <param name="summaryRightValue">The summaryRight property value. It specifies if summary rows are at 
        /// the right of detail in the outline.</param>
        /// <param name="showOutlineSymbolsValue">The showOutlineSymbols property value. It specifies if 
        /// outline symbols should be shown on the sheet.</param>
        public static void WriteOutlinePrElement(XmlPartManagerBase partManager, bool applyStylesValue = false, bool summaryBelowValue = true, bool summaryRightValue = true, bool showOutlineSymbolsValue = true)
        {
            // Attributes equal to their defaults (applyStyles false, the others true) are left
            // out; these defaults must stay in step with those set in ReadOutlinePrElement.
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.outlinePr);

            if (applyStylesValue != false)
            {
                string applyStyles_Value = ST_OnOff.ToString(applyStylesValue);
                partManager.XmlWriteManager.WriteAttribute(applyStyles_Attribute, applyStyles_Value);
            }

            if (summaryBelowValue != true)
            {
                string summaryBelow_Value = ST_OnOff.ToString(summaryBelowValue);
                partManager.XmlWriteManager.WriteAttribute(summaryBelow_Attribute, summaryBelow_Value);
            }

            if (summaryRightValue != true)
            {
                string summaryRight_Value = ST_OnOff.ToString(summaryRightValue);
                partManager.XmlWriteManager.WriteAttribute(summaryRight_Attribute, summaryRight_Value);
            }

            if (showOutlineSymbolsValue != true)
            {
                string showOutlineSymbols_Value = ST_OnOff.ToString(showOutlineSymbolsValue);
                partManager.XmlWriteManager.WriteAttribute(showOutlineSymbols_Attribute, showOutlineSymbols_Value);
            }
        }

        #endregion WriteOutlinePrElement
        #region ReadPageMarginsElement



        /// <summary>
        /// Reads a pageMargins element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="leftValue">The left property value.</param>
        /// <param name="rightValue">The right property value.</param>
        /// <param name="topValue">The top property value.</param>
        /// <param name="bottomValue">The bottom property value.</param>
        /// <param name="headerValue">The header property value.</param>
        /// <param name="footerValue">The footer property value.</param>
        public static void ReadPageMarginsElement(XmlPartManagerBase partManager, out double leftValue, out double rightValue, out double topValue, out double bottomValue, out double headerValue, out double footerValue)
        {
            // A missing margin reads as 0; the writer always emits all six, so this only applies
            // to files from other sources.
            leftValue = 0;
            rightValue = 0;
            topValue = 0;
            bottomValue = 0;
            headerValue = 0;
            footerValue = 0;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case left_Attribute:
                        // Double parsing uses the invariant culture, so a value like "0.75" reads
                        // the same whatever the current culture's decimal separator is.
                        leftValue = double.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case right_Attribute:
                        rightValue = double.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case top_Attribute:
                        topValue = double.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case bottom_Attribute:
                        bottomValue = double.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case header_Attribute:
                        headerValue = double.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case footer_Attribute:
                        footerValue = double.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        #endregion ReadPageMarginsElement
        #region WritePageMarginsElement



        /// <summary>
        /// Writes a pageMargins element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently saved stream.</param>
        /// <param name="leftValue">The left property value.</param>
        /// <param name="rightValue">The right property value.</param>
        /// <param name="topValue">The top property value.</param>
        /// <param name="bottomValue">The bottom property value.</param>
        /// <param name="headerValue">The header property value.</param>
        /// <param name="footerValue">The footer property value.</param>
        public static void WritePageMarginsElement(XmlPartManagerBase partManager, double leftValue, double rightValue, double topValue, double bottomValue, double headerValue, double footerValue)
        {
            // All six margins are always written, with no default omission, since the reader
            // treats a missing margin as 0 rather than as a typical margin.
            partManager.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.pageMargins);

            // The "R" round-trip format gives each margin the shortest text that parses back to
            // the same double. For example, 0.7 is written as "0.7", and reading it back with
            // invariant parsing restores the value bit for bit.
            string left_Value = leftValue.ToString("R", CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(left_Attribute, left_Value);

            string right_Value = rightValue.ToString("R", CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(right_Attribute, right_Value);

            string top_Value = topValue.ToString("R", CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(top_Attribute, top_Value);

            string bottom_Value = bottomValue.ToString("R", CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(bottom_Attribute, bottom_Value);

            string header_Value = headerValue.ToString("R", CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(header_Attribute, header_Value);

            string footer_Value = footerValue.ToString("R", CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(footer_Attribute, footer_Value);
        }

        #endregion WritePageMarginsElement
        #region ReadPageSetupElement



        /// <summary>
        /// Reads a pageSetup element.
        /// </summary>
        /// <param name="partManager">The part manager for the 
        /// currently loaded stream.</param>
        /// <param name="paperSizeValue">The paperSize property value.</param>
        /// <param name="paperHeightValue">The paperHeight property value.</param>
        /// <param name="paperWidthValue">The paperWidth property value.</param>
        /// <param name="scaleValue">The scale property value.</param>
        /// <param name="firstPageNumberValue">The firstPageNumber property value. 
        /// This specifies the first page number for the worksheet. </param>
        /// <param name="fitToWidthValue">The fitToWidth property value.</param>
        /// <param name="fitToHeightValue">The fitToHeight property value.</param>
        /// <param name="pageOrderValue">The pageOrder property value.</param>
        /// <param name="orientationValue">The orientation property value.</param>
        /// <param name="usePrinterDefaultsValue">The usePrinterDefaults property value. 
        /// Flag indicating whether printer-specific properties should be used.</param>
        /// <param name="blackAndWhiteValue">The blackAndWhite property value.</param>
        /// <param name="draftValue">The draft property value.</param>
        /// <param name="cellCommentsValue">The cellComments property value.</param>
        /// <param name="useFirstPageNumberValue">The useFirstPageNumber property value. 
        /// Use firstPageNumber value as first page no instead of 'automatic'.</param>
        /// <param name="errorsValue">The errors property value.</param>
        /// <param name="horizontalDpiValue">The horizontalDpi property value.</param>
        /// <param name="verticalDpiValue">The verticalDpi property value.</param>
        /// <param name="copiesValue">The copies property value.</param>
        /// <param name="idValue">The id property value. 
        /// Specifies the relationship ID to the printer settings part that matches this sheet.</param>
        public static void ReadPageSetupElement(XmlPartManagerBase partManager, out uint paperSizeValue, out string paperHeightValue, out string paperWidthValue, out uint scaleValue, out uint firstPageNumberValue, out uint fitToWidthValue, out uint fitToHeightValue, out ST_PageOrder pageOrderValue, out ST_Orientation orientationValue, out bool usePrinterDefaultsValue, out bool blackAndWhiteValue, out bool draftValue, out ST_CellComments cellCommentsValue, out bool useFirstPageNumberValue, out ST_PrintError errorsValue, out uint horizontalDpiValue, out uint verticalDpiValue, out uint copiesValue, out string idValue)
        {
            // Every output starts at the value used when its attribute is absent; the loop
            // overwrites only the attributes actually present, so an element with no attributes
            // yields exactly these values.
            paperSizeValue = 1;
            paperHeightValue = null;
            paperWidthValue = null;
            // The scale default is borrowed from a constant named for another setting; whatever
            // that constant holds becomes the scale when the attribute is missing, so changing it
            // changes both.
            scaleValue = defaultIterateCountValue;
            firstPageNumberValue = 1;
            fitToWidthValue = 1;
            fitToHeightValue = 1;
            pageOrderValue = ST_PageOrder.downThenOver;
            orientationValue = ST_Orientation._default;
            usePrinterDefaultsValue = true;
            blackAndWhiteValue = false;
            draftValue = false;
            cellCommentsValue = ST_CellComments.none;
            useFirstPageNumberValue = false;
            errorsValue = ST_PrintError.displayed;
            // Both DPI defaults come from a constant named for another setting; a missing
            // horizontalDpi or verticalDpi takes that shared value.
            horizontalDpiValue = defaultTabRatioValue;
            verticalDpiValue = defaultTabRatioValue;
            copiesValue = 1;
            idValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case paperSize_Attribute:
                        // Numeric attributes are parsed with the invariant culture and throw on
                        // empty, negative, non-numeric or out-of-range text, aborting the read of
                        // the element.
                        paperSizeValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case paperHeight_Attribute:
                        // Paper height and width are kept as raw strings because they carry a unit
                        // suffix; no unit parsing is done here.
                        paperHeightValue = attributeValue.Value;
                        break;
                    case paperWidth_Attribute:
                        paperWidthValue = attributeValue.Value;
                        break;
                    case scale_Attribute:
                        scaleValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case firstPageNumber_Attribute:
                        firstPageNumberValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case fitToWidth_Attribute:
                        fitToWidthValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case fitToHeight_Attribute:
                        fitToHeightValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case pageOrder_Attribute:
                        // Enum attributes pass the current default as the fallback, so an
                        // unrecognized token is meant to leave the default in place rather than
                        // throw.
                        pageOrderValue = (ST_PageOrder)ParseAttributeEnumValue<ST_PageOrder>(attributeValue.Value, pageOrderValue);
                        break;
                    case orientation_Attribute:
                        orientationValue = (ST_Orientation)ParseAttributeEnumValue<ST_Orientation>(attributeValue.Value, orientationValue);
                        break;
                    case usePrinterDefaults_Attribute:
                        // Boolean page-setup flags are parsed as ST_OnOff and cast directly, so an
                        // unrecognized token throws rather than keeping the default.
                        usePrinterDefaultsValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case blackAndWhite_Attribute:
                        blackAndWhiteValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case draft_Attribute:
                        draftValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case cellComments_Attribute:
                        cellCommentsValue = (ST_CellComments)ParseAttributeEnumValue<ST_CellComments>(attributeValue.Value, cellCommentsValue);
                        break;
                    case useFirstPageNumber_Attribute:
                        useFirstPageNumberValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case errors_Attribute:
                        errorsValue = (ST_PrintError)ParseAttributeEnumValue<ST_PrintError>(attributeValue.Value, errorsValue);
                        break;
                    case horizontalDpi_Attribute:
                        horizontalDpiValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case verticalDpi_Attribute:
                        verticalDpiValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    case copies_Attribute:
                        copiesValue = uint.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                        break;
                    // The relationship id is matched by its fully qualified namespace name rather
                    // than a local constant, so an id attribute in any other namespace is ignored.
                    case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
                        idValue = attributeValue.Value;
                        break;
                }
            }
        }

        #endregion ReadPageSetupElement

        #endregion Public Methods
    }
}
