/*
 * Writes and reads the extended-properties part of a workbook package. On save, SaveCore writes a
 * Properties element. Most of its children hold fixed defaults, the heading pairs and part titles
 * are rebuilt from the workbook's worksheets and named references, and Manager and Company are
 * written only when set. On load, the constructor wires one callback per child element. The
 * Properties callback pushes the workbook's DocumentProperties onto the context stack, and only
 * the Company and Manager callbacks take it from there and copy values into it; the other elements
 * are read without being kept, or skipped.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using Infragistics.Documents.Core;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;


	#region ObjectModelExtendedPropertiesPartManager Class

	
#pragma warning disable CS1591

	/// <summary>
	/// Used only through the static Instance field, because the constructor is private. Its
	/// callback table is therefore built once and shared by every load that uses this part manager.
	/// </summary>
	internal sealed class ObjectModelExtendedPropertiesPartManager : ExtendedPropertiesPartManager
	{
		#region Constants

		/// <summary>
		/// These defaults are written on every save whatever the loaded file held, so a loaded
		/// Application, AppVersion, DocSecurity or flag value is not carried through to the saved
		/// file.
		/// </summary>
		private const string DefaultApplicationValue = "Microsoft Excel";
		private const string DefaultAppVersionValue = "12.0000";
		private const int DefaultDocSecurityValue = 0;
		private const bool DefaultHyperlinksChangedValue = false;
		private const bool DefaultLinksUpToDateValue = false;
		private const bool DefaultScaleCropValue = false;
		private const bool DefaultSharedDocValue = false;

		#endregion Constants

		#region Constructor

		private ObjectModelExtendedPropertiesPartManager()
		{
			// Each registration pairs an element name in the extended-properties namespace with
			// the static method that handles it when the reader meets that element.
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.AppVersion, LoadAppVersionElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.Application, LoadApplicationElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.Company, LoadCompanyElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.DocSecurity, LoadDocSecurityElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.HeadingPairs, LoadHeadingPairsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.HyperlinksChanged, LoadHyperlinksChangedElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.LinksUpToDate, LoadLinksUpToDateElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.Manager, LoadManagerElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.Properties, LoadPropertiesElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.ScaleCrop, LoadScaleCropElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.SharedDoc, LoadSharedDocElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.OfficeDocumentExtendedProperties.NamespaceURI, NamespaceDefinitions.OfficeDocumentExtendedProperties.ElementNames.TitlesOfParts, LoadTitlesOfPartsElement);

			// All of the variant types that might need to be parsed
			VariantUtilities.RegisterVariantElementCallbacks(this);

			// End the vector element
			this.RegisterOnChildrenLoadedCallback(NamespaceDefinitions.DocPropsVTypes.NamespaceURI, NamespaceDefinitions.DocPropsVTypes.ElementNames.Vector, LoadVectorEndElement);
		}
		
		#endregion Constructor

		#region SaveCore

		/// <summary>
		/// Writes the children in a fixed order, each opened by a Write*Element call and closed by
		/// the WriteEndElement right after it. Every open needs its matching close, or every later
		/// element would be nested inside the wrong parent, ending with the final close of
		/// Properties.
		/// </summary>
		protected override void SaveCore(object context)
		{
			// The live workbook supplies the worksheet and named-reference counts and names, and
			// the Manager and Company values; everything else comes from the constants.
			Workbook workbook = this.ExcelDocumentManager.Workbook;

			// <Properties>
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WritePropertiesElement(this);

			// <Application />
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteApplicationElement(this, DefaultApplicationValue);
			// Closes Application; the write call only opens the element and writes its value.
			this.XmlWriteManager.WriteEndElement();

			// <DocSecurity />
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteDocSecurityElement(this, DefaultDocSecurityValue);
			this.XmlWriteManager.WriteEndElement();

			// <ScaleCrop />
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteScaleCropElement(this, DefaultScaleCropValue);
			this.XmlWriteManager.WriteEndElement();

			// Holds alternating label and count entries. For example, with 3 worksheets and 2
			// named references it becomes "Worksheets", 3, "Named Ranges", 2, giving a variant
			// vector of four items.
			List<object> items = new List<object>();

			// Count of Worksheets
			items.Add("Worksheets");
			// The Worksheets pair is always written, even with zero worksheets, giving
			// "Worksheets", 0.
			items.Add(workbook.Worksheets.Count);

			// The defined names
			if (workbook.NamedReferences.Count != 0)
			{
				// With no named references this pair is left out entirely instead of being written
				// with a count of 0.
				items.Add("Named Ranges");
				items.Add(workbook.NamedReferences.Count);
			}

			// <HeadingPairs>
			CT_Vector vector = new CT_Vector(items, ST_VectorBaseType.Variant);
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteHeadingPairsElement(this);
			VariantUtilities.SaveVector(this, vector);
			this.XmlWriteManager.WriteEndElement();

			// <TitlesOfParts>
			int worksheetCount = workbook.Worksheets.Count;
			// Sized as the worksheet count plus the named-reference count, so with 3 worksheets
			// and 2 names it has 5 slots. Slots 0 to 2 take the sheet names and slots 3 and 4 take
			// the names of named references 0 and 1.
			vector = new CT_Vector(worksheetCount + workbook.NamedReferences.Count, ST_VectorBaseType.Lpstr);

			// TitlesOfParts holds one entry per worksheet, in worksheet order, then one per defined
			// name. Its length is fixed by the counts passed above, so the loop cannot run past either collection.
			for (int i = 0; i < vector.Elements.Length; i++)
				vector.Elements[i] = i < worksheetCount ? workbook.Worksheets[i].Name : workbook.NamedReferences[i - worksheetCount].Name;

			// HeadingPairs and TitlesOfParts each wrap a vector written by
			// VariantUtilities.SaveVector, and each is closed after its vector.
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteTitlesOfPartsElement(this);
			VariantUtilities.SaveVector(this, vector);
			this.XmlWriteManager.WriteEndElement();

			// <Manager />
			if (false == String.IsNullOrEmpty(workbook.DocumentProperties.Manager))
			{
				// A Manager that is null or empty is not written at all, so a later load leaves
				// DocumentProperties.Manager untouched.
				NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteManagerElement(this, workbook.DocumentProperties.Manager);
				this.XmlWriteManager.WriteEndElement();
			}

			// <Company />
			if (false == String.IsNullOrEmpty(workbook.DocumentProperties.Company))
			{
				// Follows the same rule as Manager: an empty Company produces no element.
				NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteCompanyElement(this, workbook.DocumentProperties.Company);
				this.XmlWriteManager.WriteEndElement();
			}

			// <LinksUpToDate />
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteLinksUpToDateElement(this, DefaultLinksUpToDateValue);
			this.XmlWriteManager.WriteEndElement();

			// <SharedDoc/>
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteSharedDocElement(this, DefaultSharedDocValue);
			this.XmlWriteManager.WriteEndElement();

			// <HyperlinksChanged />
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteHyperlinksChangedElement(this, DefaultHyperlinksChangedValue);
			this.XmlWriteManager.WriteEndElement();

			// <AppVersion />
			NamespaceDefinitions.OfficeDocumentExtendedProperties.WriteAppVersionElement(this, DefaultAppVersionValue);
			// AppVersion is the last child; the WriteEndElement that follows it closes Properties,
			// which was opened at the start.
			this.XmlWriteManager.WriteEndElement();

			// </Properties>
			this.XmlWriteManager.WriteEndElement();
		}
		#endregion]

		#region LoadElements

		#region LoadAppVersionElement

		/// <summary>
		/// The version string is read to consume the element, but it is not stored; SaveCore writes
		/// DefaultAppVersionValue instead.
		/// </summary>
		private static void LoadAppVersionElement(XmlPartManagerBase partManager)
		{
			string appVersion;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadAppVersionElement(partManager, out appVersion);
		}
		#endregion LoadAppVersionElement

		#region LoadApplicationElement

		private static void LoadApplicationElement(XmlPartManagerBase partManager)
		{
			string application;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadApplicationElement(partManager, out application);
		}
		#endregion LoadApplicationElement

		#region LoadCompanyElement

		private static void LoadCompanyElement(XmlPartManagerBase partManager)
		{
			// Finds the DocumentProperties that LoadPropertiesElement pushed. If Company appears
			// where nothing of that type is on the stack, the element is left unread and nothing
			// is assigned.
			DocumentProperties documentProperties = partManager.ContextStack.Get<DocumentProperties>();

			if (documentProperties == null)
				return;

			string company;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadCompanyElement(partManager, out company);

			// An empty Company element assigns whatever ReadCompanyElement returned. SaveCore
			// writes Company back only when that value is non-empty.
			documentProperties.Company = company;
		}
		#endregion LoadCompanyElement

		#region LoadDocSecurityElement

		private static void LoadDocSecurityElement(XmlPartManagerBase partManager)
		{
			int docSecurity;
			// Read only to consume the element; every save writes DefaultDocSecurityValue.
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadDocSecurityElement(partManager, out docSecurity);
		}
		#endregion LoadDocSecurityElement

		#region LoadHeadingPairsElement

		private static void LoadHeadingPairsElement(XmlPartManagerBase partManager)
		{
			// Do nothing.
			// The information will just be recomputed when saving so there is no need to deserialize the data.
		}
		#endregion LoadHeadingPairsElement

		#region LoadHyperlinksChangedElement

		private static void LoadHyperlinksChangedElement(XmlPartManagerBase partManager)
		{
			bool hyperlinksChanged;
			// Read and then dropped, like LinksUpToDate, ScaleCrop and SharedDoc; each of these is
			// saved from its Default constant.
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadHyperlinksChangedElement(partManager, out hyperlinksChanged);
		}
		#endregion LoadHyperlinksChangedElement

		#region LoadLinksUpToDateElement

		private static void LoadLinksUpToDateElement(XmlPartManagerBase partManager)
		{
			bool linksUpToDate;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadLinksUpToDateElement(partManager, out linksUpToDate);
		}
		#endregion LoadLinksUpToDateElement

		#region LoadManagerElement

		private static void LoadManagerElement(XmlPartManagerBase partManager)
		{
			// Handles Manager the same way as Company: it needs the DocumentProperties pushed by
			// the Properties callback and assigns the value read.
			DocumentProperties documentProperties = partManager.ContextStack.Get<DocumentProperties>();

			if (documentProperties == null)
				return;

			string manager;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadManagerElement(partManager, out manager);

			documentProperties.Manager = manager;
		}
		#endregion LoadManagerElement

		#region LoadPropertiesElement

		private static void LoadPropertiesElement(XmlPartManagerBase partManager)
		{
			// Push a temporary destination
			ObjectModelExcelDocumentManager documentManager = GetExcelDocumentManager(partManager);
			// Pushing the workbook's own DocumentProperties lets the Company and Manager callbacks
			// write straight into the workbook when they run for child elements.
			partManager.ContextStack.Push(documentManager.Workbook.DocumentProperties);
		}
		#endregion LoadPropertiesElement

		#region LoadScaleCropElement

		private static void LoadScaleCropElement(XmlPartManagerBase partManager)
		{
			bool scaleCrop;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadScaleCropElement(partManager, out scaleCrop);
		}
		#endregion LoadScaleCropElement

		#region LoadSharedDocElement

		private static void LoadSharedDocElement(XmlPartManagerBase partManager)
		{
			bool sharedDoc;
			NamespaceDefinitions.OfficeDocumentExtendedProperties.ReadSharedDocElement(partManager, out sharedDoc);
		}
		#endregion LoadSharedDocElement

		#region LoadTitlesOfPartsElement

		private static void LoadTitlesOfPartsElement(XmlPartManagerBase partManager)
		{
			// Do nothing.
			// The information will just be recomputed when saving so there is no need to deserialize the data.
		}
		#endregion LoadTitlesOfPartsElement

		#region LoadVectorEndElement

		private static void LoadVectorEndElement(XmlPartManagerBase partManager)
		{
			CT_Vector vector = partManager.ContextStack.Get<CT_Vector>();
		}
		#endregion LoadVectorEndElement

		#endregion LoadElements

		#region ExcelDocumentManager
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		/// <summary>
		/// Assumes the part manager was created by an ObjectModelExcelDocumentManager; with any
		/// other document manager the cast throws InvalidCastException.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}
		#endregion //ExcelDocumentManager

		#region Constants

		/// <summary>
		/// Built once when the class is first used; the constructor's callback registrations happen
		/// at that point.
		/// </summary>
		public static readonly ObjectModelExtendedPropertiesPartManager Instance = new ObjectModelExtendedPropertiesPartManager();

		#endregion Constants

	}

#pragma warning restore CS1591

	#endregion ObjectModelExtendedPropertiesPartManager Class
}
