/*
 * Describes the 2010 drawing main namespace with prefix a14. Instance is the only object, and the
 * same URI is returned for every conformance class, whether strict, transitional or unlisted.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	internal sealed class Drawing2010Main : XmlNamespaceDefinitionBase
	{
		private Drawing2010Main() { }

		private const string Namespace = @"http://schemas.microsoft.com/office/drawing/2010/main";
		private const string _NamespacePrefix = "a14";

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.strict:
				case ST_ConformanceClass.transitional:
				default:
					return Namespace;
			}
		}

		public override string NamespacePrefix
		{
			get { return _NamespacePrefix; }
		}

		public static readonly Drawing2010Main Instance = new Drawing2010Main();
	}
}
