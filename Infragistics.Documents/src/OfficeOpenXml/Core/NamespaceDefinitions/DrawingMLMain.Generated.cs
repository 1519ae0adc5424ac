/*
 * Maps DrawingML elements to and from typed attribute values for a part that is being read or
 * written. Each Read method scans the attributes of the element the part manager's XmlReadManager
 * is already positioned on. It compares each attribute's strict qualified name with the constants
 * below and fills out parameters that start at that element's defaults. Each Write method opens
 * the element with the "a" prefix through XmlWriteManager, adds attributes and leaves the element
 * open, so the caller writes any children and the end tag. Most public methods are thin wrappers
 * that pass an element-name constant to a shared private helper for one complex type. Writers skip
 * attributes that are null or equal to the reader's default, so reading and then writing gives
 * back the same set of attributes.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
    using System;

	/// <summary>
	/// Has no per-instance state: all element work is done by static methods, and the one object
	/// exists only to serve as the namespace definition reached through Instance.
	/// </summary>
	internal sealed class DrawingMLMain : XmlNamespaceDefinitionBase
	{
        /// <summary>
        /// Plays three roles that must stay equal: it is the charset ReadCT_TextFontElement reports
        /// when the attribute is missing, the value WriteCT_TextFontElement leaves out, and the
        /// optional-parameter default of WriteCsElement, WriteEaElement and WriteLatinElement.
        /// </summary>
        public const sbyte Default_CT_TextFont_CharsetValue = 1;

		/// <summary>
		/// URI that GetNamespaceUri returns for the transitional conformance class, and also for
		/// any conformance value it does not list.
		/// </summary>
		private const string NamespaceTransitional = "http://schemas.openxmlformats.org/drawingml/2006/main";
		/// <summary>
		/// URI that GetNamespaceUri returns for the strict conformance class. Every element-name
		/// constant below is spelled with this URI as its stem, whatever the document's
		/// conformance.
		/// </summary>
		private const string NamespaceStrict = "http://purl.oclc.org/ooxml/drawingml/main";
		/// <summary>
		/// Prefix passed to every WriteStartElement call here and reported by NamespacePrefix, for
		/// either conformance class.
		/// </summary>
		private const string _NamespacePrefix = "a";

		/// <summary>
		/// Each element name is the strict namespace URI followed by a slash and the local name, so
		/// accent1 is that URI plus "/accent1". The Write methods pass these strings to
		/// WriteStartElement together with the prefix. Each field name is the local name spelled
		/// exactly as in the markup, which is why some are only one or two letters long.
		/// </summary>
		public const string accent1 = "http://purl.oclc.org/ooxml/drawingml/main/accent1";
		public const string accent2 = "http://purl.oclc.org/ooxml/drawingml/main/accent2";
		public const string accent3 = "http://purl.oclc.org/ooxml/drawingml/main/accent3";
		public const string accent4 = "http://purl.oclc.org/ooxml/drawingml/main/accent4";
		public const string accent5 = "http://purl.oclc.org/ooxml/drawingml/main/accent5";
		public const string accent6 = "http://purl.oclc.org/ooxml/drawingml/main/accent6";
		public const string alpha = "http://purl.oclc.org/ooxml/drawingml/main/alpha";
		public const string alphaMod = "http://purl.oclc.org/ooxml/drawingml/main/alphaMod";
		public const string alphaOff = "http://purl.oclc.org/ooxml/drawingml/main/alphaOff";
		public const string avLst = "http://purl.oclc.org/ooxml/drawingml/main/avLst";
		public const string blip = "http://purl.oclc.org/ooxml/drawingml/main/blip";
		public const string blipFill = "http://purl.oclc.org/ooxml/drawingml/main/blipFill";
		public const string blue = "http://purl.oclc.org/ooxml/drawingml/main/blue";
		public const string blueMod = "http://purl.oclc.org/ooxml/drawingml/main/blueMod";
		public const string blueOff = "http://purl.oclc.org/ooxml/drawingml/main/blueOff";
		public const string bodyPr = "http://purl.oclc.org/ooxml/drawingml/main/bodyPr";
		public const string chExt = "http://purl.oclc.org/ooxml/drawingml/main/chExt";
		public const string chOff = "http://purl.oclc.org/ooxml/drawingml/main/chOff";
		public const string clrScheme = "http://purl.oclc.org/ooxml/drawingml/main/clrScheme";
		public const string comp = "http://purl.oclc.org/ooxml/drawingml/main/comp";
		public const string cs = "http://purl.oclc.org/ooxml/drawingml/main/cs";
		public const string custClr = "http://purl.oclc.org/ooxml/drawingml/main/custClr";
		public const string custClrLst = "http://purl.oclc.org/ooxml/drawingml/main/custClrLst";
		public const string dk1 = "http://purl.oclc.org/ooxml/drawingml/main/dk1";
		public const string dk2 = "http://purl.oclc.org/ooxml/drawingml/main/dk2";
		public const string ea = "http://purl.oclc.org/ooxml/drawingml/main/ea";
		public const string effectRef = "http://purl.oclc.org/ooxml/drawingml/main/effectRef";
		public const string ext = "http://purl.oclc.org/ooxml/drawingml/main/ext";
		public const string extLst = "http://purl.oclc.org/ooxml/drawingml/main/extLst";
		public const string extraClrScheme = "http://purl.oclc.org/ooxml/drawingml/main/extraClrScheme";
		public const string extraClrSchemeLst = "http://purl.oclc.org/ooxml/drawingml/main/extraClrSchemeLst";
		public const string fillRect = "http://purl.oclc.org/ooxml/drawingml/main/fillRect";
		public const string fillRef = "http://purl.oclc.org/ooxml/drawingml/main/fillRef";
		public const string fmtScheme = "http://purl.oclc.org/ooxml/drawingml/main/fmtScheme";
		public const string folHlink = "http://purl.oclc.org/ooxml/drawingml/main/folHlink";
		public const string font = "http://purl.oclc.org/ooxml/drawingml/main/font";
		public const string fontRef = "http://purl.oclc.org/ooxml/drawingml/main/fontRef";
		public const string fontScheme = "http://purl.oclc.org/ooxml/drawingml/main/fontScheme";
		public const string gd = "http://purl.oclc.org/ooxml/drawingml/main/gd";
		public const string graphic = "http://purl.oclc.org/ooxml/drawingml/main/graphic";
		public const string graphicData = "http://purl.oclc.org/ooxml/drawingml/main/graphicData";
		public const string graphicFrameLocks = "http://purl.oclc.org/ooxml/drawingml/main/graphicFrameLocks";
		public const string gray = "http://purl.oclc.org/ooxml/drawingml/main/gray";
		public const string green = "http://purl.oclc.org/ooxml/drawingml/main/green";
		public const string greenMod = "http://purl.oclc.org/ooxml/drawingml/main/greenMod";
		public const string greenOff = "http://purl.oclc.org/ooxml/drawingml/main/greenOff";
		public const string grpFill = "http://purl.oclc.org/ooxml/drawingml/main/grpFill";
		public const string headEnd = "http://purl.oclc.org/ooxml/drawingml/main/headEnd";
		public const string hlink = "http://purl.oclc.org/ooxml/drawingml/main/hlink";
		public const string hlinkClick = "http://purl.oclc.org/ooxml/drawingml/main/hlinkClick";
		public const string hue = "http://purl.oclc.org/ooxml/drawingml/main/hue";
		public const string hueMod = "http://purl.oclc.org/ooxml/drawingml/main/hueMod";
		public const string hueOff = "http://purl.oclc.org/ooxml/drawingml/main/hueOff";
		public const string inv = "http://purl.oclc.org/ooxml/drawingml/main/inv";
		public const string latin = "http://purl.oclc.org/ooxml/drawingml/main/latin";
		public const string ln = "http://purl.oclc.org/ooxml/drawingml/main/ln";
		public const string lnRef = "http://purl.oclc.org/ooxml/drawingml/main/lnRef";
		public const string lstStyle = "http://purl.oclc.org/ooxml/drawingml/main/lstStyle";
		public const string lt1 = "http://purl.oclc.org/ooxml/drawingml/main/lt1";
		public const string lt2 = "http://purl.oclc.org/ooxml/drawingml/main/lt2";
		public const string lum = "http://purl.oclc.org/ooxml/drawingml/main/lum";
		public const string lumMod = "http://purl.oclc.org/ooxml/drawingml/main/lumMod";
		public const string lumOff = "http://purl.oclc.org/ooxml/drawingml/main/lumOff";
		public const string majorFont = "http://purl.oclc.org/ooxml/drawingml/main/majorFont";
		public const string minorFont = "http://purl.oclc.org/ooxml/drawingml/main/minorFont";
		public const string noFill = "http://purl.oclc.org/ooxml/drawingml/main/noFill";
		public const string objectDefaults = "http://purl.oclc.org/ooxml/drawingml/main/objectDefaults";
		public const string off = "http://purl.oclc.org/ooxml/drawingml/main/off";
		public const string p = "http://purl.oclc.org/ooxml/drawingml/main/p";
		public const string picLocks = "http://purl.oclc.org/ooxml/drawingml/main/picLocks";
		public const string pPr = "http://purl.oclc.org/ooxml/drawingml/main/pPr";
		public const string prstGeom = "http://purl.oclc.org/ooxml/drawingml/main/prstGeom";
		public const string r = "http://purl.oclc.org/ooxml/drawingml/main/r";
		public const string red = "http://purl.oclc.org/ooxml/drawingml/main/red";
		public const string redMod = "http://purl.oclc.org/ooxml/drawingml/main/redMod";
		public const string redOff = "http://purl.oclc.org/ooxml/drawingml/main/redOff";
		public const string rPr = "http://purl.oclc.org/ooxml/drawingml/main/rPr";
		public const string sat = "http://purl.oclc.org/ooxml/drawingml/main/sat";
		public const string satMod = "http://purl.oclc.org/ooxml/drawingml/main/satMod";
		public const string satOff = "http://purl.oclc.org/ooxml/drawingml/main/satOff";
		public const string schemeClr = "http://purl.oclc.org/ooxml/drawingml/main/schemeClr";
		public const string shade = "http://purl.oclc.org/ooxml/drawingml/main/shade";
		public const string solidFill = "http://purl.oclc.org/ooxml/drawingml/main/solidFill";
		public const string spLocks = "http://purl.oclc.org/ooxml/drawingml/main/spLocks";
		public const string srcRect = "http://purl.oclc.org/ooxml/drawingml/main/srcRect";
		public const string srgbClr = "http://purl.oclc.org/ooxml/drawingml/main/srgbClr";
		public const string stretch = "http://purl.oclc.org/ooxml/drawingml/main/stretch";
		public const string sysClr = "http://purl.oclc.org/ooxml/drawingml/main/sysClr";
		public const string t = "http://purl.oclc.org/ooxml/drawingml/main/t";
		public const string tailEnd = "http://purl.oclc.org/ooxml/drawingml/main/tailEnd";
		public const string theme = "http://purl.oclc.org/ooxml/drawingml/main/theme";
		public const string themeElements = "http://purl.oclc.org/ooxml/drawingml/main/themeElements";
		public const string themeManager = "http://purl.oclc.org/ooxml/drawingml/main/themeManager";
		public const string tint = "http://purl.oclc.org/ooxml/drawingml/main/tint";
		public const string xfrm = "http://purl.oclc.org/ooxml/drawingml/main/xfrm";

		/// <summary>
		/// Unqualified attribute local names. The Read switches compare them against each
		/// attribute's strict qualified name, and the writers pass them to WriteAttribute.
		/// Relationship-namespace attributes (embed, link, id) do not appear here; the methods that
		/// use them spell out the full URI instead.
		/// </summary>
		private const string action_Attribute = "action";
		private const string algn_Attribute = "algn";
		private const string altLang_Attribute = "altLang";
		private const string anchor_Attribute = "anchor";
		private const string anchorCtr_Attribute = "anchorCtr";
		private const string b_Attribute = "b";
		private const string baseline_Attribute = "baseline";
		private const string bIns_Attribute = "bIns";
		private const string bmk_Attribute = "bmk";
		private const string cap_Attribute = "cap";
		private const string charset_Attribute = "charset";
		private const string cmpd_Attribute = "cmpd";
		private const string compatLnSpc_Attribute = "compatLnSpc";
		private const string cstate_Attribute = "cstate";
		private const string cx_Attribute = "cx";
		private const string cy_Attribute = "cy";
		private const string defTabSz_Attribute = "defTabSz";
		private const string descr_Attribute = "descr";
		private const string dirty_Attribute = "dirty";
		private const string dpi_Attribute = "dpi";
		private const string eaLnBrk_Attribute = "eaLnBrk";
		private const string endSnd_Attribute = "endSnd";
		private const string err_Attribute = "err";
		private const string flipH_Attribute = "flipH";
		private const string flipV_Attribute = "flipV";
		private const string fmla_Attribute = "fmla";
		private const string fontAlgn_Attribute = "fontAlgn";
		private const string forceAA_Attribute = "forceAA";
		private const string fromWordArt_Attribute = "fromWordArt";
		private const string hangingPunct_Attribute = "hangingPunct";
		private const string hidden_Attribute = "hidden";
		private const string highlightClick_Attribute = "highlightClick";
		private const string history_Attribute = "history";
		private const string horzOverflow_Attribute = "horzOverflow";
		private const string i_Attribute = "i";
		private const string id_Attribute = "id";
		private const string idx_Attribute = "idx";
		private const string indent_Attribute = "indent";
		private const string invalidUrl_Attribute = "invalidUrl";
		private const string kern_Attribute = "kern";
		private const string kumimoji_Attribute = "kumimoji";
		private const string kx_Attribute = "kx";
		private const string ky_Attribute = "ky";
		private const string l_Attribute = "l";
		private const string lang_Attribute = "lang";
		private const string lastClr_Attribute = "lastClr";
		private const string latinLnBrk_Attribute = "latinLnBrk";
		private const string len_Attribute = "len";
		private const string lIns_Attribute = "lIns";
		private const string lvl_Attribute = "lvl";
		private const string marL_Attribute = "marL";
		private const string marR_Attribute = "marR";
		private const string name_Attribute = "name";
		private const string noAdjustHandles_Attribute = "noAdjustHandles";
		private const string noChangeArrowheads_Attribute = "noChangeArrowheads";
		private const string noChangeAspect_Attribute = "noChangeAspect";
		private const string noChangeShapeType_Attribute = "noChangeShapeType";
		private const string noCrop_Attribute = "noCrop";
		private const string noDrilldown_Attribute = "noDrilldown";
		private const string noEditPoints_Attribute = "noEditPoints";
		private const string noGrp_Attribute = "noGrp";
		private const string noMove_Attribute = "noMove";
		private const string noProof_Attribute = "noProof";
		private const string noResize_Attribute = "noResize";
		private const string normalizeH_Attribute = "normalizeH";
		private const string noRot_Attribute = "noRot";
		private const string noSelect_Attribute = "noSelect";
		private const string noTextEdit_Attribute = "noTextEdit";
		private const string numCol_Attribute = "numCol";
		private const string panose_Attribute = "panose";
		private const string pitchFamily_Attribute = "pitchFamily";
		private const string prst_Attribute = "prst";
		private const string r_Attribute = "r";
		private const string rIns_Attribute = "rIns";
		private const string rot_Attribute = "rot";
		private const string rotWithShape_Attribute = "rotWithShape";
		private const string rtl_Attribute = "rtl";
		private const string rtlCol_Attribute = "rtlCol";
		private const string script_Attribute = "script";
		private const string smtClean_Attribute = "smtClean";
		private const string smtId_Attribute = "smtId";
		private const string spc_Attribute = "spc";
		private const string spcCol_Attribute = "spcCol";
		private const string spcFirstLastPara_Attribute = "spcFirstLastPara";
		private const string strike_Attribute = "strike";
		private const string sx_Attribute = "sx";
		private const string sy_Attribute = "sy";
		private const string sz_Attribute = "sz";
		private const string t_Attribute = "t";
		private const string tgtFrame_Attribute = "tgtFrame";
		private const string tIns_Attribute = "tIns";
		private const string title_Attribute = "title";
		private const string tooltip_Attribute = "tooltip";
		private const string tx_Attribute = "tx";
		private const string ty_Attribute = "ty";
		private const string type_Attribute = "type";
		private const string typeface_Attribute = "typeface";
		private const string u_Attribute = "u";
		private const string upright_Attribute = "upright";
		private const string uri_Attribute = "uri";
		private const string val_Attribute = "val";
		private const string vert_Attribute = "vert";
		private const string vertOverflow_Attribute = "vertOverflow";
		private const string w_Attribute = "w";
		private const string wrap_Attribute = "wrap";
		private const string x_Attribute = "x";
		private const string y_Attribute = "y";


		/// <summary>
		/// Single shared instance. The constructor below is private, so no other instance can be
		/// created.
		/// </summary>
		public static readonly DrawingMLMain Instance = new DrawingMLMain();

		private DrawingMLMain()
		{
		}

		/// <summary>
		/// Picks the namespace by conformance class. Transitional and strict each get their own
		/// URI, and any other enum value falls back to the transitional URI instead of throwing.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional: return NamespaceTransitional;
				case ST_ConformanceClass.strict: return NamespaceStrict;
				default: return NamespaceTransitional;
			}
		}

		/// <summary>
		/// Always "a", whatever the conformance class, so prefixes in written markup do not change
		/// between strict and transitional output.
		/// </summary>
		public override string NamespacePrefix { get { return _NamespacePrefix; } }


		#region CT_AngleElement - CT_Angle Simple Type
		/// <summary>
		/// Reads the val attribute of an angle-valued element. valValue starts at (ST_Angle)0f, so
		/// an element without val reads as a zero angle; when val is present, ST_Angle.Parse
		/// converts it and any parse exception reaches the caller. Only the current element's
		/// attributes are examined, and the reader is not moved. Used by hueOff.
		/// </summary>
		private static void ReadCT_AngleElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_Angle valValue)
		{
			valValue = (ST_Angle)0f;

			// Attributes other than val fall through the switch unmatched and are skipped. If val
			// occurred twice, the last one would win, because each match overwrites valValue.
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				// Names are compared in the strict qualified form returned by
				// GetStrictQualifiedName, so the case labels use the same spellings for documents
				// of either conformance class.
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_Angle.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Opens the element and always writes val, zero included, unlike WriteXfrmElement, which
		/// leaves out a zero rot. The element is not closed here.
		/// </summary>
		private static void WriteCT_AngleElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_Angle valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
			// ST_Angle's own ToString produces the text; ST_Angle.Parse in ReadCT_AngleElement
			// reads the same form back.
			string val_AttributeStringValue = valValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_AttributeStringValue);
		}
		#endregion //CT_AngleElement - CT_Angle Simple Type


		#region CT_ColorElement
		/// <summary>
		/// Colour-slot elements carry no attribute that is kept, so this has nothing to return. The
		/// Conditional attribute removes every call to it from builds without the DEBUG symbol, so
		/// callers must not depend on any effect it has.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private static void ReadCT_ColorElement(PartManagers.XmlPartManagerBase partManager, string elementName)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Only opens the colour-slot element with no attributes. The actual colour (srgbClr,
		/// sysClr and so on) is written by the caller as a child while this element is still open.
		/// </summary>
		private static void WriteCT_ColorElement(PartManagers.XmlPartManagerBase partManager, string elementName)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
		}
		#endregion //CT_ColorElement


		#region CT_FixedPercentageElement - CT_FixedPercentage Simple Type
		/// <summary>
		/// Reads val as ST_FixedPercentage, passing the document's conformance class to Parse so
		/// the text is read in the form that class uses. Without val the result is
		/// default(ST_FixedPercentage). Backs alphaOff.
		/// </summary>
		private static void ReadCT_FixedPercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_FixedPercentage valValue)
		{
			valValue = default(ST_FixedPercentage);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_FixedPercentage.Parse(attr.Value, partManager.DocumentManager.Conformance);
						break;
				}
			}
		}

		/// <summary>
		/// Always writes val, formatted for partManager.DocumentManager.Conformance, the same
		/// setting ReadCT_FixedPercentageElement parses with. A value therefore round-trips as long
		/// as the conformance setting is unchanged between reading and writing.
		/// </summary>
		private static void WriteCT_FixedPercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_FixedPercentage valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
			string val_AttributeStringValue = valValue.ToString(partManager.DocumentManager.Conformance);
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_AttributeStringValue);
		}
		#endregion //CT_FixedPercentageElement - CT_FixedPercentage Simple Type


		#region CT_LineEndPropertiesElement
		/// <summary>
		/// Reads the three optional line-end attributes into nullables. Each stays null unless its
		/// attribute is present, so the caller can tell a missing attribute from one that names an
		/// enum member. The second argument to ParseAttributeEnumValue is none for type and sm for
		/// w and len. Shared by headEnd and tailEnd.
		/// </summary>
		private static void ReadCT_LineEndPropertiesElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_LineEndType? typeValue, out ST_LineEndWidth? wValue, out ST_LineEndLength? lenValue)
		{
			typeValue = default(ST_LineEndType?);
			wValue = default(ST_LineEndWidth?);
			lenValue = default(ST_LineEndLength?);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case type_Attribute:
						// Wrapping the parsed member in a nullable means a present attribute is
						// never reported as null, even when it names the same member as the second
						// argument.
						typeValue = new ST_LineEndType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_LineEndType>(attr.Value, ST_LineEndType.none));
						break;

					case w_Attribute:
						wValue = new ST_LineEndWidth?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_LineEndWidth>(attr.Value, ST_LineEndWidth.sm));
						break;

					case len_Attribute:
						lenValue = new ST_LineEndLength?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_LineEndLength>(attr.Value, ST_LineEndLength.sm));
						break;
				}
			}
		}

		/// <summary>
		/// Writes only the attributes whose nullable has a value, in the order type, w, len.
		/// Passing the reader's outputs straight back reproduces the original attributes: a
		/// non-null type with null w and len gives an element carrying type alone.
		/// </summary>
		private static void WriteCT_LineEndPropertiesElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_LineEndType? typeValue, ST_LineEndWidth? wValue, ST_LineEndLength? lenValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			string attrValue;
			if (typeValue != null)
			{
				// GetEnumAttributeString turns the member into attribute text. It is the
				// write-side pair of ParseAttributeEnumValue, used on the read side.
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(typeValue.Value);
				partManager.XmlWriteManager.WriteAttribute(type_Attribute, attrValue);
			}

			if (wValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(wValue.Value);
				partManager.XmlWriteManager.WriteAttribute(w_Attribute, attrValue);
			}

			if (lenValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(lenValue.Value);
				partManager.XmlWriteManager.WriteAttribute(len_Attribute, attrValue);
			}
		}
		#endregion //CT_LineEndPropertiesElement


		#region CT_NonVisualDrawingPropsElement

		/// <summary>
		/// Public helper for a non-visual drawing properties element whose name the caller
		/// supplies. A missing id gives default(ST_DrawingElementId), missing name, descr and title
		/// give null, and a missing hidden gives false. Exceptions from ST_DrawingElementId.Parse
		/// or ST_OnOff.Parse reach the caller.
		/// </summary>
		public static void ReadCT_NonVisualDrawingPropsElement(PartManagers.XmlPartManagerBase partManager, string elementName, 
			out ST_DrawingElementId idValue, out string nameValue, out string descrValue, out bool hiddenValue, out string titleValue)
		{
			idValue = default(ST_DrawingElementId);
			nameValue = null;
			descrValue = null;
			hiddenValue = false;
			titleValue = null;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case id_Attribute:
						idValue = ST_DrawingElementId.Parse(attr.Value);
						break;

					case name_Attribute:
						nameValue = attr.Value;
						break;

					case descr_Attribute:
						descrValue = attr.Value;
						break;

					case hidden_Attribute:
						hiddenValue = ST_OnOff.Parse(attr.Value);
						break;

					case title_Attribute:
						titleValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// id is always written. name, descr and title are passed to WriteAttribute as they are,
		/// with no null check here, so WriteAttribute decides what a null string produces. hidden
		/// is written only when true.
		/// </summary>
		public static void WriteCT_NonVisualDrawingPropsElement(PartManagers.XmlPartManagerBase partManager, string elementName, 
			ST_DrawingElementId idValue, string nameValue, string descrValue, bool hiddenValue, string titleValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			// ST_DrawingElementId's ToString gives the text that ST_DrawingElementId.Parse reads
			// back on the read side.
			string attrValue = idValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(id_Attribute, attrValue);

			attrValue = nameValue;
			partManager.XmlWriteManager.WriteAttribute(name_Attribute, attrValue);

			attrValue = descrValue;
			partManager.XmlWriteManager.WriteAttribute(descr_Attribute, attrValue);

			// false is what the reader assumes when hidden is missing, so it is left out; true is
			// written as the text from ST_OnOff.ToString.
			if (hiddenValue)
			{
				attrValue = ST_OnOff.ToString(hiddenValue);
				partManager.XmlWriteManager.WriteAttribute(hidden_Attribute, attrValue);
			}

			attrValue = titleValue;
			partManager.XmlWriteManager.WriteAttribute(title_Attribute, attrValue);
		}
		#endregion //CT_NonVisualDrawingPropsElement


		#region CT_PercentageElement - CT_Percentage Simple Type
		/// <summary>
		/// Reads val as ST_Percentage for the document's conformance class, giving
		/// default(ST_Percentage) when val is missing. This helper backs red, green, blue, lum and
		/// sat and their Mod and Off forms, so any change here affects all fifteen elements.
		/// </summary>
		private static void ReadCT_PercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_Percentage valValue)
		{
			valValue = default(ST_Percentage);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_Percentage.Parse(attr.Value, partManager.DocumentManager.Conformance);
						break;
				}
			}
		}

		/// <summary>
		/// Always writes val, even when it equals the read default, using the same conformance
		/// class as the reader.
		/// </summary>
		private static void WriteCT_PercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_Percentage valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
			string val_AttributeStringValue = valValue.ToString(partManager.DocumentManager.Conformance);
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_AttributeStringValue);
		}
		#endregion //CT_PercentageElement - CT_Percentage Simple Type


		#region CT_Point2DElement
		/// <summary>
		/// Reads x and y as ST_Coordinate through ST_Coordinate.Parse. Each missing attribute stays
		/// default(ST_Coordinate). Shared by off and chOff.
		/// </summary>
		public static void ReadCT_Point2DElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_Coordinate xValue, out ST_Coordinate yValue)
		{
			xValue = default(ST_Coordinate);
			yValue = default(ST_Coordinate);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case x_Attribute:
						xValue = ST_Coordinate.Parse(attr.Value);
						break;

					case y_Attribute:
						yValue = ST_Coordinate.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Writes both x and y on every call, zeros included, so the element always carries both
		/// attributes in the order x, y.
		/// </summary>
		public static void WriteCT_Point2DElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_Coordinate xValue, ST_Coordinate yValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			string attrValue = xValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(x_Attribute, attrValue);

			attrValue = yValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(y_Attribute, attrValue);
		}
		#endregion //CT_Point2DElement


		#region CT_PositiveFixedAngleElement - CT_PositiveFixedAngle Simple Type
		/// <summary>
		/// Starts from a zero angle, built by casting 0f to ST_Angle and then to
		/// ST_PositiveFixedAngle. An element without val therefore reads as zero. Backs hue.
		/// </summary>
		private static void ReadCT_PositiveFixedAngleElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_PositiveFixedAngle valValue)
		{
			valValue = (ST_PositiveFixedAngle)(ST_Angle)0f;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_PositiveFixedAngle.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Always writes val using ST_PositiveFixedAngle's own ToString. No conformance argument is
		/// passed, unlike the percentage helpers.
		/// </summary>
		private static void WriteCT_PositiveFixedAngleElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_PositiveFixedAngle valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
			string val_AttributeStringValue = valValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_AttributeStringValue);
		}
		#endregion //CT_PositiveFixedAngleElement - CT_PositiveFixedAngle Simple Type


		#region CT_PositiveFixedPercentageElement - CT_PositiveFixedPercentage Simple Type
		/// <summary>
		/// Conformance-aware read of val for alpha, shade and tint. A missing val gives
		/// default(ST_PositiveFixedPercentage).
		/// </summary>
		private static void ReadCT_PositiveFixedPercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_PositiveFixedPercentage valValue)
		{
			valValue = default(ST_PositiveFixedPercentage);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_PositiveFixedPercentage.Parse(attr.Value, partManager.DocumentManager.Conformance);
						break;
				}
			}
		}

		/// <summary>
		/// Writes val on every call, formatted for the document's conformance class so it matches
		/// how ReadCT_PositiveFixedPercentageElement parses.
		/// </summary>
		private static void WriteCT_PositiveFixedPercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_PositiveFixedPercentage valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
			string val_AttributeStringValue = valValue.ToString(partManager.DocumentManager.Conformance);
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_AttributeStringValue);
		}
		#endregion //CT_PositiveFixedPercentageElement - CT_PositiveFixedPercentage Simple Type


		#region CT_PositivePercentageElement - CT_PositivePercentage Simple Type
		/// <summary>
		/// Read side for alphaMod and hueMod. val is parsed for the document's conformance class,
		/// and a missing val gives default(ST_PositivePercentage).
		/// </summary>
		private static void ReadCT_PositivePercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_PositivePercentage valValue)
		{
			valValue = default(ST_PositivePercentage);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_PositivePercentage.Parse(attr.Value, partManager.DocumentManager.Conformance);
						break;
				}
			}
		}

		/// <summary>
		/// Always writes val in the conformance form used on read.
		/// </summary>
		private static void WriteCT_PositivePercentageElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_PositivePercentage valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);
			string val_AttributeStringValue = valValue.ToString(partManager.DocumentManager.Conformance);
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, val_AttributeStringValue);
		}
		#endregion //CT_PositivePercentageElement - CT_PositivePercentage Simple Type


		#region CT_PositiveSize2DElement
		/// <summary>
		/// Reads cx and cy as ST_PositiveCoordinate for ext and chExt. Each one defaults to
		/// default(ST_PositiveCoordinate) when its attribute is missing.
		/// </summary>
		public static void ReadCT_PositiveSize2DElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_PositiveCoordinate cxValue, out ST_PositiveCoordinate cyValue)
		{
			cxValue = default(ST_PositiveCoordinate);
			cyValue = default(ST_PositiveCoordinate);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case cx_Attribute:
						cxValue = ST_PositiveCoordinate.Parse(attr.Value);
						break;

					case cy_Attribute:
						cyValue = ST_PositiveCoordinate.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Writes cx and cy on every call, in that order, even when they are zero.
		/// </summary>
		public static void WriteCT_PositiveSize2DElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_PositiveCoordinate cxValue, ST_PositiveCoordinate cyValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			string attrValue = cxValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(cx_Attribute, attrValue);

			attrValue = cyValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(cy_Attribute, attrValue);
		}
		#endregion //CT_PositiveSize2DElement


		#region CT_RelativeRectElement
		/// <summary>
		/// Reads the four edge offsets l, t, r and b as ST_Percentage. Each starts at
		/// (ST_Percentage)0d, so any edge not given reads as zero. Shared by fillRect and srcRect.
		/// </summary>
		private static void ReadCT_RelativeRectElement(PartManagers.XmlPartManagerBase partManager, string elementName, out ST_Percentage lValue, out ST_Percentage tValue, out ST_Percentage rValue, out ST_Percentage bValue)
		{
			lValue = (ST_Percentage)0d;
			tValue = (ST_Percentage)0d;
			rValue = (ST_Percentage)0d;
			bValue = (ST_Percentage)0d;
			// Read once before the loop and used for all four Parse calls, so every edge is read
			// under the same conformance class.
			ST_ConformanceClass conformance = partManager.DocumentManager.Conformance;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case l_Attribute:
						lValue = ST_Percentage.Parse(attr.Value, conformance);
						break;

					case t_Attribute:
						tValue = ST_Percentage.Parse(attr.Value, conformance);
						break;

					case r_Attribute:
						rValue = ST_Percentage.Parse(attr.Value, conformance);
						break;

					case b_Attribute:
						bValue = ST_Percentage.Parse(attr.Value, conformance);
						break;
				}
			}
		}

		/// <summary>
		/// Writes only the edges that differ from (ST_Percentage)0d, matching the reader's zero
		/// default. For example, l=0, t nonzero, r=0, b=0 writes t alone, and four zero edges give
		/// an element with no attributes. Any edges that are written come in the order l, t, r, b.
		/// </summary>
		private static void WriteCT_RelativeRectElement(PartManagers.XmlPartManagerBase partManager, string elementName, ST_Percentage lValue, ST_Percentage tValue, ST_Percentage rValue, ST_Percentage bValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			string attrValue;
			// Fetched once so all four edges are formatted the same way.
			ST_ConformanceClass conformance = partManager.DocumentManager.Conformance;
			if (lValue != (ST_Percentage)0d)
			{
				attrValue = lValue.ToString(conformance);
				partManager.XmlWriteManager.WriteAttribute(l_Attribute, attrValue);
			}

			if (tValue != (ST_Percentage)0d)
			{
				attrValue = tValue.ToString(conformance);
				partManager.XmlWriteManager.WriteAttribute(t_Attribute, attrValue);
			}

			if (rValue != (ST_Percentage)0d)
			{
				attrValue = rValue.ToString(conformance);
				partManager.XmlWriteManager.WriteAttribute(r_Attribute, attrValue);
			}

			if (bValue != (ST_Percentage)0d)
			{
				attrValue = bValue.ToString(conformance);
				partManager.XmlWriteManager.WriteAttribute(b_Attribute, attrValue);
			}
		}
		#endregion //CT_RelativeRectElement


		#region CT_StyleMatrixReferenceElement
		/// <summary>
		/// Reads idx as an unsigned integer in the invariant culture; a missing idx reads as 0. A
		/// negative, non-numeric or too large value makes uint.Parse throw FormatException or
		/// OverflowException, which is not caught here. Backs fillRef, lnRef and effectRef.
		/// </summary>
		public static void ReadCT_StyleMatrixReferenceElement(PartManagers.XmlPartManagerBase partManager, string elementName, out uint idxValue)
		{
			idxValue = default(uint);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case idx_Attribute:
						idxValue = uint.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
						break;
				}
			}
		}

		/// <summary>
		/// idx is always written, 0 included, as invariant-culture digits, so the text does not
		/// depend on the current thread culture.
		/// </summary>
		public static void WriteCT_StyleMatrixReferenceElement(PartManagers.XmlPartManagerBase partManager, string elementName, uint idxValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			string attrValue = idxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
			partManager.XmlWriteManager.WriteAttribute(idx_Attribute, attrValue);
		}
		#endregion //CT_StyleMatrixReferenceElement


		#region CT_TextFontElement
		/// <summary>
		/// Reads the font attributes shared by latin, ea and cs. A missing typeface gives null, a
		/// missing panose gives default(ST_Panose), a missing pitchFamily gives null, and a missing
		/// charset gives Default_CT_TextFont_CharsetValue. pitchFamily and charset are parsed as
		/// sbyte in the invariant culture, so text outside -128 to 127 throws OverflowException.
		/// </summary>
		private static void ReadCT_TextFontElement(PartManagers.XmlPartManagerBase partManager, string elementName, out string typefaceValue, out ST_Panose panoseValue, out sbyte? pitchFamilyValue, out sbyte charsetValue)
		{
			typefaceValue = default(string);
			panoseValue = default(ST_Panose);
			pitchFamilyValue = default(sbyte?);
			// Starting from the shared constant rather than zero is what lets
			// WriteCT_TextFontElement leave charset out and still round-trip.
			charsetValue = Default_CT_TextFont_CharsetValue;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case typeface_Attribute:
						typefaceValue = attr.Value;
						break;

					case panose_Attribute:
						panoseValue = ST_Panose.Parse(attr.Value);
						break;

					case pitchFamily_Attribute:
						pitchFamilyValue = sbyte.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
						break;

					case charset_Attribute:
						charsetValue = sbyte.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
						break;
				}
			}
		}

		/// <summary>
		/// typeface is always written, with null turned into an empty string. panose and
		/// pitchFamily are written only when present, and charset only when it differs from
		/// Default_CT_TextFont_CharsetValue. For example, a charset of 0 is written as "0", while a
		/// charset equal to the constant is left out and reads back as the constant.
		/// </summary>
		private static void WriteCT_TextFontElement(PartManagers.XmlPartManagerBase partManager, string elementName, string typefaceValue, ST_Panose panoseValue, sbyte? pitchFamilyValue, sbyte charsetValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(elementName, _NamespacePrefix);

			// Unlike the name attributes elsewhere, typeface is never handed to WriteAttribute as
			// null: the coalesce turns null into an empty string.
			string attrValue = typefaceValue ?? String.Empty;
			partManager.XmlWriteManager.WriteAttribute(typeface_Attribute, attrValue);

			// ST_Panose is a reference type here (the wrappers default it to null), so the
			// reader's default(ST_Panose) is null and produces no panose attribute.
			if (panoseValue != null)
			{
				attrValue = panoseValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(panose_Attribute, attrValue);
			}

			if (pitchFamilyValue != null)
			{
				attrValue = pitchFamilyValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(pitchFamily_Attribute, attrValue);
			}

			if (charsetValue != Default_CT_TextFont_CharsetValue)
			{
				attrValue = charsetValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(charset_Attribute, attrValue);
			}
		}
		#endregion //CT_TextFontElement


		/// <summary>
		/// Accent slots carry no attributes that are returned, and with the Conditional attribute
		/// this empty method is called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAccent1Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens accent1 through WriteCT_ColorElement. The caller writes the colour child and
		/// closes the element.
		/// </summary>
		public static void WriteAccent1Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, accent1);
		}


		/// <summary>
		/// Empty, like the other accent readers, and dropped from builds without DEBUG.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAccent2Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens accent2 as a colour slot with no attributes.
		/// </summary>
		public static void WriteAccent2Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, accent2);
		}


		/// <summary>
		/// No attributes to return; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAccent3Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens accent3 with no attributes; its colour child is left to the caller.
		/// </summary>
		public static void WriteAccent3Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, accent3);
		}


		/// <summary>
		/// Empty DEBUG-only reader for accent4.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAccent4Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens accent4 through the shared colour-slot writer.
		/// </summary>
		public static void WriteAccent4Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, accent4);
		}


		/// <summary>
		/// Empty DEBUG-only reader for accent5.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAccent5Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens accent5 with no attributes.
		/// </summary>
		public static void WriteAccent5Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, accent5);
		}


		/// <summary>
		/// Empty DEBUG-only reader for accent6.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAccent6Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens accent6; the element stays open for its colour child.
		/// </summary>
		public static void WriteAccent6Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, accent6);
		}


		/// <summary>
		/// Reads alpha's val as ST_PositiveFixedPercentage. alphaMod uses ST_PositivePercentage and
		/// alphaOff the signed ST_FixedPercentage, so the three alpha elements accept different
		/// value types.
		/// </summary>
		public static void ReadAlphaElement(PartManagers.XmlPartManagerBase partManager, out ST_PositiveFixedPercentage valValue)
		{
			ReadCT_PositiveFixedPercentageElement(partManager, alpha, out valValue);
		}

		/// <summary>
		/// Always writes alpha's val through the positive fixed percentage helper.
		/// </summary>
		public static void WriteAlphaElement(PartManagers.XmlPartManagerBase partManager, ST_PositiveFixedPercentage valValue)
		{
			WriteCT_PositiveFixedPercentageElement(partManager, alpha, valValue);
		}


		/// <summary>
		/// Reads alphaMod's val through the positive percentage helper, for the document's
		/// conformance class.
		/// </summary>
		public static void ReadAlphaModElement(PartManagers.XmlPartManagerBase partManager, out ST_PositivePercentage valValue)
		{
			ReadCT_PositivePercentageElement(partManager, alphaMod, out valValue);
		}

		/// <summary>
		/// Always writes alphaMod's val.
		/// </summary>
		public static void WriteAlphaModElement(PartManagers.XmlPartManagerBase partManager, ST_PositivePercentage valValue)
		{
			WriteCT_PositivePercentageElement(partManager, alphaMod, valValue);
		}


		/// <summary>
		/// Reads alphaOff's val as a signed fixed percentage; a missing val gives
		/// default(ST_FixedPercentage).
		/// </summary>
		public static void ReadAlphaOffElement(PartManagers.XmlPartManagerBase partManager, out ST_FixedPercentage valValue)
		{
			ReadCT_FixedPercentageElement(partManager, alphaOff, out valValue);
		}

		/// <summary>
		/// Always writes alphaOff's val, formatted for the document's conformance class.
		/// </summary>
		public static void WriteAlphaOffElement(PartManagers.XmlPartManagerBase partManager, ST_FixedPercentage valValue)
		{
			WriteCT_FixedPercentageElement(partManager, alphaOff, valValue);
		}


		/// <summary>
		/// Returns nothing and, being Conditional on DEBUG, is called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAvLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens avLst with no attributes; any child elements are written by the caller before it
		/// closes the element.
		/// </summary>
		public static void WriteAvLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(avLst, _NamespacePrefix);
		}


		#region ReadBlipElement
		/// <summary>
		/// Reads the relationship ids of the embedded and linked picture and the compression state.
		/// Missing ids read as null and a missing cstate as ST_BlipCompression.none. embed and link
		/// are matched by their full relationships-namespace names, not by a local-name constant.
		/// </summary>
		public static void ReadBlipElement(PartManagers.XmlPartManagerBase partManager, out string embedValue, out string linkValue, out ST_BlipCompression cstateValue)
		{
			embedValue = null;
			linkValue = null;
			cstateValue = ST_BlipCompression.none;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					// Relationship attributes live in a different namespace from the DrawingML
					// ones, so the case label is the full strict qualified name rather than a bare
					// local name.
					case "http://purl.oclc.org/ooxml/officeDocument/relationships/embed":
						embedValue = attr.Value;
						break;

					case "http://purl.oclc.org/ooxml/officeDocument/relationships/link":
						linkValue = attr.Value;
						break;

					case cstate_Attribute:
						// The value already held, none, is passed as the second argument to
						// ParseAttributeEnumValue.
						cstateValue = XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_BlipCompression>(attr.Value, cstateValue);
						break;
				}
			}
		}

		/// <summary>
		/// embed and link are passed to WriteAttribute under their full relationships-namespace
		/// names with no null check here. cstate is written only when it differs from
		/// default(ST_BlipCompression), the enum's zero value.
		/// </summary>
		public static void WriteBlipElement(PartManagers.XmlPartManagerBase partManager, string embedValue, string linkValue, ST_BlipCompression cstateValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(blip, _NamespacePrefix);

			string attrValue = embedValue;
			partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/embed", attrValue);

			attrValue = linkValue;
			partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/link", attrValue);

			if (cstateValue != default(ST_BlipCompression))
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(cstateValue);
				partManager.XmlWriteManager.WriteAttribute(cstate_Attribute, attrValue);
			}
		}
		#endregion //ReadBlipElement


		#region ReadBlipFillElement
		/// <summary>
		/// dpi and rotWithShape come back as nullables that are null when missing, so a caller can
		/// leave them out again on write. dpi goes through uint.Parse in the invariant culture, so
		/// a negative or non-numeric dpi throws; rotWithShape goes through ST_OnOff.Parse.
		/// </summary>
		public static void ReadBlipFillElement(PartManagers.XmlPartManagerBase partManager, out uint? dpiValue, out bool? rotWithShapeValue)
		{
			dpiValue = default(uint?);
			rotWithShapeValue = default(bool?);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case dpi_Attribute:
						dpiValue = new uint?(uint.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture));
						break;

					case rotWithShape_Attribute:
						rotWithShapeValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;
				}
			}
		}

		/// <summary>
		/// Both parameters are optional and default to null, so WriteBlipFillElement(partManager)
		/// opens a blipFill with no attributes. Each attribute is written only when its nullable
		/// has a value.
		/// </summary>
		public static void WriteBlipFillElement(PartManagers.XmlPartManagerBase partManager, uint? dpiValue=null, bool? rotWithShapeValue=null)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(blipFill, _NamespacePrefix);

			string attrValue;
			if (dpiValue != null)
			{
				attrValue = dpiValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(dpi_Attribute, attrValue);
			}

			if (rotWithShapeValue != null)
			{
				attrValue = ST_OnOff.ToString(rotWithShapeValue.Value);
				partManager.XmlWriteManager.WriteAttribute(rotWithShape_Attribute, attrValue);
			}
		}
		#endregion //ReadBlipFillElement


		/// <summary>
		/// Reads blue's val as a conformance-aware percentage; a missing val gives
		/// default(ST_Percentage).
		/// </summary>
		public static void ReadBlueElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, blue, out valValue);
		}

		/// <summary>
		/// Always writes blue's val.
		/// </summary>
		public static void WriteBlueElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, blue, valValue);
		}


		/// <summary>
		/// Reads blueMod's val through the shared percentage helper.
		/// </summary>
		public static void ReadBlueModElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, blueMod, out valValue);
		}

		/// <summary>
		/// Always writes blueMod's val in the document's conformance form.
		/// </summary>
		public static void WriteBlueModElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, blueMod, valValue);
		}


		/// <summary>
		/// Reads blueOff's val; like the other Off elements here it uses ST_Percentage, not a fixed
		/// percentage type.
		/// </summary>
		public static void ReadBlueOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, blueOff, out valValue);
		}

		/// <summary>
		/// Always writes blueOff's val.
		/// </summary>
		public static void WriteBlueOffElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, blueOff, valValue);
		}


		#region ReadBodyPrElement
		/// <summary>
		/// Reads the text body properties. Every attribute except upright comes back as a nullable
		/// that is null when missing, so the writer can leave out exactly what the source left out.
		/// Integers use int.Parse in the invariant culture, on/off flags use ST_OnOff.Parse, insets
		/// use ST_Coordinate32.Parse, and enums go through ParseAttributeEnumValue. Any parse
		/// exception reaches the caller.
		/// </summary>
		public static void ReadBodyPrElement(PartManagers.XmlPartManagerBase partManager, out int? rotValue, out bool? spcFirstLastParaValue, out ST_TextVertOverflowType? vertOverflowValue, out ST_TextHorzOverflowType? horzOverflowValue, out ST_TextVerticalType? vertValue, out ST_TextWrappingType? wrapValue, out ST_Coordinate32? lInsValue, out ST_Coordinate32? tInsValue, out ST_Coordinate32? rInsValue, out ST_Coordinate32? bInsValue, out int? numColValue, out int? spcColValue, out bool? rtlColValue, out bool? fromWordArtValue, out ST_TextAnchoringType? anchorValue, out bool? anchorCtrValue, out bool? forceAAValue, out bool uprightValue, out bool? compatLnSpcValue)
		{
			rotValue = default(int?);
			spcFirstLastParaValue = default(bool?);
			vertOverflowValue = default(ST_TextVertOverflowType?);
			horzOverflowValue = default(ST_TextHorzOverflowType?);
			vertValue = default(ST_TextVerticalType?);
			wrapValue = default(ST_TextWrappingType?);
			lInsValue = default(ST_Coordinate32?);
			tInsValue = default(ST_Coordinate32?);
			rInsValue = default(ST_Coordinate32?);
			bInsValue = default(ST_Coordinate32?);
			numColValue = default(int?);
			spcColValue = default(int?);
			rtlColValue = default(bool?);
			fromWordArtValue = default(bool?);
			anchorValue = default(ST_TextAnchoringType?);
			anchorCtrValue = default(bool?);
			forceAAValue = default(bool?);
			uprightValue = false;
			compatLnSpcValue = default(bool?);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case rot_Attribute:
						// rot, numCol and spcCol are plain int values. Text outside the int range
						// makes int.Parse throw OverflowException.
						rotValue = new int?(int.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture));
						break;

					case spcFirstLastPara_Attribute:
						spcFirstLastParaValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case vertOverflow_Attribute:
						// Each enum case passes one member of its own type as the second argument
						// (overflow, overflow, horz, none, t). The result is always wrapped in a
						// nullable, so a present attribute never reads as null.
						vertOverflowValue = new ST_TextVertOverflowType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextVertOverflowType>(attr.Value, ST_TextVertOverflowType.overflow));
						break;

					case horzOverflow_Attribute:
						horzOverflowValue = new ST_TextHorzOverflowType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextHorzOverflowType>(attr.Value, ST_TextHorzOverflowType.overflow));
						break;

					case vert_Attribute:
						vertValue = new ST_TextVerticalType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextVerticalType>(attr.Value, ST_TextVerticalType.horz));
						break;

					case wrap_Attribute:
						wrapValue = new ST_TextWrappingType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextWrappingType>(attr.Value, ST_TextWrappingType.none));
						break;

					case lIns_Attribute:
						// All four insets use ST_Coordinate32.Parse and stay null when missing, so
						// an element without insets is written back without them.
						lInsValue = new ST_Coordinate32?(ST_Coordinate32.Parse(attr.Value));
						break;

					case tIns_Attribute:
						tInsValue = new ST_Coordinate32?(ST_Coordinate32.Parse(attr.Value));
						break;

					case rIns_Attribute:
						rInsValue = new ST_Coordinate32?(ST_Coordinate32.Parse(attr.Value));
						break;

					case bIns_Attribute:
						bInsValue = new ST_Coordinate32?(ST_Coordinate32.Parse( attr.Value));
						break;

					case numCol_Attribute:
						numColValue = new int?(int.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture));
						break;

					case spcCol_Attribute:
						spcColValue = new int?(int.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture));
						break;

					case rtlCol_Attribute:
						rtlColValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case fromWordArt_Attribute:
						fromWordArtValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case anchor_Attribute:
						// anchor passes ST_TextAnchoringType.t as its second argument to
						// ParseAttributeEnumValue.
						anchorValue = new ST_TextAnchoringType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextAnchoringType>(attr.Value, ST_TextAnchoringType.t));
						break;

					case anchorCtr_Attribute:
						anchorCtrValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case forceAA_Attribute:
						forceAAValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					// upright is the only non-nullable output, so a missing upright and
					// upright=false look the same to the caller.
					case upright_Attribute:
						uprightValue = ST_OnOff.Parse(attr.Value);
						break;

					case compatLnSpc_Attribute:
						compatLnSpcValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;
				}
			}
		}

		/// <summary>
		/// Every parameter is optional: the nullables default to null and upright to false, so a
		/// call with only partManager writes an empty bodyPr. Attributes are written in a fixed
		/// order matching the reader's outputs, each only when its nullable has a value, or in
		/// upright's case only when true.
		/// </summary>
		public static void WriteBodyPrElement(PartManagers.XmlPartManagerBase partManager, int? rotValue = null, bool? spcFirstLastParaValue = null, ST_TextVertOverflowType? vertOverflowValue = null, ST_TextHorzOverflowType? horzOverflowValue = null, ST_TextVerticalType? vertValue = null, ST_TextWrappingType? wrapValue = null, ST_Coordinate32? lInsValue = null, ST_Coordinate32? tInsValue = null, ST_Coordinate32? rInsValue = null, ST_Coordinate32? bInsValue = null, int? numColValue = null, int? spcColValue = null, bool? rtlColValue = null, bool? fromWordArtValue = null, ST_TextAnchoringType? anchorValue = null, bool? anchorCtrValue = null, bool? forceAAValue = null, bool uprightValue = false, bool? compatLnSpcValue = null)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(bodyPr, _NamespacePrefix);

			string attrValue;
			if (rotValue != null)
			{
				// Invariant culture keeps the digits and minus sign independent of the current
				// thread culture, so int.Parse on the read side accepts them.
				attrValue = rotValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(rot_Attribute, attrValue);
			}

			if (spcFirstLastParaValue != null)
			{
				attrValue = ST_OnOff.ToString(spcFirstLastParaValue.Value);
				partManager.XmlWriteManager.WriteAttribute(spcFirstLastPara_Attribute, attrValue);
			}

			if (vertOverflowValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(vertOverflowValue.Value);
				partManager.XmlWriteManager.WriteAttribute(vertOverflow_Attribute, attrValue);
			}

			if (horzOverflowValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(horzOverflowValue.Value);
				partManager.XmlWriteManager.WriteAttribute(horzOverflow_Attribute, attrValue);
			}

			if (vertValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(vertValue.Value);
				partManager.XmlWriteManager.WriteAttribute(vert_Attribute, attrValue);
			}

			if (wrapValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(wrapValue.Value);
				partManager.XmlWriteManager.WriteAttribute(wrap_Attribute, attrValue);
			}

			if (lInsValue != null)
			{
				// ST_Coordinate32's ToString gives the inset text that ST_Coordinate32.Parse
				// accepts on the read side.
				attrValue = lInsValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(lIns_Attribute, attrValue);
			}

			if (tInsValue != null)
			{
				attrValue = tInsValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(tIns_Attribute, attrValue);
			}

			if (rInsValue != null)
			{
				attrValue = rInsValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(rIns_Attribute, attrValue);
			}

			if (bInsValue != null)
			{
				attrValue = bInsValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(bIns_Attribute, attrValue);
			}

			if (numColValue != null)
			{
				attrValue = numColValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(numCol_Attribute, attrValue);
			}

			if (spcColValue != null)
			{
				attrValue = spcColValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(spcCol_Attribute, attrValue);
			}

			if (rtlColValue != null)
			{
				attrValue = ST_OnOff.ToString(rtlColValue.Value);
				partManager.XmlWriteManager.WriteAttribute(rtlCol_Attribute, attrValue);
			}

			if (fromWordArtValue != null)
			{
				attrValue = ST_OnOff.ToString(fromWordArtValue.Value);
				partManager.XmlWriteManager.WriteAttribute(fromWordArt_Attribute, attrValue);
			}

			if (anchorValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(anchorValue.Value);
				partManager.XmlWriteManager.WriteAttribute(anchor_Attribute, attrValue);
			}

			if (anchorCtrValue != null)
			{
				attrValue = ST_OnOff.ToString(anchorCtrValue.Value);
				partManager.XmlWriteManager.WriteAttribute(anchorCtr_Attribute, attrValue);
			}

			if (forceAAValue != null)
			{
				attrValue = ST_OnOff.ToString(forceAAValue.Value);
				partManager.XmlWriteManager.WriteAttribute(forceAA_Attribute, attrValue);
			}

			// false is what the reader assumes when upright is missing, so only true is written.
			if (uprightValue != false)
			{
				attrValue = ST_OnOff.ToString(uprightValue);
				partManager.XmlWriteManager.WriteAttribute(upright_Attribute, attrValue);
			}

			if (compatLnSpcValue != null)
			{
				attrValue = ST_OnOff.ToString(compatLnSpcValue.Value);
				partManager.XmlWriteManager.WriteAttribute(compatLnSpc_Attribute, attrValue);
			}
		}
		#endregion //ReadBodyPrElement


		/// <summary>
		/// Reads chExt's cx and cy through the shared positive size helper.
		/// </summary>
		public static void ReadChExtElement(PartManagers.XmlPartManagerBase partManager, out ST_PositiveCoordinate cxValue, out ST_PositiveCoordinate cyValue)
		{
			ReadCT_PositiveSize2DElement(partManager, chExt, out cxValue, out cyValue);
		}

		/// <summary>
		/// Always writes both cx and cy for chExt.
		/// </summary>
		public static void WriteChExtElement(PartManagers.XmlPartManagerBase partManager, ST_PositiveCoordinate cxValue, ST_PositiveCoordinate cyValue)
		{
			WriteCT_PositiveSize2DElement(partManager, chExt, cxValue, cyValue);
		}


		/// <summary>
		/// Reads chOff's x and y; each missing one stays default(ST_Coordinate).
		/// </summary>
		public static void ReadChOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Coordinate xValue, out ST_Coordinate yValue)
		{
			ReadCT_Point2DElement(partManager, chOff, out xValue, out yValue);
		}

		/// <summary>
		/// Writes chOff with both x and y present.
		/// </summary>
		public static void WriteChOffElement(PartManagers.XmlPartManagerBase partManager, ST_Coordinate xValue, ST_Coordinate yValue)
		{
			WriteCT_Point2DElement(partManager, chOff, xValue, yValue);
		}


		#region ReadClrSchemeElement
		/// <summary>
		/// Reads the colour scheme's name; a missing name reads as null.
		/// </summary>
		public static void ReadClrSchemeElement(PartManagers.XmlPartManagerBase partManager, out string nameValue)
		{
			nameValue = null;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case name_Attribute:
						nameValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// name is passed to WriteAttribute without a null check, so WriteAttribute decides what a
		/// null name produces.
		/// </summary>
		public static void WriteClrSchemeElement(PartManagers.XmlPartManagerBase partManager, string nameValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(clrScheme, _NamespacePrefix);

			string attrValue = nameValue;
			partManager.XmlWriteManager.WriteAttribute(name_Attribute, attrValue);
		}
		#endregion //ReadClrSchemeElement


		/// <summary>
		/// Returns nothing and is called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadCompElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens comp with no attributes.
		/// </summary>
		public static void WriteCompElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(comp, _NamespacePrefix);
		}


		/// <summary>
		/// Reads the cs font through the shared text-font helper; a missing charset comes back as
		/// Default_CT_TextFont_CharsetValue.
		/// </summary>
		public static void ReadCsElement(PartManagers.XmlPartManagerBase partManager, out string typefaceValue, out ST_Panose panoseValue, out sbyte? pitchFamilyValue, out sbyte charsetValue)
		{
			ReadCT_TextFontElement(partManager, cs, out typefaceValue, out panoseValue, out pitchFamilyValue, out charsetValue);
		}

		/// <summary>
		/// Only typeface is required. panose, pitchFamily and charset default to values
		/// WriteCT_TextFontElement leaves out, so WriteCsElement(partManager, name) writes typeface
		/// alone.
		/// </summary>
		public static void WriteCsElement(PartManagers.XmlPartManagerBase partManager, string typefaceValue, ST_Panose panoseValue = null, sbyte? pitchFamilyValue=null, sbyte charsetValue=Default_CT_TextFont_CharsetValue)
		{
			WriteCT_TextFontElement(partManager, cs, typefaceValue, panoseValue, pitchFamilyValue, charsetValue);
		}


		/// <summary>
		/// Unlike the other name readers, a missing name gives an empty string rather than null.
		/// That matches the "" default that WriteCustClrElement leaves out.
		/// </summary>
		public static void ReadCustClrElement(PartManagers.XmlPartManagerBase partManager, out string nameValue)
		{
			nameValue = "";

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case name_Attribute:
						nameValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// name is written only when it is not the empty string, the same value the reader returns
		/// for a missing name, so an unnamed custClr round-trips without a name attribute.
		/// </summary>
		public static void WriteCustClrElement(PartManagers.XmlPartManagerBase partManager, string nameValue="")
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(custClr, _NamespacePrefix);

			if (nameValue != "")
			{
				string attrValue = nameValue;
				partManager.XmlWriteManager.WriteAttribute(name_Attribute, attrValue);
			}
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadCustClrLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens custClrLst with no attributes; custClr children are written by the caller.
		/// </summary>
		public static void WriteCustClrLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(custClrLst, _NamespacePrefix);
		}


		/// <summary>
		/// Empty DEBUG-only reader for the dk1 colour slot.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadDk1Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens dk1 through the shared colour-slot writer.
		/// </summary>
		public static void WriteDk1Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, dk1);
		}


		/// <summary>
		/// Empty DEBUG-only reader for dk2.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadDk2Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens dk2 with no attributes; the colour child follows from the caller.
		/// </summary>
		public static void WriteDk2Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, dk2);
		}


		/// <summary>
		/// Reads the ea font through the shared text-font helper, with the same defaults as latin
		/// and cs.
		/// </summary>
		public static void ReadEaElement(PartManagers.XmlPartManagerBase partManager, out string typefaceValue, out ST_Panose panoseValue, out sbyte? pitchFamilyValue, out sbyte charsetValue)
		{
			ReadCT_TextFontElement(partManager, ea, out typefaceValue, out panoseValue, out pitchFamilyValue, out charsetValue);
		}

		/// <summary>
		/// Writes ea through the shared helper; omitted optional arguments produce no panose,
		/// pitchFamily or charset attribute.
		/// </summary>
		public static void WriteEaElement(PartManagers.XmlPartManagerBase partManager, string typefaceValue, ST_Panose panoseValue = null, sbyte? pitchFamilyValue=null, sbyte charsetValue=Default_CT_TextFont_CharsetValue)
		{
			WriteCT_TextFontElement(partManager, ea, typefaceValue, panoseValue, pitchFamilyValue, charsetValue);
		}


		/// <summary>
		/// Reads effectRef's idx as an unsigned integer; a missing idx reads as 0.
		/// </summary>
		public static void ReadEffectRefElement(PartManagers.XmlPartManagerBase partManager, out uint idxValue)
		{
			ReadCT_StyleMatrixReferenceElement(partManager, effectRef, out idxValue);
		}

		/// <summary>
		/// Always writes effectRef's idx, 0 included.
		/// </summary>
		public static void WriteEffectRefElement(PartManagers.XmlPartManagerBase partManager, uint idxValue)
		{
			WriteCT_StyleMatrixReferenceElement(partManager, effectRef, idxValue);
		}


		/// <summary>
		/// Reads ext's cx and cy; each missing one stays default(ST_PositiveCoordinate).
		/// </summary>
		public static void ReadExtElement(PartManagers.XmlPartManagerBase partManager, out ST_PositiveCoordinate cxValue, out ST_PositiveCoordinate cyValue)
		{
			ReadCT_PositiveSize2DElement(partManager, ext, out cxValue, out cyValue);
		}

		/// <summary>
		/// Writes ext with both cx and cy.
		/// </summary>
		public static void WriteExtElement(PartManagers.XmlPartManagerBase partManager, ST_PositiveCoordinate cxValue, ST_PositiveCoordinate cyValue)
		{
			WriteCT_PositiveSize2DElement(partManager, ext, cxValue, cyValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadExtLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens extLst with no attributes.
		/// </summary>
		public static void WriteExtLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(extLst, _NamespacePrefix);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadExtraClrSchemeElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens extraClrScheme with no attributes.
		/// </summary>
		public static void WriteExtraClrSchemeElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(extraClrScheme, _NamespacePrefix);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadExtraClrSchemeLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens extraClrSchemeLst with no attributes; its entries are written by the caller.
		/// </summary>
		public static void WriteExtraClrSchemeLstElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(extraClrSchemeLst, _NamespacePrefix);
		}


		/// <summary>
		/// Reads fillRect's four edges; any edge not given reads as zero.
		/// </summary>
		public static void ReadFillRectElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage lValue, out ST_Percentage tValue, out ST_Percentage rValue, out ST_Percentage bValue)
		{
			ReadCT_RelativeRectElement(partManager, fillRect, out lValue, out tValue, out rValue, out bValue);
		}

		/// <summary>
		/// Writes fillRect with only its nonzero edges, so a rectangle with all edges zero gets no
		/// attributes.
		/// </summary>
		public static void WriteFillRectElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage lValue, ST_Percentage tValue, ST_Percentage rValue, ST_Percentage bValue)
		{
			WriteCT_RelativeRectElement(partManager, fillRect, lValue, tValue, rValue, bValue);
		}


		/// <summary>
		/// Reads fillRef's idx through the style-matrix helper.
		/// </summary>
		public static void ReadFillRefElement(PartManagers.XmlPartManagerBase partManager, out uint idxValue)
		{
			ReadCT_StyleMatrixReferenceElement(partManager, fillRef, out idxValue);
		}

		/// <summary>
		/// Always writes fillRef's idx.
		/// </summary>
		public static void WriteFillRefElement(PartManagers.XmlPartManagerBase partManager, uint idxValue)
		{
			WriteCT_StyleMatrixReferenceElement(partManager, fillRef, idxValue);
		}


		/// <summary>
		/// Empty DEBUG-only reader for the folHlink colour slot.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadFolHlinkElement(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens folHlink as a colour slot with no attributes.
		/// </summary>
		public static void WriteFolHlinkElement(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, folHlink);
		}


		/// <summary>
		/// Reads script and typeface as raw strings; either one is null when missing, and neither
		/// is checked.
		/// </summary>
		public static void ReadFontElement(PartManagers.XmlPartManagerBase partManager, out string scriptValue, out string typefaceValue)
		{
			scriptValue = default(string);
			typefaceValue = default(string);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case script_Attribute:
						scriptValue = attr.Value;
						break;

					case typeface_Attribute:
						typefaceValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// Passes both attributes to WriteAttribute on every call, script first, with no null check
		/// here.
		/// </summary>
		public static void WriteFontElement(PartManagers.XmlPartManagerBase partManager, string scriptValue, string typefaceValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(font, _NamespacePrefix);

			string attrValue = scriptValue;
			partManager.XmlWriteManager.WriteAttribute(script_Attribute, attrValue);

			attrValue = typefaceValue;
			partManager.XmlWriteManager.WriteAttribute(typeface_Attribute, attrValue);
		}


		/// <summary>
		/// idx here is an ST_FontCollectionIndex, not the uint of the style-matrix references. It
		/// starts at major, which is both the result for a missing idx and the second argument
		/// given to ParseAttributeEnumValue.
		/// </summary>
		public static void ReadFontRefElement(PartManagers.XmlPartManagerBase partManager, out ST_FontCollectionIndex idxValue)
		{
			idxValue = ST_FontCollectionIndex.major;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case idx_Attribute:
						idxValue = XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_FontCollectionIndex>(attr.Value, idxValue);
						break;
				}
			}
		}

		/// <summary>
		/// idx is always written, major included, so a fontRef read without idx is written back
		/// with an explicit idx.
		/// </summary>
		public static void WriteFontRefElement(PartManagers.XmlPartManagerBase partManager, ST_FontCollectionIndex idxValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(fontRef, _NamespacePrefix);

			string attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(idxValue);
			partManager.XmlWriteManager.WriteAttribute(idx_Attribute, attrValue);
		}


		#region ReadFontSchemeElement
		/// <summary>
		/// Reads the font scheme's name; a missing name reads as null.
		/// </summary>
		public static void ReadFontSchemeElement(PartManagers.XmlPartManagerBase partManager, out string nameValue)
		{
			nameValue = null;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case name_Attribute:
						nameValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// name is passed to WriteAttribute without a null check.
		/// </summary>
		public static void WriteFontSchemeElement(PartManagers.XmlPartManagerBase partManager, string nameValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(fontScheme, _NamespacePrefix);

			string attrValue = nameValue;
			partManager.XmlWriteManager.WriteAttribute(name_Attribute, attrValue);
		}
		#endregion //ReadFontSchemeElement


		#region ReadGdElement
		/// <summary>
		/// Reads a guide's name and formula as raw strings; the formula text is not parsed here.
		/// </summary>
		public static void ReadGdElement(PartManagers.XmlPartManagerBase partManager, out string nameValue, out string fmlaValue)
		{
			nameValue = default(string);
			fmlaValue = default(string);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case name_Attribute:
						nameValue = attr.Value;
						break;

					case fmla_Attribute:
						fmlaValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// Writes name then fmla on every call, with no null check here.
		/// </summary>
		public static void WriteGdElement(PartManagers.XmlPartManagerBase partManager, string nameValue, string fmlaValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(gd, _NamespacePrefix);

			string attrValue = nameValue;
			partManager.XmlWriteManager.WriteAttribute(name_Attribute, attrValue);

			attrValue = fmlaValue;
			partManager.XmlWriteManager.WriteAttribute(fmla_Attribute, attrValue);
		}
		#endregion //ReadGdElement


		/// <summary>
		/// Reads uri as raw text; a missing uri gives null.
		/// </summary>
		public static void ReadGraphicDataElement(PartManagers.XmlPartManagerBase partManager, out string uriValue)
		{
			uriValue = default(string);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case uri_Attribute:
						uriValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// uri is always passed to WriteAttribute.
		/// </summary>
		public static void WriteGraphicDataElement(PartManagers.XmlPartManagerBase partManager, string uriValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(graphicData, _NamespacePrefix);

			string attrValue = uriValue;
			partManager.XmlWriteManager.WriteAttribute(uri_Attribute, attrValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadGraphicElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens graphic with no attributes; graphicData is written inside it by the caller.
		/// </summary>
		public static void WriteGraphicElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(graphic, _NamespacePrefix);
		}


		#region ReadGraphicFrameLocksElement
		/// <summary>
		/// Six lock flags, each false unless its attribute is present and ST_OnOff.Parse reads it
		/// as on.
		/// </summary>
		public static void ReadGraphicFrameLocksElement(PartManagers.XmlPartManagerBase partManager, out bool noGrpValue, out bool noDrilldownValue, out bool noSelectValue, out bool noChangeAspectValue, out bool noMoveValue, out bool noResizeValue)
		{
			noGrpValue = false;
			noDrilldownValue = false;
			noSelectValue = false;
			noChangeAspectValue = false;
			noMoveValue = false;
			noResizeValue = false;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case noGrp_Attribute:
						noGrpValue = ST_OnOff.Parse(attr.Value);
						break;

					case noDrilldown_Attribute:
						noDrilldownValue = ST_OnOff.Parse(attr.Value);
						break;

					case noSelect_Attribute:
						noSelectValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeAspect_Attribute:
						noChangeAspectValue = ST_OnOff.Parse(attr.Value);
						break;

					case noMove_Attribute:
						noMoveValue = ST_OnOff.Parse(attr.Value);
						break;

					case noResize_Attribute:
						noResizeValue = ST_OnOff.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// All flags default to false and each is written only when true. Locks that are all off
		/// give an empty graphicFrameLocks, and noChangeAspect=true alone writes a single
		/// attribute.
		/// </summary>
		public static void WriteGraphicFrameLocksElement(PartManagers.XmlPartManagerBase partManager, bool noGrpValue=false, bool noDrilldownValue=false, bool noSelectValue=false, bool noChangeAspectValue=false, bool noMoveValue=false, bool noResizeValue=false)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(graphicFrameLocks, _NamespacePrefix);

			string attrValue;
			if (noGrpValue != false)
			{
				attrValue = ST_OnOff.ToString(noGrpValue);
				partManager.XmlWriteManager.WriteAttribute(noGrp_Attribute, attrValue);
			}

			if (noDrilldownValue != false)
			{
				attrValue = ST_OnOff.ToString(noDrilldownValue);
				partManager.XmlWriteManager.WriteAttribute(noDrilldown_Attribute, attrValue);
			}

			if (noSelectValue != false)
			{
				attrValue = ST_OnOff.ToString(noSelectValue);
				partManager.XmlWriteManager.WriteAttribute(noSelect_Attribute, attrValue);
			}

			if (noChangeAspectValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeAspectValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeAspect_Attribute, attrValue);
			}

			if (noMoveValue != false)
			{
				attrValue = ST_OnOff.ToString(noMoveValue);
				partManager.XmlWriteManager.WriteAttribute(noMove_Attribute, attrValue);
			}

			if (noResizeValue != false)
			{
				attrValue = ST_OnOff.ToString(noResizeValue);
				partManager.XmlWriteManager.WriteAttribute(noResize_Attribute, attrValue);
			}
		}
		#endregion //ReadGraphicFrameLocksElement


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadGrayElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens gray with no attributes.
		/// </summary>
		public static void WriteGrayElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(gray, _NamespacePrefix);
		}


		/// <summary>
		/// Reads green's val as a conformance-aware percentage.
		/// </summary>
		public static void ReadGreenElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, green, out valValue);
		}

		/// <summary>
		/// Always writes green's val.
		/// </summary>
		public static void WriteGreenElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, green, valValue);
		}


		/// <summary>
		/// Reads greenMod's val through the shared percentage helper.
		/// </summary>
		public static void ReadGreenModElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, greenMod, out valValue);
		}

		/// <summary>
		/// Always writes greenMod's val.
		/// </summary>
		public static void WriteGreenModElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, greenMod, valValue);
		}


		/// <summary>
		/// Reads greenOff's val as ST_Percentage.
		/// </summary>
		public static void ReadGreenOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, greenOff, out valValue);
		}

		/// <summary>
		/// Always writes greenOff's val.
		/// </summary>
		public static void WriteGreenOffElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, greenOff, valValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadGrpFillElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens grpFill with no attributes.
		/// </summary>
		public static void WriteGrpFillElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(grpFill, _NamespacePrefix);
		}


		/// <summary>
		/// Reads headEnd's type, w and len into nullables that stay null when missing.
		/// </summary>
		public static void ReadHeadEndElement(PartManagers.XmlPartManagerBase partManager, out ST_LineEndType? typeValue, out ST_LineEndWidth? wValue, out ST_LineEndLength? lenValue)
		{
			ReadCT_LineEndPropertiesElement(partManager, headEnd, out typeValue, out wValue, out lenValue);
		}

		/// <summary>
		/// Writes headEnd with only the attributes whose nullables have values.
		/// </summary>
		public static void WriteHeadEndElement(PartManagers.XmlPartManagerBase partManager, ST_LineEndType? typeValue, ST_LineEndWidth? wValue, ST_LineEndLength? lenValue)
		{
			WriteCT_LineEndPropertiesElement(partManager, headEnd, typeValue, wValue, lenValue);
		}


		#region ReadHlinkClickElement
		/// <summary>
		/// Defaults match WriteHlinkClickElement's parameter defaults: id null, the four text
		/// attributes empty strings, history true, and highlightClick and endSnd false. id is
		/// matched under the full relationships-namespace name.
		/// </summary>
		public static void ReadHlinkClickElement(PartManagers.XmlPartManagerBase partManager, out string idValue, out string invalidUrlValue, out string actionValue, out string tgtFrameValue, out string tooltipValue, out bool historyValue, out bool highlightClickValue, out bool endSndValue)
		{
			idValue = null;
			invalidUrlValue = "";
			actionValue = "";
			tgtFrameValue = "";
			tooltipValue = "";
			// history is the one flag here that defaults to true, so a missing history attribute
			// means true.
			historyValue = true;
			highlightClickValue = false;
			endSndValue = false;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					// The relationship id lives in the relationships namespace, so the case label
					// spells out that full strict name.
					case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
						idValue = attr.Value;
						break;

					case invalidUrl_Attribute:
						invalidUrlValue = attr.Value;
						break;

					case action_Attribute:
						actionValue = attr.Value;
						break;

					case tgtFrame_Attribute:
						tgtFrameValue = attr.Value;
						break;

					case tooltip_Attribute:
						tooltipValue = attr.Value;
						break;

					case history_Attribute:
						historyValue = ST_OnOff.Parse(attr.Value);
						break;

					case highlightClick_Attribute:
						highlightClickValue = ST_OnOff.Parse(attr.Value);
						break;

					case endSnd_Attribute:
						endSndValue = ST_OnOff.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// id and the four text attributes are passed to WriteAttribute on every call. The flags
		/// are written only when they differ from their defaults, so history appears only as false,
		/// and highlightClick and endSnd only as true.
		/// </summary>
		public static void WriteHlinkClickElement(PartManagers.XmlPartManagerBase partManager, string idValue=null, string invalidUrlValue="", string actionValue="", string tgtFrameValue="", string tooltipValue="", bool historyValue=true, bool highlightClickValue=false, bool endSndValue=false)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(hlinkClick, _NamespacePrefix);

			string attrValue = idValue;
			partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/id", attrValue);

			attrValue = invalidUrlValue;
			partManager.XmlWriteManager.WriteAttribute(invalidUrl_Attribute, attrValue);

			attrValue = actionValue;
			partManager.XmlWriteManager.WriteAttribute(action_Attribute, attrValue);

			attrValue = tgtFrameValue;
			partManager.XmlWriteManager.WriteAttribute(tgtFrame_Attribute, attrValue);

			attrValue = tooltipValue;
			partManager.XmlWriteManager.WriteAttribute(tooltip_Attribute, attrValue);

			// Example: historyValue false is written as the text from ST_OnOff.ToString(false),
			// while true is left out and the reader restores it as true.
			if (!historyValue)
			{
				attrValue = ST_OnOff.ToString(historyValue);
				partManager.XmlWriteManager.WriteAttribute(history_Attribute, attrValue);
			}

			if (highlightClickValue)
			{
				attrValue = ST_OnOff.ToString(highlightClickValue);
				partManager.XmlWriteManager.WriteAttribute(highlightClick_Attribute, attrValue);
			}

			if (endSndValue)
			{
				attrValue = ST_OnOff.ToString(endSndValue);
				partManager.XmlWriteManager.WriteAttribute(endSnd_Attribute, attrValue);
			}
		}
		#endregion //ReadHlinkClickElement


		/// <summary>
		/// Empty DEBUG-only reader for the hlink colour slot.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadHlinkElement(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens hlink as a colour slot with no attributes.
		/// </summary>
		public static void WriteHlinkElement(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, hlink);
		}


		/// <summary>
		/// hue uses the positive fixed angle helper, while hueOff uses the plain angle helper and
		/// hueMod the positive percentage helper.
		/// </summary>
		public static void ReadHueElement(PartManagers.XmlPartManagerBase partManager, out ST_PositiveFixedAngle valValue)
		{
			ReadCT_PositiveFixedAngleElement(partManager, hue, out valValue);
		}

		/// <summary>
		/// Always writes hue's val.
		/// </summary>
		public static void WriteHueElement(PartManagers.XmlPartManagerBase partManager, ST_PositiveFixedAngle valValue)
		{
			WriteCT_PositiveFixedAngleElement(partManager, hue, valValue);
		}


		/// <summary>
		/// Reads hueMod's val as a conformance-aware positive percentage.
		/// </summary>
		public static void ReadHueModElement(PartManagers.XmlPartManagerBase partManager, out ST_PositivePercentage valValue)
		{
			ReadCT_PositivePercentageElement(partManager, hueMod, out valValue);
		}

		/// <summary>
		/// Always writes hueMod's val.
		/// </summary>
		public static void WriteHueModElement(PartManagers.XmlPartManagerBase partManager, ST_PositivePercentage valValue)
		{
			WriteCT_PositivePercentageElement(partManager, hueMod, valValue);
		}


		/// <summary>
		/// Reads hueOff's val as ST_Angle; a missing val gives a zero angle.
		/// </summary>
		public static void ReadHueOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Angle valValue)
		{
			ReadCT_AngleElement(partManager, hueOff, out valValue);
		}

		/// <summary>
		/// Always writes hueOff's val, zero included.
		/// </summary>
		public static void WriteHueOffElement(PartManagers.XmlPartManagerBase partManager, ST_Angle valValue)
		{
			WriteCT_AngleElement(partManager, hueOff, valValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadInvElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens inv with no attributes.
		/// </summary>
		public static void WriteInvElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(inv, _NamespacePrefix);
		}


		/// <summary>
		/// Reads the latin font through the shared text-font helper.
		/// </summary>
		public static void ReadLatinElement(PartManagers.XmlPartManagerBase partManager, out string typefaceValue, out ST_Panose panoseValue, out sbyte? pitchFamilyValue, out sbyte charsetValue)
		{
			ReadCT_TextFontElement(partManager, latin, out typefaceValue, out panoseValue, out pitchFamilyValue, out charsetValue);
		}

		/// <summary>
		/// Writes latin through the shared helper; only typeface is required.
		/// </summary>
		public static void WriteLatinElement(PartManagers.XmlPartManagerBase partManager, string typefaceValue, ST_Panose panoseValue = null, sbyte? pitchFamilyValue=null, sbyte charsetValue=Default_CT_TextFont_CharsetValue)
		{
			WriteCT_TextFontElement(partManager, latin, typefaceValue, panoseValue, pitchFamilyValue, charsetValue);
		}


		#region ReadLnElement
		/// <summary>
		/// Reads line width, cap, compound type and pen alignment, each into a nullable that stays
		/// null when missing. w goes through ST_LineWidth.Parse; the others go through
		/// ParseAttributeEnumValue with rnd, sng and ctr as second arguments.
		/// </summary>
		public static void ReadLnElement(PartManagers.XmlPartManagerBase partManager, out ST_LineWidth? wValue, out ST_LineCap? capValue, out ST_CompoundLine? cmpdValue, out ST_PenAlignment? algnValue)
		{
			wValue = default(ST_LineWidth?);
			capValue = default(ST_LineCap?);
			cmpdValue = default(ST_CompoundLine?);
			algnValue = default(ST_PenAlignment?);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case w_Attribute:
						wValue = new ST_LineWidth?(ST_LineWidth.Parse(attr.Value));
						break;

					case cap_Attribute:
						capValue = new ST_LineCap?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_LineCap>(attr.Value, ST_LineCap.rnd));
						break;

					case cmpd_Attribute:
						cmpdValue = new ST_CompoundLine?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_CompoundLine>(attr.Value, ST_CompoundLine.sng));
						break;

					case algn_Attribute:
						algnValue = new ST_PenAlignment?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_PenAlignment>(attr.Value, ST_PenAlignment.ctr));
						break;
				}
			}
		}

		/// <summary>
		/// Writes only the attributes whose nullable has a value, in the order w, cap, cmpd, algn.
		/// Unlike WriteBodyPrElement, the parameters are not optional, so callers must pass null
		/// explicitly for anything to leave out.
		/// </summary>
		public static void WriteLnElement(PartManagers.XmlPartManagerBase partManager, ST_LineWidth? wValue, ST_LineCap? capValue, ST_CompoundLine? cmpdValue, ST_PenAlignment? algnValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(ln, _NamespacePrefix);

			string attrValue;
			if (wValue != null)
			{
				// The null case is excluded above, so ToString on the nullable itself returns the
				// underlying ST_LineWidth text.
				attrValue = wValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(w_Attribute, attrValue);
			}

			if (capValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(capValue.Value);
				partManager.XmlWriteManager.WriteAttribute(cap_Attribute, attrValue);
			}

			if (cmpdValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(cmpdValue.Value);
				partManager.XmlWriteManager.WriteAttribute(cmpd_Attribute, attrValue);
			}

			if (algnValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(algnValue.Value);
				partManager.XmlWriteManager.WriteAttribute(algn_Attribute, attrValue);
			}
		}
		#endregion //ReadLnElement


		/// <summary>
		/// Reads lnRef's idx through the style-matrix helper; a missing idx reads as 0.
		/// </summary>
		public static void ReadLnRefElement(PartManagers.XmlPartManagerBase partManager, out uint idxValue)
		{
			ReadCT_StyleMatrixReferenceElement(partManager, lnRef, out idxValue);
		}

		/// <summary>
		/// Always writes lnRef's idx.
		/// </summary>
		public static void WriteLnRefElement(PartManagers.XmlPartManagerBase partManager, uint idxValue)
		{
			WriteCT_StyleMatrixReferenceElement(partManager, lnRef, idxValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadLstStyleElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens lstStyle with no attributes.
		/// </summary>
		public static void WriteLstStyleElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(lstStyle, _NamespacePrefix);
		}


		/// <summary>
		/// Empty DEBUG-only reader for the lt1 colour slot.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadLt1Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens lt1 through the shared colour-slot writer.
		/// </summary>
		public static void WriteLt1Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, lt1);
		}


		/// <summary>
		/// Empty DEBUG-only reader for lt2.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadLt2Element(PartManagers.XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Opens lt2 with no attributes; its colour child is left to the caller.
		/// </summary>
		public static void WriteLt2Element(PartManagers.XmlPartManagerBase partManager)
		{
			WriteCT_ColorElement(partManager, lt2);
		}


		/// <summary>
		/// Reads lum's val through the shared percentage helper.
		/// </summary>
		public static void ReadLumElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, lum, out valValue);
		}

		/// <summary>
		/// Always writes lum's val.
		/// </summary>
		public static void WriteLumElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, lum, valValue);
		}


		/// <summary>
		/// Reads lumMod's val for the document's conformance class.
		/// </summary>
		public static void ReadLumModElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, lumMod, out valValue);
		}

		/// <summary>
		/// Always writes lumMod's val.
		/// </summary>
		public static void WriteLumModElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, lumMod, valValue);
		}


		/// <summary>
		/// Reads lumOff's val as ST_Percentage.
		/// </summary>
		public static void ReadLumOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, lumOff, out valValue);
		}

		/// <summary>
		/// Always writes lumOff's val.
		/// </summary>
		public static void WriteLumOffElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, lumOff, valValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadMajorFontElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens majorFont with no attributes; its font children are written by the caller.
		/// </summary>
		public static void WriteMajorFontElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(majorFont, _NamespacePrefix);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadMinorFontElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens minorFont with no attributes.
		/// </summary>
		public static void WriteMinorFontElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(minorFont, _NamespacePrefix);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadNoFillElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens noFill with no attributes.
		/// </summary>
		public static void WriteNoFillElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(noFill, _NamespacePrefix);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadObjectDefaults(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens objectDefaults with no attributes.
		/// </summary>
		public static void WriteObjectDefaults(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(objectDefaults, _NamespacePrefix);
		}


		/// <summary>
		/// Reads off's x and y; each missing one stays default(ST_Coordinate).
		/// </summary>
		public static void ReadOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Coordinate xValue, out ST_Coordinate yValue)
		{
			ReadCT_Point2DElement(partManager, off, out xValue, out yValue);
		}

		/// <summary>
		/// Writes off with both x and y present.
		/// </summary>
		public static void WriteOffElement(PartManagers.XmlPartManagerBase partManager, ST_Coordinate xValue, ST_Coordinate yValue)
		{
			WriteCT_Point2DElement(partManager, off, xValue, yValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadPElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens the element named by the p constant with no attributes.
		/// </summary>
		public static void WritePElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(p, _NamespacePrefix);
		}


		#region ReadPicLocksElement
		/// <summary>
		/// Eleven lock flags, all false unless present. noCrop appears here, whereas spLocks has
		/// noTextEdit in that position.
		/// </summary>
		public static void ReadPicLocksElement(PartManagers.XmlPartManagerBase partManager, out bool noGrpValue, out bool noSelectValue, out bool noRotValue, out bool noChangeAspectValue, out bool noMoveValue, out bool noResizeValue, out bool noEditPointsValue, out bool noAdjustHandlesValue, out bool noChangeArrowheadsValue, out bool noChangeShapeTypeValue, out bool noCropValue)
		{
			noGrpValue = false;
			noSelectValue = false;
			noRotValue = false;
			noChangeAspectValue = false;
			noMoveValue = false;
			noResizeValue = false;
			noEditPointsValue = false;
			noAdjustHandlesValue = false;
			noChangeArrowheadsValue = false;
			noChangeShapeTypeValue = false;
			noCropValue = false;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case noGrp_Attribute:
						noGrpValue = ST_OnOff.Parse(attr.Value);
						break;

					case noSelect_Attribute:
						noSelectValue = ST_OnOff.Parse(attr.Value);
						break;

					case noRot_Attribute:
						noRotValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeAspect_Attribute:
						noChangeAspectValue = ST_OnOff.Parse(attr.Value);
						break;

					case noMove_Attribute:
						noMoveValue = ST_OnOff.Parse(attr.Value);
						break;

					case noResize_Attribute:
						noResizeValue = ST_OnOff.Parse(attr.Value);
						break;

					case noEditPoints_Attribute:
						noEditPointsValue = ST_OnOff.Parse(attr.Value);
						break;

					case noAdjustHandles_Attribute:
						noAdjustHandlesValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeArrowheads_Attribute:
						noChangeArrowheadsValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeShapeType_Attribute:
						noChangeShapeTypeValue = ST_OnOff.Parse(attr.Value);
						break;

					case noCrop_Attribute:
						noCropValue = ST_OnOff.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Every flag defaults to false and is written only when true, in the same order the reader
		/// lists them.
		/// </summary>
		public static void WritePicLocksElement(PartManagers.XmlPartManagerBase partManager, bool noGrpValue=false, bool noSelectValue=false, bool noRotValue=false, bool noChangeAspectValue=false, bool noMoveValue=false, bool noResizeValue=false, bool noEditPointsValue=false, bool noAdjustHandlesValue=false, bool noChangeArrowheadsValue=false, bool noChangeShapeTypeValue=false, bool noCropValue=false)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(picLocks, _NamespacePrefix);

			string attrValue;
			if (noGrpValue != false)
			{
				attrValue = ST_OnOff.ToString(noGrpValue);
				partManager.XmlWriteManager.WriteAttribute(noGrp_Attribute, attrValue);
			}

			if (noSelectValue != false)
			{
				attrValue = ST_OnOff.ToString(noSelectValue);
				partManager.XmlWriteManager.WriteAttribute(noSelect_Attribute, attrValue);
			}

			if (noRotValue != false)
			{
				attrValue = ST_OnOff.ToString(noRotValue);
				partManager.XmlWriteManager.WriteAttribute(noRot_Attribute, attrValue);
			}

			if (noChangeAspectValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeAspectValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeAspect_Attribute, attrValue);
			}

			if (noMoveValue != false)
			{
				attrValue = ST_OnOff.ToString(noMoveValue);
				partManager.XmlWriteManager.WriteAttribute(noMove_Attribute, attrValue);
			}

			if (noResizeValue != false)
			{
				attrValue = ST_OnOff.ToString(noResizeValue);
				partManager.XmlWriteManager.WriteAttribute(noResize_Attribute, attrValue);
			}

			if (noEditPointsValue != false)
			{
				attrValue = ST_OnOff.ToString(noEditPointsValue);
				partManager.XmlWriteManager.WriteAttribute(noEditPoints_Attribute, attrValue);
			}

			if (noAdjustHandlesValue != false)
			{
				attrValue = ST_OnOff.ToString(noAdjustHandlesValue);
				partManager.XmlWriteManager.WriteAttribute(noAdjustHandles_Attribute, attrValue);
			}

			if (noChangeArrowheadsValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeArrowheadsValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeArrowheads_Attribute, attrValue);
			}

			if (noChangeShapeTypeValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeShapeTypeValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeShapeType_Attribute, attrValue);
			}

			if (noCropValue != false)
			{
				attrValue = ST_OnOff.ToString(noCropValue);
				partManager.XmlWriteManager.WriteAttribute(noCrop_Attribute, attrValue);
			}
		}
		#endregion //ReadPicLocksElement


		#region ReadPPrElement
		/// <summary>
		/// Paragraph properties come back as nullables that are null when missing. Margins, level,
		/// indent and tab size use their types' Parse methods, flags use ST_OnOff.Parse, and algn
		/// and fontAlgn use ParseAttributeEnumValue with l and auto as second arguments.
		/// </summary>
		public static void ReadPPrElement(PartManagers.XmlPartManagerBase partManager, out ST_TextMargin? marLValue, out ST_TextMargin? marRValue, out ST_TextIndentLevelType? lvlValue, out ST_TextIndent? indentValue, out ST_TextAlignType? algnValue, out ST_Coordinate32? defTabSzValue, out bool? rtlValue, out bool? eaLnBrkValue, out ST_TextFontAlignType? fontAlgnValue, out bool? latinLnBrkValue, out bool? hangingPunctValue)
		{
			marLValue = default(ST_TextMargin?);
			marRValue = default(ST_TextMargin?);
			lvlValue = default(ST_TextIndentLevelType?);
			indentValue = default(ST_TextIndent?);
			algnValue = default(ST_TextAlignType?);
			defTabSzValue = default(ST_Coordinate32?);
			rtlValue = default(bool?);
			eaLnBrkValue = default(bool?);
			fontAlgnValue = default(ST_TextFontAlignType?);
			latinLnBrkValue = default(bool?);
			hangingPunctValue = default(bool?);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case marL_Attribute:
						marLValue = new ST_TextMargin?(ST_TextMargin.Parse(attr.Value));
						break;

					case marR_Attribute:
						marRValue = new ST_TextMargin?(ST_TextMargin.Parse(attr.Value));
						break;

					case lvl_Attribute:
						lvlValue = new ST_TextIndentLevelType?(ST_TextIndentLevelType.Parse(attr.Value));
						break;

					case indent_Attribute:
						indentValue = new ST_TextIndent?(ST_TextIndent.Parse(attr.Value));
						break;

					case algn_Attribute:
						algnValue = new ST_TextAlignType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextAlignType>(attr.Value, ST_TextAlignType.l));
						break;

					case defTabSz_Attribute:
						defTabSzValue = new ST_Coordinate32?(ST_Coordinate32.Parse( attr.Value));
						break;

					case rtl_Attribute:
						rtlValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case eaLnBrk_Attribute:
						eaLnBrkValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case fontAlgn_Attribute:
						fontAlgnValue = new ST_TextFontAlignType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextFontAlignType>(attr.Value, ST_TextFontAlignType.auto));
						break;

					case latinLnBrk_Attribute:
						latinLnBrkValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case hangingPunct_Attribute:
						hangingPunctValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;
				}
			}
		}

		/// <summary>
		/// All parameters are optional and null by default. Each attribute is written only when it
		/// has a value, in the order marL, marR, lvl, indent, algn, defTabSz, rtl, eaLnBrk,
		/// fontAlgn, latinLnBrk, hangingPunct.
		/// </summary>
		public static void WritePPrElement(PartManagers.XmlPartManagerBase partManager, ST_TextMargin? marLValue = null, ST_TextMargin? marRValue = null, ST_TextIndentLevelType? lvlValue = null, ST_TextIndent? indentValue = null, ST_TextAlignType? algnValue = null, ST_Coordinate32? defTabSzValue = null, bool? rtlValue = null, bool? eaLnBrkValue = null, ST_TextFontAlignType? fontAlgnValue = null, bool? latinLnBrkValue = null, bool? hangingPunctValue = null)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(pPr, _NamespacePrefix);

			string attrValue;
			if (marLValue != null)
			{
				attrValue = marLValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(marL_Attribute, attrValue);
			}

			if (marRValue != null)
			{
				attrValue = marRValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(marR_Attribute, attrValue);
			}

			if (lvlValue != null)
			{
				attrValue = lvlValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(lvl_Attribute, attrValue);
			}

			if (indentValue != null)
			{
				attrValue = indentValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(indent_Attribute, attrValue);
			}

			if (algnValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(algnValue.Value);
				partManager.XmlWriteManager.WriteAttribute(algn_Attribute, attrValue);
			}

			if (defTabSzValue != null)
			{
				attrValue = defTabSzValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(defTabSz_Attribute, attrValue);
			}

			if (rtlValue != null)
			{
				attrValue = ST_OnOff.ToString(rtlValue.Value);
				partManager.XmlWriteManager.WriteAttribute(rtl_Attribute, attrValue);
			}

			if (eaLnBrkValue != null)
			{
				attrValue = ST_OnOff.ToString(eaLnBrkValue.Value);
				partManager.XmlWriteManager.WriteAttribute(eaLnBrk_Attribute, attrValue);
			}

			if (fontAlgnValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(fontAlgnValue.Value);
				partManager.XmlWriteManager.WriteAttribute(fontAlgn_Attribute, attrValue);
			}

			if (latinLnBrkValue != null)
			{
				attrValue = ST_OnOff.ToString(latinLnBrkValue.Value);
				partManager.XmlWriteManager.WriteAttribute(latinLnBrk_Attribute, attrValue);
			}

			if (hangingPunctValue != null)
			{
				attrValue = ST_OnOff.ToString(hangingPunctValue.Value);
				partManager.XmlWriteManager.WriteAttribute(hangingPunct_Attribute, attrValue);
			}
		}
		#endregion //ReadPPrElement


		#region ReadPrstGeomElement
		/// <summary>
		/// prst starts at ST_ShapeType.line, which is both the result for a missing prst and the
		/// second argument given to ParseAttributeEnumValue.
		/// </summary>
		public static void ReadPrstGeomElement(PartManagers.XmlPartManagerBase partManager, out ST_ShapeType prstValue)
		{
			prstValue = ST_ShapeType.line;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case prst_Attribute:
						prstValue = XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_ShapeType>(attr.Value, prstValue);
						break;
				}
			}
		}

		/// <summary>
		/// prst is always written, line included, so a prstGeom read without prst is written back
		/// with an explicit prst of line.
		/// </summary>
		public static void WritePrstGeomElement(PartManagers.XmlPartManagerBase partManager, ST_ShapeType prstValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(prstGeom, _NamespacePrefix);

			string attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(prstValue);
			partManager.XmlWriteManager.WriteAttribute(prst_Attribute, attrValue);
		}
		#endregion //ReadPrstGeomElement


		/// <summary>
		/// Reads red's val as a conformance-aware percentage.
		/// </summary>
		public static void ReadRedElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, red, out valValue);
		}

		/// <summary>
		/// Always writes red's val.
		/// </summary>
		public static void WriteRedElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, red, valValue);
		}


		/// <summary>
		/// Reads redMod's val through the shared percentage helper.
		/// </summary>
		public static void ReadRedModElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, redMod, out valValue);
		}

		/// <summary>
		/// Always writes redMod's val.
		/// </summary>
		public static void WriteRedModElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, redMod, valValue);
		}


		/// <summary>
		/// Reads redOff's val as ST_Percentage.
		/// </summary>
		public static void ReadRedOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, redOff, out valValue);
		}

		/// <summary>
		/// Always writes redOff's val.
		/// </summary>
		public static void WriteRedOffElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, redOff, valValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadRElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens the element named by the r constant with no attributes.
		/// </summary>
		public static void WriteRElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(r, _NamespacePrefix);
		}


		#region ReadRPrElement
		/// <summary>
		/// Reads run properties. Most attributes are nullables that stay null when missing. dirty,
		/// err, smtClean and smtId are plain values defaulting to true, false, true and 0, and
		/// lang, altLang and bmk are raw strings that are null when missing. baseline is a
		/// percentage parsed for the document's conformance, while sz and spc use their own types'
		/// Parse.
		/// </summary>
		public static void ReadRPrElement(PartManagers.XmlPartManagerBase partManager, out bool? kumimojiValue, out string langValue, out string altLangValue, out ST_TextFontSize? szValue, out bool? bValue, out bool? iValue, out ST_TextUnderlineType? uValue, out ST_TextStrikeType? strikeValue, out int? kernValue, out ST_TextCapsType? capValue, out ST_TextPoint? spcValue, out bool? normalizeHValue, out ST_Percentage? baselineValue, out bool? noProofValue, out bool dirtyValue, out bool errValue, out bool smtCleanValue, out uint smtIdValue, out string bmkValue)
		{
			kumimojiValue = default(bool?);
			langValue = default(string);
			altLangValue = default(string);
			szValue = default(ST_TextFontSize?);
			bValue = default(bool?);
			iValue = default(bool?);
			uValue = default(ST_TextUnderlineType?);
			strikeValue = default(ST_TextStrikeType?);
			kernValue = default(int?);
			capValue = default(ST_TextCapsType?);
			spcValue = default(ST_TextPoint?);
			normalizeHValue = default(bool?);
			baselineValue = default(ST_Percentage?);
			noProofValue = default(bool?);
			// dirty and smtClean default to true, so only an explicit off value changes them.
			dirtyValue = true;
			errValue = false;
			smtCleanValue = true;
			smtIdValue = 0u;
			bmkValue = default(string);

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case kumimoji_Attribute:
						kumimojiValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case lang_Attribute:
						langValue = attr.Value;
						break;

					case altLang_Attribute:
						altLangValue = attr.Value;
						break;

					case sz_Attribute:
						szValue = new ST_TextFontSize?(ST_TextFontSize.Parse(attr.Value));
						break;

					case b_Attribute:
						bValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case i_Attribute:
						iValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case u_Attribute:
						uValue = new ST_TextUnderlineType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextUnderlineType>(attr.Value, ST_TextUnderlineType.none));
						break;

					case strike_Attribute:
						strikeValue = new ST_TextStrikeType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextStrikeType>(attr.Value, ST_TextStrikeType.noStrike));
						break;

					case kern_Attribute:
						// kern goes through int.Parse in the invariant culture; an out-of-range
						// value throws OverflowException.
						kernValue = new int?(int.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture));
						break;

					case cap_Attribute:
						capValue = new ST_TextCapsType?(XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_TextCapsType>(attr.Value, ST_TextCapsType.none));
						break;

					case spc_Attribute:
						spcValue = new ST_TextPoint?(ST_TextPoint.Parse(attr.Value));
						break;

					case normalizeH_Attribute:
						normalizeHValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case baseline_Attribute:
						baselineValue = new ST_Percentage?(ST_Percentage.Parse(attr.Value, partManager.DocumentManager.Conformance));
						break;

					case noProof_Attribute:
						noProofValue = new bool?(ST_OnOff.Parse(attr.Value));
						break;

					case dirty_Attribute:
						dirtyValue = ST_OnOff.Parse(attr.Value);
						break;

					case err_Attribute:
						errValue = ST_OnOff.Parse(attr.Value);
						break;

					case smtClean_Attribute:
						smtCleanValue = ST_OnOff.Parse(attr.Value);
						break;

					case smtId_Attribute:
						// smtId is parsed as uint, so a negative value throws rather than
						// wrapping.
						smtIdValue = uint.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
						break;

					case bmk_Attribute:
						bmkValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// The optional parameters mirror the reader's defaults. Nullables are written only when
		/// set, dirty and smtClean only when false, err only when true, and smtId only when not 0.
		/// lang, altLang and bmk are passed to WriteAttribute on every call. Example: dirtyValue
		/// false writes dirty as the text from ST_OnOff.ToString(false), while the default true
		/// writes nothing.
		/// </summary>
		public static void WriteRPrElement(PartManagers.XmlPartManagerBase partManager, bool? kumimojiValue=null, string langValue = default(string), string altLangValue = default(string), ST_TextFontSize? szValue=null, bool? bValue=null, bool? iValue=null, ST_TextUnderlineType? uValue=null, ST_TextStrikeType? strikeValue=null, int? kernValue=null, ST_TextCapsType? capValue=null, ST_TextPoint? spcValue=null, bool? normalizeHValue=null, ST_Percentage? baselineValue=null, bool? noProofValue=null, bool dirtyValue=true, bool errValue=false, bool smtCleanValue=true, uint smtIdValue=0u, string bmkValue=null)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(rPr, _NamespacePrefix);

			string attrValue;
			if (kumimojiValue != null)
			{
				attrValue = ST_OnOff.ToString(kumimojiValue.Value);
				partManager.XmlWriteManager.WriteAttribute(kumimoji_Attribute, attrValue);
			}

			// lang and altLang are passed to WriteAttribute with no null check, so the default
			// null arguments are left to WriteAttribute.
			attrValue = langValue;
			partManager.XmlWriteManager.WriteAttribute(lang_Attribute, attrValue);

			attrValue = altLangValue;
			partManager.XmlWriteManager.WriteAttribute(altLang_Attribute, attrValue);

			if (szValue != null)
			{
				attrValue = szValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(sz_Attribute, attrValue);
			}

			if (bValue != null)
			{
				attrValue = ST_OnOff.ToString(bValue.Value);
				partManager.XmlWriteManager.WriteAttribute(b_Attribute, attrValue);
			}

			if (iValue != null)
			{
				attrValue = ST_OnOff.ToString(iValue.Value);
				partManager.XmlWriteManager.WriteAttribute(i_Attribute, attrValue);
			}

			if (uValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(uValue.Value);
				partManager.XmlWriteManager.WriteAttribute(u_Attribute, attrValue);
			}

			if (strikeValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(strikeValue.Value);
				partManager.XmlWriteManager.WriteAttribute(strike_Attribute, attrValue);
			}

			if (kernValue != null)
			{
				attrValue = kernValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(kern_Attribute, attrValue);
			}

			if (capValue != null)
			{
				attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(capValue.Value);
				partManager.XmlWriteManager.WriteAttribute(cap_Attribute, attrValue);
			}

			if (spcValue != null)
			{
				attrValue = spcValue.Value.ToString();
				partManager.XmlWriteManager.WriteAttribute(spc_Attribute, attrValue);
			}

			if (normalizeHValue != null)
			{
				attrValue = ST_OnOff.ToString(normalizeHValue.Value);
				partManager.XmlWriteManager.WriteAttribute(normalizeH_Attribute, attrValue);
			}

			if (baselineValue != null)
			{
				// baseline is formatted for the document's conformance class, the same class the
				// reader parses with.
				attrValue = baselineValue.Value.ToString(partManager.DocumentManager.Conformance);
				partManager.XmlWriteManager.WriteAttribute(baseline_Attribute, attrValue);
			}

			if (noProofValue != null)
			{
				attrValue = ST_OnOff.ToString(noProofValue.Value);
				partManager.XmlWriteManager.WriteAttribute(noProof_Attribute, attrValue);
			}

			// true is the read default for dirty, so only false is written.
			if (dirtyValue != true)
			{
				attrValue = ST_OnOff.ToString(dirtyValue);
				partManager.XmlWriteManager.WriteAttribute(dirty_Attribute, attrValue);
			}

			if (errValue != false)
			{
				attrValue = ST_OnOff.ToString(errValue);
				partManager.XmlWriteManager.WriteAttribute(err_Attribute, attrValue);
			}

			if (smtCleanValue != true)
			{
				attrValue = ST_OnOff.ToString(smtCleanValue);
				partManager.XmlWriteManager.WriteAttribute(smtClean_Attribute, attrValue);
			}

			// 0u is the reader's default for a missing smtId, so it is not written.
			if (smtIdValue != 0u)
			{
				attrValue = smtIdValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
				partManager.XmlWriteManager.WriteAttribute(smtId_Attribute, attrValue);
			}

			// bmk comes last and is passed without a null check, like lang and altLang.
			attrValue = bmkValue;
			partManager.XmlWriteManager.WriteAttribute(bmk_Attribute, attrValue);
		}
		#endregion //ReadRPrElement


		/// <summary>
		/// Reads sat's val through the shared percentage helper.
		/// </summary>
		public static void ReadSatElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, sat, out valValue);
		}

		/// <summary>
		/// Always writes sat's val.
		/// </summary>
		public static void WriteSatElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, sat, valValue);
		}


		/// <summary>
		/// Reads satMod's val for the document's conformance class.
		/// </summary>
		public static void ReadSatModElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, satMod, out valValue);
		}

		/// <summary>
		/// Always writes satMod's val.
		/// </summary>
		public static void WriteSatModElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, satMod, valValue);
		}


		/// <summary>
		/// Reads satOff's val as ST_Percentage.
		/// </summary>
		public static void ReadSatOffElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage valValue)
		{
			ReadCT_PercentageElement(partManager, satOff, out valValue);
		}

		/// <summary>
		/// Always writes satOff's val.
		/// </summary>
		public static void WriteSatOffElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage valValue)
		{
			WriteCT_PercentageElement(partManager, satOff, valValue);
		}


		#region ReadSchemeClrElement
		/// <summary>
		/// val starts at ST_SchemeColorVal.bg1, which is both the result for a missing val and the
		/// second argument given to ParseAttributeEnumValue.
		/// </summary>
		public static void ReadSchemeClrElement(PartManagers.XmlPartManagerBase partManager, out ST_SchemeColorVal valValue)
		{
			valValue = ST_SchemeColorVal.bg1;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_SchemeColorVal>(attr.Value, valValue);
						break;
				}
			}
		}

		/// <summary>
		/// val is always written, so a schemeClr read without val is written back with val set to
		/// bg1.
		/// </summary>
		public static void WriteSchemeClrElement(PartManagers.XmlPartManagerBase partManager, ST_SchemeColorVal valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(schemeClr, _NamespacePrefix);

			string attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(valValue);
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, attrValue);
		}
		#endregion //ReadSchemeClrElement


		/// <summary>
		/// Reads shade's val as a positive fixed percentage.
		/// </summary>
		public static void ReadShadeElement(PartManagers.XmlPartManagerBase partManager, out ST_PositiveFixedPercentage valValue)
		{
			ReadCT_PositiveFixedPercentageElement(partManager, shade, out valValue);
		}

		/// <summary>
		/// Always writes shade's val.
		/// </summary>
		public static void WriteShadeElement(PartManagers.XmlPartManagerBase partManager, ST_PositiveFixedPercentage valValue)
		{
			WriteCT_PositiveFixedPercentageElement(partManager, shade, valValue);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadSolidFillElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens solidFill with no attributes; the colour child is written by the caller.
		/// </summary>
		public static void WriteSolidFillElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(solidFill, _NamespacePrefix);
		}


		#region ReadSpLocksElement
		/// <summary>
		/// Same flags as picLocks except that noTextEdit takes the place of noCrop. All default to
		/// false.
		/// </summary>
		public static void ReadSpLocksElement(PartManagers.XmlPartManagerBase partManager, out bool noGrpValue, out bool noSelectValue, out bool noRotValue, out bool noChangeAspectValue, out bool noMoveValue, out bool noResizeValue, out bool noEditPointsValue, out bool noAdjustHandlesValue, out bool noChangeArrowheadsValue, out bool noChangeShapeTypeValue, out bool noTextEditValue)
		{
			noGrpValue = false;
			noSelectValue = false;
			noRotValue = false;
			noChangeAspectValue = false;
			noMoveValue = false;
			noResizeValue = false;
			noEditPointsValue = false;
			noAdjustHandlesValue = false;
			noChangeArrowheadsValue = false;
			noChangeShapeTypeValue = false;
			noTextEditValue = false;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case noGrp_Attribute:
						noGrpValue = ST_OnOff.Parse(attr.Value);
						break;

					case noSelect_Attribute:
						noSelectValue = ST_OnOff.Parse(attr.Value);
						break;

					case noRot_Attribute:
						noRotValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeAspect_Attribute:
						noChangeAspectValue = ST_OnOff.Parse(attr.Value);
						break;

					case noMove_Attribute:
						noMoveValue = ST_OnOff.Parse(attr.Value);
						break;

					case noResize_Attribute:
						noResizeValue = ST_OnOff.Parse(attr.Value);
						break;

					case noEditPoints_Attribute:
						noEditPointsValue = ST_OnOff.Parse(attr.Value);
						break;

					case noAdjustHandles_Attribute:
						noAdjustHandlesValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeArrowheads_Attribute:
						noChangeArrowheadsValue = ST_OnOff.Parse(attr.Value);
						break;

					case noChangeShapeType_Attribute:
						noChangeShapeTypeValue = ST_OnOff.Parse(attr.Value);
						break;

					case noTextEdit_Attribute:
						noTextEditValue = ST_OnOff.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Every flag defaults to false and is written only when true, so an spLocks with nothing
		/// locked carries no attributes.
		/// </summary>
		public static void WriteSpLocksElement(PartManagers.XmlPartManagerBase partManager, bool noGrpValue=false, bool noSelectValue=false, bool noRotValue=false, bool noChangeAspectValue=false, bool noMoveValue=false, bool noResizeValue=false, bool noEditPointsValue=false, bool noAdjustHandlesValue=false, bool noChangeArrowheadsValue=false, bool noChangeShapeTypeValue=false, bool noTextEditValue=false)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(spLocks, _NamespacePrefix);

			string attrValue;
			if (noGrpValue != false)
			{
				attrValue = ST_OnOff.ToString(noGrpValue);
				partManager.XmlWriteManager.WriteAttribute(noGrp_Attribute, attrValue);
			}

			if (noSelectValue != false)
			{
				attrValue = ST_OnOff.ToString(noSelectValue);
				partManager.XmlWriteManager.WriteAttribute(noSelect_Attribute, attrValue);
			}

			if (noRotValue != false)
			{
				attrValue = ST_OnOff.ToString(noRotValue);
				partManager.XmlWriteManager.WriteAttribute(noRot_Attribute, attrValue);
			}

			if (noChangeAspectValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeAspectValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeAspect_Attribute, attrValue);
			}

			if (noMoveValue != false)
			{
				attrValue = ST_OnOff.ToString(noMoveValue);
				partManager.XmlWriteManager.WriteAttribute(noMove_Attribute, attrValue);
			}

			if (noResizeValue != false)
			{
				attrValue = ST_OnOff.ToString(noResizeValue);
				partManager.XmlWriteManager.WriteAttribute(noResize_Attribute, attrValue);
			}

			if (noEditPointsValue != false)
			{
				attrValue = ST_OnOff.ToString(noEditPointsValue);
				partManager.XmlWriteManager.WriteAttribute(noEditPoints_Attribute, attrValue);
			}

			if (noAdjustHandlesValue != false)
			{
				attrValue = ST_OnOff.ToString(noAdjustHandlesValue);
				partManager.XmlWriteManager.WriteAttribute(noAdjustHandles_Attribute, attrValue);
			}

			if (noChangeArrowheadsValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeArrowheadsValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeArrowheads_Attribute, attrValue);
			}

			if (noChangeShapeTypeValue != false)
			{
				attrValue = ST_OnOff.ToString(noChangeShapeTypeValue);
				partManager.XmlWriteManager.WriteAttribute(noChangeShapeType_Attribute, attrValue);
			}

			if (noTextEditValue != false)
			{
				attrValue = ST_OnOff.ToString(noTextEditValue);
				partManager.XmlWriteManager.WriteAttribute(noTextEdit_Attribute, attrValue);
			}
		}
		#endregion //ReadSpLocksElement


		/// <summary>
		/// Crop edges as percentages. Any edge not given reads as zero, and WriteSrcRectElement
		/// leaves zero edges out again.
		/// </summary>
		public static void ReadSrcRectElement(PartManagers.XmlPartManagerBase partManager, out ST_Percentage lValue, out ST_Percentage tValue, out ST_Percentage rValue, out ST_Percentage bValue)
		{
			ReadCT_RelativeRectElement(partManager, srcRect, out lValue, out tValue, out rValue, out bValue);
		}

		/// <summary>
		/// Writes srcRect with only its nonzero edges.
		/// </summary>
		public static void WriteSrcRectElement(PartManagers.XmlPartManagerBase partManager, ST_Percentage lValue, ST_Percentage tValue, ST_Percentage rValue, ST_Percentage bValue)
		{
			WriteCT_RelativeRectElement(partManager, srcRect, lValue, tValue, rValue, bValue);
		}


		#region ReadSrgbClrElement
		/// <summary>
		/// val starts at ST_HexColorRGB.Empty and is replaced by ST_HexColorRGB.Parse when present.
		/// Parse exceptions reach the caller.
		/// </summary>
		public static void ReadSrgbClrElement(PartManagers.XmlPartManagerBase partManager, out ST_HexColorRGB valValue)
		{
			valValue = ST_HexColorRGB.Empty;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = ST_HexColorRGB.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// val is always written from ST_HexColorRGB's ToString, Empty included.
		/// </summary>
		public static void WriteSrgbClrElement(PartManagers.XmlPartManagerBase partManager, ST_HexColorRGB valValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(srgbClr, _NamespacePrefix);

			string attrValue = valValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, attrValue);
		}
		#endregion //ReadSrgbClrElement


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadStretchElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens stretch with no attributes; fillRect is written inside it by the caller.
		/// </summary>
		public static void WriteStretchElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(stretch, _NamespacePrefix);
		}


		#region ReadSysClrElement
		/// <summary>
		/// val defaults to activeBorder, which is also the second argument given to
		/// ParseAttributeEnumValue. lastClr defaults to ST_HexColorRGB.Empty and goes through
		/// ST_HexColorRGB.Parse when present.
		/// </summary>
		public static void ReadSysClrElement(PartManagers.XmlPartManagerBase partManager, out ST_SystemColorVal valValue, out ST_HexColorRGB lastClrValue)
		{
			valValue = ST_SystemColorVal.activeBorder;
			lastClrValue = ST_HexColorRGB.Empty;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case val_Attribute:
						valValue = XmlNamespaceDefinitionBase.ParseAttributeEnumValue<ST_SystemColorVal>(attr.Value, valValue);
						break;

					case lastClr_Attribute:
						lastClrValue = ST_HexColorRGB.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// val and lastClr are both written on every call. lastClr is formatted by ST_HexColorRGB's
		/// ToString even when it is Empty.
		/// </summary>
		public static void WriteSysClrElement(PartManagers.XmlPartManagerBase partManager, ST_SystemColorVal valValue, ST_HexColorRGB lastClrValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(sysClr, _NamespacePrefix);

			string attrValue = XmlNamespaceDefinitionBase.GetEnumAttributeString(valValue);
			partManager.XmlWriteManager.WriteAttribute(val_Attribute, attrValue);

			attrValue = lastClrValue.ToString();
			partManager.XmlWriteManager.WriteAttribute(lastClr_Attribute, attrValue);
		}
		#endregion //ReadSysClrElement


		/// <summary>
		/// Reads tailEnd's type, w and len into nullables that stay null when missing.
		/// </summary>
		public static void ReadTailEndElement(PartManagers.XmlPartManagerBase partManager, out ST_LineEndType? typeValue, out ST_LineEndWidth? wValue, out ST_LineEndLength? lenValue)
		{
			ReadCT_LineEndPropertiesElement(partManager, tailEnd, out typeValue, out wValue, out lenValue);
		}

		/// <summary>
		/// Writes tailEnd with only the attributes that have values.
		/// </summary>
		public static void WriteTailEndElement(PartManagers.XmlPartManagerBase partManager, ST_LineEndType? typeValue, ST_LineEndWidth? wValue, ST_LineEndLength? lenValue)
		{
			WriteCT_LineEndPropertiesElement(partManager, tailEnd, typeValue, wValue, lenValue);
		}


		/// <summary>
		/// Unlike the other readers, this returns the element's text content, not attributes,
		/// through ReadXmlStringElement with PreserveSpaceMode.HonorBoth.
		/// </summary>
		public static void ReadTElement(PartManagers.XmlPartManagerBase partManager, out string value)
		{
			XmlNamespaceDefinitionBase.PreserveSpaceMode preserveSpaceMode = XmlNamespaceDefinitionBase.PreserveSpaceMode.HonorBoth;
			XmlNamespaceDefinitionBase.ReadXmlStringElement(partManager, t, out value, preserveSpaceMode);
		}

		/// <summary>
		/// Uses the same HonorBoth mode as ReadTElement, so whitespace is handled the same way on
		/// both sides. The null argument is passed through to WriteXmlStringElement unchanged.
		/// </summary>
		public static void WriteTElement(PartManagers.XmlPartManagerBase partManager, string value)
		{
			XmlNamespaceDefinitionBase.PreserveSpaceMode preserveSpaceMode = XmlNamespaceDefinitionBase.PreserveSpaceMode.HonorBoth;
			XmlNamespaceDefinitionBase.WriteXmlStringElement(partManager, t, _NamespacePrefix, value, null, preserveSpaceMode);
		}


		#region ReadThemeElement
		/// <summary>
		/// Reads the theme's name; a missing name reads as null.
		/// </summary>
		public static void ReadThemeElement(PartManagers.XmlPartManagerBase partManager, out string nameValue)
		{
			nameValue = null;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case name_Attribute:
						nameValue = attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// Writes name, then declares the IGOfficeExtensions namespace on the theme element with
		/// the flag set to true. The declaration must come while the start tag is still open,
		/// before any child is written, because namespace declarations are attributes of the
		/// element.
		/// </summary>
		public static void WriteThemeElement(PartManagers.XmlPartManagerBase partManager, string nameValue)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(theme, _NamespacePrefix);

			string attrValue = nameValue;
			partManager.XmlWriteManager.WriteAttribute(name_Attribute, attrValue);

			partManager.XmlWriteManager.WriteNamespaceDeclaration(IGOfficeExtensions.Instance, true);
		}
		#endregion //ReadThemeElement


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadThemeElementsElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens themeElements with no attributes; the scheme children are written by the caller.
		/// </summary>
		public static void WriteThemeElementsElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(themeElements, _NamespacePrefix);
		}


		/// <summary>
		/// Returns nothing; called only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadThemeManagerElement(PartManagers.XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
			}
		}

		/// <summary>
		/// Opens themeManager with no attributes.
		/// </summary>
		public static void WriteThemeManagerElement(PartManagers.XmlPartManagerBase partManager)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(themeManager, _NamespacePrefix);
		}


		/// <summary>
		/// Reads tint's val as a positive fixed percentage for the document's conformance class.
		/// </summary>
		public static void ReadTintElement(PartManagers.XmlPartManagerBase partManager, out ST_PositiveFixedPercentage valValue)
		{
			ReadCT_PositiveFixedPercentageElement(partManager, tint, out valValue);
		}

		/// <summary>
		/// Always writes tint's val.
		/// </summary>
		public static void WriteTintElement(PartManagers.XmlPartManagerBase partManager, ST_PositiveFixedPercentage valValue)
		{
			WriteCT_PositiveFixedPercentageElement(partManager, tint, valValue);
		}


		#region ReadXfrmElement
		/// <summary>
		/// rot starts at (ST_Angle)0f and both flips at false, and each is replaced only when its
		/// attribute is present. Only attributes are read; the offset and extent have their own
		/// methods, ReadOffElement and ReadExtElement.
		/// </summary>
		public static void ReadXfrmElement(PartManagers.XmlPartManagerBase partManager, out ST_Angle rotValue, out bool flipHValue, out bool flipVValue)
		{
			rotValue = (ST_Angle)0f;
			flipHValue = false;
			flipVValue = false;

			foreach (AttributeValue attr in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo attrNameInfo = attr.AttributeName;
				switch (attrNameInfo.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case rot_Attribute:
						rotValue = ST_Angle.Parse(attr.Value);
						break;

					case flipH_Attribute:
						flipHValue = ST_OnOff.Parse(attr.Value);
						break;

					case flipV_Attribute:
						flipVValue = ST_OnOff.Parse(attr.Value);
						break;
				}
			}
		}

		/// <summary>
		/// All parameters are optional. rot is written only when it differs from (ST_Angle)0f and
		/// each flip only when true, so WriteXfrmElement(partManager) opens an xfrm with no
		/// attributes and a zero rotation reads back as zero.
		/// </summary>
		public static void WriteXfrmElement(PartManagers.XmlPartManagerBase partManager, ST_Angle rotValue = default(ST_Angle), bool flipHValue = false, bool flipVValue = false)
		{
			XmlWriteManager xmlWriteManager = partManager.XmlWriteManager;
			xmlWriteManager.WriteStartElement(xfrm, _NamespacePrefix);

			string attrValue;
			if (rotValue != (ST_Angle)0f)
			{
				attrValue = rotValue.ToString();
				partManager.XmlWriteManager.WriteAttribute(rot_Attribute, attrValue);
			}

			if (flipHValue != false)
			{
				attrValue = ST_OnOff.ToString(flipHValue);
				partManager.XmlWriteManager.WriteAttribute(flipH_Attribute, attrValue);
			}

			if (flipVValue != false)
			{
				attrValue = ST_OnOff.ToString(flipVValue);
				partManager.XmlWriteManager.WriteAttribute(flipV_Attribute, attrValue);
			}
		}
		#endregion //ReadXfrmElement

	}
}
