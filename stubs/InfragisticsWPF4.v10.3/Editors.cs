// Stand-in for Infragistics' editors (commercial WPF controls): XamTextEditor is a TextBox; XamComboEditor is a
// ComboBox that shows the ComboBoxDataItem list of its ItemsProvider and gives the chosen item's value as Value.
using System;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]

namespace Infragistics.Windows.Editors
{
    public class XamTextEditor : TextBox
    {
    }

    public class ComboBoxDataItem
    {
        public ComboBoxDataItem(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; set; }
        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class ComboBoxItemsProvider
    {
        private IEnumerable itemsSource;

        public event EventHandler ItemsSourceChanged;

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                ItemsSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class XamComboEditor : ComboBox
    {
        private ComboBoxItemsProvider itemsProvider;

        public XamComboEditor()
        {
            DisplayMemberPath = "DisplayText";
            SelectedValuePath = "Value";
        }

        public ComboBoxItemsProvider ItemsProvider
        {
            get { return itemsProvider; }
            set
            {
                if (itemsProvider != null) itemsProvider.ItemsSourceChanged -= OnProviderItemsChanged;
                itemsProvider = value;
                if (itemsProvider != null) itemsProvider.ItemsSourceChanged += OnProviderItemsChanged;
                ItemsSource = itemsProvider?.ItemsSource;
            }
        }

        public object Value
        {
            get { return SelectedValue; }
            set { SelectedValue = value; }
        }

        private void OnProviderItemsChanged(object sender, EventArgs e)
        {
            ItemsSource = itemsProvider.ItemsSource;
        }
    }
}
