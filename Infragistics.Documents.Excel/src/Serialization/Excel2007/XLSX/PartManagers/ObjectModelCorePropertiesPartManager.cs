/*
 * Maps the package core-properties part to and from the workbook's DocumentProperties: title,
 * subject, author, keywords, comments, category and status, plus the created and modified dates.
 * The private constructor registers one load callback per element. The callback for the root
 * coreProperties element pushes DocumentProperties onto the part manager's context stack, and each
 * child callback fetches it from there and stops early if it is absent. SaveCore opens the root,
 * writes each child only when its property has text, closes every element it opens, and then
 * closes the root.
 */
using System;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;


namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelCorePropertiesPartManager : CorePropertiesPartManager
	{
		/// <summary>
		/// The only instance, since the constructor is private, so the callbacks below are
		/// registered once and shared by every load.
		/// </summary>
		public static readonly ObjectModelCorePropertiesPartManager Instance = new ObjectModelCorePropertiesPartManager();


		#region Constructors

		private ObjectModelCorePropertiesPartManager()
		{
			// Each key joins the element's namespace URI to its local name, and the matching
			// callback runs once that element has been read.
			this.RegisterOnElementLoadedCallback("http://schemas.openxmlformats.org/package/2006/metadata/core-properties/category", LoadCategoryElement);
			this.RegisterOnElementLoadedCallback("http://schemas.openxmlformats.org/package/2006/metadata/core-properties/contentStatus", LoadContentStatusElement);
			// Without this registration nothing would push DocumentProperties, and every child
			// callback would return without storing its value.
			this.RegisterOnElementLoadedCallback("http://schemas.openxmlformats.org/package/2006/metadata/core-properties/coreProperties", LoadCorePropertiesElement);

			this.RegisterOnElementLoadedCallback("http://schemas.openxmlformats.org/package/2006/metadata/core-properties/keywords", LoadKeywordsElement);
			this.RegisterOnElementLoadedCallback("http://schemas.openxmlformats.org/package/2006/metadata/core-properties/lastModifiedBy", LoadLastModifiedByElement);
			// Creator, description, subject and title use the Dublin Core elements namespace, and
			// the two dates use the Dublin Core terms namespace.
			this.RegisterOnElementLoadedCallback("http://purl.org/dc/elements/1.1/creator", LoadCreatorElement);
			this.RegisterOnElementLoadedCallback("http://purl.org/dc/elements/1.1/description", LoadDescriptionElement);
			this.RegisterOnElementLoadedCallback("http://purl.org/dc/elements/1.1/subject", LoadSubjectElement);
			this.RegisterOnElementLoadedCallback("http://purl.org/dc/elements/1.1/title", LoadTitleElement);
			this.RegisterOnElementLoadedCallback("http://purl.org/dc/terms/created", LoadCreatedElement);
			this.RegisterOnElementLoadedCallback("http://purl.org/dc/terms/modified", LoadModifiedElement);
		}

		#endregion // Constructors


		#region Base class overrides

		#region SaveCore

		/// <summary>
		/// Each Write...Element call opens an element that the WriteEndElement after it closes, so
		/// the pairs must stay matched. The inner braces only mark the children nested in the root
		/// opened by WriteCorePropertiesElement.
		/// </summary>
		protected override void SaveCore(object context)
		{
			var workbook = this.ExcelDocumentManager.Workbook;
			var documentProperties = workbook.DocumentProperties;

			CoreProperties.WriteCorePropertiesElement(this);
			{
				// A null or empty property produces no element at all rather than an empty one,
				// and the same check guards every optional child below.
				if (!string.IsNullOrEmpty(documentProperties.Title))
				{
					DcElements.WriteTitleElement(this, documentProperties.Title);
					this.XmlWriteManager.WriteEndElement();
				}
				if (!string.IsNullOrEmpty(documentProperties.Subject))
				{
					DcElements.WriteSubjectElement(this, documentProperties.Subject);
					this.XmlWriteManager.WriteEndElement();
				}
				if (!string.IsNullOrEmpty(documentProperties.Author))
				{
					DcElements.WriteCreatorElement(this, documentProperties.Author);
					this.XmlWriteManager.WriteEndElement();
				}
				if (!string.IsNullOrEmpty(documentProperties.Keywords))
				{
					CoreProperties.WriteKeywordsElement(this, null, documentProperties.Keywords);
					this.XmlWriteManager.WriteEndElement();
				}
				if (!string.IsNullOrEmpty(documentProperties.Comments))
				{
					DcElements.WriteDescriptionElement(this, documentProperties.Comments);
					this.XmlWriteManager.WriteEndElement();
				}
				// Author is written a second time as lastModifiedBy, so both elements carry the
				// same text. On load, lastModifiedBy is read but not stored, so only creator sets
				// Author.
				if (!string.IsNullOrEmpty(documentProperties.Author))
				{
					CoreProperties.WriteLastModifiedByElement(this, documentProperties.Author);
					this.XmlWriteManager.WriteEndElement();
				}

				// Created and modified share one timestamp, the local time of this save. The dates
				// read on load are discarded, so they are not carried over from a loaded file.
				DateTime now = DateTime.Now;

				DcTerms.WriteCreatedElement(this, now);
					this.XmlWriteManager.WriteEndElement();
				DcTerms.WriteModifiedElement(this, now);
					this.XmlWriteManager.WriteEndElement();

				if (!string.IsNullOrEmpty(documentProperties.Category))
				{
					CoreProperties.WriteCategoryElement(this, documentProperties.Category);
					this.XmlWriteManager.WriteEndElement();
				}
				if (!string.IsNullOrEmpty(documentProperties.Status))
				{
					CoreProperties.WriteContentStatusElement(this, documentProperties.Status);
					this.XmlWriteManager.WriteEndElement();
				}
			}
			// Closes the root coreProperties element opened at the start.
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveCore

		#endregion // Base class overrides


		#region Methods


		#region Load___Element

		private static void LoadCategoryElement(XmlPartManagerBase partManager)
		{
			// Null when no root element pushed DocumentProperties, in which case the value is
			// neither read nor stored.
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string value;
			CoreProperties.ReadCategoryElement(partManager, out value);
			documentProperties.Category = value;
		} // LoadCategoryElement

		private static void LoadContentStatusElement(XmlPartManagerBase partManager)
		{
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string value;
			CoreProperties.ReadContentStatusElement(partManager, out value);
			documentProperties.Status = value;
		} // LoadContentStatusElement

		private static void LoadCorePropertiesElement(XmlPartManagerBase partManager)
		{
			// Pushed and not popped here, so it stays on the stack for the child callbacks while
			// the root's children are read.
			var workbook = GetExcelDocumentManager(partManager).Workbook;
			partManager.ContextStack.Push(workbook.DocumentProperties);
		} // LoadCorePropertiesElement

		private static void LoadCreatedElement(XmlPartManagerBase partManager)
		{
			// The value is read and then dropped; SaveCore writes the save time instead.
			DateTime value;
			DcTerms.ReadCreatedElement(partManager, out value);
		} // LoadCreatedElement

		private static void LoadCreatorElement(XmlPartManagerBase partManager)
		{
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string value;
			DcElements.ReadCreatorElement(partManager, out value);
			documentProperties.Author = value;
		} // LoadCreatorElement

		private static void LoadDescriptionElement(XmlPartManagerBase partManager)
		{
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string value;
			DcElements.ReadDescriptionElement(partManager, out value);
			documentProperties.Comments = value;
		} // LoadDescriptionElement

		private static void LoadKeywordsElement(XmlPartManagerBase partManager)
		{
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string schema, value;
			// The schema value is read but only the keywords text is kept.
			CoreProperties.ReadKeywordsElement(partManager, out schema, out value);
			documentProperties.Keywords = value;
		} // LoadKeywordsElement

		private static void LoadLastModifiedByElement(XmlPartManagerBase partManager)
		{
			// Read and discarded; on save this element is filled from Author.
			string value;
			CoreProperties.ReadLastModifiedByElement(partManager, out value);
		} // LoadLastModifiedByElement

		private static void LoadModifiedElement(XmlPartManagerBase partManager)
		{
			// Read and discarded, like the created date.
			DateTime value;
			DcTerms.ReadModifiedElement(partManager, out value);
		} // LoadModifiedElement

		private static void LoadSubjectElement(XmlPartManagerBase partManager)
		{
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string value;
			DcElements.ReadSubjectElement(partManager, out value);
			documentProperties.Subject = value;
		} // LoadSubjectElement

		private static void LoadTitleElement(XmlPartManagerBase partManager)
		{
			var documentProperties = partManager.ContextStack.Get<DocumentProperties>();
			if (documentProperties == null)
				return;

			string value;
			DcElements.ReadTitleElement(partManager, out value);
			documentProperties.Title = value;
		} // LoadTitleElement

		#endregion // Load___Element


		#region ExcelDocumentManager

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		} // ExcelDocumentManager

		/// <summary>
		/// The cast throws InvalidCastException if the part belongs to a document manager of
		/// another type.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		} // GetExcelDocumentManager

		#endregion // ExcelDocumentManager

		#endregion // Methods
	}
}
