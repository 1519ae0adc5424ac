/*
 * Each Read method walks the attributes of the element the read manager is positioned on, converts
 * each attribute name to its strict qualified form, and matches it against the name constants; any
 * attribute that is missing leaves its default in place. Each Write method starts an element with
 * the "w" prefix and writes attributes through the write manager, and none of them writes an end
 * element. The public methods at the bottom bind a fixed element name to one of the shared CT_
 * helpers, so each helper's defaults apply to every element routed through it. The document
 * manager's conformance class chooses between the strict and transitional spellings for text
 * direction and table width values.
 */
namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
    using System;
    using System.Diagnostics;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
    
    internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
    {
        #region Public members

        /// <summary>
        /// Qualified element names that the public wrappers pass to the shared helpers.
        /// WriteAbstractNumElement also uses abstractNum as the name of the element it opens.
        /// </summary>
        public const string abstractNum = "http://purl.oclc.org/ooxml/wordprocessingml/main/abstractNum";
        public const string adjustRightInd = "http://purl.oclc.org/ooxml/wordprocessingml/main/adjustRightInd";
        public const string aliases = "http://purl.oclc.org/ooxml/wordprocessingml/main/aliases";
        public const string autoRedefine = "http://purl.oclc.org/ooxml/wordprocessingml/main/autoRedefine";
        public const string num = "http://purl.oclc.org/ooxml/wordprocessingml/main/num";

        #endregion Public members

        #region Private members

        /// <summary>
        /// Attribute names that the read switches match against and that are passed to
        /// WriteAttribute. They are constants so they can serve as case labels. abstractNumId is
        /// used both as an attribute name on abstractNum and as the element name in
        /// ReadAbstractNumIdElement.
        /// </summary>
        public const string abstractNumId = "http://purl.oclc.org/ooxml/wordprocessingml/main/abstractNumId";
        public const string clear = "http://purl.oclc.org/ooxml/wordprocessingml/main/clear";
        public const string eastAsia = "http://purl.oclc.org/ooxml/wordprocessingml/main/eastAsia";
        public const string frame = "http://purl.oclc.org/ooxml/wordprocessingml/main/frame";
        public const string left = "http://purl.oclc.org/ooxml/wordprocessingml/main/left";
        public const string right = "http://purl.oclc.org/ooxml/wordprocessingml/main/right";
        public const string space = "http://purl.oclc.org/ooxml/wordprocessingml/main/space";
        public const string themeColor = "http://purl.oclc.org/ooxml/wordprocessingml/main/themeColor";
        public const string themeShade = "http://purl.oclc.org/ooxml/wordprocessingml/main/themeShade";
        public const string themeTint = "http://purl.oclc.org/ooxml/wordprocessingml/main/themeTint";
        public const string type = "http://purl.oclc.org/ooxml/wordprocessingml/main/type";
        public const string val = "http://purl.oclc.org/ooxml/wordprocessingml/main/val";
        public const string bidi = "http://purl.oclc.org/ooxml/wordprocessingml/main/bidi";
        public const string color = "http://purl.oclc.org/ooxml/wordprocessingml/main/color";
        public const string end = "http://purl.oclc.org/ooxml/wordprocessingml/main/end";
        public const string shadow = "http://purl.oclc.org/ooxml/wordprocessingml/main/shadow";
        public const string start = "http://purl.oclc.org/ooxml/wordprocessingml/main/start";
        public const string sz = "http://purl.oclc.org/ooxml/wordprocessingml/main/sz";
        public const string w = "http://purl.oclc.org/ooxml/wordprocessingml/main/w";

        /// <summary>
        /// Maps tab alignment text to ST_TabJc and accepts both the strict tokens and the
        /// transitional left and right, which fold into start and end. For example, "left" returns
        /// ST_TabJc.start and "right" returns ST_TabJc.end, so a transitional file reads the same
        /// as a strict one. Null, empty or unrecognised text returns defaultValue, and the match is
        /// exact and case-sensitive.
        /// </summary>
        private static ST_TabJc ParseST_TabJcText(string value, ST_TabJc defaultValue, XmlPartManagerBase partManager)
        {
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            const string ST_TabJc_bar = "bar";
            const string ST_TabJc_center = "center";
            const string ST_TabJc_clear = "clear";
            const string ST_TabJc_decimal = "decimal";
            const string ST_TabJc_num = "num";
            const string ST_TabJc_left = "left";
            const string ST_TabJc_start = "start";
            const string ST_TabJc_right = "right";
            const string ST_TabJc_end = "end";
            switch (value)
            {
                case ST_TabJc_bar:
                    return ST_TabJc.bar;
                case ST_TabJc_center:
                    return ST_TabJc.center;
                case ST_TabJc_clear:
                    return ST_TabJc.clear;
                case ST_TabJc_decimal:
                    // The enum member has a leading underscore because decimal is a C# keyword;
                    // the matched text is still "decimal".
                    return ST_TabJc._decimal;
                case ST_TabJc_num:
                    return ST_TabJc.num;
                // Transitional spelling, mapped to the same value as its strict counterpart in the
                // next case.
                case ST_TabJc_left:
                    return ST_TabJc.start;
                case ST_TabJc_start:
                    return ST_TabJc.start;
                case ST_TabJc_right:
                    return ST_TabJc.end;
                case ST_TabJc_end:
                    return ST_TabJc.end;
                default:
                    return defaultValue;
            }
        }
        /// <summary>
        /// Produces the attribute text for a text direction. In a strict document the enum name is
        /// written as it is, so tbV gives "tbV". In a transitional document the older spellings are
        /// used, so tbV gives "lrTbV" and lr gives "btLr". ParseST_TextDirectionText accepts both
        /// sets, so either output reads back to the same value.
        /// </summary>
        private static string GetST_TextDirectionText(XmlPartManagerBase partManager, ST_TextDirection value)
        {
            // The owning document's conformance decides which spelling set is used; the enum names
            // are themselves the strict tokens.
            if (partManager.DocumentManager.Conformance == ST_ConformanceClass.strict)
                return value.ToString();

            switch (value)
            {
                case ST_TextDirection.tb:
                    return "lrTb";
                case ST_TextDirection.tbV:
                    return "lrTbV";
                case ST_TextDirection.lr:
                    return "btLr";
                case ST_TextDirection.lrV:
                    return "tbLrV";
                case ST_TextDirection.rl:
                    return "tbRl";
                case ST_TextDirection.rlV:
                    return "tbRlV";
                // Any value without a transitional spelling listed above falls back to its enum
                // name.
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Accepts each direction in both its transitional and strict spelling and always returns
        /// the strict enum value. For example, "tbRl" and "rl" both give ST_TextDirection.rl. Null,
        /// empty or unrecognised text returns defaultValue. These pairs mirror
        /// GetST_TextDirectionText, so a write followed by a read gives back the same value in
        /// either conformance.
        /// </summary>
        private static ST_TextDirection ParseST_TextDirectionText(string value, ST_TextDirection defaultValue, XmlPartManagerBase partManager)
        {
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            switch (value)
            {
                case "btLr":
                    return ST_TextDirection.lr;
                case "lr":
                    return ST_TextDirection.lr;
                case "tbLrV":
                    return ST_TextDirection.lrV;
                case "lrV":
                    return ST_TextDirection.lrV;
                case "tbRl":
                    return ST_TextDirection.rl;
                case "rl":
                    return ST_TextDirection.rl;
                case "tbRlV":
                    return ST_TextDirection.rlV;
                case "rlV":
                    return ST_TextDirection.rlV;
                case "lrTb":
                    return ST_TextDirection.tb;
                case "tb":
                    return ST_TextDirection.tb;
                case "lrTbV":
                    return ST_TextDirection.tbV;
                case "tbV":
                    return ST_TextDirection.tbV;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Reads a border element's attributes into the out parameters. Every output is reset
        /// first, so an attribute missing from the element leaves val at nil and the other values
        /// null; callers can therefore tell an absent attribute from a present one. Unknown
        /// attributes are skipped. If an attribute repeats, the last one wins, because each match
        /// overwrites the earlier value.
        /// </summary>
        private static void ReadCT_BorderElement(XmlPartManagerBase partManager, string elementName, out ST_Border valValue, out ST_HexColor? colorValue, out ST_ThemeColor? themeColorValue, out ST_UcharHexNumber? themeTintValue, out ST_UcharHexNumber? themeShadeValue, out ST_EighthPointMeasure? szValue, out ST_PointMeasure? spaceValue, out bool? shadowValue, out bool? frameValue, bool verifyElementName = true)
        {
            valValue = ST_Border.nil;
            colorValue = default(ST_HexColor?);
            themeColorValue = default(ST_ThemeColor?);
            themeTintValue = default(ST_UcharHexNumber?);
            themeShadeValue = default(ST_UcharHexNumber?);
            szValue = default(ST_EighthPointMeasure?);
            spaceValue = default(ST_PointMeasure?);
            shadowValue = default(bool?);
            frameValue = default(bool?);

            // Only the attributes of the element the read manager currently sits on are visited,
            // so it must already be positioned on the border element.
            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                // The name is converted to its strict qualified form before the switch, so the
                // strict constants above can serve as the case labels.
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        // The current val is passed as the fallback, so unparseable text leaves
                        // nil, or an earlier parsed val, in place.
                        valValue = ParseAttributeEnumValue(attribute.Value, valValue);
                        break;
                    case color:
                        colorValue = ST_HexColor.Parse(attribute.Value);
                        break;
                    case themeColor:
                        // Unparseable theme colour text gives ST_ThemeColor.none rather than null,
                        // because the attribute was present.
                        themeColorValue = ParseAttributeEnumValue(attribute.Value, ST_ThemeColor.none);
                        break;
                    case themeTint:
                        themeTintValue = ST_UcharHexNumber.Parse(attribute.Value);
                        break;
                    case themeShade:
                        themeShadeValue = ST_UcharHexNumber.Parse(attribute.Value);
                        break;
                    case sz:
                        szValue = ST_EighthPointMeasure.Parse(attribute.Value);
                        break;
                    case space:
                        spaceValue = ST_PointMeasure.Parse(attribute.Value);
                        break;
                    case shadow:
                        // The ST_OnOff result is converted to bool, so every accepted on/off
                        // spelling collapses to true or false; writing converts it back through
                        // ST_OnOff.
                        shadowValue = (bool)ST_OnOff.Parse(attribute.Value);
                        break;
                    case frame:
                        frameValue = (bool)ST_OnOff.Parse(attribute.Value);
                        break;
                }
            }
        }
        /// <summary>
        /// Writes a border element. It starts the element with the "w" prefix, always writes val,
        /// then writes each optional attribute in a fixed order only when its value is non-null. No
        /// end element is written here. Passing in the outputs of ReadCT_BorderElement writes back
        /// exactly the optional attributes that were present.
        /// </summary>
        private static void WriteCT_BorderElement(XmlPartManagerBase partManager, string elementName, ST_Border valValue, ST_HexColor? colorValue, ST_ThemeColor? themeColorValue, ST_UcharHexNumber? themeTintValue, ST_UcharHexNumber? themeShadeValue, ST_EighthPointMeasure? szValue, ST_PointMeasure? spaceValue, bool? shadowValue, bool? frameValue)
        {
            var context = partManager.XmlWriteManager;

            string attributeValue;

            context.WriteStartElement(elementName, "w");

            // always write val, even if it is the default
            attributeValue = GetEnumAttributeString(valValue);
            // ReadCT_BorderElement defaults val to nil, so a border read without val is written
            // back with an explicit val attribute.
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, attributeValue);

            if (colorValue != null)
            {
                attributeValue = colorValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.color, attributeValue);
            }
            if (themeColorValue != null)
            {
                attributeValue = GetEnumAttributeString((ST_ThemeColor)themeColorValue);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeColor, attributeValue);
            }
            // Written only when a tint was supplied; the text comes from the value's own ToString.
            if ((themeTintValue == null ? (int?)null : (int?)(byte)themeTintValue) != null)
            {
                attributeValue = themeTintValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeTint, attributeValue);
            }
            if ((themeShadeValue == null ? (int?)null : (int?)(byte)themeShadeValue) != null)
            {
                attributeValue = themeShadeValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeShade, attributeValue);
            }
            if (szValue != null)
            {
                attributeValue = szValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.sz, attributeValue);
            }
            if (spaceValue != null)
            {
                attributeValue = spaceValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.space, attributeValue);
            }
            if (shadowValue != null)
            {
                // The bool goes back through ST_OnOff, so the text uses the same on/off form as
                // WriteCT_OnOffElement.
                attributeValue = ST_OnOff.ToString((ST_OnOff)shadowValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.shadow, attributeValue);
            }
            if (frameValue != null)
            {
                attributeValue = ST_OnOff.ToString((ST_OnOff)frameValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.frame, attributeValue);
            }
        }
        /// <summary>
        /// Reads the val attribute of a decimal number element and leaves ST_DecimalNumber.Empty
        /// when val is absent. Other attributes are ignored.
        /// </summary>
        private static void ReadCT_DecimalNumberElement(XmlPartManagerBase partManager, string elementName, out ST_DecimalNumber valValue)
        {
            valValue = ST_DecimalNumber.Empty;

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = ST_DecimalNumber.Parse(attribute.Value);
                        break;
                }
            }
        }
        /// <summary>
        /// Starts the element and always writes val from the value's ToString, with no check for
        /// Empty.
        /// </summary>
        private static void WriteCT_DecimalNumberElement(XmlPartManagerBase partManager, string elementName, ST_DecimalNumber valValue)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, valValue.ToString());
        }
        /// <summary>
        /// Calls to this method are omitted unless DEBUG is defined. When DEBUG is defined, it
        /// visits each attribute and resolves its strict name without keeping the result, so no
        /// values come out of it either way.
        /// </summary>
        [Conditional("DEBUG")]
        private static void ReadCT_EmptyElement(XmlPartManagerBase partManager, string elementName)
        {
            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }
        /// <summary>
        /// Only the start of the element is written; no attributes follow.
        /// </summary>
        private static void WriteCT_EmptyElement(XmlPartManagerBase partManager, string elementName)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");
        }
        /// <summary>
        /// Reads the three language attributes as raw strings, with no parsing or validation; any
        /// attribute that is not present stays null.
        /// </summary>
        private static void ReadCT_LanguageElement(XmlPartManagerBase partManager, string elementName, out string valValue, out string eastAsiaValue, out string bidiValue)
        {
            valValue = null;
            eastAsiaValue = null;
            bidiValue = null;

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = attribute.Value;
                        break;
                    case eastAsia:
                        eastAsiaValue = attribute.Value;
                        break;
                    case bidi:
                        bidiValue = attribute.Value;
                        break;
                }
            }
        }
        /// <summary>
        /// Writes val, eastAsia and bidi in that order with no null check. Every call therefore
        /// passes all three to WriteAttribute, including any that ReadCT_LanguageElement left null.
        /// </summary>
        private static void WriteCT_LanguageElement(XmlPartManagerBase partManager, string elementName, string valValue, string eastAsiaValue, string bidiValue)
        {
            var context = partManager.XmlWriteManager;

            string attributeValue;

            context.WriteStartElement(elementName, "w");

            attributeValue = valValue;
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, attributeValue);

            attributeValue = eastAsiaValue;
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.eastAsia, attributeValue);

            attributeValue = bidiValue;
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.bidi, attributeValue);
        }
        /// <summary>
        /// Reads val into an ST_HpsMeasure. When val is absent, the result is
        /// default(ST_HpsMeasure). Other attributes are ignored.
        /// </summary>
        private static void ReadCT_HpsMeasureElement(XmlPartManagerBase partManager, string elementName, out ST_HpsMeasure valValue)
        {
            valValue = default(ST_HpsMeasure);

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = ST_HpsMeasure.Parse(attribute.Value);
                        break;
                }
            }
        }
        /// <summary>
        /// Always writes val from the value's ToString, including a default value.
        /// </summary>
        private static void WriteCT_HpsMeasureElement(XmlPartManagerBase partManager, string elementName, ST_HpsMeasure valValue)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, valValue.ToString());
        }
        /// <summary>
        /// val starts as true because an on/off element with no val attribute counts as on, so a
        /// bare adjustRightInd element with no attributes reads as true. Only an explicit val
        /// changes it, through ST_OnOff converted to bool.
        /// </summary>
        private static void ReadCT_OnOffElement(XmlPartManagerBase partManager, string elementName, out bool valValue)
        {
            valValue = true;

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = (bool)ST_OnOff.Parse(attribute.Value);
                        break;
                }
            }
        }
        /// <summary>
        /// Writes an on/off element in its shortest form: true writes no attribute and false writes
        /// val. This pairs with ReadCT_OnOffElement, whose default of true turns a bare element
        /// back into true, so both values survive a round trip. The parameter defaults to true, so
        /// a call without it writes a bare element.
        /// </summary>
        private static void WriteCT_OnOffElement(XmlPartManagerBase partManager, string elementName, bool valValue = true)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");

            // always omit the 'val' on element, except when val is false
            if (valValue == false)
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, ST_OnOff.ToString((ST_OnOff)valValue));
        }
        /// <summary>
        /// Same pattern as ReadCT_HpsMeasureElement, but for ST_SignedHpsMeasure; an absent val
        /// leaves default(ST_SignedHpsMeasure).
        /// </summary>
        private static void ReadCT_SignedHpsMeasureElement(XmlPartManagerBase partManager, string elementName, out ST_SignedHpsMeasure valValue)
        {
            valValue = default(ST_SignedHpsMeasure);

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = ST_SignedHpsMeasure.Parse(attribute.Value);
                        break;
                }
            }
        }
        private static void WriteCT_SignedHpsMeasureElement(XmlPartManagerBase partManager, string elementName, ST_SignedHpsMeasure valValue)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, valValue.ToString());
        }
        /// <summary>
        /// Same pattern for ST_SignedTwipsMeasure: only val is read, and when it is absent the
        /// type's default is kept.
        /// </summary>
        private static void ReadCT_SignedTwipsMeasureElement(XmlPartManagerBase partManager, string elementName, out ST_SignedTwipsMeasure valValue)
        {
            valValue = default(ST_SignedTwipsMeasure);

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = ST_SignedTwipsMeasure.Parse(attribute.Value);
                        break;
                }
            }
        }
        private static void WriteCT_SignedTwipsMeasureElement(XmlPartManagerBase partManager, string elementName, ST_SignedTwipsMeasure valValue)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, valValue.ToString());
        }
        /// <summary>
        /// Returns the text of val as it stands, or null when the element has no val attribute.
        /// </summary>
        private static void ReadCT_StringElement(XmlPartManagerBase partManager, string elementName, out string valValue)
        {
            valValue = null;

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case val:
                        valValue = attribute.Value;
                        break;
                }
            }
        }
        /// <summary>
        /// valValue goes to WriteAttribute as it is, with no null check.
        /// </summary>
        private static void WriteCT_StringElement(XmlPartManagerBase partManager, string elementName, string valValue)
        {
            var context = partManager.XmlWriteManager;

            context.WriteStartElement(elementName, "w");
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, valValue);
        }
        /// <summary>
        /// Reads a table width element's w and type attributes. The defaults are a zero value built
        /// as ST_DecimalNumberOrPercent with its flag set to true, and a type of dxa, so an element
        /// missing either attribute still yields a complete pair. The conformance is fetched once
        /// and passed to ST_MeasurementOrPercent.Parse; WriteCT_TblWidthElement passes the same
        /// conformance to ToString.
        /// </summary>
        private static void ReadCT_TblWidthElement(XmlPartManagerBase partManager, string elementName, out ST_MeasurementOrPercent wValue, out ST_TblWidth typeValue, bool verifyElementName = true)
        {
            ST_ConformanceClass conformance = partManager.DocumentManager.Conformance;

            bool isDecimalNumberOrPercent = true;
            wValue = (ST_MeasurementOrPercent)new ST_DecimalNumberOrPercent((ST_Percentage)0d, isDecimalNumberOrPercent);
            typeValue = ST_TblWidth.dxa;

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case w:
                        wValue = ST_MeasurementOrPercent.Parse(attribute.Value, conformance);
                        break;
                    case type:
                        // The current type is the fallback, so unparseable text keeps dxa unless
                        // an earlier type attribute was already read.
                        typeValue = ParseAttributeEnumValue(attribute.Value, typeValue);
                        break;
                }
            }
        }
        /// <summary>
        /// Always writes w and then type. The w value is formatted for the same document
        /// conformance that ReadCT_TblWidthElement passes to Parse.
        /// </summary>
        private static void WriteCT_TblWidthElement(XmlPartManagerBase partManager, string elementName, ST_MeasurementOrPercent wValue, ST_TblWidth typeValue)
        {
            var context = partManager.XmlWriteManager;

            string attributeValue;

            context.WriteStartElement(elementName, "w");

            attributeValue = wValue.ToString(partManager.DocumentManager.Conformance);
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.w, attributeValue);

            attributeValue = GetEnumAttributeString(typeValue);
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.type, attributeValue);
        }
        /// <summary>
        /// Reads the element's text content rather than an attribute, through ReadXmlStringElement
        /// with PreserveSpaceMode.None.
        /// </summary>
        private static void ReadCT_TextElement(XmlPartManagerBase partManager, string elementName, out string value)
        {
            ReadXmlStringElement(partManager, elementName, out value, PreserveSpaceMode.None);
        }
        /// <summary>
        /// Writes the element's text through WriteXmlStringElement with PreserveSpaceMode.None.
        /// beforeWriteValueCallback is passed on unchanged, and the argument after elementName is
        /// always null here.
        /// </summary>
        private static void WriteCT_TextElement(XmlPartManagerBase partManager, string elementName, string value, Action beforeWriteValueCallback)
        {
            WriteXmlStringElement(partManager, elementName, null, value, beforeWriteValueCallback, PreserveSpaceMode.None);
        }

        #endregion Private members

        /// <summary>
        /// Reads the abstractNumId attribute from the abstractNum element itself and leaves
        /// ST_DecimalNumber.Empty when it is absent. This differs from ReadAbstractNumIdElement,
        /// which reads val from a separate element named with the same abstractNumId constant.
        /// </summary>
        public static void ReadAbstractNumElement(XmlPartManagerBase partManager, out ST_DecimalNumber abstractNumIdValue)
        {
            abstractNumIdValue = ST_DecimalNumber.Empty;

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case abstractNumId:
                        abstractNumIdValue = ST_DecimalNumber.Parse(attribute.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Opens an abstractNum element and writes its abstractNumId attribute; no end element is
        /// written here, so child content can follow.
        /// </summary>
        public static void WriteAbstractNumElement(XmlPartManagerBase partManager, ST_DecimalNumber abstractNumIdValue)
        {
            var context = partManager.XmlWriteManager;

            string attributeValue;

            context.WriteStartElement(abstractNum, "w");

            attributeValue = abstractNumIdValue.ToString();
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.abstractNumId, attributeValue);
        }

        /// <summary>
        /// Reads an element named abstractNumId whose number is held in val, through the shared
        /// decimal number helper.
        /// </summary>
        public static void ReadAbstractNumIdElement(XmlPartManagerBase partManager, out ST_DecimalNumber valValue)
        {
            ReadCT_DecimalNumberElement(partManager, abstractNumId, out valValue);
        }

        public static void WriteAbstractNumIdElement(XmlPartManagerBase partManager, ST_DecimalNumber valValue)
        {
            WriteCT_DecimalNumberElement(partManager, abstractNumId, valValue);
        }

        /// <summary>
        /// The methods from here on bind an element name to a shared helper. The helper decides the
        /// defaults and which attributes are written, so changing a default there changes every
        /// element routed through it.
        /// </summary>
        public static void ReadAdjustRightIndElement(XmlPartManagerBase partManager, out bool valValue)
        {
            ReadCT_OnOffElement(partManager, adjustRightInd, out valValue);
        }

        public static void WriteAdjustRightIndElement(XmlPartManagerBase partManager, bool valValue)
        {
            WriteCT_OnOffElement(partManager, adjustRightInd, valValue);
        }

        /// <summary>
        /// An aliases element without val reads as null.
        /// </summary>
        public static void ReadAliasesElement(XmlPartManagerBase partManager, out string valValue)
        {
            ReadCT_StringElement(partManager, aliases, out valValue);
        }

        public static void WriteAliasesElement(XmlPartManagerBase partManager, string valValue)
        {
            WriteCT_StringElement(partManager, aliases, valValue);
        }

        /// <summary>
        /// A bare autoRedefine element reads as true, and writing true produces a bare element
        /// again.
        /// </summary>
        public static void ReadAutoRedefineElement(XmlPartManagerBase partManager, out bool valValue)
        {
            ReadCT_OnOffElement(partManager, autoRedefine, out valValue);
        }

        public static void WriteAutoRedefineElement(XmlPartManagerBase partManager, bool valValue)
        {
            WriteCT_OnOffElement(partManager, autoRedefine, valValue);
        }

        /// <summary>
        /// Reads the colour attributes of a background element. Every output starts null and stays
        /// null when its attribute is absent, and unknown attributes are skipped. Unlike
        /// ReadCT_BorderElement, unparseable themeColor text here falls back to dark1 rather than
        /// none.
        /// </summary>
        public static void ReadBackgroundElement(XmlPartManagerBase partManager, out ST_HexColor? colorValue, out ST_ThemeColor? themeColorValue, out ST_UcharHexNumber? themeTintValue, out ST_UcharHexNumber? themeShadeValue)
        {
            colorValue = default(ST_HexColor?);
            themeColorValue = default(ST_ThemeColor?);
            themeTintValue = default(ST_UcharHexNumber?);
            themeShadeValue = default(ST_UcharHexNumber?);

            foreach (var attribute in partManager.XmlReadManager.CurrentElementAttributes)
            {
                string attrName = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

                switch (attrName)
                {
                    case color:
                        colorValue = ST_HexColor.Parse(attribute.Value);
                        break;
                    case themeColor:
                        themeColorValue = ParseAttributeEnumValue(attribute.Value, ST_ThemeColor.dark1);
                        break;
                    case themeTint:
                        themeTintValue = ST_UcharHexNumber.Parse(attribute.Value);
                        break;
                    case themeShade:
                        themeShadeValue = ST_UcharHexNumber.Parse(attribute.Value);
                        break;
                }
            }
        }
    }
}
