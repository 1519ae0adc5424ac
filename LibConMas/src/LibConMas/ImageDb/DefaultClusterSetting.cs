/*
 * Stores a field's default parameter text with its External and ReadOnly integer settings; it only
 * holds values.
 */
namespace LibConMas.ImageDb
{
    public class DefaultClusterSetting
    {
        /// <summary>
        /// デフォルトクラスター設定クラスコンストラクター
        /// </summary>
        public DefaultClusterSetting() { }
        public string InputParameter { get; set; }
        public int External { get; set; }
        public int ReadOnly { get; set; }
    }
}
