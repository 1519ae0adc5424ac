/*
 * Keeps report state for a partial report business class; the constructor loads its query XML from
 * the ClientSettings folder, and two helpers set or reset a cluster's applyLock child in place,
 * returning the same element.
 */
using Wellarix.BrilaTra.Common;
using System.Data;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz
{
    public partial class ReportBiz : ReportBase
    {
        protected XElement xSrcReport;
        protected ReportTable reportTable;
        private AutoNumberingOperator autoNumberingOperator;

        private DataTable _ImageLengthList;
        protected byte[] defaultTopThumbnail;

        protected bool needBackground = true;
        protected string roleCreateMode = "0";
        private bool isFirstSheetFD = false;
        private XElement xUploadFile = null;

        public ReportBiz()
        {
            xmlFileName = "ReportBiz.xml";
            topIdSeqName = "rep_top_rep_top_id_seq";
            sheetIdSeqName = "rep_sheet_rep_sheet_id_seq";
            // The setting is joined directly to the file name, so it must end with a path
            // separator; a missing key leaves just the file name.
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);
        }

        /// <summary>
        /// クラスターに申請ロックを掛ける
        /// </summary>
        /// <param name="xCluster"></param>
        /// <param name="value">1：申請中</param>
        /// <returns></returns>
        protected XElement SetClusterApplyLock(XElement xCluster, string value)
        {
            // Creating the element first keeps the assignment below from hitting null; an existing
            // value is overwritten.
            if (xCluster.Element("applyLock") == null)
            {
                xCluster.Add(new XElement("applyLock"));
            }
            xCluster.Element("applyLock").Value = value;

            return xCluster;
        }

        /// <summary>
        /// クラスターの申請ロックを解除する
        /// </summary>
        /// <param name="xCluster"></param>
        /// <returns></returns>
        protected XElement ClearClusterApplyLock(XElement xCluster)
        {
            // Unlike the setter, this leaves a cluster without applyLock unchanged rather than
            // adding one.
            if (xCluster.Element("applyLock") != null)
            {
                xCluster.Element("applyLock").Value = "0";
            }
            return xCluster;
        }
    }
}
