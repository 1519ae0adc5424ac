/*
 * EdgeOCR mapping window (opened by name through ViewService with a MappingSettingWindowViewModel).
 */
using System.Windows;

namespace ConMasClient
{
	public partial class MappingSettingWindow : Window
	{
		public MappingSettingWindow()
		{
			InitializeComponent();
		}
	}
}
