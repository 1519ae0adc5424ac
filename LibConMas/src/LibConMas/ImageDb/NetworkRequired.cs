/*
 * Plain holder pairing a parent key and value with Required and ReadOnly flags. The empty
 * constructor sets nothing, so both strings start null and both flags false.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// ネットワーク接続に必要な項目
    /// </summary>
    public class NetworkRequired
    {
        public NetworkRequired() { }
        /// <summary>
        /// 親項目のキー
        /// </summary>
        public string ParentKey { get; set; }
        /// <summary>
        /// 親項目の値
        /// </summary>
        public string ParentValue { get; set; }
        /// <summary>
        /// 必須設定
        /// </summary>
        public bool Required { get; set; }
        /// <summary>
        /// 変更可能かどうか
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}
