/*
 * Keeps a package part's XML as raw bytes, along with the internally targeted parts it relates to,
 * so they can be written back without being parsed. Load is the only way to build an instance: it
 * reads the manager's active part and copies each related part's bytes, content type, path and
 * relationship id. Save later recreates those related parts through a manager and then writes the
 * stored XML to the given stream. PartPath and ContentType describe the main part itself.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.Core.Packaging;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
namespace Infragistics.Documents.Excel.Serialization
{
	internal class RoundTripControlData
    {
        #region Nested Data Structures

        /// <summary>
        /// One related part captured at load time; Save passes every field back unchanged to
        /// CreatePart.
        /// </summary>
        private class RoundTripPartData
        {
            #region Members

            public byte[] Data;
            public string RelationshipId;
            public string ContentType;
            public string PartPath;
            #endregion Members
        } 
        #endregion Nested Data Structures

        #region Members

        private byte[] _xmlData;
        private List<RoundTripPartData> _relationships = new List<RoundTripPartData>();

		public string PartPath;
		public string ContentType;
		
		public bool HasBeenConsumed;

        #endregion Members

        /// <summary>
        /// Private so that instances only come from Load, which fills all of the captured state.
        /// </summary>
        private RoundTripControlData()
        {

        }

        #region Methods

        #region Load
        public static RoundTripControlData Load(
            ObjectModelExcelDocumentManager manager, 
            Stream contentTypeStream, 
            string contentType)
        {
            RoundTripControlData result = new RoundTripControlData();
            result.ContentType = contentType;
            // Relationships are also read from ActivePart below, so the manager's active part must
            // be the part whose content is in contentTypeStream.
            result.PartPath = manager.ActivePart.Uri.ToString();
            result._xmlData = Infragistics.Documents.Core.Utilities.StreamToArray(contentTypeStream);

            foreach (IPackageRelationship relationship in manager.ActivePart.GetRelationships())
            {
                // External targets are neither recorded nor recreated by Save.
                if (relationship.TargetMode == RelationshipTargetMode.Internal)
                {
                    byte[] data = manager.GetPartData(relationship) as byte[];
                    // A relationship whose part data is not a byte array is skipped, so that part
                    // will be absent after Save.
                    if (data != null)
                    {
                        Uri targetPartUri = PackageUtilities.GetTargetPartPath(relationship);
                        IPackagePart part = manager.GetPart(targetPartUri);

                        result._relationships.Add(new RoundTripPartData
                        {
                            ContentType = part.ContentType,
                            RelationshipId = relationship.Id,
                            Data = data,
                            PartPath = targetPartUri.ToString()
                        });
                    }
                }
            }

            return result;
        }
        #endregion Load

        #region Save
        public void Save(
            ObjectModelExcelDocumentManager manager,
            Stream contentTypeStream)
        {
            // Related parts are created before the XML is written, and each reuses the
            // relationship id captured at load, so the ids match those recorded alongside the
            // unchanged XML.
            foreach (RoundTripPartData partData in this._relationships)
            {
                string allocatedPartId;
                manager.CreatePart(
                    partData.ContentType, 
                    partData.PartPath, 
                    partData.Data, 
                    out allocatedPartId, 
                    partData.RelationshipId);
            }

            // Writes the complete original XML bytes; this class never alters _xmlData between
            // Load and Save.
            contentTypeStream.Write(_xmlData, 0, _xmlData.Length);
        }
        #endregion Save 
       
        #endregion Methods



    }
}
