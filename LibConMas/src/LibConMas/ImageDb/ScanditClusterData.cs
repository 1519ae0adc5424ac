/*
 * Holds matrix scan results for one cluster on one sheet. It carries the sheet number, cluster id,
 * orientation and mode values, a read mark, a matching table number and related-table text, plus
 * two lists of MatrixScanOutputTable: OutputTables and UnmatchedDataTables.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    public class ScanditClusterData
    {
        public ScanditClusterData()
        {
            if (this.OutputTables == null)
            {
                this.OutputTables = new List<MatrixScanOutputTable>();
            }
        }

        /// <summary>
        /// シート番号
        /// </summary>
        public int SheetNo
        {
            get;
            set;
        }

        /// <summary>
        ///クラスタID
        /// </summary>
        public int ClusterId
        {
            get;
            set;
        }

        /// <summary>
        ///向き
        /// </summary>
        public int Orientation
        {
            get;
            set;
        }

        /// <summary>
        ///特定クラスタ出力モード
        /// </summary>
        public int RepeatingMode
        {
            get;
            set;
        }

        public int ReadedMark
        {
            get;
            set;
        }
        /// <summary>
        /// MatchingTableNo and RelatedOutputTables are plain strings; this class enforces no format
        /// on them.
        /// </summary>
        public string MatchingTableNo
        {
            get;
            set;
        }
        public string RelatedOutputTables
        {
            get;
            set;
        }

        /// <summary>
        /// Both lists start empty through their field initializers, so a new instance can take Add
        /// calls at once. The setters replace the list object itself and accept any value, null
        /// included.
        /// </summary>
        private List<MatrixScanOutputTable> outputTables = new List<MatrixScanOutputTable>();
        public List<MatrixScanOutputTable> OutputTables
        {
            get { return outputTables; }
            set { outputTables = value; }
        }

        private List<MatrixScanOutputTable> unmatchedDataTables = new List<MatrixScanOutputTable>();
        public List<MatrixScanOutputTable> UnmatchedDataTables
        {
            get { return unmatchedDataTables; }
            set { unmatchedDataTables = value; }
        }
    }
}
