using System.Net.NetworkInformation;


namespace Wellarix.BrilaTra.Model
{
    /// <summary>
    /// サーバーログのタイプ
    /// </summary>
    public enum ServerLogType
    {

        /// <summary>
        /// サーバーログフォルダ
        /// </summary>
        ServerLog = 0
    }

    /// <summary>
    /// ログファイルのタイプ
    /// </summary>
    public enum BackupFileType
    {
        /// <summary>
        /// ログ
        /// </summary>
        Log = 0, 

        /// <summary>
        /// 画像
        /// </summary>
        Image = 1
    }

}
