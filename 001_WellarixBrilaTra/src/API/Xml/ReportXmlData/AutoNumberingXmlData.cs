namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// 帳票定義XMLの 'autoNumbering' 要素(通番自動採番の設定)
    /// </summary>
    public partial class AutoNumberingXmlData
    {
        /// <summary>
        /// 要素名定義
        /// </summary>
        public static class ElementName
        {
            /// <summary>
            /// 保存回数
            /// </summary>
            public static readonly string SaveCount = "saveCount";

            /// <summary>
            /// リセット
            /// </summary>
            public static readonly string Reset = "reset";
        }
    }
}
