/*
 * Numbers the parameter kinds from 1 to 20 as definition and report IDs and names, ten report
 * remarks, five system keys and the login user ID, and every later member is an alias that reuses
 * one of those numbers.
 */
namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// パラメータ種別
    /// </summary>
    public enum ParamType
    {
        def_top_id = 1,
        rep_top_id = 2,
        def_top_name = 3,
        rep_top_name = 4,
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
        system_key1 = 15,
        system_key2 = 16,
        system_key3 = 17,
        system_key4 = 18,
        system_key5 = 19,
        login_user_id = 20,

        // 呼び出し元(管理サイトの Webhook 設定)での別名
        DefinitionFormId = def_top_id, DefinitionId = def_top_id,
        InputReportId = rep_top_id, ReportId = rep_top_id,
        DefinitionFormName = def_top_name, DefinitionName = def_top_name,
        InputReportName = rep_top_name, ReportName = rep_top_name,
        ReportRemarks1 = report_remarks1, ReportRemarks2 = report_remarks2, ReportRemarks3 = report_remarks3, ReportRemarks4 = report_remarks4,
        ReportRemarks5 = report_remarks5, ReportRemarks6 = report_remarks6, ReportRemarks7 = report_remarks7, ReportRemarks8 = report_remarks8,
        ReportRemarks9 = report_remarks9, ReportRemarks10 = report_remarks10,
        SystemKey1 = system_key1, SystemKey2 = system_key2, SystemKey3 = system_key3, SystemKey4 = system_key4, SystemKey5 = system_key5,
        SystemKeys1 = system_key1, SystemKeys2 = system_key2, SystemKeys3 = system_key3, SystemKeys4 = system_key4, SystemKeys5 = system_key5,
        UserId = login_user_id, LoginUserID = login_user_id,
    }
}
