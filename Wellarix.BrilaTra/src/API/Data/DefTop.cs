/*
 * Holds one record's values as public get/set auto-properties with no logic, validation or
 * defaults beyond the language's own, so any caller can read or replace any field in any order.
 * Apart from DefTopId, every value-typed property is nullable, so a value that is absent stays
 * null instead of becoming zero or the minimum date.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    public class DefTop
    {
        /// <summary>
        /// The only non-nullable value property, so a new instance starts at 0 until a caller
        /// assigns it.
        /// </summary>
        public int DefTopId { get; set; }
        public int? DefTopOrg { get; set; }
        public int? RevNo { get; set; }
        public string DefTopName { get; set; }
        /// <summary>
        /// Typed as nullable decimal rather than bool, so any numeric value or null is accepted;
        /// nothing in this class limits it to a fixed set, and the same holds for the other
        /// decimal? properties.
        /// </summary>
        public decimal? ReportType { get; set; }
        public int? DefSheetCount { get; set; }
        public decimal? AutoGen { get; set; }
        public decimal? PublicStatus { get; set; }
        public decimal? AutoSelectGen { get; set; }
        public decimal? MobileSave { get; set; }
        public decimal? RemarksEdit { get; set; }
        public string Thumbnail { get; set; }
        public string XmlData { get; set; }
        /// <summary>
        /// Ten numbered name properties and ten matching value properties follow; only the shared
        /// numeric suffix links TopRemarksName1 to TopRemarks1, and nothing here keeps each pair
        /// filled together.
        /// </summary>
        public string TopRemarksName1 { get; set; }
        public string TopRemarksName2 { get; set; }
        public string TopRemarksName3 { get; set; }
        public string TopRemarksName4 { get; set; }
        public string TopRemarksName5 { get; set; }
        public string TopRemarksName6 { get; set; }
        public string TopRemarksName7 { get; set; }
        public string TopRemarksName8 { get; set; }
        public string TopRemarksName9 { get; set; }
        public string TopRemarksName10 { get; set; }
        public string TopRemarks1 { get; set; }
        public string TopRemarks2 { get; set; }
        public string TopRemarks3 { get; set; }
        public string TopRemarks4 { get; set; }
        public string TopRemarks5 { get; set; }
        public string TopRemarks6 { get; set; }
        public string TopRemarks7 { get; set; }
        public string TopRemarks8 { get; set; }
        public string TopRemarks9 { get; set; }
        public string TopRemarks10 { get; set; }
        public decimal? Deleted { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        /// <summary>
        /// Stored as given; the class neither sets this timestamp nor checks its DateTimeKind, so
        /// whoever assigns it decides whether it is local or UTC.
        /// </summary>
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
        public string CompleteMail { get; set; }
        /// <summary>
        /// Array properties store the reference they are given, so a caller that changes the array
        /// afterwards changes what this object holds.
        /// </summary>
        public byte[] DefFile { get; set; }
        public string DefFileType { get; set; }
        public string DefFileName { get; set; }
        public byte[] ThumbnailFile { get; set; }
        public byte[] BackgroundImageFile { get; set; }
        public decimal? FinishOutput { get; set; }
        public decimal? EditOutput { get; set; }
        public decimal? RoleCreateMode { get; set; }
        public decimal? MobileReportSave { get; set; }
        public string OutputField { get; set; }
        public string ServerVersion { get; set; }
        public string OutputFieldAuto { get; set; }
        public string PicOriginalResolution { get; set; }
        public int? ImageSize { get; set; }
        public decimal? ExcelOutput { get; set; }
        public decimal? CanSendMailAsAttachment { get; set; }
        public decimal? CanOpenAsPdf { get; set; }
        public decimal? ReportCopyEnable { get; set; }
        public decimal? MobileEditType { get; set; }
        public decimal? UseApplicantLock { get; set; }
        public decimal? UseInputHistory { get; set; }
        public decimal? UseInitInputJudge { get; set; }
        public string UseInitInputJudgeParameters { get; set; }
        public decimal? UseExclusiveMode { get; set; }
        public decimal? UseExclusiveModeManager { get; set; }
        public string SysRegistUserName { get; set; }
        public string SysUpdateUserName { get; set; }
        /// <summary>
        /// The start and end dates are independent nullable values; nothing here requires the start
        /// to come before the end.
        /// </summary>
        public DateTime? UseStartDate { get; set; }
        public DateTime? UseEndDate { get; set; }
        public string SystemKey1 { get; set; }
        public string SystemKey2 { get; set; }
        public string SystemKey3 { get; set; }
        public string SystemKey4 { get; set; }
        public string SystemKey5 { get; set; }
        public decimal? DefApproveStatus { get; set; }
        public string DefApplicant { get; set; }
        public string DefApplicantName { get; set; }
        public DateTime? DefApplicantDate { get; set; }
        public string DefApplicantComment { get; set; }
        public string DefApprover { get; set; }
        public string DefApproverName { get; set; }
        public DateTime? DefApproverDate { get; set; }
        public string DefApproverComment { get; set; }
        public decimal? UseChangeReason { get; set; }
        public decimal? NoNeedToFillType { get; set; }
        public string NoNeedToFillString { get; set; }
        public string EditMail { get; set; }
        public decimal? CalculateMode { get; set; }
        public decimal? IsSortReport { get; set; }
        /// <summary>
        /// Has the same int type as DefTopId, but it is nullable and this class does not check that
        /// it matches any existing record.
        /// </summary>
        public int? JournalizingDefTopId { get; set; }
        public decimal? RequiredCheckMode { get; set; }
        public decimal? RequiredSaveMode { get; set; }
        public string DesignerVersion { get; set; }
        public string DesignerDisplayVersion { get; set; }
        public int? AutoNumberingRevNo { get; set; }
        /// <summary>
        /// Like every property above, this can be read before it is assigned and then returns null.
        /// </summary>
        public decimal? WorkReportType { get; set; }
    }
}
