/*
 * EdgeOCR date/time decision window (opened by name through ViewService with a
 * TimeDecisionSettingWindowViewModel). The choice lists are the values of the enums the view model binds.
 */
using System;
using System.Windows;
using ConMasDesigner.Domain.Enums;

namespace ConMasClient
{
	public partial class TimeDecisionSettingWindow : Window
	{
		public TimeDecisionSettingWindow()
		{
			InitializeComponent();
			cmbMode.ItemsSource = Enum.GetValues(typeof(TimeJudgmentMode));
			cmbRangeStatus.ItemsSource = Enum.GetValues(typeof(TimeValidationStatus));
			cmbReadingStatus.ItemsSource = Enum.GetValues(typeof(TimeValidationStatus));
			cmbEarliestDirection.ItemsSource = Enum.GetValues(typeof(TimeDirection));
			cmbLatestDirection.ItemsSource = Enum.GetValues(typeof(TimeDirection));
		}
	}
}
