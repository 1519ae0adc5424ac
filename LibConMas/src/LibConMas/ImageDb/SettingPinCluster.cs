namespace LibConMas.ImageDb
{
    /// <summary>
    /// 認証対象クラスター管理クラス
    /// </summary>
    public class SettingPinCluster
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingPinCluster() { }

        /// <summary>
        /// PIN番号プロパティ
        /// </summary>
        public string PinNo { get; set; }

        /// <summary>
        /// シート番号プロパティ
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// クラスターインデックスプロパティ
        /// </summary>
        public int ClusterIndex { get; set; }

        /// <summary>
        /// クラスタータイププロパティ
        /// </summary>
        public string ClusterType { get; set; }

        /// <summary>
        /// クラスター名プロパティ
        /// </summary>
        public string ClusterName { get; set; }
    }
}
