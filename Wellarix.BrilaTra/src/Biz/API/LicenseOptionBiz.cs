using System;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Util;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// API
    /// オプションライセンスの有無(期限切れは無し)を返すビジネスロジック
    /// </summary>
    public class LicenseOptionBiz : BaseBiz
    {
        /// <summary>
        /// ClientSettings の License.xml のオプションライセンスを返します(ライセンスが無いときは例外)。
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <returns>conmas/optionLicense(各オプション 1:有 0:無)</returns>
        public XElement GetOptionLicense(ConMasHttpContext context)
        {
            LicenseManager license = new LicenseManager();

            return new XElement("conmas",
                new XElement("optionLicense",
                    Option("excel", license.Excel, null),
                    Option("api", license.CanUseConMasApi(), null),
                    Option("amiVoice", license.AmiVoice, license.AmiVoiceExpireDate),
                    Option("airWatch", license.AirWatch, license.AirWatchExpirationDate),
                    Option("workFlow", license.WorkFlow, license.WorkFlowExpireDate),
                    Option("freeDraw", license.FreeDraw, license.FreeDrawExpireDate),
                    Option("freeDrawOnly", license.FreeDrawOnly, license.FreeDrawOnlyExpire),
                    Option("scandit", license.Scandit, license.ScanditExpire),
                    Option("iRepoWeb", license.IRepoWeb, license.IRepoWebExpireDate),
                    Option("iRepoChat", license.IRepoChat, license.IRepoChatExpireDate),
                    Option("iRepoLink", license.IRepoLink, license.IRepoLinkExpireDate),
                    Option("edgeOCR", license.EdgeOCR, license.EdgeOCRExpire),
                    Option("mobileIron", license.MobileIron, null),
                    Option("bizMobile", license.BizMobile, null)));
        }

        /// <summary>オプション要素(有りで期限内なら 1)</summary>
        private static XElement Option(string name, bool enabled, DateTime? expire)
        {
            return new XElement(name, enabled && !(expire < DateTime.Today) ? "1" : "0");
        }
    }
}
