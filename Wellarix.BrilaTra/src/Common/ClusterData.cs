namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスター情報(帳票定義のクラスターと、一括作成・更新で入力された値・検証結果)
    /// </summary>
    public class ClusterData
    {
        /// <summary>定義ID</summary>
        public int TopId { get; set; }
        /// <summary>定義名</summary>
        public string TopName { get; set; }
        /// <summary>シートID(シートなしは -1)</summary>
        public int SheetId { get; set; }
        /// <summary>シート番号(シートなしは -1)</summary>
        public int SheetNo { get; set; }
        /// <summary>クラスターID(クラスターなしは -1)</summary>
        public int ClusterId { get; set; }
        /// <summary>クラスター名</summary>
        public string Name { get; set; }
        /// <summary>クラスター種別</summary>
        public string Type { get; set; }
        /// <summary>入力パラメータ</summary>
        public string InputParameter { get; set; }
        /// <summary>自動生成クラスター</summary>
        public bool IsAutoGen { get; set; }
        /// <summary>外部連携(定義XMLの external)</summary>
        public string IsExternal { get; set; }
        /// <summary>入力値</summary>
        public string InputValue { get; set; }
        /// <summary>検証済み("1")</summary>
        public string Verified { get; set; }
        /// <summary>モバイル一覧の表示順</summary>
        public string MobileListDisplayNo { get; set; }
        /// <summary>モバイル表示("0"/"1")</summary>
        public string MobileDisplay { get; set; }
        /// <summary>検証エラー</summary>
        public bool IsError { get; set; }
        /// <summary>エラー内容(ReportUtils.ErrorType 名 または 文言)</summary>
        public string ErrorMessage { get; set; }
        /// <summary>エラー内容の補足(上限値など)</summary>
        public string ErrorMessageSupply { get; set; }
    }

    /// <summary>
    /// サイズ別に並べる画像付きクラスターの位置(SortreportImagePointer の要素)
    /// </summary>
    public class ImagePointer
    {
    }
}
