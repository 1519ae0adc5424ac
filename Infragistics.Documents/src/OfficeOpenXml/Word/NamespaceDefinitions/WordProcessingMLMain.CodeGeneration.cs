/*
 * Converts a group of word-processing XML elements between their attribute text and typed values.
 * Each element has a static Read method that fills out parameters from the attributes of the
 * element the part manager's read manager is currently on. A matching Write method opens that
 * element under the "w" prefix and emits attributes through the same part manager's write manager.
 * Many pairs only forward their own element name to shared readers and writers for the border,
 * on/off, text, string, decimal, half-point and language shapes, so one attribute layout serves
 * many element names. Both directions work through the part manager passed in; no state is kept
 * between calls.
 */
namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
#pragma warning disable 1591
#pragma warning disable 0169
#pragma warning disable 0219
    using System;
    using System.Globalization;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.Shared;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
    using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
    internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
    {
/// <summary>
/// Reads the indentation element into eight optional values, one twips measure and one character
/// count for each of the start, end, hanging and first-line sides; an attribute that is absent
/// leaves its value null.
/// </summary>
public static void ReadIndElement (
            XmlPartManagerBase partManager, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_SignedTwipsMeasure> startValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> startCharsValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_SignedTwipsMeasure> endValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> endCharsValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_TwipsMeasure> hangingValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> hangingCharsValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_TwipsMeasure> firstLineValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> firstLineCharsValue)
        {
            // Every out parameter must be assigned before returning, and null here is what tells
            // the caller that an attribute did not appear.
            startValue = null;
            startCharsValue = null;
            endValue = null;
            endCharsValue = null;
            hangingValue = null;
            hangingCharsValue = null;
            firstLineValue = null;
            firstLineCharsValue = null;

            // Attributes are matched by their strict qualified name, so the same attribute written
            // with a different prefix still lands in the right case, and any name not listed is
            // skipped without error.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                // The older left and right names fall through to the same branches as start and
                // end, so for left="720" and start="360" on one element, whichever comes later in
                // the attribute sequence sets startValue.
                case left:
                case start:
                    // Start and end may be negative, so they use the signed twips type, while
                    // hanging and first-line below use the unsigned one.
                    startValue = ST_SignedTwipsMeasure.Parse(attributeValue.Value); 
                    break;
                case leftChars:
                case startChars:
                    startCharsValue = ST_DecimalNumber.Parse(attributeValue.Value); 
                    break;
                case right:
                case end:
                    endValue = ST_SignedTwipsMeasure.Parse(attributeValue.Value); 
                    break;
                case rightChars:
                case endChars:
                    endCharsValue = ST_DecimalNumber.Parse(attributeValue.Value); 
                    break;
                // Hanging and firstLine are kept as separate values; nothing here makes them
                // exclusive, so both survive a read-write round trip if both were present.
                case hanging:
                    hangingValue = ST_TwipsMeasure.Parse(attributeValue.Value); 
                    break;
                case hangingChars:
                    hangingCharsValue = ST_DecimalNumber.Parse(attributeValue.Value); 
                    break;
                case firstLine:
                    firstLineValue = ST_TwipsMeasure.Parse(attributeValue.Value); 
                    break;
                case firstLineChars:
                    firstLineCharsValue = ST_DecimalNumber.Parse(attributeValue.Value); 
                    break;
                }
            }
        }
        /// <summary>
        /// Writes the indentation element with only the attributes whose values are present; all
        /// eight may be null, giving a bare element with no attributes.
        /// </summary>
        public static void WriteIndElement(
            XmlPartManagerBase partManager, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_SignedTwipsMeasure> startValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> startCharsValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_SignedTwipsMeasure> endValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> endCharsValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_TwipsMeasure> hangingValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> hangingCharsValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_TwipsMeasure> firstLineValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_DecimalNumber> firstLineCharsValue)
        {
            // The write manager is fetched once to open the element, while the attribute calls
            // below reach it through the part manager again; both refer to the same manager.
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                // The element is opened before any attribute is written, since the attributes
                // attach to the most recently started element.
                writeManager.WriteStartElement(ind, "w");
                // Only the start and end names are written, so a value read from a left or right
                // attribute comes back out as start or end.
                if (startValue.HasValue)
                {
                    val = startValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(start, val);
                }
                // The character-count values are tested through a conversion to a nullable int; a
                // null input stays null through that lifted conversion, so the test acts as a
                // presence check like HasValue.
                if ((global::System.Nullable<int>)startCharsValue != null)
                {
                    val = startCharsValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(startChars, val);
                }
                if (endValue.HasValue)
                {
                    val = endValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(end, val);
                }
                if ((global::System.Nullable<int>)endCharsValue != null)
                {
                    val = endCharsValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(endChars, val);
                }
                if (hangingValue.HasValue)
                {
                    val = hangingValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(hanging, val);
                }
                if ((global::System.Nullable<int>)hangingCharsValue != null)
                {
                    val = hangingCharsValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(hangingChars, val);
                }
                if (firstLineValue.HasValue)
                {
                    val = firstLineValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(firstLine, val);
                }
                if ((global::System.Nullable<int>)firstLineCharsValue != null)
                {
                    val = firstLineCharsValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(firstLineChars, val);
                }
            }
        }
/// <summary>
/// Reads an insertion-revision element into its author, date and id; each stays null when its
/// attribute is missing.
/// </summary>
public static void ReadInsElement (
            XmlPartManagerBase partManager, 
            out global::System.String authorValue, 
            out global::System.Nullable<global::System.DateTime> dateValue, 
            out global::System.String idValue)
        {
            // Nulls are the defaults, so an element lacking author or id yields null strings
            // rather than empty ones.
            authorValue = null;
            dateValue = null;
            idValue = null;

            // Unknown attributes fall through the switch untouched, and a repeated attribute
            // simply overwrites the earlier value.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case author:
                    authorValue = attributeValue.Value;
                    break;
                case date:
                    // Parsing with the invariant culture makes the result independent of the
                    // machine's regional settings, matching the invariant formatting used when
                    // writing.
                    dateValue = DateTime.Parse(attributeValue.Value, CultureInfo.InvariantCulture);
                    break;
                case id:
                    idValue = attributeValue.Value;
                    break;
                }
            }
        }
        /// <summary>
        /// Writes the insertion-revision element; author and id are written on every call, while
        /// date is written only when it has a value.
        /// </summary>
        public static void WriteInsElement(
            XmlPartManagerBase partManager, 
            global::System.String authorValue, 
            global::System.Nullable<global::System.DateTime> dateValue, 
            global::System.String idValue)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                // The element is started first so the following attributes attach to it.
                writeManager.WriteStartElement(ins, "w");
                val = authorValue;
                // The author attribute is written whatever authorValue holds, including null.
                partManager.XmlWriteManager.WriteAttribute(author, val);
                if (dateValue.HasValue)
                {
                    // The date is formatted as an ISO 8601 date-time with its zone, using the
                    // invariant culture, so that ReadInsElement, which parses with the same
                    // culture, reads back the same value.
                    val = dateValue.Value.ToString("yyyy-MM-dd'T'HH:mm:ssK", CultureInfo.InvariantCulture);
                    partManager.XmlWriteManager.WriteAttribute(date, val);
                }
                val = idValue;
                partManager.XmlWriteManager.WriteAttribute(id, val);
            }
        }
/// <summary>
/// Reads the inside-horizontal border element into a border style plus optional color, theme, size,
/// spacing, shadow and frame values.
/// </summary>
public static void ReadInsideHElement (
            XmlPartManagerBase partManager, 
            out ST_Border valValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor> colorValue, 
            out global::System.Nullable<ST_ThemeColor> themeColorValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeTintValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeShadeValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_EighthPointMeasure> szValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure> spaceValue, 
            out global::System.Nullable<global::System.Boolean> shadowValue, 
            out global::System.Nullable<global::System.Boolean> frameValue)
        {
            // All parsing is done by the shared border reader; only the element name differs
            // between this and the other border readers here, and each passes the same trailing
            // true flag.
            ReadCT_BorderElement(
                partManager, 
                insideH, 
                out valValue, 
                out colorValue, 
                out themeColorValue, 
                out themeTintValue, 
                out themeShadeValue, 
                out szValue, 
                out spaceValue, 
                out shadowValue, 
                out frameValue, 
                true);
        }
        /// <summary>
        /// Writes the inside-horizontal border element by handing every value unchanged to the
        /// shared border writer under the insideH name.
        /// </summary>
        public static void WriteInsideHElement(
            XmlPartManagerBase partManager, 
            ST_Border valValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor> colorValue, 
            global::System.Nullable<ST_ThemeColor> themeColorValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeTintValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeShadeValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_EighthPointMeasure> szValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure> spaceValue, 
            global::System.Nullable<global::System.Boolean> shadowValue, 
            global::System.Nullable<global::System.Boolean> frameValue)
        {
            // The shared writer takes the same argument order as the reader's out parameters, so
            // values read by ReadInsideHElement can be passed straight back here.
            WriteCT_BorderElement(
                partManager, 
                insideH, 
                valValue, 
                colorValue, 
                themeColorValue, 
                themeTintValue, 
                themeShadeValue, 
                szValue, 
                spaceValue, 
                shadowValue, 
                frameValue);
        }
/// <summary>
/// Reads the inside-vertical border element; it differs from ReadInsideHElement only in the element
/// name passed to the shared reader.
/// </summary>
public static void ReadInsideVElement (
            XmlPartManagerBase partManager, 
            out ST_Border valValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor> colorValue, 
            out global::System.Nullable<ST_ThemeColor> themeColorValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeTintValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeShadeValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_EighthPointMeasure> szValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure> spaceValue, 
            out global::System.Nullable<global::System.Boolean> shadowValue, 
            out global::System.Nullable<global::System.Boolean> frameValue)
        {
            ReadCT_BorderElement(
                partManager, 
                insideV, 
                out valValue, 
                out colorValue, 
                out themeColorValue, 
                out themeTintValue, 
                out themeShadeValue, 
                out szValue, 
                out spaceValue, 
                out shadowValue, 
                out frameValue, 
                true);
        }
        /// <summary>
        /// Writes the inside-vertical border element through the shared border writer, differing
        /// from WriteInsideHElement only in the element name.
        /// </summary>
        public static void WriteInsideVElement(
            XmlPartManagerBase partManager, 
            ST_Border valValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor> colorValue, 
            global::System.Nullable<ST_ThemeColor> themeColorValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeTintValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeShadeValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_EighthPointMeasure> szValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure> spaceValue, 
            global::System.Nullable<global::System.Boolean> shadowValue, 
            global::System.Nullable<global::System.Boolean> frameValue)
        {
            WriteCT_BorderElement(
                partManager, 
                insideV, 
                valValue, 
                colorValue, 
                themeColorValue, 
                themeTintValue, 
                themeShadeValue, 
                szValue, 
                spaceValue, 
                shadowValue, 
                frameValue);
        }
        /// <summary>
        /// Reads the text content of the instruction-text element through the shared text reader.
        /// </summary>
        public static void ReadInstrTextElement (
            XmlPartManagerBase partManager, 
            out global::System.String value)
        {
            ReadCT_TextElement(
                partManager, 
                instrText, 
                out value);
        }
        /// <summary>
        /// Writes the instruction-text element through the shared text writer; the optional
        /// callback is null by default and is passed through unchanged.
        /// </summary>
        public static void WriteInstrTextElement(
            XmlPartManagerBase partManager, 
            global::System.String value, 
            global::System.Action beforeWriteValueCallback = null)
        {
            WriteCT_TextElement(
                partManager, 
                instrText, 
                value, 
                beforeWriteValueCallback);
        }
        /// <summary>
        /// Reads the isLgl element as a single boolean through the shared on/off reader.
        /// </summary>
        public static void ReadIsLglElement (
            XmlPartManagerBase partManager, 
            out global::System.Boolean valValue)
        {
            ReadCT_OnOffElement(
                partManager, 
                isLgl, 
                out valValue);
        }
        public static void WriteIsLglElement(
            XmlPartManagerBase partManager, 
            global::System.Boolean valValue)
        {
            WriteCT_OnOffElement(
                partManager, 
                isLgl, 
                valValue);
        }
/// <summary>
/// Reads a paragraph justification element; this overload is chosen when the caller's out variable
/// is ST_Jc, while the ST_JcTable overload below shares the same name and element.
/// </summary>
public static void ReadJcElement (
            XmlPartManagerBase partManager, 
            out ST_Jc valValue)
        {
            // The element starts as start when there is no val attribute, so a missing attribute
            // gives start rather than an error.
            valValue = ST_Jc.start;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case val:
                    // The current value is handed to the parser along with the text and the part
                    // manager, so the parser receives the default of start when this is the first
                    // val seen.
                    valValue = ParseST_JcText(attributeValue.Value, valValue, partManager); 
                    break;
                }
            }
        }
        /// <summary>
        /// Writes a paragraph justification element, turning the enum into its attribute text
        /// through GetST_JcText.
        /// </summary>
        public static void WriteJcElement(
            XmlPartManagerBase partManager, 
            ST_Jc valValue)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                writeManager.WriteStartElement(jc, "w");
                val = GetST_JcText(partManager, valValue);
                // Inside this block the local string named val hides the class member of the same
                // name, so the attribute name has to be qualified with the class name.
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, val);
            }
        }
/// <summary>
/// Reads the same jc element for tables; picking this overload over the ST_Jc one depends only on
/// the type of the caller's out variable.
/// </summary>
public static void ReadJcElement (
            XmlPartManagerBase partManager, 
            out ST_JcTable valValue)
        {
            // The table form defaults to center when val is absent, unlike the paragraph form,
            // which defaults to start.
            valValue = ST_JcTable.center;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case val:
                    valValue = ParseST_JcTableText(attributeValue.Value, valValue, partManager); 
                    break;
                }
            }
        }
        /// <summary>
        /// Writes the table form of the jc element; the element name is the same as for paragraphs
        /// and only the enum-to-text conversion differs.
        /// </summary>
        public static void WriteJcElement(
            XmlPartManagerBase partManager, 
            ST_JcTable valValue)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                writeManager.WriteStartElement(jc, "w");
                val = GetST_JcTableText(partManager, valValue);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, val);
            }
        }
        /// <summary>
        /// The keepLines element is read and written as one boolean through the shared on/off
        /// helpers, with only the element name varying.
        /// </summary>
        public static void ReadKeepLinesElement (
            XmlPartManagerBase partManager, 
            out global::System.Boolean valValue)
        {
            ReadCT_OnOffElement(
                partManager, 
                keepLines, 
                out valValue);
        }
        public static void WriteKeepLinesElement(
            XmlPartManagerBase partManager, 
            global::System.Boolean valValue)
        {
            WriteCT_OnOffElement(
                partManager, 
                keepLines, 
                valValue);
        }
        /// <summary>
        /// The keepNext element uses the same shared on/off helpers as keepLines, so both follow
        /// one parsing and formatting rule.
        /// </summary>
        public static void ReadKeepNextElement (
            XmlPartManagerBase partManager, 
            out global::System.Boolean valValue)
        {
            ReadCT_OnOffElement(
                partManager, 
                keepNext, 
                out valValue);
        }
        public static void WriteKeepNextElement(
            XmlPartManagerBase partManager, 
            global::System.Boolean valValue)
        {
            WriteCT_OnOffElement(
                partManager, 
                keepNext, 
                valValue);
        }
        /// <summary>
        /// The kerning element holds a half-point measure, so it goes through the shared half-point
        /// reader rather than a twips reader.
        /// </summary>
        public static void ReadKernElement (
            XmlPartManagerBase partManager, 
            out ST_HpsMeasure valValue)
        {
            ReadCT_HpsMeasureElement(
                partManager, 
                kern, 
                out valValue);
        }
        public static void WriteKernElement(
            XmlPartManagerBase partManager, 
            ST_HpsMeasure valValue)
        {
            WriteCT_HpsMeasureElement(
                partManager, 
                kern, 
                valValue);
        }
        /// <summary>
        /// Reads the language element's three language strings, the general one, the East Asian one
        /// and the bidirectional one, through the shared language reader.
        /// </summary>
        public static void ReadLangElement (
            XmlPartManagerBase partManager, 
            out global::System.String valValue, 
            out global::System.String eastAsiaValue, 
            out global::System.String bidiValue)
        {
            ReadCT_LanguageElement(
                partManager, 
                lang, 
                out valValue, 
                out eastAsiaValue, 
                out bidiValue);
        }
        /// <summary>
        /// Writes the language element by passing the three strings to the shared language writer
        /// in the same order the reader returns them.
        /// </summary>
        public static void WriteLangElement(
            XmlPartManagerBase partManager, 
            global::System.String valValue, 
            global::System.String eastAsiaValue, 
            global::System.String bidiValue)
        {
            WriteCT_LanguageElement(
                partManager, 
                lang, 
                valValue, 
                eastAsiaValue, 
                bidiValue);
        }
        /// <summary>
        /// Reads the left border element through the shared border reader, with the same trailing
        /// true flag as the inside-border readers.
        /// </summary>
        public static void ReadLeftElement (
            XmlPartManagerBase partManager, 
            out ST_Border valValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor> colorValue, 
            out global::System.Nullable<ST_ThemeColor> themeColorValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeTintValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeShadeValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_EighthPointMeasure> szValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure> spaceValue, 
            out global::System.Nullable<global::System.Boolean> shadowValue, 
            out global::System.Nullable<global::System.Boolean> frameValue)
        {
            // The left name here is the same member used as an alias for start in ReadIndElement;
            // the element being read, not the name, decides which meaning applies.
            ReadCT_BorderElement(
                partManager, 
                left, 
                out valValue, 
                out colorValue, 
                out themeColorValue, 
                out themeTintValue, 
                out themeShadeValue, 
                out szValue, 
                out spaceValue, 
                out shadowValue, 
                out frameValue, 
                true);
        }
        /// <summary>
        /// Writes the left border element through the shared border writer; unlike indentation,
        /// this element keeps the left name on output.
        /// </summary>
        public static void WriteLeftElement(
            XmlPartManagerBase partManager, 
            ST_Border valValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_HexColor> colorValue, 
            global::System.Nullable<ST_ThemeColor> themeColorValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeTintValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_UcharHexNumber> themeShadeValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_EighthPointMeasure> szValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_PointMeasure> spaceValue, 
            global::System.Nullable<global::System.Boolean> shadowValue, 
            global::System.Nullable<global::System.Boolean> frameValue)
        {
            WriteCT_BorderElement(
                partManager, 
                left, 
                valValue, 
                colorValue, 
                themeColorValue, 
                themeTintValue, 
                themeShadeValue, 
                szValue, 
                spaceValue, 
                shadowValue, 
                frameValue);
        }
        /// <summary>
        /// The link element carries one string value and uses the shared string reader and writer.
        /// </summary>
        public static void ReadLinkElement (
            XmlPartManagerBase partManager, 
            out global::System.String valValue)
        {
            ReadCT_StringElement(
                partManager, 
                link, 
                out valValue);
        }
        public static void WriteLinkElement(
            XmlPartManagerBase partManager, 
            global::System.String valValue)
        {
            WriteCT_StringElement(
                partManager, 
                link, 
                valValue);
        }
        /// <summary>
        /// The locked element is one boolean, read and written through the shared on/off helpers.
        /// </summary>
        public static void ReadLockedElement (
            XmlPartManagerBase partManager, 
            out global::System.Boolean valValue)
        {
            ReadCT_OnOffElement(
                partManager, 
                locked, 
                out valValue);
        }
        public static void WriteLockedElement(
            XmlPartManagerBase partManager, 
            global::System.Boolean valValue)
        {
            WriteCT_OnOffElement(
                partManager, 
                locked, 
                valValue);
        }
/// <summary>
/// Reads a list-level element into its level index plus an optional template code and tentative
/// flag.
/// </summary>
public static void ReadLvlElement (
            XmlPartManagerBase partManager, 
            out ST_DecimalNumber ilvlValue, 
            out global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_LongHexNumber> tplcValue, 
            out global::System.Nullable<global::System.Boolean> tentativeValue)
        {
            // The level index is required by the write side, so a missing ilvl attribute gives
            // ST_DecimalNumber.Empty rather than null.
            ilvlValue = ST_DecimalNumber.Empty;
            tplcValue = null;
            tentativeValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case ilvl:
                    ilvlValue = ST_DecimalNumber.Parse(attributeValue.Value); 
                    break;
                case tplc:
                    tplcValue = ST_LongHexNumber.Parse(attributeValue.Value); 
                    break;
                case tentative:
                    // The tentative flag is parsed as an on/off value, so it takes the on/off
                    // parsing rules instead of plain boolean text.
                    tentativeValue = ST_OnOff.Parse(attributeValue.Value); 
                    break;
                }
            }
        }
        /// <summary>
        /// Writes a list-level element; ilvl is written on every call while the template code and
        /// tentative flag default to null and are written only when given.
        /// </summary>
        public static void WriteLvlElement(
            XmlPartManagerBase partManager, 
            ST_DecimalNumber ilvlValue, 
            global::System.Nullable<global::Infragistics.Documents.OfficeOpenXml.Core.ST_LongHexNumber> tplcValue = null, 
            global::System.Nullable<global::System.Boolean> tentativeValue = null)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                writeManager.WriteStartElement(lvl, "w");
                // Because ilvl is not optional, Empty from a read with no ilvl attribute is still
                // formatted and written here.
                val = ilvlValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(ilvl, val);
                if (tplcValue.HasValue)
                {
                    val = tplcValue.ToString();
                    partManager.XmlWriteManager.WriteAttribute(tplc, val);
                }
                if (tentativeValue.HasValue)
                {
                    // The tentative flag is formatted with ST_OnOff, the same type that parsed it
                    // in ReadLvlElement, so the text round-trips.
                    val = ST_OnOff.ToString(tentativeValue.Value);
                    partManager.XmlWriteManager.WriteAttribute(tentative, val);
                }
            }
        }
/// <summary>
/// Reads the level justification element; it parses val just as the paragraph jc reader does,
/// defaulting to start.
/// </summary>
public static void ReadLvlJcElement (
            XmlPartManagerBase partManager, 
            out ST_Jc valValue)
        {
            valValue = ST_Jc.start;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case val:
                    valValue = ParseST_JcText(attributeValue.Value, valValue, partManager); 
                    break;
                }
            }
        }
        /// <summary>
        /// Writes the level justification element under the lvlJc name with the same enum-to-text
        /// conversion as the paragraph jc writer.
        /// </summary>
        public static void WriteLvlJcElement(
            XmlPartManagerBase partManager, 
            ST_Jc valValue)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                writeManager.WriteStartElement(lvlJc, "w");
                val = GetST_JcText(partManager, valValue);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, val);
            }
        }
/// <summary>
/// Reads a level-override element, whose only attribute of interest is the level index.
/// </summary>
public static void ReadLvlOverrideElement (
            XmlPartManagerBase partManager, 
            out ST_DecimalNumber ilvlValue)
        {
            // As with ReadLvlElement, a missing ilvl gives ST_DecimalNumber.Empty instead of null.
            ilvlValue = ST_DecimalNumber.Empty;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case ilvl:
                    ilvlValue = ST_DecimalNumber.Parse(attributeValue.Value); 
                    break;
                }
            }
        }
        /// <summary>
        /// Writes a level-override element carrying only the ilvl attribute.
        /// </summary>
        public static void WriteLvlOverrideElement(
            XmlPartManagerBase partManager, 
            ST_DecimalNumber ilvlValue)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                writeManager.WriteStartElement(lvlOverride, "w");
                val = ilvlValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(ilvl, val);
            }
        }
        /// <summary>
        /// The level-restart element holds one decimal number and goes through the shared decimal
        /// reader and writer.
        /// </summary>
        public static void ReadLvlRestartElement (
            XmlPartManagerBase partManager, 
            out ST_DecimalNumber valValue)
        {
            ReadCT_DecimalNumberElement(
                partManager, 
                lvlRestart, 
                out valValue);
        }
        public static void WriteLvlRestartElement(
            XmlPartManagerBase partManager, 
            ST_DecimalNumber valValue)
        {
            WriteCT_DecimalNumberElement(
                partManager, 
                lvlRestart, 
                valValue);
        }
/// <summary>
/// Reads the level text, giving null either when no val attribute exists or when the null attribute
/// is set.
/// </summary>
public static void ReadLvlTextElement (
            XmlPartManagerBase partManager, 
            out global::System.String valValue)
        {
            // The null flag is collected separately so it can be applied after every attribute is
            // seen.
            bool isNullValue = false;
            valValue = null;

            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                case val:
                    valValue = attributeValue.Value; 
                    break;
                case _null:
                    // The null attribute is parsed as an on/off value, so only a value that parses
                    // as true clears the text.
                    isNullValue = ST_OnOff.Parse(attributeValue.Value); 
                    break;
                }
            }

            // Checking after the loop means a true null attribute wins whether it comes before or
            // after val; with val="%1." and null set to true, the result is null.
            if (isNullValue)
                valValue = null;
        }
        /// <summary>
        /// Writes the level text, using the null attribute to stand for a null string so that
        /// ReadLvlTextElement gives back null.
        /// </summary>
        public static void WriteLvlTextElement(
            XmlPartManagerBase partManager, 
            global::System.String valValue)
        {
            XmlWriteManager writeManager = partManager.XmlWriteManager;
            {
                string val;
                writeManager.WriteStartElement(lvlText, "w");
                // Exactly one attribute is written: the null flag when the string is null,
                // otherwise val, so the two never appear together.
                if (valValue == null)
                {
                    // The true value is formatted through ST_OnOff, the same type the reader uses
                    // to parse it.
                    val = ST_OnOff.True.ToString();
                    partManager.XmlWriteManager.WriteAttribute(_null, val);
                }
                else
                    partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, valValue);
            }
        }
        /// <summary>
        /// The mirrorIndents element is one boolean, read and written through the shared on/off
        /// helpers under its own element name.
        /// </summary>
        public static void ReadMirrorIndentsElement (
            XmlPartManagerBase partManager, 
            out global::System.Boolean valValue)
        {
            ReadCT_OnOffElement(
                partManager, 
                mirrorIndents, 
                out valValue);
        }
        public static void WriteMirrorIndentsElement(
            XmlPartManagerBase partManager, 
            global::System.Boolean valValue)
        {
            WriteCT_OnOffElement(
                partManager, 
                mirrorIndents, 
                valValue);
        }
    }
}
