namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票種別(def_top.report_type)です。
    /// </summary>
    public enum ReportTypeOptions
    {
        Sheet = 1,
        Set = 2,
        Book = 3,
    }

    /// <summary>
    /// 帳票の自動作成(def_top.auto_gen)です。
    /// </summary>
    public enum AutoGenOptions
    {
        Disable = 0,
        Enable = 1,
    }

    /// <summary>
    /// シートの自動選択作成(def_top.auto_select_gen、def_sheet.auto_select_gen)です。
    /// </summary>
    public enum AutoSelectGenOptions
    {
        Disable = 0,
        Enable = 1,
    }

    /// <summary>
    /// モバイルでの保存可否(def_top.mobile_save)です。
    /// </summary>
    public enum MobileSaveOptions
    {
        NotSave = 0,
        Save = 1,
    }

    /// <summary>
    /// 備考の編集可否(def_top.remarks_edit)です。
    /// </summary>
    public enum RemarksEditOptions
    {
        Disable = 0,
        Enable = 1,
    }
}
