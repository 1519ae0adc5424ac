namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 参照資料上位10件の要素型(AutoGenerateBiz.Top10List)。一覧は宣言のみで、読み出す項目はありません。
    /// </summary>
    public class Top10Data
    {
    }
}
