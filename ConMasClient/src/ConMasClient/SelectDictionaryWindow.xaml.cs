/*
 * EdgeOCR dictionary (master) picker (opened by name through ViewService with a
 * SelectDictionaryWindowViewModel). Passes the window's events on to the view model's commands.
 */
using System.Windows;
using System.Windows.Input;
using ConMasClient.ViewModels;

namespace ConMasClient
{
	public partial class SelectDictionaryWindow : Window
	{
		public SelectDictionaryWindow()
		{
			InitializeComponent();
		}

		SelectDictionaryWindowViewModel ViewModel { get { return DataContext as SelectDictionaryWindowViewModel; } }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel?.Loaded.Execute(e);
		}

		private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			ViewModel?.OnSelectedNodeChanged.Execute(e.NewValue);
		}

		private void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			ViewModel?.OnMouseLeftButtonDown.Execute(e);
		}
	}
}
