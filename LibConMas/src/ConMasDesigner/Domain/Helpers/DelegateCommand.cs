/*
 * 処理をデリゲートで渡す ICommand。ExecuteHandler が実行内容、CanExecuteHandler が実行可否
 * （未設定なら常に実行可）。可否の再評価は WPF の CommandManager に任せる。
 */
using System;
using System.Windows.Input;

namespace ConMasDesigner.Domain.Helpers
{
    public class DelegateCommand : ICommand
    {
        public Action<object> ExecuteHandler { get; set; }

        public Func<object, bool> CanExecuteHandler { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteHandler == null || CanExecuteHandler(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteHandler?.Invoke(parameter);
        }
    }
}
