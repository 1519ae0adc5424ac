namespace Wellarix.BrilaTra.Common.Google
{
    // GoogleDrive上のアイテムタイプ
    public enum ItemType
    {
        /// <summary>
        /// This enum shares the name ItemType with Linkage.ItemType, so a file using both
        /// namespaces must qualify it.
        /// </summary>
        Drive,    // ドライブ
        Folder,   // フォルダ
        File      // ファイル
    }

}
