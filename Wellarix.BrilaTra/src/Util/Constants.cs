namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 共通クラス
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// カスタムボタン登録数
        /// </summary>
        public const int CUSTOM_BUTTON_MAX = 20;
        /// <summary>
        /// カスタムボタン登録数(工事台帳v6.0まで)
        /// </summary>
        public const int CUSTOM_BUTTON_MAX_V60 = 6;
        /// <summary>
        /// 配置変更可能メニュー最大数
        /// </summary>
        public const int CUSTOM_MENU_MAX = 30;
        /// <summary>
        /// Keyの分割文字
        /// </summary>
        public const string PKEY_DELIMITER = "_";

        /// <summary>
        /// カスタムメニュ圧縮ファイル名
        /// </summary>
        public const string CUSTOM_MENU_ZIP_FILE_NAME = "customMenu.zip";
        /// <summary>
        /// カスタムメニューインターフェースファイル名
        /// </summary>
        public const string CUSTOM_MENU_IF_FILE_NAME = "customMenu.xml";
        /// <summary>
        /// 通常配置変更メニュー用画像の拡張子を除いたファイル名
        /// </summary>
        public const string NORMAL_MENU_IMAGE_FILE_NAME = "normalMenu";
        /// <summary>
        /// 専用配置変更メニューロゴ画像の拡張子を除いたファイル名
        /// </summary>
        public const string CUSTOM_MENU_LOGO_IMAGE_FILE_NAME = "customMenuLogo";

        /// <summary>
        /// マイムタイプ - multipart/form-data
        /// </summary>
        public const string MIME_MULTIPART_FORM = "multipart/form-data";
        /// <summary>
        /// マイムタイプ - application/octet-stream
        /// </summary>
        public const string MIME_OCTET_STREAM = "application/octet-stream";
        /// <summary>
        /// マイムタイプ - application/xml
        /// </summary>
        public const string MIME_XML = "application/xml";
        /// <summary>
        /// マイムタイプ - application/json
        /// </summary>
        public const string MIME_JSON = "application/json";
        /// <summary>
        /// マイムタイプ - text/plain
        /// </summary>
        public const string MIME_TEXT = "text/plain";

        /// <summary>
        /// エンドユーザーAPI用制限オーバーメッセージフォーマット
        /// </summary>
        public const string OVER_LIMIT_MESSAGE = "Truncated to {0} records.";

    }
}
