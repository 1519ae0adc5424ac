/*
 * Defines the x14 spreadsheet extension namespace as one shared instance and offers static helpers
 * that read and write its OLE item and slicer-related elements through a part manager. Readers
 * walk the current element's attributes from the part manager's read manager, match each one by
 * its strict qualified name, and return the values through out parameters. Writers open the
 * element with the x14 prefix and add its attributes. They leave the element open, so the caller
 * writes any children and closes it.
 */
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Xml;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	internal sealed class SpreadsheetML2009Main : XmlNamespaceDefinitionBase
	{
		#region Constants

		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly SpreadsheetML2009Main Instance = new SpreadsheetML2009Main();

		private const string Namespace = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main";
		private const string _NamespacePrefix = "x14";
		/// <summary>
		/// Element names are kept as the namespace URI joined to the local name with a slash. This
		/// is the form passed to WriteStartElement together with the prefix.
		/// </summary>
		public const string oleItem = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/oleItem";
		public const string slicer = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicer";
		public const string slicerCache = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerCache";
		public const string slicerCaches = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerCaches";
		public const string slicerList = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerList";

		/// <summary>
		/// These attribute keys are bare local names. The readers compare them against each
		/// attribute's strict qualified name, so they match attributes that carry no namespace.
		/// </summary>
		private const string advise_Attribute = "advise";
		private const string icon_Attribute = "icon";
		private const string name_Attribute = "name";
		private const string preferPic_Attribute = "preferPic";

		public const string SlicerCacheUri = "{BBE1A952-AA13-448e-AADC-164F8A28A991}";
		public const string SlicerListUri = "{A8765BA9-456A-4dab-B4F3-ACF838C121DE}";

		#endregion Constants

		#region Constructor

		private SpreadsheetML2009Main()
		{
		}

		#endregion Constructor

		#region GetNamespaceUri

		/// <summary>
		/// Strict, transitional and any other conformance value all map to the same namespace
		/// string.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.strict:
				case ST_ConformanceClass.transitional:
					return Namespace;
				default:
					return Namespace;
			}
		}

		#endregion GetNamespaceUri

		#region Namespace Prefix

		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}

		#endregion Namespace Prefix

		#region ReadOleItemElement

		/// <summary>
		/// All four outputs get their defaults first, so a missing attribute leaves the name null
		/// and each flag false. If an attribute appears twice, the last one read wins.
		/// </summary>
		public static void ReadOleItemElement(XmlPartManagerBase partManager, out string nameValue, out bool iconValue, out bool adviseValue, out bool preferPicValue)
		{
			nameValue = null;
			iconValue = false;
			adviseValue = false;
			preferPicValue = false;

			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				switch (name.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case name_Attribute:
						nameValue = attribute.Value;
						break;
					case icon_Attribute:
						// The flag takes whatever bool ST_OnOff.Parse yields for the attribute
						// text.
						iconValue = (bool)ST_OnOff.Parse(attribute.Value);
						break;
					case advise_Attribute:
						adviseValue = (bool)ST_OnOff.Parse(attribute.Value);
						break;
					case preferPic_Attribute:
						preferPicValue = (bool)ST_OnOff.Parse(attribute.Value);
						break;
				}
			}
		}

		#endregion ReadOleItemElement

		#region WriteOleItemElement

		/// <summary>
		/// The name attribute is always passed to WriteAttribute, even when it is null. Each flag
		/// is written only when true, because the reader already treats a missing flag as false.
		/// For example, iconValue true adds icon with the ST_OnOff text for true, while false
		/// leaves it out and it reads back as false.
		/// </summary>
		public static void WriteOleItemElement(XmlPartManagerBase partManager, string nameValue = null, bool iconValue = false, bool adviseValue = false, bool preferPicValue = false)
		{
			partManager.XmlWriteManager.WriteStartElement(SpreadsheetML2009Main.oleItem, _NamespacePrefix);

			var textValue = nameValue;
			partManager.XmlWriteManager.WriteAttribute(name_Attribute, textValue);

			if (iconValue)
			{
				textValue = ST_OnOff.ToString((ST_OnOff)iconValue);
				partManager.XmlWriteManager.WriteAttribute(icon_Attribute, textValue);
			}

			if (adviseValue)
			{
				textValue = ST_OnOff.ToString((ST_OnOff)adviseValue);
				partManager.XmlWriteManager.WriteAttribute(advise_Attribute, textValue);
			}

			if (preferPicValue)
			{
				textValue = ST_OnOff.ToString((ST_OnOff)preferPicValue);
				partManager.XmlWriteManager.WriteAttribute(preferPic_Attribute, textValue);
			}
		}

		#endregion WriteOleItemElement

		#region ReadSlicerElement

		/// <summary>
		/// The relationship id is matched on the strict relationships namespace plus its local
		/// name. A missing id leaves idValue null, and a repeated one keeps the last value.
		/// </summary>
		public static void ReadSlicerElement(XmlPartManagerBase partManager, out string idValue)
		{
			idValue = null;

			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				switch (name.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
						idValue = attribute.Value;
						break;
				}
			}
		}

		#endregion ReadSlicerElement

		#region WriteSlicerElement

		/// <summary>
		/// Writes the id under the strict relationships key and leaves the element open.
		/// </summary>
		public static void WriteSlicerElement(XmlPartManagerBase partManager, string idValue)
		{
			partManager.XmlWriteManager.WriteStartElement(SpreadsheetML2009Main.slicer, _NamespacePrefix);

			var textValue = idValue;
			partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/id", textValue);
		}

		#endregion WriteSlicerElement

		#region ReadSlicerCacheElement

		/// <summary>
		/// Uses the same lookup as ReadSlicerElement, here for a slicerCache element.
		/// </summary>
		public static void ReadSlicerCacheElement(XmlPartManagerBase partManager, out string idValue)
		{
			idValue = null;

			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				switch (name.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case "http://purl.oclc.org/ooxml/officeDocument/relationships/id":
						idValue = attribute.Value;
						break;
				}
			}
		}

		#endregion ReadSlicerCacheElement

		#region WriteSlicerCacheElement

		/// <summary>
		/// Writes the relationship id under the strict key and leaves the element open for the
		/// caller.
		/// </summary>
		public static void WriteSlicerCacheElement(XmlPartManagerBase partManager, string idValue)
		{
			partManager.XmlWriteManager.WriteStartElement(SpreadsheetML2009Main.slicerCache, _NamespacePrefix);

			var textValue = idValue;
			partManager.XmlWriteManager.WriteAttribute("http://purl.oclc.org/ooxml/officeDocument/relationships/id", textValue);
		}

		#endregion WriteSlicerCacheElement

		#region ReadSlicerCachesElement

		/// <summary>
		/// Because of the Conditional attribute, calls to this method compile only in DEBUG builds.
		/// It resolves each attribute's strict name and returns nothing.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadSlicerCachesElement(XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				name.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		#endregion ReadSlicerCachesElement

		#region WriteSlicerCachesElement

		/// <summary>
		/// Opens the container element only. Its children and closing tag are left to the caller.
		/// </summary>
		public static void WriteSlicerCachesElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(SpreadsheetML2009Main.slicerCaches, _NamespacePrefix);
		}

		#endregion WriteSlicerCachesElement

		#region ReadSlicerListElement

		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadSlicerListElement(XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				name.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		#endregion ReadSlicerListElement

		#region WriteSlicerListElement

		public static void WriteSlicerListElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(SpreadsheetML2009Main.slicerList, _NamespacePrefix);
		}

		#endregion WriteSlicerListElement
	}
}
