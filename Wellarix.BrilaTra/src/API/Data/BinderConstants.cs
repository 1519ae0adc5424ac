using System.Collections.Generic;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// バインダーの定数
    /// </summary>
    public static class BinderConstants
    {
        /// <summary>N:1 バインダーで選択できる読み取り定義の数</summary>
        public const int SRC_DEF_LIMIT = 10;

        /// <summary>一度に作成できるバインダー数の既定値 (mst_common BINDER_SETTING/BINDER_CREATE_COUNT_MAX が優先)</summary>
        public const int DEFAULT_BINDER_COUNT_MAX = 100;

        /// <summary>転記(マッピング)の対象にしないクラスター種別 (画像・手書き、承認系、計算・アクション)</summary>
        public static readonly List<string> MAPPING_EXCLUDE_CLUSTER_TYPE = new List<string>
        {
            "Image", "FreeDraw", "Handwriting", "Create", "Inspect", "Approve", "Registration", "Action", "Calculate"
        };
    }

    /// <summary>バインダー種別 (binder_def.binder_type / binder_rep.binder_type)</summary>
    public enum BinderTypeEnum
    {
        /// <summary>N:1</summary>
        BinderTypeGeneral = 0,
        /// <summary>日報→週報</summary>
        BinderTypeDaily = 1,
        /// <summary>日報→月報</summary>
        BinderTypeWeekly = 2,
    }

    /// <summary>バインダー種別 (BinderTypeEnum と同じ値)</summary>
    public enum CreateBinderType { BinderType_Sights = 0, BinderType_Weekly = 1, BinderType_Monthly = 2 }

    /// <summary>バインダー種別 (BinderTypeEnum と同じ値)</summary>
    public enum BinderType { Simple = 0, Daily = 1, Weekly = 2 }

    /// <summary>バインダー種別 (BinderTypeEnum と同じ値)</summary>
    public enum BinderTypeList { RealmProc = 0, Binder = 1, WorkReport = 2 }

    /// <summary>バインダーの作成種別 (帳票定義から新規作成：0／既存の帳票から作成(ラベルのみ)：1)</summary>
    public enum BinderCreateTypeEnum
    {
        BinderCreateTypeNew = 0,
        BinderCreateTypeEdit = 1,
    }

    /// <summary>作成種別 (BinderCreateTypeEnum と同じ値)</summary>
    public enum BinderReportCreateType { TYPE_CREATE = 0, TYPE_LABLE_CREATE = 1 }

    /// <summary>作成種別 (BinderCreateTypeEnum と同じ値)</summary>
    public enum CreateType { FromDef = 0, FromRep = 1 }

    /// <summary>集計先帳票の編集 (0:編集可、1:編集禁止)</summary>
    public enum EditStatusTypeEnum
    {
        EditStatusAllow = 0,
        EditStatusProhibit = 1,
    }

    /// <summary>警告メッセージ有りの表示フラグ (binder_def.warning_flg)</summary>
    public enum BinderWarningFlg { WarningNo = 0, WarningYes = 1 }

    /// <summary>帳票定義の作業報告書種別 (def_top.work_report_type: 0=対象外、1=日報、2=週報、3=月報)</summary>
    public enum WorkReportTypeEnum
    {
        None = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
    }

    /// <summary>帳票の状態の条件値</summary>
    public static class COND_REP_STATUS
    {
        /// <summary>rep_top.edit_refer_status</summary>
        public enum Status { NONE = 0, EDITING = 1, COMPLETED = 4 }
    }

    /// <summary>帳票定義の権限の条件値</summary>
    public static class COND_DEF_ROLE
    {
        /// <summary>def_role.role_rep_create</summary>
        public enum RoleRepCreate { NONE = 0, APPROVED = 1 }
    }

    /// <summary>
    /// バインダー(作業報告書)で使う定数
    /// </summary>
    public static class CommonConst
    {
        /// <summary>バインダー種別 (BinderTypeEnum と同じ値)</summary>
        public enum BinderType { General = 0, WeeklyReport = 1, DailyReport = 2 }

        /// <summary>帳票定義の作業報告書種別 (WorkReportTypeEnum と同じ値)</summary>
        public enum DefWorkReportType { None = 0, DailyReport = 1, WeeklyReport = 2, MonthlyReport = 3 }
    }
}
