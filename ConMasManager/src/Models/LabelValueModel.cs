namespace ConMasManager.Models
{
    /// <summary>
    /// ラベル値のモデル（DefReportController の using static が参照します）
    /// </summary>
    public static class LabelValueModel
    {
    }
}
