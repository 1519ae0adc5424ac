namespace Wellarix.BrilaTra.Constraint
{
    /// <summary>
    /// 帳票定義画面の定数(管理サイトの定義画面モデルが using static で読み込みます)
    /// </summary>
    public static class DefReportConst
    {
    }
}
