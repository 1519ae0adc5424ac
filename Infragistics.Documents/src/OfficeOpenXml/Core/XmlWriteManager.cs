/*
 * Wraps an XmlWriter for one part and writes element and attribute names given as strict qualified
 * names, meaning a namespace URI and a local name joined by a slash. Before writing, it translates
 * the namespace to the document's conformance class. Namespace declarations marked ignorable are
 * queued, then written as a markup-compatibility Ignorable attribute just before the next start,
 * end, text, raw or declaration write. It also builds AlternateContent blocks from caller
 * callbacks and replays preserved unknown XML, giving the part manager first claim on each
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class XmlWriteManager
	{
		private readonly OfficeDocumentManager _documentManager;
		/// <summary>
		/// Holds the prefixes declared with isIgnorable on the open start tag. The list is emptied
		/// each time VerifyIgnorableAttribute writes them out.
		/// </summary>
		private readonly List<string> _ignorablePrefixes;
		private readonly XmlPartManagerBase _partManager;
		private readonly XmlWriter _writer;

		public XmlWriteManager(XmlPartManagerBase partManager, XmlWriter writer)
		{
			_ignorablePrefixes = new List<string>();
			_documentManager = partManager.DocumentManager;
			_partManager = partManager;
			_writer = writer;
		}

		/// <summary>
		/// Returns the prefix mapped to the namespace for the current conformance.
		/// </summary>
		/// <returns>Null if no prefix mapping for the namespace has been declared or is otherwise accessible.</returns>
		public string LookupPrefix(XmlNamespaceDefinitionBase namespaceDefinition)
		{
			return _writer.LookupPrefix(namespaceDefinition.GetNamespaceUri(_documentManager.Conformance));
		}

		private void ParseQualifiedName(string strictQualifiedName, out string prefix, out string localName, out string namespaceName)
		{
			int lastSlash = strictQualifiedName.LastIndexOf('/');

			if (lastSlash < 0)
			{
				localName = strictQualifiedName;
				namespaceName = String.Empty;
				prefix = String.Empty;
			}
			else
			{
				localName = strictQualifiedName.Substring(lastSlash + 1);
				namespaceName = strictQualifiedName.Substring(0, lastSlash);

				// Names are keyed by their strict URI. In other conformance classes, the namespace
				// is swapped for the one the document is written in, if the document manager knows
				// it; unknown namespaces pass through unchanged.
				if (_documentManager.Conformance != ST_ConformanceClass.strict)
				{
					XmlNamespaceDefinitionBase namespaceDefinition = _documentManager.GetNamespaceDefinition(namespaceName);

					if (namespaceDefinition != null)
						namespaceName = namespaceDefinition.GetNamespaceUri(_documentManager.Conformance);
				}

				// This is null when the namespace has no declaration in scope, which is the case
				// where WriteStartElement falls back to its default prefix.
				prefix = _writer.LookupPrefix(namespaceName);

				if (String.IsNullOrEmpty(prefix))
				{
					// Splitting at the last slash removes any trailing slash the namespace URI
					// had. The lookup is therefore retried with the slash restored, and that form
					// is kept only if it is declared.
					string namespaceNameWithTrailingSeparator = namespaceName + '/';
					prefix = _writer.LookupPrefix(namespaceNameWithTrailingSeparator);

					if (String.IsNullOrEmpty(prefix) == false)
						namespaceName = namespaceNameWithTrailingSeparator;

				}

			}


		}

		private void VerifyIgnorableAttribute()
		{
			// This runs before every start, end, text, raw and declaration write, so the attribute
			// lands on the element whose start tag is still open. With nothing queued, it does
			// nothing.
			if (_ignorablePrefixes.Count == 0)
				return;

			// The markup-compatibility namespace is declared first so the Ignorable attribute name
			// below can find a prefix. Prefixes are joined with spaces, so a14 and pic give the
			// value "a14 pic", and duplicates stay in the value as queued. Clearing afterwards
			// keeps them off later elements.
			this.WriteNamespaceDeclaration(MarkupCompatibility2006.Instance, isIgnorable: false);
			this.WriteAttribute("http://schemas.openxmlformats.org/markup-compatibility/2006/Ignorable", String.Join(" ", _ignorablePrefixes));
			_ignorablePrefixes.Clear();
		}

		public void WriteAlternateContentElement(IEnumerable<AlternateContentChoice> choices, Action fallbackContent = null)
		{
			// The query is lazy, so it runs inside the loop below, after the AlternateContent
			// start tag has been written. Each namespace that a choice requires and that has no
			// prefix in scope is declared on that element once. choices is enumerated again
			// afterwards, so it must be a collection that can be read twice.
			var namespaces = choices.SelectMany(choice => choice.RequiredNamespaces, (choice, namespaceDefinition) => new { choice, namespaceDefinition })
				.Where(a => this.LookupPrefix(a.namespaceDefinition) == null)
				.Select(a => a.namespaceDefinition)
				.Distinct();

			MarkupCompatibility2006.WriteAlternateContentElement(_partManager);

			foreach (XmlNamespaceDefinitionBase namespaceDefinition in namespaces)
				this.WriteNamespaceDeclaration(namespaceDefinition, isIgnorable: false);

			foreach (AlternateContentChoice choice in choices)
			{
				MarkupCompatibility2006.WriteChoiceElement(_partManager, choice.RequiredNamespaces);
				choice.ChoiceContent();
				this.WriteEndElement();
			}

			if (fallbackContent != null)
			{
				MarkupCompatibility2006.WriteFallbackElement(_partManager);
				fallbackContent();
				this.WriteEndElement();
			}

			this.WriteEndElement();
		}

		public void WriteAttribute(string strictAttributeName, string value)
		{
			// A null value writes nothing, so optional attributes can be passed straight through.
			// An empty string still writes the attribute.
			if (value == null)
				return;

			string prefix;
			string localName;
			string namespaceUri;

			this.ParseQualifiedName(strictAttributeName, out prefix, out localName, out namespaceUri);

			this.WriteAttribute(prefix, localName, namespaceUri, value);
		}

		public void WriteAttribute(string prefix, string localName, string namespaceUri, string value)
		{
			_writer.WriteAttributeString(prefix, localName, namespaceUri, value);
		}

		public void WriteAttributeLocal(string localName, string value)
		{
			_writer.WriteAttributeString(localName, value);
		}

		public void WriteEndElement()
		{
			// Writing queued prefixes first lets an element with no content still get its
			// Ignorable attribute before its tag closes.
			this.VerifyIgnorableAttribute();
			_writer.WriteEndElement();
		}

		public void WriteStartElement(string strictAttributeName)
		{
			this.WriteStartElement(strictAttributeName, null);
		}

		public void WriteStartElement(string strictElementName, string defaultPrefix)
		{
			string prefix;
			string localName;
			string namespaceUri;

			this.ParseQualifiedName(strictElementName, out prefix, out localName, out namespaceUri);

			// defaultPrefix is used only when the lookup returned null. A name without a slash
			// gets an empty prefix and ignores the default.
			this.WriteStartElement(prefix ?? defaultPrefix, localName, namespaceUri);
		}

		public void WriteStartElement(string prefix, string localName, string namespaceUri)
		{
			this.VerifyIgnorableAttribute();
			_writer.WriteStartElement(prefix, localName, namespaceUri);
		}

		public void WriteStartElementLocal(string localName)
		{
			// Like the other start-element overloads, this one calls VerifyIgnorableAttribute,
			// so queued prefixes are written onto the parent before the child starts.
			this.VerifyIgnorableAttribute();
			_writer.WriteStartElement(localName);
		}

		public void WriteNamespaceDeclaration(XmlNamespaceDefinitionBase namespaceDefinition, bool isIgnorable = false)
		{
			this.WriteNamespaceDeclaration(namespaceDefinition.NamespacePrefix, namespaceDefinition.GetNamespaceUri(_documentManager.Conformance), isIgnorable);
		}

		private void WriteNamespaceDeclaration(string namespacePrefix, string strictNamespaceUri, bool isIgnorable = false)
		{
			string namespaceUri = strictNamespaceUri;

			if (_documentManager.Conformance != ST_ConformanceClass.strict)
			{
				XmlNamespaceDefinitionBase namespaceDefinition = _documentManager.GetNamespaceDefinition(strictNamespaceUri);

				if (namespaceDefinition != null)
					namespaceUri = namespaceDefinition.GetNamespaceUri(_documentManager.Conformance);

			}

			// Writes xmlns:prefix in the reserved xmlns namespace, which also makes the prefix
			// visible to later LookupPrefix calls inside this element.
			_writer.WriteAttributeString("xmlns", namespacePrefix, "http://www.w3.org/2000/xmlns/", namespaceUri);

			if (isIgnorable)
				_ignorablePrefixes.Add(namespacePrefix);

		}

		/// <summary>
		/// Writes a raw xml string to the underlying stream.
		/// </summary>
		/// <param name="xml">The raw content to be written to the underlying stream.</param>
		public void WriteRawXml(string xml)
		{
			VerifyIgnorableAttribute();
			_writer.WriteRaw(xml);
		}

		public void WriteUnknownStructure(UnknownStructure unknownStructure)
		{
			this.VerifyIgnorableAttribute();

			var ancestorStack = new Stack<UnknownElementCache>();
			this.WriteUnknownElement(unknownStructure.RootElement, ancestorStack);
		}

		private void WriteUnknownElement(UnknownElementCache elementData, Stack<UnknownElementCache> ancestorStack)
		{
			// The part manager gets the first chance at each element. ancestorStack holds the
			// enclosing preserved elements, from the root down to the parent.
			var result = _partManager.TryOverwriteRoundTripData(elementData, ancestorStack);

			switch (result)
			{
				// The part manager wrote the whole subtree, so this method writes nothing more,
				// not even the end tag.
				case OverwriteRoundTripDataResult.ElementAndDescendantsWritten:
					return;
				// The part manager wrote only the start tag. The children and the end tag are
				// still written by this method.
				case OverwriteRoundTripDataResult.ElementStartWritten:
					break;
				default:
					{
						// Names are stored in strict form and are converted to the current
						// conformance before writing, for the element and for each of its
						// attributes.
						QualifiedNameInfo elementName = elementData.ElementName.ToCurrentConformance(_documentManager);
						this.WriteStartElement(elementName.Prefix, elementName.LocalName, elementName.NamespaceURI);

						if (elementData.HasAttributes)
						{
							foreach (AttributeValue attr in elementData.Attributes)
							{
								QualifiedNameInfo attributeName = attr.AttributeName.ToCurrentConformance(_documentManager);
								this.WriteAttribute(attributeName.Prefix, attributeName.LocalName, attributeName.NamespaceURI, attr.Value);
							}
						}

						if (elementData.Value != null)
							this.WriteValue(elementData.Value);
					}
					break;
			}

			if (elementData.HasChildren)
			{
				// The element is pushed only while its children are written and popped afterwards,
				// so each recursive call sees exactly its own ancestors.
				ancestorStack.Push(elementData);

				foreach (var child in elementData.Children)
				{
					this.WriteUnknownElement(child, ancestorStack);
				}

				ancestorStack.Pop();
			}

			this.WriteEndElement();
		}

		/// <summary>
		/// Writes the given text content.
		/// </summary>
		/// <param name="value">The text to write.</param>
		public void WriteValue(string value)
		{
			this.VerifyIgnorableAttribute();
			_writer.WriteString(value);
		}

		/// <summary>
		/// Writes out an Xml Declaration.
		/// </summary>
		public void WriteXmlDeclaration(string version, string encoding, string standalone)
		{
			this.VerifyIgnorableAttribute();

			var declarationBuilder = new StringBuilder("version=\"" + version + "\"");

			// An empty encoding or standalone is left out. For example, version 1.0 with encoding
			// UTF-8 and an empty standalone gives version="1.0" encoding="UTF-8". A null argument
			// here throws NullReferenceException at its Length check.
			if (encoding.Length > 0)
			{
				declarationBuilder.Append(" encoding=\"");
				declarationBuilder.Append(encoding);
				declarationBuilder.Append("\"");
			}

			if (standalone.Length > 0)
			{
				declarationBuilder.Append(" standalone=\"");
				declarationBuilder.Append(standalone);
				declarationBuilder.Append("\"");
			}

			string attributeValues = declarationBuilder.ToString();
			_writer.WriteProcessingInstruction("xml", attributeValues);
		}
	}
}
