using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// 自動生成で同じシート番号が再び現れたとき、複写元シート(sheetNoOrg)を複写して新しいシート番号で帳票に追加します。
        /// 入力値・承認情報は空にし、追加したシート番号を copySheetNoList に加えます。
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <param name="xSrcSheet">入力シート(sheetNo = 新しい番号、sheetNoOrg = 複写元)</param>
        /// <param name="xReport">帳票XML</param>
        /// <param name="copySheetNoList">追加したシート番号</param>
        public void AddCopySheetSHEET(DbCommand command, XElement xSrcSheet, XElement xReport, ref List<int> copySheetNoList)
        {
            XElement xOrgSheet = xReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNoOrg").Value);
            if (xOrgSheet == null) return;
            XElement xAddSheet = new XElement(xOrgSheet);
            xAddSheet.Element("sheetNo").Value = xSrcSheet.Element("sheetNo").Value;
            xAddSheet.SetElementValue("sheetNoOrg", xSrcSheet.Element("sheetNoOrg").Value);
            if (xAddSheet.Element("repSheetId") != null) xAddSheet.Element("repSheetId").Value = string.Empty;
            if (xAddSheet.Element("layers") != null)
            {
                xAddSheet.Element("layers").Remove();
                SetDefaultSheetLayer(xAddSheet);
            }
            if (xAddSheet.Element("clusters") != null)
            {
                foreach (var xCluster in xAddSheet.Element("clusters").Elements("cluster"))
                {
                    xCluster.Element("sheetNo").Value = xSrcSheet.Element("sheetNo").Value;
                    foreach (var name in new[] { "value", "displayValue", "approver", "approverName", "approvalDate", "approverComment", "approvalSignImage",
                        "applicant", "applicantName", "applicationDate", "applicantComment" })
                    {
                        if (xCluster.Element(name) != null) xCluster.Element(name).Value = string.Empty;
                    }
                }
            }
            xReport.Element("top").Element("sheets").Add(xAddSheet);
            copySheetNoList.Add(int.Parse(xAddSheet.Element("sheetNo").Value));
        }
    }
}
