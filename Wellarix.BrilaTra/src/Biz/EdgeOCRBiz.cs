using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Util;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 端末の EdgeOCR 利用に要るライセンス情報(APIキーと有効期限)を返します。
    /// </summary>
    public class EdgeOCRBiz : BaseBiz
    {
        /// <summary>
        /// &lt;conmas&gt;&lt;edgeOCR&gt;&lt;tokenId/&gt;&lt;expire/&gt;&lt;limited/&gt;&lt;/edgeOCR&gt;&lt;/conmas&gt; を返します。
        /// ライセンスが無い、EdgeOCR が無い、または期限切れのときはエラーコード 11050。
        /// </summary>
        public XElement GetEdgeOCRCertificate(ConMasHttpContext context)
        {
            LicenseManager license;
            try
            {
                license = LicenseManager.ExistsLisence() ? new LicenseManager() : null;
            }
            catch (Exception)
            {
                license = null;
            }
            if (license == null || !license.EdgeOCR || license.EdgeOCRExpire.Value < DateTime.Today)
                return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.licenceError, "EdgeOCR Licence Error");

            return new XElement("conmas", new XElement("edgeOCR",
                new XElement("tokenId", license.EdgeOCRTokenId),
                new XElement("expire", license.EdgeOCRExpire.Value.ToString("yyyy/MM/dd")),
                new XElement("limited", license.EdgeOCRLimited)));
        }
    }
}
