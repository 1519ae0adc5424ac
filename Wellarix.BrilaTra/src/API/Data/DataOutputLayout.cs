using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// data_output_layout (帳票定義の原本 ID 単位のデータ出力レイアウト) の 1 行です。
    /// </summary>
    public class DataOutputLayout
    {
        public int DefTopOrg { get; set; }
        public string ManagerOutputLayout { get; set; }
        public string AutoOutputLayout { get; set; }
        public string CooperationViewOutputLayout { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
