using System.Linq;
using System.Xml.Linq;

namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// 詳細テーブルの各行に持つヘッダー項目(詳細部以外のクラスタ)を定義するクラスです。
    /// </summary>
    public abstract class HeaderFields : DetailFields
    {
        // 値を持たないため集計に入れないクラスタ種別
        private static readonly string[] EXCLUDE_CLUSTER_TYPE = { "FixedText", "FreeText", "FreeDraw", "Image", "AudioRecording", "Action", "DrawingImage" };

        /// <summary>
        /// 詳細部以外の値を持つクラスタをシート番号・クラスタID順に設定します。
        /// </summary>
        public override void Load(XElement xConMas, ReportTableManager.FieldTargetType fieldSelect, int detailNo = 1)
        {
            var xClusters = xConMas.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                .Where(xCluster => !EXCLUDE_CLUSTER_TYPE.Contains(xCluster.Element("type").Value) && !IsDetailCluster(xConMas, xCluster));
            foreach (var xCluster in xClusters)
            {
                Fields.Add(CreateClusterField(xCluster));
            }
        }

        /// <summary>
        /// 指定したクラスタが詳細部(テーブル、ピン項目)のクラスタか判定する
        /// </summary>
        protected abstract bool IsDetailCluster(XElement xConMas, XElement xCluster);
    }

    /// <summary>
    /// テーブル帳票のヘッダー項目。テーブルの行にあるクラスタを除く
    /// </summary>
    public class HeaderFieldsTable : HeaderFields
    {
        protected override bool IsDetailCluster(XElement xConMas, XElement xCluster)
        {
            return xConMas.Element("top").Element("tables").Elements("table").Elements("rows").Elements("row").Elements("clusters").Elements("cluster")
                .Any(xRef => xRef.Element("sheetNo").Value == xCluster.Element("sheetNo").Value && xRef.Element("clusterId").Value == xCluster.Element("clusterId").Value);
        }
    }

    /// <summary>
    /// ピン貼り帳票のヘッダー項目。ピン項目のクラスタを除く
    /// </summary>
    public class HeaderFieldsPin : HeaderFields
    {
        protected override bool IsDetailCluster(XElement xConMas, XElement xCluster)
        {
            return ReportTableUtility.GetDrawingImages(xConMas)
                .Any(xImage => xImage.Elements("pin").Elements("pinDetail").Elements("pinItems").Elements("pinItem")
                    .Any(xRef => (xRef.Element("sheetNo") ?? xImage.Element("sheetNo")).Value == xCluster.Element("sheetNo").Value &&
                                 xRef.Element("clusterId").Value == xCluster.Element("clusterId").Value));
        }
    }
}
