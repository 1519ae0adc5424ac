using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz
{
    // 009 RegistFreeDrawSheetInfo / RegistReportFreeDrawSheet の入口。ReportBiz がビルドに入ったら .cs にする。
    public partial class ReportBiz
    {
        /// <summary>
        /// 帳票の FreeDraw シート情報を登録します(FreeDrawSheetInfoBiz.Regist)。
        /// </summary>
        public XElement RegistFreeDrawSheetInfo(ConMasPage page)
        {
            return new FreeDrawSheetInfoBiz(page.Request, ConnectionManager, page.AuthManager).Regist();
        }

        /// <summary>
        /// 帳票の FreeDraw シートのファイルを登録します(ReportFreeDrawSheetBiz.Regist)。
        /// </summary>
        public XElement RegistReportFreeDrawSheet(ConMasPage page)
        {
            return new ReportFreeDrawSheetBiz(page.Request, ConnectionManager, page.AuthManager).Regist();
        }
    }
}
