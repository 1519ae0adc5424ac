/*
 * Maps the wp drawing elements that place a picture in a word-processing document to and from
 * plain values. Each Read method walks the attributes of the element the part manager's read
 * manager is on and returns them through out parameters. Each Write method opens the matching
 * element on the write manager and writes its attributes in a fixed order, with no end element.
 * Elements are named by strict-namespace qualified names, while GetNamespaceUri picks the
 * namespace URI for the document's conformance class. No state is kept between calls.
 */
namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
    using Infragistics.Documents.OfficeOpenXml.Excel;


    /// <summary>
    /// A stateless set of static read and write helpers, plus one shared instance that reports the
    /// namespace URI and prefix; every method takes the part manager whose read or write manager
    /// holds the current XML position.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class DrawingMLWordProcessingDrawing : XmlNamespaceDefinitionBase
    {
        #region Constants

        /// <summary>
        /// Namespace URIs returned by GetNamespaceUri: the first for transitional documents and the
        /// second for strict ones.
        /// </summary>
        private const string NamespaceTransitional = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        private const string NamespaceStrict = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing";
        private const string _NamespacePrefix = "wp";

        /// <summary>
        /// Qualified element names made of the strict namespace URI, a slash and the local name;
        /// the Write methods pass them with the wp prefix to WriteStartElement, and docPr is also
        /// handed to DrawingMLMain as the element to read or write.
        /// </summary>
        public const string anchor = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/anchor";
        public const string cNvGraphicFramePr = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/cNvGraphicFramePr";
        public const string docPr = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/docPr";
        public const string e2oholder = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/e2oholder";
        public const string effectExtent = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/effectExtent";
        public const string effectOffset = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/effectOffset";
        public const string extent = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/extent";
        public const string inline = "http://purl.oclc.org/ooxml/drawingml/wordprocessingDrawing/inline";

        /// <summary>
        /// Bare attribute names, used both as case labels when matching names read from a document
        /// and as the names written back; the effect methods use the same l, t, r and b spellings
        /// as string literals.
        /// </summary>
        public const string allowOverlap = "allowOverlap";
        public const string b = "b";
        public const string behindDoc = "behindDoc";
        public const string cx = "cx";
        public const string cy = "cy";
        public const string distB = "distB";
        public const string distL = "distL";
        public const string distR = "distR";
        public const string distT = "distT";
        public const string hidden = "hidden";
        public const string l = "l";
        public const string layoutInCell = "layoutInCell";
        public const string locked = "locked";
        public const string r = "r";
        public const string relativeHeight = "relativeHeight";
        public const string simplePos = "simplePos";
        public const string t = "t";

        #endregion // Constants

        #region Fields

        /// <summary>
        /// The only instance, since the constructor is private; it serves the namespace overrides,
        /// while all element methods are static and need no instance.
        /// </summary>
        public static readonly DrawingMLWordProcessingDrawing Instance = new DrawingMLWordProcessingDrawing();

        #endregion // Fields Section

        #region Constructors

        private DrawingMLWordProcessingDrawing()
        {
        }

        #endregion // Constructors Section


        #region Methods Section

        #region GetNamespaceUri


        /// <summary>
        /// Picks the namespace for the document's conformance class; for example strict yields
        /// NamespaceStrict and transitional yields NamespaceTransitional.
        /// </summary>
        public override string GetNamespaceUri(ST_ConformanceClass conformance)
        {
            switch (conformance)
            {
                case ST_ConformanceClass.transitional:
                    return DrawingMLWordProcessingDrawing.NamespaceTransitional;
                case ST_ConformanceClass.strict:
                    return DrawingMLWordProcessingDrawing.NamespaceStrict;
                // Any other conformance value is reported through Utilities.DebugFail, and the
                // method then returns the transitional URI.
                default:
                    // This is entirely an internal issue.
                    Utilities.DebugFail("This namespace is not in the specified schema.");
                    return DrawingMLWordProcessingDrawing.NamespaceTransitional;
            }
        }
        #endregion

        #region NamespacePrefix

        /// <summary>
        /// The wp prefix returned here is the same constant that every Write method passes to
        /// WriteStartElement.
        /// </summary>
        public override string NamespacePrefix
        {
            get
            {
                return _NamespacePrefix;
            }
        }
        #endregion

        #region anchor

        #region ReadAnchorElement
        /// <summary>
        /// Reads the attributes of the element the read manager is on; it neither moves the reader
        /// nor checks the element's name, so the caller must call it while the anchor element is
        /// current.
        /// </summary>
        public static void ReadAnchorElement( XmlPartManagerBase partManager
            , out Nullable<ST_WrapDistance> distTValue
            , out Nullable<ST_WrapDistance> distBValue
            , out Nullable<ST_WrapDistance> distLValue
            , out Nullable<ST_WrapDistance> distRValue
            , out bool simplePosValue
            , out uint relativeHeightValue
            , out bool behindDocValue
            , out bool lockedValue
            , out bool layoutInCellValue
            , out Nullable<bool> hiddenValue
            , out bool allowOverlapValue
            )
        {
            #region Initialize Optional Attributes
            // Defaults for absent attributes: the wrap distances and hidden stay null so a caller
            // can tell absent from present, the other flags are false, and relativeHeight is 0
            // when its attribute is missing.
            distTValue = null;
            distBValue = null;
            distLValue = null;
            distRValue = null;
            simplePosValue = false;
            relativeHeightValue = 0;
            behindDocValue = false;
            lockedValue = false;
            layoutInCellValue = false;
            hiddenValue = null;
            allowOverlapValue = false;

            #endregion // Initialize Optional Attributes

            #region Read Attributes
            // Each attribute is handled once per occurrence, so if a name repeats, the last value
            // wins; an exception from a parse leaves the method with the defaults still in the out
            // values it had not yet reached.
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                // Each name passes through GetStrictQualifiedName with the document manager, and
                // the result is matched against the bare attribute names.
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case distT:
                        // Assigning the parsed distance to the nullable out value is what marks
                        // distT as present for the caller.
                        distTValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case distB:
                        distBValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case distL:
                        distLValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case distR:
                        distRValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case simplePos:
                        // Optional attribute, read value
                        simplePosValue = (bool)ST_OnOff.Parse(attr.Value);
                        break;
                    case relativeHeight:
                        // Required attribute, read value
                        relativeHeightValue = UInt32.Parse(attr.Value, CultureInfo.InvariantCulture);
                        break;
                    case behindDoc:
                        behindDocValue = (bool)ST_OnOff.Parse(attr.Value);
                        break;
                    case locked:
                        lockedValue = (bool)ST_OnOff.Parse(attr.Value);
                        break;
                    case layoutInCell:
                        layoutInCellValue = (bool)ST_OnOff.Parse(attr.Value);
                        break;
                    case hidden:
                        // Unlike the other flags, hidden becomes non-null only when the attribute
                        // is present, so a missing attribute and an explicit false stay
                        // distinguishable.
                        hiddenValue = (bool)ST_OnOff.Parse(attr.Value);
                        break;
                    case allowOverlap:
                        allowOverlapValue = (bool)ST_OnOff.Parse(attr.Value);
                        break;
                    // Attributes with any other name are skipped without error.
                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadAnchorElement

        #region WriteAnchorElement

        /// <summary>
        /// Opens the anchor element and writes the four distances, simplePos, relativeHeight,
        /// behindDoc, locked, layoutInCell, hidden and allowOverlap in that order; nothing here
        /// closes the element.
        /// </summary>
        public static void WriteAnchorElement( XmlPartManagerBase partManager
            , Nullable<ST_WrapDistance> distTValue
            , Nullable<ST_WrapDistance> distBValue
            , Nullable<ST_WrapDistance> distLValue
            , Nullable<ST_WrapDistance> distRValue
            , bool simplePosValue
            , uint relativeHeightValue
            , bool behindDocValue
            , bool lockedValue
            , bool layoutInCellValue
            , Nullable<bool> hiddenValue
            , bool allowOverlapValue
            )
        {
            string attributeValue;

            #region anchor
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.anchor, _NamespacePrefix);
            #region distT
            // The cast to uint? keeps a null distance null, so an absent distance writes no
            // attribute; a present distance of 0 is still written, since only null is skipped.
            if ((uint?)distTValue != null)
            {
                attributeValue = distTValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distT, attributeValue);
            }
            #endregion // distT
            #region distB
            if ((uint?)distBValue != null)
            {
                attributeValue = distBValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distB, attributeValue);
            }
            #endregion // distB
            #region distL
            if ((uint?)distLValue != null)
            {
                attributeValue = distLValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distL, attributeValue);
            }
            #endregion // distL
            #region distR
            if ((uint?)distRValue != null)
            {
                attributeValue = distRValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distR, attributeValue);
            }
            #endregion // distR
            #region simplePos
            // Optional attribute, write value
            if (simplePosValue != false)
            {
                // Only a true simplePos reaches here, so false writes nothing and reads back as
                // the same false default.
                attributeValue = ST_OnOff.ToString((ST_OnOff)simplePosValue);
                partManager.XmlWriteManager.WriteAttribute(simplePos, attributeValue);
            }
            #endregion // simplePos
            #region relativeHeight
            // Required attribute, write value
            attributeValue = relativeHeightValue.ToString(CultureInfo.InvariantCulture);
            // relativeHeight is written every time, including 0, with invariant culture, so
            // 251658240 becomes "251658240" with no group separators.
            partManager.XmlWriteManager.WriteAttribute(relativeHeight, attributeValue);
            #endregion // relativeHeight

            #region behindDoc
            // behindDoc, locked, layoutInCell and allowOverlap are written even when false, unlike
            // simplePos; reading an element that lacks them and writing it back therefore adds
            // them with the false value.
            attributeValue = ST_OnOff.ToString((ST_OnOff)behindDocValue);
            partManager.XmlWriteManager.WriteAttribute(behindDoc, attributeValue);
            #endregion // behindDoc

            #region locked
            attributeValue = ST_OnOff.ToString((ST_OnOff)lockedValue);
            partManager.XmlWriteManager.WriteAttribute(locked, attributeValue);
            #endregion // locked

            #region layoutInCell
            attributeValue = ST_OnOff.ToString((ST_OnOff)layoutInCellValue);
            partManager.XmlWriteManager.WriteAttribute(layoutInCell, attributeValue);
            #endregion // layoutInCell

            #region hidden
            // hidden is written only when it has a value, so an absent attribute stays absent
            // across a read and a write.
            if (hiddenValue != null)
            {
                attributeValue = ST_OnOff.ToString((ST_OnOff)hiddenValue.Value);
                partManager.XmlWriteManager.WriteAttribute(hidden, attributeValue);
            }
            #endregion // hidden
            #region allowOverlap
            attributeValue = ST_OnOff.ToString((ST_OnOff)allowOverlapValue);
            partManager.XmlWriteManager.WriteAttribute(allowOverlap, attributeValue);

            #endregion // allowOverlap
            #endregion
        }
        #endregion // WriteAnchorElement

        #endregion // anchor
        #region cNvGraphicFramePr

        #region ReadCNvGraphicFramePrElement
        /// <summary>
        /// Marked Conditional("DEBUG"), so calls to it are compiled only into builds that define
        /// DEBUG; its loop visits each attribute of the current element, but every name falls to
        /// the default case.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadCNvGraphicFramePrElement( XmlPartManagerBase partManager
            )
        {
            // Section 1.8.1 (p. 3160-3161)

            #region Read Attributes
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadCNvGraphicFramePrElement

        #region WriteCNvGraphicFramePrElement

        /// <summary>
        /// Opens the cNvGraphicFramePr element with no attributes and writes no end element.
        /// </summary>
        public static void WriteCNvGraphicFramePrElement( XmlPartManagerBase partManager
            // Section 1.8.1 (p. 3160-3161)

            )
        {
            #region cNvGraphicFramePr
            // CT_NonVisualGraphicFrameProperties
            // Section 1.8.1 (p. 3160-3161)
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.cNvGraphicFramePr, _NamespacePrefix);
            #endregion
        }
        #endregion // WriteCNvGraphicFramePrElement

        #endregion // cNvGraphicFramePr
        #region docPr

        #region ReadDocPrElement

        /// <summary>
        /// Reads the docPr element from the current part.
        /// </summary>
        /// <param name="partManager">The part manager of the current part.</param>
        /// <param name="idValue">The value of the id attribute on the element.</param>
        /// <param name="nameValue">The value of the optional name attribute of the element.</param>
        /// <param name="descrValue">The value of the optional descr attribute of the element.</param>
        /// <param name="hiddenValue">The value of the optional hidden attribute of the element.</param>
        /// <param name="titleValue">The value of the optional title attribute of the element.</param>
        public static void ReadDocPrElement( XmlPartManagerBase partManager
            , out ST_DrawingElementId idValue
            , out string nameValue
            , out string descrValue
            , out bool hiddenValue
            , out string titleValue
            )
        {
            // CT_NonVisualDrawingProps
            // Section 1.8.3 (p. 3163-3165)

            // This is handled generically by our schema since these schema types
            // are defined in the DrawingML (main, shared, etc.) namespaces.
            // Deligate to DrawingMLMain class .
            //
            DrawingMLMain.ReadCT_NonVisualDrawingPropsElement(partManager, DrawingMLWordProcessingDrawing.docPr, out idValue, out nameValue, out descrValue, out hiddenValue, out titleValue);
        }
        #endregion // ReadDocPrElement

        #region WriteDocPrElement

        /// <summary>
        /// Writes the docPr element to the current part.
        /// </summary>
        /// <param name="partManager">The part manager of the current part.</param>
        /// <param name="idValue">The value of the id attribute to write.</param>
        /// <param name="nameValue">The value of the optional name attribute to write or null.</param>
        /// <param name="descrValue">The value of the optional descr attribute to write or null.</param>
        /// <param name="hiddenValue">The value of the optional hidden attribute to write.</param>
        /// <param name="titleValue">The value of the optional title attribute to write or null.</param>
        public static void WriteDocPrElement( XmlPartManagerBase partManager
            , ST_DrawingElementId idValue
            , string nameValue
            , string descrValue = null
            , bool hiddenValue = false
            , string titleValue = null
            )
        {
            // CT_NonVisualDrawingProps
            // Section 1.8.3 (p. 3163-3165)

            // This is handled generically by our schema since these schema types
            // are defined in the DrawingML (main, shared, etc.) namespaces.
            // Deligate to DrawingMLMain class .
            //
            DrawingMLMain.WriteCT_NonVisualDrawingPropsElement(partManager, DrawingMLWordProcessingDrawing.docPr, idValue, nameValue, descrValue, hiddenValue, titleValue);
        }
        #endregion // WriteDocPrElement

        #endregion // docPr
        #region e2oholder

        #region ReadE2oholderElement
        /// <summary>
        /// Same debug-only pattern as ReadCNvGraphicFramePrElement: every attribute of the current
        /// element is visited and ignored.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ReadE2oholderElement( XmlPartManagerBase partManager
            )
        {
            // CT_Empty
            // Section MS-DOCX 2.1.2129 (p. 490)

            #region Read Attributes
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {

                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadE2oholderElement

        #region WriteE2oholderElement

        /// <summary>
        /// Opens the e2oholder element with no attributes; nothing here closes it.
        /// </summary>
        public static void WriteE2oholderElement( XmlPartManagerBase partManager
            // CT_Empty
            // Section MS-DOCX 2.1.2129 (p. 490)

            )
        {
            #region e2oholder
            // CT_Empty
            // Section MS-DOCX 2.1.2129 (p. 490)
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.e2oholder, _NamespacePrefix);
            #endregion
        }
        #endregion // WriteE2oholderElement

        #endregion // e2oholder
        #region effectExtent

        #region ReadEffectExtentElement
        /// <summary>
        /// Reads the four sides of the current element; a side whose attribute is absent keeps a
        /// parameterless-constructed ST_Coordinate, and the result does not show which sides were
        /// present.
        /// </summary>
        public static void ReadEffectExtentElement( XmlPartManagerBase partManager
            , out ST_Coordinate lValue
            , out ST_Coordinate tValue
            , out ST_Coordinate rValue
            , out ST_Coordinate bValue
            )
        {
            // CT_EffectExtent
            // Section 1.8.3 (p. 3163-3165)

            #region Initialize Optional Attributes
            lValue = new ST_Coordinate();
            tValue = new ST_Coordinate();
            rValue = new ST_Coordinate();
            bValue = new ST_Coordinate();
            #endregion // Initialize Optional Attributes

            #region Read Attributes
            // Matching uses the literals l, t, r and b, the same strings as the constants; if a
            // side repeats, it keeps its last value.
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case "l":
                        lValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    case "t":
                        tValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    case "r":
                        rValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    case "b":
                        bValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadEffectExtentElement

        #region WriteEffectExtentElement

        /// <summary>
        /// Always writes all four sides in the order l, t, r, b, so no side can be left out; sides
        /// that were missing on read come back as the string of a parameterless-constructed
        /// ST_Coordinate.
        /// </summary>
        public static void WriteEffectExtentElement( XmlPartManagerBase partManager
            , ST_Coordinate lValue
            , ST_Coordinate tValue
            , ST_Coordinate rValue
            , ST_Coordinate bValue
            )
        {
            string attributeValue;

            #region effectExtent
            // CT_EffectExtent
            // Section 1.8.3 (p. 3163-3165)
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.effectExtent, _NamespacePrefix);
            #region l
            // Optional attribute, write value
            attributeValue = lValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("l", attributeValue);
            #endregion // l
            #region t
            // Optional attribute, write value
            attributeValue = tValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("t", attributeValue);
            #endregion // t
            #region r
            // Optional attribute, write value
            attributeValue = rValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("r", attributeValue);
            #endregion // r
            #region b
            // Optional attribute, write value
            attributeValue = bValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("b", attributeValue);
            #endregion // b
            #endregion
        }
        #endregion // WriteEffectExtentElement

        #endregion // effectExtent
        #region effectOffset

        #region ReadEffectOffsetElement
        /// <summary>
        /// The body matches ReadEffectExtentElement line for line, reading l, t, r and b from
        /// whatever element is current with the same defaults.
        /// </summary>
        public static void ReadEffectOffsetElement( XmlPartManagerBase partManager
            , out ST_Coordinate lValue
            , out ST_Coordinate tValue
            , out ST_Coordinate rValue
            , out ST_Coordinate bValue
            )
        {
            // CT_EffectExtent
            // Section 1.8.3 (p. 3163-3165)

            #region Initialize Optional Attributes
            lValue = new ST_Coordinate();
            tValue = new ST_Coordinate();
            rValue = new ST_Coordinate();
            bValue = new ST_Coordinate();
            #endregion // Initialize Optional Attributes

            #region Read Attributes
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case "l":
                        lValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    case "t":
                        tValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    case "r":
                        rValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    case "b":
                        bValue = ST_Coordinate.Parse(attr.Value);
                        break;
                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadEffectOffsetElement

        #region WriteEffectOffsetElement

        /// <summary>
        /// Same attribute order and unconditional writing as WriteEffectExtentElement, but the
        /// element opened is effectOffset rather than effectExtent.
        /// </summary>
        public static void WriteEffectOffsetElement( XmlPartManagerBase partManager
            , ST_Coordinate lValue
            , ST_Coordinate tValue
            , ST_Coordinate rValue
            , ST_Coordinate bValue
            )
        {
            string attributeValue;

            #region effectExtent
            // CT_EffectExtent
            // Section 1.8.3 (p. 3163-3165)
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.effectOffset, _NamespacePrefix);
            #region l
            // Optional attribute, write value
            attributeValue = lValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("l", attributeValue);
            #endregion // l
            #region t
            // Optional attribute, write value
            attributeValue = tValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("t", attributeValue);
            #endregion // t
            #region r
            // Optional attribute, write value
            attributeValue = rValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("r", attributeValue);
            #endregion // r
            #region b
            // Optional attribute, write value
            attributeValue = bValue.ToString();
            partManager.XmlWriteManager.WriteAttribute("b", attributeValue);
            #endregion // b
            #endregion
        }
        #endregion // WriteEffectOffsetElement

        #endregion // effectOffset
        #region extent

        #region ReadExtentElement
        /// <summary>
        /// Reads cx and cy from the current element, each 0 when its attribute is absent; for
        /// example cx="1270000" gives 1270000, and a non-numeric value throws from Int64.Parse. No
        /// range check is made here, so a negative value is passed on as read.
        /// </summary>
        public static void ReadExtentElement(XmlPartManagerBase partManager, out long cxValue, out long cyValue)
        {
            cxValue = 0;
            cyValue = 0;

            #region Read Attributes
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case cx:
                        cxValue = Int64.Parse(attr.Value, CultureInfo.InvariantCulture);
                        break;
                    case cy:
                        cyValue = Int64.Parse(attr.Value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadExtentElement

        #region WriteExtentElement

        /// <summary>
        /// Writes both cx and cy every time with invariant culture, so 1270000 becomes "1270000"
        /// and a size of 0 is written as "0" rather than left out.
        /// </summary>
        public static void WriteExtentElement(XmlPartManagerBase partManager, long cxValue, long cyValue)
        {
            string attributeValue;

            #region extent
            // CT_Positive2DSize
            // Section 1.8.3 (p. 3163-3165)
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.extent, _NamespacePrefix);
            #region cx
            // Required attribute, write value
            attributeValue = cxValue.ToString(CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(cx, attributeValue);
            #endregion // cx
            #region cy
            // Required attribute, write value
            attributeValue = cyValue.ToString(CultureInfo.InvariantCulture);
            partManager.XmlWriteManager.WriteAttribute(cy, attributeValue);
            #endregion // cy
            #endregion
        }
        #endregion // WriteExtentElement

        #endregion // extent
        #region inline

        #region ReadInlineElement
        /// <summary>
        /// Reads only the four wrap distances of the current element, each left null when absent,
        /// so WriteInlineElement leaves it out again.
        /// </summary>
        public static void ReadInlineElement( XmlPartManagerBase partManager
            , out Nullable<ST_WrapDistance> distTValue
            , out Nullable<ST_WrapDistance> distBValue
            , out Nullable<ST_WrapDistance> distLValue
            , out Nullable<ST_WrapDistance> distRValue
            )
        {
            #region Initialize Optional Attributes
            distTValue = null;
            distBValue = null;
            distLValue = null;
            distRValue = null;
            #endregion // Initialize Optional Attributes

            #region Read Attributes
            foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attr.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case distT:
                        distTValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case distB:
                        distBValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case distL:
                        distLValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    case distR:
                        distRValue = ST_WrapDistance.Parse(attr.Value);
                        break;
                    default:
                        break;
                }
            }
            #endregion // Read Attributes
        }
        #endregion // ReadInlineElement

        #region WriteInlineElement
        /// <summary>
        /// Opens the inline element and writes the distances in the order T, B, L, R, skipping any
        /// that are null; no end element is written here.
        /// </summary>
        public static void WriteInlineElement( XmlPartManagerBase partManager
            , Nullable<ST_WrapDistance> distTValue
            , Nullable<ST_WrapDistance> distBValue
            , Nullable<ST_WrapDistance> distLValue
            , Nullable<ST_WrapDistance> distRValue
            )
        {
            string attributeValue;

            #region inline
            partManager.XmlWriteManager.WriteStartElement(DrawingMLWordProcessingDrawing.inline, _NamespacePrefix);
            #region distT
            if ((uint?)distTValue != null)
            {
                attributeValue = distTValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distT, attributeValue);
            }
            #endregion // distT
            #region distB
            if ((uint?)distBValue != null)
            {
                attributeValue = distBValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distB, attributeValue);
            }
            #endregion // distB
            #region distL
            if ((uint?)distLValue != null)
            {
                attributeValue = distLValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distL, attributeValue);
            }
            #endregion // distL
            #region distR
            if ((uint?)distRValue != null)
            {
                attributeValue = distRValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(distR, attributeValue);
            }
            #endregion // distR
            #endregion
        }
        #endregion // WriteInlineElement

        #endregion // inline
        #endregion // Methods
    }
}
