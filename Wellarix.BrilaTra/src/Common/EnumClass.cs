namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 区分値
    /// </summary>
    public static class EnumClass
    {
        /// <summary>
        /// 休日CSV取込のエラー (HolidayBiz.HolidayData.ErrorCd に数値の文字列で入る)
        /// </summary>
        public enum HolidayErrCode
        {
            /// <summary>必須項目が空</summary>
            Required = 1,
            /// <summary>列の数が違う</summary>
            CsvData = 2,
            /// <summary>日付が不正 (または期間の前後が逆)</summary>
            Date = 3,
            /// <summary>登録済みの休日 (またはファイル内の前の行) と期間が重なる</summary>
            DupHoliday = 4,
        }
    }
}
