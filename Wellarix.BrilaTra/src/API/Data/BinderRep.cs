using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// binder_rep の1行：バインダー定義から作成したバインダー
    /// </summary>
    [Serializable]
    public class BinderRep
    {
        /// <summary>作業報告書バインダーの種類 (BinderTypeEnum と同じ値)</summary>
        public enum BinderRepType { GENERAL = 0, FIRST = 1, SECOND = 2 }

        /// <summary>作成種別 (BinderCreateTypeEnum と同じ値)</summary>
        public enum BinderCreateType { LIST = 0, LABEL = 1 }

        public int BinderRepId { get; set; }
        public int BinderDefId { get; set; }
        /// <summary>binder_rep_name</summary>
        public string BinderName { get; set; }
        public string BinderDisplayName { get; set; }
        public int BinderType { get; set; }
        public int EditStatusType { get; set; }
        public int? ReportYear { get; set; }
        public int? ReportMonth { get; set; }
        public DateTime? ReportFromDate { get; set; }
        public DateTime? ReportToDate { get; set; }
        public string ReportWeekNum { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
        public string SysRegistUserName { get; set; }
        public string SysUpdateUserName { get; set; }
    }

    /// <summary>binder_rep_src の1行：バインダーの転記元の報告書(原本ID)</summary>
    [Serializable]
    public class BinderRepSrc
    {
        public int BinderRepId { get; set; }
        public int RepTopOrg { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>binder_rep_dest の1行：バインダーの転記先(集計)の報告書(原本ID)</summary>
    [Serializable]
    public class BinderRepDest : BinderRepSrc
    {
    }

    /// <summary>binder_def_src の1行：バインダー定義の転記元の帳票定義(原本ID)</summary>
    [Serializable]
    public class BinderDefSrc : BinderDefDest
    {
    }

    /// <summary>binder_rep_mapping_cluster の1行：バインダー定義のクラスター対応を報告書に当てたもの</summary>
    [Serializable]
    public class BinderRepMappingCluster
    {
        public int BinderRepId { get; set; }
        public int SrcRepTopOrg { get; set; }
        public int SrcRepSheetNo { get; set; }
        public int SrcRepClusterId { get; set; }
        public int DestRepTopOrg { get; set; }
        public int DestRepSheetNo { get; set; }
        public int DestRepClusterId { get; set; }
        public int ReadOnly { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>binder_rep_mapping_table の1行：転記元クラスターと転記先の表の列・行</summary>
    [Serializable]
    public class BinderRepMappingTable
    {
        public int BinderRepId { get; set; }
        public int SrcRepTopOrg { get; set; }
        public int SrcRepSheetNo { get; set; }
        public int SrcRepClusterId { get; set; }
        public int DestRepTopOrg { get; set; }
        public int DestTableNo { get; set; }
        public string DestColumnKey { get; set; }
        public int DestRowNo { get; set; }
        public int ReadOnly { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
