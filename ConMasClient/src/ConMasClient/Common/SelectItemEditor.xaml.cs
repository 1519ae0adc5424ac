/*
 * Code-behind for a list box with a text box and button below it, which does only the XAML
 * initialization.
 */
using System.Windows;
using System.Windows.Controls;
using LibConMas;
using ConMasClient.Common;

namespace ConMasClient.Common
{
	/// <summary>
	/// SelectItemEditor.xaml の相互作用ロジック
	/// </summary>
	public partial class SelectItemEditor : UserControl
	{
		public SelectItemEditor()
		{
			InitializeComponent();
		}
	}
}
