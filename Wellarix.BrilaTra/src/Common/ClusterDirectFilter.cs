using System;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスターの Direct(チャット)通知フィルター
    /// 設定はクラスターの management/direct にあります(形式・判定規則はメール、Webhook と同じ)。
    /// テンプレートID(apply/approve/remand/change)はカンマ区切りで複数指定できます。
    /// </summary>
    [Serializable]
    public class ClusterDirectFilter : ClusterMailFilter
    {
        /// <summary>
        /// クラスターの management/direct からフィルターとテンプレートIDを読み込みます。
        /// </summary>
        public void SetClusterDirectFilter(XElement xCluster)
        {
            SetClusterFilter(xCluster, "direct");
        }

        /// <summary>
        /// クラスターの management/direct にフィルターとテンプレートIDを書き込み、そのクラスターを返します。
        /// </summary>
        public override XElement UpdateClusterFilter(XElement xCluster, ClusterMailFilter filter)
        {
            return UpdateClusterFilter(xCluster, filter, "direct");
        }
    }
}
