using System.Linq;
using System.Xml.Linq;

namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// ピン貼り帳票の詳細フィールドを定義するクラスです。
    /// detailNo番目のDrawingImageクラスタのピン項目(pinItem)がカラムになります。
    /// </summary>
    public class DetailFieldsPin : DetailFields
    {
        /// <summary>
        /// 指定したXMLを解析し、DetailFieldsクラスに設定します。
        /// </summary>
        public override void Load(XElement xConMas, ReportTableManager.FieldTargetType fieldSelect, int detailNo = 1)
        {
            var xImage = ReportTableUtility.GetDrawingImages(xConMas).ElementAt(detailNo - 1);
            foreach (var xPinItem in xImage.Elements("pin").Elements("pinDetail").Elements("pinItems").Elements("pinItem"))
            {
                // ピン項目にシート番号がなければDrawingImageと同じシート
                var sheetNo = (xPinItem.Element("sheetNo") ?? xImage.Element("sheetNo")).Value;
                var xCluster = FindCluster(xConMas, sheetNo, xPinItem.Element("clusterId").Value);
                // 複数のピンで同じクラスタを使う場合は1カラム
                if (xCluster != null && !Fields.Any(f => f.SheetNo.ToString() == sheetNo && f.ClusterId.ToString() == xCluster.Element("clusterId").Value))
                {
                    Fields.Add(CreateClusterField(xCluster));
                }
            }
        }
    }
}
