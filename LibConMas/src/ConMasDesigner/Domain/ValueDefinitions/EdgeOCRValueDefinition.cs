/*
 * Holds fixed lookup arrays that other code tests membership against: text and barcode reading
 * categories, cluster-type groups for output and table use, and image resource paths. Default,
 * Alphanumeric, Japanese, Numeric and Ascii are repeated in three separate arrays, so editing one
 * leaves the others unchanged. There are no methods, and every field is built once, when the class
 * is first touched. Static initializers run top to bottom, so SelectableCategory must stay below
 * ReadingCategories; above it, Except would receive null, throw, and fail the type initializer.
 * SelectableCategory keeps Enum.GetValues' ascending-value order, minus EvidenceImage and any
 * duplicate values that Except drops.
 */
using System;
using System.Linq;
using ConMasDesigner.Domain.Enums;
using LibConMas.ImageDb;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    /// <summary>
    /// Value definitions used by EdgeOCR.
    /// </summary>
    public static class EdgeOCRValueDefinition
    {
        /// <summary>
        /// Categories with mapping text settings (とりこみ設定)
        /// </summary>
        public static ReadingCategory[] MappingTextCategory = {
            ReadingCategory.Default,
            ReadingCategory.Alphanumeric,
            ReadingCategory.Japanese,
            ReadingCategory.Numeric,
            ReadingCategory.Ascii
        };
        
        /// <summary>
        /// Barcode categories.
        /// </summary>
        public static ReadingCategory[] BarcodeCategory = {
            ReadingCategory.QRCode,
            ReadingCategory.Codabar,
            ReadingCategory.Code39,
            ReadingCategory.Code93,
            ReadingCategory.Code128,
            ReadingCategory.DataMatrix,
            ReadingCategory.EAN8,
            ReadingCategory.EAN13,
            ReadingCategory.UPCA,
            ReadingCategory.MicroQRCode,
            ReadingCategory.PDF417,
            ReadingCategory.UPCE,
            ReadingCategory.ITF,
            ReadingCategory.Aztec,
            ReadingCategory.RMQRCode
        };
        
        /// <summary>
        /// Categories that can use a dictionary.
        /// </summary>
        public static ReadingCategory[] UseDictionaryTargetCategory = {
            ReadingCategory.Default,
            ReadingCategory.Alphanumeric,
            ReadingCategory.Japanese,
            ReadingCategory.Numeric,
            ReadingCategory.Ascii,
        };

        /// <summary>
        /// All categories
        /// </summary>
        public static ReadingCategory[] ReadingCategories = (ReadingCategory[])Enum.GetValues(typeof(ReadingCategory));

        /// <summary>
        /// Categories that can be selected
        /// </summary>
        public static ReadingCategory[] SelectableCategory = ReadingCategories.Except(new[] { ReadingCategory.EvidenceImage }).ToArray();
        
        /// <summary>
        /// Category that can set parameters related to tabulation
        /// </summary>
        public static ReadingCategory[] MatchingTableCategory = new[]
        {
            ReadingCategory.Default,
            ReadingCategory.Alphanumeric,
            ReadingCategory.Japanese,
            ReadingCategory.Numeric,
            ReadingCategory.Ascii
        };
        
        /// <summary>
        /// Tag output category
        /// </summary>
        public static ClusterType[] EdgeOCRClusterAllOutputCategory = new[]
        {
            ClusterType.KeyboardText,
            ClusterType.InputNumeric,
            ClusterType.Date,
            ClusterType.CalendarDate,
            ClusterType.Time,
            ClusterType.Image,
        };
        
        /// <summary>
        /// Tag output category: Default
        /// </summary>
        public static ClusterType[] EdgeOCRClusterOutputCategoryDefault = new[]
        {
            ClusterType.KeyboardText,
            ClusterType.InputNumeric,
        };
        
        /// <summary>
        /// Tag output category: Date and time
        /// </summary>
        public static ClusterType[] EdgeOCRClusterOutputCategoryDateTime = new[]
        {
            ClusterType.Date,
            ClusterType.CalendarDate,
        };
        
        /// <summary>
        /// Tag output category: Time
        /// </summary>
        public static ClusterType[] EdgeOCRClusterOutputCategoryTime = new[]
        {
            ClusterType.Time,
        };
        
        /// <summary>
        /// Tag output category: Image
        /// </summary>
        public static ClusterType[] EdgeOCRClusterOutputCategoryImage = new[]
        {
            ClusterType.Image,
        };

        /// <summary>
        /// Cluster types that can be used with a collation table.
        /// </summary>
        public static ClusterType[] ClusterTypesThatCanBeUsedWithTable =
        {
            ClusterType.KeyboardText,
            ClusterType.InputNumeric,
            ClusterType.Date,
            ClusterType.CalendarDate,
            ClusterType.Time
        };

        /// <summary>
        /// Cluster types that can be used with a collation data table.
        /// </summary>
        public static ClusterType[] ClusterTypesThatCanBeUsedWithCollationDataTable =
        {
            ClusterType.KeyboardText,
            ClusterType.InputNumeric,
            ClusterType.Numeric,
            ClusterType.NumberHours,
            ClusterType.Select,
            ClusterType.MultiSelect,
            ClusterType.SelectMaster,
            ClusterType.LoginUser,
            ClusterType.Gps,
            ClusterType.QRCode,
            ClusterType.Calculate
        };
        
        /// <summary>
        /// Five cluster types: KeyboardText and InputNumeric, which the table arrays above also
        /// list, plus Numeric, Calculate and Select. Unlike ClusterTypesThatCanBeUsedWithTable, it
        /// holds none of Date, CalendarDate or Time. It is a plain array that is read by
        /// membership, with nothing derived from it inside this class. Because the field is not
        /// readonly, any code that reassigns it or writes into its elements changes what every
        /// later reader sees.
        /// </summary>
        public static ClusterType[] EdgeOCRClusterOfDateDeterminationInBasedOnTimeOfReading =
        {
            ClusterType.KeyboardText,
            ClusterType.InputNumeric,
            ClusterType.Numeric,
            ClusterType.Calculate,
            ClusterType.Select
        };
        
        /// <summary>
        /// Label icons for the master table.
        /// </summary>
        public static readonly string[] MasterTableLabelIcon = new[]
        {
            "/ConMasClient;component/Images/label_01_16.png",
            "/ConMasClient;component/Images/label_02_16.png",
            "/ConMasClient;component/Images/label_03_16.png",
            "/ConMasClient;component/Images/label_04_16.png",
            "/ConMasClient;component/Images/label_05_16.png",
            "/ConMasClient;component/Images/label_06_16.png",
            "/ConMasClient;component/Images/label_07_16.png",
            "/ConMasClient;component/Images/label_08_16.png",
            "/ConMasClient;component/Images/label_09_16.png",
            "/ConMasClient;component/Images/label_10_16.png",
        };
    }
}
