/*
 * Reads and writes the slicer element of the 2010 drawing slicer namespace, handling only its name
 * attribute, and reports that namespace's URI and prefix for either conformance class. The class
 * is a stateless singleton: callers use Instance for the instance members. The static read method
 * needs the part manager's reader positioned on the element, and the static write method emits the
 * element's start tag through the part manager's writer.
 */
using System;
using System.Diagnostics;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// Provides definitions for elements in the http://schemas.microsoft.com/office/drawing/2010/slicer namespace.
	/// </summary>
	internal sealed class Drawing2010Slicer : XmlNamespaceDefinitionBase
	{
		#region Constants

		/// <summary>
		/// Identifies default value of sle:ST_TextFont/sle:charset.
		/// </summary>
		public const sbyte Default_CT_TextFont_CharsetValue = 1;

		#endregion // Constants

		#region Private Members

		private const string Namespace = "http://schemas.microsoft.com/office/drawing/2010/slicer";
		private const string _NamespacePrefix = "sle";

		#endregion // Private Members

		#region Public Members

		/// <summary>
		/// Identifies the value of the 'sle' element name.
		/// </summary>
		public const string slicer = "http://schemas.microsoft.com/office/drawing/2010/slicer/slicer";

		#endregion // Public Members

		#region Attribute Names

		private const string name_Attribute = "name";

		#endregion // Attribute Names

		#region Private Methods
		/// <summary>
		/// Private so that Instance stays the only object; the class holds no per-instance state.
		/// </summary>
		private Drawing2010Slicer()
		{
		}
		#endregion // Private Methods

		#region Public Methods
		
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// this switch statement has no actual effect because transitional and strict are the same
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
				case ST_ConformanceClass.strict:
					return Drawing2010Slicer.Namespace;
				default:
					// An unknown enum value trips the assertion only in debug builds; release
					// builds still get the same URI.
					Debug.Assert(false, "Unknown ST_ConformanceClass enum value");
					return Drawing2010Slicer.Namespace;
			}
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// Returns the default prefix. Used when generating part content.
		/// </summary>
		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Method used to read a sle:slicer element.
		/// </summary>
		/// <param name="partManager">A <see cref="XmlPartManagerBase"/> holding PartContent.</param>
		/// <param name="nameValue">Retrieves the value of the name attribute.</param>
		public static void ReadSlicerElement(XmlPartManagerBase partManager, out string nameValue)
		{
			// Stays null when the element has no name attribute, so callers must handle a missing
			// name.
			nameValue = null;
			string name;
			foreach(AttributeValue attribute in partManager.XmlReadManager.CurrentElementAttributes)
			{
				// Each attribute name is resolved to its strict qualified form before matching, so
				// only one that resolves to plain "name" is taken. Other attributes are ignored,
				// and a repeated name would overwrite the earlier value.
				name = attribute.AttributeName.GetStrictQualifiedName(partManager.DocumentManager);
				switch(name)
				{
					case name_Attribute:
						nameValue = attribute.Value;
						break;
				}

			}
		}
		#endregion // Public Static Methods

		#region Public Static Methods

		/// <summary>
		/// Method used to write a sle:slicer element.
		/// </summary>
		/// <param name="partManager">A <see cref="XmlPartManagerBase"/> representing PartContent.</param>
		/// <param name="nameValue">Specifies the value of the name attribute as string.</param>
		public static void WriteSlicerElement(XmlPartManagerBase partManager, string nameValue)
		{
			XmlWriteManager writeManager = partManager.XmlWriteManager;
			string namespacePrefix;
			namespacePrefix = Drawing2010Slicer._NamespacePrefix;
			// Only the start tag and the name attribute are written and the element is left open,
			// so the caller must write any content and the end element afterwards.
			writeManager.WriteStartElement(Drawing2010Slicer.slicer, namespacePrefix);
				string nameValue_;
				nameValue_ = nameValue;
				partManager.XmlWriteManager.WriteAttribute(name_Attribute, nameValue_);
		}
		#endregion // Public Static Methods

		/// <summary>
		/// Retrieves the singleton instance of this class.
		/// </summary>
		public static readonly Drawing2010Slicer Instance = new Drawing2010Slicer();
	}
}
