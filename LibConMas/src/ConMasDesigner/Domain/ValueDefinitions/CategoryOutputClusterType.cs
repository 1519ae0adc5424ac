/*
 * Holds two fixed tables of category-to-field-type pairings, built once by the static constructor
 * the first time the class is touched. Patterns pairs a reading category with the cluster types it
 * may map to. BarcodeCategoryPatterns makes the same choice based on whether a date format and a
 * time format are present. Each row is a CategoryOutputClusterType, and fields a table does not
 * use stay at their defaults.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Enums;
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    /// <summary>
    /// One table row; ReadingCategory is nullable because barcode rows leave it unset, while
    /// Patterns rows leave both format flags false.
    /// </summary>
    public class CategoryOutputClusterType
    {
        public ReadingCategory? ReadingCategory { get; set; }
        public bool HasDateFormat { get; set; }
        public bool HasTimeFormat { get; set; }
        public ClusterType ClusterType { get; set; }
    }

    public static class ValidTableOfCategoryOutputClusterType
    {
        /// <summary>
        /// Both lists are public and settable, so any caller can replace or edit the shared tables
        /// for the rest of the process.
        /// </summary>
        public static List<CategoryOutputClusterType> Patterns { get; set; }
        public static List<CategoryOutputClusterType> BarcodeCategoryPatterns { get; set; }
        static ValidTableOfCategoryOutputClusterType()
        {
            // Example: the five text categories Default, Japanese, Alphanumeric, Ascii and Numeric
            // each appear with both KeyboardText and InputNumeric, DateTime appears with Date and
            // CalendarDate, Time only with Time, and EvidenceImage only with Image; a category
            // listed in several rows pairs with several types.
            Patterns = new List<CategoryOutputClusterType>()
            {
                new CategoryOutputClusterType(){ReadingCategory = ConMasDesigner.Domain.Enums.ReadingCategory.Default, ClusterType = ClusterType.KeyboardText },
                new CategoryOutputClusterType(){ReadingCategory = ConMasDesigner.Domain.Enums.ReadingCategory.Japanese, ClusterType = ClusterType.KeyboardText},
                new CategoryOutputClusterType(){ReadingCategory = ConMasDesigner.Domain.Enums.ReadingCategory.Alphanumeric, ClusterType = ClusterType.KeyboardText},
                new CategoryOutputClusterType(){ReadingCategory = ConMasDesigner.Domain.Enums.ReadingCategory.Ascii, ClusterType = ClusterType.KeyboardText},
                new CategoryOutputClusterType(){ReadingCategory = ConMasDesigner.Domain.Enums.ReadingCategory.Numeric, ClusterType = ClusterType.KeyboardText},
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.Default, ClusterType = ClusterType.InputNumeric },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.Japanese, ClusterType = ClusterType.InputNumeric },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.Alphanumeric, ClusterType = ClusterType.InputNumeric },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.Ascii, ClusterType = ClusterType.InputNumeric },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.Numeric, ClusterType = ClusterType.InputNumeric },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.DateTime, ClusterType = ClusterType.Date },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.DateTime, ClusterType = ClusterType.CalendarDate },
                new CategoryOutputClusterType(){ReadingCategory =ConMasDesigner.Domain.Enums.ReadingCategory.Time, ClusterType = ClusterType.Time },
                new CategoryOutputClusterType(){ReadingCategory = ConMasDesigner.Domain.Enums.ReadingCategory.EvidenceImage, ClusterType = ClusterType.Image },
            };

            // Example: a date format with or without a time format pairs with Date or
            // CalendarDate, a time format alone pairs only with Time, and neither format pairs
            // with KeyboardText or InputNumeric.
            BarcodeCategoryPatterns = new List<CategoryOutputClusterType>()
            {
                new CategoryOutputClusterType(){ HasDateFormat = false, HasTimeFormat = false,ClusterType = ClusterType.KeyboardText },
                new CategoryOutputClusterType(){ HasDateFormat = false, HasTimeFormat = false, ClusterType = ClusterType.InputNumeric },
                new CategoryOutputClusterType(){ HasDateFormat = true, HasTimeFormat = false, ClusterType = ClusterType.Date },
                new CategoryOutputClusterType(){ HasDateFormat = true, HasTimeFormat = false, ClusterType = ClusterType.CalendarDate },
                new CategoryOutputClusterType(){ HasDateFormat = true, HasTimeFormat = true, ClusterType = ClusterType.Date },
                new CategoryOutputClusterType(){ HasDateFormat = true, HasTimeFormat = true, ClusterType = ClusterType.CalendarDate },
                new CategoryOutputClusterType(){ HasDateFormat = false, HasTimeFormat = true, ClusterType = ClusterType.Time },
            };
        }
    }
}
