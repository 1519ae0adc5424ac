using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// リポートラベルServiceクラス(ラベルIDモード: API_MODE/MST_LABEL_REP_KEY_MODE が 1 以外、管理サイトのデータ入力)
    /// </summary>
    public class ReportLabelMasterBiz : ReportLabelMasterBizSys
    {
        /// <summary>
        /// labelId / upperLabelId 列はラベルIDのまま使用する
        /// </summary>
        protected override bool IsSystemKeyMode(ConMasHttpContext httpContext)
        {
            return false;
        }
    }
}
