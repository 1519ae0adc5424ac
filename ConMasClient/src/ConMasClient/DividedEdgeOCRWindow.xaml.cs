/*
 * EdgeOCR code division window (opened by name through ViewService with a DividedEdgeOCRWindowViewModel,
 * which stands in ViewModels/DividedEdgeOCRWindow.xaml.cs). The choice lists are the values of the
 * enums the view model binds.
 */
using System;
using System.Windows;
using ConMasDesigner.Domain.Enums;

namespace ConMasClient
{
	public partial class DividedEdgeOCRWindow : Window
	{
		public DividedEdgeOCRWindow()
		{
			InitializeComponent();
			cmbDecomposition.ItemsSource = Enum.GetValues(typeof(DoDoNot));
			cmbDelimiter.ItemsSource = Enum.GetValues(typeof(DelimiterType));
			cmbEncode.ItemsSource = Enum.GetValues(typeof(EncodingType));
			cmbGtin.ItemsSource = Enum.GetValues(typeof(ContainsGTIN));
		}
	}
}
