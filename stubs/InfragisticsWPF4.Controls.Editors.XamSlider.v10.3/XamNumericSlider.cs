// Stand-in for Infragistics' XamNumericSlider (commercial WPF control): a plain WPF Slider with the
// MinValue/MaxValue names and a ThumbValueChanged event carrying the old and new value.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors")]

namespace Infragistics.Controls.Editors
{
    public class ThumbValueChangedEventArgs<T> : EventArgs
    {
        public ThumbValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public class XamNumericSlider : Slider
    {
        public event EventHandler<ThumbValueChangedEventArgs<double>> ThumbValueChanged;

        public double MinValue
        {
            get { return Minimum; }
            set { Minimum = value; }
        }

        public double MaxValue
        {
            get { return Maximum; }
            set { Maximum = value; }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            ThumbValueChanged?.Invoke(this, new ThumbValueChangedEventArgs<double>(oldValue, newValue));
        }
    }
}
