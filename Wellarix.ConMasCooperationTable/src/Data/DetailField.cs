namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// 連動テーブルのカラム（クラスタ）を定義するクラスです。
    /// </summary>
    public class DetailField
    {
        /// <summary>
        /// 列番号(ない場合は0)
        /// </summary>
        public int ColNo { get; set; }

        /// <summary>
        /// 数値かテキストの型(N:数値 D:日時 I:時間 T:テキスト)
        /// </summary>
        public string FieldType { get; set; }

        /// <summary>
        /// シート番号
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// クラスタID
        /// </summary>
        public int ClusterId { get; set; }

        public DetailField()
        {
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="sheetNo">シート番号</param>
        /// <param name="clusterId">クラスタID</param>
        /// <param name="fieldType">数値かテキストの型</param>
        public DetailField(int sheetNo, int clusterId, string fieldType)
        {
            SheetNo = sheetNo;
            ClusterId = clusterId;
            FieldType = fieldType;
        }

        /// <summary>
        /// 設定したカラムのフィールド名を取得します。(cluster_{シート番号}_{クラスタID}_{型})
        /// </summary>
        public virtual string GetFieldName()
        {
            return string.Format("cluster_{0}_{1}_{2}", SheetNo, ClusterId, FieldType);
        }
    }
}
