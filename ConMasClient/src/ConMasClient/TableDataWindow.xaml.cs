/*
 * Lists the tables held in Tables as "No. Name" entries and, when one is picked, rebuilds a grid
 * of freshly created controls that describes that table. Window_Loaded fills the list once, and
 * each selection change calls DisplayTableData. DisplayTableData first removes the controls made
 * for the previous table, which it tracks in static lists, and then builds row names, row
 * counters, column header cells and body cells. Body cells and column input kinds are resolved by
 * matching each row's clusters against the sheets in TopData by sheet number and cluster index.
 * Tables and TopData must be set before the window loads and a table is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ConMasClient.Data;
using LibConMas;
using LibConMas.ImageDb;
using TopReport = ConMasClient.Data.TopReport;

namespace ConMasClient
{
    /// <summary>
    /// TableDataWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class TableDataWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TableDataWindow()
        {
            InitializeComponent();
            // Tables starts as an empty list, so a caller that never assigns it gets an empty
            // table list on load.
            this.Tables = new List<TableData>();
        }   
        /// <summary>
        /// Source of every localized caption, header text and type name shown by this window; each
        /// window instance creates its own.
        /// </summary>
        LanguageFile La = new LanguageFile();
        /// <summary>
        /// Controls created by DisplayTableData are recorded in these lists so the next selection
        /// can remove exactly those children from their panels; because the lists are static, every
        /// instance of this window in the process shares them.
        /// </summary>
        private static List<TextBox> ListRowData = new List<TextBox>();        
        private static List<Label> ListLabelRowName = new List<Label>();
        private static List<Label> ListLabelRowNo = new List<Label>();
        private static List<Label> ListLabelColumnNo = new List<Label>();
        private static List<StackPanel> ListColChild = new List<StackPanel>();
        private static List<StackPanel> ListTableChild = new List<StackPanel>();
        /// <summary>
        /// Width and height, in device-independent pixels, of each generated cell, so header cells,
        /// column numbers and body cells line up in columns 150 wide and rows 22 high.
        /// </summary>
        private static int CellWidth = 150;
        private static int CellHeight = 22;
        /// <summary>
        /// Font size used for the generated row-name, row-number and column-number labels.
        /// </summary>
        private static int LabelFontSize = 10;

        /// <summary>
        /// 帳票詳細モデル
        /// </summary>
        public List<TableData> Tables { get; set; }

        /// <summary>
        /// トップデータモデル
        /// </summary>
        public TopReport TopData { get; set; }

        /// <summary>
        /// Languageを反映する。
        /// </summary>
        public void ReflectLanguage()
        {
            // Copies localized captions from La onto the fixed labels and the checkbox; the four
            // column header labels stay hidden until a table is selected.
            this.lblTableList.Content = La.LblTableList;
            this.lblTableNumber.Content = La.LblTableNumber;
            this.lblTableName.Content = La.LblTableName;
            this.cbxCooperationTable.Content= La.CbxCooperationTable;
            this.lblColumnName.Content = La.LblColumnName;
            this.lblColumnKey.Content = La.LblColumnKey;
            this.lblColumnType.Content = La.LblColumnType;
            this.lblClusterType.Content = La.LblClusterTypeField;
        }
        

        /// <summary>
        /// ロード時に実施
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Captions are applied before the list is filled so they are in place on first render.
            ReflectLanguage();

            // The wait cursor is shown application-wide while the list is built; the finally block
            // clears the override even when CreateDataList throws, and in that case the empty
            // catch leaves the list empty.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                this.CreateDataList();
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// 帳票一覧取得
        /// </summary>
        private void CreateDataList()
        {
            // Each entry has the form "No. Name"; for example No 3 and Name "Orders" give "3.
            // Orders". DisplayTableData later recovers the number by splitting this text at the
            // first period, so the two formats must stay in step.
            List<string> datalist = new List<string>();
            // 帳票一覧表示
            foreach (var item in this.Tables)
            {
                string viewData = item.No.ToString() + ". " + item.Name;
                datalist.Add(viewData);
            }
            // The anonymous object supplies the ListTableData property that the ListView's
            // ItemsSource binding reads; it raises no change notification, so later edits to
            // Tables are not shown until this method runs again.
            DataContext = new
            {
                ListTableData = datalist
            };
        }
        

        /// <summary>
        /// OKボタンを押したイベント。画面を閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog, and
            // the caller receives true from that call.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// テーブルデータ詳細取得
        /// </summary>
        private void DisplayTableData()
        {
            // Any exception while building stops the rebuild; controls added before it stay
            // visible until the next selection removes them through the tracking lists.
            try
            {
                // With single selection this is false only when the selection is cleared, and in
                // that case the previous table's controls are left on screen.
                if (listTables.SelectedItems.Count == 1)
                {
                    // 行データ項目削除
                    if (spRowData.Children.Count > 0)
                    {
                        // Only controls recorded in the tracking lists are removed, so every
                        // generated control must be added both to its panel and to its list.
                        foreach (var tbox in ListRowData)
                        {
                            spRowData.Children.Remove(tbox);
                        }
                    }
                    ListRowData.Clear();
                    // 列項目数削除
                    if (spLabelColumnNo.Children.Count > 0)
                    {
                        foreach (var label in ListLabelColumnNo)
                        {
                            spLabelColumnNo.Children.Remove(label);
                        }
                        ListLabelColumnNo.Clear();
                    }
                    // 行データ、行項目数削除
                    if (spColumnData.Children.Count > 0)
                    {
                        foreach (var childStackPanel in ListColChild)
                        {
                            spColumnData.Children.Remove(childStackPanel);
                        }
                        ListColChild.Clear();
                    }
                    // 行名項目数削除
                    if (spLabelRowName.Children.Count > 0)
                    {
                        foreach (var label in ListLabelRowName)
                        {
                            spLabelRowName.Children.Remove(label);
                        }
                        ListLabelRowName.Clear();
                    }
                    // 行項目数削除
                    if (spLabelRowNo.Children.Count > 0)
                    {
                        foreach (var label in ListLabelRowNo)
                        {
                            spLabelRowNo.Children.Remove(label);
                        }
                        ListLabelRowNo.Clear();
                    }
                    // 表データ削除
                    if (spTableData.Children.Count > 0)
                    {
                        foreach (var childStackPanel in ListTableChild)
                        {
                            spTableData.Children.Remove(childStackPanel);
                        }
                        ListTableChild.Clear();
                    }

                    // 横列のラベル表示
                    lblColumnName.Visibility = Visibility.Visible;
                    // The header labels for name, key, data type and input kind become visible
                    // once any table is shown, and nothing in this window hides them again.
                    lblColumnKey.Visibility = Visibility.Visible;
                    lblColumnType.Visibility = Visibility.Visible;
                    lblClusterType.Visibility = Visibility.Visible;

                    // 帳票情報検索
                    int listDataNo = int.Parse(listTables.SelectedItem.ToString().Split('.')[0]);
                    // The first table whose No matches is displayed, and the break at the end
                    // stops the search, so later tables with the same number are never shown.
                    foreach (var data in this.Tables)
                    {
                        if (data.No == listDataNo)
                        {
                            // 帳票番号表示
                            txtTableNumber.Text = data.No.ToString();
                            // 帳票名表示
                            txtTableName.Text = data.Name.ToString();
                            // 連携テーブル表示
                            if (data.CooperationTable == 1)
                            {
                                cbxCooperationTable.IsChecked = true;
                            }
                            else
                            {
                                cbxCooperationTable.IsChecked = false;
                            }

                            // ①行データ表示
                            foreach (var row in data.Rows)
                            {
                                // Step one adds one read-only row-name box per row in Rows order,
                                // so each box lines up with the body row that step three builds
                                // for the same row.
                                TextBox tbox = new TextBox();
                                tbox.Name = "row" + row.No;
                                tbox.Text = row.Name;
                                tbox.Height = CellHeight;
                                tbox.IsReadOnly = true;
                                tbox.Background = new SolidColorBrush(Colors.LightGray);
                                // Added to both the panel and ListRowData so the next selection
                                // can remove it.
                                spRowData.Children.Add(tbox);
                                ListRowData.Add(tbox);
                            }
                            // ②行名称項目数、行項目数表示
                            int rowNumber = 0;
                            foreach (var row in data.Rows)
                            {
                                // 行名項目数
                                Label lbl = new Label();
                                lbl.Name = "lblRowName" + row.No;
                                // Every row gets the same localized caption beside it; the label
                                // name embeds row.No so each generated label has its own name.
                                lbl.Content = this.La.LblRowName;
                                lbl.Height = CellHeight;
                                lbl.FontSize = LabelFontSize;
                                lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                                spLabelRowName.Children.Add(lbl);
                                ListLabelRowName.Add(lbl);

                                // 行項目数
                                rowNumber++;
                                Label lbl2 = new Label();
                                lbl2.Name = "lblRowNo" + row.No;
                                // rowNumber counts from 1 in list order, independent of row.No;
                                // for example rows numbered 5 and 9 are labelled 1 and 2.
                                lbl2.Content = rowNumber.ToString();
                                lbl2.Height = CellHeight;
                                lbl2.FontSize = LabelFontSize;
                                lbl2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                spLabelRowNo.Children.Add(lbl2);
                                ListLabelRowNo.Add(lbl2);
                            }
                            // ③表データ表示
                            foreach (var row in data.Rows)
                            {
                                //行データ
                                StackPanel sp2 = new StackPanel();
                                // One horizontal panel per row holds that row's body cells, which
                                // are appended in column order.
                                sp2.Name = "table" + row.No;
                                sp2.Orientation = Orientation.Horizontal;
                                spTableData.Children.Add(sp2);
                                ListTableChild.Add(sp2);

                                // 行表示済み項目格納
                                List<string> strList = new List<string>();

                                // For each column, every cluster in the row whose ColumnKey equals
                                // the column's key is looked up on its sheet and becomes one cell.
                                // Cells are appended with no placeholder, so a row without a
                                // cluster for some column has fewer cells than there are column
                                // labels.
                                foreach (var col in data.Columns)
                                {
                                    foreach (var cluster in row.Clusters)
                                    {
                                        if (col.Key == cluster.ColumnKey)
                                        {
                                            foreach (var report in this.TopData.Sheets)
                                            {
                                                // A cluster matches the sheet whose SheetNo is one
                                                // less than its own; for example a cluster with
                                                // SheetNo 2 is looked up on the sheet with SheetNo
                                                // 1. Only the first such sheet is searched.
                                                if (cluster.SheetNo == report.SheetNo + 1)
                                                {
                                                    foreach (var blankcluster in report.Clusters)
                                                    {
                                                        // The cluster's ClusterId is matched against the
                                                        // sheet cluster's Index, and the first match
                                                        // supplies the name shown.
                                                        if (cluster.ClusterId == blankcluster.Index)
                                                        {
                                                            // Keyが'NONE'かつ同一項目は表示しない
                                                            bool continueFlg = false;
                                                            // For columns keyed "NONE", a cell whose "ClusterId.
                                                            // Name" text already appears earlier in this row is
                                                            // skipped. strList collects the text of every cell
                                                            // in the row whatever its column's key, so an
                                                            // earlier cell from any column can suppress a later
                                                            // "NONE" cell.
                                                            if (col.Key == "NONE")
                                                            {
                                                                foreach (string str in strList)
                                                                {
                                                                    if (str == cluster.ClusterId + ". " + blankcluster.Name)
                                                                    {
                                                                        continueFlg = true;
                                                                    }
                                                                }
                                                            }
                                                            if (continueFlg)
                                                            {
                                                                // Leaves the sheet-cluster loop without adding a
                                                                // cell; the break that follows then ends the sheet
                                                                // search for this cluster.
                                                                break;
                                                            }
                                                            // 表データを設定
                                                            TextBox tBox = new TextBox();
                                                            tBox.Name = "table" + col.No + "_" + row.No;
                                                            // The text joins the cluster id and the sheet
                                                            // cluster name; for example id 12 named "Total"
                                                            // gives "12. Total". The same string is recorded in
                                                            // strList for the duplicate check.
                                                            tBox.Text = cluster.ClusterId + ". " + blankcluster.Name;
                                                            tBox.IsReadOnly = true;
                                                            tBox.Background = new SolidColorBrush(Colors.LightGray);
                                                            tBox.Width = CellWidth;
                                                            tBox.Height = CellHeight;
                                                            sp2.Children.Add(tBox);
                                                            // 表示済リストに追加
                                                            strList.Add(cluster.ClusterId + ". " + blankcluster.Name);
                                                            // Only the first sheet cluster with a matching index
                                                            // produces a cell.
                                                            break;
                                                        }
                                                    }
                                                    // 該当シートみつけたら抜ける
                                                    break;
                                                }
                                                
                                            }
                                        }
                                    }

                                }
                            }

                            // ④項目数表示
                            int columnNumber = 0;
                            foreach (var col in data.Columns)
                            {
                                columnNumber++;
                                Label lbl = new Label();
                                lbl.Name = "lblColNo" + col.No;
                                // The content is col.No after leading full-width spaces that move
                                // the number toward the middle of the CellWidth-wide label. These
                                // labels form the row between the column headers and the body.
                                lbl.Content = "　　　　" + col.No;
                                lbl.Height = CellHeight;
                                lbl.Width = CellWidth;
                                lbl.FontSize = LabelFontSize;
                                lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                lbl.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                spLabelColumnNo.Children.Add(lbl);
                                ListLabelColumnNo.Add(lbl);
                            }

                            // ⑤列データ表示
                            foreach (var col in data.Columns)
                            {
                                // 列データ
                                StackPanel sp2 = new StackPanel();
                                // One vertical panel per column stacks four header cells (name,
                                // key, data type, input kind) in the same order as the labels at
                                // the left.
                                sp2.Name = "col_sp" + col.No;
                                sp2.Orientation = Orientation.Vertical;
                                spColumnData.Children.Add(sp2);
                                ListColChild.Add(sp2);

                                // 先頭行から列キーに一致する項目のタイプを検索
                                ClusterType clusterType = ClusterType.KeyboardText;
                                // The input kind defaults to KeyboardText and is taken from the first row
                                // only. The inner break stops at the first cluster with the
                                // column's key, and the unconditional break at the end of the row
                                // loop ends it after the first row, whether or not a match was
                                // found.
                                foreach (var row in data.Rows)
                                {
                                    foreach (var cluster in row.Clusters)
                                    {
                                        if (cluster.ColumnKey == col.Key)
                                        {
                                            foreach (var report in this.TopData.Sheets)
                                            {
                                                if (cluster.SheetNo == report.SheetNo + 1)
                                                {
                                                    foreach (var blankcluster in report.Clusters)
                                                    {
                                                        if (cluster.ClusterId == blankcluster.Index)
                                                        {
                                                            // The same sheet and index matching used for the
                                                            // body cells finds the sheet cluster whose
                                                            // ClusterType is used here.
                                                            clusterType = blankcluster.ClusterType;
                                                            break;
                                                        }
                                                    }
                                                    // 該当シートみつけたら抜ける
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                }
                                // 列名
                                TextBox tBox1 = new TextBox();
                                tBox1.Name = "col_name" + col.No;
                                // For Action-type columns the name, key and data type cells all
                                // show the localized action placeholder instead of the column's
                                // own values, while the input-kind cell still shows the type name.
                                if (clusterType == ClusterType.Action)
                                {
                                    tBox1.Text = this.La.TxtActionClusterDisplay;
                                }
                                else
                                {
                                    tBox1.Text = col.Name;
                                }
                                tBox1.IsReadOnly = true;
                                tBox1.Background = new SolidColorBrush(Colors.LightGray);
                                tBox1.Width = CellWidth;
                                tBox1.Height = CellHeight;
                                sp2.Children.Add(tBox1);
                                // 列キー
                                TextBox tBox2 = new TextBox();
                                tBox2.Name = "col_key" + col.No;
                                if (clusterType == ClusterType.Action)
                                {
                                    tBox2.Text = this.La.TxtActionClusterDisplay;
                                }
                                else
                                {
                                    tBox2.Text = col.Key;
                                }
                                
                                tBox2.IsReadOnly = true;
                                tBox2.Background = new SolidColorBrush(Colors.LightGray);
                                tBox2.Width = CellWidth;
                                tBox2.Height = CellHeight;
                                sp2.Children.Add(tBox2);
                                // 列タイプ
                                TextBox tBox3 = new TextBox();
                                tBox3.Name = "col_type" + col.No;
                                if (clusterType == ClusterType.Action)
                                {
                                    tBox3.Text = this.La.TxtActionClusterDisplay;
                                }
                                else
                                {
                                    // col.Type is converted to a localized label, and unrecognized
                                    // values give an empty cell.
                                    tBox3.Text = ChangeTypeString(col.Type);
                                }
                                tBox3.IsReadOnly = true;
                                tBox3.Background = new SolidColorBrush(Colors.LightGray);
                                tBox3.Width = CellWidth;
                                tBox3.Height = CellHeight;
                                sp2.Children.Add(tBox3);
                                // クラスターデータ
                                TextBox tBox4 = new TextBox();
                                tBox4.Name = "col_ClusterType" + col.No;
                                // The input-kind cell is always filled from clusterType, which is
                                // Text when the first row has no matching cluster.
                                tBox4.Text = ChangeCluseterTypeString(clusterType);
                                tBox4.IsReadOnly = true;
                                tBox4.Background = new SolidColorBrush(Colors.LightGray);
                                tBox4.Width = CellWidth;
                                tBox4.Height = CellHeight;
                                sp2.Children.Add(tBox4);
                            }
                            // Stops after the first matching table.
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// 一覧選択変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listTables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selection change tears down and rebuilds the whole detail area.
            DisplayTableData();
        }

        /// <summary>
        /// type種別文字列変換
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string ChangeTypeString(string type)
        {
            string strType = "";
            // Compares against the exact lowercase strings "text", "numeric", "date" and
            // "interval"; any other value, including null or different casing, returns the empty
            // string.
            if(type == "text") 
            {
                strType = this.La.TableTypeText;
            }
            else if(type == "numeric")
            {
                strType = this.La.TableTypeNumeric;
            }
            else if (type == "date")
            {
                strType = this.La.TableTypeDate;
            }
            else if (type == "interval")
            {
                strType = this.La.TableTypeInterval;
            }
            return strType;
        }
        /// <summary>
        /// クラスター項目名表示文字列変換
        /// </summary>
        /// <param name="clusterType"></param>
        /// <returns></returns>
        private string ChangeCluseterTypeString(ClusterType clusterType)
        {
            string strClusterType = "";
            // Each enum value that has a branch maps to its localized name from La; a value
            // without a branch yields an empty string and therefore a blank input-kind cell.
            if (clusterType == ClusterType.KeyboardText)
            {
                strClusterType = this.La.ItemKeyboardText;
            }
            else if(clusterType == ClusterType.Handwriting)
            {
                strClusterType = this.La.ItemHandwriting;
            }         
            else if (clusterType == ClusterType.Numeric)
            {
                strClusterType = this.La.ItemNumeric;
            }
            else if (clusterType == ClusterType.InputNumeric)
            {
                strClusterType = this.La.ItemInputNumeric;
            }
            else if (clusterType == ClusterType.NumberHours)
            {
                strClusterType = this.La.ItemNumberHours;
            }
            else if (clusterType == ClusterType.Calculate)
            {
                strClusterType = this.La.ItemCalculate;
            }
            else if (clusterType == ClusterType.TimeCalculate)
            {
                strClusterType = this.La.ItemTimeCalculate;
            }
            else if (clusterType == ClusterType.Date)
            {
                strClusterType = this.La.ItemDate;
            }
            else if (clusterType == ClusterType.CalendarDate)
            {
                strClusterType = this.La.ItemCalendarDate;
            }
            else if (clusterType == ClusterType.Time)
            {
                strClusterType = this.La.ItemTime;
            }
            else if (clusterType == ClusterType.Check)
            {
                strClusterType = this.La.ItemCheck;
            }
            else if (clusterType == ClusterType.MultipleChoiceNumber)
            {
                strClusterType = this.La.ItemMultipleChoiceNumber;
            }
            else if (clusterType == ClusterType.MCNCalculate)
            {
                strClusterType = this.La.ItemMCNCalculate;
            }
            else if (clusterType == ClusterType.Select)
            {
                strClusterType = this.La.ItemSelect;
            }
            else if (clusterType == ClusterType.MultiSelect)
            {
                strClusterType = this.La.ItemMultiSelect;
            }
            else if (clusterType == ClusterType.Create)
            {
                strClusterType = this.La.ItemCreate;
            }
            else if (clusterType == ClusterType.Inspect)
            {
                strClusterType = this.La.ItemInspect;
            }
            else if (clusterType == ClusterType.Approve)
            {
                strClusterType = this.La.ItemApprove;
            }
            else if (clusterType == ClusterType.Registration)
            {
                strClusterType = this.La.ItemRegistration;
            }
            else if (clusterType == ClusterType.RegistrationDate)
            {
                strClusterType = this.La.ItemRegistrationDate;
            }
            else if (clusterType == ClusterType.LatestUpdate)
            {
                strClusterType = this.La.ItemLatestUpdate;
            }
            else if (clusterType == ClusterType.LatestUpdateDate)
            {
                strClusterType = this.La.ItemLatestUpdateDate;
            }
            else if (clusterType == ClusterType.QRCode)
            {
                strClusterType = this.La.ItemQRCode;
            }
            else if (clusterType == ClusterType.CodeReader)
            {
                strClusterType = this.La.ItemCodeReader;
            }
            else if (clusterType == ClusterType.Gps)
            {
                strClusterType = this.La.ItemGps;
            }
            else if (clusterType == ClusterType.SelectMaster)
            {
                strClusterType = this.La.ItemSelectMaster;
            }
            else if (clusterType == ClusterType.Action)
            {
                strClusterType = this.La.ItemAction;
            }
            else if (clusterType == ClusterType.LoginUser)
            {
                strClusterType = this.La.ItemLoginUser;
            }
            else if (clusterType == ClusterType.AudioRecording)
            {
                strClusterType = this.La.ItemAudioRecording;
            }
            else if (clusterType == ClusterType.Scandit)
            {
                strClusterType = this.La.ItemScandit;
            }
            else if (clusterType == ClusterType.EdgeOCR)
            {
                strClusterType = this.La.ItemEdgeOCR;
            }
            return strClusterType;
        }
    }
}
