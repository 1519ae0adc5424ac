/*
 * Turns DrawingML content in a drawing part into an object model and writes that model back out.
 * On load, RegisterLoadCallbacks binds strict element names to Load callbacks. Each callback finds
 * its parent model object on the part manager's ContextStack, reads the element's attributes
 * through a reader class or the document's drawing properties namespace, attaches a new CT_ object
 * to the parent and usually pushes it so nested elements can find it. On save, extension methods
 * walk the model from the top down, opening each element, writing its children in schema order and
 * closing it. Polymorphic members go through the DrawingSerializationHelper visitor.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
    using System;
    using System.Linq;
    using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

    /// <summary>
    /// Static holder of the load callbacks and save extension methods, with no fields of its own.
    /// Every method works only on the XmlPartManagerBase it is given, so the context stack and
    /// writer of that part manager are the only state that callbacks and save methods share. From
    /// outside, only RegisterLoadCallbacks, SaveGraphicDataContent, SaveGraphicElement and
    /// SaveGraphicalObjectContent can be reached.
    /// </summary>
    internal static class DrawingPartManagerHelpers
    {
        #region Apply color choice methods

        /// <summary>
        /// Attaches a color that was just read to an owner found on the context stack. It tries
        /// CT_Color, then solid fill properties, then a style matrix reference, then a font
        /// reference. The first one found takes the color and the rest are not tried. If none is
        /// found, the color is attached nowhere. The caller has already pushed the color, so its
        /// transform children still load into it. Example: srgbClr directly inside solidFill, with
        /// no CT_Color returned by Get, becomes the fill's Value.
        /// </summary>
        private static void ApplyColoChoiceToCurrent(XmlPartManagerBase partManager, EG_ColorChoice colorChoice)
        {
            // CT_Color is checked first. Whenever Get returns one, it takes the color ahead of any
            // fill or reference that is also in context.
            CT_Color ctColor = partManager.ContextStack.Get<CT_Color>();

            if (ctColor != null)
            {
                ctColor.Value = colorChoice;
                return;
            }

            CT_SolidFillProperties ctSolidFillProperties = partManager.ContextStack.Get<CT_SolidFillProperties>();

            if (ctSolidFillProperties != null)
            {
                ctSolidFillProperties.Value = colorChoice;
                return;
            }

            // Style matrix references cover lnRef, fillRef and effectRef, which all use the same
            // type. This one branch serves all three, and the color lands in the Color slot of
            // whichever reference Get returns.
            CT_StyleMatrixReference ctStyleMatrixReference = partManager.ContextStack.Get<CT_StyleMatrixReference>();

            if (ctStyleMatrixReference != null)
            {
                ctStyleMatrixReference.Color = colorChoice;
                return;
            }

            // Font references are tried last. A color inside fontRef therefore reaches this branch
            // only when none of the earlier owner types is found.
            CT_FontReference ctFontReference = partManager.ContextStack.Get<CT_FontReference>();

            if (ctFontReference != null)
            {
                ctFontReference.Color = colorChoice;
                return;
            }
        }
        #endregion // Apply color choice methods

        #region Apply fill properties methods
        /// <summary>
        /// Attaches a fill that may sit under a line, under shape properties or under text
        /// character properties. It looks only at ContextStack.Current, the innermost context, not
        /// at Get, so the fill goes to the element that directly encloses it. CT_LineProperties
        /// gives a line fill, CT_ShapePropertiesBase a shape fill and CT_TextCharacterProperties a
        /// text fill. Any other direct parent leaves the fill unattached. The two interface
        /// constraints let the same object be stored in a fill slot or a line-fill slot.
        /// </summary>
        private static void ApplyFillOrLineFillProperties<T>(XmlPartManagerBase partManager, T fillProperties)
            where T : IEG_FillProperties, IEG_LineFillProperties
        {
            // The line test comes before the shape-properties test. A fill whose direct parent is
            // ln is therefore stored on the line, never on the shape that owns the line.
            CT_LineProperties ctLineProperties = partManager.ContextStack.Current as CT_LineProperties;

            if (ctLineProperties != null)
            {
                ctLineProperties.Fill = fillProperties;
                return;
            }

            CT_ShapePropertiesBase ctShapePropertiesBase = partManager.ContextStack.Current as CT_ShapePropertiesBase;

            if (ctShapePropertiesBase != null)
            {
                ctShapePropertiesBase.Fill = fillProperties;
                return;
            }

            // Text character properties come last. A solidFill directly inside rPr sets the run's
            // text fill here.
            CT_TextCharacterProperties ctTextCharacterProperties = partManager.ContextStack.Current as CT_TextCharacterProperties;

            if (ctTextCharacterProperties != null)
            {
                ctTextCharacterProperties.Fill = fillProperties;
                return;
            }
        }

        /// <summary>
        /// Variant for fills that are only valid as shape fills, such as a blip fill outside a
        /// picture and a group fill. The fill is attached only when the current context is
        /// CT_ShapePropertiesBase. Otherwise the fill object stays detached.
        /// </summary>
        private static void ApplyFillProperties<T>(XmlPartManagerBase partManager, T fillProperties)
            where T : IEG_FillProperties
        {
            CT_ShapePropertiesBase ctShapePropertiesBase = partManager.ContextStack.Current as CT_ShapePropertiesBase;

            if (ctShapePropertiesBase != null)
            {
                ctShapePropertiesBase.Fill = fillProperties;
                return;
            }
        }
        #endregion // Apply fill properties methods

        #region Load callbacks
        /// <summary>
        /// Creates the adjust-value guide list of a preset geometry, stores it as AvLst and pushes
        /// it, so LoadGdElement can append guides. If no preset geometry is in context, nothing is
        /// created or pushed, and gd children of this avLst have no list of their own to join.
        /// </summary>
        private static void LoadAvLstElement(XmlPartManagerBase partManager)
        {
            CT_PresetGeometry2D ctPresetGeometry2D = partManager.ContextStack.Get<CT_PresetGeometry2D>();

            if (ctPresetGeometry2D == null)
                return;

            // A fresh list replaces any AvLst the geometry already had. A second avLst element
            // therefore discards the guides of the first.
            CT_GeomGuideList ctGeomGuideList = new CT_GeomGuideList();

            ctPresetGeometry2D.AvLst = ctGeomGuideList;

            partManager.ContextStack.Push(ctGeomGuideList);
        }

        /// <summary>
        /// Every color transform loader follows this pattern. It finds the color choice on the
        /// stack, reads the element's single value and appends a transform object to
        /// ColorTransforms. Appending keeps document order, and the save side replays that order.
        /// Transform loaders push nothing because their elements have no modeled children. With no
        /// color in context, the element's attributes are not read at all.
        /// </summary>
        private static void LoadAlphaElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_PositiveFixedPercentage value;

            DrawingMLMain.ReadAlphaElement(partManager, out value);

            // The transform is added to the list rather than replacing an earlier one. Two alpha
            // elements on one color give two entries.
            colorChoice.ColorTransforms.Add(new ColorTransform_Alpha() { Value = value });
        }

        /// <summary>
        /// Same pattern as alpha. The value is read as ST_PositivePercentage instead of the fixed
        /// percentage that alpha uses.
        /// </summary>
        private static void LoadAlphaModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_PositivePercentage value;

            DrawingMLMain.ReadAlphaModElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_AlphaMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as alpha. The value is read as ST_FixedPercentage, which unlike alpha's
        /// type allows negative values.
        /// </summary>
        private static void LoadAlphaOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_FixedPercentage value;

            DrawingMLMain.ReadAlphaOffElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_AlphaOff() { Value = value });
        }

        /// <summary>
        /// Builds the image reference of a blip fill from the embed and link relationship ids and
        /// the compression state. It stores the reference as the fill's Blip and pushes it. The ids
        /// are kept exactly as read. This method does not resolve them to parts.
        /// </summary>
        private static void LoadBlipElement(XmlPartManagerBase partManager)
        {
            CT_BlipFillProperties ctBlipFillProperties = partManager.ContextStack.Get<CT_BlipFillProperties>();

            if (ctBlipFillProperties == null)
                return;

            string embed;
            string link;
            ST_BlipCompression cstate;

            // ReadBlipElement returns all three values through out parameters, so they are known
            // before the CT_Blip is built in one step.
            DrawingMLMain.ReadBlipElement(partManager, out embed, out link, out cstate);

            CT_Blip ctBlip = new CT_Blip()
            {
                Embed = embed,
                Link = link,
                CState = cstate,
            };

            ctBlipFillProperties.Blip = ctBlip;

            partManager.ContextStack.Push(ctBlip);
        }

        /// <summary>
        /// Serves both a picture's blipFill and the DrawingML fill of the same name, because
        /// RegisterLoadCallbacks routes both names here. When a picture is in context, the element
        /// is read through the drawing properties namespace and becomes the picture's BlipFill.
        /// Otherwise it is read with the DrawingML main reader and offered to the current shape
        /// properties as a fill. Either way the new object is pushed, so blip, srcRect and stretch
        /// children attach to it.
        /// </summary>
        private static void LoadBlipFillElement(XmlPartManagerBase partManager)
        {
            CT_Picture ctPicture = partManager.ContextStack.Get<CT_Picture>();
            uint? dpiNullable;
            bool? rotWithShapeNullable;

            if (ctPicture != null)
            {
                // The picture branch reads through the drawing properties namespace. This matches
                // the isForCT_Picture branch of SaveBlipFillElement, which writes through the same
                // namespace.
                partManager.DocumentManager.DrawingPropertiesNamespace.ReadBlipFillElement(partManager, out dpiNullable, out rotWithShapeNullable);
                CT_BlipFillProperties ctBlipFillProperties = new CT_BlipFillProperties()
                {
                    Dpi = dpiNullable,
                    RotWithShape = rotWithShapeNullable,
                };

                ctPicture.BlipFill = ctBlipFillProperties;

                partManager.ContextStack.Push(ctBlipFillProperties);
            }
            else
            {
                // This branch covers a blip fill used as a shape fill. It is read by the DrawingML
                // main reader, which is also the writer the fill visitor uses on save.
                DrawingMLMain.ReadBlipFillElement(partManager, out dpiNullable, out rotWithShapeNullable);
                CT_BlipFillProperties properties = new CT_BlipFillProperties()
                {
                    Dpi = dpiNullable,
                    RotWithShape = rotWithShapeNullable,
                };

                // If the current context is not shape properties, the fill stays detached. It is
                // still pushed, so its children load into an object that nothing refers to.
                ApplyFillProperties(partManager, properties);

                partManager.ContextStack.Push(properties);
            }
        }

        /// <summary>
        /// The red, green and blue component transforms and their Mod and Off variants all read
        /// ST_Percentage. They follow the alpha pattern of appending one transform to the color's
        /// list.
        /// </summary>
        private static void LoadBlueElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadBlueElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Blue() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_BlueMod.
        /// </summary>
        private static void LoadBlueModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadBlueModElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_BlueMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_BlueOff.
        /// </summary>
        private static void LoadBlueOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadBlueOffElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_BlueOff() { Value = value });
        }

        /// <summary>
        /// Reads the text body properties of a text body and stores them as BodyProperties. Every
        /// attribute except upright comes back nullable, so an attribute absent from the file stays
        /// null instead of being replaced by a default. The new properties are pushed after they
        /// are stored, so nested elements of bodyPr see them as context.
        /// </summary>
        private static void LoadBodyPrElement(XmlPartManagerBase partManager)
        {
            CT_TextBody ctTextBody = partManager.ContextStack.Get<CT_TextBody>();

            if (ctTextBody == null)
                return;

            int? rotationNullable;
            bool? pSpcNullable;
            ST_TextVertOverflowType? vertNullable;
            ST_TextHorzOverflowType? horzNullable;
            ST_TextVerticalType? vertNullable2;
            ST_TextWrappingType? wrapNullable;
            ST_Coordinate32? lInsNullable;
            ST_Coordinate32? tInsNullable;
            ST_Coordinate32? rInsNullable;
            ST_Coordinate32? bInsNullable;
            int? numColNullable;
            int? spcColNullable;
            bool? rtlColNullable;
            bool? fromWordArtNullable;
            ST_TextAnchoringType? anchorNullable;
            bool? anchorCtrNullable;
            bool? forceAANullable;
            // upright is the only non-nullable output. It always receives a value, so after
            // loading an absent attribute cannot be told apart from its default.
            bool upright;
            bool? compatLNSpcNullable;

            DrawingMLMain.ReadBodyPrElement(
                partManager,
                out rotationNullable,
                out pSpcNullable,
                out vertNullable,
                out horzNullable,
                out vertNullable2,
                out wrapNullable,
                out lInsNullable,
                out tInsNullable,
                out rInsNullable,
                out bInsNullable,
                out numColNullable,
                out spcColNullable,
                out rtlColNullable,
                out fromWordArtNullable,
                out anchorNullable,
                out anchorCtrNullable,
                out forceAANullable,
                out upright,
                out compatLNSpcNullable);

            // A new object replaces any earlier BodyProperties instead of merging with it. A
            // second bodyPr in the same text body therefore wins.
            ctTextBody.BodyProperties = new CT_TextBodyProperties()
            {
                Rotation = rotationNullable,
                ParagraphSpacing = pSpcNullable,
                TextVerticalOverflow = vertNullable,
                TextHorizontalOverflow = horzNullable,
                VerticalText = vertNullable2,
                TextWrappingType = wrapNullable,
                LeftInset = lInsNullable,
                TopInset = tInsNullable,
                RightInset = rInsNullable,
                BottomInset = bInsNullable,
                NumberOfColumns = numColNullable,
                SpaceBetweenColumns = spcColNullable,
                ColumnsRightToLeft = rtlColNullable,
                FromWordArt = fromWordArtNullable,
                Anchor = anchorNullable,
                AnchorCenter = anchorCtrNullable,
                ForceAntiAlias = forceAANullable,
                TextUpright = upright,
                CompatibleLineSpacing = compatLNSpcNullable
            };

            partManager.ContextStack.Push(ctTextBody.BodyProperties);
        }

        /// <summary>
        /// A chart inside graphic data is kept only as a relationship id wrapped in CT_RelId. It is
        /// stored under the chart's strict element name, and SaveGraphicDataContent switches on
        /// that exact string to write it back, so the two strings must stay identical. Nothing is
        /// pushed.
        /// </summary>
        private static void LoadChartElement(XmlPartManagerBase partManager)
        {
            CT_GraphicalObjectData ctGraphicalObjectData = partManager.ContextStack.Get<CT_GraphicalObjectData>();

            if (ctGraphicalObjectData == null)
                return;

            string id;

            DrawingMLChart.ReadChartElement(partManager, out id);

            // Entries are appended as string and object pairs. The cast to object fixes the tuple
            // type to Tuple<string, object>, the type that ContentByStrictElementName holds. It
            // also keeps several content elements in one graphicData in document order.
            ctGraphicalObjectData.ContentByStrictElementName.Add(
                Tuple.Create(
                    "http://purl.oclc.org/ooxml/drawingml/chart/chart", 
                    new CT_RelId() { Id = id } as object
                )
            );
        }

        /// <summary>
        /// Child extents belong only to group transforms. Outside a CT_GroupTransform2D the element
        /// is ignored and its attributes are not read.
        /// </summary>
        private static void LoadChExtElement(XmlPartManagerBase partManager)
        {
            CT_GroupTransform2D ctGroupTransform2D = partManager.ContextStack.Get<CT_GroupTransform2D>();

            if (ctGroupTransform2D == null)
                return;

            ST_PositiveCoordinate cx;
            ST_PositiveCoordinate cy;

            DrawingMLMain.ReadChExtElement(partManager, out cx, out cy);

            CT_PositiveSize2D ctPositiveSize2D = new CT_PositiveSize2D()
            {
                CX = cx,
                CY = cy,
            };

            // The size is stored as ChildExtents, which the group overload of SaveXfrmElement
            // writes after chOff.
            ctGroupTransform2D.ChildExtents = ctPositiveSize2D;

            partManager.ContextStack.Push(ctPositiveSize2D);
        }

        /// <summary>
        /// Child offset of a group transform. It follows the same rule as chExt: it is ignored
        /// outside a CT_GroupTransform2D and otherwise stored as ChildOffset.
        /// </summary>
        private static void LoadChOffElement(XmlPartManagerBase partManager)
        {
            CT_GroupTransform2D ctGroupTransform2D = partManager.ContextStack.Get<CT_GroupTransform2D>();

            if (ctGroupTransform2D == null)
                return;

            ST_Coordinate x;
            ST_Coordinate y;

            DrawingMLMain.ReadChOffElement(partManager, out x, out y);

            CT_Point2D ctPoint2D = new CT_Point2D()
            {
                X = x,
                Y = y,
            };

            ctGroupTransform2D.ChildOffset = ctPoint2D;

            partManager.ContextStack.Push(ctPoint2D);
        }

        /// <summary>
        /// Creates the empty non-visual connector properties of a connector and pushes them. The
        /// locks, start connection and end connection are filled in afterwards by
        /// LoadCxnSpLocksElement, LoadStCxnElement and LoadEndCxnElement, which look the properties
        /// up on the stack.
        /// </summary>
        private static void LoadCNvCxnSpPrElement(XmlPartManagerBase partManager)
        {
            CT_ConnectorNonVisual ctConnectorNonVisual = partManager.ContextStack.Get<CT_ConnectorNonVisual>();

            if (ctConnectorNonVisual == null)
                return;

            CT_NonVisualConnectorProperties ctNonVisualConnectorProperties =
                new CT_NonVisualConnectorProperties();

            ctConnectorNonVisual.CNvCxnSpPr = ctNonVisualConnectorProperties;

            partManager.ContextStack.Push(ctNonVisualConnectorProperties);
        }

        /// <summary>
        /// Creates the non-visual graphic frame properties, stores them on the frame's non-visual
        /// container and pushes them as context for their children.
        /// </summary>
        private static void LoadCNvGraphicFramePrElement(XmlPartManagerBase partManager)
        {
            CT_GraphicalObjectFrameNonVisual ctGraphicalObjectFrameNonVisual = 
                partManager.ContextStack.Get<CT_GraphicalObjectFrameNonVisual>();

            if (ctGraphicalObjectFrameNonVisual == null)
                return;

            CT_NonVisualGraphicFrameProperties ctNonVisualGraphicFrameProperties =
                new CT_NonVisualGraphicFrameProperties();

            ctGraphicalObjectFrameNonVisual.CNvGraphicFramePr = ctNonVisualGraphicFrameProperties;

            partManager.ContextStack.Push(ctNonVisualGraphicFrameProperties);
        }

        /// <summary>
        /// Creates the non-visual group properties, which LoadGrpSpLocksElement later fills with
        /// the group lock flags.
        /// </summary>
        private static void LoadCNvGrpSpPrElement(XmlPartManagerBase partManager)
        {
            CT_GroupShapeNonVisual ctGroupShapeNonVisual = partManager.ContextStack.Get<CT_GroupShapeNonVisual>();

            if (ctGroupShapeNonVisual == null)
                return;

            CT_NonVisualGroupDrawingShapeProps ctNonVisualGroupDrawingShapeProps =
                new CT_NonVisualGroupDrawingShapeProps();

            ctGroupShapeNonVisual.CNvGrpSpPr = ctNonVisualGroupDrawingShapeProps;

            partManager.ContextStack.Push(ctNonVisualGroupDrawingShapeProps);
        }

        /// <summary>
        /// Reads the picture's preferRelativeResize flag through the drawing properties namespace,
        /// stores the result as CNvPicPr and pushes it so picLocks can attach.
        /// </summary>
        private static void LoadCNvPicPrElement(XmlPartManagerBase partManager)
        {
            CT_PictureNonVisual ctPictureNonVisual = partManager.ContextStack.Get<CT_PictureNonVisual>();

            if (ctPictureNonVisual == null)
                return;

            bool preferRelativeResize;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadCNvPicPrElement(partManager, out preferRelativeResize);

            CT_NonVisualPictureProperties ctNonVisualPictureProperties = new CT_NonVisualPictureProperties()
            {
                PreferRelativeResize = preferRelativeResize,
            };

            ctPictureNonVisual.CNvPicPr = ctNonVisualPictureProperties;

            partManager.ContextStack.Push(ctNonVisualPictureProperties);
        }

        /// <summary>
        /// Looks up any CT_NonVisualBase, so one callback serves whichever non-visual container is
        /// in context. On save, CNvPr is written back from the shape, picture, connector, frame and
        /// group containers, always before the container's own cNv*Pr element.
        /// </summary>
        private static void LoadCNvPrElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualBase ctNonVisualBase = partManager.ContextStack.Get<CT_NonVisualBase>();

            if (ctNonVisualBase == null)
                return;

            ST_DrawingElementId id;
            string name;
            string descr;
            bool hidden;
            string title;

            // The id, name, description, hidden flag and title are read by the drawing namespace's
            // reader, because cNvPr is registered under that namespace's name.
            partManager.DocumentManager.DrawingPropertiesNamespace.ReadCNvPrElement(
                partManager,
                out id,
                out name, 
                out descr,
                out hidden,
                out title);

            CT_NonVisualDrawingProps ctNonVisualDrawingProps = new CT_NonVisualDrawingProps()
            {
                Id = id,
                Name = name,
                Descr = descr,
                Hidden = hidden,
                Title = title
            };

            ctNonVisualBase.CNvPr = ctNonVisualDrawingProps;

            partManager.ContextStack.Push(ctNonVisualDrawingProps);
        }

        /// <summary>
        /// Reads the text box flag of a shape, stores it as CNvSpPr and pushes it so spLocks can
        /// attach.
        /// </summary>
        private static void LoadCNvSpPrElement(XmlPartManagerBase partManager)
        {
            CT_ShapeNonVisual ctShapeNonVisual = partManager.ContextStack.Get<CT_ShapeNonVisual>();

            if (ctShapeNonVisual == null)
                return;

            bool txBox;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadCNvSpPrElement(
                partManager,
                out txBox);

            CT_NonVisualDrawingShapeProps ctNonVisualDrawingShapeProps = new CT_NonVisualDrawingShapeProps()
            {
                TxBox = txBox,
            };

            ctShapeNonVisual.CNvSpPr = ctNonVisualDrawingShapeProps;

            partManager.ContextStack.Push(ctNonVisualDrawingShapeProps);
        }

        /// <summary>
        /// The shape-level loaders (connector, picture, shape, graphic frame and group) always
        /// create and push their object, even when no IShapesOwner is in context. When an owner is
        /// present, it receives the shape through AddShape together with the document manager. A
        /// shape with no owner is still loaded in full but is reachable from nothing.
        /// </summary>
        private static void LoadCxnSpElement(XmlPartManagerBase partManager)
        {
            IShapesOwner shapesOwner = partManager.ContextStack.Get<IShapesOwner>();

            string macro;
            bool fPublished;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadCxnSpElement(
                partManager,
                out macro,
                out fPublished);

            CT_Connector ctConnector = new CT_Connector()
            {
                Macro = macro,
                FPublished = fPublished,
            };

            // AddShape runs before Push. The owner therefore holds the instance before any child
            // element is attached, and later children fill in that same instance.
            if (shapesOwner != null)
                shapesOwner.AddShape(partManager.DocumentManager, ctConnector);

            partManager.ContextStack.Push(ctConnector);
        }

        /// <summary>
        /// Complement carries no value, and neither do gray and inv. Only an empty transform object
        /// is appended, and no attributes are read.
        /// </summary>
        private static void LoadCompElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            colorChoice.ColorTransforms.Add(new ColorTransform_Comp());
        }

        /// <summary>
        /// Loads the cs font slot of the nearest text character properties. The latin, ea and cs
        /// loaders share one shape. Each reads the typeface, panose, pitch family and charset,
        /// builds a CT_TextFont, stores it in its own slot and pushes it. A repeated element
        /// replaces the earlier font in that slot.
        /// </summary>
        private static void LoadCsElement(XmlPartManagerBase partManager)
        {
            CT_TextCharacterProperties textProperties = partManager.ContextStack.Get<CT_TextCharacterProperties>();

            if (textProperties == null)
                return;

            string typefaceAttributeValue;
            ST_Panose panoseAttributeValue;
            sbyte? pitchFamilyAttributeValue;
            // charset comes back non-nullable while pitch family is nullable. Only pitch family
            // keeps the case of an absent attribute as null.
            sbyte charsetValue;

            DrawingMLMain.ReadCsElement(partManager, out typefaceAttributeValue, out panoseAttributeValue, out pitchFamilyAttributeValue, out charsetValue);

            CT_TextFont ctTextFont = new CT_TextFont()
            {
                Typeface = typefaceAttributeValue,
                Panose = panoseAttributeValue,
                PitchFamily = pitchFamilyAttributeValue,
                CharsetValue = charsetValue,
            };

            textProperties.Cs = ctTextFont;

            partManager.ContextStack.Push(ctTextFont);
        }

        /// <summary>
        /// Reads the ten connector lock flags through the drawing namespace and stores them as
        /// CxnSpLocks on the non-visual connector properties. Each flag is a plain bool, so absent
        /// and explicit values look the same once loaded.
        /// </summary>
        private static void LoadCxnSpLocksElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualConnectorProperties ctNonVisualConnectorProperties = partManager.ContextStack.Get<CT_NonVisualConnectorProperties>();

            if (ctNonVisualConnectorProperties == null)
                return;

            bool noGrp;
            bool noSelect;
            bool noRot;
            bool noChangeAspect;
            bool noMove;
            bool noResize;
            bool noEditPoints;
            bool noAdjustHandles;
            bool noChangeArrowheads;
            bool noChangeShapeType;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadCxnSpLocksElement(
                partManager,
                out noGrp,
                out noSelect,
                out noRot,
                out noChangeAspect,
                out noMove,
                out noResize,
                out noEditPoints,
                out noAdjustHandles,
                out noChangeArrowheads,
                out noChangeShapeType);

            CT_ConnectorLocking ctConnectorLocking = new CT_ConnectorLocking()
            {
                NoGrp = noGrp,
                NoSelect = noSelect,
                NoRot = noRot,
                NoChangeAspect = noChangeAspect,
                NoMove = noMove,
                NoResize = noResize,
                NoEditPoints = noEditPoints,
                NoAdjustHandles = noAdjustHandles,
                NoChangeArrowheads = noChangeArrowheads,
                NoChangeShapeType = noChangeShapeType
            };

            ctNonVisualConnectorProperties.CxnSpLocks = ctConnectorLocking;

            partManager.ContextStack.Push(ctConnectorLocking);
        }

        /// <summary>
        /// Same steps as LoadCsElement, but the font is stored in the Ea slot.
        /// </summary>
        private static void LoadEaElement(XmlPartManagerBase partManager)
        {
            CT_TextCharacterProperties textProperties = partManager.ContextStack.Get<CT_TextCharacterProperties>();

            if (textProperties == null)
                return;

            string typefaceAttributeValue;
            ST_Panose panoseAttributeValue;
            sbyte? pitchFamilyAttributeValue;
            sbyte charsetValue;

            DrawingMLMain.ReadEaElement(partManager, out typefaceAttributeValue, out panoseAttributeValue, out pitchFamilyAttributeValue, out charsetValue);

            CT_TextFont ctTextFont = new CT_TextFont()
            {
                Typeface = typefaceAttributeValue,
                Panose = panoseAttributeValue,
                PitchFamily = pitchFamilyAttributeValue,
                CharsetValue = charsetValue,
            };

            textProperties.Ea = ctTextFont;
            
            partManager.ContextStack.Push(ctTextFont);
        }

        /// <summary>
        /// The style references need a CT_ShapeStyle in context. The effect, fill and line
        /// references share CT_StyleMatrixReference and differ only in the style slot they fill.
        /// The reference is pushed so that a color child reaches it through
        /// ApplyColoChoiceToCurrent.
        /// </summary>
        private static void LoadEffectRefElement(XmlPartManagerBase partManager)
        {
            CT_ShapeStyle ctShapeStyle = partManager.ContextStack.Get<CT_ShapeStyle>();

            if (ctShapeStyle == null)
                return;

            uint idxAttributeValue;

            DrawingMLMain.ReadEffectRefElement(partManager, out idxAttributeValue);

            CT_StyleMatrixReference ctStyleMatrixReference = new CT_StyleMatrixReference() { Idx = idxAttributeValue };

            ctShapeStyle.EffectRef = ctStyleMatrixReference;

            partManager.ContextStack.Push(ctStyleMatrixReference);
        }

        /// <summary>
        /// Records the connection at the connector's end as a target shape id and a connection site
        /// index. LoadStCxnElement does the same for the start. Both are read through the drawing
        /// namespace.
        /// </summary>
        private static void LoadEndCxnElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualConnectorProperties ctNonVisualConnectorProperties = partManager.ContextStack.Get<CT_NonVisualConnectorProperties>();

            if (ctNonVisualConnectorProperties == null)
                return;

            uint id;
            uint idx;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadEndCxnElement(partManager, out id, out idx);

            CT_Connection ctConnection = new CT_Connection()
            {
                Id = id,
                Idx = idx,
            };

            ctNonVisualConnectorProperties.EndCxn = ctConnection;

            partManager.ContextStack.Push(ctConnection);
        }

        /// <summary>
        /// Extents of a shape or frame transform. The element is stored only when a CT_Transform2D
        /// is in context, and the size is pushed after being stored as Extents.
        /// </summary>
        private static void LoadExtElement(XmlPartManagerBase partManager)
        {
            CT_Transform2D ctTransform2D = partManager.ContextStack.Get<CT_Transform2D>();

            if (ctTransform2D == null)
                return;

            ST_PositiveCoordinate cx;
            ST_PositiveCoordinate cy;

            DrawingMLMain.ReadExtElement(partManager, out cx, out cy);

            CT_PositiveSize2D ctPositiveSize2D = new CT_PositiveSize2D()
            {
                CX = cx,
                CY = cy,
            };

            ctTransform2D.Extents = ctPositiveSize2D;

            partManager.ContextStack.Push(ctPositiveSize2D);
        }

        /// <summary>
        /// An extension list gets no model object. The shared IgnoreChildrenMarker instance is
        /// pushed as its context instead, so the list has something on the stack while its children
        /// are read.
        /// </summary>
        private static void LoadExtLstElement(XmlPartManagerBase partManager)
        {
            partManager.ContextStack.Push(IgnoreChildrenMarker.Instance);
        }

        /// <summary>
        /// Needs stretch properties in context. It stores the left, top, right and bottom
        /// percentages as the stretch's FillRect and pushes the rectangle.
        /// </summary>
        private static void LoadFillRectElement(XmlPartManagerBase partManager)
        {
            CT_StretchInfoProperties ctStretchInfoProperties = partManager.ContextStack.Get<CT_StretchInfoProperties>();

            if (ctStretchInfoProperties == null)
                return;

            ST_Percentage left;
            ST_Percentage top;
            ST_Percentage right;
            ST_Percentage bottom;

            DrawingMLMain.ReadFillRectElement(partManager, out left, out top, out right, out bottom);

            CT_RelativeRect ctRelativeRect = new CT_RelativeRect()
            {
                L = left,
                T = top,
                R = right,
                B = bottom
            };

            ctStretchInfoProperties.FillRect = ctRelativeRect;

            partManager.ContextStack.Push(ctRelativeRect);
        }

        /// <summary>
        /// Same steps as LoadEffectRefElement, but the reference goes into FillRef.
        /// </summary>
        private static void LoadFillRefElement(XmlPartManagerBase partManager)
        {
            CT_ShapeStyle ctShapeStyle = partManager.ContextStack.Get<CT_ShapeStyle>();

            if (ctShapeStyle == null)
                return;

            uint idx;

            DrawingMLMain.ReadFillRefElement(partManager, out idx);

            CT_StyleMatrixReference ctStyleMatrixReference = new CT_StyleMatrixReference()
            {
                Idx = idx
            };

            ctShapeStyle.FillRef = ctStyleMatrixReference;

            partManager.ContextStack.Push(ctStyleMatrixReference);
        }

        /// <summary>
        /// A font reference holds an ST_FontCollectionIndex rather than a plain number, and its
        /// type is CT_FontReference. ApplyColoChoiceToCurrent checks this type last when it places
        /// a color.
        /// </summary>
        private static void LoadFontRefElement(XmlPartManagerBase partManager)
        {
            CT_ShapeStyle ctShapeStyle = partManager.ContextStack.Get<CT_ShapeStyle>();

            if (ctShapeStyle == null)
                return;

            ST_FontCollectionIndex idx;

            DrawingMLMain.ReadFontRefElement(partManager, out idx);

            CT_FontReference ctFontReference = new CT_FontReference() { Idx = idx };

            ctShapeStyle.FontRef = ctFontReference;

            partManager.ContextStack.Push(ctFontReference);
        }

        /// <summary>
        /// Appends a guide's name and formula to the guide list in context. The formula string is
        /// stored as read, without parsing. The guide is pushed after it is appended.
        /// </summary>
        private static void LoadGdElement(XmlPartManagerBase partManager)
        {
            CT_GeomGuideList ctGeomGuideList = partManager.ContextStack.Get<CT_GeomGuideList>();

            if (ctGeomGuideList == null)
                return;

            string name;
            string fmla;

            DrawingMLMain.ReadGdElement(partManager, out name, out fmla);

            CT_GeomGuide ctGeomGuide = new CT_GeomGuide()
            {
                Name = name,
                Fmla = fmla,
            };

            ctGeomGuideList.Gd.Add(ctGeomGuide);

            partManager.ContextStack.Push(ctGeomGuide);
        }

        /// <summary>
        /// Unlike most loaders, this creates and pushes the graphic object even when no graphic
        /// frame is in context. graphicData and its content still load into it, but without a frame
        /// the object is detached.
        /// </summary>
        private static void LoadGraphicElement(XmlPartManagerBase partManager)
        {
            CT_GraphicalObjectFrame ctGraphicalObjectFrame = partManager.ContextStack.Get<CT_GraphicalObjectFrame>();

            CT_GraphicalObject ctGraphicalObject = new CT_GraphicalObject();

            if (ctGraphicalObjectFrame != null)
                ctGraphicalObjectFrame.Graphic = ctGraphicalObject;

            partManager.ContextStack.Push(ctGraphicalObject);
        }

        /// <summary>
        /// Stores the graphic data's uri and pushes the data object. LoadChartElement and
        /// LoadSlicerElement append their content entries to this object.
        /// </summary>
        private static void LoadGraphicDataElement(XmlPartManagerBase partManager)
        {
            CT_GraphicalObject ctGraphicalObject = partManager.ContextStack.Get<CT_GraphicalObject>();

            if (ctGraphicalObject == null)
                return;

            string uriAttributeValue;

            DrawingMLMain.ReadGraphicDataElement(partManager, out uriAttributeValue);

            CT_GraphicalObjectData ctGraphicalObjectData = new CT_GraphicalObjectData()
            {
                Uri = uriAttributeValue
            };

            ctGraphicalObject.GraphicData = ctGraphicalObjectData;

            partManager.ContextStack.Push(ctGraphicalObjectData);
        }

        /// <summary>
        /// Reads macro and fPublished through the drawing namespace and adds the frame to any owner
        /// in context. It pushes the frame so that nvGraphicFramePr, xfrm and graphic attach to it.
        /// A frame in context also makes LoadXfrmElement take its frame branch.
        /// </summary>
        private static void LoadGraphicFrameElement(XmlPartManagerBase partManager)
        {
            IShapesOwner shapesOwner = partManager.ContextStack.Get<IShapesOwner>();

            string macro;
            bool fPublished;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadGraphicFrameElement(
                partManager, 
                out macro,
                out fPublished);

            CT_GraphicalObjectFrame ctGraphicalObjectFrame = new CT_GraphicalObjectFrame()
            {
                Macro = macro,
                FPublished = fPublished,
            };

            if (shapesOwner != null)
                shapesOwner.AddShape(partManager.DocumentManager, ctGraphicalObjectFrame);

            partManager.ContextStack.Push(ctGraphicalObjectFrame);
        }

        /// <summary>
        /// Builds no locking object. It scans the element's attributes for the isSupported
        /// extension attribute. It calls OnUnsupportedContentDetected on the document manager
        /// unless that attribute is present and ST_OnOff parses its value as true. Example: a value
        /// that parses to false reports unsupported content, and a value that parses to true
        /// reports nothing.
        /// </summary>
        private static void LoadGraphicFrameLocksElement(XmlPartManagerBase partManager)
        {
            // Names are compared by the strict qualified name that GetStrictQualifiedName builds
            // with the document manager, not by the prefix written in the file.
            AttributeValue attributeValue =
                partManager.XmlReadManager.CurrentElementAttributes.FirstOrDefault(
                    (v) => v.AttributeName.GetStrictQualifiedName(partManager.DocumentManager) ==
                        "http://schemas.infragistics.com/officeExtensions/isSupported");

            // The null test comes first, so ST_OnOff.Parse runs only when a value was found.
            if (attributeValue.Value == null || (bool)ST_OnOff.Parse(attributeValue.Value) == false)
            {
                partManager.DocumentManager.OnUnsupportedContentDetected();
            }
        }

        /// <summary>
        /// Same as LoadCompElement: it appends an empty gray transform and reads no attributes.
        /// </summary>
        private static void LoadGrayElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            colorChoice.ColorTransforms.Add(new ColorTransform_Gray());
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_Green.
        /// </summary>
        private static void LoadGreenElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadGreenElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Green() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_GreenMod.
        /// </summary>
        private static void LoadGreenModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;
            DrawingMLMain.ReadGreenModElement(partManager, out value);
            colorChoice.ColorTransforms.Add(new ColorTransform_GreenMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_GreenOff.
        /// </summary>
        private static void LoadGreenOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;
            DrawingMLMain.ReadGreenOffElement(partManager, out value);
            colorChoice.ColorTransforms.Add(new ColorTransform_GreenOff() { Value = value });
        }

        /// <summary>
        /// A group fill has no attributes. It is attached only when the current context is shape
        /// properties, and it is pushed either way.
        /// </summary>
        private static void LoadGroupFillElement(XmlPartManagerBase partManager)
        {
            CT_GroupFillProperties groupFillProperties = new CT_GroupFillProperties();

            ApplyFillProperties(partManager, groupFillProperties);

            partManager.ContextStack.Push(groupFillProperties);
        }

        /// <summary>
        /// Creates the group shape, adds it to any owner in context and pushes it, so its nvGrpSpPr
        /// and grpSpPr children attach here. SaveGrpSpElement writes back the group's Shapes list.
        /// </summary>
        private static void LoadGrpSpElement(XmlPartManagerBase partManager)
        {
            IShapesOwner shapesOwner = partManager.ContextStack.Get<IShapesOwner>();

            CT_GroupShape ctGroupShape = new CT_GroupShape();

            if (shapesOwner != null)
                shapesOwner.AddShape(partManager.DocumentManager, ctGroupShape);

            partManager.ContextStack.Push(ctGroupShape);
        }

        /// <summary>
        /// Reads the seven group lock flags through the drawing namespace and stores them as
        /// GrpSpLocks on the non-visual group properties.
        /// </summary>
        private static void LoadGrpSpLocksElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualGroupDrawingShapeProps ctNonVisualGroupDrawingShapeProps = partManager.ContextStack.Get<CT_NonVisualGroupDrawingShapeProps>();

            if (ctNonVisualGroupDrawingShapeProps == null)
                return;

            bool noGrp;
            bool noUngrp;
            bool noSelect;
            bool noRot;
            bool noChangeAspect;
            bool noMove;
            bool noResize;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadGrpSpLocksElement(
                partManager,
                out noGrp,
                out noUngrp,
                out noSelect,
                out noRot,
                out noChangeAspect,
                out noMove,
                out noResize);

            CT_GroupLocking ctGroupLocking = new CT_GroupLocking()
            {
                NoGrp = noGrp,
                NoUngrp = noUngrp,
                NoSelect = noSelect,
                NoRot = noRot,
                NoChangeAspect = noChangeAspect,
                NoMove = noMove,
                NoResize = noResize,
            };

            ctNonVisualGroupDrawingShapeProps.GrpSpLocks = ctGroupLocking;

            partManager.ContextStack.Push(ctGroupLocking);
        }

        /// <summary>
        /// Reads the black-and-white mode of the group properties and pushes them. An xfrm inside
        /// them becomes a CT_GroupTransform2D, because LoadXfrmElement finds these properties when
        /// no frame or shape properties are in context.
        /// </summary>
        private static void LoadGrpSpPrElement(XmlPartManagerBase partManager)
        {
            CT_GroupShape ctGroupShape = partManager.ContextStack.Get<CT_GroupShape>();

            if (ctGroupShape == null)
                return;

            ST_BlackWhiteMode? bwModeValueNullable;
            
            partManager.DocumentManager.DrawingPropertiesNamespace.ReadGrpSpPrElement(partManager, out bwModeValueNullable);

            CT_GroupShapeProperties ctGroupShapeProperties = new CT_GroupShapeProperties()
            {
                BwMode = bwModeValueNullable,
            };

            ctGroupShape.GrpSpPr = ctGroupShapeProperties;

            partManager.ContextStack.Push(ctGroupShapeProperties);
        }

        /// <summary>
        /// headEnd and tailEnd read the same three optional attributes: type, width and length.
        /// They differ only in which end of the line receives the result. Each needs line
        /// properties in context.
        /// </summary>
        private static void LoadHeadEndElement(XmlPartManagerBase partManager)
        {
            CT_LineProperties ctLineProperties = partManager.ContextStack.Get<CT_LineProperties>();

            if (ctLineProperties == null)
                return;

            ST_LineEndType? typeValueNullable;
            ST_LineEndWidth? wValueNullable;
            ST_LineEndLength? lenValueNullable;

            DrawingMLMain.ReadHeadEndElement(partManager,
                out typeValueNullable,
                out wValueNullable,
                out lenValueNullable);

            CT_LineEndProperties ctLineEndProperties = new CT_LineEndProperties()
            {
                Type = typeValueNullable,
                W = wValueNullable,
                Len = lenValueNullable,
            };

            ctLineProperties.HeadEnd = ctLineEndProperties;

            partManager.ContextStack.Push(ctLineEndProperties);
        }

        /// <summary>
        /// Hue reads a positive fixed angle, hueMod a positive percentage and hueOff a signed
        /// angle. All three append to the color's transform list.
        /// </summary>
        private static void LoadHueElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_PositiveFixedAngle value;

            DrawingMLMain.ReadHueElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Hue() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadHueElement, producing a ColorTransform_HueMod with a positive
        /// percentage.
        /// </summary>
        private static void LoadHueModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_PositivePercentage value;

            DrawingMLMain.ReadHueModElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_HueMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadHueElement, producing a ColorTransform_HueOff with a signed angle.
        /// </summary>
        private static void LoadHueOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Angle value;

            DrawingMLMain.ReadHueOffElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_HueOff() { Value = value });
        }

        /// <summary>
        /// Same as LoadCompElement: it appends an empty inv transform and reads no attributes.
        /// </summary>
        private static void LoadInvElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            colorChoice.ColorTransforms.Add(new ColorTransform_Inv());
        }

        /// <summary>
        /// Same steps as LoadCsElement, but the font is stored in the Latin slot.
        /// </summary>
        private static void LoadLatinElement(XmlPartManagerBase partManager)
        {
            CT_TextCharacterProperties textProperties = partManager.ContextStack.Get<CT_TextCharacterProperties>();

            if (textProperties == null)
                return;

            string typefaceAttributeValue;
            ST_Panose panoseAttributeValue;
            sbyte? pitchFamilyAttributeValue;
            sbyte charsetValue;

            DrawingMLMain.ReadLatinElement(partManager, out typefaceAttributeValue, out panoseAttributeValue, out pitchFamilyAttributeValue, out charsetValue);

            CT_TextFont ctTextFont = new CT_TextFont()
            {
                Typeface = typefaceAttributeValue,
                Panose = panoseAttributeValue,
                PitchFamily = pitchFamilyAttributeValue,
                CharsetValue = charsetValue,
            };

            textProperties.Latin = ctTextFont;
            
            partManager.ContextStack.Push(ctTextFont);
        }

        /// <summary>
        /// Attaches line properties to the CT_ShapeProperties in context and pushes them. A
        /// solidFill or noFill directly inside then becomes the line's fill through
        /// ApplyFillOrLineFillProperties, and headEnd and tailEnd attach to the line.
        /// </summary>
        private static void LoadLnElement(XmlPartManagerBase partManager)
        {
            CT_ShapeProperties ctShapeProperties = partManager.ContextStack.Get<CT_ShapeProperties>();

            if (ctShapeProperties == null)
                return;

            ST_LineWidth? wValueNullable;
            ST_LineCap? capValueNullable;
            ST_CompoundLine? cmpdValueNullable;
            ST_PenAlignment? algnValueNullable;

            DrawingMLMain.ReadLnElement(partManager,
                out wValueNullable,
                out capValueNullable,
                out cmpdValueNullable,
                out algnValueNullable);

            CT_LineProperties ctLineProperties = new CT_LineProperties()
            {
                W = wValueNullable,
                Cap = capValueNullable,
                Cmpd = cmpdValueNullable,
                Algn = algnValueNullable,
            };

            ctShapeProperties.Ln = ctLineProperties;

            partManager.ContextStack.Push(ctLineProperties);
        }

        /// <summary>
        /// Same steps as LoadEffectRefElement, but the reference goes into LnRef.
        /// </summary>
        private static void LoadLnRefElement(XmlPartManagerBase partManager)
        {
            CT_ShapeStyle ctShapeStyle = partManager.ContextStack.Get<CT_ShapeStyle>();

            if (ctShapeStyle == null)
                return;

            uint idx;

            DrawingMLMain.ReadLnRefElement(partManager, out idx);

            CT_StyleMatrixReference ctStyleMatrixReference = new CT_StyleMatrixReference()
            {
                Idx = idx
            };

            ctShapeStyle.LnRef = ctStyleMatrixReference;

            partManager.ContextStack.Push(ctStyleMatrixReference);
        }

        /// <summary>
        /// Luminance transforms read ST_Percentage and append to the color's list like the other
        /// component transforms.
        /// </summary>
        private static void LoadLumElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadLumElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Lum() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadLumElement, producing a ColorTransform_LumMod.
        /// </summary>
        private static void LoadLumModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadLumModElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_LumMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadLumElement, producing a ColorTransform_LumOff.
        /// </summary>
        private static void LoadLumOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadLumOffElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_LumOff() { Value = value });
        }

        /// <summary>
        /// Uses the line-aware rule for attaching, because noFill may appear under a line, under
        /// shape properties or under text properties. The object is pushed even when it stays
        /// unattached.
        /// </summary>
        private static void LoadNoFillElement(XmlPartManagerBase partManager)
        {
            CT_NoFillProperties noFillProperties = new CT_NoFillProperties();

            ApplyFillOrLineFillProperties(partManager, noFillProperties);

            partManager.ContextStack.Push(noFillProperties);
        }

        /// <summary>
        /// Each nv*Pr loader creates the non-visual container for its shape kind and pushes it, so
        /// cNvPr and the kind-specific cNv*Pr element that follow can find it.
        /// </summary>
        private static void LoadNvCxnSpPrElement(XmlPartManagerBase partManager)
        {
            CT_Connector ctConnector = partManager.ContextStack.Get<CT_Connector>();

            if (ctConnector == null)
                return;

            CT_ConnectorNonVisual ctConnectorNonVisual = new CT_ConnectorNonVisual();

            ctConnector.NvCxnSpPr = ctConnectorNonVisual;

            partManager.ContextStack.Push(ctConnectorNonVisual);
        }

        /// <summary>
        /// Same as LoadNvCxnSpPrElement, but for a graphic frame's non-visual container.
        /// </summary>
        private static void LoadNvGraphicFramePrElement(XmlPartManagerBase partManager)
        {
            CT_GraphicalObjectFrame ctGraphicalObjectFrame = partManager.ContextStack.Get<CT_GraphicalObjectFrame>();

            if (ctGraphicalObjectFrame == null)
                return;

            CT_GraphicalObjectFrameNonVisual ctGraphicalObjectFrameNonVisual = new CT_GraphicalObjectFrameNonVisual();

            ctGraphicalObjectFrame.NvGraphicFramePr = ctGraphicalObjectFrameNonVisual;

            partManager.ContextStack.Push(ctGraphicalObjectFrameNonVisual);
        }

        /// <summary>
        /// Same as LoadNvCxnSpPrElement, but for a group's non-visual container.
        /// </summary>
        private static void LoadNvGrpSpPrElement(XmlPartManagerBase partManager)
        {
            CT_GroupShape ctGroupShape = partManager.ContextStack.Get<CT_GroupShape>();

            if (ctGroupShape == null)
                return;

            CT_GroupShapeNonVisual ctGroupShapeNonVisual = new CT_GroupShapeNonVisual();

            ctGroupShape.NvGrpSpPr = ctGroupShapeNonVisual;

            partManager.ContextStack.Push(ctGroupShapeNonVisual);
        }

        /// <summary>
        /// Same as LoadNvCxnSpPrElement, but for a picture's non-visual container.
        /// </summary>
        private static void LoadNvPicPrElement(XmlPartManagerBase partManager)
        {
            CT_Picture ctPicture = partManager.ContextStack.Get<CT_Picture>();

            if (ctPicture == null)
                return;

            CT_PictureNonVisual ctPictureNonVisual = new CT_PictureNonVisual();

            ctPicture.NvPicPr = ctPictureNonVisual;

            partManager.ContextStack.Push(ctPictureNonVisual);
        }

        /// <summary>
        /// Same as LoadNvCxnSpPrElement, but for a shape's non-visual container.
        /// </summary>
        private static void LoadNvSpPrElement(XmlPartManagerBase partManager)
        {
            CT_Shape ctShape = partManager.ContextStack.Get<CT_Shape>();

            if (ctShape == null)
                return;

            CT_ShapeNonVisual ctShapeNonVisual = new CT_ShapeNonVisual();

            ctShape.NvSpPr = ctShapeNonVisual;

            partManager.ContextStack.Push(ctShapeNonVisual);
        }

        /// <summary>
        /// Offset of a shape or frame transform. It is stored only when a CT_Transform2D is in
        /// context and is pushed after being stored as Offset.
        /// </summary>
        private static void LoadOffElement(XmlPartManagerBase partManager)
        {
            CT_Transform2D ctTransform2D = partManager.ContextStack.Get<CT_Transform2D>();

            if (ctTransform2D == null)
                return;

            ST_Coordinate x;
            ST_Coordinate y;

            DrawingMLMain.ReadOffElement(partManager, out x, out y);

            CT_Point2D ctPoint2D = new CT_Point2D()
            {
                X = x,
                Y = y,
            };

            ctTransform2D.Offset = ctPoint2D;

            partManager.ContextStack.Push(ctPoint2D);
        }

        /// <summary>
        /// Paragraphs are appended to the text body's P list in document order. SaveTxBodyElement
        /// writes them back in that same order.
        /// </summary>
        private static void LoadPElement(XmlPartManagerBase partManager)
        {
            CT_TextBody ctTextBody = partManager.ContextStack.Get<CT_TextBody>();

            if (ctTextBody == null)
                return;

            CT_TextParagraph ctTextParagraph = new CT_TextParagraph();

            ctTextBody.P.Add(ctTextParagraph);

            partManager.ContextStack.Push(ctTextParagraph);
        }

        /// <summary>
        /// Reads macro and fPublished through the drawing namespace, adds the picture to any owner
        /// in context and pushes it. A picture in context makes LoadBlipFillElement take its
        /// picture branch.
        /// </summary>
        private static void LoadPicElement(XmlPartManagerBase partManager)
        {
            IShapesOwner shapesOwner = partManager.ContextStack.Get<IShapesOwner>();

            string macro;
            bool fPublished;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadPicElement(
                partManager, 
                out macro, 
                out fPublished);

            CT_Picture ctPicture = new CT_Picture()
            {
                Macro = macro,
                FPublished = fPublished,
            };

            if (shapesOwner != null)
                shapesOwner.AddShape(partManager.DocumentManager, ctPicture);

            partManager.ContextStack.Push(ctPicture);
        }

        /// <summary>
        /// Reads the eleven picture lock flags with the DrawingML main reader, even though the
        /// enclosing cNvPicPr is read through the drawing namespace. The result is stored as
        /// PicLocks.
        /// </summary>
        private static void LoadPicLocksElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualPictureProperties ctNonVisualPictureProperties = partManager.ContextStack.Get<CT_NonVisualPictureProperties>();

            if (ctNonVisualPictureProperties == null)
                return;

            bool noGrp;
            bool noSelect;
            bool noRot;
            bool noChangeAspect;
            bool noMove;
            bool noResize;
            bool noEditPoints;
            bool noAdjustHandles;
            bool noChangeArrowheads;
            bool noChangeShapeType;
            bool noCrop;

            DrawingMLMain.ReadPicLocksElement(partManager,
                out noGrp,
                out noSelect,
                out noRot,
                out noChangeAspect,
                out noMove,
                out noResize,
                out noEditPoints,
                out noAdjustHandles,
                out noChangeArrowheads,
                out noChangeShapeType,
                out noCrop);

            CT_PictureLocking ctPictureLocking = new CT_PictureLocking()
            {
                NoGrp = noGrp,
                NoSelect = noSelect,
                NoRot = noRot,
                NoChangeAspect = noChangeAspect,
                NoMove = noMove,
                NoResize = noResize,
                NoEditPoints = noEditPoints,
                NoAdjustHandles = noAdjustHandles,
                NoChangeArrowheads = noChangeArrowheads,
                NoChangeShapeType = noChangeShapeType,
                NoCrop = noCrop,
            };

            ctNonVisualPictureProperties.PicLocks = ctPictureLocking;

            partManager.ContextStack.Push(ctPictureLocking);
        }

        /// <summary>
        /// Reads the optional paragraph attributes and stores them as the paragraph's PPr. The
        /// object is pushed after it is stored.
        /// </summary>
        private static void LoadPPrElement(XmlPartManagerBase partManager)
        {
            CT_TextParagraph ctTextParagraph = partManager.ContextStack.Get<CT_TextParagraph>();

            if (ctTextParagraph == null)
                return;

            ST_TextMargin? marL;
            ST_TextMargin? marR;
            ST_TextIndentLevelType? lvl;
            ST_TextIndent? indent;
            ST_TextAlignType? algn;
            ST_Coordinate32? defTabSz;
            bool? rtl;
            bool? eaLnBrk;
            ST_TextFontAlignType? fontAlgn;
            bool? latinLnBrk;
            bool? hangingPunct;

            DrawingMLMain.ReadPPrElement(partManager, 
                out marL,
                out marR,
                out lvl,
                out indent,
                out algn,
                out defTabSz,
                out rtl,
                out eaLnBrk,
                out fontAlgn,
                out latinLnBrk,
                out hangingPunct);

            CT_TextParagraphProperties ctTextParagraphProperties = new CT_TextParagraphProperties()
            {
                MarL = marL, 
                MarR = marR,
                Lvl = lvl,
                Indent = indent,
                Algn = algn,
                DefTabSz = defTabSz,
                Rtl = rtl,
                EaLnBrk = eaLnBrk,
                FontAlgn = fontAlgn,
                LatinLnBrk = latinLnBrk,
                HangingPunct = hangingPunct,
            };

            ctTextParagraph.PPr = ctTextParagraphProperties;

            partManager.ContextStack.Push(ctTextParagraphProperties);
        }

        /// <summary>
        /// Sets the shape geometry to a preset, replacing any geometry already set on the shape
        /// properties. It pushes the preset so avLst can attach adjust guides.
        /// </summary>
        private static void LoadPrstGeomElement(XmlPartManagerBase partManager)
        {
            CT_ShapeProperties ctShapeProperties = partManager.ContextStack.Get<CT_ShapeProperties>();

            if (ctShapeProperties == null)
                return;

            ST_ShapeType prst;

            DrawingMLMain.ReadPrstGeomElement(partManager, out prst);

            CT_PresetGeometry2D ctPresetGeometry2D = new CT_PresetGeometry2D()
            {
                Prst = prst
            };

            ctShapeProperties.Geom = ctPresetGeometry2D;

            partManager.ContextStack.Push(ctPresetGeometry2D);
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_Red.
        /// </summary>
        private static void LoadRedElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadRedElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Red() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_RedMod.
        /// </summary>
        private static void LoadRedModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;
            DrawingMLMain.ReadRedModElement(partManager, out value);
            colorChoice.ColorTransforms.Add(new ColorTransform_RedMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadBlueElement, producing a ColorTransform_RedOff.
        /// </summary>
        private static void LoadRedOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;
            DrawingMLMain.ReadRedOffElement(partManager, out value);
            colorChoice.ColorTransforms.Add(new ColorTransform_RedOff() { Value = value });
        }

        /// <summary>
        /// Appends a regular run to the paragraph's R list and pushes it, so rPr and t attach to
        /// this run. SavePElement writes the runs back through the visitor.
        /// </summary>
        private static void LoadRElement(XmlPartManagerBase partManager)
        {
            CT_TextParagraph ctTextParagraph = partManager.ContextStack.Get<CT_TextParagraph>();

            if (ctTextParagraph == null)
                return;

            CT_RegularTextRun ctRegularTextRun = new CT_RegularTextRun();

            ctTextParagraph.R.Add(ctRegularTextRun);

            partManager.ContextStack.Push(ctRegularTextRun);
        }

        /// <summary>
        /// Reads the run properties, most of them nullable, and pushes them. A fill directly inside
        /// attaches through ApplyFillOrLineFillProperties, and the latin, ea and cs fonts attach
        /// through their loaders.
        /// </summary>
        private static void LoadRPrElement(XmlPartManagerBase partManager)
        {
            CT_RegularTextRun ctRegularTextRun = partManager.ContextStack.Get<CT_RegularTextRun>();

            if (ctRegularTextRun == null)
                return;

            bool? kumimojiValue;
            string langValue;
            string altLangValue;
            ST_TextFontSize? szValue;
            bool? bValue;
            bool? iValue;
            ST_TextUnderlineType? uValue;
            ST_TextStrikeType? strikeValue;
            int? kernValue;
            ST_TextCapsType? capValue;
            ST_TextPoint? spcValue;
            bool? normalizeHValue;
            ST_Percentage? baselineValue;
            bool? noProofValue;
            bool dirtyValue;
            bool errValue;
            bool smtCleanValue;
            uint smtIdValue;
            string bmkValue;

            DrawingMLMain.ReadRPrElement(
                partManager,
                out kumimojiValue,
                out langValue,
                out altLangValue,
                out szValue,
                out bValue,
                out iValue,
                out uValue,
                out strikeValue,
                out kernValue,
                out capValue,
                out spcValue,
                out normalizeHValue,
                out baselineValue,
                out noProofValue,
                out dirtyValue,
                out errValue,
                out smtCleanValue,
                out smtIdValue,
                out bmkValue);

            // Sz is converted from the reader's ST_TextFontSize? to int?, with null kept as null.
            // SaveRPrElement converts it back the same way.
            CT_TextCharacterProperties ctTextCharacterProperties = new CT_TextCharacterProperties()
            {
                Kumimoji = kumimojiValue,
                Lang = langValue,
                AltLang = altLangValue,
                Sz = szValue == null ? null : (int?)szValue,
                B = bValue, 
                I = iValue, 
                U = uValue, 
                Strike = strikeValue,
                Kern = kernValue, 
                Cap = capValue, 
                Spc = spcValue, 
                NormalizeH = normalizeHValue, 
                Baseline = baselineValue, 
                NoProof = noProofValue, 
                Dirty = dirtyValue, 
                Err = errValue, 
                SmtClean = smtCleanValue, 
                SmtId = smtIdValue, 
                Bmk = bmkValue,
            };

            ctRegularTextRun.RPr = ctTextCharacterProperties;

            partManager.ContextStack.Push(ctTextCharacterProperties);
        }

        /// <summary>
        /// Saturation transforms read ST_Percentage and append to the color's list.
        /// </summary>
        private static void LoadSatElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadSatElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Sat() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadSatElement, producing a ColorTransform_SatMod.
        /// </summary>
        private static void LoadSatModElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadSatModElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_SatMod() { Value = value });
        }

        /// <summary>
        /// Same pattern as LoadSatElement, producing a ColorTransform_SatOff.
        /// </summary>
        private static void LoadSatOffElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_Percentage value;

            DrawingMLMain.ReadSatOffElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_SatOff() { Value = value });
        }

        /// <summary>
        /// A color element is pushed first and attached second. Its transform children find it
        /// through Get&lt;EG_ColorChoice&gt;, and ApplyColoChoiceToCurrent then places the color on
        /// its owner.
        /// </summary>
        private static void LoadSchemeClrElement(XmlPartManagerBase partManager)
        {
            ST_SchemeColorVal value;

            DrawingMLMain.ReadSchemeClrElement(partManager, out value);

            CT_SchemeColor ctSchemeColor = new CT_SchemeColor()
            {
                Value = value 
            };

            // The color is on the stack whether or not an owner is found. Its transforms therefore
            // always have a color to append to.
            partManager.ContextStack.Push(ctSchemeColor);

            ApplyColoChoiceToCurrent(partManager, ctSchemeColor);
        }

        /// <summary>
        /// Same pattern as alpha, with a positive fixed percentage, producing a
        /// ColorTransform_Shade.
        /// </summary>
        private static void LoadShadeElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_PositiveFixedPercentage value;

            DrawingMLMain.ReadShadeElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Shade() { Value = value });
        }

        /// <summary>
        /// A slicer inside graphic data is kept only as a CT_Slicer holding its name. It is stored
        /// under the slicer's strict element name, which SaveGraphicDataContent switches on.
        /// Nothing is pushed.
        /// </summary>
        private static void LoadSlicerElement(XmlPartManagerBase partManager)
        {
            CT_GraphicalObjectData ctGraphicalObjectData = partManager.ContextStack.Get<CT_GraphicalObjectData>();

            if (ctGraphicalObjectData == null)
                return;

            string name;

            Drawing2010Slicer.ReadSlicerElement(partManager, out name);

            ctGraphicalObjectData.ContentByStrictElementName.Add(
                Tuple.Create(
                    "http://schemas.microsoft.com/office/drawing/2010/slicer/slicer", 
                    new CT_Slicer() { Name = name } as object
                )
            );
        }

        /// <summary>
        /// Created empty and attached by the line-aware rule. Its color arrives afterwards, when a
        /// color child calls ApplyColoChoiceToCurrent and finds this fill.
        /// </summary>
        private static void LoadSolidFillElement(XmlPartManagerBase partManager)
        {
            CT_SolidFillProperties solidFillProperties = new CT_SolidFillProperties();

            ApplyFillOrLineFillProperties(partManager, solidFillProperties);

            partManager.ContextStack.Push(solidFillProperties);
        }

        /// <summary>
        /// Reads macro, text link and the two flags through the drawing namespace and adds the
        /// shape to any owner in context. It pushes the shape so nvSpPr, spPr, style and txBody
        /// attach to it.
        /// </summary>
        private static void LoadSpElement(XmlPartManagerBase partManager)
        {
            IShapesOwner shapesOwner = partManager.ContextStack.Get<IShapesOwner>();

            string macro;
            string textlink;
            bool fLocksText;
            bool fPublished;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadSpElement(
                partManager,
                out macro,
                out textlink,
                out fLocksText,
                out fPublished);

            CT_Shape ctShape = new CT_Shape()
            {
                Macro = macro,
                Textlink = textlink,
                FLocksText = fLocksText,
                FPublished = fPublished,
            };

            if (shapesOwner != null)
                shapesOwner.AddShape(partManager.DocumentManager, ctShape);

            partManager.ContextStack.Push(ctShape);
        }

        /// <summary>
        /// Reads the eleven shape lock flags with the DrawingML main reader and stores them as
        /// SpLocks on the non-visual shape properties.
        /// </summary>
        private static void LoadSpLocksElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualDrawingShapeProps ctNonVisualDrawingShapeProps = partManager.ContextStack.Get<CT_NonVisualDrawingShapeProps>();

            if (ctNonVisualDrawingShapeProps == null)
                return;

            bool noGrp;
            bool noSelect;
            bool noRot;
            bool noChangeAspect;
            bool noMove;
            bool noResize;
            bool noEditPoints;
            bool noAdjustHandles;
            bool noChangeArrowheads;
            bool noChangeShapeType;
            bool noTextEdit;

            DrawingMLMain.ReadSpLocksElement(partManager,
                out noGrp,
                out noSelect,
                out noRot,
                out noChangeAspect,
                out noMove,
                out noResize,
                out noEditPoints,
                out noAdjustHandles,
                out noChangeArrowheads,
                out noChangeShapeType,
                out noTextEdit);

            CT_ShapeLocking ctShapeLocking = new CT_ShapeLocking()
            {
                NoGrp = noGrp,
                NoSelect = noSelect,
                NoRot = noRot,
                NoChangeAspect = noChangeAspect,
                NoMove = noMove,
                NoResize = noResize,
                NoEditPoints = noEditPoints,
                NoAdjustHandles = noAdjustHandles,
                NoChangeArrowheads = noChangeArrowheads,
                NoChangeShapeType = noChangeShapeType,
                NoTextEdit = noTextEdit
            };

            ctNonVisualDrawingShapeProps.SpLocks = ctShapeLocking;

            partManager.ContextStack.Push(ctShapeLocking);
        }

        /// <summary>
        /// Any ICT_ShapePropertiesOwner in context receives new shape properties. On save, SpPr is
        /// read back from shapes, pictures and connectors. The properties are pushed so that xfrm,
        /// geometry, fills and ln attach to them.
        /// </summary>
        private static void LoadSpPrElement(XmlPartManagerBase partManager)
        {
            ICT_ShapePropertiesOwner shapePropertiesOwner = partManager.ContextStack.Get<ICT_ShapePropertiesOwner>();

            if (shapePropertiesOwner == null)
                return;

            ST_BlackWhiteMode? bwModeValueNullable;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadSpPrElement(partManager, out bwModeValueNullable);

            CT_ShapeProperties ctShapeProperties = new CT_ShapeProperties()
            {
                BwMode = bwModeValueNullable,
            };

            shapePropertiesOwner.SpPr = ctShapeProperties;

            partManager.ContextStack.Push(ctShapeProperties);
        }

        /// <summary>
        /// Stores the source rectangle's four edge percentages on the blip fill in context and
        /// pushes the rectangle.
        /// </summary>
        private static void LoadSrcRectElement(XmlPartManagerBase partManager)
        {
            CT_BlipFillProperties ctBlipFillProperties = partManager.ContextStack.Get<CT_BlipFillProperties>();

            if (ctBlipFillProperties == null)
                return;

            ST_Percentage left;
            ST_Percentage top;
            ST_Percentage right;
            ST_Percentage bottom;

            DrawingMLMain.ReadSrcRectElement(partManager, out left, out top, out right, out bottom);

            CT_RelativeRect ctRelativeRect = new CT_RelativeRect()
            {
                L = left,
                T = top,
                R = right,
                B = bottom
            };

            ctBlipFillProperties.SrcRect = ctRelativeRect;

            partManager.ContextStack.Push(ctRelativeRect);
        }

        /// <summary>
        /// Same order as LoadSchemeClrElement: push first, then attach. It stores the hex RGB value
        /// as read.
        /// </summary>
        private static void LoadSrgbClrElement(XmlPartManagerBase partManager)
        {
            ST_HexColorRGB value;

            DrawingMLMain.ReadSrgbClrElement(partManager, out value);

            CT_SRgbColor ctSRgbColor = new CT_SRgbColor() { Value = value };

            partManager.ContextStack.Push(ctSRgbColor);

            ApplyColoChoiceToCurrent(partManager, ctSRgbColor);
        }

        /// <summary>
        /// Records the connector's start connection as a shape id and a connection site index, read
        /// through the drawing namespace.
        /// </summary>
        private static void LoadStCxnElement(XmlPartManagerBase partManager)
        {
            CT_NonVisualConnectorProperties ctNonVisualConnectorProperties = partManager.ContextStack.Get<CT_NonVisualConnectorProperties>();

            if (ctNonVisualConnectorProperties == null)
                return;

            uint id;
            uint idx;

            partManager.DocumentManager.DrawingPropertiesNamespace.ReadStCxnElement(partManager, out id, out idx);

            CT_Connection ctConnection = new CT_Connection()
            {
                Id = id,
                Idx = idx,
            };

            ctNonVisualConnectorProperties.StCxn = ctConnection;

            partManager.ContextStack.Push(ctConnection);
        }

        /// <summary>
        /// Sets the blip fill's fill mode to stretch and pushes it so fillRect can attach.
        /// </summary>
        private static void LoadStretchElement(XmlPartManagerBase partManager)
        {
            CT_BlipFillProperties ctBlipFillProperties = partManager.ContextStack.Get<CT_BlipFillProperties>();

            if (ctBlipFillProperties == null)
                return;

            CT_StretchInfoProperties ctStretchInfoProperties = new CT_StretchInfoProperties();

            ctBlipFillProperties.FillMode = ctStretchInfoProperties;

            partManager.ContextStack.Push(ctStretchInfoProperties);
        }

        /// <summary>
        /// Any ICT_ShapeStyleOwner in context gets a new, empty shape style. The four style
        /// references are filled in by their own loaders.
        /// </summary>
        private static void LoadStyleElement(XmlPartManagerBase partManager)
        {
            ICT_ShapeStyleOwner shapeStyleOwner = partManager.ContextStack.Get<ICT_ShapeStyleOwner>();

            if (shapeStyleOwner == null)
                return;

            CT_ShapeStyle ctShapeStyle = new CT_ShapeStyle();

            shapeStyleOwner.Style = ctShapeStyle;

            partManager.ContextStack.Push(ctShapeStyle);
        }

        /// <summary>
        /// Keeps both the system color value and its LastColor. It pushes first and attaches
        /// second, like the other color loaders.
        /// </summary>
        private static void LoadSysClrElement(XmlPartManagerBase partManager)
        {
            ST_SystemColorVal value;
            ST_HexColorRGB lastColorAttributeValue;

            DrawingMLMain.ReadSysClrElement(partManager, out value, out lastColorAttributeValue);

            CT_SysColor ctSysColor = new CT_SysColor()
            {
                Value = value,
                LastColor = lastColorAttributeValue
            };

            partManager.ContextStack.Push(ctSysColor);

            ApplyColoChoiceToCurrent(partManager, ctSysColor);
        }

        /// <summary>
        /// Same as LoadHeadEndElement, but the result goes to the TailEnd of the line.
        /// </summary>
        private static void LoadTailEndElement(XmlPartManagerBase partManager)
        {
            CT_LineProperties ctLineProperties = partManager.ContextStack.Get<CT_LineProperties>();

            if (ctLineProperties == null)
                return;

            ST_LineEndType? typeValueNullable;
            ST_LineEndWidth? wValueNullable;
            ST_LineEndLength? lenValueNullable;

            DrawingMLMain.ReadTailEndElement(partManager,
                out typeValueNullable,
                out wValueNullable,
                out lenValueNullable);

            CT_LineEndProperties ctLineEndProperties = new CT_LineEndProperties()
            {
                Type = typeValueNullable,
                W = wValueNullable,
                Len = lenValueNullable,
            };

            ctLineProperties.TailEnd = ctLineEndProperties;

            partManager.ContextStack.Push(ctLineEndProperties);
        }

        /// <summary>
        /// Sets the run's text. A null result from the reader becomes an empty string, so a run
        /// loaded from a t element never holds null. Nothing is pushed.
        /// </summary>
        private static void LoadTElement(XmlPartManagerBase partManager)
        {
            CT_RegularTextRun ctRegularTextRun = partManager.ContextStack.Get<CT_RegularTextRun>();

            if (ctRegularTextRun == null)
                return;

            string value;

            DrawingMLMain.ReadTElement(partManager, out value);

            ctRegularTextRun.T = value ?? String.Empty;
        }

        /// <summary>
        /// Same pattern as alpha, with a positive fixed percentage, producing a
        /// ColorTransform_Tint.
        /// </summary>
        private static void LoadTintElement(XmlPartManagerBase partManager)
        {
            EG_ColorChoice colorChoice = partManager.ContextStack.Get<EG_ColorChoice>();

            if (colorChoice == null)
                return;

            ST_PositiveFixedPercentage value;

            DrawingMLMain.ReadTintElement(partManager, out value);

            colorChoice.ColorTransforms.Add(new ColorTransform_Tint() { Value = value });
        }

        /// <summary>
        /// Text bodies attach only to a CT_Shape. The new body becomes the context for bodyPr and
        /// p.
        /// </summary>
        private static void LoadTxBodyElement(XmlPartManagerBase partManager)
        {
            CT_Shape ctShape = partManager.ContextStack.Get<CT_Shape>();

            if (ctShape == null)
                return;

            CT_TextBody ctTextBody = new CT_TextBody();

            ctShape.TxBody = ctTextBody;

            partManager.ContextStack.Push(ctTextBody);
        }

        /// <summary>
        /// Chooses the transform kind from the context, in a fixed order. A graphic frame gets a
        /// CT_Transform2D read through the drawing namespace. Otherwise the DrawingML main reader
        /// is used: shape properties get a CT_Transform2D, and group shape properties get a
        /// CT_GroupTransform2D that can also take chOff and chExt. With none of these in context,
        /// the attributes are read and dropped and nothing is pushed.
        /// </summary>
        private static void LoadXfrmElement(XmlPartManagerBase partManager)
        {
            ST_Angle rotationAttributeValue;
            bool horizontalFlipAttributeValue;
            bool verticalFlipAttributeValue;

            // The frame test comes first, because a frame's xfrm is written back with the drawing
            // namespace writer in SaveGraphicFrameElement.
            CT_GraphicalObjectFrame ctGraphicalObjectFrame = partManager.ContextStack.Get<CT_GraphicalObjectFrame>();

            if (ctGraphicalObjectFrame != null)
            {
                partManager.DocumentManager.DrawingPropertiesNamespace.ReadXfrmElement(
                    partManager,
                    out rotationAttributeValue,
                    out horizontalFlipAttributeValue,
                    out verticalFlipAttributeValue);

                CT_Transform2D ctTransform2D = new CT_Transform2D()
                {
                    Rotation = rotationAttributeValue,
                    HorizontalFlip = horizontalFlipAttributeValue,
                    VerticalFlip = verticalFlipAttributeValue,
                };

                ctGraphicalObjectFrame.Xfrm = ctTransform2D;

                partManager.ContextStack.Push(ctTransform2D);
            }
            else
            {
                // The attributes are read before the owner is known, so the same values serve both
                // the shape branch and the group branch.
                DrawingMLMain.ReadXfrmElement(
                    partManager,
                    out rotationAttributeValue,
                    out horizontalFlipAttributeValue,
                    out verticalFlipAttributeValue);

                CT_ShapeProperties ctShapeProperties =
                    partManager.ContextStack.Get<CT_ShapeProperties>();

                if (ctShapeProperties != null)
                {
                    CT_Transform2D ctTransform2D = new CT_Transform2D()
                    {
                        Rotation = rotationAttributeValue,
                        HorizontalFlip = horizontalFlipAttributeValue,
                        VerticalFlip = verticalFlipAttributeValue,
                    };

                    ctShapeProperties.Xfrm = ctTransform2D;

                    partManager.ContextStack.Push(ctTransform2D);
                }
                else
                {
                    // Only the group branch creates CT_GroupTransform2D. The chOff and chExt
                    // loaders need that type and ignore every other transform.
                    CT_GroupShapeProperties ctGroupShapeProperties =
                        partManager.ContextStack.Get<CT_GroupShapeProperties>();

                    if (ctGroupShapeProperties != null)
                    {
                        CT_GroupTransform2D ctGroupTransform2D = new CT_GroupTransform2D()
                        {
                            Rotation = rotationAttributeValue,
                            HorizontalFlip = horizontalFlipAttributeValue,
                            VerticalFlip = verticalFlipAttributeValue,
                        };

                        ctGroupShapeProperties.Xfrm = ctGroupTransform2D;

                        partManager.ContextStack.Push(ctGroupTransform2D);
                    }
                }
            }
        }

        /// <summary>
        /// Binds every loader to its strict element name on the given part manager. DrawingML main,
        /// chart and slicer names are fixed strings. Names of the drawing properties namespace come
        /// from the document manager, so the same loaders serve whichever drawing namespace that
        /// manager provides.
        /// </summary>
        public static void RegisterLoadCallbacks(XmlPartManagerBase partManager)
        {
            // The color transform names all map to loaders that append to the color in context.
            // Their order here has no effect on loading order.
            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/alpha",
                LoadAlphaElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/alphaMod",
                LoadAlphaModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/alphaOff",
                LoadAlphaOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/avLst",
                LoadAvLstElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/blip",
                LoadBlipElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/blipFill",
                LoadBlipFillElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/blue",
                LoadBlueElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/blueMod",
                LoadBlueModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/blueOff",
                LoadBlueOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/bodyPr",
                LoadBodyPrElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/chExt",
                LoadChExtElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/chOff",
                LoadChOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/comp",
                LoadCompElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/cs",
                LoadCsElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/ea",
                LoadEaElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/effectRef",
                LoadEffectRefElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/ext",
                LoadExtElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/extLst",
                LoadExtLstElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/fillRect",
                LoadFillRectElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/fillRef",
                LoadFillRefElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/fontRef",
                LoadFontRefElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/gd",
                LoadGdElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/graphic",
                LoadGraphicElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/graphicData",
                LoadGraphicDataElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/graphicFrameLocks",
                LoadGraphicFrameLocksElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/gray",
                LoadGrayElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/green",
                LoadGreenElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/greenMod",
                LoadGreenModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/greenOff",
                LoadGreenOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/grpFill",
                LoadGroupFillElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/headEnd",
                LoadHeadEndElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/hue",
                LoadHueElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/hueMod",
                LoadHueModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/hueOff",
                LoadHueOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/inv",
                LoadInvElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/latin",
                LoadLatinElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/ln",
                LoadLnElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/lnRef",
                LoadLnRefElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/lum",
                LoadLumElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/lumMod",
                LoadLumModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/lumOff",
                LoadLumOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/noFill",
                LoadNoFillElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/off",
                LoadOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/p",
                LoadPElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/picLocks",
                LoadPicLocksElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/pPr",
                LoadPPrElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/prstGeom",
                LoadPrstGeomElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/r",
                LoadRElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/red",
                LoadRedElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/redMod",
                LoadRedModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/redOff",
                LoadRedOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/rPr",
                LoadRPrElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/sat",
                LoadSatElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/satMod",
                LoadSatModElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/satOff",
                LoadSatOffElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/schemeClr",
                LoadSchemeClrElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/shade",
                LoadShadeElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/solidFill",
                LoadSolidFillElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/spLocks",
                LoadSpLocksElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/srcRect",
                LoadSrcRectElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/srgbClr",
                LoadSrgbClrElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/stretch",
                LoadStretchElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/sysClr",
                LoadSysClrElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/t",
                LoadTElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/tailEnd",
                LoadTailEndElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/tint",
                LoadTintElement);

            // xfrm and blipFill are registered under both the DrawingML main name and the drawing
            // namespace name. Both lead to the same loader, which picks the target from the
            // context.
            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/main/xfrm",
                LoadXfrmElement);

            // The chart and slicer names must match the keys stored by their loaders and switched
            // on in SaveGraphicDataContent.
            partManager.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/drawingml/chart/chart",
                LoadChartElement);

            partManager.RegisterOnElementLoadedCallback(
                "http://schemas.microsoft.com/office/drawing/2010/slicer/slicer",
                LoadSlicerElement);

            // When the document manager has no drawing properties namespace, none of the
            // shape-level names are registered here.
            DrawingNamespaceDefinitionBase drawing = partManager.DocumentManager.DrawingPropertiesNamespace;

            if (drawing != null)
            {
                partManager.RegisterOnElementLoadedCallback(
                    drawing.blipFill,
                    LoadBlipFillElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cNvCxnSpPr,
                    LoadCNvCxnSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cNvGraphicFramePr,
                    LoadCNvGraphicFramePrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cNvGrpSpPr,
                    LoadCNvGrpSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cNvPicPr,
                    LoadCNvPicPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cNvPr,
                    LoadCNvPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cNvSpPr,
                    LoadCNvSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cxnSp,
                    LoadCxnSpElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.cxnSpLocks,
                    LoadCxnSpLocksElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.endCxn,
                    LoadEndCxnElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.graphicFrame,
                    LoadGraphicFrameElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.grpSp,
                    LoadGrpSpElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.grpSpLocks,
                    LoadGrpSpLocksElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.grpSpPr,
                    LoadGrpSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.nvCxnSpPr,
                    LoadNvCxnSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.nvGraphicFramePr,
                    LoadNvGraphicFramePrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.nvGrpSpPr,
                    LoadNvGrpSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.nvPicPr,
                    LoadNvPicPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.nvSpPr,
                    LoadNvSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.pic,
                    LoadPicElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.sp,
                    LoadSpElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.spPr,
                    LoadSpPrElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.stCxn,
                    LoadStCxnElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.style,
                    LoadStyleElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.txBody,
                    LoadTxBodyElement);

                partManager.RegisterOnElementLoadedCallback(
                    drawing.xfrm,
                    LoadXfrmElement);
            }
        }
        #endregion // Load callbacks

        #region Save
        /// <summary>
        /// Save methods share one shape. They return on null, open the element with a Write helper,
        /// write any children, then close it with WriteEndElement. The Write helpers leave the
        /// element open, so each must be matched by exactly one WriteEndElement, or every later
        /// element nests one level too deep.
        /// </summary>
        private static void SaveAlphaElement(this XmlPartManagerBase partManager, ColorTransform_Alpha alpha)
        {
            if (alpha == null)
                return;

            DrawingMLMain.WriteAlphaElement(partManager, alpha.Value);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes alternate content. Each choice pairs its required namespaces with a callback that
        /// visits the choice's content. The fallback callback is null when there is no fallback.
        /// The content is written only when the write manager invokes these callbacks, and each
        /// piece goes through the shared visitor, so any shape kind may appear in a choice.
        /// </summary>
        private static void SaveAlternateContentElement(this XmlPartManagerBase partManager, AlternateGraphicalObjectContent alternateContent)
        {
            if (alternateContent == null)
                return;

            partManager.XmlWriteManager.WriteAlternateContentElement(
                alternateContent.ChoicesByRequiredNamespaces.Select(
                    c => new AlternateContentChoice(
                        c.Item1,
                        () =>
                        {
                            // The visitor picks the Save method from the runtime type of the
                            // choice content.
                            c.Item2.Accept(DrawingSerializationHelper.Instance, partManager);
                        })),
                alternateContent.FallbackContent == null ? (Action)null : () =>
                {
                    alternateContent.FallbackContent.Accept(DrawingSerializationHelper.Instance, partManager);
                });
        }

        /// <summary>
        /// Writes the guide list and then each guide in list order. Null entries are skipped by the
        /// guard in SaveGdElement.
        /// </summary>
        private static void SaveAvLstElement(this XmlPartManagerBase partManager, CT_GeomGuideList geomGuideList)
        {
            if (geomGuideList == null)
                return;

            DrawingMLMain.WriteAvLstElement(partManager);

            geomGuideList.Gd.ForEach(partManager.SaveGdElement);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the embed and link ids and the compression state as attributes of a blip with no
        /// children.
        /// </summary>
        private static void SaveBlipElement(this XmlPartManagerBase partManager, CT_Blip blip)
        {
            if (blip == null)
                return;

            DrawingMLMain.WriteBlipElement(partManager, blip.Embed, blip.Link, blip.CState);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Mirrors LoadBlipFillElement. isForCT_Picture selects the drawing namespace writer for a
        /// picture's own blipFill. The default false serves a blip fill reached through the fill
        /// visitor. Dpi 0 and RotWithShape false are passed as null. Example: Dpi 0 with
        /// RotWithShape false passes two nulls, while Dpi 96 with RotWithShape true passes both
        /// values unchanged.
        /// </summary>
        private static void SaveBlipFillElement(this XmlPartManagerBase partManager, CT_BlipFillProperties blipFillProperties, bool isForCT_Picture = false)
        {
            if (blipFillProperties == null)
                return;

            if (isForCT_Picture)
            {
                partManager.DocumentManager.DrawingPropertiesNamespace.WriteBlipFillElement(
                    partManager,
                    blipFillProperties.Dpi == 0 ? null : blipFillProperties.Dpi,
                    blipFillProperties.RotWithShape == false ? (bool?)null : blipFillProperties.RotWithShape);
            }
            else
            {
                DrawingMLMain.WriteBlipFillElement(
                    partManager,
                    blipFillProperties.Dpi == 0 ? null : blipFillProperties.Dpi,
                    blipFillProperties.RotWithShape == false ? (bool?)null : blipFillProperties.RotWithShape);
            }

            // The children follow in this order: blip, srcRect, then the fill mode through the
            // visitor.
            partManager.SaveBlipElement(blipFillProperties.Blip);
            partManager.SaveSrcRectElement(blipFillProperties.SrcRect);

            if (blipFillProperties.FillMode != null)
            {
                blipFillProperties.FillMode.Accept(DrawingSerializationHelper.Instance, partManager);
            }

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Copies each property into a local and passes them all to WriteBodyPrElement in the same
        /// order ReadBodyPrElement returns them. Nullable values pass through unchanged.
        /// </summary>
        private static void SaveBodyPrElement(this XmlPartManagerBase partManager, CT_TextBodyProperties textBodyProperties)
        {
            if (textBodyProperties == null)
                return;

            int? rotationNullable = textBodyProperties.Rotation;
            bool? paragraphSpacingNullable = textBodyProperties.ParagraphSpacing;
            ST_TextVertOverflowType? textVerticalOverflowNullable = textBodyProperties.TextVerticalOverflow;
            ST_TextHorzOverflowType? textHorizontalOverflowNullable = textBodyProperties.TextHorizontalOverflow;
            ST_TextVerticalType? verticalTextNullable = textBodyProperties.VerticalText;
            ST_TextWrappingType? textWrappingTypeNullable = textBodyProperties.TextWrappingType;
            ST_Coordinate32? leftInsetNullable = textBodyProperties.LeftInset;
            ST_Coordinate32? topInsetNullable = textBodyProperties.TopInset;
            ST_Coordinate32? rightInsetNullable = textBodyProperties.RightInset;
            ST_Coordinate32? bottomInsetNullable = textBodyProperties.BottomInset;
            int? numberOfColumnsNullable = textBodyProperties.NumberOfColumns;
            int? spaceBetweenColumnsNullable = textBodyProperties.SpaceBetweenColumns;
            bool? columnsRightToLeftNullable = textBodyProperties.ColumnsRightToLeft;
            bool? fromWordArtNullable = textBodyProperties.FromWordArt;
            ST_TextAnchoringType? anchorNullable = textBodyProperties.Anchor;
            bool? anchorCenterNullable = textBodyProperties.AnchorCenter;
            bool? forceAntiAliasNullable = textBodyProperties.ForceAntiAlias;
            bool textUprightNullable = textBodyProperties.TextUpright;
            bool? compatibleLineSpacingNullable = textBodyProperties.CompatibleLineSpacing;

            DrawingMLMain.WriteBodyPrElement(partManager,
                rotationNullable,
                paragraphSpacingNullable,
                textVerticalOverflowNullable,
                textHorizontalOverflowNullable,
                verticalTextNullable,
                textWrappingTypeNullable,
                leftInsetNullable,
                topInsetNullable,
                rightInsetNullable,
                bottomInsetNullable,
                numberOfColumnsNullable,
                spaceBetweenColumnsNullable,
                columnsRightToLeftNullable,
                fromWordArtNullable,
                anchorNullable,
                anchorCenterNullable,
                forceAntiAliasNullable,
                textUprightNullable,
                compatibleLineSpacingNullable);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Child extents are written only from the group overload of SaveXfrmElement, after child
        /// offset.
        /// </summary>
        private static void SaveChExtElement(this XmlPartManagerBase partManager, CT_PositiveSize2D positiveSize2D)
        {
            if (positiveSize2D == null)
                return;

            DrawingMLMain.WriteChExtElement(partManager, positiveSize2D.CX, positiveSize2D.CY);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Child offset is written only from the group overload of SaveXfrmElement, after the
        /// parent extents.
        /// </summary>
        private static void SaveChOffElement(this XmlPartManagerBase partManager, CT_Point2D point2D)
        {
            if (point2D == null)
                return;

            DrawingMLMain.WriteChOffElement(partManager, point2D.X, point2D.Y);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the connector locks, then the start connection, then the end connection. Each is
        /// skipped when it is null.
        /// </summary>
        private static void SaveCNvCxnSpPrElement(this XmlPartManagerBase partManager, CT_NonVisualConnectorProperties nonVisualConnectorProperties)
        {
            if (nonVisualConnectorProperties == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCNvCxnSpPrElement(partManager);

            partManager.SaveCxnSpLocksElement(nonVisualConnectorProperties.CxnSpLocks);
            partManager.SaveStCxnElement(nonVisualConnectorProperties.StCxn);
            partManager.SaveEndCxnElement(nonVisualConnectorProperties.EndCxn);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Opens the frame's non-visual properties through the drawing namespace and writes the
        /// frame locks inside them.
        /// </summary>
        private static void SaveCNvGraphicFramePrElement(this XmlPartManagerBase partManager, CT_NonVisualGraphicFrameProperties nonVisualGraphicFrameProperties)
        {
            if (nonVisualGraphicFrameProperties == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCNvGraphicFramePrElement(partManager);

            partManager.SaveGraphicFrameLocksElement(nonVisualGraphicFrameProperties.GraphicFrameLocks);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Opens the group's non-visual properties through the drawing namespace and writes the
        /// group locks inside them.
        /// </summary>
        private static void SaveCNvGrpSpPrElement(this XmlPartManagerBase partManager, CT_NonVisualGroupDrawingShapeProps nonVisualGroupDrawingShapeProps)
        {
            if (nonVisualGroupDrawingShapeProps == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCNvGrpSpPrElement(partManager);

            partManager.SaveGrpSpLocksElement(nonVisualGroupDrawingShapeProps.GrpSpLocks);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// preferRelativeResize goes out as an attribute of the opened element, and picLocks then
        /// follows as its only child.
        /// </summary>
        private static void SaveCNvPicPrElement(this XmlPartManagerBase partManager, CT_NonVisualPictureProperties nonVisualPictureProperties)
        {
            if (nonVisualPictureProperties == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCNvPicPrElement(partManager, nonVisualPictureProperties.PreferRelativeResize);
            
            partManager.SavePicLocksElement(nonVisualPictureProperties.PicLocks);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes all five non-visual attributes through the drawing namespace. The element has no
        /// children here.
        /// </summary>
        private static void SaveCNvPrElement(this XmlPartManagerBase partManager, CT_NonVisualDrawingProps nonVisualDrawingProps)
        {
            if (nonVisualDrawingProps == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCNvPrElement(
                partManager,
                nonVisualDrawingProps.Id,
                nonVisualDrawingProps.Name,
                nonVisualDrawingProps.Descr,
                nonVisualDrawingProps.Hidden,
                nonVisualDrawingProps.Title);

            partManager.XmlWriteManager.WriteEndElement();
        }

        private static void SaveCNvSpPrElement(this XmlPartManagerBase partManager, CT_NonVisualDrawingShapeProps nonVisualDrawingShapeProps)
        {
            if (nonVisualDrawingShapeProps == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCNvSpPrElement(
                partManager,
                nonVisualDrawingShapeProps.TxBox);

            partManager.SaveSpLocksElement(nonVisualDrawingShapeProps.SpLocks);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the cs font attributes as they are stored, including charset, which is not
        /// nullable.
        /// </summary>
        private static void SaveCsElement(this XmlPartManagerBase partManager, CT_TextFont textFont)
        {
            if (textFont == null)
                return;

            string typefaceAttributeValue = textFont.Typeface;
            ST_Panose panoseAttributeValue = textFont.Panose;
            sbyte? pitchFamilyAttributeValue = textFont.PitchFamily;
            sbyte charsetValue = textFont.CharsetValue;

            DrawingMLMain.WriteCsElement(
                partManager,
                typefaceAttributeValue,
                panoseAttributeValue,
                pitchFamilyAttributeValue,
                charsetValue);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Shared writer for headEnd and tailEnd. The callback opens the element with the right
        /// name and attributes. This method adds the null check and the closing tag so both ends
        /// stay balanced.
        /// </summary>
        private static void SaveCT_LineEndPropertiesElement(
            this XmlPartManagerBase partManager, 
            CT_LineEndProperties lineEndProperties, 
            Action<XmlPartManagerBase, ST_LineEndType?, ST_LineEndWidth?, ST_LineEndLength?> saveElementCallback)
        {
            if (lineEndProperties == null)
                return;

            saveElementCallback(partManager, lineEndProperties.Type, lineEndProperties.W, lineEndProperties.Len);
            
            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Shared writer for fillRect and srcRect. The callback opens the element with its four
        /// percentages, and this method closes it.
        /// </summary>
        private static void SaveCT_RelativeRectElement(
            this XmlPartManagerBase partManager,
            CT_RelativeRect relativeRect,
            Action<XmlPartManagerBase, ST_Percentage, ST_Percentage, ST_Percentage, ST_Percentage> saveElementCallback)
        {
            if (relativeRect == null)
                return;

            saveElementCallback(partManager, relativeRect.L, relativeRect.T, relativeRect.R, relativeRect.B);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the connector element through the drawing namespace. It then writes the
        /// non-visual properties, the shape properties and the style, in that order.
        /// </summary>
        private static void SaveCxnSpElement(this XmlPartManagerBase partManager, CT_Connector connector)
        {
            if (connector == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCxnSpElement(partManager, null, false);

            partManager.SaveNvCxnSpPrElement(connector.NvCxnSpPr);
            partManager.SaveSpPrElement(connector.SpPr);
            partManager.SaveStyleElement(connector.Style);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the ten connector lock flags through the drawing namespace, in the order
        /// ReadCxnSpLocksElement returns them.
        /// </summary>
        private static void SaveCxnSpLocksElement(this XmlPartManagerBase partManager, CT_ConnectorLocking connectorLocking)
        {
            if (connectorLocking == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteCxnSpLocksElement(
                partManager,
                connectorLocking.NoGrp,
                connectorLocking.NoSelect,
                connectorLocking.NoRot,
                connectorLocking.NoChangeAspect,
                connectorLocking.NoMove,
                connectorLocking.NoResize,
                connectorLocking.NoEditPoints,
                connectorLocking.NoAdjustHandles,
                connectorLocking.NoChangeArrowheads,
                connectorLocking.NoChangeShapeType);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same steps as SaveCsElement, writing the ea font.
        /// </summary>
        private static void SaveEaElement(this XmlPartManagerBase partManager, CT_TextFont textFont)
        {
            if (textFont == null)
                return;

            string typefaceAttributeValue = textFont.Typeface;
            ST_Panose panoseAttributeValue = textFont.Panose;
            sbyte? pitchFamilyAttributeValue = textFont.PitchFamily;
            sbyte charsetValue = textFont.CharsetValue;

            DrawingMLMain.WriteEaElement(
                partManager,
                typefaceAttributeValue,
                panoseAttributeValue,
                pitchFamilyAttributeValue,
                charsetValue);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// A style reference writes its index attribute and then an optional color through the
        /// visitor. The color therefore lands inside the reference element before it closes.
        /// </summary>
        private static void SaveEffectRefElement(this XmlPartManagerBase partManager, CT_StyleMatrixReference styleMatrixReference)
        {
            if (styleMatrixReference == null)
                return;

            DrawingMLMain.WriteEffectRefElement(partManager, styleMatrixReference.Idx);

            if (styleMatrixReference.Color != null)
                styleMatrixReference.Color.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the end connection's shape id and site index through the drawing namespace.
        /// </summary>
        private static void SaveEndCxnElement(this XmlPartManagerBase partManager, CT_Connection connection)
        {
            if (connection == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteEndCxnElement(partManager, connection.Id, connection.Idx);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the size of a shape or frame transform; called from both overloads of
        /// SaveXfrmElement.
        /// </summary>
        private static void SaveExtElement(this XmlPartManagerBase partManager, CT_PositiveSize2D positiveSize2D)
        {
            if (positiveSize2D == null)
                return;

            DrawingMLMain.WriteExtElement(partManager, positiveSize2D.CX, positiveSize2D.CY);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the stretch rectangle through the shared rectangle helper, using the fillRect
        /// writer.
        /// </summary>
        private static void SaveFillRectElement(this XmlPartManagerBase partManager, CT_RelativeRect relativeRect)
        {
            partManager.SaveCT_RelativeRectElement(relativeRect, DrawingMLMain.WriteFillRectElement);
        }

        /// <summary>
        /// Same steps as SaveEffectRefElement, writing fillRef.
        /// </summary>
        private static void SaveFillRefElement(this XmlPartManagerBase partManager, CT_StyleMatrixReference styleMatrixReference)
        {
            if (styleMatrixReference == null)
                return;

            DrawingMLMain.WriteFillRefElement(partManager, styleMatrixReference.Idx);

            if (styleMatrixReference.Color != null)
                styleMatrixReference.Color.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same steps as SaveEffectRefElement, writing fontRef with its font collection index.
        /// </summary>
        private static void SaveFontRefElement(this XmlPartManagerBase partManager, CT_FontReference fontReference)
        {
            if (fontReference == null)
                return;

            DrawingMLMain.WriteFontRefElement(partManager, fontReference.Idx);

            if (fontReference.Color != null)
                fontReference.Color.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a guide's name and formula as they are stored.
        /// </summary>
        private static void SaveGdElement(this XmlPartManagerBase partManager, CT_GeomGuide geomGuide)
        {
            if (geomGuide == null)
                return;

            DrawingMLMain.WriteGdElement(partManager, geomGuide.Name, geomGuide.Fmla);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one graphic data entry. Shape-like content goes through the visitor first.
        /// Otherwise a CT_RelId is written as a chart, and a CT_Slicer as a slicer, but only when
        /// the entry's key matches the name their loaders stored. For any other object or key
        /// nothing is written. A null object fails every cast and writes nothing.
        /// </summary>
        public static void SaveGraphicDataContent(this XmlPartManagerBase partManager, Tuple<string, object> contentByStrictElementName)
        {
            IGraphicalObjectContent content = contentByStrictElementName.Item2 as IGraphicalObjectContent;
            if (content != null)
            {
                content.Accept(DrawingSerializationHelper.Instance, partManager);
                return;
            }

            CT_RelId ctRelId = contentByStrictElementName.Item2 as CT_RelId;
            if (ctRelId != null)
            {
                // Only the chart key writes a relationship id. A CT_RelId under any other key
                // produces no output.
                switch (contentByStrictElementName.Item1)
                {
                    case "http://purl.oclc.org/ooxml/drawingml/chart/chart":
                        DrawingMLChart.WriteChartElement(partManager, ctRelId.Id);
                        partManager.XmlWriteManager.WriteEndElement();
                        break;

                    default:
                        break;
                }
                return;
            }

            CT_Slicer ctSlicer = contentByStrictElementName.Item2 as CT_Slicer;
            if (ctSlicer != null)
            {
                // Only the slicer key writes a CT_Slicer. Any other key produces no output.
                switch (contentByStrictElementName.Item1)
                {
                    case "http://schemas.microsoft.com/office/drawing/2010/slicer/slicer":
                        Drawing2010Slicer.WriteSlicerElement(partManager, ctSlicer.Name);
                        partManager.XmlWriteManager.WriteEndElement();
                        break;

                    default:
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Writes the uri and then each content entry in list order through SaveGraphicDataContent.
        /// </summary>
        private static void SaveGraphicDataElement(this XmlPartManagerBase partManager, CT_GraphicalObjectData graphicalObjectData)
        {
            if (graphicalObjectData == null)
                return;

            DrawingMLMain.WriteGraphicDataElement(partManager, graphicalObjectData.Uri);

            graphicalObjectData.ContentByStrictElementName.ForEach(partManager.SaveGraphicDataContent);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Public entry that writes a graphic element with its single graphic data child. A null
        /// graphic object writes nothing.
        /// </summary>
        public static void SaveGraphicElement(this XmlPartManagerBase partManager, CT_GraphicalObject graphicalObject)
        {
            if (graphicalObject == null)
                return;

            DrawingMLMain.WriteGraphicElement(partManager);

            partManager.SaveGraphicDataElement(graphicalObject.GraphicData);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the non-visual properties, then the transform with the drawing namespace's xfrm
        /// writer, then the graphic. This matches the frame branch of LoadXfrmElement.
        /// </summary>
        private static void SaveGraphicFrameElement(this XmlPartManagerBase partManager, CT_GraphicalObjectFrame graphicalObjectFrame)
        {
            if (graphicalObjectFrame == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteGraphicFrameElement(
                partManager,
                graphicalObjectFrame.Macro,
                graphicalObjectFrame.FPublished);

            partManager.SaveNvGraphicFramePrElement(graphicalObjectFrame.NvGraphicFramePr);
            partManager.SaveXfrmElement(graphicalObjectFrame.Xfrm, partManager.DocumentManager.DrawingPropertiesNamespace.WriteXfrmElement);
            partManager.SaveGraphicElement(graphicalObjectFrame.Graphic);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the six frame lock flags with the DrawingML main writer.
        /// </summary>
        private static void SaveGraphicFrameLocksElement(this XmlPartManagerBase partManager, CT_GraphicalObjectFrameLocking graphicalObjectFrameLocking)
        {
            if (graphicalObjectFrameLocking == null)
                return;

            DrawingMLMain.WriteGraphicFrameLocksElement(
                partManager,
                graphicalObjectFrameLocking.NoGrp,
                graphicalObjectFrameLocking.NoDrilldown,
                graphicalObjectFrameLocking.NoSelect,
                graphicalObjectFrameLocking.NoChangeAspect,
                graphicalObjectFrameLocking.NoMove,
                graphicalObjectFrameLocking.NoResize);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the group's non-visual and group properties, then each member through the
        /// visitor. A member that is itself a group comes back here, so the written nesting follows
        /// the model's nesting.
        /// </summary>
        private static void SaveGrpSpElement(this XmlPartManagerBase partManager, CT_GroupShape groupShape)
        {
            if (groupShape == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteGrpSpElement(partManager);

            partManager.SaveNvGrpSpPrElement(groupShape.NvGrpSpPr);
            partManager.SaveGrpSpPrElement(groupShape.GrpSpPr);

            groupShape.Shapes.ForEach(s => s.Accept(DrawingSerializationHelper.Instance, partManager));

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the seven group lock flags through the drawing namespace.
        /// </summary>
        private static void SaveGrpSpLocksElement(this XmlPartManagerBase partManager, CT_GroupLocking groupLocking)
        {
            if (groupLocking == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteGrpSpLocksElement(
                partManager,
                groupLocking.NoGrp,
                groupLocking.NoUngrp,
                groupLocking.NoSelect,
                groupLocking.NoRot,
                groupLocking.NoChangeAspect,
                groupLocking.NoMove,
                groupLocking.NoResize);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes bwMode, then the group transform, then the fill through the visitor.
        /// </summary>
        private static void SaveGrpSpPrElement(this XmlPartManagerBase partManager, CT_GroupShapeProperties groupShapeProperties)
        {
            if (groupShapeProperties == null)
                return;

            ST_BlackWhiteMode? bwModeValueNullable = groupShapeProperties.BwMode;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteGrpSpPrElement(partManager, bwModeValueNullable);

            partManager.SaveXfrmElement(groupShapeProperties.Xfrm);

            if (groupShapeProperties.Fill != null)
                groupShapeProperties.Fill.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes headEnd through the shared line-end helper.
        /// </summary>
        private static void SaveHeadEndElement(this XmlPartManagerBase partManager, CT_LineEndProperties lineEndProperties)
        {
            partManager.SaveCT_LineEndPropertiesElement(lineEndProperties, DrawingMLMain.WriteHeadEndElement);
        }

        /// <summary>
        /// Same steps as SaveCsElement, writing the latin font.
        /// </summary>
        private static void SaveLatinElement(this XmlPartManagerBase partManager, CT_TextFont textFont)
        {
            if (textFont == null)
                return;

            string typefaceAttributeValue = textFont.Typeface;
            ST_Panose panoseAttributeValue = textFont.Panose;
            sbyte? pitchFamilyAttributeValue = textFont.PitchFamily;
            sbyte charsetValue = textFont.CharsetValue;

            DrawingMLMain.WriteLatinElement(
                partManager,
                typefaceAttributeValue,
                panoseAttributeValue,
                pitchFamilyAttributeValue,
                charsetValue);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the line attributes, then the fill, dash, join, head end and tail end. Each
        /// optional part writes nothing when absent, and dash and join go through the visitor.
        /// </summary>
        private static void SaveLnElement(this XmlPartManagerBase partManager, CT_LineProperties lineProperties)
        {
            if (lineProperties == null)
                return;

            DrawingMLMain.WriteLnElement(partManager, 
                lineProperties.W, 
                lineProperties.Cap, 
                lineProperties.Cmpd, 
                lineProperties.Algn);

            if (lineProperties.Fill != null)
                lineProperties.Fill.Accept(DrawingSerializationHelper.Instance, partManager);

            if (lineProperties.LineDash != null)
                lineProperties.LineDash.Accept(DrawingSerializationHelper.Instance, partManager);

            if (lineProperties.LineJoin != null)
                lineProperties.LineJoin.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.SaveHeadEndElement(lineProperties.HeadEnd);
            partManager.SaveTailEndElement(lineProperties.TailEnd);
            
            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same steps as SaveEffectRefElement, writing lnRef.
        /// </summary>
        private static void SaveLnRefElement(this XmlPartManagerBase partManager, CT_StyleMatrixReference styleMatrixReference)
        {
            if (styleMatrixReference == null)
                return;

            DrawingMLMain.WriteLnRefElement(partManager, styleMatrixReference.Idx);

            if (styleMatrixReference.Color != null)
                styleMatrixReference.Color.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// noFill has no content, so the element is opened and closed at once.
        /// </summary>
        private static void SaveNoFillElement(this XmlPartManagerBase partManager, CT_NoFillProperties noFillProperties)
        {
            if (noFillProperties == null)
                return;

            DrawingMLMain.WriteNoFillElement(partManager);
            
            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Each non-visual container writes cNvPr first and then its own cNv*Pr element.
        /// </summary>
        private static void SaveNvCxnSpPrElement(this XmlPartManagerBase partManager, CT_ConnectorNonVisual connectorNonVisual)
        {
            if (connectorNonVisual == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteNvCxnSpPrElement(partManager);

            partManager.SaveCNvPrElement(connectorNonVisual.CNvPr);
            partManager.SaveCNvCxnSpPrElement(connectorNonVisual.CNvCxnSpPr);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same order as SaveNvCxnSpPrElement: cNvPr, then the frame's cNvGraphicFramePr.
        /// </summary>
        private static void SaveNvGraphicFramePrElement(this XmlPartManagerBase partManager, CT_GraphicalObjectFrameNonVisual graphicalObjectFrameNonVisual)
        {
            if (graphicalObjectFrameNonVisual == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteNvGraphicFramePrElement(partManager);

            partManager.SaveCNvPrElement(graphicalObjectFrameNonVisual.CNvPr);
            partManager.SaveCNvGraphicFramePrElement(graphicalObjectFrameNonVisual.CNvGraphicFramePr);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same order as SaveNvCxnSpPrElement: cNvPr, then the group's cNvGrpSpPr.
        /// </summary>
        private static void SaveNvGrpSpPrElement(this XmlPartManagerBase partManager, CT_GroupShapeNonVisual groupShapeNonVisual)
        {
            if (groupShapeNonVisual == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteNvGrpSpPrElement(partManager);

            partManager.SaveCNvPrElement(groupShapeNonVisual.CNvPr);
            partManager.SaveCNvGrpSpPrElement(groupShapeNonVisual.CNvGrpSpPr);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same order as SaveNvCxnSpPrElement: cNvPr, then the picture's cNvPicPr.
        /// </summary>
        private static void SaveNvPicPrElement(this XmlPartManagerBase partManager, CT_PictureNonVisual pictureNonVisual)
        {
            if (pictureNonVisual == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteNvPicPrElement(partManager);
            
            partManager.SaveCNvPrElement(pictureNonVisual.CNvPr);
            partManager.SaveCNvPicPrElement(pictureNonVisual.CNvPicPr);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same order as SaveNvCxnSpPrElement: cNvPr, then the shape's cNvSpPr.
        /// </summary>
        private static void SaveNvSpPrElement(this XmlPartManagerBase partManager, CT_ShapeNonVisual shapeNonVisual)
        {
            if (shapeNonVisual == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteNvSpPrElement(partManager);

            partManager.SaveCNvPrElement(shapeNonVisual.CNvPr);
            partManager.SaveCNvSpPrElement(shapeNonVisual.CNvSpPr);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the transform offset; called from both overloads of SaveXfrmElement.
        /// </summary>
        private static void SaveOffElement(this XmlPartManagerBase partManager, CT_Point2D point2D)
        {
            if (point2D == null)
                return;

            DrawingMLMain.WriteOffElement(partManager, point2D.X, point2D.Y);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the paragraph properties before the runs. The runs go through the visitor, so
        /// each run kind picks its own writer.
        /// </summary>
        private static void SavePElement(this XmlPartManagerBase partManager, CT_TextParagraph textParagraph)
        {
            if (textParagraph == null)
                return;

            DrawingMLMain.WritePElement(partManager);

            partManager.SavePPrElement(textParagraph.PPr);
            
            textParagraph.R.ForEach(r => r.Accept(DrawingSerializationHelper.Instance, partManager));

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the non-visual properties, then the picture's own blipFill with isForCT_Picture
        /// set to true, then the shape properties.
        /// </summary>
        private static void SavePicElement(this XmlPartManagerBase partManager, CT_Picture picture)
        {
            if (picture == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WritePicElement(partManager, String.Empty, false);

            partManager.SaveNvPicPrElement(picture.NvPicPr);
            partManager.SaveBlipFillElement(picture.BlipFill, isForCT_Picture: true);
            partManager.SaveSpPrElement(picture.SpPr);
            
            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the eleven picture lock flags with the DrawingML main writer, in the order the
        /// loader reads them.
        /// </summary>
        private static void SavePicLocksElement(this XmlPartManagerBase partManager, CT_PictureLocking pictureLocking)
        {
            if (pictureLocking == null)
                return;

            DrawingMLMain.WritePicLocksElement(partManager,
                pictureLocking.NoGrp,
                pictureLocking.NoSelect,
                pictureLocking.NoRot,
                pictureLocking.NoChangeAspect,
                pictureLocking.NoMove,
                pictureLocking.NoResize,
                pictureLocking.NoEditPoints,
                pictureLocking.NoAdjustHandles,
                pictureLocking.NoChangeArrowheads,
                pictureLocking.NoChangeShapeType,
                pictureLocking.NoCrop);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Copies each optional paragraph property into a local and passes them to WritePPrElement
        /// in the reader's order.
        /// </summary>
        private static void SavePPrElement(this XmlPartManagerBase partManager, CT_TextParagraphProperties textParagraphProperties)
        {
            if (textParagraphProperties == null)
                return;

            ST_TextMargin? marL = textParagraphProperties.MarL;
            ST_TextMargin? marR = textParagraphProperties.MarR;
            ST_TextIndentLevelType? lvl = textParagraphProperties.Lvl;
            ST_TextIndent? indent = textParagraphProperties.Indent;
            ST_TextAlignType? algn = textParagraphProperties.Algn;
            ST_Coordinate32? defTabSz = textParagraphProperties.DefTabSz;
            bool? rtl = textParagraphProperties.Rtl;
            bool? eaLnBrk = textParagraphProperties.EaLnBrk;
            ST_TextFontAlignType? fontAlgn = textParagraphProperties.FontAlgn;
            bool? latinLnBrk = textParagraphProperties.LatinLnBrk;
            bool? hangingPunct = textParagraphProperties.HangingPunct;

            DrawingMLMain.WritePPrElement(
                partManager,
                marL,
                marR,
                lvl,
                indent,
                algn,
                defTabSz,
                rtl,
                eaLnBrk,
                fontAlgn,
                latinLnBrk,
                hangingPunct);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the preset name and nests the adjust-value list inside before closing.
        /// </summary>
        private static void SavePrstGeomElement(this XmlPartManagerBase partManager, CT_PresetGeometry2D presetGeometry2D)
        {
            if (presetGeometry2D == null)
                return;

            DrawingMLMain.WritePrstGeomElement(partManager, presetGeometry2D.Prst);
            partManager.SaveAvLstElement(presetGeometry2D.AvLst);
            
            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Both the run element and its t child are opened here. The first WriteEndElement closes t
        /// and the second closes r, so rPr must be written before the text is opened.
        /// </summary>
        private static void SaveRElement(this XmlPartManagerBase partManager, CT_RegularTextRun regularTextRun)
        {
            if (regularTextRun == null)
                return;

            DrawingMLMain.WriteRElement(partManager);

            partManager.SaveRPrElement(regularTextRun.RPr);

            DrawingMLMain.WriteTElement(partManager, regularTextRun.T);

            // Closes t.
            partManager.XmlWriteManager.WriteEndElement();
            // Closes r.
            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the attributes first, then child elements in the order ln, fill, latin, ea, cs.
        /// Each child is skipped when it is absent.
        /// </summary>
        private static void SaveRPrElement(this XmlPartManagerBase partManager, CT_TextCharacterProperties textCharacterProperties)
        {
            if (textCharacterProperties == null)
                return;

            bool? kumimojiValue = textCharacterProperties.Kumimoji;
            string langValue = textCharacterProperties.Lang;
            string altLangValue = textCharacterProperties.AltLang;
            // Converts Sz back from int? to ST_TextFontSize?, with null kept as null, undoing the
            // conversion in LoadRPrElement.
            ST_TextFontSize? szValue = textCharacterProperties.Sz == null ? null : (ST_TextFontSize?)textCharacterProperties.Sz;
            bool? bValue = textCharacterProperties.B;
            bool? iValue = textCharacterProperties.I;
            ST_TextUnderlineType? uValue = textCharacterProperties.U;
            ST_TextStrikeType? strikeValue = textCharacterProperties.Strike;
            int? kernValue = textCharacterProperties.Kern;
            ST_TextCapsType? capValue = textCharacterProperties.Cap;
            ST_TextPoint? spcValue = textCharacterProperties.Spc;
            bool? normalizeHValue = textCharacterProperties.NormalizeH;
            ST_Percentage? baselineValue = textCharacterProperties.Baseline;
            bool? noProofValue = textCharacterProperties.NoProof;
            bool dirtyValue = textCharacterProperties.Dirty;
            bool errValue = textCharacterProperties.Err;
            bool smtCleanValue = textCharacterProperties.SmtClean;
            uint smtIdValue = textCharacterProperties.SmtId;
            string bmkValue = textCharacterProperties.Bmk;

            DrawingMLMain.WriteRPrElement(
                partManager,
                kumimojiValue,
                langValue,
                altLangValue,
                szValue,
                bValue,
                iValue,
                uValue,
                strikeValue,
                kernValue,
                capValue,
                spcValue,
                normalizeHValue,
                baselineValue,
                noProofValue,
                dirtyValue,
                errValue,
                smtCleanValue,
                smtIdValue,
                bmkValue);

            partManager.SaveLnElement(textCharacterProperties.Ln);

            if (textCharacterProperties.Fill != null)
            {
                textCharacterProperties.Fill.Accept(DrawingSerializationHelper.Instance, partManager);
            }

            partManager.SaveLatinElement(textCharacterProperties.Latin);
            partManager.SaveEaElement(textCharacterProperties.Ea);
            partManager.SaveCsElement(textCharacterProperties.Cs);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the scheme color value and then each transform in list order inside the element.
        /// </summary>
        private static void SaveSchemeClrElement(this XmlPartManagerBase partManager, CT_SchemeColor solidSchemeColor)
        {
            if (solidSchemeColor == null)
                return;

            DrawingMLMain.WriteSchemeClrElement(partManager, solidSchemeColor.Value);

            solidSchemeColor.ColorTransforms.ForEach(t => t.Accept(DrawingSerializationHelper.Instance, partManager));

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Public entry for one shape-level content object. It dispatches through the visitor to
        /// the matching Save method. A null object writes nothing.
        /// </summary>
        public static void SaveGraphicalObjectContent(this XmlPartManagerBase partManager, IGraphicalObjectContent content)
        {
            if (content == null)
                return;

            content.Accept(DrawingSerializationHelper.Instance, partManager);
        }

        /// <summary>
        /// Opens solidFill and writes its color through the visitor. A fill with no color is
        /// written empty.
        /// </summary>
        private static void SaveSolidFillElement(this XmlPartManagerBase partManager, CT_SolidFillProperties solidFillProperties)
        {
            if (solidFillProperties == null)
                return;

            DrawingMLMain.WriteSolidFillElement(partManager);

            if (solidFillProperties.Value != null)
                solidFillProperties.Value.Accept(DrawingSerializationHelper.Instance, partManager);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the non-visual properties, shape properties, style and text body, in that order.
        /// </summary>
        private static void SaveSpElement(this XmlPartManagerBase partManager, CT_Shape shape)
        {
            if (shape == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteSpElement(
                partManager,
                null,
                null,
                true,
                false);

            partManager.SaveNvSpPrElement(shape.NvSpPr);
            partManager.SaveSpPrElement(shape.SpPr);
            partManager.SaveStyleElement(shape.Style);
            partManager.SaveTxBodyElement(shape.TxBody);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Copies the eleven shape lock flags into locals and writes them in the order
        /// LoadSpLocksElement reads them.
        /// </summary>
        private static void SaveSpLocksElement(this XmlPartManagerBase partManager, CT_ShapeLocking shapeLocking)
        {
            if (shapeLocking == null)
                return;

            bool noGrp = shapeLocking.NoGrp;
            bool noSelect = shapeLocking.NoSelect;
            bool noRot = shapeLocking.NoRot;
            bool noChangeAspect = shapeLocking.NoChangeAspect;
            bool noMove = shapeLocking.NoMove;
            bool noResize = shapeLocking.NoResize;
            bool noEditPoints = shapeLocking.NoEditPoints;
            bool noAdjustHandles = shapeLocking.NoAdjustHandles;
            bool noChangeArrowheads = shapeLocking.NoChangeArrowheads;
            bool noChangeShapeType = shapeLocking.NoChangeShapeType;
            bool noTextEdit = shapeLocking.NoTextEdit;

            DrawingMLMain.WriteSpLocksElement(
                partManager,
                noGrp,
                noSelect,
                noRot,
                noChangeAspect,
                noMove,
                noResize,
                noEditPoints,
                noAdjustHandles,
                noChangeArrowheads,
                noChangeShapeType,
                noTextEdit);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the transform with the DrawingML main writer, then the geometry, the fill and the
        /// line. Geometry and fill go through the visitor.
        /// </summary>
        private static void SaveSpPrElement(this XmlPartManagerBase partManager, CT_ShapeProperties shapeProperties)
        {
            if (shapeProperties == null)
                return;

            ST_BlackWhiteMode? bwModeValueNullable = shapeProperties.BwMode;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteSpPrElement(partManager, bwModeValueNullable);

            partManager.SaveXfrmElement(shapeProperties.Xfrm, DrawingMLMain.WriteXfrmElement);

            if (shapeProperties.Geom != null)
            {
                shapeProperties.Geom.Accept(DrawingSerializationHelper.Instance, partManager);
            }

            if (shapeProperties.Fill != null)
            {
                shapeProperties.Fill.Accept(DrawingSerializationHelper.Instance, partManager);
            }

            partManager.SaveLnElement(shapeProperties.Ln);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the source rectangle through the shared rectangle helper, using the srcRect
        /// writer.
        /// </summary>
        private static void SaveSrcRectElement(this XmlPartManagerBase partManager, CT_RelativeRect relativeRect)
        {
            partManager.SaveCT_RelativeRectElement(relativeRect, DrawingMLMain.WriteSrcRectElement);
        }

        /// <summary>
        /// Writes a shade element with its value inside the open color element.
        /// </summary>
        private static void SaveShadeElement(this XmlPartManagerBase partManager, ColorTransform_Shade shade)
        {
            if (shade == null)
                return;

            DrawingMLMain.WriteShadeElement(partManager, shade.Value);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the hex value and then each transform in list order inside the element.
        /// </summary>
        private static void SaveSrgbClrElement(this XmlPartManagerBase partManager, CT_SRgbColor srgbColor)
        {
            if (srgbColor == null)
                return;

            DrawingMLMain.WriteSrgbClrElement(partManager, srgbColor.Value);

            srgbColor.ColorTransforms.ForEach(t => t.Accept(DrawingSerializationHelper.Instance, partManager));

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the start connection's shape id and site index through the drawing namespace.
        /// </summary>
        private static void SaveStCxnElement(this XmlPartManagerBase partManager, CT_Connection connection)
        {
            if (connection == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteStCxnElement(partManager, connection.Id, connection.Idx);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes stretch with its optional fillRect child.
        /// </summary>
        private static void SaveStretchElement(this XmlPartManagerBase partManager, CT_StretchInfoProperties stretchInfoProperties)
        {
            if (stretchInfoProperties == null)
                return;

            DrawingMLMain.WriteStretchElement(partManager);

            partManager.SaveFillRectElement(stretchInfoProperties.FillRect);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the style references in the order lnRef, fillRef, effectRef, fontRef. A missing
        /// reference is skipped.
        /// </summary>
        private static void SaveStyleElement(this XmlPartManagerBase partManager, CT_ShapeStyle shapeStyle)
        {
            if (shapeStyle == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteStyleElement(partManager);

            partManager.SaveLnRefElement(shapeStyle.LnRef);
            partManager.SaveFillRefElement(shapeStyle.FillRef);
            partManager.SaveEffectRefElement(shapeStyle.EffectRef);
            partManager.SaveFontRefElement(shapeStyle.FontRef);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the system color value and LastColor, then each transform in list order.
        /// </summary>
        private static void SaveSysClrElement(this XmlPartManagerBase partManager, CT_SysColor sysColor)
        {
            if (sysColor == null)
                return;

            DrawingMLMain.WriteSysClrElement(partManager, sysColor.Value, sysColor.LastColor);

            sysColor.ColorTransforms.ForEach(t => t.Accept(DrawingSerializationHelper.Instance, partManager));

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes tailEnd through the shared line-end helper.
        /// </summary>
        private static void SaveTailEndElement(this XmlPartManagerBase partManager, CT_LineEndProperties lineEndProperties)
        {
            partManager.SaveCT_LineEndPropertiesElement(lineEndProperties, DrawingMLMain.WriteTailEndElement);
        }

        /// <summary>
        /// Writes a tint element with its value inside the open color element.
        /// </summary>
        private static void SaveTintElement(this XmlPartManagerBase partManager, ColorTransform_Tint tint)
        {
            if (tint == null)
                return;

            DrawingMLMain.WriteTintElement(partManager, tint.Value);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Opens the text body through the drawing namespace, then writes bodyPr and each paragraph
        /// in list order.
        /// </summary>
        private static void SaveTxBodyElement(this XmlPartManagerBase partManager, CT_TextBody textBody)
        {
            if (textBody == null)
                return;

            partManager.DocumentManager.DrawingPropertiesNamespace.WriteTxBodyElement(partManager);

            partManager.SaveBodyPrElement(textBody.BodyProperties);

            textBody.P.ForEach(partManager.SavePElement);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the transform of a shape or frame. The callback opens the element, so frames use
        /// the drawing namespace writer and shape properties the DrawingML main one. Offset and
        /// extents follow.
        /// </summary>
        private static void SaveXfrmElement(this XmlPartManagerBase partManager, CT_Transform2D transform2D, Action<XmlPartManagerBase, ST_Angle, bool, bool> writeElementCallback)
        {
            if (transform2D == null)
                return;

            writeElementCallback(
                partManager,
                transform2D.Rotation,
                transform2D.HorizontalFlip,
                transform2D.VerticalFlip);

            partManager.SaveOffElement(transform2D.Offset);
            partManager.SaveExtElement(transform2D.Extents);

            partManager.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a group transform. It always uses the DrawingML main writer and, after offset and
        /// extents, adds the child offset and child extents.
        /// </summary>
        private static void SaveXfrmElement(this XmlPartManagerBase partManager, CT_GroupTransform2D groupTransform2D)
        {
            if (groupTransform2D == null)
                return;

            DrawingMLMain.WriteXfrmElement(
                partManager,
                groupTransform2D.Rotation,
                groupTransform2D.HorizontalFlip,
                groupTransform2D.VerticalFlip);

            partManager.SaveOffElement(groupTransform2D.Offset);
            partManager.SaveExtElement(groupTransform2D.Extents);
            partManager.SaveChOffElement(groupTransform2D.ChildOffset);
            partManager.SaveChExtElement(groupTransform2D.ChildExtents);

            partManager.XmlWriteManager.WriteEndElement();
        }
        #endregion // Save
        
        #region Other

        #region DrawingSerializationHelper
        /// <summary>
        /// Visitor that maps each polymorphic model type to its Save method, so save code writes
        /// fills, colors, transforms, geometry, runs and shapes without type tests. It holds no
        /// state. The part manager travels as the visitor argument, so one instance serves every
        /// caller. The methods are explicit interface implementations, reachable only through
        /// Accept.
        /// </summary>
        private class DrawingSerializationHelper
            : IEG_ColorChoiceVisitor<XmlPartManagerBase, bool>
            , IEG_ColorTransformVisitor<XmlPartManagerBase, bool>
            , IEG_FillModePropertiesVisitor<XmlPartManagerBase, bool>
            , IEG_FillPropertiesVisitor<XmlPartManagerBase, bool>
            , IEG_GeometryVisitor<XmlPartManagerBase, bool>
            , IEG_LineDashPropertiesVisitor<XmlPartManagerBase, bool>
            , IEG_LineFillPropertiesVisitor<XmlPartManagerBase, bool>
            , IEG_LineJoinPropertiesVisitor<XmlPartManagerBase, bool>
            , IEG_TextRunVisitor<XmlPartManagerBase, bool>
            , IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>
        {
            /// <summary>
            /// Shared instance used by every Accept call in this helper. The private constructor
            /// keeps it the only instance.
            /// </summary>
            public static readonly DrawingSerializationHelper Instance = new DrawingSerializationHelper();

            private DrawingSerializationHelper() { }

            #region IEG_ColorChoiceVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// Color choices go to the scheme, sRGB and system color writers, and each of those
            /// then visits its own transforms.
            /// </summary>
            bool IEG_ColorChoiceVisitor<XmlPartManagerBase, bool>.VisitCT_SchemeColor(CT_SchemeColor value, XmlPartManagerBase partManager)
            {
                partManager.SaveSchemeClrElement(value);
                return true;
            }

            bool IEG_ColorChoiceVisitor<XmlPartManagerBase, bool>.VisitCT_SRgbColor(CT_SRgbColor value, XmlPartManagerBase partManager)
            {
                partManager.SaveSrgbClrElement(value);
                return true;
            }

            bool IEG_ColorChoiceVisitor<XmlPartManagerBase, bool>.VisitCT_SysColor(CT_SysColor value, XmlPartManagerBase partManager)
            {
                partManager.SaveSysClrElement(value);
                return true;
            }

            #endregion

            #region IEG_ColorTransformVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// Writes the alpha transform inside the color element that is currently open.
            /// </summary>
            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Alpha(ColorTransform_Alpha value, XmlPartManagerBase partManager)
            {
                partManager.SaveAlphaElement(value);
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_AlphaMod(ColorTransform_AlphaMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_AlphaOff(ColorTransform_AlphaOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Blue(ColorTransform_Blue value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_BlueMod(ColorTransform_BlueMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_BlueOff(ColorTransform_BlueOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Comp(ColorTransform_Comp value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Gray(ColorTransform_Gray value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Green(ColorTransform_Green value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_GreenMod(ColorTransform_GreenMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_GreenOff(ColorTransform_GreenOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Hue(ColorTransform_Hue value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_HueMod(ColorTransform_HueMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_HueOff(ColorTransform_HueOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Inv(ColorTransform_Inv value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Lum(ColorTransform_Lum value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_LumMod(ColorTransform_LumMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_LumOff(ColorTransform_LumOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Red(ColorTransform_Red value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_RedMod(ColorTransform_RedMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_RedOff(ColorTransform_RedOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Sat(ColorTransform_Sat value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_SatMod(ColorTransform_SatMod value, XmlPartManagerBase partManager)
            {
                return false;
            }

            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_SatOff(ColorTransform_SatOff value, XmlPartManagerBase partManager)
            {
                return false;
            }

            /// <summary>
            /// Writes the shade transform inside the color element that is currently open.
            /// </summary>
            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Shade(ColorTransform_Shade value, XmlPartManagerBase partManager)
            {
                partManager.SaveShadeElement(value);
                return false;
            }

            /// <summary>
            /// Writes the tint transform inside the color element that is currently open.
            /// </summary>
            bool IEG_ColorTransformVisitor<XmlPartManagerBase, bool>.VisitColorTransform_Tint(ColorTransform_Tint value, XmlPartManagerBase partManager)
            {
                partManager.SaveTintElement(value);
                return false;
            }

            #endregion

            #region IEG_FillModePropertiesVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// The stretch fill mode goes to SaveStretchElement, which writes fillRect inside.
            /// </summary>
            bool IEG_FillModePropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_StretchInfoProperties(CT_StretchInfoProperties value, XmlPartManagerBase partManager)
            {
                partManager.SaveStretchElement(value);
                return true;
            }

            bool IEG_FillModePropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_TileInfoProperties(CT_TileInfoProperties value, XmlPartManagerBase partManager)
            {
                return true;
            }

            #endregion

            #region IEG_FillPropertiesVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// A blip fill reached through the visitor uses the default DrawingML main writer, not
            /// the picture variant.
            /// </summary>
            bool IEG_FillPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_BlipFillProperties(CT_BlipFillProperties value, XmlPartManagerBase partManager)
            {
                partManager.SaveBlipFillElement(value);
                return true;
            }

            bool IEG_FillPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_GroupFillProperties(CT_GroupFillProperties value, XmlPartManagerBase partManager)
            {
                return true;
            }

            /// <summary>
            /// A no-fill shape fill goes to SaveNoFillElement, which writes an empty element.
            /// </summary>
            bool IEG_FillPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_NoFillProperties(CT_NoFillProperties value, XmlPartManagerBase partManager)
            {
                partManager.SaveNoFillElement(value);
                return true;
            }

            /// <summary>
            /// A solid shape fill goes to SaveSolidFillElement, which writes the fill's color
            /// inside.
            /// </summary>
            bool IEG_FillPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_SolidFillProperties(CT_SolidFillProperties value, XmlPartManagerBase partManager)
            {
                partManager.SaveSolidFillElement(value);
                return true;
            }

            #endregion

            #region IEG_GeometryVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// A preset geometry goes to SavePrstGeomElement, which writes the adjust list inside.
            /// </summary>
            bool IEG_GeometryVisitor<XmlPartManagerBase, bool>.VisitCT_PresetGeometry2D(CT_PresetGeometry2D value, XmlPartManagerBase partManager)
            {
                partManager.SavePrstGeomElement(value);
                return true;
            }

            bool IEG_GeometryVisitor<XmlPartManagerBase, bool>.VisitCT_CustomGeometry2D(CT_CustomGeometry2D value, XmlPartManagerBase partManager)
            {
                return false;
            }

            #endregion

            #region IEG_LineDashPropertiesVisitor<XmlPartManagerBase,bool> Members

            bool IEG_LineDashPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_DashStopList(CT_DashStopList value, XmlPartManagerBase partManager)
            {
                return true;
            }

            bool IEG_LineDashPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_PresetLineDashProperties(CT_PresetLineDashProperties value, XmlPartManagerBase partManager)
            {
                return true;
            }

            #endregion

            #region IEG_LineFillPropertiesVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// The line-fill visitor sends no fill to the same writer as the shape-fill visitor,
            /// because the element is the same.
            /// </summary>
            bool IEG_LineFillPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_NoFillProperties(CT_NoFillProperties value, XmlPartManagerBase partManager)
            {
                partManager.SaveNoFillElement(value);
                return true;
            }

            /// <summary>
            /// The line-fill visitor sends solid fill to the same writer as the shape-fill visitor.
            /// </summary>
            bool IEG_LineFillPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_SolidFillProperties(CT_SolidFillProperties value, XmlPartManagerBase partManager)
            {
                partManager.SaveSolidFillElement(value);
                return true;
            }

            #endregion

            #region IEG_LineJoinPropertiesVisitor<XmlPartManagerBase,bool> Members

            bool IEG_LineJoinPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_LineJoinBevel(CT_LineJoinBevel value, XmlPartManagerBase partManager)
            {
                return true;
            }

            bool IEG_LineJoinPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_LineJoinMiterProperties(CT_LineJoinMiterProperties value, XmlPartManagerBase partManager)
            {
                return true;
            }

            bool IEG_LineJoinPropertiesVisitor<XmlPartManagerBase, bool>.VisitCT_LineJoinRound(CT_LineJoinRound value, XmlPartManagerBase partManager)
            {
                return true;
            }

            #endregion

            #region IEG_TextRunVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// A regular run goes to SaveRElement, which writes rPr and then t inside r.
            /// </summary>
            bool IEG_TextRunVisitor<XmlPartManagerBase, bool>.VisitCT_RegularTextRun(CT_RegularTextRun value, XmlPartManagerBase partManager)
            {
                partManager.SaveRElement(value);
                return true;
            }

            #endregion

            #region IGraphicalObjectContentVisitor<XmlPartManagerBase,bool> Members

            /// <summary>
            /// Alternate content goes to SaveAlternateContentElement, which visits each choice and
            /// the fallback again.
            /// </summary>
            bool IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>.VisitAlternateGraphicalObjectContent(AlternateGraphicalObjectContent value, XmlPartManagerBase partManager)
            {
                partManager.SaveAlternateContentElement(value);
                return true;
            }

            /// <summary>
            /// The shape-kind visitors below are the paths for group members, alternate content and
            /// SaveGraphicalObjectContent. Each sends its kind to its own Save method.
            /// </summary>
            bool IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>.VisitCT_Connector(CT_Connector value, XmlPartManagerBase partManager)
            {
                partManager.SaveCxnSpElement(value);
                return true;
            }

            bool IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>.VisitCT_GraphicalObjectFrame(CT_GraphicalObjectFrame value, XmlPartManagerBase partManager)
            {
                partManager.SaveGraphicFrameElement(value);
                return true;
            }

            /// <summary>
            /// A nested group goes back to SaveGrpSpElement, which visits its own members.
            /// </summary>
            bool IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>.VisitCT_GroupShape(CT_GroupShape value, XmlPartManagerBase partManager)
            {
                partManager.SaveGrpSpElement(value);
                return true;
            }

            bool IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>.VisitCT_Picture(CT_Picture value, XmlPartManagerBase partManager)
            {
                partManager.SavePicElement(value);
                return true;
            }

            bool IGraphicalObjectContentVisitor<XmlPartManagerBase, bool>.VisitCT_Shape(CT_Shape value, XmlPartManagerBase partManager)
            {
                partManager.SaveSpElement(value);
                return true;
            }

            #endregion
        }

        #endregion // DrawingSerializationHelper
        #endregion // Other
    }
}
