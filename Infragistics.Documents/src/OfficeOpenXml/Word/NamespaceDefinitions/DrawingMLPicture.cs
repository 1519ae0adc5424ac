/*
 * Describes the DrawingML picture namespace. It binds the prefix pic and gives the base class
 * separate strict and transitional URIs. The private constructor leaves Instance as the only
 * object.
 */
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Word.NamespaceDefinitions
{
	internal sealed class DrawingMLPicture : DrawingNamespaceDefinitionBase
	{
		private DrawingMLPicture() { }

		private const string _NamespaceTransitional = "http://schemas.openxmlformats.org/drawingml/2006/picture";
		private const string _NamespaceStrict = "http://purl.oclc.org/ooxml/drawingml/picture";
		private const string _NamespacePrefix = "pic";

		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}

		protected override string NamespaceStrict
		{
			get { return _NamespaceStrict; }
		}

		protected override string NamespaceTransitional
		{
			get { return _NamespaceTransitional; }
		}

		public static readonly DrawingMLPicture Instance = new DrawingMLPicture();
	}
}
