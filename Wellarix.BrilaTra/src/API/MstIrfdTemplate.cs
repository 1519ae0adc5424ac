/*
 * Describes one template record as settable properties and converts the nullable DocumentLifeTime
 * into days, hours and minutes. The two methods do the same arithmetic: divide by 1440, take the
 * remainder, then split that into hours and minutes. GetLifeTimeDay returns the three parts as a
 * tuple. GetLifeTimeDayFormat passes them to String.Format as arguments {0}, {1} and {2}. A null,
 * zero or negative lifetime yields three nulls or an empty string.
 */
using Wellarix.Standard.Util;
using System;

namespace Wellarix.BrilaTra.API
{
	/// <summary>
	///  iRFD用テンプレートフィールド情報クラス
	/// </summary>
	[Serializable()]
	public class MstIrfdTemplate
    {
	    /// <summary>
	    /// テンプレートID
	    /// </summary>
	    public int TemplateId { get; set; }

	    /// <summary>
	    /// テンプレート名
	    /// </summary>
	    public string TemplateName { get; set; }

	    /// <summary>
	    /// モバイルダウンロード可能容量
	    /// </summary>
	    public decimal? DocumentMobileSave { get; set; }

	    /// <summary>
	    /// 帳票寿命
	    /// </summary>
	    public int? DocumentLifeTime { get; set; }

	    /// <summary>
	    /// 契約終了日時
	    /// </summary>
	    public DateTime? UseEndTime { get; set; }

	    /// <summary>
	    /// 他アプリケーションへの編集をする項目
	    /// </summary>
	    public decimal? IsOtherAppOpen { get; set; }

        /// <summary>
        /// システム登録端末
        /// </summary>
        public string SysRegistTerm { get; set; }

        /// <summary>
        /// システム登録ユーザ
        /// </summary>
        public string SysRegistUser { get; set; }

        /// <summary>
        /// システム登録日時
        /// </summary>
        public DateTime? SysRegistTime { get; set; }

        /// <summary>
        /// システム更新端末
        /// </summary>
        public string SysUpdateTerm { get; set; }

        /// <summary>
        /// システム更新ユーザ
        /// </summary>
        public string SysUpdateUser { get; set; }

        /// <summary>
        /// システム更新日時
        /// </summary>
        public DateTime? SysUpdateTime { get; set; }
        /// <summary>
        /// 帳票の変数を取得する（日時）
        /// </summary>
        /// <returns>日・時間・分</returns>
        public (int? days, int? hours, int? minutes) GetLifeTimeDay()
        {
	        // Only a positive lifetime is split. Null, 0 and negative values fall through to the
	        // empty result.
	        if (DocumentLifeTime != null && DocumentLifeTime > 0)
	        {
		        // Moves the int into decimal so that the division below is not integer division,
		        // and Truncate can then drop the fraction.
		        decimal time = decimal.Parse(DocumentLifeTime.ToString());
                // Whole days, where 1440 = 24 × 60. For example, 1574 gives 1574 / 1440 = 1.09…,
                // which truncates to 1 day.
                int? days = (int)decimal.Truncate(time / 1440);
		        // Keeps only the minutes left over after whole days. For 1574 this is 134, so time
		        // is now always below 1440.
		        time %= 1440;
                int? hours = (int)decimal.Truncate(time / 60);
                // The cast binds before %, so time becomes an int and is then reduced modulo 60.
                // For 134 this gives 14, and the line above gives 2 hours.
                int? minutes = (int)time % 60;
                return (days, hours, minutes);
	        }
	        // All three parts are null here, not 0, so callers can tell "no lifetime" apart from a
	        // zero duration.
	        return (default, default, default);
        }

        /// <summary>
        /// 帳票の変数を取得する（日時：文字列を返す）
        /// </summary>
        /// <param name="format">出力形式</param>
        /// <returns>出力文言</returns>
        public string GetLifeTimeDayFormat(string format)
        {
            if (DocumentLifeTime != null && DocumentLifeTime > 0)
            {
                decimal time = decimal.Parse(DocumentLifeTime.ToString());
                int? days = (int)decimal.Truncate(time / 1440);
                time %= 1440;
                int? hours = (int)decimal.Truncate(time / 60);
                int? minutes = (int)time % 60;
                // For 1574 and the format "{0}d {1}h {2}m", the result is "1d 2h 14m".
                return String.Format(format, days, hours, minutes);
            }
            // Callers get an empty string rather than null when the lifetime is unset or not
            // positive.
            return string.Empty;
        }
    }
}
