using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 管理画面共通処理（記録書自動生成）
    /// </summary>
    public partial class Common
    {
        /// <summary>
        /// 自動生成APIが返すメッセージを置換します。リソースキーであればそのリソース文言、そうでなければメッセージのまま返します。
        /// </summary>
        /// <param name="message">メッセージ(リソースキー)</param>
        /// <returns>表示メッセージ</returns>
        public static string ReplaceAutoGenerateResouce(string message)
        {
            if (string.IsNullOrEmpty(message)) return message;
            return IRResource.ResourceManager.GetString(message, IRResource.Culture) ?? message;
        }
    }
}
