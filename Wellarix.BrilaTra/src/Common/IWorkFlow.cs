/*
 * Holds workflow license state as a license flag, a user license count and a usage count.
 */
namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ワークフローインタフェース
    /// </summary>
    public interface IWorkFlow
    {
        bool IsWorkFlowLicense { get; set; }
        int WorkFlowUserLicense { get; set; }
        int WorkFlowUserUseCount { get; set; }
    }
}
