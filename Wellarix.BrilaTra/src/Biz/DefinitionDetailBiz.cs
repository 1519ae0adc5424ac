using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票定義詳細処理
    /// </summary>
    public class DefinitionDetailBiz : LibraryDetailBase
    {
        /// <summary>XMLファイル名</summary>
        private const string XML_FILE_NAME = "DefinitionDetailBiz.xml";

        /// <summary>
        /// 詳細情報を取得します。
        /// </summary>
        /// <param name="page">対象ページ</param>
        /// <returns>詳細情報</returns>
        public override XElement GetDetail(ConMasPage page)
        {
            queryFileName = XML_FILE_NAME;
            return base.GetDetail(page);
        }

        /// <summary>
        /// 帳票定義のURLスキームを返します。
        /// </summary>
        protected override string GetUrlScheme(string topId)
        {
            return ConMasUtility.GetUrlSchemeDefinition(topId);
        }

        /// <summary>
        /// 認証付きの帳票定義のURLスキームを返します。
        /// </summary>
        protected override string GetUrlScheme(string topId, string auth)
        {
            return ConMasUtility.GetUrlSchemeDefinition(topId, auth);
        }
    }
}
