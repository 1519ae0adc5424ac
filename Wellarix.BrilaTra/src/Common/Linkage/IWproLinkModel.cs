namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// アイテムの種別を表す列挙値
    /// </summary>
    public enum IWproItemType
    {
        Office,   // オフィス
        Cabinet,  // キャビネット
        Drawer,   // ドロワー
        Folder,   // フォルダ
        File,     // ファイル
        Item = Drawer,    // ドロワー(フォルダツリーの項目)
        Sheet = Folder    // フォルダ(フォルダツリーの項目)
    }
}

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    /// <summary>
    /// 連携処理のステータスを表す列挙値
    /// </summary>
    public enum IWproLinkStatus
    {
        /// <summary>
        /// Retrying is a state between success and failure, not a final outcome.
        /// </summary>
        Success,
        Retrying,
        Failure,
        /// <summary>失敗(上限未満): 次回に再送する</summary>
        NG = Retrying,
        Failed = Retrying,
        /// <summary>失敗(上限到達): 再送しない</summary>
        Error = Failure,
        Aborted = Failure
    }


}
