namespace Wellarix.BrilaTra.Logic
{
    /// <summary>
    /// 業務処理の共通値(管理サイトの定義画面モデルが using static で読み込みます)
    /// </summary>
    public static class StaticValues
    {
    }
}
