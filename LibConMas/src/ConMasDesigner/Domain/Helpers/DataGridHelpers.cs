/*
 * Attached property that scrolls a DataGrid to its currently selected row each time the property
 * changes to a non-null value. The value itself only triggers the scroll.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConMasDesigner.Domain.Helpers
{
    public class DataGridHelpers
    {
        public static readonly DependencyProperty TargetItemProperty =
            DependencyProperty.RegisterAttached(
                  "TargetItem",
                  typeof(object),
                  typeof(DataGridHelpers),
                  new PropertyMetadata(null, OnTargetItemChanged));

        public static object GetTargetItem(DependencyObject obj)
        {
            return obj.GetValue(TargetItemProperty);
        }

        public static void SetTargetItem(DependencyObject obj, object value)
        {
            obj.SetValue(TargetItemProperty, value);
        }

        private static void OnTargetItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)

        {
            // Other element types and null values are ignored. Setting the same value again raises
            // no change, so it does not scroll.
            if (!(d is DataGrid) || e.NewValue == null) return;
            DataGrid dg = d as DataGrid;
            // Runs later through the dispatcher, after the current change is processed.
            // UpdateLayout runs first so row containers exist before ScrollIntoView.
            dg.Dispatcher.InvokeAsync(() =>
            {
                dg.UpdateLayout();
                dg.ScrollIntoView(dg.SelectedItem, null);
            });
        }
    }
}
