namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// アイテムの種別を表す列挙値
    /// </summary>
    // BIM360上のアイテムの種別
    public enum ItemType
    {
        /// <summary>
        /// This enum has the same members as Google.ItemType but is a separate type; values do not
        /// convert between them.
        /// </summary>
        Drive,    // ドライブ
        Folder,   // フォルダ
        File      // ファイル
    }
}
