/*
 * Lets the user tick any number of labels from a checkbox grid and returns them joined into one
 * comma-separated string in TotalLabel. The constructor builds the grid columns and an empty row
 * collection. The caller fills the collection, OutsideLabelTotal and AutoSelectLabelTotal before
 * showing the window, and Window_Loaded binds them. Only the selection handler toggles rows, and
 * it leaves the other rows as they are. OK requires at least one ticked row.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LibConMas;
using LibConMas.ImageDb;

namespace ConMasClient
{
//選択ラベルウインドウクラス（トータル用）

    /// <summary>
    /// SelectLabelTotalWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectLabelTotalWindow : Window
    {
         LanguageFile La = new LanguageFile();

        public SelectLabelTotalWindow()
        {
            InitializeComponent();

            // The caller adds rows here before the window loads. Window_Loaded then binds this
            // collection to the grid.
            GridSelectLabelListTotalList = new ObservableCollection<ToggleSelectLabel>();

            // The editable check column is bound to Checked, and its header string identifies it
            // in the selection handler.
            DataGridCheckBoxColumn CheckColumn = new DataGridCheckBoxColumn();
            CheckColumn.Header = La.DataToggleGridData1;
            CheckColumn.IsReadOnly = false;
            CheckColumn.Binding = new Binding("Checked");
            this.xamDataGridSelectLabelTotal.Columns.Add(CheckColumn);

            DataGridTextColumn TextColumn = new DataGridTextColumn();
            TextColumn.Header = La.DataToggleGridData2;
            TextColumn.IsReadOnly = true;
            TextColumn.Binding = new Binding("Label");
            this.xamDataGridSelectLabelTotal.Columns.Add(TextColumn);
        }


        //アウトサイドラベル（トータル用）
        public string OutsideLabelTotal { get; set; }

        //自動選択ラベル（トータル用）
        public string AutoSelectLabelTotal { get; set; }

        //選択ラベル（トータル用）
        public string TotalLabel { get; set; }

        //データグリッド用データ （トータル用）
        public ObservableCollection<ToggleSelectLabel> GridSelectLabelListTotalList { get; set; }

        //ウインドウロードイベント
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //ウインドウ表示

            //OKボタン
            this.btnOkSelectLabelTotal.Content = La.BtnOkSelectLabelTotal;

            //キャンセルボタン
            this.btnCancelSelectLabelTotal.Content = La.BtnCancelSelectLabelTotal;

            //アウトサイド表示ラベル
            this.lblOutsideTotal.Content = La.LblOutsideTotal;
            
            //アウトサイド 
            this.lblOutsideLabelTotal.Content = OutsideLabelTotal;

            //自動選択ラベル
            this.lblAutoSelectLabelTotal.Content = AutoSelectLabelTotal;

            //選択ラベルデータグリッド
            this.xamDataGridSelectLabelTotal.ItemsSource = GridSelectLabelListTotalList;
        }

        //OKボタンクリック
        private void btnOkSelectLabelTotal_Click(object sender, RoutedEventArgs e)
        {
            // The ticked labels are collected in grid order. For example, ticked rows "A" and
            // "B,C" give "A,B,,C".
            String totalLabel = "";

            foreach (var item in GridSelectLabelListTotalList)
            {
                if (item.Checked)
                {
                    string label = item.Label;
                    // Doubling each comma lets a single comma serve as the separator between
                    // labels.
                    label = label.Replace(",", ",,");

                    if (totalLabel == "")
                    {
                        totalLabel = label;
                    }
                    else
                    {
                        // The second and later labels are appended after one separating comma.
                        totalLabel = totalLabel + "," + label;
                    }
                }
            }

            // A result with no ticked label is refused, so TotalLabel is only ever set to a
            // non-empty string.
            if (totalLabel == "")
            {
                Common.MessageBox.Error(La.ToggleMessage3);
                return;
            }

            // TotalLabel is set only when OK succeeds. Cancel leaves it as it was.
            this.TotalLabel = totalLabel;

            this.DialogResult = true;
            this.Close();
        }

        //キャンセルボタンクリック
        private void btnCancelSelectLabelTotal_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        //枠内の何かが変化→編集開始イベント
        private void xamDataGridSelectLabelTotal_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                var colm = xamDataGridSelectLabelTotal.CurrentColumn;

                // Only selections in the check column, matched by header text, change anything.
                if (colm != null && colm.Header.ToString() == La.DataToggleGridData1)
                {
                    var selectItem = this.xamDataGridSelectLabelTotal.SelectedItem as ToggleSelectLabel;

                    if (selectItem != null)
                    {
                        //ラベル確認
                        for (int i = 0; i < GridSelectLabelListTotalList.Count; i++)
                        {
                            // Only rows whose Label equals the clicked row's Label are flipped.
                            // Other rows keep their state, which is what allows several ticks at
                            // once.
                            if (GridSelectLabelListTotalList[i].Label == selectItem.Label)
                            {
                                if (GridSelectLabelListTotalList[i].Checked)
                                {
                                    //オン→オフ
                                    GridSelectLabelListTotalList[i].Checked = false;
                                }
                                else
                                {
                                    //オフ→オン
                                    GridSelectLabelListTotalList[i].Checked = true;
                                }
                            }
                        }

                        // Rebinding redraws the rows so the flipped checkbox shows.
                        xamDataGridSelectLabelTotal.ItemsSource = null;
                        xamDataGridSelectLabelTotal.ItemsSource = GridSelectLabelListTotalList;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
