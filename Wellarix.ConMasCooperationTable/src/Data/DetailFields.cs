using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// 連動テーブルの詳細フィールドの一覧を定義するクラスです。
    /// </summary>
    public abstract class DetailFields
    {
        // 数値型のクラスタ種別
        private static readonly string[] NUMERIC_CLUSTER_TYPE = { "InputNumeric", "Numeric", "NumberHours", "MultipleChoiceNumber", "MCNCalculate", "TimeCalculate" };
        // 日時型のクラスタ種別
        private static readonly string[] DATE_CLUSTER_TYPE = { "Date", "CalendarDate", "RegistrationDate", "LatestUpdateDate" };

        /// <summary>
        /// フィールド一覧
        /// </summary>
        public List<DetailField> Fields { get; } = new List<DetailField>();

        /// <summary>
        /// 指定したXMLを解析し、DetailFieldsクラスに設定します。
        /// </summary>
        /// <param name="xConMas">コーストンのXMLオブジェクト</param>
        /// <param name="fieldSelect">ヘッダー項目か詳細項目か</param>
        /// <param name="detailNo">詳細帳票データのNo</param>
        public abstract void Load(XElement xConMas, ReportTableManager.FieldTargetType fieldSelect, int detailNo = 1);

        /// <summary>
        /// 詳細帳票データを読み込み、指定したXMLよりDetailValuesオブジェクトに変換する
        /// (クラスタのシート番号・クラスタIDから値を取得する)
        /// </summary>
        public virtual DetailValues LoadData(XElement xConMas, ReportTableManager.FieldTargetType fieldSelect, int detailNo = 1)
        {
            var details = new DetailValues();
            Load(xConMas, fieldSelect, detailNo);
            foreach (var field in Fields)
            {
                var xCluster = FindCluster(xConMas, field.SheetNo.ToString(), field.ClusterId.ToString());
                details.Values.Add(new DetailValue
                {
                    Field = field,
                    RowNo = detailNo,
                    SheetNo = field.SheetNo,
                    ClusterIndex = field.ClusterId,
                    Value = xCluster != null && xCluster.Element("value") != null ? xCluster.Element("value").Value : string.Empty
                });
            }
            return details;
        }

        /// <summary>
        /// シート番号・クラスタIDが一致するクラスタを取得する
        /// </summary>
        protected static XElement FindCluster(XElement xConMas, string sheetNo, string clusterId)
        {
            return xConMas.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                .FirstOrDefault(xCluster => xCluster.Element("sheetNo").Value == sheetNo && xCluster.Element("clusterId").Value == clusterId);
        }

        /// <summary>
        /// クラスタからフィールドを生成する。クラスタ種別で数値(N)、日時(D)、テキスト(T)の型を決める
        /// </summary>
        protected static DetailField CreateClusterField(XElement xCluster)
        {
            var clusterType = xCluster.Element("type").Value;
            var fieldType = NUMERIC_CLUSTER_TYPE.Contains(clusterType) ? "N" : DATE_CLUSTER_TYPE.Contains(clusterType) ? "D" : "T";
            return new DetailField(int.Parse(xCluster.Element("sheetNo").Value), int.Parse(xCluster.Element("clusterId").Value), fieldType);
        }
    }
}
