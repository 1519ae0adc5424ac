/*
 * Opens the designer's dialog windows by class name for the view models: the window gets the view
 * model as DataContext and is shown modally; the callback runs only when the dialog was confirmed
 * (closed through CloseWindow).
 */
using System;
using System.Windows;

namespace ConMasClient.Common
{
	public static class ViewService
	{
		/// <summary>
		/// ウィンドウを開く（確定で閉じたときだけ callback を実行）
		/// </summary>
		public static void OpenWindow(string windowName, object viewModel, Action callback, object owner = null)
		{
			var type = typeof(ViewService).Assembly.GetType("ConMasClient." + windowName, true);
			var window = (Window)Activator.CreateInstance(type);
			window.DataContext = viewModel;
			var ownerWindow = owner as Window ?? (owner is DependencyObject d ? Window.GetWindow(d) : null) ?? Application.Current?.MainWindow;
			if (ownerWindow != null && ownerWindow != window)
			{
				window.Owner = ownerWindow;
				window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}
			if (window.ShowDialog() == true)
			{
				callback?.Invoke();
			}
		}

		/// <summary>
		/// ウィンドウを確定で閉じる（args はコマンドパラメータのウィンドウまたはその中の要素）
		/// </summary>
		public static void CloseWindow(object args)
		{
			var window = args as Window ?? (args is DependencyObject d ? Window.GetWindow(d) : null);
			if (window != null)
			{
				window.DialogResult = true;
			}
		}
	}
}
