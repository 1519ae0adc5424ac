using System.Windows;

namespace ConMasDesigner.Domain.Service
{
    /// <summary>
    /// Windowに対するViewModelでのClose指示の内容を決める
    /// </summary>
    public interface IWindowViewModel
    {
        /// <summary>
        /// ウィンドウの結果
        /// </summary>
        bool WindowResult { get; set; }
    }
}
