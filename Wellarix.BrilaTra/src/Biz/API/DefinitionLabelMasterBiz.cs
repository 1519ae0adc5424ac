using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 定義ラベルServiceクラス(mst_label_def / def_label_role)
    /// </summary>
    public class DefinitionLabelMasterBiz : ReportLabelMasterBizSys
    {
        public DefinitionLabelMasterBiz()
            : base("DefinitionLabelMasterBiz.xml", "def", "definitionLabelMaster")
        {
        }

        /// <summary>
        /// labelId / upperLabelId 列はラベルIDのまま使用する
        /// </summary>
        protected override bool IsSystemKeyMode(ConMasHttpContext httpContext)
        {
            return false;
        }
    }
}
