using System;

namespace ConMasManager.Models {

    /// <summary>
    /// ExcelDownloadData
    /// </summary>
    [Serializable]
    public class ExcelDownloadData {

        /// <summary>
        /// Excelシート（バイト配列）
        /// </summary>
        public byte[] val;
            
        /// <summary>
        /// 定義種類（印刷／ダウンロード）
        /// </summary>
        public string defFileType;

        /// <summary>
        /// ファイル名
        /// </summary>
        public string fileName;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExcelDownloadData() {
            // val starts null rather than as an empty array, so a missing sheet can be told apart
            // from a zero-length one. The strings start empty, not null.
            val = null; // Excelシート（バイト配列）
            defFileType = string.Empty; // 定義種類（印刷／ダウンロード）
            fileName = string.Empty; // ファイル名
        }
    }
}
