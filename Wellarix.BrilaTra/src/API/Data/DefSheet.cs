namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票定義シート(def_sheet)の1行
    /// </summary>
    public class DefSheet
    {
        public int DefSheetId { get; set; }
        public int DefTopId { get; set; }
        public int? DefSheetNo { get; set; }
        public string DefSheetName { get; set; }
    }
}
