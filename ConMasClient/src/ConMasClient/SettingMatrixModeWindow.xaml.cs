/*
 * Code-behind for a WPF dialog that edits how scanned code text is split into parts and written to
 * the columns of an output table, held in OutputTabelData. On load it localizes the labels and
 * builds a fifteen-column DataGrid over 300 split rows, filled by DividedNo from
 * OutputTabelData.TargetData. It also draws a read-only preview of the chosen table's rows,
 * columns and cluster types from Tables and TopData. Radio-button handlers show or hide layout
 * rows and grid columns for the divided type and delimiter type, and empty the values the new
 * choice does not use. Cell and text-box handlers check each entry as it is committed and put back
 * the prior value on failure, using state saved when editing or focus began. The OK handler checks
 * the whole set again, writes it to OutputTabelData and sets DialogResult, so the caller's
 * properties must be set before the window loads.
 */
using ConMasClient.Controls;
using LibConMas;
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ConMasClient
{
    /// <summary>
    /// SettingMatrixModeWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingMatrixModeWindow : Window
    {
        // 仕切り設定データリストリスト
        private ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue> MatrixScanDividedList;
        /// <summary>
        /// These lists are static, so every instance of the window shares them. DisplayTableData
        /// uses them to find and remove the preview controls it generated last time, because those
        /// controls are added to the panels in code and have no XAML names.
        /// </summary>
        private static List<TextBox> ListRowData = new List<TextBox>();
        private static List<Label> ListLabelRowName = new List<Label>();
        private static List<Label> ListLabelRowNo = new List<Label>();
        private static List<Label> ListLabelColumnNo = new List<Label>();
        private static List<StackPanel> ListColChild = new List<StackPanel>();
        private static List<StackPanel> ListTableChild = new List<StackPanel>();
        /// <summary>
        /// Fixed sizes used for every control DisplayTableData generates: 150-pixel cells, 22-pixel
        /// rows and a 10-point label font. Cells and the column-number labels use the same width so
        /// they stay aligned across the horizontal panels.
        /// </summary>
        private static int CellWidth = 150;
        private static int CellHeight = 22;
        private static int LabelFontSize = 10;
        /// <summary>
        /// Has one slot for each display number from 1 to 5. btnOk_Click first sets every slot to
        /// -1, meaning unused, then stores a valid number n at index n-1. This lets it check that
        /// the numbers used run from 1 upward with no gap.
        /// </summary>
        private int[] countDispalyNoList = new int[5];

        // 読み取りしていいデータ数
        private int MaxData = 300;
        // 編集前データ
        private string EditGridBeforeValue = "";
        /// <summary>
        /// The DividedNo of the row whose cell is being edited.
        /// dataMatrixScanDividedGrid_BeginningEdit sets it, and
        /// dataMatrixScanDividedGrid_CellEditEnding uses it to find that row in
        /// MatrixScanDividedList. -1 means no edit is being tracked, and every exit path of
        /// CellEditEnding puts it back to -1.
        /// </summary>
        private int EditGridBeforeDividedNo = -1;
        /// <summary>
        /// Header text of the column being edited. It is the only way the edit handlers tell
        /// columns apart, so the localized headers assigned in CreateInitData must differ from one
        /// another. The two matching-byte headers are two-line strings and are recognized with
        /// Contains rather than equality.
        /// </summary>
        private string EditGridHeader = "";
        /// <summary>
        /// Focus state for the four settings text boxes. TextBox_GotFocus stores the focused
        /// element, its text before editing and its name. CheckNumber uses the name to find the box
        /// again through FindName and puts the stored text back when a new entry is rejected.
        /// </summary>
        private IInputElement TextBoxElement;
        private string TextBoxBeforeValue = "";
        private string FocusedTextBoxName;
        /// <summary>
        /// When true, CheckNumber skips every check. It starts as false.
        /// </summary>
        private bool noCheckNumber;
        /// <summary>
        /// Positions of the grid columns, in the order CreateInitData adds them.
        /// </summary>
        private class GridIndexMatrixScanDivide
        {
            /// <summary>
            /// Column 0 holds the row key, from 1 to MaxData. It is read-only, and its header text
            /// also prefixes the row reference in every per-row error message.
            /// </summary>
            public const int DividedNo = 0;
            public const int OutputTargetNo = 1;
            public const int MatchingColumnNo = 2;
            public const int StartByte = 3;
            public const int Bytes = 4;
            public const int ApplicationId = 5;
            public const int Length = 6;
            public const int JudgmentRepeating = 7;
            public const int OverlayDisplay = 8;
            public const int DisplayNo = 9;
            public const int DisplayTitle = 10;
            public const int MatchingByteMin = 11;
            public const int MatchingByteMax = 12;
            /// <summary>
            /// Expiry date range and expiry date format are the only columns that stay visible in
            /// every mode. Across all rows, at most one row may hold them.
            /// </summary>
            public const int ExpiryDateRange = 13;
            public const int ExpiryDateFormat = 14;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>

        public SettingMatrixModeWindow()
        {
            InitializeComponent();
            // Window_Loaded reads Tables, OutputTabelData, OutputTableNo, OutputtableNoList and
            // TopData. The empty defaults made here only keep the first two non-null, so the
            // caller must set the rest before the window loads.
            Tables = new List<LibConMas.ImageDb.TableData>();
            OutputTabelData = new MatrixScanOutputTable();
            // The working set of split rows. It stays empty until the end of CreateInitData, which
            // fills it with MaxData rows. All validation and saving read this list, not the grid's
            // ItemsSource.
            MatrixScanDividedList = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>();
        }

        /// <summary>
        /// テーブルリスト
        /// </summary>
        public List<LibConMas.ImageDb.TableData> Tables { get; set; }

        /// <summary>
        /// HIT管理用識別情報
        /// </summary>
        public ConMasClient.Data.TopReport TopData { get; set; }

        /// <summary>
        /// 分割方法
        /// </summary>
        public int DividedType { get; set; }

        /// <summary>
        /// 指定振り分け
        /// </summary>
        public int RepeatingMode { get; set; }

        /// <summary>
        /// Matrixスキャン出力テーブル
        /// </summary>
        public MatrixScanOutputTable OutputTabelData { get; set; }

        /// <summary>
        /// モード
        /// 0:新規作成
        /// 1:編集
        /// </summary>
        public int EditMode { get; set; }

        /// <summary>
        /// 出力先テーブル番号
        /// </summary>
        public string OutputTableNo { get; set; }

        /// <summary>
        /// 照合キーテーブル番号
        /// </summary>
        public string MatchingTableNo { get; set; }

        /// <summary>
        /// 出力先テーブルの番号リスト
        /// </summary>
        public List<int> OutputtableNoList { get; set; }
        /// <summary>
        /// Compared with the literal "Code128" in several places. Only that value offers the
        /// application identifier delimiter and the GTIN rows.
        /// </summary>
        public string BarcodeType { get; set; }

        /// 名称取得
        LanguageFile La = new LanguageFile();

        /// <summary>
        /// ウィンドウロード時
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //メッセージを各国語に合わせる
            ReflectLanguage();
            //ウィンドウを初期化する
            InitWiondow();

            //処理中、マウスカーソルをクルクルにする
            Mouse.OverrideCursor = Cursors.Wait;
            // The order matters: ReflectLanguage sets the header strings, InitWiondow builds the
            // grid columns, and only then does CreateDataList draw the preview. Any exception from
            // CreateDataList is swallowed, and the finally block restores the normal cursor. The
            // dialog then stays open with whatever was built.
            try
            {
                //グリッドを作成する
                CreateDataList();
            }
            catch
            {
                return;
            }
            finally
            {
                //マウスカーソルを元に戻す
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// ウィンドウを初期化する
        /// </summary>

        private void InitWiondow()
        {
            // OutputTableNo is shown in both the settings header and the preview header. Both
            // names start as "Error" and stay that way when no entry in Tables has a matching No,
            // so a missing table shows up instead of a blank name.
            lblTableNo.Content = OutputTableNo;
            txtTableNumber.Text = OutputTableNo;
            lblOutputTableName.Content = "Error";
            txtTableName.Text = "Error";
            foreach (var row in Tables)
            {
                // The comparison is done on text, so OutputTableNo must be the plain decimal form
                // of TableData.No, for example "3" and not "03".
                if (row.No.ToString() == OutputTableNo)
                {
                    lblOutputTableName.Content = row.Name;
                    txtTableName.Text = row.Name;
                    break;
                }
            }
            // The all-check box always starts cleared. It is not derived from the per-row repeat
            // flags that CreateInitData loads next.
            cbxAllCheckJudgmentRepeating.IsChecked = false;
            // CreateInitData creates the grid columns. It must run before anything else that uses
            // column indexes, including the radio-button Checked handlers it triggers itself.
            CreateInitData();
        }


        /// <summary>
        /// データグリッド作成処理
        /// </summary>
        private void CreateDataList()
        {
            // Builds the table list. Each item is the text "No. Name", and DisplayTableData later
            // splits that text on '.' to get the number back. Any exception, for example when
            // OutputTableNo does not parse as an integer, is swallowed and leaves the list and
            // preview partly built.
            try
            {
                int selectNumber = 0;
                int selectIndex = -1;
                bool isMacthingTable = false;
                List<string> list = new List<string>();
                foreach (var row in Tables)
                {
                    // The key-matching table is added at most once, at its first match in Tables.
                    // It is added even when it is not one of the output tables.
                    if (!isMacthingTable && MatchingTableNo != null)
                    {
                        // テーブルは出力先テーブルの中から選択（照合キーは出力先テーブルも設定可能）
                        if (MatchingTableNo == row.No.ToString())
                        {
                            // selectIndex counts the items added so far, so after this increment
                            // it equals the index of the item about to be added.
                            selectIndex++;
                            string tName = row.No.ToString() + ". " + row.Name;
                            list.Add(tName);
                            isMacthingTable = true;
                            continue;
                        }
                    }
                    // Other tables are listed only if their number is in OutputtableNoList. The
                    // item whose number equals OutputTableNo becomes the initial selection.
                    // Example: Tables 1, 2 and 3 with OutputtableNoList {1, 3}, OutputTableNo "3"
                    // and no matching table give the items "1. …" and "3. …" and selectNumber 1.
                    foreach (var No in OutputtableNoList)
                    {
                        if (row.No == No)
                        {
                            selectIndex++;
                            string tName = row.No.ToString() + ". " + row.Name;
                            list.Add(tName);
                            if (OutputTableNo == row.No.ToString())
                            {
                                selectNumber = selectIndex;
                            }
                            break;
                        }
                    }
                    
                }
                // An anonymous object works as the DataContext because the XAML binds the list
                // view's ItemsSource to a property named ListTableData.
                DataContext = new { ListTableData = list };
                // If this changes the selection, listTables_SelectionChanged runs and redraws the
                // preview from the selected item's text. The explicit call that follows then draws
                // the output table from its number.
                listTables.SelectedIndex = selectNumber;
                DisplayTableData(int.Parse(OutputTableNo));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 各国語にあわせる
        /// </summary>
        public void ReflectLanguage()
        {
            //タイトル
            IntermissionWin.Title = La.SettingMatrixModeWindow;
            //ラベル
            lblTableList.Content = La.LblTableList;
            // All captions come from the single LanguageFile instance La. The same strings are
            // later compared with grid headers, so the headers and these checks always come from
            // the same source.
            lblTableNumber.Content = La.LblTableNumber;
            lblTableName.Content = La.LblTableName;
            cbxCooperationTable.Content = La.CbxCooperationTable;
            lblColumnName.Content = La.LblColumnName;
            lblColumnKey.Content = La.LblColumnKey;
            lblColumnType.Content = La.LblColumnType;
            lblClusterType.Content = La.LblClusterTypeField;
            // The titles for table number and table name reuse the language strings of the first
            // two grid column headers, with a colon added.
            lblTableNoTitle.Content = La.MatrixScanGridData1 + ":";
            lblTableNameTitle.Content = La.MatrixScanGridData2 + ":";
            lbldividedType.Content = La.LbldividedType;
            rbtndividedType0.Content = La.RbtndividedType0;
            rbtndividedType1.Content = La.RbtndividedType1;
            lblOutputTargetNo.Content = La.LblOutputTargetNo;
            lblCountTargetNo.Content = La.LblCountTargetNo;
            lblDelimiterType.Content = La.LblDelimiterType;
            // The four delimiter radio buttons take their captions from the QR divide setting
            // strings: none, primary, fixed length and application identifier, in that order.
            rbtnDelimiterType0.Content = La.QrDivideSetting6;
            rbtnDelimiterType1.Content = La.QrDivideSetting7;
            rbtnDelimiterType2.Content = La.QrDivideSetting8;
            rbtnDelimiterType3.Content = La.QrDivideSetting11;
            lblEncode.Content = La.QrDivideSetting9;
            cbxAllCheckJudgmentRepeating.Content = La.CbxAllCheckJudgmentRepeating;
            lblMatchingByte.Content = La.LblMatchingByte;
            lblMatchingByteMin.Content = La.LblMatchingByteMin;
            lblMatchingByteMax.Content = La.LblMatchingByteMax;
            cbxContainsGTIN.Content = La.CbxContainsGTIN;
            // The GTIN explanation goes into the TextBlock in the second GTIN layout row. That row
            // is shown together with the check box except when the application identifier
            // delimiter is chosen.
            lblContainsGTIN.Text = La.LblContainsGTIN;
            //ボタン
            btnCancel.Content = La.BtnCancel;
        }

        /// <summary>
        /// 初期化情報の作成
        /// </summary>
        private void CreateInitData()
        {
            // First adds all fifteen grid columns in the fixed index order. It then chooses which
            // columns are visible for the repeating mode and the key-matching table, and sets the
            // radio buttons and text boxes from OutputTabelData or from defaults. Last, it fills
            // MatrixScanDividedList with MaxData rows. Exceptions are swallowed, so a failure
            // leaves the grid partly built.
            try
            {
                // 日付形式アイテムソース情報の作成
                ExpiryDateFormatItems expiryDateFormatItems = new ExpiryDateFormatItems();

                // データグリッド初期化
                dataMatrixScanDividedGrid.Columns.Clear();
                // Hidden columns are still added, so the column indexes never change. Later, the
                // mode and delimiter handlers switch Visibility and IsReadOnly instead of adding
                // or removing columns.
                DataGridTextColumn col = new DataGridTextColumn();
                // 分割NO
                col.Header = La.MatrixScanDividedData1;
                // DividedNo is never edited. Every handler finds rows by this value, not by their
                // position in a collection.
                col.IsReadOnly = true;
                col.Binding = new System.Windows.Data.Binding("DividedNo");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 出力テーブルの項目番号
                col = new DataGridTextColumn();
                col.Header = La.MatrixScanDividedData2;
                col.IsReadOnly = false;
                col.Binding = new System.Windows.Data.Binding("OutputTargetNo");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 照合元キーテーブルの項目番号
                col = new DataGridTextColumn();
                col.Header = La.MatrixScanDividedData3;
                col.IsReadOnly = false;
                col.Binding = new System.Windows.Data.Binding("MatchingColumnNo");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 開始位置01
                col = new DataGridTextColumn();
                // Start position and byte count (indexes 3 and 4) are used only by the
                // fixed-length delimiter. OrganizeMatrixScanGrid shows them for that choice and
                // empties their values for any other.
                col.Header = La.XamDataGridQrDividesData5;
                col.IsReadOnly = true;
                col.Visibility = Visibility.Hidden;
                col.Binding = new System.Windows.Data.Binding("StartByte");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // バイト数01
                col = new DataGridTextColumn();
                col.Header = La.XamDataGridQrDividesData6;
                col.IsReadOnly = true;
                col.Visibility = Visibility.Hidden;
                col.Binding = new System.Windows.Data.Binding("Bytes");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // アプリケーション識別子
                DataGridNumberColumn dgNumbercol = new DataGridNumberColumn();
                dgNumbercol.Header = La.XamDataGridQrDividesData8;
                dgNumbercol.MaxLength = 4;
                dgNumbercol.IsReadOnly = true;
                dgNumbercol.Visibility = Visibility.Hidden;
                dgNumbercol.Binding = new System.Windows.Data.Binding("ApplicationId");
                dataMatrixScanDividedGrid.Columns.Add(dgNumbercol);
                // 情報の長さ
                dgNumbercol = new DataGridNumberColumn();
                dgNumbercol.Header = La.XamDataGridQrDividesData9;
                dgNumbercol.MaxLength = 2;
                dgNumbercol.IsNumeric = true;
                dgNumbercol.IsReadOnly = true;
                dgNumbercol.Visibility = Visibility.Hidden;
                dgNumbercol.Binding = new System.Windows.Data.Binding("Length");
                dataMatrixScanDividedGrid.Columns.Add(dgNumbercol);
                // JudgmentRepeating
                DataGridCheckBoxColumn dgCheckcol = new DataGridCheckBoxColumn();
                dgCheckcol.Header = La.MatrixScanDividedData4;
                dgCheckcol.IsReadOnly = false;
                dgCheckcol.Binding = new System.Windows.Data.Binding("JudgmentRepeating");
                dataMatrixScanDividedGrid.Columns.Add(dgCheckcol);
                // OverlayDisplay
                dgCheckcol = new DataGridCheckBoxColumn();
                dgCheckcol.Header = La.MatrixScanDividedData7;
                dgCheckcol.IsReadOnly = true;
                dgCheckcol.Visibility = Visibility.Hidden;
                dgCheckcol.Binding = new System.Windows.Data.Binding("OverlayDisplay");
                dataMatrixScanDividedGrid.Columns.Add(dgCheckcol);
                // 表示No
                col = new DataGridTextColumn();
                col.Header = La.MatrixScanDividedData5;
                col.IsReadOnly = true;
                col.Visibility = Visibility.Hidden;
                col.Binding = new System.Windows.Data.Binding("DisplayNo");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 表示見出し
                col = new DataGridTextColumn();
                col.Header = La.MatrixScanDividedData6;
                col.IsReadOnly = true;
                col.Visibility = Visibility.Hidden;
                col.Binding = new System.Windows.Data.Binding("DisplayTitle");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 有効桁数min
                col = new DataGridTextColumn();
                col.Header = La.MatrixScanDividedData8 + "\n" + La.MatrixScanDividedData9;
                col.IsReadOnly = true;
                col.Visibility = Visibility.Hidden;
                col.Binding = new System.Windows.Data.Binding("MatchingByteMin");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 有効桁数max
                col = new DataGridTextColumn();
                col.Header = La.MatrixScanDividedData10 + "\n" + La.MatrixScanDividedData11;
                col.IsReadOnly = true;
                col.Visibility = Visibility.Hidden;
                col.Binding = new System.Windows.Data.Binding("MatchingByteMax");
                dataMatrixScanDividedGrid.Columns.Add(col);
                // 有効期限範囲
                dgNumbercol = new DataGridNumberColumn();
                dgNumbercol.Header = La.MatrixScanDividedData12;
                dgNumbercol.IsNumeric = true;
                dgNumbercol.MaxLength = 5;
                dgNumbercol.IsReadOnly = false;
                dgNumbercol.Visibility = Visibility.Visible;
                dgNumbercol.Binding = new System.Windows.Data.Binding("ExpiryDateRange");
                dataMatrixScanDividedGrid.Columns.Add(dgNumbercol);
                // 有効期限形式
                var dgCmbCol = new DataGridComboBoxColumn();
                dgCmbCol.Header = La.MatrixScanDividedData13;
                dgCmbCol.IsReadOnly = false;
                dgCmbCol.ItemsSource = expiryDateFormatItems;
                dgCmbCol.Visibility = Visibility.Visible;
                dgCmbCol.SelectedItemBinding = new System.Windows.Data.Binding("ExpiryDateFormat");
                dataMatrixScanDividedGrid.Columns.Add(dgCmbCol);


                //振り分け指定時の列表示設定
                if (RepeatingMode == 1)
                {
                    // In RepeatingMode 1 the repeat-judgment column is hidden, and the overlay,
                    // display number and display title columns are shown instead. In mode 0 those
                    // three keep the hidden, read-only state set above.
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.JudgmentRepeating].IsReadOnly = true;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.JudgmentRepeating].Visibility = Visibility.Hidden;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.OverlayDisplay].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.OverlayDisplay].Visibility = Visibility.Visible;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DisplayNo].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DisplayNo].Visibility = Visibility.Visible;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DisplayTitle].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DisplayTitle].Visibility = Visibility.Visible;
                }

                //照合キーリストの有効無効設定
                if (string.IsNullOrEmpty(MatchingTableNo))
                {
                    //カラム使用不可
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingColumnNo].IsReadOnly = true;
                    // Without a key-matching table, the matching column (index 2) is hidden and
                    // locked. With one, it is shown, and btnOk_Click then requires at least one
                    // row to fill it.
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingColumnNo].Visibility = Visibility.Hidden;
                }
                else
                {
                    //カラム使用可能
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingColumnNo].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingColumnNo].Visibility = Visibility.Visible;
                }

                //編集画面
                //照合キー
                //1行あたりの入力欄
                int cntLines = 0;
                // cntLines is 0 when no rows are saved and 1 when some are. DisplayMatchingByte
                // takes this as its first argument, meaning not divided or divided.
                if (OutputTabelData.TargetData.Count == 0)
                {
                    //新規作成
                    cntLines = 0;

                }
                else
                {
                    //編集
                    cntLines = 1;
                }
                //Gridレイアウト配置
                // カレント設定
                var CurrGridLength = new GridLength(0);
                // All optional layout rows start collapsed and the grid starts hidden. The radio
                // buttons set below raise their Checked handlers immediately, and those handlers
                // reopen the rows the chosen mode needs.
                rowOutputTargetNo1.Height = new GridLength(0);
                rowOutputTargetNo2.Height = new GridLength(0);
                rowCountTargetNo1.Height = new GridLength(0);
                rowCountTargetNo2.Height = new GridLength(0);
                rowDelimiterType1.Height = new GridLength(0);
                rowDelimiterType2.Height = new GridLength(0);
                rowDelimiterType3.Height = new GridLength(0);
                rowEncode.Height = new GridLength(0);
                rowContainsGTIN1.Height = new GridLength(0);
                rowContainsGTIN2.Height = new GridLength(0);
                rowJudgmentRepeating.Height = new GridLength(0);
                dataMatrixScanDividedGrid.Visibility = Visibility.Hidden;
                rbtndividedType0.IsChecked = false;
                rbtndividedType1.IsChecked = false;
                // The count-target box is made editable and white again before
                // AuotInputCountTargetNo may lock it.
                txtCountTargetNo.IsReadOnly = false;
                txtCountTargetNo.Background = Brushes.White;
                // The layout is first decided from the saved delimiter type, before any radio
                // button is set. The Checked handlers that run below may then change it again.
                DisplayMatchingByte(cntLines, OutputTabelData.DelimiterType);
                // Throughout the class, a non-zero height of rowMatchingByte2 is the sign that the
                // limits live in the table-level Min and Max boxes. Here it is tested before the
                // radio buttons change the layout, while the row loading further down tests the
                // layout after them.
                if (rowMatchingByte2.Height != CurrGridLength)
                {
                    if (OutputTabelData.MatchingByteMin != null)
                        txtMatchingByteMin.Text = OutputTabelData.MatchingByteMin.ToString();
                    if (OutputTabelData.MatchingByteMax != null)
                        txtMatchingByteMax.Text = OutputTabelData.MatchingByteMax.ToString();
                }

                // バーコードの種類がCodeが128の場合はアプリケーション識別子の分割方式の表示
                if (BarcodeType == "Code128")
                    rbtnDelimiterType3.Visibility = Visibility.Visible;
                else
                    rbtnDelimiterType3.Visibility = Visibility.Hidden;

                // EditMode 1 opens an existing setting. With no saved rows it is treated as not
                // divided with default choices. Otherwise the saved divided type, delimiter and
                // encoding are restored. Just above, the application identifier radio button was
                // hidden for any barcode type other than Code128.
                if (EditMode==1)//編集
                {
                    // An existing setting with no saved rows takes the same defaults as a new one:
                    // not divided, no delimiter, shift_jis.
                    if(OutputTabelData.TargetData.Count == 0)
                    {
                        //新規作成
                        rbtndividedType0.IsChecked = true;
                        rbtndividedType1.IsChecked = false;
                        // Checking these radio buttons runs their handlers now, while
                        // MatrixScanDividedList is still empty. The value-clearing loops in those
                        // handlers therefore have no rows to clear.
                        rbtnDelimiterType0.IsChecked = true;
                        cmbEncode.SelectedIndex = 0;
                        if(BarcodeType == "Code128")
                        {
                            // For Code128, both GTIN rows are shown: the check box and its
                            // explanation text.
                            rowContainsGTIN1.Height = new GridLength(30);
                            rowContainsGTIN2.Height = new GridLength(30);
                        }

                        // In RepeatingMode 1 the saved output target is restored. The count target
                        // is filled automatically when the table's first row has a
                        // numeric-keyboard cluster, and the saved count target is used only when
                        // that lookup fails.
                        if (RepeatingMode == 1)
                        {
                            //同一照合キーの塊
                            if (OutputTabelData.OutputTargetNo != null)
                                txtOutputTargetNo.Text = OutputTabelData.OutputTargetNo.ToString();
                            //データ数を数える項目番号
                            if (OutputTabelData.CountTargetNo != null)
                            {
                                //自動取得
                                if (AuotInputCountTargetNo() == false)
                                    txtCountTargetNo.Text = OutputTabelData.CountTargetNo.ToString();
                            }
                            else
                            {
                                //自動取得
                                AuotInputCountTargetNo();
                            }
                        }
                    }
                    else
                    {
                        // Saved rows mean the setting is divided. Checking this button runs
                        // rbtndividedType1_Checked before any delimiter button is checked, so that
                        // handler sees delimiter type 0 for now.
                        rbtndividedType0.IsChecked = false;
                        rbtndividedType1.IsChecked = true;
                        // The application identifier delimiter is restored only for Code128. A
                        // saved type 3 with any other barcode type reaches the final else and
                        // becomes type 0.
                        if (BarcodeType == "Code128" && OutputTabelData.DelimiterType == 3)
                        {
                            rbtnDelimiterType3.IsChecked = true;
                            rowContainsGTIN1.Height = new GridLength(30);
                            // With type 3 restored, only the GTIN check box row is shown, and the
                            // explanation row stays collapsed.
                            rowContainsGTIN2.Height = new GridLength(0);
                        }
                        else if (OutputTabelData.DelimiterType == 1)
                            rbtnDelimiterType1.IsChecked = true;
                        else if (OutputTabelData.DelimiterType == 2)
                            rbtnDelimiterType2.IsChecked = true;
                        else
                            rbtnDelimiterType0.IsChecked = true;

                        //文字コード設定
                        switch (OutputTabelData.EncodeType)
                        {
                            // EncodeType 1 selects the second combo item, utf-8. Any other value,
                            // including 0, selects shift_jis.
                            case 1:
                                cmbEncode.SelectedIndex = 1;
                                break;
                            default:
                                cmbEncode.SelectedIndex = 0;
                                break;
                        }

                        // When divided, the output target comes from the grid rows, so only the
                        // count target is restored here, with the same automatic lookup taking
                        // precedence.
                        if (RepeatingMode == 1)
                        {
                            //データ数を数える項目番号
                            if (OutputTabelData.CountTargetNo != null)
                            {
                                //自動取得
                                if (AuotInputCountTargetNo() == false)
                                    txtCountTargetNo.Text = OutputTabelData.CountTargetNo.ToString();
                            }
                            else
                            {
                                //自動取得
                                AuotInputCountTargetNo();
                            }
                        }
                    }

                    // This runs for both edit branches. Any non-zero ContainsGTIN counts as
                    // checked.
                    if (OutputTabelData.ContainsGTIN != 0)
                        cbxContainsGTIN.IsChecked = true;
                    else
                        cbxContainsGTIN.IsChecked = false;
                }
                else //新規作成
                {
                    // A new setting defaults to not divided, no delimiter, shift_jis and GTIN
                    // checked. rbtndividedType0_Checked also sets GTIN checked when it runs.
                    rbtndividedType0.IsChecked = true;
                    rbtndividedType1.IsChecked = false;
                    cbxContainsGTIN.IsChecked = true;
                    rbtnDelimiterType0.IsChecked = true;
                    cmbEncode.SelectedIndex = 0;
                    // The GTIN rows depend only on the barcode type here, because a new setting
                    // always starts with no delimiter.
                    if (BarcodeType == "Code128")
                    {
                        rowContainsGTIN1.Height = new GridLength(30);
                        rowContainsGTIN2.Height = new GridLength(30);
                    }

                    // In RepeatingMode 1 a new setting still gets its count target filled when the
                    // output table's first row has a numeric-keyboard cluster.
                    if (RepeatingMode == 1)
                    {
                        //自動取得
                        AuotInputCountTargetNo();
                    }
                }

                //グリッド欄表示設定
                for (int iCnt = 1; iCnt <= MaxData; iCnt++)
                {
                    // Builds one row for each DividedNo from 1 to MaxData, so the grid always
                    // shows 300 rows. Saved entries are copied into the row with the same
                    // DividedNo, and every other field stays empty.
                    LibConMas.ImageDb.MatrixScanDividedListValue testData = new LibConMas.ImageDb.MatrixScanDividedListValue();
                    testData.DividedNo = iCnt;
                    if (EditMode == 1)
                    {
                        // Saved rows are matched by DividedNo, not by position, so gaps between
                        // saved numbers appear as empty rows between filled ones. A new setting
                        // (EditMode 0) skips this and gets all rows empty.
                        foreach(var data in OutputTabelData.TargetData)
                        {
                            if(data.DividedNo == iCnt)
                            {
                                if (data.OutputTargetNo != null)
                                    testData.OutputTargetNo = data.OutputTargetNo.ToString();
                                if (data.MatchingColumnNo != null)
                                    testData.MatchingColumnNo = data.MatchingColumnNo.ToString();
                                if (data.StartByte != null)
                                    testData.StartByte = data.StartByte.ToString();
                                if (data.Bytes != null)
                                    testData.Bytes = data.Bytes.ToString();
                                if(data.ApplicationId != null)
                                    testData.ApplicationId = data.ApplicationId.ToString();
                                if (data.Length != null)
                                    testData.Length = data.Length.ToString();
                                // Only fields that belong to the current RepeatingMode are loaded:
                                // the repeat flag in mode 0, and the overlay flag, display number
                                // and title in mode 1. A saved value of 1 means the flag is set.
                                if (RepeatingMode == 0)
                                {
                                    if (data.JudgmentRepeating != null)
                                    {
                                        if (data.JudgmentRepeating == 1)
                                            testData.JudgmentRepeating = true;
                                        else
                                            testData.JudgmentRepeating = false;
                                    }
                                }

                                if (RepeatingMode == 1)
                                {
                                    if (data.OverlayDisplay != null)
                                    {
                                        if (data.OverlayDisplay == 1)
                                            testData.OverlayDisplay = true;
                                        else
                                            testData.OverlayDisplay = false;
                                    }
                                    if (data.DisplayNo != null)
                                        testData.DisplayNo = data.DisplayNo.ToString();
                                    if (data.DisplayTitle != null)
                                        testData.DisplayTitle = data.DisplayTitle.ToString();
                                }
                                // Per-row matching-byte limits are loaded only while the
                                // table-level boxes are hidden. This uses the same test
                                // btnOk_Click uses when saving them.
                                if (rowMatchingByte2.Height == CurrGridLength)
                                {
                                    if (data.MatchingByteMin != null)
                                        testData.MatchingByteMin = data.MatchingByteMin.ToString();
                                    if (data.MatchingByteMax != null)
                                        testData.MatchingByteMax = data.MatchingByteMax.ToString();
                                }
                                if (data.ExpiryDateRange != null)
                                    testData.ExpiryDateRange = data.ExpiryDateRange.ToString();
                                if (data.ExpiryDateFormat != null)
                                    testData.ExpiryDateFormat = data.ExpiryDateFormat.ToString();
                                break;
                            }
                        }
                    }
                    MatrixScanDividedList.Add(testData);
                }
                // The grid gets a new collection that holds the same row objects. Edits made
                // through the grid therefore change the objects in MatrixScanDividedList, which
                // the validation and save code read.
                dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
            }
            catch
            {
            }
            finally
            {
                //マウスカーソルを元に戻す
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// 「先頭から何バイトめから」の表示判定
        /// </summary>
        private void DisplayMatchingByte(int divided,int delimiterType)
        {
            // Chooses where the matching-byte limits are edited. Not divided (0) shows the
            // table-level Min and Max rows and leaves grid columns 11 and 12 unchanged. When
            // divided, fixed length (2) and application identifier (3) also use the table-level
            // rows and hide those columns. Types 0 and 1 collapse the rows and use the per-row
            // columns. Example: divided with delimiter 1 gives row heights 0 and editable, visible
            // columns.
            if (divided == 0)
            {
                //非表示
                rowMatchingByte1.Height = new GridLength(10);
                rowMatchingByte2.Height = new GridLength(30);
                rowMatchingByte3.Height = new GridLength(30);
            }
            else
            {
                // 外部サイトコードと固定長の場合、非表示
                if (delimiterType == 2 || delimiterType == 3)
                {
                    rowMatchingByte1.Height = new GridLength(10);
                    rowMatchingByte2.Height = new GridLength(30);
                    rowMatchingByte3.Height = new GridLength(30);
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMin].IsReadOnly = true;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMin].Visibility = Visibility.Hidden;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMax].IsReadOnly = true;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMax].Visibility = Visibility.Hidden;
                }
                else
                {
                    //表示
                    rowMatchingByte1.Height = new GridLength(0);
                    rowMatchingByte2.Height = new GridLength(0);
                    rowMatchingByte3.Height = new GridLength(0);
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMin].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMin].Visibility = Visibility.Visible;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMax].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.MatchingByteMax].Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// キャンセルボタンクリック時
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so the caller's ShowDialog returns false.
            Close();
        }

        /// <summary>
        /// OKボタンクリック時
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in a fixed order. The first failure shows a message and returns, leaving
            // the dialog open, and DialogResult is set only when every check passes. Some fields
            // of OutputTabelData are written before later checks run: the limits, ContainsGTIN
            // and, when not divided, the delimiter, encoding and rows. A failed OK can therefore
            // leave them changed. Exceptions such as parse failures are caught and return without
            // a message.
            try
            {
                //画面を更新しておく
                dataMatrixScanDividedGrid.Items.Refresh();

                GridLength CurrGridLength = new GridLength(0);
                // While the table-level Min and Max rows are showing, a minimum greater than the
                // maximum is rejected. Both limits are then rewritten, and an empty box saves
                // null. Example: Min 10 with Max 5 fails, while Min 3 with Max empty saves 3 and
                // null.
                if (rowMatchingByte2.Height != CurrGridLength)
                {
                    if (!string.IsNullOrEmpty(txtMatchingByteMin.Text)
                        && !string.IsNullOrEmpty(txtMatchingByteMax.Text)
                        && int.Parse(txtMatchingByteMin.Text) > int.Parse(txtMatchingByteMax.Text))
                    {
                        //最小桁数が最大桁数より大きいのでエラー
                        Common.MessageBox.Error(La.ScanditClusterMessage123);
                        return;
                    }
                    // Both limits are cleared first, so a box the user emptied saves null instead
                    // of the earlier value.
                    OutputTabelData.MatchingByteMin = null;
                    OutputTabelData.MatchingByteMax = null;
                    if (!string.IsNullOrEmpty(txtMatchingByteMin.Text))
                        OutputTabelData.MatchingByteMin = int.Parse(txtMatchingByteMin.Text);
                    if (!string.IsNullOrEmpty(txtMatchingByteMax.Text))
                        OutputTabelData.MatchingByteMax = int.Parse(txtMatchingByteMax.Text);
                }
                else
                {
                    // While the rows are hidden, the boxes are emptied and the limits are saved
                    // for each row further down.
                    txtMatchingByteMin.Text = "";
                    txtMatchingByteMax.Text = "";
                }

                //GTIN付与有無設定
                if ((bool)cbxContainsGTIN.IsChecked == false)
                    OutputTabelData.ContainsGTIN = 0;
                else
                    OutputTabelData.ContainsGTIN = 1;

                //分割設定
                if ((bool)rbtndividedType0.IsChecked == true)
                {
                    //分割しない(1次区切り)
                    DividedType = 0;
                    // Not divided: the delimiter and encoding go back to 0 and all saved rows are
                    // removed, so only table-level settings remain. Just before this, ContainsGTIN
                    // was saved as 1 or 0 from its check box, whatever the divided type.
                    OutputTabelData.DelimiterType = 0;
                    OutputTabelData.EncodeType = 0;
                    OutputTabelData.TargetData.Clear();

                    // In RepeatingMode 1, both the output target and the count target are
                    // required. Each must be between 1 and the output table's column count.
                    // Example: with 8 columns, both 0 and 9 are rejected.
                    if (RepeatingMode == 1)
                    {
                        #region チェック
                        if (string.IsNullOrEmpty(txtOutputTargetNo.Text))
                        {
                            //出力先の項目番号が未入力です
                            Common.MessageBox.Error(La.ScanditClusterMessage98);
                            return;
                        }

                        if (string.IsNullOrEmpty(txtCountTargetNo.Text))
                        {
                            //データ数を数える項目番号が未入力です
                            Common.MessageBox.Error(La.ScanditClusterMessage99);
                            return;
                        }

                        foreach (var data in Tables)
                        {
                            if (data.No.ToString() == OutputTableNo)
                            {
                                // 入力された項目番号がテーブル列数を超えないか
                                if (int.Parse(txtOutputTargetNo.Text) > data.Columns.Count || int.Parse(txtOutputTargetNo.Text) <= 0)
                                {
                                    Common.MessageBox.Error(La.ScanditClusterMessage111);
                                    return;
                                }

                                // 入力された項目番号がテーブル列数を超えないか
                                if (int.Parse(txtCountTargetNo.Text) > data.Columns.Count || int.Parse(txtCountTargetNo.Text) <= 0)
                                {
                                    Common.MessageBox.Error(La.ScanditClusterMessage112);
                                    return;
                                }
                                break;
                            }
                        }
                        #endregion

                        OutputTabelData.OutputTargetNo = int.Parse(txtOutputTargetNo.Text);
                        OutputTabelData.CountTargetNo = int.Parse(txtCountTargetNo.Text);
                    }
                    else
                    {
                        // In RepeatingMode 0 neither target number applies, so both are cleared to
                        // null.
                        OutputTabelData.OutputTargetNo = null;
                        OutputTabelData.CountTargetNo = null;

                    }

                }
                else
                {
                    //分割する(指定)
                    DividedType = 1;

                    // 振り分け方式指定(項目)の「読み取り回数」カラム
                    if (RepeatingMode == 1)
                    {
                        #region チェック
                        // Divided in RepeatingMode 1: the output columns come from the grid rows,
                        // so only the count target is required here. It must be between 1 and the
                        // output table's column count.
                        if (string.IsNullOrEmpty(txtCountTargetNo.Text))
                        {
                            //データ数を数える項目番号が未入力です
                            Common.MessageBox.Error(La.ScanditClusterMessage99);
                            return;
                        }
                        foreach (var data in Tables)
                        {
                            if (data.No.ToString() == OutputTableNo)
                            {
                                // 入力された項目番号がテーブル列数を超えないか
                                if (int.Parse(txtCountTargetNo.Text) > data.Columns.Count || int.Parse(txtCountTargetNo.Text) <= 0)
                                {
                                    Common.MessageBox.Error(La.ScanditClusterMessage112);
                                    return;
                                }
                                break;
                            }
                        }
                        #endregion
                        OutputTabelData.CountTargetNo = int.Parse(txtCountTargetNo.Text);
                    }
                    else
                        OutputTabelData.CountTargetNo = null;

                    #region チェック
                    // At most one row may hold expiry data. A row counts if it has either a range
                    // or a format, and two such rows fail. CellEditEnding already empties the
                    // other rows when one is set; this check also covers rows loaded from
                    // OutputTabelData.
                    if (MatrixScanDividedList.Count(g => !string.IsNullOrEmpty(g.ExpiryDateRange) || !string.IsNullOrEmpty(g.ExpiryDateFormat)) > 1)
                    {
                        // 有効期限範囲と有効期限形式は２つ以上設定できないのでエラー
                        Common.MessageBox.Error(La.ScanditClusterMessage154);
                        return;
                    }

                    // Flags set by the row loop below and checked after it. They record whether a
                    // complete fixed-length row, an application identifier, a GTIN identifier, a
                    // repeat flag or an output target was seen.
                    bool isStartByte = false, isScanditbarcode = false, isContainsGTIN = false, isJudgmentRepeating = false;
                    bool isOutputTargetNo = false;
                    // Counters for overlay rows, display numbers, matching columns and identifier
                    // rows. ScanditbarcodeNum is counted before the loop so that rows with
                    // identifiers can be required to sit at the top. Example: identifiers in rows
                    // 1, 2 and 4 give a count of 3, and row 4 then fails because 4 is greater than
                    // 3.
                    int OverlayDisplayNum = 0, DisplayNumCnt = 0, MatchingColumnNoNum = 0, ScanditbarcodeNum = 0;
                    // アプリケーション識別子が入力されている行数
                    if ((bool)rbtnDelimiterType3.IsChecked == true)
                        ScanditbarcodeNum = MatrixScanDividedList.Count(g => !string.IsNullOrEmpty(g.ApplicationId));
                    // Every slot is reset to -1 on each OK because the array is a field. Otherwise
                    // numbers from an earlier failed attempt would remain.
                    for (int j = 0; j < 5; j++)
                    {
                        // No.の初期化
                        countDispalyNoList[j] = -1;
                    }

                    // Checks each of the 300 rows, using rules that depend on the delimiter. Fixed
                    // length pairs start position with byte count. Application identifier requires
                    // an identifier on any row with content. None and primary require an output
                    // target or matching column on any row with per-row limits. After that come
                    // checks shared by all delimiters.
                    foreach (var data in MatrixScanDividedList)
                    {
                        // Fixed length: start position and byte count must be given together. A
                        // row with neither may not have an output target, a matching column, or
                        // both an expiry range and format. A complete row with an output target or
                        // matching column sets isStartByte.
                        if ((bool)rbtnDelimiterType2.IsChecked == true)
                        {
                            //外部サイトコード指定の時
                            if (!string.IsNullOrEmpty(data.StartByte) && string.IsNullOrEmpty(data.Bytes))
                            {
                                // 開始位置に入力しているがバイト長を入力していないのでエラー
                                Common.MessageBox.Error(La.ScanditClusterMessage15 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                return;
                            }
                            else if (string.IsNullOrEmpty(data.StartByte) && !string.IsNullOrEmpty(data.Bytes))
                            {
                                // バイト長を入力しているが開始位置を入力していないのでエラー
                                Common.MessageBox.Error(La.ScanditClusterMessage16 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                return;
                            }
                            else if (string.IsNullOrEmpty(data.StartByte) && string.IsNullOrEmpty(data.Bytes))
                            {
                                // 開始位置とバイト長が未入力かつ行に何か入力していたらエラー
                                if (!string.IsNullOrEmpty(data.OutputTargetNo) || !string.IsNullOrEmpty(data.MatchingColumnNo) || (!string.IsNullOrEmpty(data.ExpiryDateRange) && !string.IsNullOrEmpty(data.ExpiryDateFormat)))
                                {
                                    Common.MessageBox.Error(La.QrDivideMessage1 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                    return;
                                }
                            }
                            else if (!string.IsNullOrEmpty(data.StartByte) && !string.IsNullOrEmpty(data.Bytes) && (!string.IsNullOrEmpty(data.OutputTargetNo) || !string.IsNullOrEmpty(data.MatchingColumnNo)))
                            {
                                isStartByte = true;
                            }
                        }
                        else if ((bool)rbtnDelimiterType3.IsChecked == true)
                        {
                            // アプリケーション識別子での分割の時
                            if (!string.IsNullOrEmpty(data.OutputTargetNo) || !string.IsNullOrEmpty(data.MatchingColumnNo)
                                || !string.IsNullOrEmpty(data.Length) || data.OverlayDisplay || !string.IsNullOrEmpty(data.DisplayNo)
                                || !string.IsNullOrEmpty(data.DisplayTitle) || !string.IsNullOrEmpty(data.ExpiryDateRange)
                                || !string.IsNullOrEmpty(data.ExpiryDateFormat) || !string.IsNullOrEmpty(data.DisplayTitle)
                                || data.JudgmentRepeating)
                            {
                                // A row with any content but no application identifier is
                                // rejected. The identifier is what selects the part of the code
                                // that the row receives.
                                if (string.IsNullOrEmpty(data.ApplicationId))
                                {
                                    // アプリケーション識別子が未入力かつ行に何か入力していたらエラー
                                    Common.MessageBox.Error(La.ScanditClusterMessage147 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                    return;
                                }
                            }

                            if (!string.IsNullOrEmpty(data.ApplicationId))
                            {
                                isScanditbarcode = true;

                                // The identifier rows must be packed from row 1: the DividedNo of
                                // any row with an identifier may not be larger than the number of
                                // such rows.
                                if (data.DividedNo > ScanditbarcodeNum)
                                {
                                    // アプリケーション識別子の行が詰めて入力されていないのでエラー
                                    Common.MessageBox.Error(La.ScanditClusterMessage149);
                                    return;
                                }
                            }

                            // GTIN is satisfied only by a row whose identifier is exactly "01" or
                            // "02", and only while the GTIN box is checked.
                            if ((bool)cbxContainsGTIN.IsChecked == true && (data.ApplicationId == "01" || data.ApplicationId == "02"))
                                isContainsGTIN = true;
                        }
                        else if ((!string.IsNullOrEmpty(data.MatchingByteMin) || !string.IsNullOrEmpty(data.MatchingByteMax)) && (string.IsNullOrEmpty(data.OutputTargetNo) && string.IsNullOrEmpty(data.MatchingColumnNo)))
                        {
                            // 先頭から何バイトめで最小最大ありで出力先と照合キーの両方未入力なのでエラー
                            Common.MessageBox.Error(string.Format(La.ScanditClusterMessage124, dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString()) + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                            return;
                        }


                        // On every row, range and format must be both set or both empty, whatever
                        // the delimiter.
                        if (!string.IsNullOrEmpty(data.ExpiryDateRange) && string.IsNullOrEmpty(data.ExpiryDateFormat))
                        {
                            // 有効期限範囲なので有効期限形式のチェック
                            Common.MessageBox.Error(La.ScanditClusterMessage152 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                            return;
                        }
                        else if (string.IsNullOrEmpty(data.ExpiryDateRange) && !string.IsNullOrEmpty(data.ExpiryDateFormat))
                        {
                            // 有効期限形式なので有効期限範囲のチェック
                            Common.MessageBox.Error(La.ScanditClusterMessage153 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                            return;
                        }

                        // 必須項目チェック
                        if (!string.IsNullOrEmpty(data.OutputTargetNo))
                            isOutputTargetNo = true;

                        // A flagged row is counted for the repeat rule after the loop. In
                        // RepeatingMode 0 the row must also have an output target.
                        if (data.JudgmentRepeating)
                        {
                            isJudgmentRepeating = true;
                            if (RepeatingMode == 0 && string.IsNullOrEmpty(data.OutputTargetNo))
                            {
                                // 出力先の項目番号が未入力なので区切りの行番号に入力するようにエラー
                                Common.MessageBox.Error(string.Format(La.ScanditClusterMessage61, dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString()) + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                return;
                            }
                        }


                        // 照合キーの項目番号が入力されている行数(1行のみに入力されるのが前提)
                        if (!string.IsNullOrEmpty(data.MatchingColumnNo))
                        {
                            // Counted so that, after the loop, a key-matching table can require at
                            // least one row with a matching column.
                            MatchingColumnNoNum++;
                        }

                        // 画面表示してよい行数(1行のみが前提)
                        if (data.OverlayDisplay)
                        {
                            // Counted so that RepeatingMode 1 can require exactly one overlay row.
                            OverlayDisplayNum++;
                        }
                        // 表示Noが入力されている行数
                        if (!string.IsNullOrEmpty(data.DisplayNo))
                        {
                            // A display number outside 1 to 5, or text int.Parse cannot read, is
                            // rejected. A valid number n is recorded at slot n-1, so a repeated
                            // number overwrites its slot but is counted twice. Example: "3" sets
                            // countDispalyNoList[2] to 3.
                            try
                            {
                                int displayValue =(int.Parse(data.DisplayNo));
                                if (displayValue < 1 || displayValue > 5)
                                {
                                    // 表示Noとして無効な値なのでエラー
                                    Common.MessageBox.Error(La.ScanditClusterMessage96 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                    return;
                                }
                                countDispalyNoList[displayValue-1] = displayValue;
                            }
                            catch
                            {
                                // 表示Noとして無効な値なのでエラー
                                Common.MessageBox.Error(La.ScanditClusterMessage96 + "\n" + dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString() + "[" + data.DividedNo.ToString() + "]");
                                return;
                            }
                            // Counts rows with a display number, including any repeated numbers.
                            DisplayNumCnt++;
                        }
                    }

                    //照合キーテーブルが指定されているのに照合キー列が未指定の場合
                    if (!string.IsNullOrEmpty(MatchingTableNo) && MatchingColumnNoNum == 0)
                    {
                        //照合キー指定されているので1つは必ず指定する
                        Common.MessageBox.Error(La.ScanditClusterMessage114);
                        return;
                    }

                    // RepeatingMode 1 needs exactly one overlay row and between one and five
                    // display numbers. Mode 0 skips these checks.
                    if (RepeatingMode == 1)
                    {
                        if (OverlayDisplayNum == 0)
                        {
                            // 画面表示する行が指定されていないのでエラー
                            Common.MessageBox.Error(string.Format(La.ScanditClusterMessage89, dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString()));
                            return;
                        }
                        if (OverlayDisplayNum > 1)
                        {
                            // 画面表示して良しを2つ設定しているのでエラー
                            Common.MessageBox.Error(string.Format(La.ScanditClusterMessage90, dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString()));
                            return;
                        }
                        if (DisplayNumCnt == 0)
                        {
                            // 表示Noの指定が１つもないのでエラー
                            Common.MessageBox.Error(La.ScanditClusterMessage91);
                            return;
                        }
                        if (DisplayNumCnt > 5)
                        {
                            // 表示Noは５個まで指定できるのでエラー
                            Common.MessageBox.Error(string.Format(La.ScanditClusterMessage92, dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString()));
                            return;
                        }
                    }

                    // Number（表示No.）チェック
                    bool countDisplayNo = false;
                    // Walks the slots from 5 down to 1. Once a used slot has been seen, every
                    // lower slot must also be used, so the display numbers must be 1 up to k with
                    // no gap. Example: {1, 2, 4} leaves slot 3 empty below the used slot 4 and
                    // fails, while {1, 2, 3} passes. With no numbers at all, nothing fails here.
                    if (countDispalyNoList[4] == 5)
                        countDisplayNo = true;

                    for (int j = 4; j >= 0; j--)
                    {
                        if(!countDisplayNo && countDispalyNoList[j] != -1)
                        {
                            countDisplayNo = true;
                        }

                        if(countDisplayNo && countDispalyNoList[j] == -1)
                        {
                            //入力されていない表示Noがあるのでエラー
                            Common.MessageBox.Error(La.ScanditClusterMessage113);
                            return;
                        }
                    }

                    // Fixed length needs at least one complete row that has an output target or a
                    // matching column.
                    if ((bool)rbtnDelimiterType2.IsChecked == true && !isStartByte)
                    {
                        //バイト長を指定する項目欄が1つも入力されていないのでエラー
                        Common.MessageBox.Error(La.ScanditClusterMessage17);
                        return;
                    }

                    // The identifier delimiter needs at least one identifier. With GTIN checked,
                    // one of them must be "01" or "02".
                    if ((bool)rbtnDelimiterType3.IsChecked == true)
                    {
                        if (!isScanditbarcode)
                        {
                            //アプリケーション識別子に入力がないのでエラー
                            Common.MessageBox.Error(La.ScanditClusterMessage148);
                            return;
                        }
                        if ((bool)cbxContainsGTIN.IsChecked == true && !isContainsGTIN)
                        {
                            // GTIN付与が指定されているがアプリケーション識別子の01がないのでエラー
                            Common.MessageBox.Error(La.ScanditClusterMessage158);
                            return;
                        }
                    }

                    // 出力先テーブルの項目番号が1つも入力されていないのでエラー
                    if (!isOutputTargetNo)
                    {
                        // Every divided setting needs at least one row with an output target, in
                        // either repeating mode.
                        Common.MessageBox.Error(La.ScanditClusterMessage18);
                        return;
                    }

                    // 繰り返し読み込み処理方法が概数モードでリピート重複判定の指定が1つもないのでエラー
                    if (RepeatingMode == 0 && !isJudgmentRepeating)
                    {
                        // In RepeatingMode 0, at least one row must have the repeat flag.
                        Common.MessageBox.Error(La.ScanditClusterMessage19);
                        return;
                    }
                    #endregion

                    // All checks have passed at this point. The delimiter is taken from the radio
                    // buttons, the encoding from the combo text, and TargetData is rebuilt from
                    // scratch.
                    OutputTabelData.TableNo = OutputTableNo;
                    if ((bool)rbtnDelimiterType3.IsChecked == true)
                    {
                        OutputTabelData.DelimiterType = 3;
                    }
                    else if ((bool)rbtnDelimiterType1.IsChecked == true)
                    { OutputTabelData.DelimiterType = 1; }
                    else if ((bool)rbtnDelimiterType2.IsChecked == true)
                    {
                        OutputTabelData.DelimiterType = 2;
                    }   
                    else
                        OutputTabelData.DelimiterType = 0;
                    // Compared with the combo's displayed text, so the item captions in the XAML
                    // ("shift_jis" and "utf-8") decide the saved value: utf-8 saves 1 and anything
                    // else saves 0.
                    if(cmbEncode.Text == "utf-8")
                    {
                        OutputTabelData.EncodeType = 1;
                    }
                    else
                    {
                        OutputTabelData.EncodeType = 0;
                    }

                    OutputTabelData.TargetData.Clear();
                    foreach (var data in MatrixScanDividedList)
                    {
                        // A row is saved only if at least one field is set. Completely empty rows
                        // are dropped. Saved rows keep their DividedNo, so CreateInitData can put
                        // them back in the same places.
                        if (!string.IsNullOrEmpty(data.OutputTargetNo)
                            || !string.IsNullOrEmpty(data.MatchingColumnNo)
                            || !string.IsNullOrEmpty(data.StartByte)
                            || !string.IsNullOrEmpty(data.Bytes)
                            || !string.IsNullOrEmpty(data.ApplicationId)
                            || !string.IsNullOrEmpty(data.Length)
                            || data.OverlayDisplay
                            || !string.IsNullOrEmpty(data.DisplayNo)
                            || !string.IsNullOrEmpty(data.DisplayTitle)
                            || !string.IsNullOrEmpty(data.MatchingByteMin)
                            || !string.IsNullOrEmpty(data.MatchingByteMax)
                            || !string.IsNullOrEmpty(data.ExpiryDateRange)
                            || !string.IsNullOrEmpty(data.ExpiryDateFormat)
                            || !string.IsNullOrEmpty(data.DisplayTitle)
                            || data.JudgmentRepeating
                            )
                        {
                            // Each saved entry holds only what was entered. Fields left empty keep
                            // whatever default OutputTableDividedData gives them.
                            var temp = new OutputTableDividedData();
                            temp.DividedNo = data.DividedNo;
                            if (!string.IsNullOrEmpty(data.OutputTargetNo))
                                temp.OutputTargetNo = int.Parse(data.OutputTargetNo);
                            if (!string.IsNullOrEmpty(data.MatchingColumnNo))
                                temp.MatchingColumnNo = int.Parse(data.MatchingColumnNo);
                            // Start position and byte count are saved only as a pair. For the
                            // fixed-length delimiter, a half-filled pair was rejected above. For
                            // other delimiters, OrganizeMatrixScanGrid has already emptied both.
                            if (!string.IsNullOrEmpty(data.StartByte) && !string.IsNullOrEmpty(data.Bytes))
                            {
                                temp.StartByte = int.Parse(data.StartByte);
                                temp.Bytes = int.Parse(data.Bytes);
                            }
                            if (!string.IsNullOrEmpty(data.ApplicationId))
                                temp.ApplicationId = data.ApplicationId;
                            if (!string.IsNullOrEmpty(data.Length))
                                temp.Length = int.Parse(data.Length);
                            // Fields that depend on the mode match the loading in CreateInitData.
                            // The repeat flag is saved as 0 or 1, and only in mode 0.
                            if (RepeatingMode == 0)
                            {
                                if (data.JudgmentRepeating)
                                    temp.JudgmentRepeating = 1;
                                else
                                    temp.JudgmentRepeating = 0;
                            }
                            // In mode 1, overlay is saved as 1 or null. The display number is
                            // saved when present, and the title is saved only together with a
                            // number.
                            if (RepeatingMode == 1)
                            {
                                if (data.OverlayDisplay)
                                    temp.OverlayDisplay = 1;
                                else
                                    temp.OverlayDisplay = null;
                                if (!string.IsNullOrEmpty(data.DisplayNo))
                                {
                                    temp.DisplayNo = int.Parse(data.DisplayNo);
                                    if (!string.IsNullOrEmpty(data.DisplayTitle))
                                        temp.DisplayTitle = data.DisplayTitle;
                                }

                            }

                            // Per-row limits are saved only while the table-level Min and Max rows
                            // are hidden. CreateInitData uses the same test when loading them.
                            if (rowMatchingByte2.Height == CurrGridLength)
                            {
                                if (string.IsNullOrEmpty(data.MatchingByteMin))
                                    temp.MatchingByteMin = null;
                                else
                                    temp.MatchingByteMin = int.Parse(data.MatchingByteMin);
                                if (string.IsNullOrEmpty(data.MatchingByteMax))
                                    temp.MatchingByteMax = null;
                                else
                                    temp.MatchingByteMax = int.Parse(data.MatchingByteMax);
                            }

                            // The expiry range is parsed as an integer. The format is stored as
                            // its text, "yyMMdd" in the identifier mode.
                            if (!string.IsNullOrEmpty(data.ExpiryDateRange))
                                temp.ExpiryDateRange = int.Parse(data.ExpiryDateRange);
                            if (!string.IsNullOrEmpty(data.ExpiryDateFormat))
                                temp.ExpiryDateFormat = data.ExpiryDateFormat;
                            OutputTabelData.TargetData.Add(temp);
                        }
                    }
                }
                // DialogResult true tells the caller that OutputTabelData and DividedType hold
                // accepted settings.
                DialogResult = true;
                Close();
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// 区切り方式:区切りなし選択時
        /// </summary>
        private void rbtnDelimiterType0_Checked(object sender, RoutedEventArgs e)
        {
            // All four delimiter radio buttons call the same method, which reads which button is
            // checked instead of using the sender.
            OrganizeMatrixScanGrid(0);
        }

        /// <summary>
        /// 区切り方式:1次区切りのみ選択時
        /// </summary>
        private void rbtnDelimiterType1_Checked(object sender, RoutedEventArgs e)
        {
            OrganizeMatrixScanGrid(0);
        }

        /// <summary>
        /// 区切り方式:外部サイトコード選択時
        /// </summary>
        private void rbtnDelimiterType2_Checked(object sender, RoutedEventArgs e)
        {
            OrganizeMatrixScanGrid(0);
        }

        /// <summary>
        /// 区切り方式:アプリケーション識別子での分割選択時
        /// </summary>
        private void rbtnDelimiterType3_Checked(object sender, RoutedEventArgs e)
        {
            OrganizeMatrixScanGrid(0);
        }

        /// <summary>
        /// 区切り方式、分割方法作成
        /// </summary>
        /// <param name="mode"></param>
        private void OrganizeMatrixScanGrid(int mode)
        {
            // Only mode 0 is handled. The method shows the columns the chosen delimiter uses:
            // start position and byte count for fixed length, identifier and length for
            // application identifier. It then empties the values of columns it hides and clears
            // whichever set of matching-byte limits the new layout does not use. Finally it runs
            // DisplayMatchingByte again for the current divided type.
            if (mode == 0)
            {
                // The local DelimiterType decides only the matching-byte layout passed to
                // DisplayMatchingByte at the end. OutputTabelData is not changed until OK.
                int DelimiterType = 0;
                if ((bool)rbtnDelimiterType0.IsChecked == true)
                {
                    //区切り方式だけの変更時
                    DelimiterType = 0;

                    // 分割しない(1次区切り)
                    // 区切り方式"なし"：何もしない
                    // 区切り方式"1次区切りのみ"：
                    {
                        // デリミタ
                        // 区切り方式"1次区切りのみ"ヘッダ名バイト数、アプリケーション識別子、情報の長さ設定
                        // 項目順
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header = La.MatrixScanDividedData1;
                        // Types 0 and 1 hide the start, byte count, identifier and length columns.
                        // They unlock the expiry format column, collapse the GTIN rows and set the
                        // GTIN box back to checked.
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].Visibility = Visibility.Hidden;
                        // 有効期限形式
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ExpiryDateFormat].IsReadOnly = false;
                        rowContainsGTIN1.Height = new GridLength(0);
                        rowContainsGTIN2.Height = new GridLength(0);
                        cbxContainsGTIN.IsChecked = true;

                    }
                }
                else if ((bool)rbtnDelimiterType1.IsChecked == true)
                {
                    // 分割しない(1次区切り)
                    // 区切り方式"なし"：何もしない
                    // 区切り方式"1次区切りのみ"：
                    {
                        // デリミタ
                        // 区切り方式"1次区切りのみ"ヘッダ名バイト数、アプリケーション識別子、情報の長さ設定
                        // 項目順
                        //区切り方式だけの変更時
                        DelimiterType = 1;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header = La.MatrixScanDividedData1;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].Visibility = Visibility.Hidden;
                        // 有効期限形式
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ExpiryDateFormat].IsReadOnly = false;
                        rowContainsGTIN1.Height = new GridLength(0);
                        rowContainsGTIN2.Height = new GridLength(0);
                        cbxContainsGTIN.IsChecked = true;

                    }
                }
                else if ((bool)rbtnDelimiterType2.IsChecked == true)
                {
                    // Fixed length shows and unlocks start position and byte count (columns 3 and
                    // 4) and keeps identifier and length hidden.
                    DelimiterType = 2;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header = La.MatrixScanDividedData1;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].Visibility = Visibility.Visible;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].IsReadOnly = false;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].Visibility = Visibility.Visible;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].IsReadOnly = true;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].Visibility = Visibility.Hidden;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].IsReadOnly = true;
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].Visibility = Visibility.Hidden;
                    // 有効期限形式
                    dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ExpiryDateFormat].IsReadOnly = false;
                    rowContainsGTIN1.Height = new GridLength(0);
                    rowContainsGTIN2.Height = new GridLength(0);
                    cbxContainsGTIN.IsChecked = true;
                }
                else if ((bool)rbtnDelimiterType3.IsChecked == true)
                {
                    // 区切り方式"アプリケーション識別子での分割"：
                    {
                        // 区切り方式"アプリケーション識別子での分割"指定ヘッダ名アプリケーション識別子、情報の長さ表示、GTIN付与設定
                        DelimiterType = 3;
                        // The identifier delimiter renames the first column to "No.". Error
                        // messages read this header, so it also changes the row reference they
                        // show.
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header = "No.";
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.StartByte].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].IsReadOnly = true;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Bytes].Visibility = Visibility.Hidden;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].IsReadOnly = false;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ApplicationId].Visibility = Visibility.Visible;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].IsReadOnly = false;
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.Length].Visibility = Visibility.Visible;
                        // The expiry format column is locked in this mode. ChangeDateFormatyyMMdd
                        // then rewrites existing formats to "yyMMdd", the only format the
                        // identifier mode stores.
                        dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.ExpiryDateFormat].IsReadOnly = true;
                        ChangeDateFormatyyMMdd();
                        // Only the GTIN check box row is shown in this mode. The explanation row
                        // stays collapsed, and the box keeps its current state.
                        rowContainsGTIN1.Height = new GridLength(30);
                        rowContainsGTIN2.Height = new GridLength(0);
                    }
                }

                //区切り方式の変更時に外部サイトコードの開始位置、終了位置を初期化
                if ((bool)rbtnDelimiterType2.IsChecked == false)
                {
                    // Leaving fixed length empties every row's start position and byte count, so
                    // hidden values are never saved by btnOk_Click.
                    foreach (var data in MatrixScanDividedList)
                    {
                        data.StartByte = "";
                        data.Bytes = "";
                    }
                    // The grid gets a new collection of the same rows so that it shows the cleared
                    // values.
                    dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
                }

                //区切り方式の変更時にアプリケーション識別子を初期化
                if ((bool)rbtnDelimiterType3.IsChecked == false)
                {
                    // In the same way, leaving the identifier delimiter empties every row's
                    // identifier and length.
                    foreach (var data in MatrixScanDividedList)
                    {
                        data.ApplicationId = "";
                        data.Length = "";
                    }
                    dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
                }

                // 区切り方式の変更時に先頭から何バイトめを初期化
                if (rbtndividedType1.IsChecked == true
                    && (
                    (bool)rbtnDelimiterType0.IsChecked == true
                    || (bool)rbtnDelimiterType1.IsChecked == true))
                {
                    // Divided with type 0 or 1 moves the limits into the grid columns, so the
                    // table-level boxes are emptied.
                    txtMatchingByteMax.Text = "";
                    txtMatchingByteMin.Text = "";
                }
                // 区切り方式の変更時に先頭から何バイトめを初期化
                else if(rbtndividedType1.IsChecked == true
                    && (
                    (bool)rbtnDelimiterType2.IsChecked == true
                    || (bool)rbtnDelimiterType3.IsChecked == true))
                {
                    // Divided with type 2 or 3 moves the limits into the table-level boxes, so
                    // every row's per-row limits are emptied.
                    foreach (var data in MatrixScanDividedList)
                    {
                        data.MatchingByteMax = "";
                        data.MatchingByteMin = "";
                    }
                    dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
                }

                // 先頭から何バイトめの表示判定
                int displayMode = 1;
                // displayMode is 0 when not divided. DisplayMatchingByte then shows the
                // table-level rows whatever the delimiter.
                if ((bool)rbtndividedType0.IsChecked == true)
                {
                    displayMode = 0;
                }
                DisplayMatchingByte(displayMode, DelimiterType);
            }
        }

        /// <summary>
        ///有効期限形式 yyMMdd に変更
        /// </summary>
        private void ChangeDateFormatyyMMdd()
        {
            // isDisplay makes the information message appear only once per call, however many rows
            // are rewritten.
            bool isDisplay = false;
            // A row is rewritten when it has a format other than yyMMdd, or a range with no
            // format. Rows with neither, or already set to yyMMdd, are left alone. Example: range
            // 30 with an empty format becomes range 30 with yyMMdd.
            foreach (var data in MatrixScanDividedList)
            {
                // 有効期限形式がクリアされていない OR 有効期限範囲だけが指定されているのでフォーマットを入力する
                if ((!string.IsNullOrEmpty(data.ExpiryDateFormat) && data.ExpiryDateFormat != "yyMMdd")
                    || (string.IsNullOrEmpty(data.ExpiryDateFormat) && !string.IsNullOrEmpty(data.ExpiryDateRange)))
                {
                    if (!isDisplay)
                    {
                        // 区切り方式：アプリケーション識別子の場合、有効期限形式はyyMMddで登録されますとの表示
                        isDisplay = true;
                        Common.MessageBox.Info(La.ScanditClusterMessage156);
                    }
                    // The new format is set directly on the row object. The caller then gives the
                    // grid a fresh collection, which shows it.
                    data.ExpiryDateFormat = "yyMMdd"; 
                }
                
            }
        }

        /// <summary>
        /// データグリッドの選択セル変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataMatrixScanDividedGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // The check-box columns are changed here, when a cell is selected, rather than through
            // their bindings. A click in the repeat-judgment column flips that row's flag. A click
            // in the overlay column flips that row and clears the flag on every other row, so at
            // most one overlay row exists. Columns are recognized by header text, and errors are
            // ignored.
            try
            {
                //選択列が確定
                var selectedCol = dataMatrixScanDividedGrid.CurrentColumn;
                if (selectedCol != null)
                {
                    //リピート重複判定カラム
                    if (selectedCol.Header.ToString() == La.MatrixScanDividedData4)
                    {
                        //選択行が確定
                        var selectedRow = dataMatrixScanDividedGrid.SelectedItem as LibConMas.ImageDb.MatrixScanDividedListValue;
                        if (selectedRow != null)
                        {
                            //選択行の値を切り替える
                            for (int i = 0; i < MatrixScanDividedList.Count; i++)
                            {
                                //選択行番号と同じ場合
                                if (MatrixScanDividedList[i].DividedNo == selectedRow.DividedNo)
                                {
                                    // Rows are matched by DividedNo, so the flag changes on the
                                    // object inside MatrixScanDividedList that the grid row shows.
                                    if (MatrixScanDividedList[i].JudgmentRepeating == true)
                                        MatrixScanDividedList[i].JudgmentRepeating = false;
                                    else
                                        MatrixScanDividedList[i].JudgmentRepeating = true;
                                }
                            }
                            //リフレッシュ処理
                            dataMatrixScanDividedGrid.ItemsSource = null;
                            // Setting ItemsSource to null and back makes the grid redraw the
                            // changed flags. Here the list itself becomes the source, not a copy.
                            dataMatrixScanDividedGrid.ItemsSource = MatrixScanDividedList;
                            return;
                        }
                    }

                    //画面表示してよいカラム
                    if (selectedCol.Header.ToString() == La.MatrixScanDividedData7)
                    {
                        //選択行が確定
                        var selectedRow = dataMatrixScanDividedGrid.SelectedItem as LibConMas.ImageDb.MatrixScanDividedListValue;
                        if (selectedRow != null)
                        {
                            //選択行の値を切り替え、他の行は解除する
                            for (int i = 0; i < MatrixScanDividedList.Count; i++)
                            {
                                //選択行番号と同じ場合
                                if (MatrixScanDividedList[i].DividedNo == selectedRow.DividedNo)
                                {
                                    // Clicking the overlay row that is already set clears it,
                                    // which leaves no overlay row until another one is chosen.
                                    if (MatrixScanDividedList[i].OverlayDisplay == true)
                                        MatrixScanDividedList[i].OverlayDisplay = false;
                                    else
                                        MatrixScanDividedList[i].OverlayDisplay = true;
                                }
                                else
                                {
                                    // Every other row is cleared, giving the single-overlay rule
                                    // that btnOk_Click checks again.
                                    MatrixScanDividedList[i].OverlayDisplay = false;
                                }
                            }
                            //リフレッシュ処理
                            dataMatrixScanDividedGrid.ItemsSource = null;
                            dataMatrixScanDividedGrid.ItemsSource = MatrixScanDividedList;
                            return;
                        }
                    }
                }
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// 出力先列番号の表示を修正
        /// </summary>
        /// <param name="selectTableNo">選択テーブル番号</param>
        private void DisplayTableData(int selectTableNo)
        {
            // Rebuilds the read-only preview of one table. It first removes the generated controls
            // recorded in the static lists. For the table whose No matches, it adds for each row a
            // name box, a row-name label, a row number from 1 and a horizontal stack of cluster
            // cells. For each column it adds a number label and a stack of four boxes: name, key,
            // type and cluster type.
            try
            {
                int tblNo;
                //テーブルリストを数だけ設定
                if (spRowData.Children.Count > 0)
                {
                    // Only controls recorded in the static lists are removed, so the panels keep
                    // any children not added by this method.
                    foreach (var textRow in ListRowData)
                    {
                        spRowData.Children.Remove(textRow);
                    }
                }
                ListRowData.Clear();

                //ラベル列番号を数だけ設定
                if (spLabelColumnNo.Children.Count > 0)
                {
                    foreach (var labelCol in ListLabelColumnNo)
                    {
                        spLabelColumnNo.Children.Remove(labelCol);
                    }
                    ListLabelColumnNo.Clear();
                }
                //列表示を数だけ設定
                if (spColumnData.Children.Count > 0)
                {
                    foreach (var stackCol in ListColChild)
                    {
                        spColumnData.Children.Remove(stackCol);
                    }
                    ListColChild.Clear();
                }

                //ラベル行名を数だけ設定
                if (spLabelRowName.Children.Count > 0)
                {
                    foreach (var labelRow in ListLabelRowName)
                    {
                        spLabelRowName.Children.Remove(labelRow);
                    }
                    ListLabelRowName.Clear();
                }

                //ラベル行番号を数だけ設定
                if (spLabelRowNo.Children.Count > 0)
                {
                    foreach (var labelRow in ListLabelRowNo)
                    {
                        spLabelRowNo.Children.Remove(labelRow);
                    }
                    ListLabelRowNo.Clear();
                }

                // 行
                if (spTableData.Children.Count > 0)
                {
                    foreach (var stackTable in ListTableChild)
                    {
                        spTableData.Children.Remove(stackTable);
                    }
                    ListTableChild.Clear();
                }

                // The four header labels start hidden in the XAML and are shown once a table has
                // been drawn.
                lblColumnName.Visibility = Visibility.Visible;
                lblColumnKey.Visibility = Visibility.Visible;
                lblColumnType.Visibility = Visibility.Visible;
                lblClusterType.Visibility = Visibility.Visible;
                // A negative argument means the table number is taken from the selected list item
                // instead.
                if (selectTableNo >= 0)
                {
                    tblNo = selectTableNo;
                }
                else
                {
                    // Example: a selected item "12. Parts" splits on '.' into "12", giving table
                    // 12.
                    tblNo = int.Parse(listTables.SelectedItem.ToString().Split('.')[0]);
                }

                //選択したものの情報を取得
                foreach (var table in Tables)
                {

                    //テーブルで選択したものと一致
                    if (table.No == tblNo)
                    {
                        txtTableNumber.Text = table.No.ToString();
                        txtTableName.Text = table.Name.ToString();
                        // A CooperationTable value of 1 ticks the disabled Cooperation box. Any
                        // other value leaves it clear.
                        if (table.CooperationTable == 1)
                        {
                            cbxCooperationTable.IsChecked = true;
                        }
                        else
                        {
                            cbxCooperationTable.IsChecked = false;
                        }
                        int cnt = 0;
                        // cnt numbers the rows from 1 in display order, independent of row.No.
                        foreach (var row in table.Rows)
                        {
                            TextBox addTextBox = new TextBox();
                            // Generated names combine a prefix with the row or column number,
                            // which keeps them distinct within one drawing.
                            addTextBox.Name = "row" + row.No;
                            addTextBox.Text = row.Name;
                            addTextBox.Height = CellHeight;
                            addTextBox.IsReadOnly = true;
                            addTextBox.Background = new SolidColorBrush(Colors.LightGray);
                            spRowData.Children.Add(addTextBox);
                            ListRowData.Add(addTextBox);
                            Label addLabel = new Label();
                            addLabel.Name = "lblRowName" + row.No;
                            addLabel.Content = La.LblRowName;
                            addLabel.Height = CellHeight;
                            addLabel.FontSize = LabelFontSize;
                            addLabel.HorizontalAlignment = HorizontalAlignment.Right;
                            spLabelRowName.Children.Add(addLabel);
                            ListLabelRowName.Add(addLabel);
                            cnt++;
                            Label addLaber = new Label();
                            addLaber.Name = "lblRowNo" + row.No;
                            addLaber.Content = cnt.ToString();
                            addLaber.Height = CellHeight;
                            addLaber.FontSize = LabelFontSize;
                            addLaber.HorizontalAlignment = HorizontalAlignment.Center;
                            spLabelRowNo.Children.Add(addLaber);
                            ListLabelRowNo.Add(addLaber);
                            StackPanel addStack = new StackPanel();
                            addStack.Name = "table" + row.No;
                            addStack.Orientation = Orientation.Horizontal;
                            spTableData.Children.Add(addStack);
                            ListTableChild.Add(addStack);
                            List<string> Clusters = new List<string>();
                            // For each column, the row's cluster with the same column key is
                            // looked up in TopData. Its sheet is the one whose SheetNo plus 1
                            // equals the cluster's SheetNo, and the cluster is that sheet's entry
                            // whose Index equals ClusterId. The cell then shows "ClusterId. Name".
                            foreach (var col in table.Columns)
                            {
                                foreach (var rowCluster in row.Clusters)
                                {
                                    if (col.Key == rowCluster.ColumnKey)
                                    {
                                        foreach (var sheet in TopData.Sheets)
                                        {
                                            if (rowCluster.SheetNo == sheet.SheetNo + 1)
                                            {
                                                foreach (var cluster in sheet.Clusters)
                                                {
                                                    if (rowCluster.ClusterId == cluster.Index)
                                                    {
                                                        // findFlg marks a repeated cell text within this
                                                        // row.
                                                        bool findFlg = false;
                                                        // 列名[NONE]の場合、重複してた場合
                                                        if (col.Key == "NONE")
                                                        {
                                                            // For the column key "NONE", the same "ClusterId.
                                                            // Name" text is not repeated within one row. A
                                                            // repeat ends the search for that row cluster
                                                            // without adding a cell.
                                                            foreach (var str in Clusters)
                                                            {
                                                                if (str == rowCluster.ClusterId + ". " + cluster.Name)
                                                                {
                                                                    findFlg = true;
                                                                }
                                                            }
                                                        }
                                                        if (findFlg)
                                                        {
                                                            break;
                                                        }
                                                        TextBox addText = new TextBox();
                                                        addText.Name = "table" + col.No + "_" + row.No;
                                                        addText.Text = rowCluster.ClusterId + ". " + cluster.Name;
                                                        addText.IsReadOnly = true;
                                                        addText.Background = new SolidColorBrush(Colors.LightGray);
                                                        addText.Width = CellWidth;
                                                        addText.Height = CellHeight;
                                                        addStack.Children.Add(addText);
                                                        Clusters.Add(rowCluster.ClusterId + ". " + cluster.Name);
                                                        break;
                                                    }
                                                }
                                                // Only the first sheet with a matching number is
                                                // searched. The break leaves the sheet loop whether
                                                // or not a cluster was found.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        int cnt2 = 0;
                        foreach (var col in table.Columns)
                        {
                            cnt2++;
                            Label addLabel = new Label();
                            addLabel.Name = "lblColNo" + col.No;
                            // Four ideographic spaces (U+3000) come before the column number in
                            // its label.
                            addLabel.Content = "\u3000\u3000\u3000\u3000" + col.No;
                            addLabel.Height = CellHeight;
                            addLabel.Width = CellWidth;
                            addLabel.FontSize = LabelFontSize;
                            addLabel.HorizontalAlignment = HorizontalAlignment.Center;
                            addLabel.VerticalAlignment = VerticalAlignment.Center;
                            spLabelColumnNo.Children.Add(addLabel);
                            ListLabelColumnNo.Add(addLabel);
                            StackPanel addStack = new StackPanel();
                            addStack.Name = "col_sp" + col.No;
                            addStack.Orientation = Orientation.Vertical;
                            spColumnData.Children.Add(addStack);
                            ListColChild.Add(addStack);

                            //項目種類を確定
                            LibConMas.ImageDb.ClusterType ct = ClusterType.KeyboardText;
                            //カラムキーで行から逆引きする
                            foreach (var row in table.Rows)
                            {
                                // The cluster type starts as text and is taken from the first row
                                // only. The outer break ends the row loop after one pass, whether
                                // or not a cluster with this column key was found there.
                                foreach (var cluster in row.Clusters)
                                {
                                    if (cluster.ColumnKey == col.Key)
                                    {
                                        foreach (var sheet in TopData.Sheets)
                                        {
                                            //シート発見
                                            if (cluster.SheetNo == sheet.SheetNo + 1)
                                            {
                                                foreach (var cluster2 in sheet.Clusters)
                                                {
                                                    if (cluster.ClusterId == cluster2.Index)
                                                    {
                                                        // The type found here decides the action-cluster
                                                        // display strings and the fourth preview box.
                                                        ct = cluster2.ClusterType;
                                                        break;
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }

                            TextBox addText = new TextBox();
                            addText.Name = "col_name" + col.No;
                            // Action clusters show the same display string in place of the name,
                            // key and type. The cluster-type box still shows the localized type
                            // name.
                            if (ct == ClusterType.Action)
                            {
                                //アクション項目は列名を表示用文字列に切り替える
                                addText.Text = La.TxtActionClusterDisplay;
                            }
                            else
                            {
                                addText.Text = col.Name;
                            }
                            addText.IsReadOnly = true;
                            addText.Background = new SolidColorBrush(Colors.LightGray);
                            addText.Width = CellWidth;
                            addText.Height = CellHeight;
                            addStack.Children.Add(addText);
                            TextBox addText2 = new TextBox();
                            addText2.Name = "col_key" + col.No;
                            if (ct == ClusterType.Action)
                            {
                                //アクション項目はカラムキーを表示用文字列に切り替える
                                addText2.Text = La.TxtActionClusterDisplay;
                            }
                            else
                            {
                                addText2.Text = col.Key;
                            }
                            addText2.IsReadOnly = true;
                            addText2.Background = new SolidColorBrush(Colors.LightGray);
                            addText2.Width = CellWidth;
                            addText2.Height = CellHeight;
                            addStack.Children.Add(addText2);
                            TextBox addText3 = new TextBox();
                            addText3.Name = "col_type" + col.No;
                            //アクション項目はカラムタイプを表示用文字列に切り替える
                            if (ct == ClusterType.Action)
                            {
                                addText3.Text = La.TxtActionClusterDisplay;
                            }
                            else
                            {
                                // The column's attribute type string is turned into its localized
                                // name. Unknown types show empty.
                                addText3.Text = ChangeTypeString(col.Type);
                            }
                            addText3.IsReadOnly = true;
                            addText3.Background = new SolidColorBrush(Colors.LightGray);
                            addText3.Width = CellWidth;
                            addText3.Height = CellHeight;
                            addStack.Children.Add(addText3);
                            TextBox addText4 = new TextBox();
                            addText4.Name = "col_ClusterType" + col.No;
                            // The fourth box shows the localized name of the cluster type found
                            // above.
                            addText4.Text = ChangeCluseterTypeString(ct);
                            addText4.IsReadOnly = true;
                            addText4.Background = new SolidColorBrush(Colors.LightGray);
                            addText4.Width = CellWidth;
                            addText4.Height = CellHeight;
                            addStack.Children.Add(addText4);
                        }
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                // The exception text is kept only in a local variable, so a failed redraw leaves a
                // partly built preview and shows no message.
                string test = ex.ToString();
            }
        }

        /// <summary>
        /// テーブルリストから抽出する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listTables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -9 stands for any negative value, which tells DisplayTableData to read the table
            // number from the selected item.
            DisplayTableData(-9);
        }

        /// <summary>
        /// 属性情報と属性種別
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string ChangeTypeString(string type)
        {
            //属性情報の変換
            string typeName = "";
            // Only "text", "numeric", "date" and "interval" have localized names. Any other type,
            // including "NONE", gives an empty string.
            if (type == "text")
                typeName = La.TableTypeText;
            else if (type == "numeric")
                typeName = La.TableTypeNumeric;
            else if (type == "date")
                typeName = La.TableTypeDate;
            else if (type == "interval")
                typeName = La.TableTypeInterval;
            return typeName;
        }

        /// <summary>
        /// 属性情報と属性種別
        /// </summary>
        /// <param name="clusterType"></param>
        /// <returns></returns>
        private string ChangeCluseterTypeString(LibConMas.ImageDb.ClusterType clusterType)
        {
            string cluseterTypeName = "";
            // Maps each cluster type to its localized name, checked one after another. Types not
            // listed give an empty string.
            if (clusterType == ClusterType.KeyboardText)
                cluseterTypeName = La.ItemKeyboardText;//キーボード文字項目
            else if (clusterType == ClusterType.Handwriting)
                cluseterTypeName = La.ItemHandwriting;//手書き項目
            else if (clusterType == ClusterType.Numeric)
                cluseterTypeName = La.ItemNumeric;//数字
            else if (clusterType == ClusterType.InputNumeric)
                cluseterTypeName = La.ItemInputNumeric;//数値入力
            else if (clusterType == ClusterType.NumberHours)
                cluseterTypeName = La.ItemNumberHours;//時間数読取
            else if (clusterType == ClusterType.Calculate)
                cluseterTypeName = La.ItemCalculate;//数値計算
            else if (clusterType == ClusterType.TimeCalculate)
                cluseterTypeName = La.ItemTimeCalculate;//時間計算
            else if (clusterType == ClusterType.Date)
                cluseterTypeName = La.ItemDate;//日付
            else if (clusterType == ClusterType.CalendarDate)
                cluseterTypeName = La.ItemCalendarDate;//カレンダー日付
            else if (clusterType == ClusterType.Time)
                cluseterTypeName = La.ItemTime;//時刻
            else if (clusterType == ClusterType.Check)
                cluseterTypeName = La.ItemCheck;//チェック
            else if (clusterType == ClusterType.MultipleChoiceNumber)
                cluseterTypeName = La.ItemMultipleChoiceNumber;//単一選択
            else if (clusterType == ClusterType.MCNCalculate)
                cluseterTypeName = La.ItemMCNCalculate;//単一選択計算
            else if (clusterType == ClusterType.Select)
                cluseterTypeName = La.ItemSelect;//選択
            else if (clusterType == ClusterType.MultiSelect)
                cluseterTypeName = La.ItemMultiSelect;//多項目選択
            else if (clusterType == ClusterType.Create)
                cluseterTypeName = La.ItemCreate;//作成
            else if (clusterType == ClusterType.Inspect)
                cluseterTypeName = La.ItemInspect;//検査
            else if (clusterType == ClusterType.Approve)
                cluseterTypeName = La.ItemApprove;//承認
            else if (clusterType == ClusterType.Registration)
                cluseterTypeName = La.ItemRegistration;//登録
            else if (clusterType == ClusterType.RegistrationDate)
                cluseterTypeName = La.ItemRegistrationDate;//登録日付
            else if (clusterType == ClusterType.LatestUpdate)
                cluseterTypeName = La.ItemLatestUpdate;//最新更新
            else if (clusterType == ClusterType.LatestUpdateDate)
                cluseterTypeName = La.ItemLatestUpdateDate;//最新更新日付
            else if (clusterType == ClusterType.QRCode)
                cluseterTypeName = La.ItemQRCode;//二次元コード
            else if (clusterType == ClusterType.CodeReader)
                cluseterTypeName = La.ItemCodeReader;//コード読取
            else if (clusterType == ClusterType.Gps)
                cluseterTypeName = La.ItemGps;//GPS
            else if (clusterType == ClusterType.SelectMaster)
                cluseterTypeName = La.ItemSelectMaster;//マスタ選択
            else if (clusterType == ClusterType.Action)
                cluseterTypeName = La.ItemAction;//アクション
            else if (clusterType == ClusterType.LoginUser)
                cluseterTypeName = La.ItemLoginUser;//ログインユーザ
            else if (clusterType == ClusterType.AudioRecording)
                cluseterTypeName = La.ItemAudioRecording;//録音機能
            else if (clusterType == ClusterType.Scandit)
                cluseterTypeName = La.ItemScandit;//Scandit Barcode
            else if (clusterType == ClusterType.EdgeOCR)
                cluseterTypeName = La.ItemEdgeOCR;//EdgeOCR
            else
                cluseterTypeName = "";

            return cluseterTypeName;
        }

        /// <summary>
        /// データグリッド編集前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataMatrixScanDividedGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Before a text or combo cell starts editing, records which row and column are being
            // edited and the cell's current value, so CellEditEnding can put it back if the new
            // entry is rejected. Check-box columns are not in the list and leave the state
            // unchanged. Errors are ignored.
            try
            {
                //選択列が確定
                var selectedCol = dataMatrixScanDividedGrid.CurrentColumn;
                if (selectedCol != null)
                {
                    // Header text is the only way columns are identified. The matching-byte
                    // headers are two-line strings and are matched with Contains on their second
                    // part.
                    if (selectedCol.Header.ToString() == La.MatrixScanDividedData2
                        || selectedCol.Header.ToString() == La.MatrixScanDividedData3
                        || selectedCol.Header.ToString() == La.XamDataGridQrDividesData5
                        || selectedCol.Header.ToString() == La.XamDataGridQrDividesData6
                        || selectedCol.Header.ToString() == La.XamDataGridQrDividesData8
                        || selectedCol.Header.ToString() == La.XamDataGridQrDividesData9
                        || selectedCol.Header.ToString() == La.MatrixScanDividedData5
                        || selectedCol.Header.ToString() == La.MatrixScanDividedData6
                        || selectedCol.Header.ToString().Contains(La.MatrixScanDividedData9)
                        || selectedCol.Header.ToString().Contains(La.MatrixScanDividedData11)
                        || selectedCol.Header.ToString() == La.MatrixScanDividedData12
                        || selectedCol.Header.ToString() == La.MatrixScanDividedData13
                        )
                    {
                        //選択行が確定
                        var selectedRow = dataMatrixScanDividedGrid.SelectedItem as LibConMas.ImageDb.MatrixScanDividedListValue;
                        // Nothing is recorded when no row is selected. CellEditEnding then sees
                        // the previous state.
                        if (selectedRow != null)
                        {
                            // 前回と同じ場合は編集前のデータから
                            if (selectedRow.DividedNo == EditGridBeforeDividedNo)
                            {
                                // Same row as last time: the row is found in MatrixScanDividedList
                                // by the tracked DividedNo, which gives the same value the
                                // selected row would.
                                foreach (var row in MatrixScanDividedList)
                                {
                                    if (row.DividedNo == EditGridBeforeDividedNo)
                                    {
                                        EditGridHeader = selectedCol.Header.ToString();
                                        EditGridBeforeDividedNo = row.DividedNo;
                                        if (EditGridHeader == La.MatrixScanDividedData2)
                                        {
                                            // NullToString turns a null field into an empty
                                            // string, so the later restore never writes null into
                                            // the edit box.
                                            EditGridBeforeValue = NullToString(row.OutputTargetNo);
                                            break;
                                        }
                                        if (EditGridHeader == La.MatrixScanDividedData3)
                                        {
                                            EditGridBeforeValue = NullToString(row.MatchingColumnNo);
                                            break;
                                        }
                                        if (EditGridHeader == La.XamDataGridQrDividesData5)
                                        {
                                            EditGridBeforeValue = NullToString(row.StartByte);
                                            break;
                                        }
                                        if (EditGridHeader == La.XamDataGridQrDividesData6)
                                        {
                                            EditGridBeforeValue = NullToString(row.Bytes);
                                            break;
                                        }
                                        if (EditGridHeader == La.XamDataGridQrDividesData8)
                                        {
                                            EditGridBeforeValue = NullToString(row.ApplicationId);
                                            break;
                                        }
                                        if (EditGridHeader == La.XamDataGridQrDividesData9)
                                        {
                                            EditGridBeforeValue = NullToString(row.Length);
                                            break;
                                        }
                                        if (EditGridHeader == La.MatrixScanDividedData5)
                                        {
                                            EditGridBeforeValue = NullToString(row.DisplayNo);
                                            break;
                                        }
                                        if (EditGridHeader == La.MatrixScanDividedData6)
                                        {
                                            EditGridBeforeValue = NullToString(row.DisplayTitle);
                                            break;
                                        }
                                        if (EditGridHeader.Contains(La.MatrixScanDividedData9))
                                        {
                                            EditGridBeforeValue = NullToString(row.MatchingByteMin);
                                            break;
                                        }
                                        if (EditGridHeader.Contains(La.MatrixScanDividedData11))
                                        {
                                            EditGridBeforeValue = NullToString(row.MatchingByteMax);
                                            break;
                                        }
                                        if (EditGridHeader == La.MatrixScanDividedData12)
                                        {
                                            EditGridBeforeValue = NullToString(row.ExpiryDateRange);
                                            break;
                                        } 
                                        if (EditGridHeader == La.MatrixScanDividedData13)
                                        {
                                            EditGridBeforeValue = NullToString(row.ExpiryDateFormat);
                                            break;
                                        }
                                        // 未知の列だったときは消去しておく
                                        EditGridBeforeValue = "";
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A different row: the header, the row number and the prior value
                                // are all taken from the selected row.
                                EditGridHeader = selectedCol.Header.ToString();
                                EditGridBeforeDividedNo = selectedRow.DividedNo;
                                if (EditGridHeader == La.MatrixScanDividedData2)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.OutputTargetNo);
                                }
                                else if (EditGridHeader == La.MatrixScanDividedData3)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.MatchingColumnNo);
                                }
                                else if (EditGridHeader == La.XamDataGridQrDividesData5)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.StartByte);
                                }
                                else if (EditGridHeader == La.XamDataGridQrDividesData6)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.Bytes);
                                }
                                else if (EditGridHeader == La.XamDataGridQrDividesData8)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.ApplicationId);
                                }
                                else if (EditGridHeader == La.XamDataGridQrDividesData9)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.Length);
                                }
                                else if (EditGridHeader == La.MatrixScanDividedData5)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.DisplayNo);
                                }
                                else if (EditGridHeader == La.MatrixScanDividedData6)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.DisplayTitle);
                                }
                                else if (EditGridHeader.Contains(La.MatrixScanDividedData9))
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.MatchingByteMin);
                                }
                                else if (EditGridHeader.Contains(La.MatrixScanDividedData11))
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.MatchingByteMax);
                                }
                                else if (EditGridHeader == La.MatrixScanDividedData12)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.ExpiryDateRange);
                                }
                                else if (EditGridHeader == La.MatrixScanDividedData13)
                                {
                                    EditGridBeforeValue = NullToString(selectedRow.ExpiryDateFormat);
                                }
                                else
                                {
                                    // 未知の列だったときは消去しておく
                                    EditGridBeforeValue = "";
                                }
                            }
                            // Returns once the state is recorded. The outer catch keeps an
                            // unexpected error from stopping the edit.
                            return;
                        }
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// データグリッド編集後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataMatrixScanDividedGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Checks a committed cell. For text cells it tests the new text according to the
            // column. On any failure it shows a message, puts the prior value back into the
            // editing box and clears the tracked state. On success it copies the text into the
            // tracked row. The expiry format combo column is handled by the else-if branch at the
            // end.
            if (EditGridHeader == La.MatrixScanDividedData2
                || EditGridHeader == La.MatrixScanDividedData3
                || EditGridHeader == La.XamDataGridQrDividesData5
                || EditGridHeader == La.XamDataGridQrDividesData6
                || EditGridHeader == La.MatrixScanDividedData5
                || EditGridHeader == La.MatrixScanDividedData6
                || EditGridHeader == La.XamDataGridQrDividesData8
                || EditGridHeader == La.XamDataGridQrDividesData9
                || EditGridHeader.Contains(La.MatrixScanDividedData9)
                || EditGridHeader.Contains(La.MatrixScanDividedData11)
                || EditGridHeader == La.MatrixScanDividedData12
                )
            {
                try
                {
                    // The editing element is read as a TextBox, and its Text is the value that has
                    // not been committed yet.
                    TextBox box = e.EditingElement as TextBox;
                    var newValue = box.Text;
                    // This inner try turns any exception from the checks into the invalid-number
                    // message and puts the prior value back. The outer try only covers reading the
                    // editing box.
                    try
                    {
                        // 未入力かどうか
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            // 表示見出し
                            if (EditGridHeader == La.MatrixScanDividedData6)
                            {
                                // 指定指数に入力している場合のみ
                                if (RepeatingMode == 1)
                                {
                                    // A display title needs a display number on the same row
                                    // first. These title checks run only in RepeatingMode 1.
                                    foreach (var row in MatrixScanDividedList)
                                    {
                                        if (row.DividedNo == EditGridBeforeDividedNo)
                                        {
                                            if (string.IsNullOrEmpty(row.DisplayNo))
                                            {
                                                Common.MessageBox.Error(string.Format(La.ScanditClusterMessage100, dataMatrixScanDividedGrid.Columns[GridIndexMatrixScanDivide.DividedNo].Header.ToString()));
                                                box.Text = EditGridBeforeValue;
                                                EditGridBeforeValue = "";
                                                EditGridHeader = "";
                                                EditGridBeforeDividedNo = -1;
                                                return;
                                            }
                                        }
                                    }

                                    // 表示見出しの文字数が12バイトを超えて入力
                                    if (System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(newValue) > 12)
                                    {
                                        // Titles may use at most 12 Shift_JIS bytes. Full-width
                                        // characters take two bytes there, so 6 full-width or 12
                                        // half-width characters fit.
                                        Common.MessageBox.Error(La.ScanditClusterMessage101);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Application identifiers are checked as text and stored as text.
                                // Leading zeros are allowed, so "01" passes.
                                if(EditGridHeader.Contains(La.XamDataGridQrDividesData8))
                                {
                                    // Length is measured in Shift_JIS bytes: 2 to 4 bytes pass.
                                    // Example: "1" fails and "8004" passes.
                                    int length = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(newValue);
                                    //アプリケーション識別子の入力があって（上の条件で空ではないことが確定している）
                                    //2未満もしくは4より大きい
                                    if ( length < 2 || length > 4)
                                    {
                                        //アプリケーション識別子に無効な値が入力
                                        Common.MessageBox.Error(La.ScanditClusterMessage151);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                    // '-' is rejected before the digit loop, so the loop, which
                                    // would accept '-', in effect allows only 0 to 9 here.
                                    if (newValue.Contains("-"))
                                    {
                                        //ハイフンが含まれる場合はマイナス記号なのでエラーとする
                                        Common.MessageBox.Error(La.ScanditClusterMessage159);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                    for(int i = 0; i < newValue.Length; i++)
                                    {
                                        //数字だけ又はマイナス記号ではない
                                        if (!(newValue[i] == '0' || newValue[i] == '1' || newValue[i] == '2' || newValue[i] == '3' || newValue[i] == '4'
                                            || newValue[i] == '5' || newValue[i] == '6' || newValue[i] == '7' || newValue[i] == '8' || newValue[i] == '9' || newValue[i] == '-'))
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage20);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        }
                                    }
                                }
                                else if(EditGridHeader.Contains(La.MatrixScanDividedData12))
                                {
                                    // ハイフンのチェック
                                    if (newValue.Contains("-"))
                                    {
                                        // The expiry range rejects '-' and any character other
                                        // than a digit. The leading-zero rule in the next branch
                                        // does not apply to this column.
                                        Common.MessageBox.Error(La.ScanditClusterMessage24);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                    for (int i = 0; i < newValue.Length; i++)
                                    {
                                        //数字だけ又はマイナス記号ではない
                                        if (!(newValue[i] == '0' || newValue[i] == '1' || newValue[i] == '2' || newValue[i] == '3' || newValue[i] == '4'
                                            || newValue[i] == '5' || newValue[i] == '6' || newValue[i] == '7' || newValue[i] == '8' || newValue[i] == '9' || newValue[i] == '-'))
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage20);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        } 
                                    }
                                }
                                else
                                {
                                    // For all other numeric columns, the text must parse as a
                                    // number, contain no ',' or '.', use only digits and '-', and
                                    // not start with '0' unless it is exactly "0". Example: "05"
                                    // fails, while "0" and "-3" pass here and are caught by the
                                    // range checks below.
                                    double _dummy;
                                    if (!double.TryParse(newValue, System.Globalization.NumberStyles.Any, null, out _dummy))
                                    {
                                        //数値として解釈できない入力はエラー
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }

                                    // NumberStyles.Any accepts thousands separators, so "1,000"
                                    // gets past TryParse and is rejected here.
                                    if (newValue.Contains(","))
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                    // A decimal point gets its own message, separate from the
                                    // general invalid-number one.
                                    if (newValue.Contains("."))
                                    {
                                            Common.MessageBox.Error(La.ScanditClusterMessage23);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                    }
                                    // The loop removes forms TryParse accepts, such as exponents,
                                    // currency symbols or spaces, leaving only digits and '-'.
                                    for (int i = 0; i < newValue.Length; i++)
                                    {
                                        //数字だけ又はマイナス記号ではない
                                        if (!(newValue[i] == '0' || newValue[i] == '1' || newValue[i] == '2' || newValue[i] == '3' || newValue[i] == '4'
                                            || newValue[i] == '5' || newValue[i] == '6' || newValue[i] == '7' || newValue[i] == '8' || newValue[i] == '9' || newValue[i] == '-'))
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage20);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        }
                                    }
                                    //０から始まる数値もエラー
                                    if (newValue.Length > 1 && newValue[0] == '0')
                                    {
                                        // "0" itself is allowed through here. The range checks
                                        // below accept it only for the start position.
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }


                                }
                                // The start position may be 0 but not negative.
                                if (EditGridHeader == La.XamDataGridQrDividesData5)
                                {
                                    if (int.Parse(newValue) < 0)
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage24);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                }
                                else if(EditGridHeader == La.XamDataGridQrDividesData6
                                    || EditGridHeader == La.MatrixScanDividedData2
                                    || EditGridHeader == La.MatrixScanDividedData3
                                    || EditGridHeader == La.XamDataGridQrDividesData9
                                    || EditGridHeader.Contains(La.MatrixScanDividedData9)
                                    || EditGridHeader.Contains(La.MatrixScanDividedData11))
                                {
                                    // Byte count, output target, matching column, length and the
                                    // per-row limits must all be at least 1.
                                    if (int.Parse(newValue) <= 0)
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage25);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                }

                                // Length may be at most 46. Text too large for int makes int.Parse
                                // throw, which ends in the catch below.
                                if (EditGridHeader.Contains(La.XamDataGridQrDividesData9) && int.Parse(newValue) > 46)
                                {
                                    Common.MessageBox.Error(La.ScanditClusterMessage150);
                                    box.Text = EditGridBeforeValue;
                                    EditGridBeforeValue = "";
                                    EditGridHeader = "";
                                    EditGridBeforeDividedNo = -1;
                                    return;
                                }

                                if (EditGridHeader.Contains(La.MatrixScanDividedData9)
                                    || EditGridHeader.Contains(La.MatrixScanDividedData11))
                                {
                                    // Per-row limits may be at most 99999.
                                    if (int.Parse(newValue) > 99999)
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage127);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }
                                }

                                if (EditGridHeader.Contains(La.MatrixScanDividedData12)
                                    && int.Parse(newValue) > 36500)
                                {
                                    // The expiry range may be at most 36500.
                                    Common.MessageBox.Error(La.ScanditClusterMessage155);
                                    box.Text = EditGridBeforeValue;
                                    EditGridBeforeValue = "";
                                    EditGridHeader = "";
                                    EditGridBeforeDividedNo = -1;
                                    return;
                                }

                                // 指定指数に入力している場合のみ
                                if (RepeatingMode == 1 && EditGridHeader == La.MatrixScanDividedData5)
                                {
                                    // 表示No
                                    if (int.Parse(newValue) < 1 || int.Parse(newValue) > 5)
                                    {
                                        // In RepeatingMode 1, display numbers must be between 1
                                        // and 5.
                                        Common.MessageBox.Error(La.ScanditClusterMessage96);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }

                                    // 表示No
                                    foreach (var row in MatrixScanDividedList)
                                    {
                                        // Display numbers must be unique across rows. Comparing
                                        // the text is exact here because leading zeros were
                                        // already rejected.
                                        if (row.DividedNo != EditGridBeforeDividedNo && row.DisplayNo == newValue)
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage97);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        }
                                    }
                                }

                                if (EditGridHeader.Contains(La.MatrixScanDividedData9))
                                {
                                    foreach (var data in MatrixScanDividedList)
                                    {
                                        if (data.DividedNo != EditGridBeforeDividedNo) continue;

                                        // A new minimum above the same row's maximum is rejected.
                                        // Example: maximum 10 with a new minimum 12 fails, while
                                        // equal values pass.
                                        if (!string.IsNullOrEmpty(data.MatchingByteMax) && int.Parse(data.MatchingByteMax) < int.Parse(box.Text))
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage121);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        }
                                    }
                                }
                                else if (EditGridHeader.Contains(La.MatrixScanDividedData11))
                                {
                                    foreach (var data in MatrixScanDividedList)
                                    {
                                        if (data.DividedNo != EditGridBeforeDividedNo) continue;

                                        // A new maximum below the same row's minimum is rejected
                                        // in the same way.
                                        if (!string.IsNullOrEmpty(data.MatchingByteMin) && int.Parse(data.MatchingByteMin) > int.Parse(box.Text))
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage122);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        }
                                    }
                                }

                                // In RepeatingMode 1 an output target may not equal the count
                                // target. It must be within the output table's column count, its
                                // column type may not be "NONE", and its cluster in the table's
                                // first row must be keyboard text. It must also be unique across
                                // rows.
                                if (EditGridHeader == La.MatrixScanDividedData2)
                                {
                                    // データ数を数える項目番号項目と同じ
                                    if (RepeatingMode == 1 && newValue == txtCountTargetNo.Text)
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage94);
                                        box.Text = EditGridBeforeValue;
                                        EditGridBeforeValue = "";
                                        EditGridHeader = "";
                                        EditGridBeforeDividedNo = -1;
                                        return;
                                    }

                                    //出力先テーブルのチェック
                                    foreach (var data in Tables)
                                    {
                                        // The output table is found by comparing its No as text
                                        // with OutputTableNo.
                                        if (data.No.ToString() == OutputTableNo)
                                        {
                                            // 入力された項目番号がテーブル列数を超えないか
                                            if (int.Parse(newValue) > data.Columns.Count || int.Parse(newValue) <= 0)
                                            {
                                                Common.MessageBox.Error(La.ScanditClusterMessage21);
                                                box.Text = EditGridBeforeValue;
                                                EditGridBeforeValue = "";
                                                EditGridHeader = "";
                                                EditGridBeforeDividedNo = -1;
                                                return;
                                            }
                                            // 入力された項目番号が属性種別がない
                                            if (data.Columns[int.Parse(newValue) - 1].Type == "NONE")
                                            {
                                                // The column is found by position: output target n
                                                // means Columns[n-1], so the numbering starts at 1.
                                                Common.MessageBox.Error(La.ScanditClusterMessage27);
                                                box.Text = EditGridBeforeValue;
                                                EditGridBeforeValue = "";
                                                EditGridHeader = "";
                                                EditGridBeforeDividedNo = -1;
                                                return;
                                            }

                                            // 入力された項目が文字列以外はエラー
                                            foreach (var row in data.Rows[0].Clusters)
                                            {
                                                // Only the table's first row is used to find the
                                                // cluster behind the column. A table with no rows
                                                // makes the indexing throw, and the catch reports it
                                                // as an invalid number.
                                                if (row.ColumnKey == data.Columns[int.Parse(newValue) - 1].Key)
                                                {
                                                    foreach (var sheet in TopData.Sheets)
                                                    {
                                                        if (sheet.SheetNo + 1 == row.SheetNo)
                                                        {
                                                            foreach (var cluster in sheet.Clusters)
                                                            {
                                                                if (cluster.Index == row.ClusterId)
                                                                {
                                                                    // Only a keyboard text cluster is accepted as an
                                                                    // output target. Any other type shows the allowed
                                                                    // type in its message.
                                                                    if (cluster.ClusterType == ClusterType.KeyboardText)
                                                                        break;
                                                                    else
                                                                    {
                                                                        Common.MessageBox.Error(La.ScanditClusterMessage62 + "\n\n[" + La.ScanditClusterMessage63 + "]\n" + La.ItemKeyboardText);
                                                                        box.Text = EditGridBeforeValue;
                                                                        EditGridBeforeValue = "";
                                                                        EditGridHeader = "";
                                                                        EditGridBeforeDividedNo = -1;
                                                                        return;
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }

                                    // 出力先の項目番号が入力しているかつ、項目番号を変えた場合はチェック。
                                    foreach (var data in MatrixScanDividedList)
                                    {
                                        // Compared as text. Leading zeros and signs were already
                                        // ruled out, so equal numbers always have equal text.
                                        if (data.DividedNo != EditGridBeforeDividedNo && !string.IsNullOrEmpty(data.OutputTargetNo) && data.OutputTargetNo == box.Text)
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage26);
                                            box.Text = EditGridBeforeValue;
                                            EditGridBeforeValue = "";
                                            EditGridHeader = "";
                                            EditGridBeforeDividedNo = -1;
                                            return;
                                        }
                                    }
                                }

                                // 照合元テーブルのチェック
                                if (EditGridHeader == La.MatrixScanDividedData3)
                                {
                                    // Matching columns are checked against the key-matching
                                    // table's column count and column type.
                                    foreach (var data in Tables)
                                    {
                                        if (data.No.ToString() == MatchingTableNo)
                                        {
                                            // 入力された項目番号がテーブル列数を超えないか
                                            if (int.Parse(newValue) > data.Columns.Count || int.Parse(newValue) <= 0)
                                            {
                                                Common.MessageBox.Error(La.ScanditClusterMessage22);
                                                box.Text = EditGridBeforeValue;
                                                EditGridBeforeValue = "";
                                                EditGridHeader = "";
                                                EditGridBeforeDividedNo = -1;
                                                return;
                                            }
                                            // 入力された項目番号が属性種別がない
                                            if (data.Columns[int.Parse(newValue) - 1].Type == "NONE")
                                            {
                                                Common.MessageBox.Error(La.ScanditClusterMessage28);
                                                box.Text = EditGridBeforeValue;
                                                EditGridBeforeValue = "";
                                                EditGridHeader = "";
                                                EditGridBeforeDividedNo = -1;
                                                return;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An empty entry skips every check. Clearing a display number in
                            // RepeatingMode 1 also clears that row's title, so the rule that a
                            // title needs a number still holds.
                            if (EditGridHeader == La.MatrixScanDividedData5 && RepeatingMode == 1)
                            {
                                foreach (var row in MatrixScanDividedList)
                                {
                                    if (row.DividedNo == EditGridBeforeDividedNo)
                                    {
                                        if (!string.IsNullOrEmpty(row.DisplayTitle))
                                        {
                                            // Only the row object is changed. The grid gets a
                                            // fresh collection so it shows the cleared title.
                                            row.DisplayTitle = "";
                                            dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        // 区切り方式「アプリケーション識別子での分割」で有効期限範囲ありで空だったら有効期限形式を空欄にする
                        // 区切り方式「アプリケーション識別子での分割」で有効期限範囲ありでyyMMddが初期入力された状態だったら有効期限形式をyyMMddにする
                        if (EditGridHeader.Contains(La.MatrixScanDividedData12))
                        {
                            // Side effects of the expiry range. Clearing it clears the same row's
                            // format. Setting it empties range and format on every other row, so
                            // only one row keeps expiry data. With the identifier delimiter,
                            // setting it also sets this row's format to "yyMMdd".
                            foreach (var row in MatrixScanDividedList)
                            {
                                if (string.IsNullOrEmpty(newValue))
                                {
                                    if (row.DividedNo == EditGridBeforeDividedNo)
                                    {
                                        row.ExpiryDateFormat = "";
                                        break;
                                    }
                                }
                                else
                                {
                                    if (row.DividedNo == EditGridBeforeDividedNo)
                                    {
                                        if(EditGridHeader == La.MatrixScanDividedData12 && rbtnDelimiterType3.IsChecked == true && !string.IsNullOrEmpty(newValue))
                                            row.ExpiryDateFormat = "yyMMdd";
                                    }
                                    else
                                    {
                                        // Other rows lose their expiry data as soon as another row
                                        // gets a range. No message is shown.
                                        row.ExpiryDateRange = "";
                                        row.ExpiryDateFormat = "";
                                    }
                                }
                            }
                            dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
                        }

                        // CellEditEnding runs before the cell's binding writes the value back.
                        // Copying the text into the tracked row here means MatrixScanDividedList
                        // holds the new value immediately.
                        foreach (var row in MatrixScanDividedList)
                        {
                            if (row.DividedNo == EditGridBeforeDividedNo)
                            {
                                if (EditGridHeader == La.MatrixScanDividedData2)
                                {
                                    row.OutputTargetNo = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.MatrixScanDividedData3)
                                {
                                    row.MatchingColumnNo = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.XamDataGridQrDividesData5)
                                {
                                    row.StartByte = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.XamDataGridQrDividesData6)
                                {
                                    row.Bytes = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.XamDataGridQrDividesData8)
                                {
                                    row.ApplicationId = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.XamDataGridQrDividesData9)
                                {
                                    row.Length = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.MatrixScanDividedData5)
                                {
                                    row.DisplayNo = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader == La.MatrixScanDividedData6)
                                {
                                    row.DisplayTitle = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader.Contains(La.MatrixScanDividedData9))
                                {
                                    row.MatchingByteMin = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader.Contains(La.MatrixScanDividedData11))
                                {
                                    row.MatchingByteMax = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader.Contains(La.MatrixScanDividedData12))
                                {
                                    row.ExpiryDateRange = NullToString(box.Text);
                                    break;
                                }
                                if (EditGridHeader.Contains(La.MatrixScanDividedData13))
                                {
                                    row.ExpiryDateFormat = NullToString(box.Text);
                                    break;
                                }
                            }
                        }
                        // 編集データを初期化しておく
                        EditGridBeforeValue = "";
                        // The tracked state is reset after success, so a later edit that
                        // BeginningEdit does not record is not taken for a repeat of this one.
                        EditGridHeader = "";
                        EditGridBeforeDividedNo = -1;
                    }
                    catch
                    {
                        // Any exception in the checks ends here with the general invalid-number
                        // message and the prior value put back. One example is int.Parse on a
                        // value too large for int.
                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                        box.Text = EditGridBeforeValue;
                        EditGridBeforeValue = "";
                        EditGridHeader = "";
                        EditGridBeforeDividedNo = -1;
                        return;
                    }
                }
                catch
                {
                    return;
                }
            }
            else if(EditGridHeader == La.MatrixScanDividedData13)
            {
                // Expiry format combo. Choosing a value stores it on the tracked row and empties
                // range and format on all other rows. Changing a previously chosen value to empty
                // clears both range and format of that row. Leaving an already empty cell empty
                // changes nothing.
                try
                {
                    // The combo's Text is the value just chosen, read before the binding writes it
                    // back.
                    var box = e.EditingElement as ComboBox;
                    var newValue = box.Text;

                    foreach (var row in MatrixScanDividedList)
                    {
                        if (string.IsNullOrEmpty(newValue))
                        {
                            if (row.DividedNo != EditGridBeforeDividedNo) 
                                continue;
                            else
                            {
                                // An empty prior value means the cell was already empty, so the
                                // row is left as it is.
                                if (string.IsNullOrEmpty(EditGridBeforeValue))
                                    break;
                                else
                                {
                                    // 選択状態から空欄に変更
                                    row.ExpiryDateRange = "";
                                    row.ExpiryDateFormat = "";
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (row.DividedNo == EditGridBeforeDividedNo)
                            {
                                row.ExpiryDateFormat = newValue;
                            }
                            else
                            {
                                // Selecting a format on one row takes expiry data away from every
                                // other row, the same single-row rule the range column follows.
                                row.ExpiryDateRange = "";
                                row.ExpiryDateFormat = "";
                            }
                        }
                    }
                    // リフレッシュ処理
                    dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
                }
                catch
                {
                    return;
                }
            }

        }

        /// <summary>
        /// 文字列に変換する
        /// </summary>
        /// <param name="moji">文字列オブジェクト</param>
        /// <returns>文字列</returns>
        private string NullToString(object moji)
        {
            // Used wherever a field value is stored or put back, so null never reaches a row field
            // or the edit box.
            if (moji == null)
                return "";
            else
                return moji.ToString();
        }

        /// <summary>
        /// 全行にリピート重複判定するか
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxAllCheckJudgmentRepeating_Click(object sender, RoutedEventArgs e)
        {
            // Applies the all-check box to every row that has an output target, and turns the flag
            // off on rows without one. This matches the RepeatingMode 0 rule that a flagged row
            // needs an output target.
            bool isJudgmentRepeating = cbxAllCheckJudgmentRepeating.IsChecked.Value;
            foreach (var data in MatrixScanDividedList)
            {
                // Rows without an output target are always turned off, even when the box is
                // checked.
                if (!string.IsNullOrEmpty(data.OutputTargetNo))
                {
                    data.JudgmentRepeating = isJudgmentRepeating;
                }
                else
                {
                    data.JudgmentRepeating = false;
                }
            }

            //リフレッシュ処理
            dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
            // 選択状態を無くす
            dataMatrixScanDividedGrid.SelectedIndex = -1;
        }

        /// <summary>
        /// 分割方法：分割しない選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtndividedType0_Checked(object sender, RoutedEventArgs e)
        {
            //シフト長表示
            if (RepeatingMode == 1)
            {
                //カウント対象の項目番号
                rowOutputTargetNo1.Height = new GridLength(30);
                // Not divided: in RepeatingMode 1 only the output-target and count-target rows are
                // shown. In mode 0 every optional row collapses. The grid is hidden in both modes.
                rowOutputTargetNo2.Height = new GridLength(10);
                rowCountTargetNo1.Height = new GridLength(30);
                rowCountTargetNo2.Height = new GridLength(10);
                rowDelimiterType1.Height = new GridLength(0);
                rowDelimiterType2.Height = new GridLength(0);
                rowDelimiterType3.Height = new GridLength(0);
                rowEncode.Height = new GridLength(0);
                rowJudgmentRepeating.Height = new GridLength(0);
                dataMatrixScanDividedGrid.Visibility = Visibility.Hidden;
            }
            else
            {
                //カウント対象の項目番号
                rowOutputTargetNo1.Height = new GridLength(0);
                rowOutputTargetNo2.Height = new GridLength(0);
                rowCountTargetNo1.Height = new GridLength(0);
                rowCountTargetNo2.Height = new GridLength(0);
                rowDelimiterType1.Height = new GridLength(0);
                rowDelimiterType2.Height = new GridLength(0);
                rowDelimiterType3.Height = new GridLength(0);
                rowEncode.Height = new GridLength(0);
                rowJudgmentRepeating.Height = new GridLength(0);
                dataMatrixScanDividedGrid.Visibility = Visibility.Hidden;
            }

            // バーコードの種類がCodeが128の場合は表示
            if (BarcodeType == "Code128")
            {
                // The GTIN rows depend only on the barcode type here. The box is set back to
                // checked each time this choice is made.
                rowContainsGTIN1.Height = new GridLength(30);
                rowContainsGTIN2.Height = new GridLength(30);
            }
            else
            {
                rowContainsGTIN1.Height = new GridLength(0);
                rowContainsGTIN2.Height = new GridLength(0);
            }
            cbxContainsGTIN.IsChecked = true;

            //表示区切り方式取得
            int DelimiterType = 0;
            if ((bool)rbtnDelimiterType3.IsChecked == true)
            {
                DelimiterType = 3;
            }


            if ((bool)rbtnDelimiterType2.IsChecked == true)
            {
                DelimiterType = 2;
            }
            else if ((bool)rbtnDelimiterType1.IsChecked == true)
            {
                DelimiterType = 1;
            }
            else
            {
                DelimiterType = 0;
            }

            // With no delimiter or the primary delimiter, the per-row limits are emptied, because
            // the not-divided layout keeps limits in the table-level boxes.
            if ((bool)rbtnDelimiterType0.IsChecked == true
                || (bool)rbtnDelimiterType1.IsChecked == true)
            {
                foreach (var data in MatrixScanDividedList)
                {
                    data.MatchingByteMax = "";
                    data.MatchingByteMin = "";
                }
                dataMatrixScanDividedGrid.ItemsSource = new ObservableCollection<LibConMas.ImageDb.MatrixScanDividedListValue>(MatrixScanDividedList);
            }

            // Passing 0 makes DisplayMatchingByte show the table-level rows, whatever delimiter
            // value was worked out above.
            DisplayMatchingByte(0, DelimiterType);
        }

        /// <summary>
        /// 分割方法：指定選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtndividedType1_Checked(object sender, RoutedEventArgs e)
        {
            //シフト長表示
            if (RepeatingMode == 1)
            {
                //カウント対象の項目番号
                rowOutputTargetNo1.Height = new GridLength(0);
                // Divided: the delimiter, encoding and grid are shown in both modes. RepeatingMode
                // 1 also shows the count-target row, while mode 0 shows the all-check row instead.
                rowOutputTargetNo2.Height = new GridLength(0);
                rowCountTargetNo1.Height = new GridLength(30);
                rowCountTargetNo2.Height = new GridLength(10);
                rowDelimiterType1.Height = new GridLength(30);
                rowDelimiterType2.Height = new GridLength(30);
                rowDelimiterType3.Height = new GridLength(10);
                rowEncode.Height = new GridLength(30);
                rowJudgmentRepeating.Height = new GridLength(0);
                dataMatrixScanDividedGrid.Visibility = Visibility.Visible;
            }
            else
            {
                //カウント対象の項目番号
                rowOutputTargetNo1.Height = new GridLength(0);
                rowOutputTargetNo2.Height = new GridLength(0);
                rowCountTargetNo1.Height = new GridLength(0);
                rowCountTargetNo2.Height = new GridLength(0);
                rowDelimiterType1.Height = new GridLength(30);
                rowDelimiterType2.Height = new GridLength(30);
                rowDelimiterType3.Height = new GridLength(10);
                rowEncode.Height = new GridLength(30);
                rowJudgmentRepeating.Height = new GridLength(30);
                dataMatrixScanDividedGrid.Visibility = Visibility.Visible;
            }

            // The GTIN rows collapse and the box is set back to checked. Only the identifier
            // delimiter reopens the check box row.
            rowContainsGTIN1.Height = new GridLength(0);
            rowContainsGTIN2.Height = new GridLength(0);
            cbxContainsGTIN.IsChecked = true;

            //表示区切り方式取得
            int DelimiterType = 0;
            // In this method, delimiter type 3 is checked first, so it takes precedence over the
            // other buttons.
            if ((bool)rbtnDelimiterType3.IsChecked == true)
            {
                DelimiterType = 3;
                rowContainsGTIN1.Height = new GridLength(30);
            }
            else
            {
                if ((bool)rbtnDelimiterType2.IsChecked == true)
                {
                    DelimiterType = 2;
                }
                else if ((bool)rbtnDelimiterType1.IsChecked == true)
                {
                    DelimiterType = 1;
                }
                else
                {
                    DelimiterType = 0;
                }
            }

            if ((bool)rbtnDelimiterType0.IsChecked == true
                || (bool)rbtnDelimiterType1.IsChecked == true)
            {
                // No delimiter or the primary delimiter moves the limits into the grid, so the
                // table-level boxes are emptied.
                txtMatchingByteMax.Text = "";
                txtMatchingByteMin.Text = "";
            }

            // Passing 1 lets DisplayMatchingByte choose between boxes and columns from the
            // delimiter.
            DisplayMatchingByte(1, DelimiterType);
        }

        /// <summary>
        /// Records which settings box gained focus and its text at that moment. CheckNumber runs on
        /// LostFocus and puts this text back when the new entry is rejected.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // フォーカスのあるテキストボックスを取得し初期値を保存しておく
            TextBoxElement = FocusManager.GetFocusedElement(this);
            // Nothing is recorded when the window has no focused element at this moment.
            if (TextBoxElement != null)
            {
                var textbox = TextBoxElement as TextBox;
                TextBoxBeforeValue = textbox.Text;
                FocusedTextBoxName = textbox.Name;
            }

        }
        /// <summary>
        /// LostFocus check for the four settings boxes. Empty text is accepted. Other text must be
        /// a plain positive integer with no ',', '.', leading zero or sign, and limits may be at
        /// most 99999. The two target numbers must differ from each other and be valid columns of
        /// the output table. On failure, the box named in FocusedTextBoxName gets its saved text
        /// back.
        /// </summary>
        private void CheckNumber(object sender, RoutedEventArgs e)
        {
            //数字以外の入力は無効とする
            try
            {
                // Runs only after TextBox_GotFocus has stored an element.
                if (!noCheckNumber)
                {
                    if (TextBoxElement != null)
                    {
                        // The text comes from the sender's ToString. For a TextBox this is the
                        // type name followed by ": " and the text, or just the type name when the
                        // text is empty, which becomes "".
                        string editValue = sender.ToString();
                        if (editValue == "System.Windows.Controls.TextBox")
                            editValue = "";
                        else
                            editValue = editValue.Replace("System.Windows.Controls.TextBox: ", "");
                        // The focused element is read again here. When nothing in the window holds
                        // focus, the whole check is skipped.
                        TextBoxElement = FocusManager.GetFocusedElement(this);
                        if (TextBoxElement != null)
                        {
                            if (!string.IsNullOrEmpty(editValue))
                            {
                                // The output target and count target may not hold the same column
                                // number, and each box is compared with the other's current text.
                                // Example: count target 4 and a new output target 4 is rejected.
                                if (FocusedTextBoxName == "txtOutputTargetNo" && editValue == txtCountTargetNo.Text)
                                {
                                    //出力先の項目番号とデータ数を数える項目番号が重複している
                                    Common.MessageBox.Error(La.ScanditClusterMessage94);
                                    var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                    getTextbox.Text = TextBoxBeforeValue;
                                    return;
                                }
                                else if (FocusedTextBoxName == "txtCountTargetNo" && editValue == txtOutputTargetNo.Text)
                                {
                                    //出力先の項目番号とデータ数を数える項目番号が重複している
                                    Common.MessageBox.Error(La.ScanditClusterMessage95);
                                    var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                    getTextbox.Text = TextBoxBeforeValue;
                                    return;
                                }

                                // The numeric rules apply to all four boxes. The column rules
                                // further down apply only to the two target numbers.
                                if (FocusedTextBoxName == "txtOutputTargetNo" || FocusedTextBoxName == "txtCountTargetNo" || FocusedTextBoxName == "txtMatchingByteMin" || FocusedTextBoxName == "txtMatchingByteMax")
                                {
                                    //「文字」だけ又は「マイナス記号」だけは下の条件をすり抜ける
                                    double _dummy;
                                    // double.TryParse with NumberStyles.Any accepts forms such as
                                    // "1,000", "1.5" or "1e3". The character checks that follow
                                    // narrow the accepted text to digits and '-'.
                                    if (!double.TryParse(editValue, System.Globalization.NumberStyles.Any, null, out _dummy))
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                        getTextbox.Text = TextBoxBeforeValue;
                                        return;
                                    }

                                    if (editValue.Contains(","))
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                        getTextbox.Text = TextBoxBeforeValue;
                                        return;
                                    }
                                    if (editValue.Contains("."))
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage23);
                                        var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                        getTextbox.Text = TextBoxBeforeValue;
                                        return;
                                    }
                                    // Only digits and '-' may remain. A leading '-' is left for
                                    // the below-1 test.
                                    for (int i = 0; i < editValue.Length; i++)
                                    {
                                        //数字だけ又はマイナス記号ではない
                                        if (!(editValue[i]=='0'||editValue[i]=='1'||editValue[i]=='2'||editValue[i]=='3'||editValue[i]=='4'
                                            || editValue[i]=='5'||editValue[i]=='6'||editValue[i]=='7'||editValue[i]=='8'||editValue[i]=='9'|| editValue[i] == '-'))
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage20);
                                            var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                            getTextbox.Text = TextBoxBeforeValue;
                                            return;
                                        }
                                    }
                                    //０から始まる数値もエラー
                                    if (editValue.Length > 1 && editValue[0] == '0')
                                    {
                                        // Text starting with '0' and longer than one character is
                                        // rejected. "0" alone goes on and fails the below-1 test.
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                        getTextbox.Text = TextBoxBeforeValue;
                                        return;
                                    }

                                    try
                                    {
                                        // "-5" parses and fails the below-1 test. A parse failure
                                        // falls into the catch with the general invalid-number
                                        // message.
                                        if (int.Parse(editValue)< 1)
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage25);
                                            var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                            getTextbox.Text = TextBoxBeforeValue;
                                            return;
                                        }
                                        if (FocusedTextBoxName == "txtMatchingByteMin" || FocusedTextBoxName == "txtMatchingByteMax")
                                        {
                                            //有効桁数が99999を超える場合
                                            if (int.Parse(editValue) > 99999)
                                            {
                                                Common.MessageBox.Error(La.ScanditClusterMessage127);
                                                var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                                getTextbox.Text = TextBoxBeforeValue;
                                                return;
                                            }
                                        }

                                    }
                                    catch
                                    {
                                        Common.MessageBox.Error(La.ScanditClusterMessage20);
                                        var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                        getTextbox.Text = TextBoxBeforeValue;
                                        return;

                                    }

                                }



                                // The target numbers are checked against the output table. Each
                                // must be between 1 and its column count, and its column type may
                                // not be "NONE". The cluster behind the column in the table's
                                // first row must be keyboard text, or for the count target
                                // keyboard text or numeric keyboard input.
                                if (FocusedTextBoxName == "txtOutputTargetNo" || FocusedTextBoxName == "txtCountTargetNo")
                                {
                                    //出力先テーブルのチェック
                                    foreach (var data in Tables)
                                    {
                                        if (data.No.ToString() == OutputTableNo)
                                        {
                                            // 入力された項目番号がテーブル列数を超えないか
                                            if (int.Parse(editValue) > data.Columns.Count || int.Parse(editValue) <= 0)
                                            {
                                                Common.MessageBox.Error(La.ScanditClusterMessage21);
                                                var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                                getTextbox.Text = TextBoxBeforeValue;
                                                return;
                                            }
                                            // 入力された項目番号が属性種別がない
                                            if (data.Columns[int.Parse(editValue) - 1].Type == "NONE")
                                            {
                                                Common.MessageBox.Error(La.ScanditClusterMessage27);
                                                var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                                getTextbox.Text = TextBoxBeforeValue;
                                                return;
                                            }

                                            // 入力された項目が文字列以外はエラー
                                            foreach (var row in data.Rows[0].Clusters)
                                            {
                                                // The column is found by position, Columns[n-1], and
                                                // its cluster is found in the table's first row by
                                                // column key.
                                                if (row.ColumnKey == data.Columns[int.Parse(editValue) - 1].Key)
                                                {
                                                    foreach (var sheet in TopData.Sheets)
                                                    {
                                                        if (sheet.SheetNo + 1 == row.SheetNo)
                                                        {
                                                            foreach (var cluster in sheet.Clusters)
                                                            {
                                                                if (cluster.Index == row.ClusterId)
                                                                {
                                                                    // The count target also accepts a numeric-keyboard
                                                                    // cluster, the same type AuotInputCountTargetNo
                                                                    // looks for.
                                                                    if (FocusedTextBoxName == "txtCountTargetNo")
                                                                    {
                                                                        if (cluster.ClusterType == ClusterType.KeyboardText || cluster.ClusterType == ClusterType.InputNumeric)
                                                                            break;
                                                                        else
                                                                        {
                                                                            Common.MessageBox.Error(La.ScanditClusterMessage62 + "\n\n[" + La.ScanditClusterMessage63 + "]\n" + La.ItemKeyboardText + ", " + La.ItemInputNumeric);
                                                                            var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                                                            getTextbox.Text = TextBoxBeforeValue;
                                                                            return;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (cluster.ClusterType == ClusterType.KeyboardText)
                                                                            break;
                                                                        else
                                                                        {
                                                                            Common.MessageBox.Error(La.ScanditClusterMessage62 + "\n\n[" + La.ScanditClusterMessage63 + "]\n" + La.ItemKeyboardText);
                                                                            var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                                                            getTextbox.Text = TextBoxBeforeValue;
                                                                            return;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }

                                    // 出力先の項目番号が入力しているかつ、項目番号を変えた場合はチェック。
                                    foreach (var data in MatrixScanDividedList)
                                    {
                                        // Also rejected when any grid row other than the one in
                                        // EditGridBeforeDividedNo already uses the number as its
                                        // output target. That field is -1 outside a grid edit,
                                        // which means every row is compared.
                                        if (data.DividedNo != EditGridBeforeDividedNo && !string.IsNullOrEmpty(data.OutputTargetNo) && data.OutputTargetNo == editValue)
                                        {
                                            Common.MessageBox.Error(La.ScanditClusterMessage93);
                                            var getTextbox = (this.FindName(FocusedTextBoxName) as TextBox);
                                            getTextbox.Text = TextBoxBeforeValue;
                                            return;
                                        }
                                    }
                                }
                            }
                            // The saved text and name are cleared after every check that reaches
                            // this point, including when empty text is accepted.
                            TextBoxBeforeValue = "";
                            FocusedTextBoxName = "";
                        }
                    }

                }

            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// データ数を数える項目番号の自動取得
        /// </summary>
        /// <returns>自動取得でどうかのフラグ</returns>
        private bool AuotInputCountTargetNo()
        {
            // Looks through the output table's first-row clusters in order, finding each in
            // TopData by sheet number and cluster Index. The first numeric-keyboard cluster whose
            // column key names a table column fills txtCountTargetNo with that column's number and
            // locks the box. Returns false, leaving the box unchanged, when none is found, the
            // table is missing, or an exception occurs. Example: clusters in column 1 (text) and
            // column 3 (numeric keyboard) give "3".
            try
            {
                // 対象テーブルを求める
                foreach (var table in Tables)
                {
                    if (table.No.ToString() == OutputTableNo)
                    {
                        // Only the table's first row is used. A table with no rows throws here and
                        // the catch returns false.
                        foreach (var rowCluster in table.Rows[0].Clusters)
                        {
                            foreach (var sheet in TopData.Sheets)
                            {
                                // Cluster sheet numbers are matched against SheetNo plus 1 of the
                                // sheets in TopData, the same matching the preview code uses.
                                if (rowCluster.SheetNo == sheet.SheetNo + 1)
                                {
                                    foreach (var cluster in sheet.Clusters)
                                    {
                                        if (rowCluster.ClusterId == cluster.Index)
                                        {
                                            // 項目IDの入力欄は「数値入力」のみ対象
                                            if (cluster.ClusterType != ClusterType.InputNumeric)
                                                break;
                                            // Reached only for a numeric-keyboard cluster. Other
                                            // types break out above, and the scan continues with
                                            // the next first-row cluster.
                                            foreach (var col in table.Columns)
                                            {
                                                if (col.Key == rowCluster.ColumnKey)
                                                {
                                                    txtCountTargetNo.Text = col.No.ToString();
                                                    // The box is locked read-only and grey so the
                                                    // derived number cannot be edited. CreateInitData
                                                    // makes it editable again before each call.
                                                    txtCountTargetNo.IsReadOnly = true;
                                                    txtCountTargetNo.Background = Brushes.LightGray;
                                                    return true;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        break;
                    }
                }
                // Also reached when the output table is found but no numeric-keyboard cluster maps
                // to a column.
                return false;
            }
            catch
            {
                return false;
            }
        }

    }
}
