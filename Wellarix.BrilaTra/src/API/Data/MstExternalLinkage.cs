namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 外部連携設定(mst_external_linkage)の1行
    /// </summary>
    public class MstExternalLinkage
    {
        /// <summary>
        /// 連携キー("meid" など)
        /// </summary>
        public string LinkageKey { get; set; }

        /// <summary>
        /// 設定XML
        /// </summary>
        public string XmlData { get; set; }
    }
}
