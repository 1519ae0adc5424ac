/*
 * Holds XML-serializable settings for a data output report view: a filter with a column and one or
 * two values, a field whose element text is its physical name with an isOutput attribute, and an
 * mbcloud settings block. XmlSerializer skips properties marked XmlIgnore, so those carry only
 * in-memory or screen state. A field built with the four-argument constructor works out its
 * IsOutput from its item type and physical name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Wellarix.BrilaTra.Common
{
    [Serializable]
    [XmlRoot("filter")]
    public class DataOutputReportViewFilter
    {
        [XmlElement("columnName")]
        public string ColumnName { get; set; }

        [XmlElement("value1")]
        public string Value1 { get; set; }
        [XmlElement("value2")]
        public string Value2 { get; set; }

        /// <summary>
        /// Not serialized, so only Value1 and Value2 survive an XML round trip.
        /// </summary>
        [XmlIgnore]
        public string[] Values { get; set; }
    }

    [Serializable]
    [XmlRoot("field")]
    [XmlType("field")]
    public class DataOutputReportViewField
    {
        [XmlAttribute("isOutput")]
        public bool IsOutput { get; set; }

        [XmlText]
        public string FieldPhysicalName { get; set; }

        [XmlIgnore]
        public string FieldDisplayName { get; set; }

        [XmlIgnore]
        public ReportViewItemType ItemType { get; set; }

        [XmlIgnore]
        public ReportViewDataType DataType { get; set; }

        [XmlIgnore]
        public int Order { get; set; }
        /// <summary>
        /// Physical names that Basic fields output by default; compared case-sensitively by
        /// List.Contains.
        /// </summary>
        private readonly List<string> defaultOutputField = new List<string> { "rep_top_id", "rep_row_no", "sys_update_user", "sys_update_time" };

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; IsOutput stays false until set or
        /// read from the attribute.
        /// </summary>
        public DataOutputReportViewField()
        {
        }

        public DataOutputReportViewField(string fieldPhysicalName, string fieldDisplayName, ReportViewItemType itemType, ReportViewDataType dataType)
        {
            FieldPhysicalName = fieldPhysicalName;
            FieldDisplayName = fieldDisplayName;
            ItemType = itemType;
            DataType = dataType;
            // Basic fields output only if listed by default, e.g. "rep_row_no" gives true and any
            // other basic name false; Cluster, Table and NA items always output.
            if (ItemType == ReportViewItemType.Basic)
            {
                IsOutput = defaultOutputField.Contains(FieldPhysicalName);
            }
            else
            {
                IsOutput = true;
            }
        }

        /// <summary>
        /// Every data type except Text returns true, including NA.
        /// </summary>
        public bool IsRange()
        {
            return DataType != ReportViewDataType.Text ? true : false;
        }
        public enum ReportViewDataType
        {
            NA = 0,
            Numeric = 1,
            Date = 2,
            Text = 3,
            Interval = 4,
            Decimal = 5,
            Time = 6
        }
        public enum ReportViewItemType
        {
            NA = 0,
            Basic = 1,
            Cluster = 2,
            Table = 3
        }
    }

    [Serializable]
    [XmlRoot("mbcloud")]
    public class DataOutputReportViewMbCloud
    {
        [XmlElement("enabled")]
        public string Enabled { get; set; }

        [XmlElement("encoding")]
        public string Encoding { get; set; }

        [XmlElement("editOutput")]
        public string EditOutput { get; set; }

        /// <summary>
        /// Only an EditOutput of exactly "1" reads as true; null, "0" or other text reads false,
        /// and setting writes "1" or "0".
        /// </summary>
        [XmlIgnore]
        public bool IsEditOutput
        {
            get
            {
                return EditOutput == "1";
            }
            set
            {
                EditOutput = value ? "1" : "0";
            }
        }

        [XmlElement("dataStorageName")]
        public string DataStorageName { get; set; }

        [XmlElement("dateTimeFormat")]
        public string DateTimeFormat { get; set; }

        /// <summary>
        /// "1" sends the physical field names as item names, anything else the display names.
        /// </summary>
        [XmlElement("itemNameType")]
        public string ItemNameType { get; set; }

        /// <summary>
        /// Screen state only: overwrite an existing snapshot definition of the same name.
        /// </summary>
        [XmlIgnore]
        public bool Overwrite { get; set; }

        [XmlIgnore]
        public bool OpenDetailSetting { get; set; }

        [XmlIgnore]
        public bool ExistsSnapshot { get; set; }

        [XmlIgnore]
        public string MessageConfirmOverwrite { get; set; }

    }
}
