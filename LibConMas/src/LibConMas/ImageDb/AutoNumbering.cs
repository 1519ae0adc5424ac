/*
 * Holds the settings for automatic numbering as plain properties with no logic of their own: start
 * value, step, digit count and zero padding, timing and save-count options, a reset schedule made
 * of term type, start date, execution time, interval, week, month and day, and an ordered list of
 * AutoNumberingParts. Each part is a pair of Type and Value strings. The lists and the part
 * strings are created in the constructors, so they are non-null after construction unless a caller
 * assigns null.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// 自動採番データクラス
    /// </summary>
    public class AutoNumbering
    {
        /// <summary>
        /// Backing list for Parts, created with the object; the Parts setter replaces it wholesale,
        /// so code still holding the old list no longer sees later changes.
        /// </summary>
        private List<AutoNumberingParts> parts;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AutoNumbering()
        {
            // Week and Month start as empty lists, so entries can be added without a null check.
            Week = new List<int>();
            Month = new List<int>();

            if (this.Parts == null)
            {
                this.Parts = new List<AutoNumberingParts>();
                this.StartValue = 1;
                this.Increment = 1;
                this.Digit = 5;
                this.ZeroPadding = 0;
            }
        }

        /// <summary>
        /// 初期値
        /// </summary>
        public int StartValue { get; set; }

        /// <summary>
        /// 増加数
        /// </summary>
        public int Increment { get; set; }

        /// <summary>
        /// 桁数
        /// </summary>
        public int Digit { get; set; }

        /// <summary>
        /// ゼロ埋め
        /// </summary>
        public int ZeroPadding { get; set; }

        /// <summary>
        /// 採番タイミング
        /// </summary>
        public int NumberingTiming { get; set; }

        /// <summary>
        /// 進捗管理の保存回数を使用する
        /// </summary>
        public int UseSaveCount { get; set; }

        /// <summary>
        /// 保存回数の桁数
        /// </summary>
        public int SaveCountDigit { get; set; }

        /// <summary>
        /// 保存回数のゼロ埋め
        /// </summary>
        public int SaveCountZeroPadding { get; set; }

        /// <summary>
        /// 完了後の再編集による再保存時の採番
        /// </summary>
        public int NumberingForReeditFromComplete { get; set; }

        /// <summary>
        /// 繰り返し採番の使用有無
        /// </summary>
        public int NumberingCyclicEnabled { get; set; }

        /// <summary>
        /// 採番パーツ
        /// </summary>
        public List<AutoNumberingParts> Parts
        {
            get { return parts; }
            // The assigned list itself is stored, with no copy taken, and null is accepted.
            set { parts = value; }
        }

        /// <summary>
        /// リセットする
        /// </summary>
        public int UseReset { get; set; }

        /// <summary>
        /// 期間
        /// </summary>
        public int TermType { get; set; }

        /// <summary>
        /// 開始日
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 実行時刻
        /// </summary>
        public string ExecuteTime { get; set; }

        /// <summary>
        /// 実行間隔
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 週
        /// </summary>
        public List<int> Week { get; set; }

        /// <summary>
        /// 月
        /// </summary>
        public List<int> Month { get; set; }

        /// <summary>
        /// 日
        /// </summary>
        public int Day { get; set; }
    }

    /// <summary>
    /// 自動採番パーツクラス
    /// </summary>
    public class AutoNumberingParts
    {
        /// <summary>
        /// Type and Value start as empty strings rather than null.
        /// </summary>
        public AutoNumberingParts()
        {
            Type = "";
            Value = "";
        }

        /// <summary>
        /// パーツの種類
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 値
        /// </summary>
        public string Value { get; set; }
    }
}
