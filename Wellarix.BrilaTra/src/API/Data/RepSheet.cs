/*
 * Holds one record as plain get/set properties with no logic, validation or defaults, so readers
 * see exactly what was last assigned. Strings, byte arrays and nullable members start as null
 * until set.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    public class RepSheet
    {
        /// <summary>
        /// Non-nullable, so this and RepTopId read as 0 when never assigned, not null.
        /// </summary>
        public int RepSheetId { get; set; }
        public int RepTopId { get; set; }
        public int? DefSheetId { get; set; }
        public string RepSheetName { get; set; }
        public int? RepSheetNo { get; set; }

        public string BackgroundImage { get; set; }
        public string InputImage { get; set; }
        public string Thumbnail { get; set; }

        public string XmlData { get; set; }
        /// <summary>
        /// These ten name strings and the ten SheetRemarks strings are independent properties; the
        /// class neither pairs nor checks them.
        /// </summary>
        public string SheetRemarksName1 { get; set; }
        public string SheetRemarksName2 { get; set; }
        public string SheetRemarksName3 { get; set; }
        public string SheetRemarksName4 { get; set; }
        public string SheetRemarksName5 { get; set; }
        public string SheetRemarksName6 { get; set; }
        public string SheetRemarksName7 { get; set; }
        public string SheetRemarksName8 { get; set; }
        public string SheetRemarksName9 { get; set; }
        public string SheetRemarksName10 { get; set; }
        public string SheetRemarks1 { get; set; }
        public string SheetRemarks2 { get; set; }
        public string SheetRemarks3 { get; set; }
        public string SheetRemarks4 { get; set; }
        public string SheetRemarks5 { get; set; }
        public string SheetRemarks6 { get; set; }
        public string SheetRemarks7 { get; set; }
        public string SheetRemarks8 { get; set; }
        public string SheetRemarks9 { get; set; }
        public string SheetRemarks10 { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        /// <summary>
        /// The class never sets either timestamp itself; they stay null unless assigned.
        /// </summary>
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
        /// <summary>
        /// Nullable decimal with no range enforced here; the same holds for ImportImage and
        /// CopyDisable.
        /// </summary>
        public decimal? AutoSelectGen { get; set; }

        public string ImageUrl { get; set; }

        /// <summary>
        /// Arrays are held by reference, so changing an assigned array's contents changes what this
        /// object holds.
        /// </summary>
        public byte[] BackgroundImageFile { get; set; }
        public byte[] ThumbnailFile { get; set; }
        public byte[] InputImageFile { get; set; }

        public decimal? ImportImage { get; set; }

        public int? SheetNoOrg { get; set; }

        public decimal? CopyDisable { get; set; }
    }
}
