/*
 * Lets the user tick exactly one label from a two-column grid (a checkbox and the label text) and
 * returns it in DenoLabel. The constructor builds the columns and an empty row collection. The
 * caller fills GridSelectLabelListDenoList, OutsideLabelDeno and AutoSelectLabelDeno before the
 * window is shown, and Window_Loaded copies them into the controls once. A click on a check cell
 * goes through the edit or selection handler, which flips that row and clears every other row. OK
 * then accepts exactly one ticked row and returns its text with commas doubled.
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
//選択ラベルウインドウクラス（でぬー用）

    /// <summary>
    /// SelectLabelDenoWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectLabelDenoWindow : Window
    {
        LanguageFile La = new LanguageFile();

        public SelectLabelDenoWindow()
        {
            InitializeComponent();

            // Created here so the caller can add rows right after construction. The grid is bound
            // to this collection only later, in Window_Loaded.
            GridSelectLabelListDenoList = new ObservableCollection<ToggleSelectLabel>();

            // The check column binds to each row's Checked and stays editable so clicks raise the
            // edit event. Its header text is also the string SelectedCellsChanged compares to
            // recognise this column.
            DataGridCheckBoxColumn CheckColumn = new DataGridCheckBoxColumn();
            CheckColumn.Header = La.DataToggleGridData1;
            CheckColumn.IsReadOnly = false;
            CheckColumn.Binding = new Binding("Checked");
            this.xamDataGridSelectLabelDeno.Columns.Add(CheckColumn);

            // The label column is read-only, so only the check column can start an edit.
            DataGridTextColumn TextColumn = new DataGridTextColumn();
            TextColumn.Header = La.DataToggleGridData2;
            TextColumn.IsReadOnly = true;
            TextColumn.Binding = new Binding("Label");
            this.xamDataGridSelectLabelDeno.Columns.Add(TextColumn);
        }

        //アウトサイドラベル（でぬー用）
        public string OutsideLabelDeno { get; set; }
        
        //自動選択ラベル（でぬー用）
        public string AutoSelectLabelDeno { get; set; }

        //選択ラベル（でぬー用）
        public string DenoLabel { get; set; }

        //データグリッド用データ （でぬー用）
        public ObservableCollection<ToggleSelectLabel> GridSelectLabelListDenoList { get; set; }

        //ウインドウロードイベント
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //ウインドウ表示

            //OKボタン
            this.btnOkSelectLabelDeno.Content = La.BtnOkSelectLabelDeno;

            //キャンセルボタン
            this.btnCancelSelectLabelDeno.Content = La.BtnCancelSelectLabelDeno;

            //アウトサイド表示ラベル
            this.lblOutsideDeno.Content = La.LblOutsideDeno;

            //アウトサイド 
            this.lblOutsideLabelDeno.Content = OutsideLabelDeno;

            //自動選択ラベル
            this.lblAutoSelectLabelDeno.Content = AutoSelectLabelDeno;

            //選択ラベルデータグリッド
            this.xamDataGridSelectLabelDeno.ItemsSource = GridSelectLabelListDenoList;
        }

        //OKボタンクリック
        private void btnOkSelectLabelDeno_Click(object sender, RoutedEventArgs e)
        {
            // An empty string means no row has been taken yet. A second ticked row found while
            // this is set stops the click with an error.
            String denoLabel = "";

            foreach (var item in GridSelectLabelListDenoList)
            {
                if (item.Checked)
                {
                    if (denoLabel == "")
                    {
                        // Commas inside the label are escaped by doubling them, e.g. "a,b" becomes
                        // "a,,b".
                        denoLabel = item.Label.Replace(",", ",,");
                    }
                    else
                    {
                        Common.MessageBox.Error(La.ToggleMessage4);
                        return;
                    }
                }
            }

            // Having no ticked row at all is also refused, so the dialog is accepted only when
            // exactly one row is checked.
            if (denoLabel == "")
            {
                Common.MessageBox.Error(La.ToggleMessage5);
                return;
            }

            // DenoLabel is set only on this accepted path. After Cancel it keeps whatever value it
            // had before.
            this.DenoLabel = denoLabel;

            // DialogResult true ends ShowDialog with an accepted result, and the caller reads
            // DenoLabel after that.
            this.DialogResult = true;
            this.Close();
        }

        //キャンセルボタンクリック
        private void btnCancelSelectLabelDeno_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        //チェックの操作の時
        private void xamDataGridSelectLabelDeno_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                // This is the row the user clicked. Rows are matched to it by Label text, not by
                // reference, so rows sharing the same label flip together.
                var selectItem = this.xamDataGridSelectLabelDeno.SelectedItem as ToggleSelectLabel;

                if (selectItem != null)
                {
                    //ラベル確認
                    for (int i = 0; i < GridSelectLabelListDenoList.Count; i++)
                    {
                        if (GridSelectLabelListDenoList[i].Label == selectItem.Label)
                        {
                            if (GridSelectLabelListDenoList[i].Checked)
                            {
                                //オン→オフ
                                GridSelectLabelListDenoList[i].Checked = false;
                            }
                            else
                            {
                                //オフ→オン
                                GridSelectLabelListDenoList[i].Checked = true;
                            }
                        }
                        else
                        {
                            // Every non-matching row is cleared, which keeps a single choice while
                            // clicking. For example, ticking row 3 while row 1 is on leaves only
                            // row 3 on.
                            GridSelectLabelListDenoList[i].Checked = false;
                        }
                    }

                    // Unbinding and rebinding the collection makes the grid rebuild its rows, so
                    // the new Checked values show at once.
                    xamDataGridSelectLabelDeno.ItemsSource = null;
                    xamDataGridSelectLabelDeno.ItemsSource = GridSelectLabelListDenoList;
                }
            }
            catch
            {

            }
        }

        //枠内の何かが変化→編集開始イベント
        private void xamDataGridSelectLabelDeno_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                var colm = xamDataGridSelectLabelDeno.CurrentColumn;

                // Only a selection landing in the check column toggles. Selecting a cell in the
                // label column changes nothing. The header is compared by its text against the
                // string the constructor gave that column.
                if (colm != null && colm.Header.ToString() == La.DataToggleGridData1)
                {
                    var selectItem = this.xamDataGridSelectLabelDeno.SelectedItem as ToggleSelectLabel;

                    // The toggle below is the same single-choice flip the edit handler applies.
                    if (selectItem != null)
                    {
                        //ラベル確認
                        for (int i = 0; i < GridSelectLabelListDenoList.Count; i++)
                        {
                            if (GridSelectLabelListDenoList[i].Label == selectItem.Label)
                            {
                                if (GridSelectLabelListDenoList[i].Checked)
                                {
                                    //オン→オフ
                                    GridSelectLabelListDenoList[i].Checked = false;
                                }
                                else
                                {
                                    //オフ→オン
                                    GridSelectLabelListDenoList[i].Checked = true;
                                }
                            }
                            else
                            {
                                GridSelectLabelListDenoList[i].Checked = false;
                            }
                        }

                        xamDataGridSelectLabelDeno.ItemsSource = null;
                        xamDataGridSelectLabelDeno.ItemsSource = GridSelectLabelListDenoList;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
