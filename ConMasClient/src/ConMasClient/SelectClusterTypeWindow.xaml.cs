/*
 * Lets the user pick one cluster type in a combo box and returns it through ClusterType. When the
 * combo initializes, its items provider from the window resources is filled with every ClusterType
 * value that ClusterTypeUtility.IsClusterEnabled accepts, each shown by its enum name. OK refuses
 * an empty selection, and otherwise stores the chosen value and closes with true; Cancel closes
 * with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MessageBox = ConMasClient.Common.MessageBox;

namespace ConMasClient
{
    /// <summary>
    /// SelectClusterTypeWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectClusterTypeWindow : Window
    {
        /// <summary>
        /// Backing field for ClusterType. It stays Unknown when the caller never sets it and the
        /// user cancels.
        /// </summary>
        LibConMas.ImageDb.ClusterType clusterType = LibConMas.ImageDb.ClusterType.Unknown;
        public SelectClusterTypeWindow()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            if (xamComboEditorClusterType.Value == null)
            {
                MessageBox.Error("クラスター種別が指定されていません。");
                return;
            }

            this.ClusterType = (LibConMas.ImageDb.ClusterType)xamComboEditorClusterType.Value;
            this.DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void xamComboEditorClusterType_Initialized(object sender, EventArgs e)
        {
            // TryFindResource returns null when the key is missing, and then the combo gets no
            // items.
            Infragistics.Windows.Editors.ComboBoxItemsProvider typeItemsProvider = this.TryFindResource("TypeItemsProvider") as Infragistics.Windows.Editors.ComboBoxItemsProvider;
            if (typeItemsProvider != null)
            {
                List<Infragistics.Windows.Editors.ComboBoxDataItem> items = new List<Infragistics.Windows.Editors.ComboBoxDataItem>();
                foreach (LibConMas.ImageDb.ClusterType value in Enum.GetValues(typeof(LibConMas.ImageDb.ClusterType)))
                {
                    if (LibConMas.ImageDb.ClusterTypeUtility.IsClusterEnabled(value))
                    {
                        items.Add(new Infragistics.Windows.Editors.ComboBoxDataItem(value, value.ToString()));
                    }
                }
                typeItemsProvider.ItemsSource = items.ToArray();
            }
        }

        /// <summary>
        /// クラスター種別
        /// </summary>
        public LibConMas.ImageDb.ClusterType ClusterType
        {
            get
            {
                return this.clusterType;
            }
            // The setter writes through to the combo editor, so a caller can preselect a type
            // after construction and before showing the dialog.
            set
            {
                this.clusterType = value;
                this.xamComboEditorClusterType.Value = value;
            }
        }

    }
}
