/*
 * Main window of the designer: holds the captions (La), the "convert to xlsx" choice of the Excel
 * definition import (cbxChangeXlsx) and the EdgeOCR view models of the open definition (ViewModel).
 */
using System.Windows;
using ConMasClient.ViewModels;
using LibConMas;

namespace ConMasClient
{
	public partial class MainWindow : Window
	{
		public LanguageFile La { get; private set; }

		public MainWindowViewModel ViewModel { get; private set; }

		public MainWindow()
		{
			InitializeComponent();
			this.La = new LanguageFile();
			this.ViewModel = new MainWindowViewModel();
			this.DataContext = this.ViewModel;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.Title = La.LblAppTitle;
			this.cbxChangeXlsx.Content = La.CbxImportDefinitionExcelCom;
			this.cbxChangeXlsx.IsChecked = LibConMasConfig.Instance.ImportDefinitionExcelCom;
		}
	}
}
