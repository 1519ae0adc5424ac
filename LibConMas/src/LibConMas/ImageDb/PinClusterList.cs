namespace LibConMas.ImageDb
{
    /// <summary>
    /// ピン属性一覧のデータ項目
    /// </summary>
    public class PinClusterList
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PinClusterList()
        {
        }

        /// <summary>
        /// シート番号 ;Index
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// クラスタインデックス;Index
        /// </summary>
        /// 
        public int ClusterIndex { get; set; }

        /// <summary>
        /// クラスタ種別名; Name
        /// </summary>
        public string ClusterType { get; set; }

        /// <summary>
        /// クラスタ名名称 ; Name
        /// </summary>
        public string ClusterName { get; set; }
    }
}
