/*
 * Defines the OCR scan settings as plain classes for XmlSerializer. A setting holds clusters, and
 * each cluster holds its reading areas and mapping settings. An area may carry a divide setting
 * with its target data, and the mapping settings list which area, or which divided part of one,
 * goes to which output and matching column. Collections start empty so new instances can be walked
 * without null checks.
 */
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Entities.EdgeOCRSettings
{
    public class EdgeOCRSetting
    {
        /// <summary>
        /// Each list item is written as a cluster element inside the EdgeOcrClusters wrapper
        /// element.
        /// </summary>
        [XmlArrayItem("cluster")]
        public List<EdgeOCRCluster> EdgeOcrClusters { get; set; } = new List<EdgeOCRCluster>();
    }

    public class EdgeOCRCluster
    {
        public int SheetNo { get; set; }
        public int ClusterIndex { get; set; }
        /// <summary>
        /// These defaults apply when a new cluster is made, and also when the XML leaves an element
        /// out, since XmlSerializer first creates the object through its parameterless constructor.
        /// </summary>
        public ReadingMode ReadingMode { get; set; } = ReadingMode.SingleScan;
        /// <summary>
        /// XmlSerializer writes a byte array as base64 text.
        /// </summary>
        public byte[] BackgroundImage { get; set; }
        public double? WidthRatio { get; set; }
        public Area[] Areas { get; set; } = new Area[] { };
        public MappingSettings MappingSettings { get; set; } = new MappingSettings();

        public int? MasterTableId { get; set; }
        public string MasterTableName { get; set; }
    }
    public class Area
    {
        /// <summary>
        /// AreaNo is the number that Mapping.AreaNo points to and that Rectangle.No shows.
        /// </summary>
        public int AreaNo { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
        public string Name { get; set; }
        public ReadingCategory ReadingCategory { get; set; }

        /// <summary>
        /// 辞書参照を使用するか否か
        /// </summary>
        public UsingDictionary UseDictionary { get; set; }

        public string Regexp { get; set; }
        public int? MatchingByteMin { get; set; }
        public int? MatchingByteMax { get; set; }
        public string DateTimeFormat { get; set; }
        public DateDetermination DateDetermination { get; set; }
        public DivideSetting DivideValue { get; set; }
    }
    public class DivideSetting
    {
        public DelimiterType? DelimiterType { get; set; }
        public EncodingType? EncodeType { get; set; }
        public ContainsGTIN? ContainsGTIN { get; set; }
        private List<TargetData> _targetData;

        /// <summary>
        /// [XmlElement] writes each item as a repeated TargetData element with no wrapper element.
        /// </summary>
        [XmlElement]
        public List<TargetData> TargetData
        {
            // Recreated on any read that finds null, so the getter never returns null, even after
            // null is assigned.
            get
            {
                if (_targetData == null)
                {
                    _targetData = new List<TargetData>();
                }

                return _targetData;
            }
            set
            {
                _targetData = value;
            }
        }
    }
    public class TargetData
    {
        public int? DividedNo { get; set; }
        public int? StartByte { get; set; }
        public int? Bytes { get; set; }
        public string ApplicationId { get; set; }
        public int? Length { get; set; }
        public string Name { get; set; }
        public int? MatchingByteMin { get; set; }
        public int? MatchingByteMax { get; set; }
        public string DateTimeFormat { get; set; }
        public DateDetermination DateDetermination { get; set; }
    }
    public class MappingSettings
    {
        public ScanDataDestination OutputMode { get; set; }
        public int[] OutputTableNo { get; set; } = new int[] { };
        public int? MatchingTableNo { get; set; }
        public int[] UnmatchedDataTableNo { get; set; } = new int[] { };
        public int[] DateTimeValidationErrorsTableNo { get; set; } = new int[] { };
        public ScanDataLocked IsLocked { get; set; }
        public AllConditionsSatisfiedFlag AllConditionsSatisfied { get; set; }
        /// <summary>
        /// Unlike the arrays above, MappingData has no initializer and stays null until it is set
        /// or read from XML.
        /// </summary>
        public MappingData MappingData { get; set; }
    }

    public class MappingData
    {
        /// <summary>
        /// Each mapping is written as a repeated Mappings element directly under MappingData, with
        /// no wrapper.
        /// </summary>
        [XmlElement]
        public Mapping[] Mappings { get; set; } = new Mapping[] { };
    }

    public class Mapping
    {
        public int No { get; set; }
        public int AreaNo { get; set; }
        /// <summary>
        /// A null DividedNo is shown as "-" in MappingRow.
        /// </summary>
        public int? DividedNo { get; set; }
        public int? SheetNo { get; set; }
        public int? ClusterIndex { get; set; }
        public int? OutputColumnNo { get; set; }
        public int? MatchingColumnNo { get; set; }
        public DuplicationJudgment Unique { get; set; }
    }

    public class DateDetermination
    {
        public TimeJudgmentMode? JudgmentMode { get; set; }
        public string RangeEarliestCluster { get; set; }
        public string RangeLatestCluster { get; set; }
        public TimeUnit? RangeTimeUnit { get; set; }
        public string Earliest { get; set; }
        public TimeDirection? EarliestTimeDirection { get; set; }
        public string Latest { get; set; }
        public TimeDirection? LatestTimeDirection { get; set; }
        public TimeValidationStatus? ValidationStatus { get; set; }
    }
}
