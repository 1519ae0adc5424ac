namespace ConMasManager.Models
{
    /// <summary>
    /// クラスター種別・報告書XML要素名の定数(入力帳票の編集チェックで使用)
    /// </summary>
    public static class Cluster
    {
        public const string TYPE_ACTION = "Action";
        public const string TYPE_APPROVE = "Approve";
        public const string TYPE_AUDIORECORDING = "AudioRecording";
        public const string TYPE_CALCULATE = "Calculate";
        public const string TYPE_CALENDARDATE = "CalendarDate";
        public const string TYPE_CHECK = "Check";
        public const string TYPE_CREATE = "Create";
        public const string TYPE_DATE = "Date";
        public const string TYPE_DRAWING_IMAGE = "DrawingImage";
        public const string TYPE_FIXED_TEXT = "FixedText";
        public const string TYPE_FREEDRAW = "FreeDraw";
        public const string TYPE_FREE_TEXT = "FreeText";
        public const string TYPE_GPS = "Gps";
        public const string TYPE_HANDWRITING = "Handwriting";
        public const string TYPE_INPUT_NUMERIC = "InputNumeric";
        public const string TYPE_INSPECT = "Inspect";
        public const string TYPE_KEYBOARDTEXT = "KeyboardText";
        public const string TYPE_LATEST_UPDATE = "LatestUpdate";
        public const string TYPE_LATEST_UPDATE_DATE = "LatestUpdateDate";
        public const string TYPE_MULTIPLECHOICENUMBER = "MultipleChoiceNumber";
        public const string TYPE_MULTISELECT = "MultiSelect";
        public const string TYPE_NUMBER_HOURS = "NumberHours";
        public const string TYPE_NUMERIC = "Numeric";
        public const string TYPE_REGISTRATION = "Registration";
        public const string TYPE_REGISTRATION_DATE = "RegistrationDate";
        public const string TYPE_SELECT = "Select";
        public const string TYPE_TIME = "Time";
        public const string TYPE_TIMECALCULATE = "TimeCalculate";
        public const string CLUSTER_IMAGE = "Image";
        /// <summary>チェック未選択(大文字で比較)</summary>
        public const string FALSE = "FALSE";
        /// <summary>画像ファイルのContent-Type接頭辞</summary>
        public const string IMAGE_MIME_TYPE = "image/";
        public const string XML_TOP = "top";
        public const string XML_SHEETS = "sheets";
        public const string XML_SHEET = "sheet";
        public const string XML_CLUSTERS = "clusters";
        public const string XML_CLUSTER = "cluster";
        public const string XML_CLUSTER_ID = "clusterId";
        public const string XML_REP_SHEET_ID = "repSheetId";
        public const string XML_VALUE = "value";
        public const string XML_DISPLAY_VALUE = "displayValue";
    }

    /// <summary>
    /// 承認クラスターの報告書XML要素名
    /// </summary>
    public static class ApproveCluster
    {
        public const string XML_VALUE = "value";
        public const string XML_APPLICANT = "applicant";
        public const string XML_APPLICANT_COMMENT = "applicantComment";
        public const string XML_APPROVER = "approver";
        public const string XML_APPROVAL_DATE = "approvalDate";
        public const string XML_APPROVER_COMMENT = "approverComment";
    }

    /// <summary>
    /// 共通定数
    /// </summary>
    public static class ConMasWebConstant
    {
        public static class CommonConstant
        {
            public const string FLG_ON = "1";
            public const string CONST_FALSE = "false";
            public const string SPACE = " ";
        }
    }
}

namespace ConMasManager.Models
{
    /// <summary>報告書の確認状態(rep_top.edit_refer_status)</summary>
    public enum EditReferStatus
    {
        None = 0,
        編集中 = 1,
        確認済み = 4,
    }

    /// <summary>完了時の出力(rep_top.finish_output)</summary>
    public enum FinishOutput
    {
        既定帳票 = 1,
    }

    /// <summary>編集時の出力(rep_top.edit_output)</summary>
    public enum EditOutput
    {
        既定帳票 = 1,
    }

    /// <summary>必須入力チェック(rep_top.required_check_mode、既定 0)</summary>
    public enum RequiredCheckMode
    {
        チェックしない = 0,
        チェックする = 1,
    }

    /// <summary>必須未入力時の保存(rep_top.required_save_mode、既定 0)</summary>
    public enum RequiredSaveMode
    {
        警告して保存可 = 0,
        保存不可 = 1,
    }

    /// <summary>チャット通知フィルターの条件(value2/value4、"0" は一致で To を使わない)</summary>
    public enum DirectCondition
    {
        None = 0,
    }

    /// <summary>Webhook 通知フィルターの条件(value2/value4、"0" は一致で To を使わない)</summary>
    public enum eConditionType
    {
        BetweenCondition = 0,
    }
}
