/*
 * Defines the markup-compatibility namespace as one shared instance with the mc prefix, plus
 * static helpers for reading and writing the AlternateContent, Choice and Fallback elements.
 * Writers open an element and leave it open. A caller therefore emits AlternateContent, then a
 * Choice with its content, then a Fallback, and closes each one itself. The Choice reader returns
 * the raw Requires text, and one Choice writer builds that text from the namespace definitions the
 * content depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Xml;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	internal sealed class MarkupCompatibility2006 : XmlNamespaceDefinitionBase
	{
		#region Constants

		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly MarkupCompatibility2006 Instance = new MarkupCompatibility2006();

		public const string Namespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";
		private const string _NamespacePrefix = "mc";
		public const string AlternateContent = "http://schemas.openxmlformats.org/markup-compatibility/2006/AlternateContent";
		public const string Choice = "http://schemas.openxmlformats.org/markup-compatibility/2006/Choice";
		public const string Fallback = "http://schemas.openxmlformats.org/markup-compatibility/2006/Fallback";
		public const string Ignorable = "http://schemas.openxmlformats.org/markup-compatibility/2006/Ignorable";

		/// <summary>
		/// Requires is unqualified, so it is matched against the attribute's bare strict name.
		/// </summary>
		private const string Requires_Attribute = "Requires";

		#endregion Constants

		#region Constructor

		private MarkupCompatibility2006()
		{
		}

		#endregion Constructor

		#region GetNamespaceUri

		/// <summary>
		/// The conformance class is ignored; strict and transitional files use the same namespace.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return Namespace;
		}

		#endregion GetNamespaceUri

		#region Namespace Prefix

		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}

		#endregion Namespace Prefix

		#region ReadAlternateContentElement

		/// <summary>
		/// Because of the Conditional attribute, calls compile only in DEBUG builds. It resolves
		/// each attribute's strict name and returns nothing.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadAlternateContentElement(XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				name.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		#endregion ReadAlternateContentElement

		#region WriteAlternateContentElement

		public static void WriteAlternateContentElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(MarkupCompatibility2006.AlternateContent, _NamespacePrefix);
		}

		#endregion WriteAlternateContentElement

		#region ReadChoiceElement

		/// <summary>
		/// requiresValue stays null when Requires is absent. The space-separated text is returned
		/// unsplit, and a repeated attribute keeps the last value.
		/// </summary>
		public static void ReadChoiceElement(XmlPartManagerBase partManager, out string requiresValue)
		{
			requiresValue = null;

			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				switch (name.GetStrictQualifiedName(partManager.DocumentManager))
				{
					case Requires_Attribute:
						requiresValue = attribute.Value;
						break;
				}
			}
		}

		#endregion ReadChoiceElement

		#region WriteChoiceElement

		/// <summary>
		/// Joins the prefixes of the given definitions with single spaces. Passing the x14
		/// definition and this one gives the Requires text "x14 mc", and an empty sequence gives an
		/// empty string. A null sequence makes Select throw ArgumentNullException.
		/// </summary>
		public static void WriteChoiceElement(XmlPartManagerBase partManager, IEnumerable<XmlNamespaceDefinitionBase> requiredNamespaces)
		{
			string textValue = String.Join(" ", requiredNamespaces.Select(n => n.NamespacePrefix).ToArray());

			WriteChoiceElement(partManager, textValue);
		}

		/// <summary>
		/// Writes Requires exactly as given, without checking that its prefixes are declared, and
		/// leaves the element open.
		/// </summary>
		public static void WriteChoiceElement(XmlPartManagerBase partManager, string requiresValue)
		{
			partManager.XmlWriteManager.WriteStartElement(MarkupCompatibility2006.Choice, _NamespacePrefix);

			var textValue = requiresValue;
			partManager.XmlWriteManager.WriteAttribute(Requires_Attribute, textValue);
		}

		#endregion WriteChoiceElement

		#region ReadFallbackElement

		[System.Diagnostics.Conditional("DEBUG")]
		public static void ReadFallbackElement(XmlPartManagerBase partManager)
		{
			foreach (AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				QualifiedNameInfo name = attribute.AttributeName;
				name.GetStrictQualifiedName(partManager.DocumentManager);
			}
		}

		#endregion ReadFallbackElement

		#region WriteFallbackElement

		/// <summary>
		/// Opens the Fallback element only; its content and closing tag are left to the caller.
		/// </summary>
		public static void WriteFallbackElement(XmlPartManagerBase partManager)
		{
			partManager.XmlWriteManager.WriteStartElement(MarkupCompatibility2006.Fallback, _NamespacePrefix);
		}

		#endregion WriteFallbackElement
	}
}
