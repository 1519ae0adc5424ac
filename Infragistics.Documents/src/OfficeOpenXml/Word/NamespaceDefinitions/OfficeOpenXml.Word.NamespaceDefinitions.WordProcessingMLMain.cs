/*
 * Reads and writes a range of WordprocessingML elements in their strict namespace form, as static
 * helpers that a part manager calls while it walks or emits document XML. Each writer takes the
 * XmlWriteManager from the part manager, opens the element with the "w" prefix, and adds one
 * attribute for each value it is given. It then returns with the element still open, so the caller
 * writes any children and the end tag. Each reader looks at the attributes of the element the
 * XmlReadManager is currently on, maps every name to its strict qualified form, and parses it into
 * a typed value or a null. Many elements share one schema shape, so their readers and writers hand
 * off to shared CT_ helpers and pass only the element name.
 */
#pragma warning disable
namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
    
    /// <summary>
    /// The class defining the strict WordProcessingMLMain namespace.
    /// </summary>
    internal sealed partial class WordProcessingMLMain : XmlNamespaceDefinitionBase
    {
        /// <summary>
        /// Writes the strict <see cref="rFonts"/> element using the specified partManager.
        /// </summary>
        /// <param name="hintValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="asciiValue">The attribute value.</param>
        /// <param name="hAnsiValue">The attribute value.</param>
        /// <param name="eastAsiaValue">The attribute value.</param>
        /// <param name="csValue">The attribute value.</param>
        /// <param name="asciiThemeValue">The attribute value.</param>
        /// <param name="hAnsiThemeValue">The attribute value.</param>
        /// <param name="eastAsiaThemeValue">The attribute value.</param>
        /// <param name="csthemeValue">The attribute value.</param>
        public static void WriteRFontsElement(XmlPartManagerBase partManager, ST_Hint? hintValue = null, 
            string asciiValue = null, string hAnsiValue = null, string eastAsiaValue = null, string csValue = null, 
            ST_Theme? asciiThemeValue = null, ST_Theme? hAnsiThemeValue = null, ST_Theme? eastAsiaThemeValue = null, 
            ST_Theme? csthemeValue = null)
        {
            // The write manager is fetched once and used to open the element. The attribute writes
            // below reach the same writer again through the partManager.XmlWriteManager property,
            // and they must go to the writer that holds this start tag.
            XmlWriteManager xw = partManager.XmlWriteManager;
            #pragma warning disable 219 // Variable is assigned but its value is never used.
            // Holds the text of one attribute at a time. Every branch sets it just before writing,
            // so a skipped attribute never carries an earlier value into the output.
            string attributeValueString;
            #pragma warning restore 0219
            // Opens w:rFonts with the "w" prefix. All the attributes below must follow this call
            // before any child content, because they belong to the start tag. Nothing in this
            // method ends the element.
            xw.WriteStartElement(WordProcessingMLMain.rFonts, "w");
            // Each optional attribute is written only when its argument is non-null. A call that
            // passes only asciiValue yields an rFonts start tag with a single ascii attribute. The
            // order of these checks sets the order of the attributes in the output.
            if (hintValue != null)
            {
                // Enum-typed arguments go through GetEnumAttributeString to get their attribute
                // text, while the four font-name strings below are written as given.
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(hintValue.Value);
                // The attribute is written through the manager that opened w:rFonts, so it lands
                // on that start tag.
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.hint, attributeValueString);
            }
            if (asciiValue != null)
            {
                // Font names pass through unchanged. An empty string is still non-null, so it
                // produces an attribute with empty text rather than being left out.
                attributeValueString = asciiValue;
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.ascii, attributeValueString);
            }
            if (hAnsiValue != null)
            {
                attributeValueString = hAnsiValue;
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.hAnsi, attributeValueString);
            }
            if (eastAsiaValue != null)
            {
                attributeValueString = eastAsiaValue;
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.eastAsia, attributeValueString);
            }
            if (csValue != null)
            {
                attributeValueString = csValue;
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.cs, attributeValueString);
            }
            // The four theme attributes pair with the four font-name attributes above. A caller
            // may supply both a name and a theme for the same script range, and each is written on
            // its own.
            if (asciiThemeValue != null)
            {
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(asciiThemeValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.asciiTheme, attributeValueString);
            }
            if (hAnsiThemeValue != null)
            {
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(hAnsiThemeValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.hAnsiTheme, attributeValueString);
            }
            if (eastAsiaThemeValue != null)
            {
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(eastAsiaThemeValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.eastAsiaTheme, attributeValueString);
            }
            // This is the last optional attribute. The method then returns with w:rFonts still
            // open and no children written.
            if (csthemeValue != null)
            {
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(csthemeValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.cstheme, attributeValueString);
            }
        }

        /// <summary>
        /// Reads the strict <see cref="right"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="colorValue">The attribute value.</param>
        /// <param name="themeColorValue">The attribute value.</param>
        /// <param name="themeTintValue">The attribute value.</param>
        /// <param name="themeShadeValue">The attribute value.</param>
        /// <param name="szValue">The attribute value.</param>
        /// <param name="spaceValue">The attribute value.</param>
        /// <param name="shadowValue">The attribute value.</param>
        /// <param name="frameValue">The attribute value.</param>
        public static void ReadRightElement(XmlPartManagerBase partManager, out ST_Border valValue, out ST_HexColor? colorValue, out ST_ThemeColor? themeColorValue, out ST_UcharHexNumber? themeTintValue, out ST_UcharHexNumber? themeShadeValue, out ST_EighthPointMeasure? szValue, out ST_PointMeasure? spaceValue, out bool? shadowValue, out bool? frameValue)
        {
            // Hands off to the shared border reader and names w:right as the expected element. The
            // trailing true is passed to ReadCT_BorderElement in the last position, the same slot
            // where the table-width reader at the end of the class passes verifyElementName.
            // Because every argument is an out argument, C# requires that helper to assign all
            // nine values before it returns.
            ReadCT_BorderElement(partManager, WordProcessingMLMain.right, out valValue, out colorValue, out themeColorValue, out themeTintValue, out themeShadeValue, out szValue, out spaceValue, out shadowValue, out frameValue, true);
        }

        /// <summary>
        /// Writes the strict <see cref="right"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="colorValue">The attribute value.</param>
        /// <param name="themeColorValue">The attribute value.</param>
        /// <param name="themeTintValue">The attribute value.</param>
        /// <param name="themeShadeValue">The attribute value.</param>
        /// <param name="szValue">The attribute value.</param>
        /// <param name="spaceValue">The attribute value.</param>
        /// <param name="shadowValue">The attribute value.</param>
        /// <param name="frameValue">The attribute value.</param>
        public static void WriteRightElement(XmlPartManagerBase partManager, ST_Border valValue, ST_HexColor? colorValue, ST_ThemeColor? themeColorValue, ST_UcharHexNumber? themeTintValue, ST_UcharHexNumber? themeShadeValue, ST_EighthPointMeasure? szValue, ST_PointMeasure? spaceValue, bool? shadowValue, bool? frameValue)
        {
            // Passes valValue and the nullable attributes unchanged to the shared border writer
            // under the name w:right. That writer decides which of the nullable values become
            // attributes.
            WriteCT_BorderElement(partManager, WordProcessingMLMain.right, valValue, colorValue, themeColorValue, themeTintValue, themeShadeValue, szValue, spaceValue, shadowValue, frameValue);
        }

        /// <summary>
        /// Reads the strict <see cref="rPrDefault"/> element.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        [Conditional("DEBUG")]
        public static void ReadRPrDefaultElement(XmlPartManagerBase partManager)
        {
            // Calls to this method are dropped in any build where DEBUG is not defined, because of
            // the Conditional attribute. Where it does run, it resolves the strict qualified name
            // of every attribute on the current element and discards the result. It returns and
            // stores nothing.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                // The resolved name is not assigned anywhere. The call's only effect is whatever
                // GetStrictQualifiedName does with the document manager.
                attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        /// <summary>
        /// Writes the strict <see cref="rPrDefault"/> element using the specified partManager.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteRPrDefaultElement(XmlPartManagerBase partManager)
        {
            // Opens w:rPrDefault and stops there, since the element has no attributes here. The
            // caller must write the nested run properties and the end tag.
            XmlWriteManager xw = partManager.XmlWriteManager;
            xw.WriteStartElement(WordProcessingMLMain.rPrDefault, "w");
        }

        /// <summary>
        /// Reads the strict <see cref="rPr"/> element.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        [Conditional("DEBUG")]
        public static void ReadRPrElement(XmlPartManagerBase partManager)
        {
            // Uses the same debug-only attribute pass as the rPrDefault reader, applied to w:rPr.
            // No attribute values come back from it.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        /// <summary>
        /// Writes the strict <see cref="rPr"/> element using the specified partManager.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteRPrElement(XmlPartManagerBase partManager)
        {
            // Opens w:rPr with no attributes. Run property children such as rFonts, rStyle, rtl,
            // shd or spacing are written by further calls before the caller ends the element.
            XmlWriteManager xw = partManager.XmlWriteManager;
            xw.WriteStartElement(WordProcessingMLMain.rPr, "w");
        }

        /// <summary>
        /// Reads the strict <see cref="rStyle"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadRStyleElement(XmlPartManagerBase partManager, out string valValue)
        {
            // w:rStyle carries a single string val, so the shared CT_String reader looks up the
            // attribute. valValue is whatever that helper assigns, as C# requires for an out
            // argument.
            ReadCT_StringElement(partManager, WordProcessingMLMain.rStyle, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="rStyle"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteRStyleElement(XmlPartManagerBase partManager, string valValue)
        {
            // Writes w:rStyle through the shared string writer, with valValue as its only
            // attribute value.
            WriteCT_StringElement(partManager, WordProcessingMLMain.rStyle, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="rtl"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadRtlElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // w:rtl is an on/off element. The shared CT_OnOff reader returns a non-nullable bool,
            // so every call hands back either true or false.
            ReadCT_OnOffElement(partManager, WordProcessingMLMain.rtl, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="rtl"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteRtlElement(XmlPartManagerBase partManager, bool valValue)
        {
            // Writes w:rtl through the shared on/off writer. The same pair of helpers also serves
            // semiHidden, shadow, smallCaps, snapToGrid and specVanish below, and only the element
            // name passed in changes.
            WriteCT_OnOffElement(partManager, WordProcessingMLMain.rtl, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="sdt"/> element.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        [Conditional("DEBUG")]
        public static void ReadSdtElement(XmlPartManagerBase partManager)
        {
            // This is the debug-only attribute pass for w:sdt. Its calls vanish outside DEBUG
            // builds, and it returns nothing.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        /// <summary>
        /// Writes the strict <see cref="sdt"/> element using the specified partManager.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSdtElement(XmlPartManagerBase partManager)
        {
            // Opens the w:sdt content control wrapper with no attributes. Its properties and its
            // w:sdtContent child are written by later calls before the caller closes it.
            XmlWriteManager xw = partManager.XmlWriteManager;
            xw.WriteStartElement(WordProcessingMLMain.sdt, "w");
        }

        /// <summary>
        /// Reads the strict <see cref="sdtContent"/> element.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        [Conditional("DEBUG")]
        public static void ReadSdtContentElement(XmlPartManagerBase partManager)
        {
            // This is the debug-only attribute pass for w:sdtContent. It matches the other such
            // readers and passes no values back.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        /// <summary>
        /// Writes the strict <see cref="sdtContent"/> element using the specified partManager.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSdtContentElement(XmlPartManagerBase partManager)
        {
            // Opens w:sdtContent, which holds the content of a control. It nests correctly only if
            // the enclosing w:sdt was opened first and is still open.
            XmlWriteManager xw = partManager.XmlWriteManager;
            xw.WriteStartElement(WordProcessingMLMain.sdtContent, "w");
        }

        /// <summary>
        /// Reads the strict <see cref="semiHidden"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadSemiHiddenElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // Reads w:semiHidden as an on/off element through the shared reader and yields a plain
            // bool.
            ReadCT_OnOffElement(partManager, WordProcessingMLMain.semiHidden, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="semiHidden"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSemiHiddenElement(XmlPartManagerBase partManager, bool valValue)
        {
            // Writes w:semiHidden through the shared on/off writer with the given flag.
            WriteCT_OnOffElement(partManager, WordProcessingMLMain.semiHidden, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="settings"/> element.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        [Conditional("DEBUG")]
        public static void ReadSettingsElement(XmlPartManagerBase partManager)
        {
            // This is the debug-only attribute pass for w:settings. Like the others, it resolves
            // names and keeps none of them.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
            }
        }

        /// <summary>
        /// Writes the strict <see cref="settings"/> element using the specified partManager.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSettingsElement(XmlPartManagerBase partManager)
        {
            // w:settings is the root element of its own part. So besides opening it, this writer
            // also declares the WordProcessingMLMain namespace on it. The other writers here only
            // use the "w" prefix and declare nothing.
            XmlWriteManager xw = partManager.XmlWriteManager;
            xw.WriteStartElement(WordProcessingMLMain.settings, "w");
            // This must follow WriteStartElement and come before any child, so that the
            // declaration sits on the settings start tag. The false argument is passed to
            // WriteNamespaceDeclaration unchanged.
            partManager.XmlWriteManager.WriteNamespaceDeclaration(WordProcessingMLMain.Instance, false);
        }

        /// <summary>
        /// Reads the strict <see cref="shadow"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadShadowElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // Reads w:shadow as an on/off element. This is the run-level shadow flag, separate
            // from the shadow attribute that the border readers return.
            ReadCT_OnOffElement(partManager, WordProcessingMLMain.shadow, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="shadow"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteShadowElement(XmlPartManagerBase partManager, bool valValue)
        {
            // Writes w:shadow through the shared on/off writer.
            WriteCT_OnOffElement(partManager, WordProcessingMLMain.shadow, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="shd"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="colorValue">The attribute value.</param>
        /// <param name="themeColorValue">The attribute value.</param>
        /// <param name="themeTintValue">The attribute value.</param>
        /// <param name="themeShadeValue">The attribute value.</param>
        /// <param name="fillValue">The attribute value.</param>
        /// <param name="themeFillValue">The attribute value.</param>
        /// <param name="themeFillTintValue">The attribute value.</param>
        /// <param name="themeFillShadeValue">The attribute value.</param>
        public static void ReadShdElement(XmlPartManagerBase partManager, out ST_Shd valValue, out ST_HexColor? colorValue, out ST_ThemeColor? themeColorValue, out ST_UcharHexNumber? themeTintValue, out ST_UcharHexNumber? themeShadeValue, out ST_HexColor? fillValue, out ST_ThemeColor? themeFillValue, out ST_UcharHexNumber? themeFillTintValue, out ST_UcharHexNumber? themeFillShadeValue)
        {
            // Every out value is set before the loop, so any attribute missing from the element
            // comes back as null. val falls back to ST_Shd.nil when it is absent. Setting them
            // first also meets the C# rule that out parameters be assigned on every path.
            valValue = ST_Shd.nil;
            colorValue = null;
            themeColorValue = null;
            themeTintValue = null;
            themeShadeValue = null;
            fillValue = null;
            themeFillValue = null;
            themeFillTintValue = null;
            themeFillShadeValue = null;
            // Each attribute is visited once. The switch has no default case, so attributes other
            // than the nine handled ones are ignored. If a name appears twice, the later value
            // overwrites the earlier one.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                // Names are mapped to their strict qualified form before matching, so the cases
                // compare against the WordProcessingMLMain name constants.
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case WordProcessingMLMain.val:
                        // valValue, which is still ST_Shd.nil here, is passed as the second
                        // argument. The theme colour cases below put ST_ThemeColor.none in the
                        // same slot.
                        valValue = ParseAttributeEnumValue(attributeValue.Value, valValue);
                        break;
                    case WordProcessingMLMain.color:
                        // color is parsed by ST_HexColor.Parse, and the result is wrapped into the
                        // nullable out value by the assignment.
                        colorValue = ST_HexColor.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.themeColor:
                        // themeColor is an enum attribute, parsed with ST_ThemeColor.none as the
                        // second argument to ParseAttributeEnumValue.
                        themeColorValue = ParseAttributeEnumValue(attributeValue.Value, ST_ThemeColor.none);
                        break;
                    case WordProcessingMLMain.themeTint:
                        // Tint and shade values are parsed by ST_UcharHexNumber.Parse, both here
                        // and for the fill group further down.
                        themeTintValue = ST_UcharHexNumber.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.themeShade:
                        themeShadeValue = ST_UcharHexNumber.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.fill:
                        // In the OOXML shading element, fill is the background colour and color is
                        // the pattern colour. Both may appear on the same element and are returned
                        // separately.
                        fillValue = ST_HexColor.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.themeFill:
                        themeFillValue = ParseAttributeEnumValue(attributeValue.Value, ST_ThemeColor.none);
                        break;
                    case WordProcessingMLMain.themeFillTint:
                        themeFillTintValue = ST_UcharHexNumber.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.themeFillShade:
                        themeFillShadeValue = ST_UcharHexNumber.Parse(attributeValue.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the strict <see cref="shd"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="colorValue">The attribute value.</param>
        /// <param name="themeColorValue">The attribute value.</param>
        /// <param name="themeTintValue">The attribute value.</param>
        /// <param name="themeShadeValue">The attribute value.</param>
        /// <param name="fillValue">The attribute value.</param>
        /// <param name="themeFillValue">The attribute value.</param>
        /// <param name="themeFillTintValue">The attribute value.</param>
        /// <param name="themeFillShadeValue">The attribute value.</param>
        public static void WriteShdElement(XmlPartManagerBase partManager, ST_Shd valValue, ST_HexColor? colorValue, ST_ThemeColor? themeColorValue, ST_UcharHexNumber? themeTintValue, ST_UcharHexNumber? themeShadeValue, ST_HexColor? fillValue, ST_ThemeColor? themeFillValue, ST_UcharHexNumber? themeFillTintValue, ST_UcharHexNumber? themeFillShadeValue)
        {
            // Same writer pattern as rFonts: one manager fetch and one reused attribute string.
            XmlWriteManager xw = partManager.XmlWriteManager;
            #pragma warning disable 219 // Variable is assigned but its value is never used.
            string attributeValueString;
            #pragma warning restore 0219
            // Opens w:shd. val is written unconditionally right after, because it is the one
            // attribute this writer always emits. A call with every nullable left null still
            // produces a shading element with a single val attribute.
            xw.WriteStartElement(WordProcessingMLMain.shd, "w");
            attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(valValue);
            // This write comes first, so val always precedes the optional attributes in the
            // output.
            partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.val, attributeValueString);
            if (colorValue != null)
            {
                // Hex colours and tint or shade numbers are rendered with ToString on the
                // nullable. Once the null check has passed, that gives the text of the underlying
                // value.
                attributeValueString = colorValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.color, attributeValueString);
            }
            if (themeColorValue != null)
            {
                // Enum theme attributes are converted by GetEnumAttributeString on the unwrapped
                // value, as in the rFonts writer.
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(themeColorValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeColor, attributeValueString);
            }
            if (themeTintValue != null)
            {
                attributeValueString = themeTintValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeTint, attributeValueString);
            }
            if (themeShadeValue != null)
            {
                attributeValueString = themeShadeValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeShade, attributeValueString);
            }
            // The fill group mirrors the colour group above, attribute for attribute. A caller
            // passing fillValue and themeFillValue gets fill followed by themeFill in the output.
            if (fillValue != null)
            {
                attributeValueString = fillValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.fill, attributeValueString);
            }
            if (themeFillValue != null)
            {
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(themeFillValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeFill, attributeValueString);
            }
            if (themeFillTintValue != null)
            {
                attributeValueString = themeFillTintValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeFillTint, attributeValueString);
            }
            if (themeFillShadeValue != null)
            {
                attributeValueString = themeFillShadeValue.ToString();
                // This is the last optional attribute. w:shd is left open for the caller to end.
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.themeFillShade, attributeValueString);
            }
        }

        /// <summary>
        /// Reads the strict <see cref="smallCaps"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadSmallCapsElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // Reads w:smallCaps as an on/off element and returns a plain bool.
            ReadCT_OnOffElement(partManager, WordProcessingMLMain.smallCaps, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="smallCaps"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSmallCapsElement(XmlPartManagerBase partManager, bool valValue)
        {
            // Writes w:smallCaps through the shared on/off writer.
            WriteCT_OnOffElement(partManager, WordProcessingMLMain.smallCaps, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="snapToGrid"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadSnapToGridElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // Reads w:snapToGrid as an on/off element and returns a plain bool.
            ReadCT_OnOffElement(partManager, WordProcessingMLMain.snapToGrid, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="snapToGrid"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSnapToGridElement(XmlPartManagerBase partManager, bool valValue)
        {
            // Writes w:snapToGrid through the shared on/off writer.
            WriteCT_OnOffElement(partManager, WordProcessingMLMain.snapToGrid, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="spacing"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadSpacingElement(XmlPartManagerBase partManager, out ST_SignedTwipsMeasure valValue)
        {
            // This overload reads the run-level form of w:spacing, whose single val is a signed
            // twips measure. For example, -20 condenses a run by one point, since 20 twips make
            // one point. Paragraph spacing uses the eight-attribute overload below. Both share the
            // element name, so the caller picks the overload by context.
            ReadCT_SignedTwipsMeasureElement(partManager, WordProcessingMLMain.spacing, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="spacing"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSpacingElement(XmlPartManagerBase partManager, ST_SignedTwipsMeasure valValue)
        {
            // Writes the run-level w:spacing with one signed twips val through the shared writer.
            WriteCT_SignedTwipsMeasureElement(partManager, WordProcessingMLMain.spacing, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="spacing"/> element.
        /// </summary>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="beforeValue">The attribute value.</param>
        /// <param name="beforeLinesValue">The attribute value.</param>
        /// <param name="beforeAutospacingValue">The attribute value.</param>
        /// <param name="afterValue">The attribute value.</param>
        /// <param name="afterLinesValue">The attribute value.</param>
        /// <param name="afterAutospacingValue">The attribute value.</param>
        /// <param name="lineValue">The attribute value.</param>
        /// <param name="lineRuleValue">The attribute value.</param>
        public static void ReadSpacingElement(XmlPartManagerBase partManager, out ST_TwipsMeasure? beforeValue, out ST_DecimalNumber? beforeLinesValue, out bool? beforeAutospacingValue, out ST_TwipsMeasure? afterValue, out ST_DecimalNumber? afterLinesValue, out bool? afterAutospacingValue, out ST_SignedTwipsMeasure? lineValue, out ST_LineSpacingRule? lineRuleValue)
        {
            // All eight values start at null, so the caller can tell which attributes were
            // present. No default is filled in for a missing attribute.
            beforeValue = null;
            beforeLinesValue = null;
            beforeAutospacingValue = null;
            afterValue = null;
            afterLinesValue = null;
            afterAutospacingValue = null;
            lineValue = null;
            lineRuleValue = null;
            // Given <w:spacing w:before="240" w:lineRule="auto"/>, the loop sets beforeValue from
            // 240 and lineRuleValue from auto, and leaves the other six null.
            foreach (AttributeValue attributeValue in partManager.XmlReadManager.CurrentElementAttributes)
            {
                switch (attributeValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager))
                {
                    case WordProcessingMLMain.before:
                        beforeValue = ST_TwipsMeasure.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.beforeLines:
                        beforeLinesValue = ST_DecimalNumber.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.beforeAutospacing:
                        // The on/off text is parsed into ST_OnOff and then converted to bool with
                        // an explicit cast. The writer below casts back the other way before
                        // formatting.
                        beforeAutospacingValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.after:
                        afterValue = ST_TwipsMeasure.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.afterLines:
                        // afterLines is parsed as a decimal number, like beforeLines, and is kept
                        // apart from the twips-based after value.
                        afterLinesValue = ST_DecimalNumber.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.afterAutospacing:
                        afterAutospacingValue = (bool)ST_OnOff.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.line:
                        // line is parsed as a signed twips measure, while before and after use
                        // ST_TwipsMeasure.
                        lineValue = ST_SignedTwipsMeasure.Parse(attributeValue.Value);
                        break;
                    case WordProcessingMLMain.lineRule:
                        // ST_LineSpacingRule.auto fills the second argument here, in the same role
                        // that ST_ThemeColor.none plays in the shading reader.
                        lineRuleValue = ParseAttributeEnumValue(attributeValue.Value, ST_LineSpacingRule.auto);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the strict <see cref="spacing"/> element using the specified partManager.
        /// </summary>
        /// <param name="beforeValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="beforeLinesValue">The attribute value.</param>
        /// <param name="beforeAutospacingValue">The attribute value.</param>
        /// <param name="afterValue">The attribute value.</param>
        /// <param name="afterLinesValue">The attribute value.</param>
        /// <param name="afterAutospacingValue">The attribute value.</param>
        /// <param name="lineValue">The attribute value.</param>
        /// <param name="lineRuleValue">The attribute value.</param>
        public static void WriteSpacingElement(XmlPartManagerBase partManager, ST_TwipsMeasure? beforeValue, ST_DecimalNumber? beforeLinesValue, bool? beforeAutospacingValue, ST_TwipsMeasure? afterValue, ST_DecimalNumber? afterLinesValue, bool? afterAutospacingValue, ST_SignedTwipsMeasure? lineValue, ST_LineSpacingRule? lineRuleValue)
        {
            XmlWriteManager xw = partManager.XmlWriteManager;
            #pragma warning disable 219 // Variable is assigned but its value is never used.
            string attributeValueString;
            #pragma warning restore 0219
            // Opens the paragraph form of w:spacing. The eight attributes follow in a fixed order:
            // before, beforeLines, beforeAutospacing, after, afterLines, afterAutospacing, line,
            // lineRule. Each is written only when its argument is non-null.
            xw.WriteStartElement(WordProcessingMLMain.spacing, "w");
            if (beforeValue != null)
            {
                // Twips and decimal numbers are rendered with ToString on the nullable once the
                // null check has passed.
                attributeValueString = beforeValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.before, attributeValueString);
            }
            if (beforeLinesValue != null)
            {
                attributeValueString = beforeLinesValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.beforeLines, attributeValueString);
            }
            if (beforeAutospacingValue != null)
            {
                // The bool is cast to ST_OnOff and formatted with the static ST_OnOff.ToString.
                // The on/off text therefore comes from that type, not from bool.ToString.
                attributeValueString = ST_OnOff.ToString((ST_OnOff)beforeAutospacingValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.beforeAutospacing, attributeValueString);
            }
            if (afterValue != null)
            {
                attributeValueString = afterValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.after, attributeValueString);
            }
            if (afterLinesValue != null)
            {
                attributeValueString = afterLinesValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.afterLines, attributeValueString);
            }
            if (afterAutospacingValue != null)
            {
                // Formatted the same way as beforeAutospacing, through an ST_OnOff cast.
                attributeValueString = ST_OnOff.ToString((ST_OnOff)afterAutospacingValue.Value);
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.afterAutospacing, attributeValueString);
            }
            if (lineValue != null)
            {
                // A call with only lineValue 360 and lineRuleValue auto writes line and then
                // lineRule. Under the auto rule, OOXML counts line in 240ths of a line, so 360
                // means one and a half lines.
                attributeValueString = lineValue.ToString();
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.line, attributeValueString);
            }
            if (lineRuleValue != null)
            {
                // GetValueOrDefault returns the same value as .Value here, because the null check
                // has already passed.
                attributeValueString = XmlNamespaceDefinitionBase.GetEnumAttributeString(lineRuleValue.GetValueOrDefault());
                partManager.XmlWriteManager.WriteAttribute(WordProcessingMLMain.lineRule, attributeValueString);
            }
        }

        /// <summary>
        /// Reads the strict <see cref="specVanish"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadSpecVanishElement(XmlPartManagerBase partManager, out bool valValue)
        {
            // Reads w:specVanish as an on/off element and returns a plain bool.
            ReadCT_OnOffElement(partManager, WordProcessingMLMain.specVanish, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="specVanish"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteSpecVanishElement(XmlPartManagerBase partManager, bool valValue)
        {
            // Writes w:specVanish through the shared on/off writer.
            WriteCT_OnOffElement(partManager, WordProcessingMLMain.specVanish, valValue);
        }

        /// <summary>
        /// Reads the strict <see cref="start"/> element.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void ReadStartElement(XmlPartManagerBase partManager, out ST_DecimalNumber valValue)
        {
            // This overload reads w:start as a single decimal-number val through the shared
            // CT_DecimalNumber reader. The overload after it reads the table-width form of the
            // same element name.
            ReadCT_DecimalNumberElement(partManager, WordProcessingMLMain.start, out valValue);
        }

        /// <summary>
        /// Writes the strict <see cref="start"/> element using the specified partManager.
        /// </summary>
        /// <param name="valValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteStartElement(XmlPartManagerBase partManager, ST_DecimalNumber valValue)
        {
            // Despite its name, this writes the w:start element. It is not the XmlWriteManager
            // call that opens an element, and it passes valValue to the shared decimal-number
            // writer.
            WriteCT_DecimalNumberElement(partManager, WordProcessingMLMain.start, valValue);
        }
        /// <summary>
        /// Reads the strict <see cref="start"/> element.
        /// </summary>
        /// <param name="wValue">The attribute value.</param>
        /// <param name="typeValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        /// <param name="verifyElementName"></param>
        public static void ReadStartElement(XmlPartManagerBase partManager, out ST_MeasurementOrPercent wValue, out ST_TblWidth typeValue, bool verifyElementName = true)
        {
            // Reads w:start in its table-width shape and returns w and type. verifyElementName
            // defaults to true and is passed straight to ReadCT_TblWidthElement, which decides
            // what it changes.
            ReadCT_TblWidthElement(partManager, WordProcessingMLMain.start, out wValue, out typeValue, verifyElementName);
        }
        /// <summary>
        /// Writes the strict <see cref="start"/> element using the specified partManager.
        /// </summary>
        /// <param name="wValue">The attribute value.</param>
        /// <param name="typeValue">The attribute value.</param>
        /// <param name="partManager">The <see cref="XmlPartManager"/>.</param>
        public static void WriteStartElement(XmlPartManagerBase partManager, ST_MeasurementOrPercent wValue, ST_TblWidth typeValue)
        {
            // Writes w:start in its table-width shape through the shared writer. Both arguments
            // are non-nullable, so a caller must always supply a width and its type.
            WriteCT_TblWidthElement(partManager, WordProcessingMLMain.start, wValue, typeValue);
        }
    }
}
#pragma warning restore
