namespace ConMasManager.Models
{
    /// <summary>
    /// クラスター種別(def_cluster.cluster_type の値、定義のチャット通知フィルターの入力チェックで使用)
    /// </summary>
    public enum ClusterTypes
    {
        KeyboardText,
        Handwriting,
        Numeric,
        InputNumeric,
        Calculate,
        MCNCalculate,
        NumberHours,
        Date,
        CalendarDate,
        Time,
        Check,
        Select,
        MultipleChoiceNumber,
        MultiSelect,
    }

    /// <summary>チャット通知フィルターの条件(value2/value4、"0" は一致で To を使わない)</summary>
    public enum RangeCondition
    {
        Equals = 0,
    }

    /// <summary>メール通知フィルターの条件(value2/value4、"0" は一致で To を使わない)</summary>
    public enum MailFilterCondition
    {
        Between = 0,
    }
}
