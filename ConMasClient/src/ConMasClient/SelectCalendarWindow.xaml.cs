/*
 * Shows a calendar with past days blacked out and closes as soon as a date is picked, returning it
 * as text in SelectDate. On load it preselects SelectDate, or today when that is empty, while
 * DisplaySelectChage is true so the selection handler ignores that change.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient
{
    /// <summary>
    /// SelectCalendarWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectCalendarWindow : Window
    {
        public String SelectDate { get; set; }

        private bool DisplaySelectChage = false;


        public SelectCalendarWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If SelectDate fails to parse, or falls on a blacked-out past day (which the Calendar
            // rejects with an exception), the empty catch takes over and nothing is preselected.
            // The finally block clears the flag in every case.
            try
            {
                this.calCalendar.BlackoutDates.AddDatesInPast();
                this.DisplaySelectChage = true;
                if (String.IsNullOrEmpty(this.SelectDate))
                {
                    this.calCalendar.SelectedDate = DateTime.Now;
                }
                else
                {
                    this.calCalendar.SelectedDate = DateTime.Parse(this.SelectDate);
                    this.calCalendar.DisplayDate = DateTime.Parse(this.SelectDate);
                }
                this.DisplaySelectChage = false;
            }
            catch
            {

            }
            finally
            {
                this.DisplaySelectChage = false;
            }

        }

        private void calCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!DisplaySelectChage && this.calCalendar.SelectedDate.HasValue)
            {
                DateTime wSelectDate = System.DateTime.Parse(this.calCalendar.SelectedDate.ToString());
                // The "/" in this format is the current culture's date separator, so the stored
                // text follows the machine's culture.
                this.SelectDate = wSelectDate.ToString("yyyy/MM/dd");
                this.DialogResult = true;
                this.Close();
            }
        }
    }
}
