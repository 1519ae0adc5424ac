/*
 * Holds one entry of a QR data division: sheet number, cluster index and name, start byte, byte
 * count, application id and length, all kept as text, including the values that look numeric.
 */
using System;

namespace LibConMas.ImageDb
{
    /// <summary>
    ///QrDivideデータ格納用クラス
    /// </summary>
    public class QrDivide
    {
        // The default constructer.
        public QrDivide()
        {
            // Every property starts as an empty string rather than null, so callers can compare or
            // join values without null checks.
            No = string.Empty;
            SheetNo = string.Empty;
            ClusterIndex = string.Empty;
            ClusterName = string.Empty;
            StartByte = string.Empty;
            Bytes = string.Empty;
            ApplicationId = string.Empty;
            Length = string.Empty;
        }

        /// <summary>
        /// No
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// シート番号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        ///クラスタID
        /// </summary>
        public string ClusterIndex { get; set; }

        /// <summary>
        /// クラスタ名
        /// </summary>
        public string ClusterName { get; set; }
        
        /// <summary>
        /// 開始位置
        /// </summary>
        public string StartByte { get; set; }

        /// <summary>
        ///Byte
        /// </summary>
        public string Bytes {
            get;
            set;
        }

        /// <summary>
        /// アプリケーションID
        /// </summary>
        public string ApplicationId {
            get;
            set;
        }

        /// <summary>
        /// データの長さ
        /// </summary>
        public string Length {
            get;
            set;
        }
    }
}
