/*
 * Lets the user assign pin numbers to a template's clusters in two grids, then writes the result
 * back to the caller's Clusters and PinDetails. The caller sets Clusters and PinDetails before the
 * window loads. On load, unassigned clusters of twelve types fill the right grid, and clusters
 * already listed in PinDetails fill the left grid with their pin numbers. Every button changes the
 * two backing collections and then rebinds each grid to a fresh copy, so a change to a backing
 * list appears only after that rebind. Saving validates the left-hand rows, stores each pin number
 * on its cluster and rebuilds PinDetails grouped by pin number, in left-grid row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using ConMasClient.Common;
using System.Windows.Controls.Primitives;
using System.Globalization;
using System.Web.UI.WebControls;
using LibConMas;
using ImageDb = LibConMas.ImageDb;
using System.Runtime.ConstrainedExecution;
using static ConMasClient.Common.MessageBox;

namespace ConMasClient
{
    /// <summary>
    /// SettingPinClusterWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingPinClusterWindow : Window
    {
        /// <summary>
        /// Read by CreateGridData on load; the save handler clears every cluster's PinNo and then
        /// sets it again for each assigned row.
        /// </summary>
        public List<ImageDb.BlankCluster> Clusters { get; set; }
        /// <summary>
        /// Read on load to rebuild existing assignments; the save handler replaces it with a new
        /// list, so its contents reflect the dialog only after DialogResult is true.
        /// </summary>
        public List<ImageDb.PinDetail> PinDetails { get; set; }
        private LanguageFile La = new LanguageFile();

        public string txtMasterKey {get; set;}
        /// <summary>
        /// Backing list for the left (assigned) grid; the row order here becomes the order of
        /// cluster ids within each pin on save, which is why rows can be moved up and down.
        /// </summary>
        private ObservableCollection<ImageDb.SettingPinCluster> GridSettingPinClusterList = new ObservableCollection<ImageDb.SettingPinCluster>();
        /// <summary>
        /// Backing list for the right (unassigned) grid; its rows carry no pin number.
        /// </summary>
        private ObservableCollection<ImageDb.PinClusterList> GridPinClusterList = new ObservableCollection<ImageDb.PinClusterList>();
        /// <summary>
        /// Both grids have AutoGenerateColumns off, so every column is added here: the left grid
        /// gets an editable PinNo column plus four read-only ones, and the right grid gets the same
        /// four read-only columns.
        /// </summary>
        public SettingPinClusterWindow()
        {
            InitializeComponent();

            // The only editable column; a cell edit writes PinNo on the row object itself, which
            // is the same object held in GridSettingPinClusterList because the grid's copied
            // collection shares its elements.
            var PinNoColumn = new DataGridTextColumn();
            PinNoColumn.Header = "ピンNo.";
            PinNoColumn.IsReadOnly = false;
            PinNoColumn.Binding = new System.Windows.Data.Binding("PinNo");
            xamDataGridSettingPinCluster.Columns.Add(PinNoColumn);

            var SheetNoColumn = new DataGridTextColumn();
            SheetNoColumn.Header = "シートNo.";
            SheetNoColumn.IsReadOnly = true;
            SheetNoColumn.Binding = new System.Windows.Data.Binding("SheetNo");
            xamDataGridSettingPinCluster.Columns.Add(SheetNoColumn);

            var ClusterIndexColumn = new DataGridTextColumn();
            ClusterIndexColumn.Header = La.XamDataGridClustersData1;
            ClusterIndexColumn.IsReadOnly = true;
            ClusterIndexColumn.Binding = new System.Windows.Data.Binding("ClusterIndex");
            xamDataGridSettingPinCluster.Columns.Add(ClusterIndexColumn);

            var ClusterTypeColumn = new DataGridTextColumn();
            ClusterTypeColumn.Header = La.XamDataGridClustersData3;
            ClusterTypeColumn.IsReadOnly = true;
            ClusterTypeColumn.Binding = new System.Windows.Data.Binding("ClusterType");
            xamDataGridSettingPinCluster.Columns.Add(ClusterTypeColumn);

            var ClusterNameColumn = new DataGridTextColumn();
            ClusterNameColumn.Header = La.XamDataGridClustersData2;
            ClusterNameColumn.IsReadOnly = true;
            ClusterNameColumn.Binding = new System.Windows.Data.Binding("ClusterName");
            xamDataGridSettingPinCluster.Columns.Add(ClusterNameColumn);

            var SheetNo = new DataGridTextColumn();
            SheetNo.Header = "シートNo.";
            SheetNo.IsReadOnly = true;
            SheetNo.Binding = new System.Windows.Data.Binding("SheetNo");
            xamDataGridPinClusterList.Columns.Add(SheetNo);

            var ClusterIndexColumn2 = new DataGridTextColumn();
            ClusterIndexColumn2.Header = La.XamDataGridClustersData1;
            ClusterIndexColumn2.IsReadOnly = true;
            ClusterIndexColumn2.Binding = new System.Windows.Data.Binding("ClusterIndex");
            xamDataGridPinClusterList.Columns.Add(ClusterIndexColumn2);

            var ClusterTypeColumn2 = new DataGridTextColumn();
            ClusterTypeColumn2.Header = La.XamDataGridClustersData3;
            ClusterTypeColumn2.IsReadOnly = true;
            ClusterTypeColumn2.Binding = new System.Windows.Data.Binding("ClusterType");
            xamDataGridPinClusterList.Columns.Add(ClusterTypeColumn2);

            var ClusterNameColumn2 = new DataGridTextColumn();
            ClusterNameColumn2.Header = La.XamDataGridClustersData2;
            ClusterNameColumn2.IsReadOnly = true;
            ClusterNameColumn2.Binding = new System.Windows.Data.Binding("ClusterName");
            xamDataGridPinClusterList.Columns.Add(ClusterNameColumn2);
        }

        /// <summary>
        /// Sets the localized cluster label and the OK/Cancel captions.
        /// </summary>
        public void ReflectLanguage()
        {
            lblClusterName.Content = La.LblClusterNameParam + " : ";

            btnSaveSelectMaster.Content = La.ButtonDialogOk;
            btnCancelSelectMaster.Content = La.ButtonDialogCancel;
        }

        /// <summary>
        /// Fills both backing lists from Clusters and PinDetails and suggests the next pin number.
        /// Any exception, including one from a null Clusters or PinDetails, is swallowed by the
        /// empty catch, which keeps whatever rows were added so far.
        /// </summary>
        private void CreateGridData()
        {
            try
            {
                GridPinClusterList.Clear();
                foreach (var cst in Clusters)
                {
                    // A cluster without a PinNo goes to the right grid only if its type is one of
                    // the twelve below, the same set ClusterTypeToStringType names.
                    if (string.IsNullOrEmpty(cst.PinNo))
                    {
                        if (cst.ClusterType == ImageDb.ClusterType.KeyboardText ||
                            cst.ClusterType == ImageDb.ClusterType.Numeric ||
                            cst.ClusterType == ImageDb.ClusterType.InputNumeric ||
                            cst.ClusterType == ImageDb.ClusterType.NumberHours ||
                            cst.ClusterType == ImageDb.ClusterType.Date ||
                            cst.ClusterType == ImageDb.ClusterType.CalendarDate ||
                            cst.ClusterType == ImageDb.ClusterType.Time ||
                            cst.ClusterType == ImageDb.ClusterType.Select ||
                            cst.ClusterType == ImageDb.ClusterType.MultipleChoiceNumber ||
                            cst.ClusterType == ImageDb.ClusterType.MultiSelect ||
                            cst.ClusterType == ImageDb.ClusterType.Check ||
                            cst.ClusterType == ImageDb.ClusterType.Image)
                        {
                            ImageDb.PinClusterList data = new ImageDb.PinClusterList();
                            // SheetNo is shown one-based: a cluster on sheet 0 displays as 1, and
                            // the save handler stores that one-based value in PinDetails.
                            data.SheetNo = cst.SheetNo + 1;
                            data.ClusterIndex = cst.Index;
                            data.ClusterType = ClusterTypeToStringType(cst.ClusterType);
                            data.ClusterName = cst.Name;
                            GridPinClusterList.Add(data);
                        }
                    }
                }

                // Rebuilds the left grid from PinDetails, item clusters first and then image
                // clusters, each matched to Clusters by Index; an id with no matching cluster
                // produces no row.
                foreach(var pinDetail in PinDetails)
                {
                    foreach(var pinItemId in pinDetail.PinItemClusterId)
                    {
                        foreach (var cst in Clusters)
                        {
                            if (cst.Index == pinItemId)
                            {
                                ImageDb.SettingPinCluster data = new ImageDb.SettingPinCluster();
                                data.PinNo = pinDetail.PinNo.ToString();
                                data.SheetNo = cst.SheetNo + 1;
                                data.ClusterIndex = cst.Index;
                                data.ClusterType = ClusterTypeToStringType(cst.ClusterType);
                                data.ClusterName = cst.Name;
                                GridSettingPinClusterList.Add(data);
                            }
                        }
                    }

                    foreach (var pinImageId in pinDetail.PinImageClusterId)
                    {
                        foreach (var cst in Clusters)
                        {
                            if (cst.Index == pinImageId)
                            {
                                ImageDb.SettingPinCluster data = new ImageDb.SettingPinCluster();
                                data.PinNo = pinDetail.PinNo.ToString();
                                data.SheetNo = cst.SheetNo + 1;
                                data.ClusterIndex = cst.Index;
                                data.ClusterType = ClusterTypeToStringType(cst.ClusterType);
                                data.ClusterName = cst.Name;
                                GridSettingPinClusterList.Add(data);
                                break;
                            }
                        }
                    }
                }
                // Each grid is bound to a copy rather than to its backing list, so later changes
                // to the backing lists show only after ItemsSource is assigned again, as every
                // handler below does.
                xamDataGridSettingPinCluster.ItemsSource = new ObservableCollection<ImageDb.SettingPinCluster> (GridSettingPinClusterList);
                xamDataGridPinClusterList.ItemsSource = new ObservableCollection<ImageDb.PinClusterList>(GridPinClusterList);


                // Preset to 1 so the box still has a value if int.Parse below throws. Otherwise it
                // becomes the highest pin number plus one: pins "2" and "5" give 6, and no
                // assigned rows give 1.
                txtPinNo.Text = "1";
                int maxPinNo = 0;
                foreach (var cst in GridSettingPinClusterList)
                {
                    if (!string.IsNullOrEmpty(cst.PinNo) )
                    {
                        if (maxPinNo < int.Parse(cst.PinNo))
                        {
                            maxPinNo = int.Parse(cst.PinNo);
                        }
                    }
                }
                txtPinNo.Text = (maxPinNo + 1).ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The grids are filled on Loaded rather than in the constructor, so Clusters and
        /// PinDetails only have to be set before the window is shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitWiondow();
        }
        
        /// <summary>
        /// Language captions are set before the grids are filled.
        /// </summary>
        private void InitWiondow()
        {
            ReflectLanguage();
            CreateGridData();
        }

        /// <summary>
        /// Validates every assigned row, writes pin numbers onto Clusters and rebuilds PinDetails.
        /// It closes with DialogResult true only if every check passes; a failed check shows an
        /// error and returns without closing.
        /// </summary>
        private void btnSaveIntermission_Click(object sender, RoutedEventArgs e)
        {
            // Every cluster's PinNo is cleared first, so a cluster moved back to the right grid
            // ends with no pin number.
            var savedPinNos = Clusters.Select(c => c.PinNo).ToList();
            foreach (var cst in Clusters)
            {
                cst.PinNo = null;
            }

            foreach (var cst in GridSettingPinClusterList)
            {
                 int num = 0;
                // Pin numbers are checked with int.TryParse, using the current culture; the first
                // empty or non-integer row stops the save.
                if (string.IsNullOrEmpty(cst.PinNo))
                {
                    ConMasClient.Common.MessageBox.Error("ピンNo.が設定されていない項目があります。");
                    RestorePinNos(savedPinNos);
                    return;
                } else if (!int.TryParse(cst.PinNo, out num))
                {
                    ConMasClient.Common.MessageBox.Error("ピンNo.に数値が設定されていない項目があります。");
                    RestorePinNos(savedPinNos);
                    return;
                }
                else
                {
                    // The row's pin text is copied to the first cluster with the same Index.
                    foreach (var cls in Clusters)
                    {
                        if (cls.Index == cst.ClusterIndex)
                        {
                            cls.PinNo = cst.PinNo;
                            break;
                        }
                    }
                }
            }
            // PinDetails is rebuilt from scratch by grouping the left rows by PinNo, so each pin's
            // cluster lists follow the left grid's row order.
            PinDetails = new List<ImageDb.PinDetail>();

            foreach (var cst in GridSettingPinClusterList)
            {
                if (!string.IsNullOrEmpty(cst.PinNo))
                {
                    Boolean flg = false;
                    foreach (var pin in PinDetails)
                    {
                        // Grouping compares text: a row joins an existing pin only if its PinNo
                        // equals that pin number's ToString, so "3" joins pin 3.
                        if (pin.PinNo.ToString() == cst.PinNo)
                        {
                            // Image rows are identified by their display text, so La.ItemImage
                            // must differ from the text of every other type.
                            if ( cst.ClusterType == ClusterTypeToStringType(ImageDb.ClusterType.Image))
                            {
                                pin.PinImageSheetNo.Add(cst.SheetNo);
                                pin.PinImageClusterId.Add(cst.ClusterIndex);
                            }
                            else
                            {
                                pin.PinItemSheetNo.Add(cst.SheetNo);
                                pin.PinItemClusterId.Add(cst.ClusterIndex);
                            }

                            // Only item clusters count toward the limit. Adding an eleventh
                            // non-image row to one pin makes the count 11 and stops the save,
                            // while image rows never raise the count.
                            if ( pin.PinItemClusterId.Count() > 10 )
                            {
                                ConMasClient.Common.MessageBox.Error(String.Format( "ピンNo.[ {0} ]に10個以上のクラスターが設定されています。", cst.PinNo ));
                                RestorePinNos(savedPinNos);
                                return;
                            }
                            flg = true;
                            break;
                        }
                    }
                    // The first row with a new pin number creates its PinDetail, and later rows
                    // with the same text join it above.
                    if (flg == false)
                    {
                        ImageDb.PinDetail data = new ImageDb.PinDetail();
                        if (!string.IsNullOrEmpty(cst.PinNo))
                        {
                            data.PinNo = int.Parse(cst.PinNo);
                            if (cst.ClusterType == ClusterTypeToStringType(ImageDb.ClusterType.Image))
                            {
                                data.PinImageSheetNo.Add(cst.SheetNo);
                                data.PinImageClusterId.Add(cst.ClusterIndex);
                            }
                            else
                            {
                                data.PinItemSheetNo.Add(cst.SheetNo);
                                data.PinItemClusterId.Add(cst.ClusterIndex);
                            }
                            PinDetails.Add(data);
                        }
                    }
                }
            }


            DialogResult = true;
            Close();
        }

        private void RestorePinNos(List<string> pinNos)
        {
            for (int i = 0; i < Clusters.Count; i++)
            {
                Clusters[i].PinNo = pinNos[i];
            }
        }

        /// <summary>
        /// Cancel closes without touching Clusters or PinDetails, so the caller keeps what it
        /// passed in.
        /// </summary>
        private void btnCancelIntermission_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }


        /// <summary>
        /// Moves the selected right-grid rows to the left grid, all with the pin number in
        /// txtPinNo. If that text isn't an integer, the rows get an empty PinNo, which the save
        /// handler rejects until a number is set.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            if (xamDataGridPinClusterList.SelectedItems.Count <= 0)
            {
                ConMasClient.Common.MessageBox.Error("ピン打ち設定を行うクラスターを選択して下さい（複数選択可能）");
                return;
            }
            // Removing from GridPinClusterList inside this loop leaves SelectedItems untouched
            // because the grid is bound to a copy; Remove still finds tmp because the copy shares
            // the same row objects.
            foreach (var sel in xamDataGridPinClusterList.SelectedItems)
            {
                var tmp = sel as ImageDb.PinClusterList;
                ImageDb.SettingPinCluster data = new ImageDb.SettingPinCluster();

                string tmpPinNo = "";
                int num = 0;
                // For example, with txtPinNo at "3" and two rows selected, both rows get PinNo
                // "3".
                if ( !string.IsNullOrEmpty(txtPinNo.Text) && int.TryParse(txtPinNo.Text, out num) )
                {
                    tmpPinNo = txtPinNo.Text;
                }

                data.PinNo = tmpPinNo;
                data.SheetNo = tmp.SheetNo;
                data.ClusterIndex = tmp.ClusterIndex;
                data.ClusterType = tmp.ClusterType;
                data.ClusterName = tmp.ClusterName;
                GridSettingPinClusterList.Add(data);
                GridPinClusterList.Remove(tmp);
            }

            xamDataGridSettingPinCluster.ItemsSource = new ObservableCollection<ImageDb.SettingPinCluster>(GridSettingPinClusterList);
            xamDataGridPinClusterList.ItemsSource = new ObservableCollection<ImageDb.PinClusterList>(GridPinClusterList);

            // 最、分類ナンバー更新
            int maxPinNo = 0;
            int pinNo = 0;
            // Recomputes the suggestion as the highest assigned pin plus one; any assigned PinNo
            // that is not integer text is skipped.
            foreach (var cst in GridSettingPinClusterList)
            {
                if (!string.IsNullOrEmpty(cst.PinNo) && int.TryParse(cst.PinNo, out pinNo))
                {
                    if (maxPinNo < int.Parse(cst.PinNo) )
                    {
                        maxPinNo = int.Parse(cst.PinNo);
                    }
                }
            }
            txtPinNo.Text = (maxPinNo + 1).ToString();
        }
        /// <summary>
        /// Moves the selected left-grid rows back to the right grid, dropping their pin numbers;
        /// the suggested pin number is then recomputed from the rows that remain.
        /// </summary>
        private void btnReject_Click(object sender, RoutedEventArgs e)
        {
            if (xamDataGridSettingPinCluster.SelectedItems.Count <= 0)
            {
                ConMasClient.Common.MessageBox.Error("ピン打ち設定を行うクラスターを選択して下さい（複数選択可能）");
                return;
            }
            foreach (var sel in xamDataGridSettingPinCluster.SelectedItems)
            {
                var tmp = sel as ImageDb.SettingPinCluster;
                ImageDb.PinClusterList data = new ImageDb.PinClusterList();
                data.SheetNo = tmp.SheetNo;
                data.ClusterIndex = tmp.ClusterIndex;
                data.ClusterType = tmp.ClusterType;
                data.ClusterName = tmp.ClusterName;
                GridPinClusterList.Add(data);
                GridSettingPinClusterList.Remove(tmp);
            }

            xamDataGridSettingPinCluster.ItemsSource = new ObservableCollection<ImageDb.SettingPinCluster>(GridSettingPinClusterList);
            xamDataGridPinClusterList.ItemsSource = new ObservableCollection<ImageDb.PinClusterList>(GridPinClusterList);

            // 最、分類ナンバー更新
            int maxPinNo = 0;
            int pinNo = 0;
            foreach (var cst in GridSettingPinClusterList)
            {
                if (!string.IsNullOrEmpty(cst.PinNo) && int.TryParse(cst.PinNo, out pinNo))
                {
                    if (maxPinNo < int.Parse(cst.PinNo))
                    {
                        maxPinNo = int.Parse(cst.PinNo);
                    }
                }
            }
            txtPinNo.Text = (maxPinNo + 1).ToString();
        }

        /// <summary>
        /// Maps a cluster type to its localized display text, with an empty string for any other
        /// type. The result is stored as ClusterType on the grid rows and compared by the save
        /// handler, so both sides must use the same LanguageFile.
        /// </summary>
        private string ClusterTypeToStringType(ImageDb.ClusterType cType)
        {
            if (cType == ImageDb.ClusterType.KeyboardText)
            {
                return La.ItemKeyboardText;
            }
            else if (cType == ImageDb.ClusterType.Numeric)
            {
                return La.ItemNumeric;
            }
            else if (cType == ImageDb.ClusterType.InputNumeric)
            {
                return La.ItemInputNumeric;
            }
            else if (cType == ImageDb.ClusterType.NumberHours)
            {
                return La.ItemNumberHours;
            }
            else if (cType == ImageDb.ClusterType.Date)
            {
                return La.ItemDate;
            }
            else if (cType == ImageDb.ClusterType.CalendarDate)
            {
                return La.ItemCalendarDate;
            }
            else if (cType == ImageDb.ClusterType.Time)
            {
                return La.ItemTime;
            }
            else if (cType == ImageDb.ClusterType.Select)
            {
                return La.ItemSelect;
            }
            else if (cType == ImageDb.ClusterType.MultiSelect)
            {
                return La.ItemMultiSelect;
            }
            else if (cType == ImageDb.ClusterType.MultipleChoiceNumber)
            {
                return La.ItemMultipleChoiceNumber;
            }
            else if (cType == ImageDb.ClusterType.Check)
            {
                return La.ItemCheck;
            }
            // 参照画像
            else if (cType == ImageDb.ClusterType.Image)
            {
                return La.ItemImage;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Writes the txtPinNo text, without checking it, onto each selected left row. The row is
        /// looked up in GridSettingPinClusterList by ClusterIndex, so the first row with that index
        /// is updated; invalid text is caught only on save.
        /// </summary>
        private void btnSettingPinNo_Click(object sender, RoutedEventArgs e)
        {
            foreach (var sel in xamDataGridSettingPinCluster.SelectedItems)
            {
                var tmp = sel as ImageDb.SettingPinCluster;
                foreach (var cst in GridSettingPinClusterList)
                {
                    if (cst.ClusterIndex == tmp.ClusterIndex)
                    {
                        cst.PinNo = txtPinNo.Text;
                        break;
                    }
                }
            }
            // Rebinding to a fresh copy makes the grid show the new pin numbers.
            xamDataGridSettingPinCluster.ItemsSource = new ObservableCollection<ImageDb.SettingPinCluster>(GridSettingPinClusterList);
        }

        /// <summary>
        /// Swaps the single selected left row with the row above it. SelectedIndex is used as an
        /// index into GridSettingPinClusterList, which holds because the grid shows a copy in the
        /// same order; selecting row 2 swaps rows 1 and 2 and leaves the moved row at 1.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if ( xamDataGridSettingPinCluster.SelectedItems.Count == 1 && xamDataGridSettingPinCluster.SelectedIndex != 0)
            {
                int selIndex = xamDataGridSettingPinCluster.SelectedIndex;
                var SelectData = GridSettingPinClusterList[selIndex];
                xamDataGridSettingPinCluster.SelectedItems.Clear();
                GridSettingPinClusterList[selIndex] = GridSettingPinClusterList[selIndex - 1];
                GridSettingPinClusterList[selIndex - 1] = SelectData;
                // The grid is briefly bound to the backing list itself so that the moved row can
                // be added to SelectedItems before the final rebind to a copy.
                xamDataGridSettingPinCluster.ItemsSource = GridSettingPinClusterList;

                xamDataGridSettingPinCluster.SelectedItems.Add(GridSettingPinClusterList[selIndex - 1]);

                xamDataGridSettingPinCluster.ItemsSource = new ObservableCollection<ImageDb.SettingPinCluster>(GridSettingPinClusterList);
            }
        }

        /// <summary>
        /// Works like btnUp_Click in the other direction; the last row, at Items.Count minus one,
        /// can't move down.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (xamDataGridSettingPinCluster.SelectedItems.Count == 1 && xamDataGridSettingPinCluster.SelectedIndex != xamDataGridSettingPinCluster.Items.Count - 1 )
            {
                int selIndex = xamDataGridSettingPinCluster.SelectedIndex;
                var SelectData = GridSettingPinClusterList[selIndex];
                xamDataGridSettingPinCluster.SelectedItems.Clear();
                GridSettingPinClusterList[selIndex] = GridSettingPinClusterList[selIndex + 1];
                GridSettingPinClusterList[selIndex + 1] = SelectData;
                xamDataGridSettingPinCluster.ItemsSource = GridSettingPinClusterList;

                xamDataGridSettingPinCluster.SelectedItems.Add(GridSettingPinClusterList[selIndex + 1]);

                xamDataGridSettingPinCluster.ItemsSource = new ObservableCollection<ImageDb.SettingPinCluster>(GridSettingPinClusterList);
            }
        }
    }
}
