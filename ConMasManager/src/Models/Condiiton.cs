namespace ConMasManager.Models
{
    /// <summary>範囲検索の開始条件（コード 0:以上と等しい 1:より大きい 2:以上）。MyHelper.ReplaceCodeToName の種別</summary>
    public enum FromCondiiton
    {
        Equal = 0,
        Bigger = 1,
        EqualBigger = 2
    }

    /// <summary>範囲検索の終了条件（コード 1:より小さい 2:以下）。MyHelper.ReplaceCodeToName の種別</summary>
    public enum ToCondiiton
    {
        Smaller = 1,
        EqualSmaller = 2
    }

    /// <summary>選択項目の検索条件（コード 0:等しい 1:等しくない 2:含む 3:含まない）。MyHelper.ReplaceCodeToName の種別</summary>
    public enum SelectCondiiton
    {
        Equal = 0,
        NotEqual = 1,
        Include = 2,
        NotInclude = 3
    }
}
