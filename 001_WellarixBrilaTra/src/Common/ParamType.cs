namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// パラメータ種別
    /// </summary>
    public enum ParamType
    {
        /// <summary>
        /// Values start at 1 and are numbered without gaps; members are lower-case field-style
        /// names, so renaming one changes its text form.
        /// </summary>
        def_top_id = 1,
        rep_top_id = 2,
        def_top_name = 3,
        rep_top_name = 4,
        /// <summary>
        /// The ten remark fields take values 5 to 14 in order.
        /// </summary>
        report_remarks1 = 5,
        report_remarks2 = 6,
        report_remarks3 = 7,
        report_remarks4 = 8,
        report_remarks5 = 9,
        report_remarks6 = 10,
        report_remarks7 = 11,
        report_remarks8 = 12,
        report_remarks9 = 13,
        report_remarks10 = 14,
        /// <summary>
        /// The five system keys take values 15 to 19.
        /// </summary>
        system_key1 = 15,
        system_key2 = 16,
        system_key3 = 17,
        system_key4 = 18,
        system_key5 = 19,
        login_user_id = 20
    }
}
