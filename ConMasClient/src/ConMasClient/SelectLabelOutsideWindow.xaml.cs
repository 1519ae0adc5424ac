/*
 * Lets the user pick at most one label from a checkbox grid and returns it in OutsideLabel. Unlike
 * the other pickers, it accepts an empty choice. The constructor builds the grid columns and an
 * empty row collection. The caller fills GridSelectLabelListOutsideList and AutoSelectLabelOutside
 * before showing the window, and Window_Loaded binds them once. Clicks on a check cell flip that
 * row and clear all others through the edit and selection handlers. OK refuses only a double tick.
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
//選択ラベルウインドウクラス（アウトサイド用）

    /// <summary>
    /// SelectLabelOutsideWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectLabelOutsideWindow : Window
    {
        LanguageFile La = new LanguageFile();

        public SelectLabelOutsideWindow()
        {
            InitializeComponent();

            // The row collection exists from construction so the caller can fill it before
            // Window_Loaded binds it to the grid.
            GridSelectLabelListOutsideList = new ObservableCollection<ToggleSelectLabel>();

            // The check column is editable and bound to Checked. Its header string is later
            // matched to tell check-column clicks from label-column clicks.
            DataGridCheckBoxColumn CheckColumn = new DataGridCheckBoxColumn();
            CheckColumn.Header = La.DataToggleGridData1;
            CheckColumn.IsReadOnly = false;
            CheckColumn.Binding = new Binding("Checked");
            this.xamDataGridSelectLabelOutside.Columns.Add(CheckColumn);

            // The label text is shown but cannot be edited.
            DataGridTextColumn TextColumn = new DataGridTextColumn();
            TextColumn.Header = La.DataToggleGridData2;
            TextColumn.IsReadOnly = true;
            TextColumn.Binding = new Binding("Label");
            this.xamDataGridSelectLabelOutside.Columns.Add(TextColumn);
        }

        //自動選択ラベル（アウトサイド用）
        public string AutoSelectLabelOutside { get; set; }

        //選択ラベル（アウトサイド用）
        public string OutsideLabel { get; set; }

        //データグリッド用データ （アウトサイド用）
        public ObservableCollection<ToggleSelectLabel> GridSelectLabelListOutsideList { get; set; }

        //ウインドウロードイベント
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //ウインドウ表示

            //OKボタン
            this.btnOkSelectLabelOutside.Content = La.BtnOkSelectLabelOutside;

            //キャンセルボタン
            this.btnCancelSelectLabelOutside.Content = La.BtnCancelSelectLabelOutside;

            //自動選択ラベル
            this.lblAutoSelectLabelOutside.Content = AutoSelectLabelOutside;

            //選択ラベルデータグリッド
            this.xamDataGridSelectLabelOutside.ItemsSource = GridSelectLabelListOutsideList;
        }

        //OKボタンクリック
        private void btnOkSelectLabelOutside_Click(object sender, RoutedEventArgs e)
        {
            // An empty string stands for nothing picked so far. Meeting a second ticked row while
            // this holds a label aborts the click.
            String outsideLabel = "";

            foreach (var item in GridSelectLabelListOutsideList)
            {
                if (item.Checked)
                {
                    if (outsideLabel == "")
                    {
                        // Commas in the label are doubled, so "x,y" is stored as "x,,y".
                        outsideLabel = item.Label.Replace(",", ",,");
                    }
                    else
                    {
                        Common.MessageBox.Error(La.ToggleMessage6);
                        return;
                    }
                }
            }

            // Reaching here with no ticked row leaves outsideLabel empty, and that empty string is
            // returned as an accepted result; no error is shown for an empty choice.
            this.OutsideLabel = outsideLabel;

            // Only this path sets DialogResult true. Cancel sets it false and leaves OutsideLabel
            // untouched.
            this.DialogResult = true;
            this.Close();
        }

        //キャンセルボタンクリック
        private void btnCancelSelectLabelOutside_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        //チェックの操作の時
        private void xamDataGridSelectLabelOutside_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                // This is the row the user is editing. The loop below matches rows by Label text,
                // so rows with equal labels change together.
                var selectItem = this.xamDataGridSelectLabelOutside.SelectedItem as ToggleSelectLabel;

                if (selectItem != null)
                {
                    //ラベル確認
                    for (int i = 0; i < GridSelectLabelListOutsideList.Count; i++)
                    {
                        // The matching row is flipped between on and off.
                        if (GridSelectLabelListOutsideList[i].Label == selectItem.Label)
                        {
                            if (GridSelectLabelListOutsideList[i].Checked)
                            {
                                //オン→オフ
                                GridSelectLabelListOutsideList[i].Checked = false;
                            }
                            else
                            {
                                //オフ→オン
                                GridSelectLabelListOutsideList[i].Checked = true;
                            }
                        }
                        else
                        {
                            // All other rows are switched off, so at most one row stays ticked
                            // after each click.
                            GridSelectLabelListOutsideList[i].Checked = false;
                        }
                    }

                    // Clearing and reassigning ItemsSource forces the grid to redraw every row
                    // from the updated collection.
                    xamDataGridSelectLabelOutside.ItemsSource = null;
                    xamDataGridSelectLabelOutside.ItemsSource = GridSelectLabelListOutsideList;
                }
            }
            catch
            {

            }
        }

        //枠内の何かが変化→編集開始イベント
        private void xamDataGridSelectLabelOutside_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                var colm = xamDataGridSelectLabelOutside.CurrentColumn;

                // The handler acts only when the current column is the check column, found by its
                // header text. A missing current column skips the handler.
                if (colm != null && colm.Header.ToString() == La.DataToggleGridData1)
                {
                    // This handler repeats the single-choice flip used by the edit handler.
                    var selectItem = this.xamDataGridSelectLabelOutside.SelectedItem as ToggleSelectLabel;

                    if (selectItem != null)
                    {
                        //ラベル確認
                        for (int i = 0; i < GridSelectLabelListOutsideList.Count; i++)
                        {
                            if (GridSelectLabelListOutsideList[i].Label == selectItem.Label)
                            {
                                if (GridSelectLabelListOutsideList[i].Checked)
                                {
                                    //オン→オフ
                                    GridSelectLabelListOutsideList[i].Checked = false;
                                }
                                else
                                {
                                    //オフ→オン
                                    GridSelectLabelListOutsideList[i].Checked = true;
                                }
                            }
                            else
                            {
                                GridSelectLabelListOutsideList[i].Checked = false;
                            }
                        }

                        xamDataGridSelectLabelOutside.ItemsSource = null;
                        xamDataGridSelectLabelOutside.ItemsSource = GridSelectLabelListOutsideList;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
