/*
 * Exposes only the workflow license flag, without the user counts of IWorkFlow.
 */
namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ワークフローオプションインタフェースト
    /// </summary>
    public interface IWorkFlowOption
    {
        bool IsWorkFlowLicense { get; set; }
    }
}
