/*
 * Converts drawing elements to and from XML for one drawing namespace. Each Read method walks the
 * attributes of the element the reader is on and returns typed values through out parameters. Each
 * Write method opens the matching element and writes only the attributes that differ from the
 * reader's defaults, so reading the output back gives the values that went in. Derived classes
 * supply the strict and transitional namespace strings. The constructor combines the strict one
 * with each local name to form the element keys, and GetNamespaceUri picks the namespace to emit
 * by conformance class.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// After the constructor runs, no field changes: the element keys are readonly, and every
	/// method works only on the part manager passed to it. One instance can therefore be used for
	/// any number of parts, one call at a time.
	/// </summary>
	internal abstract class DrawingNamespaceDefinitionBase : XmlNamespaceDefinitionBase
	{
		#region Namespace Properties

		/// <summary>
		/// The base constructor reads this property before the derived constructor body has run. An
		/// override must return its string without depending on anything that the derived
		/// constructor body assigns.
		/// </summary>
		protected abstract string NamespaceStrict { get; }

		/// <summary>
		/// Only GetNamespaceUri reads this property; no element key is built from it, so
		/// transitional documents still use keys formed from the strict namespace.
		/// </summary>
		protected abstract string NamespaceTransitional { get; }

		#endregion Namespace Properties

		#region Element Name Properties

		/// <summary>
		/// Each key below is the strict namespace, a slash and the element's local name. For
		/// example, blipFill holds NamespaceStrict followed by /blipFill. The Write methods pass
		/// these keys to WriteStartElement, and the cNvPr, stCxn and endCxn methods hand their key
		/// on to shared helpers.
		/// </summary>
		public readonly string blipFill;

		public readonly string cNvCxnSpPr;
		
		public readonly string cNvGraphicFramePr;

		public readonly string cNvGrpSpPr;

		public readonly string cNvPicPr;

		public readonly string cNvPr;

		public readonly string cNvSpPr;

		public readonly string cxnSp;

		public readonly string cxnSpLocks;

		public readonly string endCxn;

		public readonly string graphicFrame;

		public readonly string grpSp;

		public readonly string grpSpLocks;

		public readonly string grpSpPr;
		
		public readonly string nvCxnSpPr;
		
		public readonly string nvGraphicFramePr;

		public readonly string nvGrpSpPr;

		public readonly string nvPicPr;

		public readonly string nvSpPr;

		public readonly string pic;

		public readonly string sp;

		public readonly string spPr;

		public readonly string stCxn;

		public readonly string style;

		public readonly string txBody;

		public readonly string xfrm;

		#endregion Element Name Properties

		#region Attribute Name Constants

		/// <summary>
		/// Attribute local names carry no namespace. While reading, they are compared with what
		/// GetStrictQualifiedName returns for each attribute. While writing, they go to
		/// WriteAttribute unchanged, so one set serves every derived namespace.
		/// </summary>
		private const string bwMode_Attribute = "bwMode";

		private const string dpi_Attribute = "dpi";

		private const string flipH_Attribute = "flipH";

		private const string flipV_Attribute = "flipV";

		private const string fLocksText_Attribute = "fLocksText";

		private const string fPublished_Attribute = "fPublished";

		/// <summary>
		/// id and idx are used only by the connection helpers shared by stCxn and endCxn.
		/// </summary>
		private const string id_Attribute = "id";

		private const string idx_Attribute = "idx";
		
		/// <summary>
		/// macro and fPublished are shared by the cxnSp, graphicFrame, pic and sp readers and
		/// writers, each of which handles them the same way apart from the default value of macro.
		/// </summary>
		private const string macro_Attribute = "macro";

		private const string noAdjustHandles_Attribute = "noAdjustHandles";

		private const string noChangeArrowheads_Attribute = "noChangeArrowheads";

		private const string noChangeAspect_Attribute = "noChangeAspect";

		private const string noChangeShapeType_Attribute = "noChangeShapeType";

		private const string noEditPoints_Attribute = "noEditPoints";

		private const string noGrp_Attribute = "noGrp";

		private const string noMove_Attribute = "noMove";

		private const string noResize_Attribute = "noResize";

		private const string noRot_Attribute = "noRot";

		private const string noSelect_Attribute = "noSelect";

		private const string noUngrp_Attribute = "noUngrp";

		private const string preferRelativeResize_Attribute = "preferRelativeResize";

		private const string rot_Attribute = "rot";

		private const string rotWithShape_Attribute = "rotWithShape";

		private const string textlink_Attribute = "textlink";

		private const string txBox_Attribute = "txBox";

		#endregion //Attribute Name Constants

		#region Constructor

		/// <summary>
		/// Builds every element key once, from NamespaceStrict, so the fields never change after
		/// construction. Because the abstract property is called here, it must already be usable
		/// when the base constructor runs.
		/// </summary>
		protected DrawingNamespaceDefinitionBase()
			: base()
		{
			// With NamespaceStrict set to a string S, this line stores S/blipFill. Every line
			// below follows the same pattern, so adding an element means adding a field and one
			// line here.
			this.blipFill = this.NamespaceStrict + "/blipFill";
			this.cNvCxnSpPr = this.NamespaceStrict + "/cNvCxnSpPr";
			this.cNvGraphicFramePr = this.NamespaceStrict + "/cNvGraphicFramePr";
			this.cNvGrpSpPr = this.NamespaceStrict + "/cNvGrpSpPr";
			this.cNvPicPr = this.NamespaceStrict + "/cNvPicPr";
			this.cNvPr = this.NamespaceStrict + "/cNvPr";
			this.cNvSpPr = this.NamespaceStrict + "/cNvSpPr";
			this.cxnSp = this.NamespaceStrict + "/cxnSp";
			this.cxnSpLocks = this.NamespaceStrict + "/cxnSpLocks";
			this.endCxn = this.NamespaceStrict + "/endCxn";
			this.graphicFrame = this.NamespaceStrict + "/graphicFrame";
			this.grpSp = this.NamespaceStrict + "/grpSp";
			this.grpSpLocks = this.NamespaceStrict + "/grpSpLocks";
			this.grpSpPr = this.NamespaceStrict + "/grpSpPr";
			this.nvCxnSpPr = this.NamespaceStrict + "/nvCxnSpPr";
			this.nvGraphicFramePr = this.NamespaceStrict + "/nvGraphicFramePr";
			this.nvGrpSpPr = this.NamespaceStrict + "/nvGrpSpPr";
			this.nvPicPr = this.NamespaceStrict + "/nvPicPr";
			this.nvSpPr = this.NamespaceStrict + "/nvSpPr";
			this.pic = this.NamespaceStrict + "/pic";
			this.sp = this.NamespaceStrict + "/sp";
			this.spPr = this.NamespaceStrict + "/spPr";
			this.stCxn = this.NamespaceStrict + "/stCxn";
			this.style = this.NamespaceStrict + "/style";
			this.txBody = this.NamespaceStrict + "/txBody";
			this.xfrm = this.NamespaceStrict + "/xfrm";
		}

		#endregion //Constructor

		#region Base class overrides

		#region GetNamespaceUri

		/// <summary>
		/// Sealed, so every drawing namespace resolves conformance the same way: each conformance
		/// class maps to one of the two abstract properties.
		/// </summary>
		public sealed override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional: return this.NamespaceTransitional;

				case ST_ConformanceClass.strict: return this.NamespaceStrict;

				// Any other conformance value trips the assertion in debug builds. In release
				// builds it falls back to the transitional namespace instead of throwing.
				default:
					Debug.Assert(false);
					return this.NamespaceTransitional;
			}
		}

		#endregion //GetNamespaceUri

		#endregion //Base class overrides

		#region Methods

		/// <summary>
		/// Shared reader for stCxn and endCxn, which carry the same two attributes. Both outputs
		/// start at 0, the value the writer omits, so a missing attribute and a written 0 read back
		/// the same.
		/// </summary>
		private void ReadCT_ConnectionElement(XmlPartManagerBase partManager, string elementName, out uint idValue, out uint idxValue)
		{
			idValue = 0;
			idxValue = 0;

			// Each attribute is visited once and switched on its strict name. Names that no case
			// matches fall through and are ignored, so extra attributes never fail the read.
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case id_Attribute:
						// Parsed with the invariant culture so the result does not depend on the
						// machine's locale. The text 7 gives 7; a negative number, anything above
						// 4294967295 or non-digit text makes uint.Parse throw and ends the read.
						idValue = uint.Parse(attValue.Value, CultureInfo.InvariantCulture);
						break;

					case idx_Attribute:
						idxValue = uint.Parse(attValue.Value, CultureInfo.InvariantCulture);
						break;
				}
			}
		}

		/// <summary>
		/// Opens the connection element and writes id and idx only when they are non-zero. With id
		/// 5 and idx 0, only id="5" is written, and the reader restores idx as 0 from its default.
		/// No end tag is written here; the caller closes the element.
		/// </summary>
		private void WriteCT_ConnectionElement(XmlPartManagerBase partManager, string elementName, uint idValue = 0, uint idxValue = 0)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(elementName, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			// write the id attribute
			//
			if (idValue != 0)
			{
				// Formatted with the invariant culture to match the invariant parsing on the read
				// side.
				string idValue_strValue = idValue.ToString(CultureInfo.InvariantCulture);

				partManager.XmlWriteManager.WriteAttribute(id_Attribute, idValue_strValue);
			}

			// write the idx attribute
			//
			if (idxValue != 0)
			{
				string idxValue_strValue = idxValue.ToString(CultureInfo.InvariantCulture);

				partManager.XmlWriteManager.WriteAttribute(idx_Attribute, idxValue_strValue);
			}

			#endregion Attributes that are before a child element
		}

		#region blipFill

		/// <summary>
		/// Nullable outputs keep a missing attribute (null) apart from any parsed value. The lock
		/// readers, by contrast, fold a missing attribute into false.
		/// </summary>
		public void ReadBlipFillElement(XmlPartManagerBase partManager, out uint? dpiValue, out bool? rotWithShapeValue)
		{
			dpiValue = null;
			rotWithShapeValue = null;

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case dpi_Attribute:
						// Uses the same invariant uint parsing as the connection ids: the text 96
						// gives 96, and malformed or out-of-range text throws.
						dpiValue = uint.Parse(attValue.Value, CultureInfo.InvariantCulture);
						break;

					case rotWithShape_Attribute:
						// rotWithShape is parsed with ST_OnOff, like every on/off flag in this
						// class.
						rotWithShapeValue = ST_OnOff.Parse(attValue.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Each attribute is written only when its nullable has a value. Passing in exactly what
		/// ReadBlipFillElement returned therefore reproduces the same set of attributes.
		/// </summary>
		public void WriteBlipFillElement(XmlPartManagerBase partManager, uint? dpiValue, bool? rotWithShapeValue)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.blipFill, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			if (dpiValue.HasValue)
			{
				string attStrValue = dpiValue.Value.ToString(CultureInfo.InvariantCulture);

				partManager.XmlWriteManager.WriteAttribute(dpi_Attribute, attStrValue);
			}

			if (rotWithShapeValue.HasValue)
			{
				string attStrValue = ST_OnOff.ToString(rotWithShapeValue.Value);

				partManager.XmlWriteManager.WriteAttribute(rotWithShape_Attribute, attStrValue);
			}

			#endregion Attributes that are before a child element
		}

		#endregion //blipFill

		#region cNvCxnSpPr

		/// <summary>
		/// The Conditional attribute makes the compiler drop every call to this method from builds
		/// without DEBUG defined. Release behavior must not depend on anything this method does,
		/// and it returns no values.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadCNvCxnSpPrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		/// <summary>
		/// The element has no attributes to write. This method only opens it; the caller writes any
		/// children and the end tag.
		/// </summary>
		public void WriteCNvCxnSpPrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cNvCxnSpPr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //cNvCxnSpPr

		#region cNvGraphicFramePr

		/// <summary>
		/// DEBUG-only, as with ReadCNvCxnSpPrElement: calls are removed when DEBUG is not defined.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadCNvGraphicFramePrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		/// <summary>
		/// Only opens the element; attributes, children and the end tag are left to the caller.
		/// </summary>
		public void WriteCNvGraphicFramePrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cNvGraphicFramePr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //cNvGraphicFramePr

		#region cNvGrpSpPr

		/// <summary>
		/// DEBUG-only, as with the other attribute-free readers.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadCNvGrpSpPrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteCNvGrpSpPrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cNvGrpSpPr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //cNvGrpSpPr

		#region cNvPicPr

		public void ReadCNvPicPrElement(XmlPartManagerBase partManager, out bool preferRelativeResizeValue)
		{
			// preferRelativeResize starts as true, so an element without the attribute reads as
			// true; only an explicit attribute can change it.
			preferRelativeResizeValue = true; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case preferRelativeResize_Attribute: preferRelativeResizeValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Mirrors the reader's default: true is omitted and only false is written. Either value
		/// reads back unchanged, because a missing attribute yields true.
		/// </summary>
		public void WriteCNvPicPrElement(XmlPartManagerBase partManager, bool preferRelativeResizeValue = true)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cNvPicPr, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			#region preferRelativeResize

			if (preferRelativeResizeValue != true)
			{
				string attStrValue = ST_OnOff.ToString(preferRelativeResizeValue);

				partManager.XmlWriteManager.WriteAttribute(preferRelativeResize_Attribute, attStrValue);
			}

			#endregion //preferRelativeResize

			#endregion Attributes that are before a child element
		}

		#endregion //cNvPicPr

		#region cNvPr

		/// <summary>
		/// Delegates to DrawingMLMain's shared non-visual properties reader and passes this
		/// namespace's cNvPr key, so one parser serves the cNvPr element of every drawing
		/// namespace.
		/// </summary>
		public void ReadCNvPrElement(XmlPartManagerBase partManager, out ST_DrawingElementId idValue, out string nameValue, out string descrValue, out bool hiddenValue, out string titleValue)
		{
			DrawingMLMain.ReadCT_NonVisualDrawingPropsElement(partManager, this.cNvPr, out idValue, out nameValue, out descrValue, out hiddenValue, out titleValue);
		}

		/// <summary>
		/// The optional parameters default to null, false and null, so callers can pass only id and
		/// name. Both values go straight to the shared writer together with this namespace's cNvPr
		/// key.
		/// </summary>
		public void WriteCNvPrElement(XmlPartManagerBase partManager, ST_DrawingElementId idValue, string nameValue, string descrValue = null, bool hiddenValue = false, string titleValue = null)
		{
			DrawingMLMain.WriteCT_NonVisualDrawingPropsElement(partManager, this.cNvPr, idValue, nameValue, descrValue, hiddenValue, titleValue);
		}

		#endregion //cNvPr

		#region cNvSpPr

		public void ReadCNvSpPrElement(XmlPartManagerBase partManager, out bool txBoxValue)
		{
			// txBox starts false; only an attribute on the element can set it to true.
			txBoxValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case txBox_Attribute: txBoxValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Only a true txBox is written. A false value is omitted and reads back as false through
		/// the reader's default.
		/// </summary>
		public void WriteCNvSpPrElement(XmlPartManagerBase partManager, bool txBoxValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cNvSpPr, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			#region txBox

			if (txBoxValue != false)
			{
				string attStrValue = ST_OnOff.ToString(txBoxValue);

				partManager.XmlWriteManager.WriteAttribute(txBox_Attribute, attStrValue);
			}

			#endregion //txBox

			#endregion Attributes that are before a child element
		}

		#endregion //cNvSpPr

		#region cxnSp

		public void ReadCxnSpElement(XmlPartManagerBase partManager, out string macroValue, out bool fPublishedValue)
		{
			// A missing macro stays null here and in the graphicFrame and sp readers;
			// ReadPicElement uses a different default.
			macroValue = null; // default
			fPublishedValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case macro_Attribute: macroValue = attValue.Value; break;

					// fPublished defaults to false, and the writers emit it only when it is true.
					case fPublished_Attribute: fPublishedValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Opens the cxnSp element. Its attributes must be written here, before the caller adds any
		/// children.
		/// </summary>
		public void WriteCxnSpElement(XmlPartManagerBase partManager, string macroValue = null, bool fPublishedValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cxnSp, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			// macro is passed to the writer on every call, whatever its value, unlike fPublished
			// below, which is written only when true.
			partManager.XmlWriteManager.WriteAttribute(macro_Attribute, macroValue);

			if (fPublishedValue)
			{
				string attStrValue = ST_OnOff.ToString(fPublishedValue);

				partManager.XmlWriteManager.WriteAttribute(fPublished_Attribute, attStrValue);
			}
			#endregion Attributes that are before a child element
		}

		#endregion //cxnSp

		#region cxnSpLocks

		public void ReadCxnSpLocksElement(XmlPartManagerBase partManager, out bool noGrpValue, out bool noSelectValue, out bool noRotValue, out bool noChangeAspectValue, out bool noMoveValue, out bool noResizeValue, out bool noEditPointsValue, out bool noAdjustHandlesValue, out bool noChangeArrowheadsValue, out bool noChangeShapeTypeValue)
		{
			// All ten lock flags start false. Only an attribute present on the element can set a
			// flag, and the order in which the attributes appear does not matter because each is
			// matched on its own.
			noGrpValue = false; // default
			noSelectValue = false; // default
			noRotValue = false; // default
			noChangeAspectValue = false; // default
			noMoveValue = false; // default
			noResizeValue = false; // default
			noEditPointsValue = false; // default
			noAdjustHandlesValue = false; // default
			noChangeArrowheadsValue = false; // default
			noChangeShapeTypeValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case noGrp_Attribute: noGrpValue = ST_OnOff.Parse(attValue.Value); break;

					case noSelect_Attribute: noSelectValue = ST_OnOff.Parse(attValue.Value); break;

					case noRot_Attribute: noRotValue = ST_OnOff.Parse(attValue.Value); break;

					case noChangeAspect_Attribute: noChangeAspectValue = ST_OnOff.Parse(attValue.Value); break;

					case noMove_Attribute: noMoveValue = ST_OnOff.Parse(attValue.Value); break;

					case noResize_Attribute: noResizeValue = ST_OnOff.Parse(attValue.Value); break;

					case noEditPoints_Attribute: noEditPointsValue = ST_OnOff.Parse(attValue.Value); break;

					case noAdjustHandles_Attribute: noAdjustHandlesValue = ST_OnOff.Parse(attValue.Value); break;

					case noChangeArrowheads_Attribute: noChangeArrowheadsValue = ST_OnOff.Parse(attValue.Value); break;

					case noChangeShapeType_Attribute: noChangeShapeTypeValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Writes each true flag in a fixed order (noGrp, noSelect, noRot, noChangeAspect, noMove,
		/// noResize, noEditPoints, noAdjustHandles, noChangeArrowheads, noChangeShapeType) and
		/// omits false ones. For example, noMove true with every other flag false produces a single
		/// noMove attribute.
		/// </summary>
		public void WriteCxnSpLocksElement(XmlPartManagerBase partManager, bool noGrpValue = false, bool noSelectValue = false, bool noRotValue = false, bool noChangeAspectValue = false, bool noMoveValue = false, bool noResizeValue = false, bool noEditPointsValue = false, bool noAdjustHandlesValue = false, bool noChangeArrowheadsValue = false, bool noChangeShapeTypeValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.cxnSpLocks, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			#region noGrp

			// Each block below follows the same rule: a flag equal to the reader's default of
			// false is skipped, so the output contains only the locks that are in force.
			if (noGrpValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noGrpValue);

				partManager.XmlWriteManager.WriteAttribute(noGrp_Attribute, attStrValue);
			}

			#endregion //noGrp

			#region noSelect

			if (noSelectValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noSelectValue);

				partManager.XmlWriteManager.WriteAttribute(noSelect_Attribute, attStrValue);
			}

			#endregion //noSelect

			#region noRot

			if (noRotValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noRotValue);

				partManager.XmlWriteManager.WriteAttribute(noRot_Attribute, attStrValue);
			}

			#endregion //noRot

			#region noChangeAspect

			if (noChangeAspectValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noChangeAspectValue);

				partManager.XmlWriteManager.WriteAttribute(noChangeAspect_Attribute, attStrValue);
			}

			#endregion //noChangeAspect

			#region noMove

			// A false noMove is omitted, and reading it back yields false through the default.
			if (noMoveValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noMoveValue);

				partManager.XmlWriteManager.WriteAttribute(noMove_Attribute, attStrValue);
			}

			#endregion //noMove

			#region noResize

			if (noResizeValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noResizeValue);

				partManager.XmlWriteManager.WriteAttribute(noResize_Attribute, attStrValue);
			}

			#endregion //noResize

			#region noEditPoints

			if (noEditPointsValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noEditPointsValue);

				partManager.XmlWriteManager.WriteAttribute(noEditPoints_Attribute, attStrValue);
			}

			#endregion //noEditPoints

			#region noAdjustHandles

			if (noAdjustHandlesValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noAdjustHandlesValue);

				partManager.XmlWriteManager.WriteAttribute(noAdjustHandles_Attribute, attStrValue);
			}

			#endregion //noAdjustHandles

			#region noChangeArrowheads

			if (noChangeArrowheadsValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noChangeArrowheadsValue);

				partManager.XmlWriteManager.WriteAttribute(noChangeArrowheads_Attribute, attStrValue);
			}

			#endregion //noChangeArrowheads

			#region noChangeShapeType

			// The last flag written; attribute order in the output follows the order of these
			// blocks, not the order of the parameters passed by name.
			if (noChangeShapeTypeValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noChangeShapeTypeValue);

				partManager.XmlWriteManager.WriteAttribute(noChangeShapeType_Attribute, attStrValue);
			}

			#endregion //noChangeShapeType

			#endregion //Attributes that are before a child element
		}

		#endregion //cxnSpLocks

		#region endCxn

		/// <summary>
		/// Shares ReadCT_ConnectionElement with ReadStCxnElement and differs only in the element
		/// key passed. A change to the shared helper affects both ends of a connector.
		/// </summary>
		public void ReadEndCxnElement(XmlPartManagerBase partManager, out uint idValue, out uint idxValue)
		{
			this.ReadCT_ConnectionElement(partManager, this.endCxn, out idValue, out idxValue);
		}

		/// <summary>
		/// Zero for id or idx means the attribute is left out, as in the shared writer.
		/// </summary>
		public void WriteEndCxnElement(XmlPartManagerBase partManager, uint idValue = 0, uint idxValue = 0)
		{
			this.WriteCT_ConnectionElement(partManager, this.endCxn, idValue, idxValue);
		}

		#endregion //endCxn

		#region graphicFrame

		/// <summary>
		/// Parses macro and fPublished exactly as ReadCxnSpElement does; a missing macro stays
		/// null.
		/// </summary>
		public void ReadGraphicFrameElement(XmlPartManagerBase partManager, out string macroValue, out bool fPublishedValue)
		{
			macroValue = null; // default
			fPublishedValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case macro_Attribute: macroValue = attValue.Value; break;

					case fPublished_Attribute: fPublishedValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Same attribute handling as WriteCxnSpElement: macro is always passed to the writer, and
		/// fPublished is written only when true.
		/// </summary>
		public void WriteGraphicFrameElement(XmlPartManagerBase partManager, string macroValue = null, bool fPublishedValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.graphicFrame, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			partManager.XmlWriteManager.WriteAttribute(macro_Attribute, macroValue);

			if (fPublishedValue)
			{
				string attStrValue = ST_OnOff.ToString(fPublishedValue);

				partManager.XmlWriteManager.WriteAttribute(fPublished_Attribute, attStrValue);
			}
			#endregion Attributes that are before a child element
		}

		#endregion //graphicFrame

		#region grpSp

		/// <summary>
		/// DEBUG-only; calls are removed from builds without DEBUG defined.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadGrpSpElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		/// <summary>
		/// Only opens the group element; its children and end tag are written by the caller.
		/// </summary>
		public void WriteGrpSpElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.grpSp, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //grpSp

		#region grpSpLocks

		public void ReadGrpSpLocksElement(XmlPartManagerBase partManager, out bool noGrpValue, out bool noUngrpValue, out bool noSelectValue, out bool noRotValue, out bool noChangeAspectValue, out bool noMoveValue, out bool noResizeValue)
		{
			// The group lock flags add noUngrp and drop the shape-editing flags found in
			// cxnSpLocks; all start false and change only through attributes that are present.
			noGrpValue = false; // default
			noUngrpValue = false; // default
			noSelectValue = false; // default
			noRotValue = false; // default
			noChangeAspectValue = false; // default
			noMoveValue = false; // default
			noResizeValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case noGrp_Attribute: noGrpValue = ST_OnOff.Parse(attValue.Value); break;

					case noUngrp_Attribute: noUngrpValue = ST_OnOff.Parse(attValue.Value); break;

					case noSelect_Attribute: noSelectValue = ST_OnOff.Parse(attValue.Value); break;

					case noRot_Attribute: noRotValue = ST_OnOff.Parse(attValue.Value); break;

					case noChangeAspect_Attribute: noChangeAspectValue = ST_OnOff.Parse(attValue.Value); break;

					case noMove_Attribute: noMoveValue = ST_OnOff.Parse(attValue.Value); break;

					case noResize_Attribute: noResizeValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Writes true flags in the order noGrp, noUngrp, noSelect, noRot, noChangeAspect, noMove,
		/// noResize, and omits false ones.
		/// </summary>
		public void WriteGrpSpLocksElement(XmlPartManagerBase partManager, bool noGrpValue = false, bool noUngrpValue = false, bool noSelectValue = false, bool noRotValue = false, bool noChangeAspectValue = false, bool noMoveValue = false, bool noResizeValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.grpSpLocks, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			#region noGrp

			if (noGrpValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noGrpValue);

				partManager.XmlWriteManager.WriteAttribute(noGrp_Attribute, attStrValue);
			}

			#endregion //noGrp

			#region noUngrp

			// noUngrp exists only for groups, so this is the only writer that emits it.
			if (noUngrpValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noUngrpValue);

				partManager.XmlWriteManager.WriteAttribute(noUngrp_Attribute, attStrValue);
			}

			#endregion //noUngrp

			#region noSelect

			if (noSelectValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noSelectValue);

				partManager.XmlWriteManager.WriteAttribute(noSelect_Attribute, attStrValue);
			}

			#endregion //noSelect

			#region noRot

			if (noRotValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noRotValue);

				partManager.XmlWriteManager.WriteAttribute(noRot_Attribute, attStrValue);
			}

			#endregion //noRot

			#region noChangeAspect

			if (noChangeAspectValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noChangeAspectValue);

				partManager.XmlWriteManager.WriteAttribute(noChangeAspect_Attribute, attStrValue);
			}

			#endregion //noChangeAspect

			#region noMove

			if (noMoveValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noMoveValue);

				partManager.XmlWriteManager.WriteAttribute(noMove_Attribute, attStrValue);
			}

			#endregion //noMove

			#region noResize

			if (noResizeValue != false)
			{
				string attStrValue = ST_OnOff.ToString(noResizeValue);

				partManager.XmlWriteManager.WriteAttribute(noResize_Attribute, attStrValue);
			}

			#endregion //noResize

			#endregion //Attributes that are before a child element
		}

		#endregion //grpSpLocks

		#region grpSpPr

		public void ReadGrpSpPrElement(XmlPartManagerBase partManager, out ST_BlackWhiteMode? bwModeValue)
		{
			// bwMode stays null unless the attribute is present, so null always means the element
			// did not carry it.
			bwModeValue = null; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					// The base helper ParseAttributeEnumValue turns the text into
					// ST_BlackWhiteMode and is also given ST_BlackWhiteMode.clr. Once the
					// attribute is present, the result is non-null.
					case bwMode_Attribute: bwModeValue = ParseAttributeEnumValue<ST_BlackWhiteMode>(attValue.Value, ST_BlackWhiteMode.clr); break;
				}
			}
		}

		/// <summary>
		/// Null omits bwMode. Any mode, clr included, is written as the text returned by
		/// GetEnumAttributeString, so an absent mode and an explicit mode stay distinct when read
		/// back.
		/// </summary>
		public void WriteGrpSpPrElement(XmlPartManagerBase partManager, ST_BlackWhiteMode? bwModeValue = null)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.grpSpPr, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			#region bwMode

			if (bwModeValue != null)
			{
				string attStrValue = GetEnumAttributeString<ST_BlackWhiteMode>(bwModeValue.Value);

				partManager.XmlWriteManager.WriteAttribute(bwMode_Attribute, attStrValue);
			}

			#endregion //bwMode

			#endregion Attributes that are before a child element
		}

		#endregion //grpSpPr

		#region nvCxnSpPr

		/// <summary>
		/// DEBUG-only, as with the other attribute-free readers in this class.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadNvCxnSpPrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteNvCxnSpPrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.nvCxnSpPr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //nvCxnSpPr

		#region nvGraphicFramePr

		/// <summary>
		/// DEBUG-only; release builds contain no calls to it.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadNvGraphicFramePrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteNvGraphicFramePrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.nvGraphicFramePr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //nvGraphicFramePr

		#region nvGrpSpPr

		/// <summary>
		/// DEBUG-only; release builds contain no calls to it.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadNvGrpSpPrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteNvGrpSpPrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.nvGrpSpPr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //nvGrpSpPr

		#region nvPicPr

		/// <summary>
		/// DEBUG-only; release builds contain no calls to it.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadNvPicPrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteNvPicPrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.nvPicPr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //nvPicPr

		#region nvSpPr

		/// <summary>
		/// DEBUG-only; release builds contain no calls to it.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadNvSpPrElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteNvSpPrElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.nvSpPr, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //nvSpPr

		#region pic

		/// <summary>
		/// Unlike ReadCxnSpElement, an absent macro here does not come back as null; it keeps the
		/// initial value set below.
		/// </summary>
		public void ReadPicElement(XmlPartManagerBase partManager, out string macroValue, out bool fPublishedValue)
		{
			macroValue = ""; // default
			fPublishedValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case macro_Attribute: macroValue = attValue.Value; break;

					case fPublished_Attribute: fPublishedValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// The default for macro matches the reader's initial value. macro is passed to the writer
		/// on every call, and fPublished only when true.
		/// </summary>
		public void WritePicElement(XmlPartManagerBase partManager, string macroValue = "", bool fPublishedValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.pic, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			partManager.XmlWriteManager.WriteAttribute(macro_Attribute, macroValue);

			if (fPublishedValue)
			{
				string attStrValue = ST_OnOff.ToString(fPublishedValue);

				partManager.XmlWriteManager.WriteAttribute(fPublished_Attribute, attStrValue);
			}
			#endregion Attributes that are before a child element
		}

		#endregion //pic

		#region sp

		public void ReadSpElement(XmlPartManagerBase partManager, out string macroValue, out string textlinkValue, out bool fLocksTextValue, out bool fPublishedValue)
		{
			macroValue = null; // default
			textlinkValue = null; // default
			// fLocksText starts true, unlike the other flags, which start false; only an attribute
			// on the element can clear it.
			fLocksTextValue = true; // default
			fPublishedValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case macro_Attribute: macroValue = attValue.Value; break;

					case textlink_Attribute: textlinkValue = attValue.Value; break;

					case fLocksText_Attribute: fLocksTextValue = ST_OnOff.Parse(attValue.Value); break;

					case fPublished_Attribute: fPublishedValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Writes macro and textlink on every call, as given, then fLocksText only when it is false
		/// and fPublished only when it is true. Each default that is left out reads back through
		/// ReadSpElement's initial values.
		/// </summary>
		public void WriteSpElement(XmlPartManagerBase partManager, string macroValue = null, string textlinkValue = null, bool fLocksTextValue = true, bool fPublishedValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.sp, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			partManager.XmlWriteManager.WriteAttribute(macro_Attribute, macroValue);

			partManager.XmlWriteManager.WriteAttribute(textlink_Attribute, textlinkValue);

			// A true fLocksText is omitted because the reader restores true when the attribute is
			// absent.
			if (fLocksTextValue != true)
			{
				string attStrValue = ST_OnOff.ToString(fLocksTextValue);

				partManager.XmlWriteManager.WriteAttribute(fLocksText_Attribute, attStrValue);
			}

			if (fPublishedValue)
			{
				string attStrValue = ST_OnOff.ToString(fPublishedValue);

				partManager.XmlWriteManager.WriteAttribute(fPublished_Attribute, attStrValue);
			}
			#endregion Attributes that are before a child element
		}

		#endregion //sp

		#region spPr

		/// <summary>
		/// Parses bwMode the same way as ReadGrpSpPrElement; null means the attribute was absent.
		/// </summary>
		public void ReadSpPrElement(XmlPartManagerBase partManager, out ST_BlackWhiteMode? bwModeValue)
		{
			bwModeValue = null; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					case bwMode_Attribute: bwModeValue = ParseAttributeEnumValue<ST_BlackWhiteMode>(attValue.Value, ST_BlackWhiteMode.clr); break;
				}
			}
		}

		/// <summary>
		/// Same bwMode rule as WriteGrpSpPrElement: null writes nothing, and any mode is written as
		/// text.
		/// </summary>
		public void WriteSpPrElement(XmlPartManagerBase partManager, ST_BlackWhiteMode? bwModeValue = null)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.spPr, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			#region bwMode

			if (bwModeValue != null)
			{
				string attStrValue = GetEnumAttributeString<ST_BlackWhiteMode>(bwModeValue.Value);

				partManager.XmlWriteManager.WriteAttribute(bwMode_Attribute, attStrValue);
			}

			#endregion //bwMode

			#endregion Attributes that are before a child element
		}

		#endregion //spPr

		#region stCxn

		/// <summary>
		/// Same connection parsing as ReadEndCxnElement, keyed on the stCxn element.
		/// </summary>
		public void ReadStCxnElement(XmlPartManagerBase partManager, out uint idValue, out uint idxValue)
		{
			this.ReadCT_ConnectionElement(partManager, this.stCxn, out idValue, out idxValue);
		}

		/// <summary>
		/// Zero for id or idx leaves that attribute out; see WriteCT_ConnectionElement.
		/// </summary>
		public void WriteStCxnElement(XmlPartManagerBase partManager, uint idValue = 0, uint idxValue = 0)
		{
			this.WriteCT_ConnectionElement(partManager, this.stCxn, idValue, idxValue);
		}

		#endregion //stCxn

		#region style

		/// <summary>
		/// DEBUG-only; release builds contain no calls to it.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadStyleElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteStyleElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.style, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //style

		#region txBody

		/// <summary>
		/// DEBUG-only; release builds contain no calls to it.
		/// </summary>
		[Conditional("DEBUG")]
		public void ReadTxBodyElement(XmlPartManagerBase partManager)
		{
			// verify attributes
			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		public void WriteTxBodyElement(XmlPartManagerBase partManager)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.txBody, this.NamespacePrefix);

			#endregion Element Start
		}

		#endregion //txBody

		#region xfrm

		public void ReadXfrmElement(XmlPartManagerBase partManager, out ST_Angle rotValue, out bool flipHValue, out bool flipVValue)
		{
			// The assignment from 0 relies on ST_Angle accepting an integer. A missing rot reads
			// as 0, and the flips start false.
			rotValue = 0; // default
			flipHValue = false; // default
			flipVValue = false; // default

			foreach (AttributeValue attValue in partManager.XmlReadManager.CurrentElementAttributes)
			{
				string strictAttrName = attValue.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);

				switch (strictAttrName)
				{
					// ST_Angle.Parse does the conversion from attribute text, so what text it
					// accepts is decided there and not here.
					case rot_Attribute: rotValue = ST_Angle.Parse(attValue.Value); break;

					case flipH_Attribute: flipHValue = ST_OnOff.Parse(attValue.Value); break;

					case flipV_Attribute: flipVValue = ST_OnOff.Parse(attValue.Value); break;
				}
			}
		}

		/// <summary>
		/// Writes rot only when it differs from 0, and each flip only when it is true. A transform
		/// with no rotation and no flips therefore produces an element with no attributes, which
		/// reads back as 0, false and false.
		/// </summary>
		public void WriteXfrmElement(XmlPartManagerBase partManager, ST_Angle rotValue = default(ST_Angle), bool flipHValue = false, bool flipVValue = false)
		{
			#region Element Start

			partManager.XmlWriteManager.WriteStartElement(this.xfrm, this.NamespacePrefix);

			#endregion Element Start

			#region Attributes that are before a child element

			if (rotValue != 0)
			{
				// The text comes from ST_Angle's own ToString, the counterpart of ST_Angle.Parse
				// on the read side.
				string attStrValue = rotValue.ToString();

				partManager.XmlWriteManager.WriteAttribute(rot_Attribute, attStrValue);
			}

			if (flipHValue)
			{
				string attStrValue = ST_OnOff.ToString(flipHValue);

				partManager.XmlWriteManager.WriteAttribute(flipH_Attribute, attStrValue);
			}

			// flipV is handled independently of flipH, so either, both or neither can appear in
			// the output.
			if (flipVValue)
			{
				string attStrValue = ST_OnOff.ToString(flipVValue);

				partManager.XmlWriteManager.WriteAttribute(flipV_Attribute, attStrValue);
			}

			#endregion Attributes that are before a child element
		}

		#endregion //xfrm

		#endregion //Methods
	}
}
