/*
 * Converts between the attributes of table, table-cell, text and border property elements and
 * typed values, using a static reader and writer pair for each element. Each reader works on the
 * element the part manager's read manager is on. It first sets every output to a default, then
 * walks the attributes, matches each one by its strict qualified name resolved through the
 * document manager, and overwrites only the matching output. Each writer starts its element under
 * the "w" prefix and then writes its attributes in a fixed order, whatever order they were read
 * in. Many pairs only pass an element-name constant to shared helpers for on/off, decimal, string,
 * width, text, language and border shapes, so several elements share one parsing and formatting
 * path.
 */
using System;
using System.Linq;
using System.Diagnostics;

using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PackageParts;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;





namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
	/// <summary>
    /// Strictly typed .NET version of definitions from the schema <a href="http://schemas.openxmlformats.org/wordprocessingml/2006/main">http://schemas.openxmlformats.org/wordprocessingml/2006/main</a>.
	/// </summary>
	internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
	{
        
		#region Methods
		
		#region Methods (public)
        
		#region Methods (public, static)
        #region ReadTblPPrElement

        #region ReadTblPPrElement Method
        /// <summary>
        /// Reads the tblpPr attributes into ten nullable outputs. Each output stays null when its
        /// attribute is absent, which lets WriteTblPPrElement skip exactly those attributes, so a
        /// read followed by a write adds no values that were not in the input. Unknown attributes
        /// fall through the switch and are ignored. If a name appears twice, the later attribute
        /// wins, because each match simply overwrites the output.
        /// </summary>
        public static void ReadTblPPrElement(
        XmlPartManagerBase partManager
        , out ST_TwipsMeasure? leftFromTextValue
        , out ST_TwipsMeasure? rightFromTextValue
        , out ST_TwipsMeasure? topFromTextValue
        , out ST_TwipsMeasure? bottomFromTextValue
        , out ST_VAnchor? vertAnchorValue
        , out ST_HAnchor? horzAnchorValue
        , out ST_XAlign? tblpXSpecValue
        , out ST_SignedTwipsMeasure? tblpXValue
        , out ST_YAlign? tblpYSpecValue
        , out ST_SignedTwipsMeasure? tblpYValue)
        {
            // Out parameters must be assigned on every path, and null is the value meaning
            // "attribute not present" for every one of them.
            leftFromTextValue = null;
            rightFromTextValue = null;
            topFromTextValue = null;
            bottomFromTextValue = null;
            vertAnchorValue = null;
            horzAnchorValue = null;
            tblpXSpecValue = null;
            tblpXValue = null;
            tblpYSpecValue = null;
            tblpYValue = null;
            // CurrentElementAttributes belongs to whatever element the read manager is on at the
            // moment of the call, so this must be called while the reader is on the tblpPr element
            // itself.
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                // The case labels are compared with the name after GetStrictQualifiedName resolves
                // it through the document manager, not with the raw attribute text.
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case leftFromText:
                        // The four distance-from-text values are parsed as unsigned
                        // ST_TwipsMeasure, while tblpX and tblpY below use ST_SignedTwipsMeasure,
                        // so only those two offsets can hold negative values.
                        leftFromTextValue = ST_TwipsMeasure.Parse(currentElementAttribute.Value);
                        break; 
                    
                    case rightFromText:
                        rightFromTextValue = ST_TwipsMeasure.Parse(currentElementAttribute.Value);
                        break; 
                    
                    case topFromText:
                        topFromTextValue = ST_TwipsMeasure.Parse(currentElementAttribute.Value);
                        break; 
                    
                    case bottomFromText:
                        bottomFromTextValue = ST_TwipsMeasure.Parse(currentElementAttribute.Value);
                        break; 
                    
                    case vertAnchor:
                        // Enum attributes go through ParseAttributeEnumValue with ST_VAnchor.page
                        // as the second argument. The output is still null when vertAnchor is
                        // missing, because this line only runs for an attribute that is present.
                        vertAnchorValue = ParseAttributeEnumValue<ST_VAnchor>(currentElementAttribute.Value
                        , ST_VAnchor.page);
                        break; 
                    
                    case horzAnchor:
                        horzAnchorValue = ParseAttributeEnumValue<ST_HAnchor>(currentElementAttribute.Value
                        , ST_HAnchor.page);
                        break; 
                    
                    case tblpXSpec:
                        // tblpXSpec passes ST_XAlign.center here and tblpYSpec passes
                        // ST_YAlign.bottom. Each spec is parsed separately from its numeric
                        // offset, so one element can yield both tblpXSpecValue and tblpXValue for
                        // the same axis.
                        tblpXSpecValue = ParseAttributeEnumValue<ST_XAlign>(currentElementAttribute.Value
                        , ST_XAlign.center);
                        break; 
                    
                    case tblpX:
                        tblpXValue = ST_SignedTwipsMeasure.Parse(currentElementAttribute.Value);
                        break; 
                    
                    case tblpYSpec:
                        tblpYSpecValue = ParseAttributeEnumValue<ST_YAlign>(currentElementAttribute.Value
                        , ST_YAlign.bottom);
                        break; 
                    
                    case tblpY:
                        tblpYValue = ST_SignedTwipsMeasure.Parse(currentElementAttribute.Value);
                        break; 
                    
                }
            }
        }
        #endregion //ReadTblPPrElement Method
        #endregion ReadTblPPrElement

        #region WriteTblPPrElement
        /// <summary>
        /// Writes tblpPr with only the attributes whose values are present. Because every parameter
        /// is checked with HasValue, passing the outputs of ReadTblPPrElement straight back
        /// reproduces the same set of attributes. They always come out in this method's order:
        /// leftFromText, rightFromText, topFromText, bottomFromText, vertAnchor, horzAnchor,
        /// tblpXSpec, tblpX, tblpYSpec, tblpY.
        /// </summary>
        public static void WriteTblPPrElement(XmlPartManagerBase partManager
        , ST_TwipsMeasure? leftFromTextValue
        , ST_TwipsMeasure? rightFromTextValue
        , ST_TwipsMeasure? topFromTextValue
        , ST_TwipsMeasure? bottomFromTextValue
        , ST_VAnchor? vertAnchorValue
        , ST_HAnchor? horzAnchorValue
        , ST_XAlign? tblpXSpecValue
        , ST_SignedTwipsMeasure? tblpXValue
        , ST_YAlign? tblpYSpecValue
        , ST_SignedTwipsMeasure? tblpYValue)
        {
            partManager.XmlWriteManager.WriteStartElement(tblpPr, "w");
            // A single string is reused for every attribute; each branch assigns it just before
            // writing, so no stale value carries over from one attribute to the next.
            string attributeValue;
            if (leftFromTextValue.HasValue)
            {
                // Calling ToString on a nullable that has a value returns the underlying value's
                // ToString, so the measure type's own formatting decides the attribute text.
                attributeValue = leftFromTextValue.ToString();
            
                partManager.XmlWriteManager.WriteAttribute(leftFromText, attributeValue);
            }
            
            if (rightFromTextValue.HasValue)
            {
                attributeValue = rightFromTextValue.ToString();
            
                partManager.XmlWriteManager.WriteAttribute(rightFromText, attributeValue);
            }
            
            if (topFromTextValue.HasValue)
            {
                attributeValue = topFromTextValue.ToString();
            
                partManager.XmlWriteManager.WriteAttribute(topFromText, attributeValue);
            }
            
            if (bottomFromTextValue.HasValue)
            {
                attributeValue = bottomFromTextValue.ToString();
            
                partManager.XmlWriteManager.WriteAttribute(bottomFromText, attributeValue);
            }
            
            if (vertAnchorValue.HasValue)
            {
                // Enum values become attribute text through GetEnumAttributeString rather than
                // ToString, the same helper the other enum writers in this class use.
                attributeValue = GetEnumAttributeString<ST_VAnchor>(vertAnchorValue.Value);
            
                partManager.XmlWriteManager.WriteAttribute(vertAnchor, attributeValue);
            }
            
            if (horzAnchorValue.HasValue)
            {
                attributeValue = GetEnumAttributeString<ST_HAnchor>(horzAnchorValue.Value);
            
                partManager.XmlWriteManager.WriteAttribute(horzAnchor, attributeValue);
            }
            
            if (tblpXSpecValue.HasValue)
            {
                attributeValue = GetEnumAttributeString<ST_XAlign>(tblpXSpecValue.Value);
            
                partManager.XmlWriteManager.WriteAttribute(tblpXSpec, attributeValue);
            }
            
            if (tblpXValue.HasValue)
            {
                attributeValue = tblpXValue.ToString();
            
                partManager.XmlWriteManager.WriteAttribute(tblpX, attributeValue);
            }
            
            if (tblpYSpecValue.HasValue)
            {
                attributeValue = GetEnumAttributeString<ST_YAlign>(tblpYSpecValue.Value);
            
                partManager.XmlWriteManager.WriteAttribute(tblpYSpec, attributeValue);
            }
            
            if (tblpYValue.HasValue)
            {
                attributeValue = tblpYValue.ToString();
            
                partManager.XmlWriteManager.WriteAttribute(tblpY, attributeValue);
            }
            

        }
        #endregion WriteTblPPrElement

        #region ReadTblPrElement
        /// <summary>
        /// Marked Conditional("DEBUG"), so calls to it are dropped from builds that do not define
        /// DEBUG. It has no outputs and gives nothing back to the caller.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadTblPrElement(XmlPartManagerBase partManager)
        {
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    
                }
            }
        }
        #endregion ReadTblPrElement

        #region WriteTblPrElement
        /// <summary>
        /// Starts tblPr and writes no attributes on it.
        /// </summary>
        public static void WriteTblPrElement(XmlPartManagerBase partManager)
        {
            partManager.XmlWriteManager.WriteStartElement(tblPr, "w");
            

        }
        #endregion WriteTblPrElement

        #region ReadTblPrExElement
        /// <summary>
        /// Same DEBUG-only pattern as ReadTblPrElement: it has no outputs, and its calls disappear
        /// from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadTblPrExElement(XmlPartManagerBase partManager)
        {
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    
                }
            }
        }
        #endregion ReadTblPrExElement

        #region WriteTblPrExElement
        /// <summary>
        /// Starts tblPrEx with no attributes, the same shape as WriteTblPrElement.
        /// </summary>
        public static void WriteTblPrExElement(XmlPartManagerBase partManager)
        {
            partManager.XmlWriteManager.WriteStartElement(tblPrEx, "w");
            

        }
        #endregion WriteTblPrExElement

        #region ReadTblStyleColBandSizeElement
        /// <summary>
        /// Delegates to the shared decimal-number reader with tblStyleColBandSize as the element
        /// name. ReadTblStyleRowBandSizeElement uses the same helper with tblStyleRowBandSize, so
        /// both band sizes are parsed the same way.
        /// </summary>
        public static void ReadTblStyleColBandSizeElement(XmlPartManagerBase partManager
        , out ST_DecimalNumber valValue)
        {
            ReadCT_DecimalNumberElement(partManager
            , tblStyleColBandSize
            , out valValue);
        }
        #endregion ReadTblStyleColBandSizeElement

        #region WriteTblStyleColBandSizeElement
        /// <summary>
        /// Mirror of the reader: writes the value through WriteCT_DecimalNumberElement under
        /// tblStyleColBandSize.
        /// </summary>
        public static void WriteTblStyleColBandSizeElement(XmlPartManagerBase partManager
        , ST_DecimalNumber valValue)
        {
            WriteCT_DecimalNumberElement(partManager
            , tblStyleColBandSize
            , valValue);
        }
        #endregion WriteTblStyleColBandSizeElement

        #region ReadTblStyleElement
        /// <summary>
        /// Reads the tblStyle value through the shared string-element helper, passing tblStyle as
        /// the element name.
        /// </summary>
        public static void ReadTblStyleElement(XmlPartManagerBase partManager
        , out string valValue)
        {
            ReadCT_StringElement(partManager
            , tblStyle
            , out valValue);
        }
        #endregion ReadTblStyleElement

        #region WriteTblStyleElement
        public static void WriteTblStyleElement(XmlPartManagerBase partManager
        , string valValue)
        {
            WriteCT_StringElement(partManager
            , tblStyle
            , valValue);
        }
        #endregion WriteTblStyleElement

        #region ReadTblStylePrElement
        /// <summary>
        /// Reads the type attribute of tblStylePr. The output starts as wholeTable, so a missing
        /// type yields wholeTable. That same starting value is handed to ParseAttributeEnumValue as
        /// its second argument.
        /// </summary>
        public static void ReadTblStylePrElement(XmlPartManagerBase partManager
        , out ST_TblStyleOverrideType typeValue)
        {
            typeValue = ST_TblStyleOverrideType.wholeTable;
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case type:
                        typeValue = ParseAttributeEnumValue<ST_TblStyleOverrideType>(currentElementAttribute.Value
                        , typeValue);
                        break; 
                    
                }
            }
        }
        #endregion ReadTblStylePrElement

        #region WriteTblStylePrElement
        /// <summary>
        /// Unlike the tblpPr writer, this one writes type every time. The parameter is not
        /// nullable, so "absent" cannot be expressed. Reading an element without type gives
        /// wholeTable, and writing it back adds an explicit type attribute with that value's text.
        /// </summary>
        public static void WriteTblStylePrElement(XmlPartManagerBase partManager
        , ST_TblStyleOverrideType typeValue)
        {
            partManager.XmlWriteManager.WriteStartElement(tblStylePr, "w");
            string attributeValue;
            attributeValue = GetEnumAttributeString<ST_TblStyleOverrideType>(typeValue);

            partManager.XmlWriteManager.WriteAttribute(type, attributeValue);
        }
        #endregion WriteTblStylePrElement

        #region ReadTblStyleRowBandSizeElement
        /// <summary>
        /// Same decimal-number helper as the column band reader, here with tblStyleRowBandSize as
        /// the element name.
        /// </summary>
        public static void ReadTblStyleRowBandSizeElement(XmlPartManagerBase partManager
        , out ST_DecimalNumber valValue)
        {
            ReadCT_DecimalNumberElement(partManager
            , tblStyleRowBandSize
            , out valValue);
        }
        #endregion ReadTblStyleRowBandSizeElement

        #region WriteTblStyleRowBandSizeElement
        /// <summary>
        /// Mirror of ReadTblStyleRowBandSizeElement, writing through WriteCT_DecimalNumberElement.
        /// </summary>
        public static void WriteTblStyleRowBandSizeElement(XmlPartManagerBase partManager
        , ST_DecimalNumber valValue)
        {
            WriteCT_DecimalNumberElement(partManager
            , tblStyleRowBandSize
            , valValue);
        }
        #endregion WriteTblStyleRowBandSizeElement

        #region ReadTblWElement
        /// <summary>
        /// Reads tblW through the shared CT_TblWidth reader, which returns the measurement and its
        /// ST_TblWidth type separately. The trailing true is passed the same way by ReadTcWElement
        /// and by the width overload of ReadTopElement, so all three width elements are read with
        /// the same setting.
        /// </summary>
        public static void ReadTblWElement(XmlPartManagerBase partManager
        , out ST_MeasurementOrPercent wValue
        , out ST_TblWidth typeValue)
        {
            ReadCT_TblWidthElement(partManager
            , tblW
            , out wValue
            , out typeValue, true);
        }
        #endregion ReadTblWElement

        #region WriteTblWElement
        /// <summary>
        /// Writes tblW through the shared width writer. The same helper serves tcW and the width
        /// form of top.
        /// </summary>
        public static void WriteTblWElement(XmlPartManagerBase partManager
        , ST_MeasurementOrPercent wValue
        , ST_TblWidth typeValue)
        {
            WriteCT_TblWidthElement(partManager
            , tblW
            , wValue
            , typeValue);
        }
        #endregion WriteTblWElement

        #region ReadTcBordersElement
        /// <summary>
        /// DEBUG-only like ReadTblPrElement: no outputs, and calls are omitted from builds without
        /// DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadTcBordersElement(XmlPartManagerBase partManager)
        {
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    
                }
            }
        }
        #endregion ReadTcBordersElement

        #region WriteTcBordersElement
        /// <summary>
        /// Starts tcBorders with no attributes.
        /// </summary>
        public static void WriteTcBordersElement(XmlPartManagerBase partManager)
        {
            partManager.XmlWriteManager.WriteStartElement(tcBorders, "w");
            

        }
        #endregion WriteTcBordersElement

        #region ReadTcElement
        /// <summary>
        /// Reads the optional id of a tc element. idValue stays null when id is absent. The
        /// attribute text is taken as it is, with no parsing, so an empty id attribute yields an
        /// empty string rather than null.
        /// </summary>
        public static void ReadTcElement(XmlPartManagerBase partManager
        , out string idValue)
        {
            idValue = null;
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case id:
                        idValue = currentElementAttribute.Value;
                        break; 
                    
                }
            }
        }
        #endregion ReadTcElement

        #region WriteTcElement
        /// <summary>
        /// idValue defaults to null, so callers with no id can leave out the argument. The check is
        /// against null only: an empty string is still written as an empty id attribute, which
        /// ReadTcElement would read back as an empty string.
        /// </summary>
        public static void WriteTcElement(XmlPartManagerBase partManager
        , string idValue= null)
        {
            partManager.XmlWriteManager.WriteStartElement(tc, "w");
            string attributeValue;
            if (idValue != null)
            {
                attributeValue = idValue;

                partManager.XmlWriteManager.WriteAttribute(id, attributeValue);
            }
            

        }
        #endregion WriteTcElement

        #region ReadTcFitTextElement
        /// <summary>
        /// Uses the shared on/off reader with tcFitText as the element name;
        /// ReadTopLinePunctElement uses the same helper.
        /// </summary>
        public static void ReadTcFitTextElement(XmlPartManagerBase partManager
        , out bool valValue)
        {
            ReadCT_OnOffElement(partManager
            , tcFitText
            , out valValue);
        }
        #endregion ReadTcFitTextElement

        #region WriteTcFitTextElement
        /// <summary>
        /// Writes tcFitText through the shared on/off writer, the counterpart of
        /// ReadCT_OnOffElement.
        /// </summary>
        public static void WriteTcFitTextElement(XmlPartManagerBase partManager
        , bool valValue)
        {
            WriteCT_OnOffElement(partManager
            , tcFitText
            , valValue);
        }
        #endregion WriteTcFitTextElement

        #region ReadTcMarElement
        /// <summary>
        /// DEBUG-only, like the other attribute-less readers here: no outputs, and calls are
        /// omitted from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadTcMarElement(XmlPartManagerBase partManager)
        {
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    
                }
            }
        }
        #endregion ReadTcMarElement

        #region WriteTcMarElement
        /// <summary>
        /// Starts tcMar with no attributes.
        /// </summary>
        public static void WriteTcMarElement(XmlPartManagerBase partManager)
        {
            partManager.XmlWriteManager.WriteStartElement(tcMar, "w");
            

        }
        #endregion WriteTcMarElement

        #region ReadTcPrElement
        /// <summary>
        /// DEBUG-only reader for tcPr, with no outputs.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadTcPrElement(XmlPartManagerBase partManager)
        {
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    
                }
            }
        }
        #endregion ReadTcPrElement

        #region WriteTcPrElement
        /// <summary>
        /// Starts tcPr with no attributes.
        /// </summary>
        public static void WriteTcPrElement(XmlPartManagerBase partManager)
        {
            partManager.XmlWriteManager.WriteStartElement(tcPr, "w");
            

        }
        #endregion WriteTcPrElement

        #region ReadTcWElement
        /// <summary>
        /// Reads tcW through the same width helper and trailing true as ReadTblWElement, so cell
        /// and table widths are parsed alike.
        /// </summary>
        public static void ReadTcWElement(XmlPartManagerBase partManager
        , out ST_MeasurementOrPercent wValue
        , out ST_TblWidth typeValue)
        {
            ReadCT_TblWidthElement(partManager
            , tcW
            , out wValue
            , out typeValue, true);
        }
        #endregion ReadTcWElement

        #region WriteTcWElement
        /// <summary>
        /// Writes tcW through WriteCT_TblWidthElement, the same path as WriteTblWElement.
        /// </summary>
        public static void WriteTcWElement(XmlPartManagerBase partManager
        , ST_MeasurementOrPercent wValue
        , ST_TblWidth typeValue)
        {
            WriteCT_TblWidthElement(partManager
            , tcW
            , wValue
            , typeValue);
        }
        #endregion WriteTcWElement

        #region ReadTElement
        /// <summary>
        /// Reads the t element through ReadCT_TextElement. The output is named value, not valValue,
        /// and holds the text that helper returns.
        /// </summary>
        public static void ReadTElement(XmlPartManagerBase partManager
        , out string value)
        {
            ReadCT_TextElement(partManager
            , t
            , out value);
        }
        #endregion ReadTElement

        #region WriteTElement
        /// <summary>
        /// beforeWriteValueCallback is optional and passed unchanged to WriteCT_TextElement, which
        /// receives null when the caller leaves it out.
        /// </summary>
        public static void WriteTElement(XmlPartManagerBase partManager
        , string value
        , Action beforeWriteValueCallback = null)
        {
            WriteCT_TextElement(partManager
            , t
            , value
            , beforeWriteValueCallback);
        }
        #endregion WriteTElement

        #region ReadTextAlignmentElement
        /// <summary>
        /// Reads the val attribute of textAlignment. A missing val yields auto, and auto is also
        /// the second argument handed to ParseAttributeEnumValue.
        /// </summary>
        public static void ReadTextAlignmentElement(XmlPartManagerBase partManager
        , out ST_TextAlignment valValue)
        {
            valValue = ST_TextAlignment.auto;
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case val:
                        valValue = ParseAttributeEnumValue<ST_TextAlignment>(currentElementAttribute.Value
                        , valValue);
                        break; 
                    
                }
            }
        }
        #endregion ReadTextAlignmentElement

        #region WriteTextAlignmentElement
        /// <summary>
        /// Always writes val, even for auto. Reading an element without val and then writing it
        /// back therefore adds val="auto"-style text produced by GetEnumAttributeString.
        /// </summary>
        public static void WriteTextAlignmentElement(XmlPartManagerBase partManager
        , ST_TextAlignment valValue)
        {
            partManager.XmlWriteManager.WriteStartElement(textAlignment, "w");
            string attributeValue;
            attributeValue = GetEnumAttributeString<ST_TextAlignment>(valValue);

            partManager.XmlWriteManager.WriteAttribute(val, attributeValue);
        }
        #endregion WriteTextAlignmentElement

        #region ReadTextDirectionElement
        /// <summary>
        /// Text direction does not use the generic enum parser. ParseST_TextDirectionText takes the
        /// part manager as a third argument in addition to the text and the current value. A
        /// missing val yields tb.
        /// </summary>
        public static void ReadTextDirectionElement(XmlPartManagerBase partManager
        , out ST_TextDirection valValue)
        {
            valValue = ST_TextDirection.tb;
            
            foreach (AttributeValue currentElementAttribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (currentElementAttribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case val:
                        valValue = ParseST_TextDirectionText(currentElementAttribute.Value
                        , valValue
                        , partManager);
                        break; 
                    
                }
            }
        }
        #endregion ReadTextDirectionElement

        #region WriteTextDirectionElement
        /// <summary>
        /// Writes val through GetST_TextDirectionText, which also takes the part manager and is the
        /// writing counterpart of ParseST_TextDirectionText. val is written every time, including
        /// tb.
        /// </summary>
        public static void WriteTextDirectionElement(XmlPartManagerBase partManager
        , ST_TextDirection valValue)
        {
            partManager.XmlWriteManager.WriteStartElement(textDirection, "w");
            string attributeValue;
            attributeValue = GetST_TextDirectionText(partManager, valValue);

            partManager.XmlWriteManager.WriteAttribute(val, attributeValue);
        }
        #endregion WriteTextDirectionElement

        #region ReadThemeFontLangElement
        /// <summary>
        /// Reads themeFontLang through the shared language reader, which fills the val, eastAsia
        /// and bidi outputs from the element's attributes.
        /// </summary>
        public static void ReadThemeFontLangElement(XmlPartManagerBase partManager
        , out string valValue
        , out string eastAsiaValue
        , out string bidiValue)
        {
            ReadCT_LanguageElement(partManager
            , themeFontLang
            , out valValue
            , out eastAsiaValue
            , out bidiValue);
        }
        #endregion ReadThemeFontLangElement

        #region WriteThemeFontLangElement
        /// <summary>
        /// Writes the three language strings through WriteCT_LanguageElement under themeFontLang,
        /// in the same order the reader returns them.
        /// </summary>
        public static void WriteThemeFontLangElement(XmlPartManagerBase partManager
        , string valValue
        , string eastAsiaValue
        , string bidiValue)
        {
            WriteCT_LanguageElement(partManager
            , themeFontLang
            , valValue
            , eastAsiaValue
            , bidiValue);
        }
        #endregion WriteThemeFontLangElement

        #region ReadTl2brElement
        /// <summary>
        /// Reads tl2br through the shared border reader. Only valValue is non-nullable; the other
        /// eight outputs are nullable, so a border can have a style while its color, theme values,
        /// size, spacing, shadow and frame stay unset.
        /// </summary>
        public static void ReadTl2brElement(XmlPartManagerBase partManager
        , out ST_Border valValue
        , out ST_HexColor? colorValue
        , out ST_ThemeColor? themeColorValue
        , out ST_UcharHexNumber? themeTintValue
        , out ST_UcharHexNumber? themeShadeValue
        , out ST_EighthPointMeasure? szValue
        , out ST_PointMeasure? spaceValue
        , out bool? shadowValue
        , out bool? frameValue)
        {
            ReadCT_BorderElement(partManager
            , tl2br
            , out valValue
            , out colorValue
            , out themeColorValue
            , out themeTintValue
            , out themeShadeValue
            , out szValue
            , out spaceValue
            , out shadowValue
            , out frameValue, true);
        }
        #endregion ReadTl2brElement

        #region WriteTl2brElement
        /// <summary>
        /// Takes the same nine values, in the same order, that ReadTl2brElement produces, so its
        /// outputs can be passed straight back to WriteCT_BorderElement.
        /// </summary>
        public static void WriteTl2brElement(XmlPartManagerBase partManager
        , ST_Border valValue
        , ST_HexColor? colorValue
        , ST_ThemeColor? themeColorValue
        , ST_UcharHexNumber? themeTintValue
        , ST_UcharHexNumber? themeShadeValue
        , ST_EighthPointMeasure? szValue
        , ST_PointMeasure? spaceValue
        , bool? shadowValue
        , bool? frameValue)
        {
            WriteCT_BorderElement(partManager
            , tl2br
            , valValue
            , colorValue
            , themeColorValue
            , themeTintValue
            , themeShadeValue
            , szValue
            , spaceValue
            , shadowValue
            , frameValue);
        }
        #endregion WriteTl2brElement

        #region ReadTopElement
        /// <summary>
        /// First of two ReadTopElement overloads that share the element name top. This one reads
        /// top as a width (w and type); the other reads it as a border. The overload is chosen at
        /// compile time from the out parameter types, so the caller must already know which kind of
        /// top element it is on.
        /// </summary>
        public static void ReadTopElement(XmlPartManagerBase partManager
        , out ST_MeasurementOrPercent wValue
        , out ST_TblWidth typeValue)
        {
            ReadCT_TblWidthElement(partManager
            , top
            , out wValue
            , out typeValue, true);
        }
        #endregion ReadTopElement

        #region WriteTopElement
        /// <summary>
        /// Width form of WriteTopElement, writing through WriteCT_TblWidthElement. The border form
        /// below is chosen by its different parameter list.
        /// </summary>
        public static void WriteTopElement(XmlPartManagerBase partManager
        , ST_MeasurementOrPercent wValue
        , ST_TblWidth typeValue)
        {
            WriteCT_TblWidthElement(partManager
            , top
            , wValue
            , typeValue);
        }
        #endregion WriteTopElement

        #region ReadTopElement
        /// <summary>
        /// Border form of ReadTopElement: the same border helper and trailing true as
        /// ReadTl2brElement, but under the element name top.
        /// </summary>
        public static void ReadTopElement(XmlPartManagerBase partManager
        , out ST_Border valValue
        , out ST_HexColor? colorValue
        , out ST_ThemeColor? themeColorValue
        , out ST_UcharHexNumber? themeTintValue
        , out ST_UcharHexNumber? themeShadeValue
        , out ST_EighthPointMeasure? szValue
        , out ST_PointMeasure? spaceValue
        , out bool? shadowValue
        , out bool? frameValue)
        {
            ReadCT_BorderElement(partManager
            , top
            , out valValue
            , out colorValue
            , out themeColorValue
            , out themeTintValue
            , out themeShadeValue
            , out szValue
            , out spaceValue
            , out shadowValue
            , out frameValue, true);
        }
        #endregion ReadTopElement

        #region WriteTopElement
        /// <summary>
        /// Border form of WriteTopElement, writing the nine border values under top through
        /// WriteCT_BorderElement.
        /// </summary>
        public static void WriteTopElement(XmlPartManagerBase partManager
        , ST_Border valValue
        , ST_HexColor? colorValue
        , ST_ThemeColor? themeColorValue
        , ST_UcharHexNumber? themeTintValue
        , ST_UcharHexNumber? themeShadeValue
        , ST_EighthPointMeasure? szValue
        , ST_PointMeasure? spaceValue
        , bool? shadowValue
        , bool? frameValue)
        {
            WriteCT_BorderElement(partManager
            , top
            , valValue
            , colorValue
            , themeColorValue
            , themeTintValue
            , themeShadeValue
            , szValue
            , spaceValue
            , shadowValue
            , frameValue);
        }
        #endregion WriteTopElement

        #region ReadTopLinePunctElement
        /// <summary>
        /// Reads topLinePunct through the shared on/off helper, the same path as
        /// ReadTcFitTextElement.
        /// </summary>
        public static void ReadTopLinePunctElement(XmlPartManagerBase partManager
        , out bool valValue)
        {
            ReadCT_OnOffElement(partManager
            , topLinePunct
            , out valValue);
        }
        #endregion ReadTopLinePunctElement

        #region WriteTopLinePunctElement
        /// <summary>
        /// Writes topLinePunct through WriteCT_OnOffElement.
        /// </summary>
        public static void WriteTopLinePunctElement(XmlPartManagerBase partManager
        , bool valValue)
        {
            WriteCT_OnOffElement(partManager
            , topLinePunct
            , valValue);
        }
        #endregion WriteTopLinePunctElement

        #region ReadTr2blElement
        /// <summary>
        /// Reads tr2bl through the shared border reader, exactly as ReadTl2brElement does but under
        /// the element name tr2bl.
        /// </summary>
        public static void ReadTr2blElement(XmlPartManagerBase partManager
        , out ST_Border valValue
        , out ST_HexColor? colorValue
        , out ST_ThemeColor? themeColorValue
        , out ST_UcharHexNumber? themeTintValue
        , out ST_UcharHexNumber? themeShadeValue
        , out ST_EighthPointMeasure? szValue
        , out ST_PointMeasure? spaceValue
        , out bool? shadowValue
        , out bool? frameValue)
        {
            ReadCT_BorderElement(partManager
            , tr2bl
            , out valValue
            , out colorValue
            , out themeColorValue
            , out themeTintValue
            , out themeShadeValue
            , out szValue
            , out spaceValue
            , out shadowValue
            , out frameValue, true);
        }
        #endregion ReadTr2blElement

        #region WriteTr2blElement
        /// <summary>
        /// Writes tr2bl through WriteCT_BorderElement, with the same parameter list as
        /// WriteTl2brElement.
        /// </summary>
        public static void WriteTr2blElement(XmlPartManagerBase partManager
        , ST_Border valValue
        , ST_HexColor? colorValue
        , ST_ThemeColor? themeColorValue
        , ST_UcharHexNumber? themeTintValue
        , ST_UcharHexNumber? themeShadeValue
        , ST_EighthPointMeasure? szValue
        , ST_PointMeasure? spaceValue
        , bool? shadowValue
        , bool? frameValue)
        {
            WriteCT_BorderElement(partManager
            , tr2bl
            , valValue
            , colorValue
            , themeColorValue
            , themeTintValue
            , themeShadeValue
            , szValue
            , spaceValue
            , shadowValue
            , frameValue);
        }
        #endregion WriteTr2blElement
		#endregion Methods (public, static)

		#endregion Methods (public)
		
		#endregion Methods
	}
}
