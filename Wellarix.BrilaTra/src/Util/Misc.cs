namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// カスタムメニューのzip内ファイル名です。
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// カスタムメニューのロゴのファイル名({0}:custom_id)。
        /// </summary>
        public static string GetCustomMenuLogoFileNamePrefix()
        {
            return "customMenu_{0}";
        }

        /// <summary>
        /// カスタムメニューのボタンイメージのファイル名({0}:custom_id、{1}:custom_menu_id)。
        /// </summary>
        public static string GetCustomMenuImageFileNamePrefix()
        {
            return "customMenu_{0}_{1}";
        }
    }
}
