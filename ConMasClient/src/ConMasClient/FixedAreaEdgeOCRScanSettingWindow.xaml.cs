/*
 * EdgeOCR reading-condition window (opened by name through ViewService with an EdgeOCRScanSettingControlViewModel).
 */
using System.Windows;

namespace ConMasClient
{
	public partial class FixedAreaEdgeOCRScanSettingWindow : Window
	{
		public FixedAreaEdgeOCRScanSettingWindow()
		{
			InitializeComponent();
		}
	}
}
