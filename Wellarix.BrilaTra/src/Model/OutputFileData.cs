using System.IO;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Model
{
    /// <summary>
    /// IO i/f連携(外部システム連携)⑥　ファイル出力の出力タイプ。
    /// </summary>
    public enum OutputFileType
    {
        /// <summary>
        /// 自動出力ファイル/「自動出力ファイルの作成」にチェックありの場合は、自動出力ファイルを作成し、
        /// 「自動出力ファイルの作成」にチェックなしの場合は、自動出力ファイルを作成しない
        /// </summary>
        AutoOutputFile = 0,
    }

    /// <summary>
    /// i/f連携(外部システム連携)⑥　ファイル出力の自動出力ファイルおよびフォルダ作成の選択タイプ。
    /// </summary>
    public enum AutoOutputFileFolder
    {
        /// <summary>
        /// 自動出力ファイル
        /// </summary>
        File = 0,

        /// <summary>
        /// 自動出力フォルダ
        /// </summary>
        Folder = 1
    }
}
