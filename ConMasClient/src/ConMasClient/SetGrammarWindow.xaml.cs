/*
 * Edits the voice grammar of a form: extra spoken words and read-back phrases for each input field
 * (field rows) and for each choice item (choice rows), plus the number-reading options. On load,
 * language strings fill the headers and type names. The form's clusters and the saved Grammar are
 * then merged into master lists, which are copied into display lists bound to the grids. Searches
 * and pastes work on the display lists, and the Reflect methods copy grid edits back into the
 * master lists by key before any check or save. Saving checks for hiragana, checks for duplicate
 * words, then writes the master lists into GrammarData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConMasClient.Common;
using Infragistics.Windows.Controls;
using ConMasClient.Data;
using LibConMas.ImageDb;
using LibConMas;
using System.Windows.Media;
using Cursors = System.Windows.Input.Cursors;
using MessageBox = ConMasClient.Common.MessageBox;
using TopReport = ConMasClient.Data.TopReport;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace ConMasClient
{
    /// <summary>
    /// SetGrammarWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SetGrammarWindow : Window
    {
        /// <summary>
        /// Holds the localized display name of each cluster type. ReflectLanguage fills it from the
        /// language file, and ClusterTypeToName returns these strings as a row's ClusterType text.
        /// The type search combo box and the edit guard in BeginningEdit therefore compare against
        /// these same strings rather than against enum values.
        /// </summary>
        public class ClusterTypeName
        {
            public string FreeText { get; set; }
            public string FreeDraw { get; set; }
            public string FixedText { get; set; }
            public string KeyboardText { get; set; }
            public string Numeric { get; set; }
            public string InputNumeric { get; set; }
            public string Select { get; set; }
            public string MultiSelect { get; set; }
            public string Check { get; set; }
            public string MultipleChoiceNumber { get; set; }
            public string MCNCalculate { get; set; }
            public string Date { get; set; }
            public string Time { get; set; }
            public string Image { get; set; }
            public string Calculate { get; set; }
            public string TimeCalculate { get; set; }
            public string NumberHours { get; set; }
            public string CalendarDate { get; set; }
            public string Registration { get; set; }
            public string RegistrationDate { get; set; }
            public string LatestUpdate { get; set; }
            public string LatestUpdateDate { get; set; }
            public string Create { get; set; }
            public string Inspect { get; set; }
            public string Approve { get; set; }
            public string Handwriting { get; set; }
            public string QRCode { get; set; }
            public string CodeReader { get; set; }
            public string Gps { get; set; }
            public string SelectMaster { get; set; }
            public string Action { get; set; }
            public string LoginUser { get; set; }
        }

        /// <summary>
        /// Duplicate-check mode. It stays 0 until the user declines to save after a duplicate
        /// warning. From then on it is 1, and cell edits, pastes and number-reading changes re-run
        /// CheckDuplicationAddWords so the pink error rows update as the user types. Nothing in
        /// this class sets it back to 0.
        /// </summary>
        private int DuplicationMode;
        /// <summary>
        /// Localized cluster type names. It is null until ReflectLanguage runs, so
        /// ClusterTypeToName and the edit guard must not run before Window_Loaded.
        /// </summary>
        private ClusterTypeName clusterNames;
        /// <summary>
        /// Master rows for the field grid. There is one per voice-enabled cluster that already has
        /// a saved MoveClusterWords entry, keyed by one-based SheetNo plus ClusterId. Every check
        /// and save reads from here, and searches start from here.
        /// </summary>
        private ObservableCollection<GrammarMoveClusterListValue> MoveClusterList;
        /// <summary>
        /// Master rows for the choice grid. There is one per distinct Item and Label pair across
        /// all choice clusters, and each holds parallel lists of the clusters that use that pair.
        /// </summary>
        private ObservableCollection<GrammarSelectItemListValue> SelectItemList;
        /// <summary>
        /// Field rows currently shown, rebuilt as copies of master rows by each search or clear.
        /// Grid edits land on these objects and reach MoveClusterList only through
        /// ReflectMoveClusterListData.
        /// </summary>
        private ObservableCollection<GrammarMoveClusterListValue> DisplayMoveClusterList;
        /// <summary>
        /// Choice rows currently shown. It is filled like DisplayMoveClusterList and pushed back
        /// into SelectItemList by ReflectSelectItemListData, which matches rows on Item and Label.
        /// </summary>
        private ObservableCollection<GrammarSelectItemListValue> DisplaySelectItemList;
        /// <summary>
        /// Common grammar rows, shown read-only. CheckDuplicationAddWords compares every extra word
        /// with the comma-separated entries of their VoiceValue.
        /// </summary>
        private ObservableCollection<GrammarCommonListValue> CommonGrammarList;
        /// <summary>
        /// Internal copy buffer, holding one row per line. The paste handlers use it only when the
        /// system clipboard holds no text, which is why the copy handlers clear the clipboard. Both
        /// tabs share it, so words copied on one tab can be pasted on the other.
        /// </summary>
        private string CopyAddWords;
        /// <summary>
        /// Same as CopyAddWords, for read-back phrases.
        /// </summary>
        private string CopyAnswerBack;

        /// <summary>
        /// 帳票情報
        /// </summary>
        public TopReport TopReport { get; set; }

        /// <summary>
        /// 選択帳票情報
        /// </summary>
        public List<FlexRectangle> SelectedRectangles { get; set; }

        /// <summary>
        /// 音声文法情報
        /// </summary>
        public Grammar GrammarData { get; set; }

        /// <summary>
        /// 共通文法情報
        /// </summary>
        public List<GrammarCommonListValue> CommonGrammarData { get; set; }

        /// <summary>
        /// Localized strings for headers, labels and messages. Header text from it is also used to
        /// tell grid columns apart in the paste, edit and cell-selection handlers.
        /// </summary>
        LanguageFile La = new LanguageFile();

        /// <summary>
        /// The public properties start empty so loading still works if the caller sets none of
        /// them. Any the caller does assign must be set before the window loads, because
        /// Window_Loaded reads them to build the grids.
        /// </summary>
        public SetGrammarWindow()
        {
            InitializeComponent();

            TopReport = new TopReport();
            GrammarData = new Grammar();
            CommonGrammarData = new List<GrammarCommonListValue>();
            MoveClusterList = new ObservableCollection<GrammarMoveClusterListValue>();
            SelectItemList = new ObservableCollection<GrammarSelectItemListValue>();
            DisplayMoveClusterList = new ObservableCollection<GrammarMoveClusterListValue>();
            DisplaySelectItemList = new ObservableCollection<GrammarSelectItemListValue>();
            CommonGrammarList = new ObservableCollection<GrammarCommonListValue>();

            // Starts in normal mode, where duplicates are checked only when a save button is
            // pressed.
            DuplicationMode = 0;

            //音声移動枠名称設定データグリッドのカラム名を言語ファイルの値で上書き
            xamDataGridMoveClusterWords.Columns[0].Header = La.XamDataGridVoice2;              //シート番号
            // Each index here must match the column order declared in the XAML, because the paste
            // handlers map header text back to these same positions.
            xamDataGridMoveClusterWords.Columns[1].Header = La.XamDataGridVoice3;              //枠（欄）番
            xamDataGridMoveClusterWords.Columns[2].Header = La.XamDataGridClustersData10;              //帳票番号
            xamDataGridMoveClusterWords.Columns[3].Header = La.XamDataGridVoice4;              //枠（欄）タイプ
            xamDataGridMoveClusterWords.Columns[4].Header = La.XamDataGridVoice5;              //枠（欄）名
            xamDataGridMoveClusterWords.Columns[5].Header = La.XamDataGridVoice9;              //追加単語群
            xamDataGridMoveClusterWords.Columns[6].Header = La.XamDataGridVoice10;              //補正語・補足語
            xamDataGridMoveClusterWords.Columns[7].Header = La.XamDataGridVoice11;              //補正語・補足語入力

            //音声選択項目名称設定データグリッドのカラム名を言語ファイルの値で上書き
            xamDataGridSelectItemWords.Columns[0].Header = La.XamDataGridVoice6;               //値
            xamDataGridSelectItemWords.Columns[1].Header = La.XamDataGridVoice7;               //ラベル
            xamDataGridSelectItemWords.Columns[2].Header = La.XamDataGridVoice9;               //追加単語群
            xamDataGridSelectItemWords.Columns[3].Header = La.XamDataGridVoice10;              //補正語・補足語
            xamDataGridSelectItemWords.Columns[4].Header = La.XamDataGridVoice8;               //対象枠（欄）

            //音声共通文法設定データグリッドのカラム名を言語ファイルの値で上書き
            xamDataGridCommonGrammar.Columns[0].Header = La.XamDataGridVoice13;                 //音声の値
            xamDataGridCommonGrammar.Columns[1].Header = La.XamDataGridVoice14;                 //例
            xamDataGridCommonGrammar.Columns[2].Header = La.XamDataGridVoice15;                 //備考

            // With both buffers empty, a paste with an empty clipboard shows the no-data message
            // instead of pasting anything.
            CopyAddWords = "";
            CopyAnswerBack = "";
        }

        /// <summary>
        /// Builds all grid data from TopReport and GrammarData. It sets the number-reading radio
        /// buttons, scans every sheet's clusters into the two master lists, copies those into
        /// display lists and binds the three grids. Any exception ends the build silently through
        /// the empty catch and leaves the grids as they were. The finally block always resets the
        /// wait cursor.
        /// </summary>
        private void CreateInitGridData()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                #region 数値の読み上げ設定
                // NumericReadingMode 1 means digit-by-digit reading, and the zero choice matters
                // only in that mode. rbtnReadGrain is checked first on purpose: its Checked
                // handler selects the ぜろ button, so the stored zero choice applied just after it
                // takes effect.
                if (GrammarData.NumericReadingMode == 1)    //「１」を「いちまる」と読む
                {
                    rbtnReadNormal.IsChecked = false;
                    rbtnReadGrain.IsChecked = true;
                    if (GrammarData.ZeroReadingMode == 1)   //「０」を「まる」と読む
                    {
                        rbtnReadZero.IsChecked = false;
                        rbtnReadMaru.IsChecked = true;
                    }
                    else
                    {
                        rbtnReadMaru.IsChecked = false;
                        rbtnReadZero.IsChecked = true;
                    }
                }
                else
                {
                    // Any other mode value falls back to normal reading. rbtnReadNormal_Checked
                    // then clears and disables both zero choices.
                    rbtnReadGrain.IsChecked = false;
                    rbtnReadNormal.IsChecked = true;
                }
                #endregion

                #region グリットデータ作成
                // Both master lists are rebuilt from scratch on each call, so nothing from an
                // earlier build carries over.
                MoveClusterList.Clear();
                SelectItemList.Clear();
                // Walks every cluster on every sheet. Only the voice-enabled types named in the
                // condition below get rows, and only choice-type clusters also feed the choice
                // grid.
                for (int sheetIndex = 0; sheetIndex < TopReport.Sheets.Count; sheetIndex++)
                {
                    foreach (LibConMas.ImageDb.BlankCluster bCluster in TopReport.Sheets[sheetIndex].Clusters)
                    {
                        if ((bCluster.ClusterType == ClusterType.Numeric) || (bCluster.ClusterType == ClusterType.InputNumeric) || (bCluster.ClusterType == ClusterType.NumberHours)
                            || (bCluster.ClusterType == ClusterType.Date) || (bCluster.ClusterType == ClusterType.CalendarDate) || (bCluster.ClusterType == ClusterType.Time)
                            || (bCluster.ClusterType == ClusterType.Check) || (bCluster.ClusterType == ClusterType.MultipleChoiceNumber) || (bCluster.ClusterType == ClusterType.Select)
                            || (bCluster.ClusterType == ClusterType.MultiSelect) || (bCluster.ClusterType == ClusterType.KeyboardText))
                        {
                            //音声移動枠名称設定データグリッドのデータ
                            GrammarMoveClusterListValue data = new GrammarMoveClusterListValue();
                            // Cluster SheetNo is zero-based and rows store it one-based, so the
                            // first sheet becomes 1. Every later match against MoveClusterWords
                            // and against search input uses this one-based value.
                            data.SheetNo = bCluster.SheetNo + 1;
                            data.ClusterId = bCluster.Index;
                            data.ListDisplay = bCluster.ListDisplay;
                            data.ClusterName = bCluster.Name;
                            data.ClusterType = ClusterTypeToName(bCluster.ClusterType);
                            // Only numeric-type clusters carry a suffix, read from the Suffix key
                            // of the input parameter text, and the first match ends the scan.
                            // Other types get an empty suffix. If a numeric cluster has no Suffix
                            // key, the row keeps whatever value a new row object starts with.
                            if ((bCluster.ClusterType == ClusterType.Numeric) || (bCluster.ClusterType == ClusterType.InputNumeric) || (bCluster.ClusterType == ClusterType.NumberHours))
                            {
                                foreach (KeyValuePair<string, string> pair in ParseParameterText(bCluster.InputParameter))
                                {
                                    if (pair.Key == "Suffix")
                                    {
                                        data.Suffix = pair.Value;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                data.Suffix = "";
                            }
                            // A field row is added only when GrammarData already holds a
                            // MoveClusterWords entry with the same one-based sheet and index.
                            // Clusters without such an entry get no row, and when several entries
                            // match, the first one wins.
                            foreach (MoveClusterWords mWord in GrammarData.MoveClusterWords)
                            {
                                if (((bCluster.SheetNo + 1) == mWord.SheetNo) && (bCluster.Index == mWord.ClusterId))
                                {
                                    string words = "";
                                    foreach (string addWord in mWord.AddWords)
                                    {
                                        // Joins the saved word list with commas, so [あか, あお]
                                        // becomes あか,あお. An empty list gives an empty string.
                                        if (words == "")
                                        {
                                            words = addWord;
                                        }
                                        else
                                        {
                                            words = words + "," + addWord;
                                        }
                                    }
                                    data.AddWords = words;
                                    data.AnswerBack = mWord.AnswerBack;
                                    // inputAnswerBack is stored as an int, and only 1 maps to
                                    // true.
                                    if (mWord.inputAnswerBack == 1)
                                    {
                                        data.InputAnswerBack = true;
                                    }
                                    else
                                    {
                                        data.InputAnswerBack = false;
                                    }
                                    // The suffix flag is carried through unchanged; this dialog
                                    // never edits it, but ReflectChangeData writes it back.
                                    data.InputAnswerBackSuffix = mWord.inputAnswerBackSuffix;
                                    MoveClusterList.Add(data);
                                    break;
                                }
                            }

                            //音声選択項目名称設定データグリッドのデータ
                            if ((bCluster.ClusterType == ClusterType.Select) || (bCluster.ClusterType == ClusterType.MultiSelect) || (bCluster.ClusterType == ClusterType.MultipleChoiceNumber))
                            {
                                List<string> itemList = new List<string>();
                                List<string> labelList = new List<string>();
                                // Items and Labels are comma lists in which a doubled comma stands
                                // for a literal comma. For example, A,,B,C, yields A,B and C: the
                                // pair is unescaped, a single comma ends an entry, and a comma in
                                // last position just ends the scan without adding an empty entry.
                                foreach (KeyValuePair<string, string> pair in ParseParameterText(bCluster.InputParameter))
                                {
                                    if (pair.Key == "Items")
                                    {
                                        StringBuilder buf = new StringBuilder();
                                        string text = pair.Value;
                                        for (int i = 0; i < text.Length; ++i)
                                        {
                                            char c = text[i];
                                            if (c == ',')
                                            {
                                                if (i == text.Length - 1)
                                                {
                                                    break;
                                                }
                                                else if (text[i + 1] == ',')
                                                {
                                                    buf.Append(',');
                                                    ++i;
                                                }
                                                else
                                                {
                                                    itemList.Add(buf.ToString());
                                                    buf.Clear();
                                                }
                                            }
                                            else
                                            {
                                                buf.Append(c);
                                            }
                                        }

                                        if (0 < buf.Length)
                                        {
                                            itemList.Add(buf.ToString());
                                        }
                                    }
                                    else if (pair.Key == "Labels")
                                    {
                                        // Same unescaping as for Items, applied to Labels.
                                        StringBuilder buf = new StringBuilder();
                                        string text = pair.Value;
                                        for (int i = 0; i < text.Length; ++i)
                                        {
                                            char c = text[i];
                                            if (c == ',')
                                            {
                                                if (i == text.Length - 1)
                                                {
                                                    break;
                                                }
                                                else if (text[i + 1] == ',')
                                                {
                                                    buf.Append(',');
                                                    ++i;
                                                }
                                                else
                                                {
                                                    labelList.Add(buf.ToString());
                                                    buf.Clear();
                                                }
                                            }
                                            else
                                            {
                                                buf.Append(c);
                                            }
                                        }
                                        if (0 < buf.Length)
                                        {
                                            labelList.Add(buf.ToString());
                                        }
                                    }
                                }

                                // Items and Labels are paired by position. An item beyond the
                                // end of a shorter Labels list is its own label, as on the server.
                                while (labelList.Count < itemList.Count)
                                {
                                    labelList.Add(itemList[labelList.Count]);
                                }
                                for (int i1 = 0; i1 < itemList.Count; i1++)
                                {
                                    //処理済のデータか否かを確認
                                    bool exs = false;
                                    // Rows are keyed by the Item and Label pair, not by cluster,
                                    // so a pair already seen on another cluster gets this cluster
                                    // appended instead of a new row. For example, item 1 with
                                    // label OK on sheet 1 field A and on sheet 2 field B gives one
                                    // row whose DisplayClusterName is 1:A, 2:B.
                                    foreach (GrammarSelectItemListValue sData in SelectItemList)
                                    {
                                        if (sData.Item == itemList[i1] && sData.Label == labelList[i1])
                                        {
                                            //処理済なら帳票名を追加
                                            exs = true;
                                            sData.Item = itemList[i1];
                                            sData.Label = labelList[i1];
                                            sData.DisplayClusterName += ", " + (bCluster.SheetNo + 1) + ":" + bCluster.Name;
                                            sData.ClusterName.Add(bCluster.Name);
                                            sData.SheetNo.Add(bCluster.SheetNo + 1);
                                            sData.ClusterId.Add(bCluster.Index);
                                            break;
                                        }
                                    }
                                    if (exs == false)
                                    {
                                        //処理前なら処理
                                        GrammarSelectItemListValue sData = new GrammarSelectItemListValue();
                                        // Saved words are looked up by the same Item and Label
                                        // pair. Without a saved entry, AddWords and AnswerBack
                                        // keep the initial values of the new row object.
                                        foreach (SelectItemWords sWord in GrammarData.SelectItemWords)
                                        {
                                            if ((sWord.Item == itemList[i1]) && (sWord.Label == labelList[i1]))
                                            {
                                                string wordList = "";
                                                foreach (string w in sWord.AddWords)
                                                {
                                                    if (wordList == "")
                                                    {
                                                        wordList = w;
                                                    }
                                                    else
                                                    {
                                                        wordList = wordList + "," + w;
                                                    }
                                                }
                                                sData.AddWords = wordList;
                                                sData.AnswerBack = sWord.AnswerBack;
                                                break;
                                            }
                                        }
                                        // ClusterName, SheetNo and ClusterId are parallel lists:
                                        // the entries at one index describe the same cluster. The
                                        // search, check and duplicate code all rely on that
                                        // alignment, so the three lists must always be added to
                                        // together.
                                        sData.DisplayClusterName = (bCluster.SheetNo + 1) + ":" + bCluster.Name;
                                        sData.ClusterName.Add(bCluster.Name);
                                        sData.SheetNo.Add(bCluster.SheetNo + 1);
                                        sData.ClusterId.Add(bCluster.Index);
                                        sData.Item = itemList[i1];
                                        sData.Label = labelList[i1];
                                        SelectItemList.Add(sData);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
                // Display rows are separate objects copied field by field, so grid edits do not
                // reach MoveClusterList until ReflectMoveClusterListData copies them back.
                DisplayMoveClusterList.Clear();
                foreach (GrammarMoveClusterListValue data in MoveClusterList)
                {
                    GrammarMoveClusterListValue displayData = new GrammarMoveClusterListValue();
                    displayData.SheetNo = data.SheetNo;
                    displayData.ClusterId = data.ClusterId;
                    displayData.ListDisplay = data.ListDisplay;
                    displayData.ClusterName = data.ClusterName;
                    displayData.ClusterType = data.ClusterType;
                    displayData.AddWords = data.AddWords;
                    displayData.AnswerBack = data.AnswerBack;
                    displayData.Suffix = data.Suffix;
                    displayData.InputAnswerBack = data.InputAnswerBack;
                    displayData.InputAnswerBackSuffix = data.InputAnswerBackSuffix;
                    displayData.IsError = data.IsError;
                    displayData.IsMoveClusterError = data.IsMoveClusterError;
                    displayData.IsSelectItemError = data.IsSelectItemError;
                    displayData.IsCommonGrammarError = data.IsCommonGrammarError;
                    DisplayMoveClusterList.Add(displayData);
                }
                // With no field rows, the dialog shows an error and returns before any grid is
                // bound, so the choice and common grids stay empty too. The finally block still
                // restores the cursor, and the window stays open.
                if (DisplayMoveClusterList.Count == 0)
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage2), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                DisplaySelectItemList.Clear();
                foreach (GrammarSelectItemListValue data in SelectItemList)
                {
                    GrammarSelectItemListValue displayData = new GrammarSelectItemListValue();
                    displayData.Item = data.Item;
                    displayData.Label = data.Label;
                    displayData.AddWords = data.AddWords;
                    displayData.AnswerBack = data.AnswerBack;
                    // Unlike the field rows, the three cluster lists are assigned by reference, so
                    // display rows and master rows share the same List objects.
                    displayData.ClusterName = data.ClusterName;
                    displayData.SheetNo = data.SheetNo;
                    displayData.ClusterId = data.ClusterId;
                    displayData.DisplayClusterName = data.DisplayClusterName;
                    DisplaySelectItemList.Add(displayData);
                }
                // Common rows are appended as the same objects the caller passed in, so error
                // flags set on them later are also visible through CommonGrammarData.
                if (CommonGrammarData.Count() > 0)
                {
                    foreach (GrammarCommonListValue data in CommonGrammarData)
                    {
                        CommonGrammarList.Add(data);
                    }
                }

                #region グリッド表示
                // Each grid gets a new ObservableCollection holding the same row objects. Cell
                // edits therefore change the display rows, but adding to or removing from a
                // display list does not change the bound collection, which is why every refresh in
                // this class rebinds ItemsSource.
                xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
                xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
                xamDataGridCommonGrammar.ItemsSource = new ObservableCollection<GrammarCommonListValue>(CommonGrammarList);
                #endregion
            }
            catch
            {

            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #region ウィンドウロード
        /// <summary>
        /// Language strings must be applied before the grids are built, because ClusterTypeToName
        /// reads clusterNames, which ReflectLanguage creates.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ReflectLanguage();
            InitWiondow();
        }
        #endregion

        /// <summary>
        /// Applies localized text to the controls and fills clusterNames. The type-search combo
        /// items get the same strings as clusterNames, so a chosen item's text equals the
        /// ClusterType text of the rows it should match.
        /// </summary>
        public void ReflectLanguage()
        {
            #region 枠（欄）名称特殊文法
            clusterNames = new ClusterTypeName();
            clusterNames.KeyboardText = La.ItemKeyboardText;
            clusterNames.Handwriting = La.ItemHandwriting;
            clusterNames.FixedText = La.ItemFixedText;
            clusterNames.FreeText = La.ItemFreeText;
            clusterNames.FreeDraw = La.ItemFreeDraw;
            clusterNames.Numeric = La.ItemNumeric;
            clusterNames.InputNumeric = La.ItemInputNumeric;
            clusterNames.NumberHours = La.ItemNumberHours;
            clusterNames.Calculate = La.ItemCalculate;
            clusterNames.TimeCalculate = La.ItemTimeCalculate;
            clusterNames.Date = La.ItemDate;
            clusterNames.CalendarDate = La.ItemCalendarDate;
            clusterNames.Time = La.ItemTime;
            clusterNames.TimeCalculate = La.ItemTimeCalculate;
            clusterNames.Check = La.ItemCheck;
            clusterNames.MultipleChoiceNumber = La.ItemMultipleChoiceNumber;
            clusterNames.MCNCalculate = La.ItemMCNCalculate;
            clusterNames.Select = La.ItemSelect;
            clusterNames.MultiSelect = La.ItemMultiSelect;
            clusterNames.Image = La.ItemImage;
            clusterNames.Create = La.ItemCreate;
            clusterNames.Inspect = La.ItemInspect;
            clusterNames.Approve = La.ItemApprove;
            clusterNames.Registration = La.ItemRegistration;
            clusterNames.RegistrationDate = La.ItemRegistrationDate;
            clusterNames.LatestUpdate = La.ItemLatestUpdate;
            clusterNames.LatestUpdateDate = La.ItemLatestUpdateDate;
            clusterNames.QRCode = La.ItemQRCode;
            clusterNames.CodeReader = La.ItemCodeReader;
            clusterNames.Gps = La.ItemGps;
            clusterNames.SelectMaster = La.ItemSelectMaster;
            clusterNames.Action = La.ItemAction;
            clusterNames.LoginUser = La.ItemLoginUser;
            #endregion
            #region タイトル
            tabItemMoveClusterWordsSetting.Header = La.TabItemMoveClusterWordsSetting;
            tabItemSelectItemWordsSetting.Header = La.TabItemSelectItemWordsSetting;
            tabItemCommonGrammarSetting.Header = La.TabItemCommonGrammarSetting;
            #endregion
            #region 説明
            lblSearchSelectItem.Content = La.LblSearchSelectItem;
            btnSearchMoveCluster.Content = La.BtnSearchMoveCluster;
            btnSearchClearMoveCluster.Content = La.BtnSearchClearMoveCluster;
            btnSearchCheck.Content = La.BtnSearchCheck;
            btnCreateAnswerBack.Content = La.BtnCreateAnswerBack;
            btnClearGrammar.Content = La.BtnClearGrammar;
            cbxInputAnswerBackAllCheck.Content = La.CbxInputAnswerBackAllCheck;
            #endregion
            #region メニュー追加
            menuItemAddWordsPaste.Header = La.MenuItemPasteAll;
            menuItemAddWordsCopy.Header = La.MenuItemAddWordsCopy;
            menuItemAnswerBackCopy.Header = La.MenuItemAnswerBackCopy;
            menuItemAddWordsOverwritePaste.Header = La.MenuItemAddWordsOverwritePaste;
            menuItemAddWordsPostscriptPaste.Header = La.MenuItemAddWordsPostscriptPaste;
            menuItemAnswerBackOverwritePaste.Header = La.MenuItemAnswerBackOverwritePaste;
            #endregion
            #region 音声移動枠名称設定
            lblSheetNoMoveCluster.Content = La.XamDataGridVoice2;
            lblClusterIndexMoveCluster.Content = La.XamDataGridVoice3;
            lblClusterNameMoveCluster.Content = La.XamDataGridVoice5;
            lblClusterTypeMoveClusters.Content = La.XamDataGridVoice4;
            lblAddWordMoveClusters.Content = La.LblAddWordMoveClusters;
            lblAnswerBackMoveCluster.Content = La.XamDataGridVoice10;
            #endregion
            #region 選択項目文法設定
            lblSheetNoSelectItem.Content = La.XamDataGridVoice2;
            lblClusterIndexSelectItem.Content = La.XamDataGridVoice3;
            lblClusterNameSelectItem.Content = La.XamDataGridVoice5;
            lblSelectItem.Content = La.XamDataGridVoice6;
            lblSelectLabel.Content = La.XamDataGridVoice7;
            lblAddWordSelectItem.Content = La.LblAddWordMoveClusters;
            lblAnswerBackSelectItem.Content = La.XamDataGridVoice10;
            btnSearchSelectItem.Content = La.BtnSearchMoveCluster;
            btnSearchClearSelectItem.Content = La.BtnSearchClearMoveCluster;
            btnSaveSelectItemWords.Content = La.BtnSearchMoveCluster;
            #endregion
            #region ボタン
            btnSaveMoveClusterWords.Content = La.BtnSaveMoveClusterWords;
            btnCloseMoveClusterWords.Content = La.BtnCloseMoveClusterWords;
            btnSaveSelectItemWords.Content = La.BtnSaveMoveClusterWords;
            btnCloseSelectItemWords.Content = La.BtnCloseMoveClusterWords;
            #endregion
            lblAddWordMoveClusters.Content = La.LblAddWordMoveClusters;
            lblReadOnlyCommonGrammarMessage.Content = La.LblReadOnlyCommonGrammarMessage;
            itemNumeric.Content = La.ItemNumeric;
            itemInputNumeric.Content = La.ItemInputNumeric;
            itemNumberHours.Content = La.ItemNumberHours;
            itemDate.Content = La.ItemDate;
            itemCalendarDate.Content = La.ItemCalendarDate;
            itemTime.Content = La.ItemTime;
            itemCheck.Content = La.ItemCheck;
            itemMultipleChoiceNumber.Content = La.ItemMultipleChoiceNumber;
            itemSelect.Content = La.ItemSelect;
            itemMultiSelect.Content = La.ItemMultiSelect;
        }

        /// <summary>
        /// The only caller of CreateInitGridData, so the grids are built once per load.
        /// </summary>
        private void InitWiondow()
        {
            CreateInitGridData();
        }

        #region 保存（音声移動枠名称・追加単語群・補正語・補足語）
        /// <summary>
        /// Save flow shared by all three save buttons. CheckData stops at the first non-hiragana
        /// word, then a duplicate check runs over both grids and the common grammar. If duplicates
        /// exist and the user answers No, the dialog stays open in live-check mode with the
        /// clashing rows in pink. Answering Yes saves anyway, and ReflectChangeData then writes the
        /// lists into GrammarData.
        /// </summary>
        private void btnSaveMoveClusterWords_Click(object sender, RoutedEventArgs e)
        {
            if(CheckData() == false)
            {
                return;
            }
            // 単語重複確認
            if (CheckDuplicationAddWords(0) == false)
            {
                // No keeps the dialog open and switches to live re-checking so the user can fix
                // the pink rows. Yes falls through and saves with the duplicates in place.
                if (MessageBox.YesNo(La.VoiceSettingMessage14).No == true)
                {
                    DuplicationMode = 1;
                    return;
                }
            }
            ReflectChangeData();
            // Setting DialogResult to true ends a modal ShowDialog with true. Clear 0 marks this
            // as a save, as opposed to the reset in btnClearGrammar_Click, which sets 1.
            this.DialogResult = true;
            GrammarData.Clear = 0;
            Close();
        }
        #endregion

        #region 保存（音声選択項目名称・追加単語群・補正語・補足語）
        /// <summary>
        /// Same flow as btnSaveMoveClusterWords_Click. Both tabs' data are checked and saved,
        /// whichever tab's button is pressed.
        /// </summary>
        private void btnSaveSelectItemWords_Click(object sender, RoutedEventArgs e)
        {
            if (CheckData() == false)
            {
                return;
            }
            // 単語重複確認
            if (CheckDuplicationAddWords(0) == false)
            {
                if (MessageBox.YesNo(La.VoiceSettingMessage14).No == true)
                {
                    DuplicationMode = 1;
                    return;
                }
            }
            ReflectChangeData();
            this.DialogResult = true;
            GrammarData.Clear = 0;
            Close();
        }
        #endregion

        #region ﾌﾘｶﾞﾅﾃｷｽﾄ確認
        /// <summary>
        /// Returns true when every character passes IsHiragana. An empty word has no characters and
        /// so passes, which lets empty cells, and the empty pieces between doubled commas, through
        /// CheckData.
        /// </summary>
        private bool CheckHIRAGANA(string word)
        {
            string te = word;
            for (int i = 0; i < te.Length; i++)
            {
                if (IsHiragana(te[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts U+3041 to U+309F, the Unicode Hiragana block including its voicing and iteration
        /// marks, plus U+30FC, the prolonged sound mark, and U+30A0. Katakana letters, kanji,
        /// digits, Latin letters and spaces fail. Because &amp;&amp; binds tighter than ||, the
        /// range test forms one term.
        /// </summary>
        public static bool IsHiragana(char c)
        {
            if ('\u3041' <= c && c <= '\u309F' || c == '\u30FC' || c == '\u30A0')
                return true;
            else
                return false;
        }
        #endregion

        #region 音声移動枠名称設定データチェック
        /// <summary>
        /// Checks that every extra word in both master lists is hiragana. Grid edits are pulled
        /// into the master lists first, and the check stops at the first failing row. It shows the
        /// bad word with the row's sheet and index, or its value and label, then lists the row,
        /// selects and scrolls to it, switches to its tab and returns false.
        /// </summary>
        private bool CheckData()
        {
            ReflectMoveClusterListData();
            ReflectSelectItemListData();

            foreach (GrammarMoveClusterListValue data in MoveClusterList)
            {
                // A null AddWords becomes empty so Split works, and an empty string then passes
                // the hiragana test.
                if (data.AddWords == null)
                {
                    data.AddWords = "";
                }
                // Words are comma-separated. For example, あか,アオ fails on アオ because katakana lies
                // outside the accepted range, and the message shows [アオ].
                string[] addWords = data.AddWords.Split(',');
                string text = "";
                foreach (string addWord in addWords)
                {
                    if (CheckHIRAGANA(addWord) == false)
                    {
                        text = La.VoiceSettingMessage4 + "\n\nSheetNo:" + data.SheetNo + ", index:" + data.ClusterId + ",  [" + addWord + "]";
                        break;
                    }
                }
                if (String.IsNullOrEmpty(text) == false)
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(text, La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The search filter is cleared first because the failing row may be hidden by
                    // it. ClearDisplayMoveCluster rebuilds DisplayMoveClusterList from all master
                    // rows, so the lookup below can find the row.
                    ClearDisplayMoveCluster();
                    for (int i = 0; i < DisplayMoveClusterList.Count; i++)
                    {
                        if ((DisplayMoveClusterList[i].SheetNo == data.SheetNo) && (DisplayMoveClusterList[i].ClusterId == data.ClusterId))
                        {
                            // After the clear, the rebound grid holds the same objects as
                            // DisplayMoveClusterList, so the row can be selected by reference.
                            xamDataGridMoveClusterWords.SelectedItems.Clear();
                            xamDataGridMoveClusterWords.SelectedItems.Add(DisplayMoveClusterList[i]);
                            xamDataGridMoveClusterWords.ScrollIntoView(xamDataGridMoveClusterWords.SelectedItem);
                            break;
                        }
                    }
                    xamTabControlWizard.SelectedItem = tabItemMoveClusterWordsSetting;
                    return false;
                }
            }

            #region 音声選択項目名称設定データチェック
            // Choice rows get the same check and are matched back to the display list by Item and
            // Label.
            foreach (GrammarSelectItemListValue data in SelectItemList)
            {
                if (data.AddWords == null)
                {
                    data.AddWords = "";
                }
                string[] addWords = data.AddWords.Split(',');
                string text = "";
                foreach (string addWord in addWords)
                {
                    if (CheckHIRAGANA(addWord) == false)
                    {
                        text = La.VoiceSettingMessage6 + "\n\n値:" + data.Item + ", ラベル:" + data.Label + ",  [" + addWord + "]";
                        break;
                    }
                }
                if (String.IsNullOrEmpty(text) == false)
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(text, La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ClearDisplaySelectItem();
                    for (int i = 0; i < DisplaySelectItemList.Count; i++)
                    {
                        if ((DisplaySelectItemList[i].Item == data.Item) && (DisplaySelectItemList[i].Label == data.Label))
                        {
                            xamDataGridSelectItemWords.SelectedItems.Clear();
                            xamDataGridSelectItemWords.SelectedItems.Add(DisplaySelectItemList[i]);
                            xamDataGridSelectItemWords.ScrollIntoView(xamDataGridSelectItemWords.SelectedItem);
                            break;
                        }
                    }
                    xamTabControlWizard.SelectedItem = tabItemSelectItemWordsSetting;
                    return false;
                }
            }
            #endregion
            return true;
        }
        #endregion

        #region 音声内容を更新
        /// <summary>
        /// Writes both master lists and the reading options into GrammarData. Saved entries are
        /// matched by sheet and index, or by Item and Label, and overwritten; rows with no match
        /// become new entries. Exceptions are swallowed, so a failure partway leaves GrammarData
        /// partly updated.
        /// </summary>
        private void ReflectChangeData()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Pulls the latest grid edits into the master lists before they are copied out.
                ReflectMoveClusterListData();
                ReflectSelectItemListData();

                foreach (GrammarMoveClusterListValue data in MoveClusterList)
                {
                    bool exs = false;
                    foreach (MoveClusterWords mWord in GrammarData.MoveClusterWords)
                    {
                        if ((data.SheetNo == mWord.SheetNo) && (data.ClusterId == mWord.ClusterId))
                        {
                            exs = true;
                            if (data.AddWords == null)
                            {
                                data.AddWords = "";
                            }
                            // Words are split on commas and added in order without repeats, so
                            // あか,あお,あか gives [あか, あお]. An empty cell gives a one-item list holding
                            // an empty string.
                            string[] addWord = data.AddWords.Split(',');
                            // The saved list is replaced, not merged, so words removed in the grid
                            // are also removed from the grammar.
                            mWord.AddWords.Clear();
                            foreach (string word in addWord)
                            {
                                bool exWord = false;
                                foreach (string mword in mWord.AddWords)
                                {
                                    if (mword == word)
                                    {
                                        exWord = true;
                                    }
                                }
                                if (exWord == false)
                                {
                                    mWord.AddWords.Add(word);
                                }
                            }
                            mWord.AnswerBack = data.AnswerBack;
                            if (data.InputAnswerBack == true)
                            {
                                mWord.inputAnswerBack = 1;
                            }
                            else
                            {
                                mWord.inputAnswerBack = 0;
                            }
                            mWord.inputAnswerBackSuffix = data.InputAnswerBackSuffix;
                            break;
                        }
                    }
                    // Builds a new entry from the row when no saved entry has its sheet and index;
                    // words are de-duplicated in the same way.
                    if (exs == false)
                    {
                        if (data.AddWords == null)
                        {
                            data.AddWords = "";
                        }
                        string[] addWord = data.AddWords.Split(',');
                        MoveClusterWords mWord = new MoveClusterWords();
                        mWord.AddWords.Clear();
                        foreach (string word in addWord)
                        {
                            bool exWord = false;
                            foreach (string mword in mWord.AddWords)
                            {
                                if (mword == word)
                                {
                                    exWord = true;
                                }
                            }
                            if (exWord == false)
                            {
                                mWord.AddWords.Add(word);
                            }
                        }
                        mWord.AnswerBack = data.AnswerBack;
                        if (data.InputAnswerBack == true)
                        {
                            mWord.inputAnswerBack = 1;
                        }
                        else
                        {
                            mWord.inputAnswerBack = 0;
                        }
                        mWord.inputAnswerBackSuffix = data.InputAnswerBackSuffix;
                        GrammarData.MoveClusterWords.Add(mWord);
                    }
                }

                // Choice items are matched on Item and Label, and the saved entry's AddWords is
                // rebuilt in the same way as for fields.
                foreach (GrammarSelectItemListValue data in SelectItemList)
                {
                    bool exSelect = false;
                    foreach (SelectItemWords sWord in GrammarData.SelectItemWords)
                    {
                        if ((data.Item == sWord.Item) && (data.Label == sWord.Label))
                        {
                            exSelect = true;
                            if (data.AddWords == null)
                            {
                                data.AddWords = "";
                            }
                            string[] addWord = data.AddWords.Split(',');
                            sWord.AddWords.Clear();
                            foreach (string word in addWord)
                            {
                                bool exWord = false;
                                foreach (string mword in sWord.AddWords)
                                {
                                    if (mword == word)
                                    {
                                        exWord = true;
                                    }
                                }
                                if (exWord == false)
                                {
                                    sWord.AddWords.Add(word);
                                }
                            }
                            sWord.AnswerBack = data.AnswerBack;
                            break;
                        }
                    }
                    if (exSelect == false)
                    {
                        if (data.AddWords == null)
                        {
                            data.AddWords = "";
                        }
                        string[] addWord = data.AddWords.Split(',');
                        SelectItemWords sWord = new SelectItemWords();
                        foreach (string word in addWord)
                        {
                            bool exWord = false;
                            foreach (string mword in sWord.AddWords)
                            {
                                if (mword == word)
                                {
                                    exWord = true;
                                }
                            }
                            if (exWord == false)
                            {
                                sWord.AddWords.Add(word);
                            }
                        }
                        sWord.AnswerBack = data.AnswerBack;
                        sWord.Item = data.Item;
                        sWord.Label = data.Label;
                        // A new entry's ItemIndex is one more than the largest existing one,
                        // starting at 0 when there are none. With indexes 0, 1 and 4 already
                        // present, the new entry gets 5.
                        int ind = -1;
                        foreach (SelectItemWords sword in GrammarData.SelectItemWords)
                        {
                            // Scanned before the Add below, so the new entry is never compared
                            // with itself.
                            ind = Math.Max(sword.ItemIndex, ind);
                        }
                        sWord.ItemIndex = ind + 1;
                        GrammarData.SelectItemWords.Add(sWord);
                    }
                }

                #region 数値の読み上げ設定
                // Digit-by-digit mode stores 1 and takes the zero choice from the radio buttons.
                // Normal mode stores 0 for both, whatever the zero buttons held.
                if (rbtnReadGrain.IsChecked == true)    //「１」を「いちまる」と読む
                {
                    GrammarData.NumericReadingMode = 1;
                    if (rbtnReadMaru.IsChecked == true)   //「０」を「まる」と読む
                    {
                        GrammarData.ZeroReadingMode = 1;
                    }
                    else
                    {
                        GrammarData.ZeroReadingMode = 0;
                    }
                }
                else
                {
                    GrammarData.NumericReadingMode = 0;
                    GrammarData.ZeroReadingMode = 0;
                }
                #endregion
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 閉じる
        /// <summary>
        /// The close buttons never call ReflectChangeData, so GrammarData keeps its loaded words.
        /// DialogResult stays unset, which a modal ShowDialog reports as false, and Clear is set to
        /// 0 so no reset request is left behind.
        /// </summary>
        private void btnCloseMoveClusterWords_Click(object sender, RoutedEventArgs e)
        {
            GrammarData.Clear = 0;
            this.Close();
        }

        private void btnCloseSelectItemWords_Click(object sender, RoutedEventArgs e)
        {
            GrammarData.Clear = 0;
            this.Close();
        }

        private void btnCloseCommonGrammars_Click(object sender, RoutedEventArgs e)
        {
            GrammarData.Clear = 0;
            this.Close();
        }
        #endregion

        #region 枠（欄）検索
        /// <summary>
        /// Filters the field grid. It copies master rows, optionally only those on the listed
        /// sheets, chains the remaining filters as LINQ conditions and rebuilds
        /// DisplayMoveClusterList from the result. Invalid sheet or index input shows a message and
        /// leaves the grid unchanged.
        /// </summary>
        private void btnSearchMoveCluster_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                List<GrammarMoveClusterListValue> searchList = new List<GrammarMoveClusterListValue>();
                if (String.IsNullOrEmpty(txtSheetNoMoveCluster.Text) == false)
                {
                    // CreateSearchSheetList accepts lists and ranges such as 1,3-5. A first
                    // element of false means it has already shown an error.
                    List<string> lstSheetNo = CreateSearchSheetList(txtSheetNoMoveCluster.Text);
                    if (lstSheetNo[0] == "false")
                    {
                        return;
                    }
                    foreach (string sheetNo in lstSheetNo)
                    {
                        // Each listed sheet adds its rows in list order, so the input 3,1 shows
                        // sheet 3 rows before sheet 1 rows.
                        foreach (GrammarMoveClusterListValue data in MoveClusterList.Where(p => p.SheetNo == int.Parse(sheetNo)))
                        {
                            GrammarMoveClusterListValue schData = new GrammarMoveClusterListValue();
                            schData.SheetNo = data.SheetNo;
                            schData.ClusterId = data.ClusterId;
                            schData.ListDisplay = data.ListDisplay;
                            schData.ClusterName = data.ClusterName;
                            schData.ClusterType = data.ClusterType;
                            schData.AddWords = data.AddWords;
                            schData.AnswerBack = data.AnswerBack;
                            schData.InputAnswerBack = data.InputAnswerBack;
                            schData.Suffix = data.Suffix;
                            schData.InputAnswerBackSuffix = data.InputAnswerBackSuffix;
                            schData.IsError = data.IsError;
                            schData.IsMoveClusterError = data.IsMoveClusterError;
                            schData.IsSelectItemError = data.IsSelectItemError;
                            schData.IsCommonGrammarError = data.IsCommonGrammarError;
                            searchList.Add(schData);
                        }
                    }
                }
                else
                {
                    foreach (GrammarMoveClusterListValue data in MoveClusterList)
                    {
                        GrammarMoveClusterListValue schData = new GrammarMoveClusterListValue();
                        schData.SheetNo = data.SheetNo;
                        schData.ClusterId = data.ClusterId;
                        schData.ListDisplay = data.ListDisplay;
                        schData.ClusterName = data.ClusterName;
                        schData.ClusterType = data.ClusterType;
                        schData.AddWords = data.AddWords;
                        schData.AnswerBack = data.AnswerBack;
                        schData.InputAnswerBack = data.InputAnswerBack;
                        schData.Suffix = data.Suffix;
                        schData.InputAnswerBackSuffix = data.InputAnswerBackSuffix;
                        schData.IsError = data.IsError;
                        schData.IsMoveClusterError = data.IsMoveClusterError;
                        schData.IsSelectItemError = data.IsSelectItemError;
                        schData.IsCommonGrammarError = data.IsCommonGrammarError;
                        searchList.Add(schData);
                    }
                }
                // The Where clauses are deferred: they run, and read the text boxes, only when the
                // foreach below enumerates flbList.
                IEnumerable<GrammarMoveClusterListValue> flbList = searchList.Select(p => p);
                if (String.IsNullOrEmpty(txtClusterIndexMoveCluster.Text) == false)
                {
                    double linenno;
                    // In practice a whole number is needed: the filter below converts with
                    // int.Parse, and any exception there is swallowed by the empty catch, which
                    // leaves the grid as it was.
                    if (double.TryParse(txtClusterIndexMoveCluster.Text, NumberStyles.Any, null, out linenno) == false)
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage7), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    flbList = flbList.Where(p => p.ClusterId == int.Parse(txtClusterIndexMoveCluster.Text));
                }
                if (String.IsNullOrEmpty(txtClusterNameMoveCluster.Text) == false)
                {
                    // Name, read-back and word filters are case-sensitive substring matches, and a
                    // row must pass every filter that is filled in.
                    flbList = flbList.Where(p => p.ClusterName.Contains(txtClusterNameMoveCluster.Text));
                }
                if (String.IsNullOrEmpty(txtAnswerBackMoveCluster.Text) == false)
                {
                    flbList = flbList.Where(p => p.AnswerBack.Contains(txtAnswerBackMoveCluster.Text));
                }
                if (String.IsNullOrEmpty(txtAddWordsMoveCluster.Text) == false)
                {
                    flbList = flbList.Where(p => p.AddWords.Contains(txtAddWordsMoveCluster.Text));
                }
                // The blank first combo item means no type filter. Any other item's text is
                // compared with the row's localized type name, which works because both come from
                // the same language strings.
                if (String.IsNullOrEmpty(cmbxClusterType.Text) == false)
                {
                    flbList = flbList.Where(p => p.ClusterType == cmbxClusterType.Text);
                }
                DisplayMoveClusterList.Clear();
                foreach (GrammarMoveClusterListValue data in flbList)
                {
                    GrammarMoveClusterListValue displayData = new GrammarMoveClusterListValue();
                    displayData.SheetNo = data.SheetNo;
                    displayData.ClusterId = data.ClusterId;
                    displayData.ListDisplay = data.ListDisplay;
                    displayData.ClusterName = data.ClusterName;
                    displayData.ClusterType = data.ClusterType;
                    displayData.AddWords = data.AddWords;
                    displayData.AnswerBack = data.AnswerBack;
                    displayData.InputAnswerBack = data.InputAnswerBack;
                    displayData.Suffix = data.Suffix;
                    displayData.InputAnswerBackSuffix = data.InputAnswerBackSuffix;
                    displayData.IsError = data.IsError;
                    displayData.IsMoveClusterError = data.IsMoveClusterError;
                    displayData.IsSelectItemError = data.IsSelectItemError;
                    displayData.IsCommonGrammarError = data.IsCommonGrammarError;
                    DisplayMoveClusterList.Add(displayData);
                }
                // Rebinding shows the filtered rows. Master rows are untouched, so clearing the
                // search brings every row back.
                xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 枠（欄）クリア
        private void btnSearchClearMoveCluster_Click(object sender, RoutedEventArgs e)
        {
            ClearDisplayMoveCluster();
        }

        /// <summary>
        /// Empties every search box and shows all master rows again, as fresh display copies
        /// rebound to the grid. CheckData also calls it so that a failing row cannot stay hidden by
        /// a filter.
        /// </summary>
        private void ClearDisplayMoveCluster()
        {
            txtSheetNoMoveCluster.Text = "";
            txtClusterIndexMoveCluster.Text = "";
            txtClusterNameMoveCluster.Text = "";
            cmbxClusterType.Text = "";
            txtAddWordsMoveCluster.Text = "";
            txtAnswerBackMoveCluster.Text = "";
            DisplayMoveClusterList.Clear();
            foreach (GrammarMoveClusterListValue data in MoveClusterList)
            {
                GrammarMoveClusterListValue displayData = new GrammarMoveClusterListValue();
                displayData.SheetNo = data.SheetNo;
                displayData.ClusterId = data.ClusterId;
                displayData.ListDisplay = data.ListDisplay;
                displayData.ClusterName = data.ClusterName;
                displayData.ClusterType = data.ClusterType;
                displayData.AddWords = data.AddWords;
                displayData.AnswerBack = data.AnswerBack;
                displayData.InputAnswerBack = data.InputAnswerBack;
                displayData.Suffix = data.Suffix;
                displayData.InputAnswerBackSuffix = data.InputAnswerBackSuffix;
                displayData.IsError = data.IsError;
                displayData.IsMoveClusterError = data.IsMoveClusterError;
                displayData.IsSelectItemError = data.IsSelectItemError;
                displayData.IsCommonGrammarError = data.IsCommonGrammarError;
                DisplayMoveClusterList.Add(displayData);
            }
            xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
        }
        #endregion

        #region 選択項目検索
        /// <summary>
        /// Filters the choice grid. Sheet, index and cluster-name filters work on each row's
        /// parallel cluster lists and keep only the matching clusters, so a row stays when at least
        /// one of its clusters matches. Item, label, read-back and word filters test the row's own
        /// text. The shown cluster names are then rebuilt from the clusters that survived.
        /// </summary>
        private void btnSearchSelectItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                List<GrammarSelectItemListValue> searchList = new List<GrammarSelectItemListValue>();
                // Starts from deep copies of the master rows, including fresh cluster lists, so
                // narrowing the lists below never changes SelectItemList.
                foreach(GrammarSelectItemListValue line in SelectItemList)
                {
                    GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                    data.Item = line.Item;
                    data.Label = line.Label;
                    data.AddWords = line.AddWords;
                    data.AnswerBack = line.AnswerBack;
                    data.DisplayClusterName = line.DisplayClusterName;
                    data.IsError = line.IsError;
                    data.IsMoveClusterError = line.IsMoveClusterError;
                    data.IsSelectItemError = line.IsSelectItemError;
                    data.IsCommonGrammarError = line.IsCommonGrammarError;
                    foreach (string name in line.ClusterName)
                    {
                        data.ClusterName.Add(name);
                    }
                    foreach (int sNo in line.SheetNo)
                    {
                        data.SheetNo.Add(sNo);
                    }
                    foreach (int cID in line.ClusterId)
                    {
                        data.ClusterId.Add(cID);
                    }
                    searchList.Add(data);
                }

                if (String.IsNullOrEmpty(txtSheetNoSelectItem.Text) == false)
                {
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    List<string> lstSheetNo = CreateSearchSheetList(txtSheetNoSelectItem.Text);
                    // A first element of false means the sheet input was rejected and the message
                    // was already shown; the grid stays as it was.
                    if (lstSheetNo[0] == "false")
                    {
                        return;
                    }
                    foreach (GrammarSelectItemListValue line in searchList)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        bool bFind = false;
                        // Keeps only the cluster entries on listed sheets, adding them index by
                        // index so the three lists stay aligned. For example, clusters on sheets
                        // [1, 2, 3] with the filter 2-3 keep the last two entries.
                        for (int i = 0; i < line.SheetNo.Count(); i++)
                        {
                            foreach (string sheetNo in lstSheetNo)
                            {
                                if (line.SheetNo[i] == int.Parse(sheetNo))
                                {
                                    bFind = true;
                                    data.ClusterName.Add(line.ClusterName[i]);
                                    data.SheetNo.Add(line.SheetNo[i]);
                                    data.ClusterId.Add(line.ClusterId[i]);
                                }
                            }
                        }
                        if (bFind == true)
                        {
                            data.Item = line.Item;
                            data.Label = line.Label;
                            data.AddWords = line.AddWords;
                            data.AnswerBack = line.AnswerBack;
                            data.DisplayClusterName = line.DisplayClusterName;
                            data.IsError = line.IsError;
                            data.IsMoveClusterError = line.IsMoveClusterError;
                            data.IsSelectItemError = line.IsSelectItemError;
                            data.IsCommonGrammarError = line.IsCommonGrammarError;
                            lstNew.Add(data);
                        }
                    }
                    // The kept rows are copied once more, and their cluster lists are passed on by
                    // reference. Those lists were built fresh above, not taken from
                    // SelectItemList.
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }
                // Same numeric-input rule as the field search. A row stays when any of its
                // clusters has this index, and only those clusters are kept.
                if (String.IsNullOrEmpty(txtClusterIndexSelectItem.Text) == false)
                {
                    double linenno;
                    if (double.TryParse(txtClusterIndexSelectItem.Text, NumberStyles.Any, null, out linenno) == false)
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage7), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    foreach (GrammarSelectItemListValue line in searchList)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        bool bFind = false;
                        for (int i = 0; i < line.ClusterId.Count(); i++)
                        {
                            if (line.ClusterId[i] == int.Parse(txtClusterIndexSelectItem.Text))
                            {
                                bFind = true;
                                data.ClusterName.Add(line.ClusterName[i]);
                                data.SheetNo.Add(line.SheetNo[i]);
                                data.ClusterId.Add(line.ClusterId[i]);
                            }
                        }
                        if (bFind == true)
                        {
                            data.Item = line.Item;
                            data.Label = line.Label;
                            data.AddWords = line.AddWords;
                            data.AnswerBack = line.AnswerBack;
                            data.DisplayClusterName = line.DisplayClusterName;
                            data.IsError = line.IsError;
                            data.IsMoveClusterError = line.IsMoveClusterError;
                            data.IsSelectItemError = line.IsSelectItemError;
                            data.IsCommonGrammarError = line.IsCommonGrammarError;
                            lstNew.Add(data);
                        }
                    }
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }
                if (String.IsNullOrEmpty(txtClusterNameSelectItem.Text) == false)
                {
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    foreach (GrammarSelectItemListValue line in searchList)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        bool bFind = false;
                        for (int i = 0; i < line.ClusterName.Count(); i++)
                        {
                            // Cluster names are matched as substrings, and only the clusters whose
                            // names contain the text remain.
                            if (line.ClusterName[i].Contains(txtClusterNameSelectItem.Text))
                            {
                                bFind = true;
                                data.ClusterName.Add(line.ClusterName[i]);
                                data.SheetNo.Add(line.SheetNo[i]);
                                data.ClusterId.Add(line.ClusterId[i]);
                            }
                        }
                        if (bFind == true)
                        {
                            data.Item = line.Item;
                            data.Label = line.Label;
                            data.AddWords = line.AddWords;
                            data.AnswerBack = line.AnswerBack;
                            data.DisplayClusterName = line.DisplayClusterName;
                            data.IsError = line.IsError;
                            data.IsMoveClusterError = line.IsMoveClusterError;
                            data.IsSelectItemError = line.IsSelectItemError;
                            data.IsCommonGrammarError = line.IsCommonGrammarError;
                            lstNew.Add(data);
                        }
                    }
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }
                // The row-level filters from here on keep or drop whole rows without touching
                // their cluster lists.
                if (String.IsNullOrEmpty(txtSelectItem.Text) == false)
                {
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    foreach (GrammarSelectItemListValue data in searchList)
                    {
                        if (data.Item.Contains(txtSelectItem.Text))
                        {
                            lstNew.Add(data);
                        }
                    }
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }
                if (String.IsNullOrEmpty(txtSelectLabel.Text) == false)
                {
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    foreach (GrammarSelectItemListValue data in searchList)
                    {
                        if (data.Label.Contains(txtSelectLabel.Text))
                        {
                            lstNew.Add(data);
                        }
                    }
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }
                if (String.IsNullOrEmpty(txtAnswerBackSelectItem.Text) == false)
                {
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    foreach (GrammarSelectItemListValue data in searchList)
                    {
                        if (data.AnswerBack.Contains(txtAnswerBackSelectItem.Text))
                        {
                            lstNew.Add(data);
                        }
                    }
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }
                if (String.IsNullOrEmpty(txtAddWordsSelectItem.Text) == false)
                {
                    List<GrammarSelectItemListValue> lstNew = new List<GrammarSelectItemListValue>();
                    foreach (GrammarSelectItemListValue data in searchList)
                    {
                        if (data.AddWords.Contains(txtAddWordsSelectItem.Text))
                        {
                            lstNew.Add(data);
                        }
                    }
                    searchList.Clear();
                    foreach (GrammarSelectItemListValue line in lstNew)
                    {
                        GrammarSelectItemListValue data = new GrammarSelectItemListValue();
                        data.Item = line.Item;
                        data.Label = line.Label;
                        data.AddWords = line.AddWords;
                        data.AnswerBack = line.AnswerBack;
                        data.ClusterName = line.ClusterName;
                        data.SheetNo = line.SheetNo;
                        data.ClusterId = line.ClusterId;
                        data.DisplayClusterName = line.DisplayClusterName;
                        data.IsError = line.IsError;
                        data.IsMoveClusterError = line.IsMoveClusterError;
                        data.IsSelectItemError = line.IsSelectItemError;
                        data.IsCommonGrammarError = line.IsCommonGrammarError;
                        searchList.Add(data);
                    }
                }

                DisplaySelectItemList.Clear();
                foreach (GrammarSelectItemListValue data in searchList)
                {
                    GrammarSelectItemListValue displayData = new GrammarSelectItemListValue();
                    displayData.Item = data.Item;
                    displayData.Label = data.Label;
                    displayData.AddWords = data.AddWords;
                    displayData.AnswerBack = data.AnswerBack;
                    displayData.ClusterName = data.ClusterName;
                    displayData.SheetNo = data.SheetNo;
                    displayData.ClusterId = data.ClusterId;
                    displayData.IsError = data.IsError;
                    displayData.IsMoveClusterError = data.IsMoveClusterError;
                    displayData.IsSelectItemError = data.IsSelectItemError;
                    displayData.IsCommonGrammarError = data.IsCommonGrammarError;
                    // DisplayClusterName is rebuilt from the surviving clusters as sheet:name
                    // pairs joined by a comma and a space, for example 1:Temp, 3:Temp. With no
                    // cluster filter this reproduces the original list.
                    string nameSheet = "";
                    for (int i = 0; i < data.ClusterName.Count(); i++)
                    {
                        if (nameSheet == "")
                        {
                            nameSheet = data.SheetNo[i].ToString() + ":" + data.ClusterName[i];
                        }
                        else
                        {
                            nameSheet = nameSheet + ", " + data.SheetNo[i].ToString() + ":" + data.ClusterName[i];
                        }
                    }
                    displayData.DisplayClusterName = nameSheet;
                    DisplaySelectItemList.Add(displayData);
                }
                // The grid gets a new collection of the filtered display rows, and the master rows
                // are left unchanged.
                xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region シート番号リスト作成
        /// <summary>
        /// Turns sheet input into a list of sheet-number strings. Comma-separated parts may be
        /// single numbers or ranges written start-end, where start must be strictly below end.
        /// Duplicates are dropped and the first occurrence is kept, so 1,3-5,3 gives [1, 3, 4, 5].
        /// On any bad part it shows a message and returns a one-element list holding false, which
        /// callers test in element 0.
        /// </summary>
        private List<string> CreateSearchSheetList(string stSheetNo)
        {
            List<string> lstSheetNo = new List<string>();
            // Input with no comma and no dash takes the short path at the bottom.
            if ((stSheetNo.Contains(",") == true) || (stSheetNo.Contains("-") == true))
            {
                string[] exSheetNo = stSheetNo.Split(',');
                foreach (string exNo in exSheetNo)
                {
                    if (exNo.Contains("-") == true)
                    {
                        string[] rSheetNo = exNo.Split('-');
                        // A part such as 1-2-3 splits into three pieces and is rejected.
                        if (rSheetNo.Count() != 2)
                        {
                            Mouse.OverrideCursor = null;
                            System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage8), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            lstSheetNo.Clear();
                            lstSheetNo.Add("false");
                            return lstSheetNo;
                        }
                        try
                        {
                            // Equal ends are rejected too, so 3-3 is an error and must be written
                            // as 3. A parse failure in either end lands in the catch below with
                            // the same message.
                            if (int.Parse(rSheetNo[0]) < int.Parse(rSheetNo[1]))
                            {
                                for (int n = int.Parse(rSheetNo[0]); n <= int.Parse(rSheetNo[1]); n++)
                                {
                                    bool SetSheetNo = false;
                                    foreach (string sheetNo in lstSheetNo)
                                    {
                                        // Duplicates are found by comparing strings, which works
                                        // here because range values are added in their plain
                                        // ToString form.
                                        if (sheetNo == n.ToString())
                                        {
                                            SetSheetNo = true;
                                            break;
                                        }
                                    }
                                    if (SetSheetNo == false)
                                    {
                                        lstSheetNo.Add(n.ToString());
                                    }
                                }
                            }
                            else
                            {
                                Mouse.OverrideCursor = null;
                                System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage8), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                lstSheetNo.Clear();
                                lstSheetNo.Add("false");
                                return lstSheetNo;
                            }
                        }
                        catch
                        {
                            Mouse.OverrideCursor = null;
                            System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage8), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            lstSheetNo.Clear();
                            lstSheetNo.Add("false");
                            return lstSheetNo;
                        }
                    }
                    else
                    {
                        double linenno;
                        // Single parts are checked with double.TryParse and kept exactly as typed;
                        // the callers convert them with int.Parse.
                        if (double.TryParse(exNo, NumberStyles.Any, null, out linenno) == false)
                        {
                            Mouse.OverrideCursor = null;
                            System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage7), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            lstSheetNo.Clear();
                            lstSheetNo.Add("false");
                            return lstSheetNo;
                        }
                        else
                        {
                            bool SetSheetNo = false;
                            foreach (string sheetNo in lstSheetNo)
                            {
                                if (sheetNo == exNo.ToString())
                                {
                                    SetSheetNo = true;
                                    break;
                                }
                            }
                            if (SetSheetNo == false)
                            {
                                lstSheetNo.Add(exNo);
                            }
                        }
                    }
                }
            }
            else
            {
                // A lone value such as 4 is checked in the same way and returned as the only
                // element.
                double linenno;
                if (double.TryParse(stSheetNo, NumberStyles.Any, null, out linenno) == false)
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage7), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    lstSheetNo.Clear();
                    lstSheetNo.Add("false");
                    return lstSheetNo;
                }
                lstSheetNo.Add(stSheetNo);
            }
            return lstSheetNo;
        }
        #endregion

        #region 選択項目クリア
        private void btnSearchClearSelectItem_Click(object sender, RoutedEventArgs e)
        {
            ClearDisplaySelectItem();
        }

        /// <summary>
        /// Same as ClearDisplayMoveCluster, for the choice tab. The display rows share the master
        /// rows' cluster lists and DisplayClusterName.
        /// </summary>
        private void ClearDisplaySelectItem()
        {
            txtSheetNoSelectItem.Text = "";
            txtClusterIndexSelectItem.Text = "";
            txtClusterNameSelectItem.Text = "";
            txtSelectItem.Text = "";
            txtSelectLabel.Text = "";
            txtAddWordsSelectItem.Text = "";
            txtAnswerBackSelectItem.Text = "";
            DisplaySelectItemList.Clear();
            foreach (GrammarSelectItemListValue data in SelectItemList)
            {
                GrammarSelectItemListValue displayData = new GrammarSelectItemListValue();
                displayData.Item = data.Item;
                displayData.Label = data.Label;
                displayData.AddWords = data.AddWords;
                displayData.AnswerBack = data.AnswerBack;
                displayData.ClusterName = data.ClusterName;
                displayData.SheetNo = data.SheetNo;
                displayData.ClusterId = data.ClusterId;
                displayData.DisplayClusterName = data.DisplayClusterName;
                displayData.IsError = data.IsError;
                displayData.IsMoveClusterError = data.IsMoveClusterError;
                displayData.IsSelectItemError = data.IsSelectItemError;
                displayData.IsCommonGrammarError = data.IsCommonGrammarError;
                DisplaySelectItemList.Add(displayData);
            }
            xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
        }
        #endregion

        #region 補足語・検証へ一括入力
        /// <summary>
        /// Sets or clears InputAnswerBack on every shown field row and on its master row. Rows
        /// hidden by the current search are not changed.
        /// </summary>
        private void cbxInputAnswerBackAllCheck_Clicked(object sender, RoutedEventArgs e)
        {
            if (cbxInputAnswerBackAllCheck.IsChecked == true)
            {
                // The master row is updated at once, so the change survives a later search or
                // clear even without a selection change.
                foreach (GrammarMoveClusterListValue data in DisplayMoveClusterList)
                {
                    data.InputAnswerBack = true;
                    foreach (GrammarMoveClusterListValue mData in MoveClusterList)
                    {
                        if ((data.SheetNo == mData.SheetNo) && (data.ClusterId == mData.ClusterId))
                        {
                            mData.InputAnswerBack = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                foreach (GrammarMoveClusterListValue data in DisplayMoveClusterList)
                {
                    data.InputAnswerBack = false;
                    foreach (GrammarMoveClusterListValue mData in MoveClusterList)
                    {
                        if ((data.SheetNo == mData.SheetNo) && (data.ClusterId == mData.ClusterId))
                        {
                            mData.InputAnswerBack = false;
                            break;
                        }
                    }
                }
            }
            // Rebinding redraws the read-only check-box column with the new values.
            xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
        }
        #endregion

        #region 選択された枠（欄）に紐づく選択項目文法を表示
        /// <summary>
        /// Shows the choice items used by the selected field rows, then switches to that tab. A
        /// choice row qualifies when any of its sheet and index pairs equals a selected row's, and
        /// each Item and Label pair is listed only once, even if several selected fields use it.
        /// </summary>
        private void btnSearchCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // At least one field row must be selected; otherwise only an error is shown.
                if (xamDataGridMoveClusterWords.SelectedItems.Count == 0)
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage9), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                DisplaySelectItemList.Clear();
                foreach (object ob in xamDataGridMoveClusterWords.SelectedItems)
                {
                    GrammarMoveClusterListValue data = ob as GrammarMoveClusterListValue;
                    if (data != null)
                    {
                        // The parallel SheetNo and ClusterId lists are read at the same index, so
                        // each pair describes one cluster that uses this item.
                        foreach (GrammarSelectItemListValue sData in SelectItemList)
                        {
                            for (int i = 0; i < sData.SheetNo.Count(); i++)
                            {
                                if ((data.SheetNo == sData.SheetNo[i]) && (data.ClusterId == sData.ClusterId[i]))
                                {
                                    bool exs = false;
                                    foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                    {
                                        if ((disData.Item == sData.Item) && (disData.Label == sData.Label))
                                        {
                                            exs = true;
                                            break;
                                        }
                                    }
                                    if (exs == false)
                                    {
                                        GrammarSelectItemListValue displayData = new GrammarSelectItemListValue();
                                        displayData.Item = sData.Item;
                                        displayData.Label = sData.Label;
                                        displayData.AddWords = sData.AddWords;
                                        displayData.AnswerBack = sData.AnswerBack;
                                        displayData.ClusterName = sData.ClusterName;
                                        displayData.SheetNo = sData.SheetNo;
                                        displayData.ClusterId = sData.ClusterId;
                                        displayData.DisplayClusterName = sData.DisplayClusterName;
                                        displayData.IsError = sData.IsError;
                                        displayData.IsMoveClusterError = sData.IsMoveClusterError;
                                        displayData.IsSelectItemError = sData.IsSelectItemError;
                                        displayData.IsCommonGrammarError = sData.IsCommonGrammarError;
                                        DisplaySelectItemList.Add(displayData);
                                    }
                                }
                            }
                        }
                    }
                }
                // The choice grid now shows only the related items. Clearing the choice search
                // restores the full list.
                xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
                xamTabControlWizard.SelectedItem = tabItemSelectItemWordsSetting;
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 右クリックペーストメニュー

        #region 音声移動枠名称設定
        #region 追加単語群コピー
        /// <summary>
        /// Copies the selected rows' extra words into the internal buffer, one row per line in
        /// selection order. The system clipboard is cleared so the next paste, which prefers
        /// clipboard text, falls back to this buffer.
        /// </summary>
        private void menuItemAddWordsCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                CopyAddWords = "";
                System.Windows.Clipboard.Clear();
                foreach (object ob in xamDataGridMoveClusterWords.SelectedItems)
                {
                    GrammarMoveClusterListValue data = ob as GrammarMoveClusterListValue;
                    if (data != null)
                    {
                        // A row with empty words adds nothing at the start of the buffer, so that
                        // row's line is lost and the later lines shift up by one.
                        if (string.IsNullOrEmpty(CopyAddWords))
                        {
                            CopyAddWords = data.AddWords;
                        }
                        else
                        {
                            CopyAddWords += "\n" + data.AddWords;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 補正語・補足語コピー
        /// <summary>
        /// Same as the word copy, for read-back phrases.
        /// </summary>
        private void menuItemAnswerBackCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                CopyAnswerBack = "";
                System.Windows.Clipboard.Clear();
                foreach (object ob in xamDataGridMoveClusterWords.SelectedItems)
                {
                    GrammarMoveClusterListValue data = ob as GrammarMoveClusterListValue;
                    if (data != null)
                    {
                        if (string.IsNullOrEmpty(CopyAnswerBack))
                        {
                            CopyAnswerBack = data.AnswerBack;
                        }
                        else
                        {
                            CopyAnswerBack += "\n" + data.AnswerBack;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 追加単語群貼付け（上塗りで貼付）
        /// <summary>
        /// Overwrites the extra words of the selected rows. Clipboard text, if any, replaces the
        /// internal buffer, and ConvertToComma turns it into one comma list per non-empty line. A
        /// single line goes to every selected row. Several lines go one per row in SelectedItems
        /// order, stopping at the shorter of the two, so 3 lines on 5 rows fill only the first 3.
        /// </summary>
        private void menuItemAddWordsOverwritePaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (xamDataGridMoveClusterWords.SelectedItems.Count > 0)
                {
                    string copy = System.Windows.Clipboard.GetText();
                    if (String.IsNullOrEmpty(copy) == false)
                    {
                        CopyAddWords = copy;
                    }
                    // When the clipboard is empty, the last internal copy is pasted instead; if
                    // that is empty too, the no-data message is shown.
                    if (String.IsNullOrEmpty(CopyAddWords) == false)
                    {
                        List<string> addWordList = new List<string>();
                        addWordList = ConvertToComma(CopyAddWords);
                        // Matching is by sheet and index against DisplayMoveClusterList, whose
                        // objects are the ones the grid shows, and the grid is rebound afterwards.
                        if (addWordList.Count() == 1)
                        {
                            foreach (object pData in xamDataGridMoveClusterWords.SelectedItems)
                            {
                                GrammarMoveClusterListValue data = pData as GrammarMoveClusterListValue;
                                foreach (GrammarMoveClusterListValue disData in DisplayMoveClusterList)
                                {
                                    if ((data.SheetNo == disData.SheetNo) && (data.ClusterId == disData.ClusterId))
                                    {
                                        disData.AddWords = addWordList[0];
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int count = 0;
                            // count is the smaller of the selected-row count and the line count,
                            // so extra lines or extra rows are ignored.
                            if (xamDataGridMoveClusterWords.SelectedItems.Count > addWordList.Count())
                            {
                                count = addWordList.Count();
                            }
                            else
                            {
                                count = xamDataGridMoveClusterWords.SelectedItems.Count;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                GrammarMoveClusterListValue data = xamDataGridMoveClusterWords.SelectedItems[i] as GrammarMoveClusterListValue;
                                foreach (GrammarMoveClusterListValue disData in DisplayMoveClusterList)
                                {
                                    if ((data.SheetNo == disData.SheetNo) && (data.ClusterId == disData.ClusterId))
                                    {
                                        disData.AddWords = addWordList[i];
                                        break;
                                    }
                                }
                            }
                        }
                        xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage10), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    #region 検証
                    // In live-check mode the pasted words are checked at once. The check first
                    // copies the grid's values into the master rows.
                    if (DuplicationMode == 1)
                    {
                        CheckDuplicationAddWords(1);
                    }
                    #endregion
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 追加単語群貼付け（後方へ追加で貼付）
        /// <summary>
        /// Like the overwrite paste, but appends to the existing words: each pasted word not
        /// already in the row is added at the end. For example, existing あか,あお plus pasted あお,きいろ
        /// gives あか,あお,きいろ. A row with no words simply takes the pasted line.
        /// </summary>
        private void menuItemAddWordsPostscriptPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (xamDataGridMoveClusterWords.SelectedItems.Count > 0)
                {
                    string copy = System.Windows.Clipboard.GetText();
                    if (String.IsNullOrEmpty(copy) == false)
                    {
                        CopyAddWords = copy;
                    }
                    if (String.IsNullOrEmpty(CopyAddWords) == false)
                    {
                        List<string> addWordList = new List<string>();
                        addWordList = ConvertToComma(CopyAddWords);
                        // One line goes to every selected row; several lines go one per row, as in
                        // the overwrite paste.
                        if (addWordList.Count() == 1)
                        {
                            foreach (object pData in xamDataGridMoveClusterWords.SelectedItems)
                            {
                                GrammarMoveClusterListValue data = pData as GrammarMoveClusterListValue;
                                foreach (GrammarMoveClusterListValue disData in DisplayMoveClusterList)
                                {
                                    if ((data.SheetNo == disData.SheetNo) && (data.ClusterId == disData.ClusterId))
                                    {
                                        if (string.IsNullOrEmpty(disData.AddWords))
                                        {
                                            disData.AddWords = addWordList[0];
                                        }
                                        else
                                        {
                                            // Existing words are split once, before the loop, so
                                            // pasted words are compared only with the row's
                                            // original words. ConvertToComma has already removed
                                            // repeats within a pasted line.
                                            string[] clipWords = addWordList[0].Split(',');
                                            string[] addWords = disData.AddWords.Split(',');
                                            foreach (string cWord in clipWords)
                                            {
                                                bool exWord = false;
                                                foreach (string aWord in addWords)
                                                {
                                                    if (aWord == cWord)
                                                    {
                                                        exWord = true;
                                                        break;
                                                    }
                                                }
                                                if (exWord == false)
                                                {
                                                    disData.AddWords += "," + cWord;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int count = 0;
                            if (xamDataGridMoveClusterWords.SelectedItems.Count > addWordList.Count())
                            {
                                count = addWordList.Count();
                            }
                            else
                            {
                                count = xamDataGridMoveClusterWords.SelectedItems.Count;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                GrammarMoveClusterListValue data = xamDataGridMoveClusterWords.SelectedItems[i] as GrammarMoveClusterListValue;
                                foreach (GrammarMoveClusterListValue disData in DisplayMoveClusterList)
                                {
                                    if ((data.SheetNo == disData.SheetNo) && (data.ClusterId == disData.ClusterId))
                                    {
                                        if (string.IsNullOrEmpty(disData.AddWords))
                                        {
                                            disData.AddWords = addWordList[i];
                                        }
                                        else
                                        {
                                            string[] clipWords = addWordList[i].Split(',');
                                            string[] addWords = disData.AddWords.Split(',');
                                            foreach (string cWord in clipWords)
                                            {
                                                bool exWord = false;
                                                foreach (string aWord in addWords)
                                                {
                                                    if (aWord == cWord)
                                                    {
                                                        exWord = true;
                                                        break;
                                                    }
                                                }
                                                if (exWord == false)
                                                {
                                                    disData.AddWords += "," + cWord;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage10), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 補正語・補足語貼付け（上塗りで貼付）
        /// <summary>
        /// Overwrites the read-back phrases of the selected rows, following the same rules as the
        /// word paste: one line goes to every row, several lines go one per row. A read-back line
        /// may not contain a comma, and because ConvertToComma turns tabs into commas, a line
        /// copied from several spreadsheet cells is rejected as well.
        /// </summary>
        private void menuItemAnswerBackOverwritePaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (xamDataGridMoveClusterWords.SelectedItems.Count > 0)
                {
                    string copy = System.Windows.Clipboard.GetText();
                    if (String.IsNullOrEmpty(copy) == false)
                    {
                        CopyAnswerBack = copy;
                    }
                    if (String.IsNullOrEmpty(CopyAnswerBack) == false)
                    {
                        List<string> answerBackList = new List<string>();
                        answerBackList = ConvertToComma(CopyAnswerBack);
                        // ConvertToComma also drops repeated comma pieces, but any line that still
                        // holds a comma is refused below.
                        if (answerBackList.Count() == 1)
                        {
                            // The single line is checked before any row is changed, so a rejected
                            // paste leaves every row as it was.
                            if (answerBackList[0].Contains(",") == true)
                            {
                                Mouse.OverrideCursor = null;
                                System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage12), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            foreach (object pData in xamDataGridMoveClusterWords.SelectedItems)
                            {
                                GrammarMoveClusterListValue data = pData as GrammarMoveClusterListValue;
                                foreach (GrammarMoveClusterListValue disData in DisplayMoveClusterList)
                                {
                                    if ((data.SheetNo == disData.SheetNo) && (data.ClusterId == disData.ClusterId))
                                    {
                                        disData.AnswerBack = answerBackList[0];
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int count = 0;
                            if (xamDataGridMoveClusterWords.SelectedItems.Count > answerBackList.Count())
                            {
                                count = answerBackList.Count();
                            }
                            else
                            {
                                count = xamDataGridMoveClusterWords.SelectedItems.Count;
                            }
                            // Lines are checked as they are applied. With a comma in the third
                            // line, the first two rows are already changed in
                            // DisplayMoveClusterList when the error returns, though the grid has
                            // not been rebound.
                            for (int i = 0; i < count; i++)
                            {
                                if (answerBackList[i].Contains(",") == true)
                                {
                                    Mouse.OverrideCursor = null;
                                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage12), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                GrammarMoveClusterListValue data = xamDataGridMoveClusterWords.SelectedItems[i] as GrammarMoveClusterListValue;
                                foreach (GrammarMoveClusterListValue disData in DisplayMoveClusterList)
                                {
                                    if ((data.SheetNo == disData.SheetNo) && (data.ClusterId == disData.ClusterId))
                                    {
                                        disData.AnswerBack = answerBackList[i];
                                        break;
                                    }
                                }
                            }
                        }
                        xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage10), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion
        #endregion

        #region 音声選択項目名称設定
        #region 追加単語群コピー
        /// <summary>
        /// Copies the selected choice rows' words into the shared CopyAddWords buffer, one row per
        /// line, and clears the system clipboard so that a paste falls back to this buffer.
        /// </summary>
        private void menuItemSelectItemAddWordsCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                CopyAddWords = "";
                System.Windows.Clipboard.Clear();
                foreach (object ob in xamDataGridSelectItemWords.SelectedItems)
                {
                    GrammarSelectItemListValue data = ob as GrammarSelectItemListValue;
                    if (data != null)
                    {
                        if (string.IsNullOrEmpty(CopyAddWords))
                        {
                            CopyAddWords = data.AddWords;
                        }
                        else
                        {
                            CopyAddWords += "\n" + data.AddWords;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 補正語・補足語コピー
        /// <summary>
        /// Fills the shared CopyAnswerBack buffer from the selected choice rows, one row per line.
        /// </summary>
        private void menuItemSelectItemAnswerBackCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                CopyAnswerBack = "";
                System.Windows.Clipboard.Clear();
                foreach (object ob in xamDataGridSelectItemWords.SelectedItems)
                {
                    GrammarSelectItemListValue data = ob as GrammarSelectItemListValue;
                    if (data != null)
                    {
                        if (string.IsNullOrEmpty(CopyAnswerBack))
                        {
                            CopyAnswerBack = data.AnswerBack;
                        }
                        else
                        {
                            CopyAnswerBack += "\n" + data.AnswerBack;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 追加単語群貼付け（上塗りで貼付）
        /// <summary>
        /// Choice-grid overwrite paste. The line rules are the same as in the field version, and
        /// rows are matched by Item and Label.
        /// </summary>
        private void menuItemSelectItemAddWordsOverwritePaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (xamDataGridSelectItemWords.SelectedItems.Count > 0)
                {
                    // Clipboard text takes priority over the internal buffer, as on the field tab.
                    string copy = System.Windows.Clipboard.GetText();
                    if (String.IsNullOrEmpty(copy) == false)
                    {
                        CopyAddWords = copy;
                    }
                    if (String.IsNullOrEmpty(CopyAddWords) == false)
                    {
                        List<string> addWordList = new List<string>();
                        addWordList = ConvertToComma(CopyAddWords);
                        if (addWordList.Count() == 1)
                        {
                            foreach (object pData in xamDataGridSelectItemWords.SelectedItems)
                            {
                                GrammarSelectItemListValue data = pData as GrammarSelectItemListValue;
                                foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                {
                                    if ((data.Item == disData.Item) && (data.Label == disData.Label))
                                    {
                                        disData.AddWords = addWordList[0];
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int count = 0;
                            if (xamDataGridSelectItemWords.SelectedItems.Count > addWordList.Count())
                            {
                                count = addWordList.Count();
                            }
                            else
                            {
                                count = xamDataGridSelectItemWords.SelectedItems.Count;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                GrammarSelectItemListValue data = xamDataGridSelectItemWords.SelectedItems[i] as GrammarSelectItemListValue;
                                foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                {
                                    if ((data.Item == disData.Item) && (data.Label == disData.Label))
                                    {
                                        disData.AddWords = addWordList[i];
                                        break;
                                    }
                                }
                            }
                        }
                        xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage10), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 追加単語群貼付け（後方へ追加で貼付）
        /// <summary>
        /// Choice-grid append paste. New words are merged after existing ones, as in the field
        /// version.
        /// </summary>
        private void menuItemSelectItemAddWordsPostscriptPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (xamDataGridSelectItemWords.SelectedItems.Count > 0)
                {
                    string copy = System.Windows.Clipboard.GetText();
                    if (String.IsNullOrEmpty(copy) == false)
                    {
                        CopyAddWords = copy;
                    }
                    if (String.IsNullOrEmpty(CopyAddWords) == false)
                    {
                        List<string> addWordList = new List<string>();
                        addWordList = ConvertToComma(CopyAddWords);
                        if (addWordList.Count() == 1)
                        {
                            foreach (object pData in xamDataGridSelectItemWords.SelectedItems)
                            {
                                GrammarSelectItemListValue data = pData as GrammarSelectItemListValue;
                                foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                {
                                    if ((data.Item == disData.Item) && (data.Label == disData.Label))
                                    {
                                        if (string.IsNullOrEmpty(disData.AddWords))
                                        {
                                            disData.AddWords = addWordList[0];
                                        }
                                        else
                                        {
                                            string[] clipWords = addWordList[0].Split(',');
                                            string[] addWords = disData.AddWords.Split(',');
                                            foreach (string cWord in clipWords)
                                            {
                                                bool exWord = false;
                                                foreach (string aWord in addWords)
                                                {
                                                    if (aWord == cWord)
                                                    {
                                                        exWord = true;
                                                        break;
                                                    }
                                                }
                                                if (exWord == false)
                                                {
                                                    disData.AddWords += "," + cWord;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int count = 0;
                            if (xamDataGridSelectItemWords.SelectedItems.Count > addWordList.Count())
                            {
                                count = addWordList.Count();
                            }
                            else
                            {
                                count = xamDataGridSelectItemWords.SelectedItems.Count;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                GrammarSelectItemListValue data = xamDataGridSelectItemWords.SelectedItems[i] as GrammarSelectItemListValue;
                                foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                {
                                    if ((data.Item == disData.Item) && (data.Label == disData.Label))
                                    {
                                        if (string.IsNullOrEmpty(disData.AddWords))
                                        {
                                            disData.AddWords = addWordList[i];
                                        }
                                        else
                                        {
                                            string[] clipWords = addWordList[i].Split(',');
                                            string[] addWords = disData.AddWords.Split(',');
                                            foreach (string cWord in clipWords)
                                            {
                                                bool exWord = false;
                                                foreach (string aWord in addWords)
                                                {
                                                    if (aWord == cWord)
                                                    {
                                                        exWord = true;
                                                        break;
                                                    }
                                                }
                                                if (exWord == false)
                                                {
                                                    disData.AddWords += "," + cWord;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage10), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 補正語・補足語貼付け（上塗りで貼付）
        /// <summary>
        /// Choice-grid read-back paste. Lines containing commas, including commas that came from
        /// tabs, are rejected.
        /// </summary>
        private void menuItemSelectItemAnswerBackOverwritePaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (xamDataGridSelectItemWords.SelectedItems.Count > 0)
                {
                    string copy = System.Windows.Clipboard.GetText();
                    if (String.IsNullOrEmpty(copy) == false)
                    {
                        CopyAnswerBack = copy;
                    }
                    if (String.IsNullOrEmpty(CopyAnswerBack) == false)
                    {
                        List<string> answerBackList = new List<string>();
                        answerBackList = ConvertToComma(CopyAnswerBack);
                        // A single line is applied to every selected choice row after the comma
                        // check.
                        if (answerBackList.Count() == 1)
                        {
                            if (answerBackList[0].Contains(",") == true)
                            {
                                Mouse.OverrideCursor = null;
                                System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage12), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            foreach (object pData in xamDataGridSelectItemWords.SelectedItems)
                            {
                                GrammarSelectItemListValue data = pData as GrammarSelectItemListValue;
                                foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                {
                                    if ((data.Item == disData.Item) && (data.Label == disData.Label))
                                    {
                                        disData.AnswerBack = answerBackList[0];
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int count = 0;
                            if (xamDataGridSelectItemWords.SelectedItems.Count > answerBackList.Count())
                            {
                                count = answerBackList.Count();
                            }
                            else
                            {
                                count = xamDataGridSelectItemWords.SelectedItems.Count;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                if (answerBackList[i].Contains(",") == true)
                                {
                                    Mouse.OverrideCursor = null;
                                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage12), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                GrammarSelectItemListValue data = xamDataGridSelectItemWords.SelectedItems[i] as GrammarSelectItemListValue;
                                foreach (GrammarSelectItemListValue disData in DisplaySelectItemList)
                                {
                                    if ((data.Item == disData.Item) && (data.Label == disData.Label))
                                    {
                                        disData.AnswerBack = answerBackList[i];
                                        break;
                                    }
                                }
                            }
                        }
                        xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage10), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.Forms.MessageBox.Show(String.Format(La.VoiceSettingMessage11), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion
        #endregion

        #endregion

        /// <summary>
        /// タブ区切りをカンマ区切りに
        /// </summary>
        /// <param name="stWord"></param>
        /// <returns></returns>
        private List<string> ConvertToComma(string stWord)
        {
            // Normalizes pasted text into one comma list per line. Carriage returns are dropped,
            // tabs and full-width commas become commas, empty lines and empty words are skipped,
            // and repeats within a line are removed, keeping order. For example, あ, tab, い, CR,
            // LF, い,，う, LF, LF gives [あ,い] and [い,う].
            List<string> moddedTags = new List<string>();
            if (String.IsNullOrEmpty(stWord) == false)
            {
                // Removing CR lets CRLF text copied from spreadsheets split cleanly on LF.
                stWord = stWord.Replace("\r", "");
                stWord = stWord.Replace("\t", ",");
                stWord = stWord.Replace("，", ",");
                string[] words = stWord.Split(new char[] { '\n' });
                foreach (string word in words)
                {
                    // Empty lines produce no entry at all, so they do not shift the line-to-row
                    // pairing in the paste handlers.
                    if (word.Length > 0)
                    {
                        string[] validWords = word.Split(new char[] { ',' });
                        string stValidWord = "";
                        foreach (string validWord in validWords)
                        {
                            if (validWord.Length > 0)
                            {
                                if (stValidWord == "")
                                {
                                    stValidWord = validWord;
                                }
                                else
                                {
                                    // Repeats are checked only against words already kept in this
                                    // line; the same word on different lines stays in each.
                                    string[] exWords = stValidWord.Split(new char[] { ',' });
                                    bool exe = false;
                                    foreach (string exWord in exWords)
                                    {
                                        if (exWord == validWord)
                                        {
                                            exe = true;
                                            break;
                                        }
                                    }
                                    if (exe == false)
                                    {
                                        stValidWord += "," + validWord;
                                    }
                                }
                            }
                        }
                        // A line made only of commas yields no entry.
                        if (String.IsNullOrEmpty(stValidWord) == false)
                        {
                            moddedTags.Add(stValidWord);
                        }
                    }
                }
            }
            return moddedTags;
        }

        #region データグリッド反映
        /// <summary>
        /// Any selection change pushes grid edits into MoveClusterList, so the master rows stay
        /// current as the user moves between rows.
        /// </summary>
        private void xamDataGridMoveClusterWords_SelectionChenged(object sender, SelectionChangedEventArgs e)
        {
            ReflectMoveClusterListData();
        }

        /// <summary>
        /// Copies the four editable fields from each row in the grid into the master row with the
        /// same sheet and index. Only rows in the grid are visited, so master rows hidden by a
        /// search keep their values. Checks and saves call this first so that recent edits are
        /// included.
        /// </summary>
        private void ReflectMoveClusterListData()
        {
            foreach (object data in xamDataGridMoveClusterWords.Items)
            {
                GrammarMoveClusterListValue gData = data as GrammarMoveClusterListValue;
                foreach (GrammarMoveClusterListValue dData in MoveClusterList)
                {
                    if ((gData.SheetNo == dData.SheetNo) && (gData.ClusterId == dData.ClusterId))
                    {
                        dData.AddWords = gData.AddWords;
                        dData.AnswerBack = gData.AnswerBack;
                        dData.InputAnswerBack = gData.InputAnswerBack;
                        dData.InputAnswerBackSuffix = gData.InputAnswerBackSuffix;
                    }
                }
            }
        }

        /// <summary>
        /// The XAML also wires the common grammar grid to this handler, but it always reads the
        /// choice grid, whatever the sender.
        /// </summary>
        private void xamDataGridSelectItemWords_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReflectSelectItemListData();
        }

        /// <summary>
        /// Copies AddWords and AnswerBack from each choice row in the grid into the master rows
        /// with the same Item and Label.
        /// </summary>
        private void ReflectSelectItemListData()
        {
            foreach (object data in xamDataGridSelectItemWords.Items)
            {
                GrammarSelectItemListValue gData = data as GrammarSelectItemListValue;
                foreach (GrammarSelectItemListValue dData in SelectItemList)
                {
                    if ((gData.Item == dData.Item) && (gData.Label == dData.Label))
                    {
                        dData.AddWords = gData.AddWords;
                        dData.AnswerBack = gData.AnswerBack;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 文法のパラメタテキストをキーと値に分解して返します。
        /// </summary>
        /// <param name="text"></param>
        /// <remarks>
        /// パラメタテキストの例
        /// 　Items=Item1,Item2,Item3;Labels=Label1,Label2,Label3
        /// </remarks>
        /// <returns>文法のパラメタ</returns>
        public Dictionary<string, string> ParseParameterText(string text)
        {
            // Splits parameter text into key and value pairs. Semicolons separate tokens, a
            // doubled semicolon stands for a literal one, and each token splits at its first
            // equals sign. Tokens with no equals sign, or with it at the start, are skipped, and a
            // repeated key keeps its last value. For example, Items=A,B;Labels=x;;y gives Items
            // A,B and Labels x;y.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            List<string> tokens = new List<string>();
            StringBuilder buf = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == ';')
                {
                    // A semicolon in last position ends parsing without adding an empty token.
                    if (i == text.Length - 1)
                    {
                        break;
                    }
                    else if (text[i + 1] == ';')
                    {
                        buf.Append(';');
                        ++i;
                    }
                    else
                    {
                        tokens.Add(buf.ToString());
                        buf.Clear();
                    }
                }
                else
                {
                    buf.Append(c);
                }
            }

            if (0 < buf.Length)
            {
                tokens.Add(buf.ToString());
            }
            foreach (string token in tokens)
            {
                int indexOfEq = token.IndexOf('=');
                if (indexOfEq != 0 && indexOfEq != -1)
                {
                    // Values keep their commas and doubled commas as they are; the caller
                    // unescapes the doubled commas in Items and Labels.
                    parameters[token.Substring(0, indexOfEq)] = token.Substring(indexOfEq + 1);
                }
            }
            return parameters;
        }

        #region 読みを作成
        /// <summary>
        /// Produces a kana reading for a name or label. Two replacements run before the IME so that
        /// it receives kana for those. The Microsoft IME then returns the reading through the COM
        /// interface declared below, and the replacement chains spell out full-width letters,
        /// digits, circled numbers, symbols and brackets in kana. Null or empty input returns an
        /// empty string without starting the IME.
        /// </summary>
        private string CreateGrammarAddWords(string words)
        {
            if (String.IsNullOrEmpty(words) == false)
            {
                words = words.Replace("@", "あっとまーく").Replace("＠", "あっとまーく").Replace("閾値", "しきいち");

                string strYomi;
                // The IME COM object is created from its ProgID. If the ProgID is not registered,
                // GetTypeFromProgID gives null and CreateInstance throws; the caller's catch
                // swallows this, so no readings are made.
                IFELanguage ipIFE = Activator.CreateInstance(Type.GetTypeFromProgID("MSIME.Japan")) as IFELanguage;
                ipIFE.Open();
                // Open must be called before GetPhonetic and Close after it. Start 1 with length
                // -1 asks for the reading of the whole text.
                strYomi = ipIFE.GetPhonetic(words, 1, -1);
                ipIFE.Close();

                //アルファベット
                strYomi = strYomi.Replace("Ａ", "えー").Replace("Ｂ", "びー").Replace("Ｃ", "しー").Replace("Ｄ", "でー").Replace("Ｅ", "いー").Replace("Ｆ", "えふ").Replace("Ｇ", "じー").Replace("Ｈ", "えいち").Replace("Ｉ", "あい").Replace("Ｊ", "じぇい").Replace("Ｋ", "けい").Replace("Ｌ", "える").Replace("Ｍ", "えむ").Replace("Ｎ", "えぬ").Replace("Ｏ", "おー").Replace("Ｐ", "ぴー").Replace("Ｑ", "きゅー").Replace("Ｒ", "あーる").Replace("Ｓ", "えす").Replace("Ｔ", "てぃー").Replace("Ｕ", "ゆー").Replace("Ｖ", "ぶい").Replace("Ｗ", "だぶりゅー").Replace("Ｘ", "えっくす").Replace("Ｙ", "わい").Replace("Ｚ", "ぜっと");
                // Letters are spelled out for both full-width upper and lower case, each replaced
                // by its English letter name in kana.
                strYomi = strYomi.Replace("ａ", "えー").Replace("ｂ", "びー").Replace("ｃ", "しー").Replace("ｄ", "でー").Replace("ｅ", "いー").Replace("ｆ", "えふ").Replace("ｇ", "じー").Replace("ｈ", "えいち").Replace("ｉ", "あい").Replace("ｊ", "じぇい").Replace("ｋ", "けい").Replace("ｌ", "える").Replace("ｍ", "えむ").Replace("ｎ", "えぬ").Replace("ｏ", "おー").Replace("ｐ", "ぴー").Replace("ｑ", "きゅー").Replace("ｒ", "あーる").Replace("ｓ", "えす").Replace("ｔ", "てぃー").Replace("ｕ", "ゆー").Replace("ｖ", "ぶい").Replace("ｗ", "だぶりゅー").Replace("ｘ", "えっくす").Replace("ｙ", "わい").Replace("ｚ", "ぜっと");

                //数
                strYomi = strYomi.Replace("１", "いち").Replace("２", "に").Replace("３", "さん").Replace("４", "よん").Replace("５", "ご").Replace("６", "ろく").Replace("７", "なな").Replace("８", "はち").Replace("９", "きゅう").Replace("０", "ぜろ").Replace("①", "いち").Replace("②", "に").Replace("③", "さん").Replace("④", "よん").Replace("⑤", "ご").Replace("⑥", "ろく").Replace("⑦", "なな").Replace("⑧", "はち").Replace("⑨", "きゅう").Replace("⑩", "じゅう").Replace("⓪", "ぜろ").Replace("⑪", "じゅういち").Replace("⑫", "じゅうに").Replace("⑬", "じゅうさん").Replace("⑭", "じゅうよん").Replace("⑮", "じゅうご");
                // Circled numbers up to 50 get whole readings. Plain full-width digits were
                // replaced one at a time on the previous line, so １２ becomes いちに rather than a
                // whole-number reading.
                strYomi = strYomi.Replace("⑯", "じゅうろく").Replace("⑰", "じゅうなな").Replace("⑱", "じゅうはち").Replace("⑲", "じゅうきゅう").Replace("⑳", "にじゅう").Replace("㉑", "にじゅういち").Replace("㉒", "にじゅうに").Replace("㉓", "にじゅうさん").Replace("㉔", "にじゅうよん").Replace("㉕", "にじゅうご");
                strYomi = strYomi.Replace("㉖", "にじゅうろく").Replace("㉗", "にじゅうなな").Replace("㉘", "にじゅうはち").Replace("㉙", "にじゅうきゅう").Replace("㉚", "さんじゅう").Replace("㉛", "さんじゅういち").Replace("㉜", "さんじゅうに").Replace("㉝", "さんじゅうさん").Replace("㉞", "さんじゅうよん").Replace("㉟", "さんじゅうご");
                strYomi = strYomi.Replace("㊱", "さんじゅうろく").Replace("㊲", "さんじゅうなな").Replace("㊳", "さんじゅうはち").Replace("㊴", "さんじゅうきゅう").Replace("㊵", "よんじゅう").Replace("㊶", "よんじゅういち").Replace("㊷", "よんじゅうに").Replace("㊸", "よんじゅうさん").Replace("㊹", "よんじゅうよん").Replace("㊺", "よんじゅうご");
                strYomi = strYomi.Replace("㊻", "よんじゅうろく").Replace("㊼", "よんじゅうなな").Replace("㊽", "よんじゅうはち").Replace("㊾", "よんじゅうきゅう").Replace("㊿", "ごじゅう");

                //条文
                strYomi = strYomi.Replace("：", "ころん").Replace("；", "せみころん").Replace("．", "どっと").Replace("，", "かんま").Replace("／", "すらっしゅ").Replace("～", "から").Replace("＿", "あんだーばー").Replace("・", "ちゅうてん").Replace("＊", "あすたりすく").Replace("＝", "いこーる").Replace("＋", "ぷらす").Replace("－", "まいなす").Replace("÷", "わる").Replace("％", "ぱーせんと").Replace("※", "こめじるし");
                strYomi = strYomi.Replace("＆", "あんど").Replace("＄", "どる").Replace("＾", "かれっと").Replace("？", "くえすちょん").Replace("！", "えくすくらめーしょん").Replace("α", "あるふぁ").Replace("β", "べーた").Replace("γ", "がんま").Replace("π", "ぱい");

                //記号
                strYomi = strYomi.Replace("◯", "まる").Replace("〇", "まる").Replace("●", "まる").Replace("○", "まる").Replace("゜", "まる").Replace("◎", "まる").Replace("。", "").Replace("、", "").Replace("△", "さんかく").Replace("▲", "さんかく").Replace("▽", "さんかく").Replace("▼", "さんかく");
                // Shape symbols map to their names, and the Japanese full stop and comma were
                // removed by the previous chain.
                strYomi = strYomi.Replace("□", "しかく").Replace("■", "しかく").Replace("◇", "しかく").Replace("◆", "しかく").Replace("✕", "ばつ").Replace("×", "ばつ").Replace("✖", "ばつ");
                // Spaces, both half and full width, are spelled out, and ヴ becomes ぶ, because
                // CheckHIRAGANA rejects katakana and spaces.
                strYomi = strYomi.Replace(" ", "すぺーす").Replace("　", "すぺーす").Replace("ヴ", "ぶ").Replace("”", "だぶるくぉーてーしょん").Replace("’", "しんぐるくぉーてーしょん");

                //括弧
                strYomi = strYomi.Replace("（", "かっこ").Replace("）", "かっことじる").Replace("【", "かっこ").Replace("】", "かっことじる").Replace("［", "かっこ").Replace("］", "かっことじる").Replace("｛", "かっこ").Replace("｝", "かっことじる").Replace("＜", "かっこ").Replace("＞", "かっことじる");
                strYomi = strYomi.Replace("「", "かぎかっこ").Replace("」", "かぎかっことじる");

                // Characters with no replacement are returned as they are, so a result can still
                // fail CheckHIRAGANA on save.
                return strYomi;
            }
            return "";
        }
        #endregion

        #region 枠（欄）タイプコンボボックスの内容をタイプ名に返還
        /// <summary>
        /// Maps a cluster type to its localized name in clusterNames. Any type not listed falls
        /// back to the keyboard-text name. ReflectLanguage must have run first; otherwise
        /// clusterNames is null and the call throws.
        /// </summary>
        private string ClusterTypeToName(ClusterType cType)
        {
            if (cType == ClusterType.FreeText)
            {
                return clusterNames.FreeText;
            }
            else if (cType == ClusterType.FreeDraw)
            {
                return clusterNames.FreeDraw;
            }
            else if (cType == ClusterType.FixedText)
            {
                return clusterNames.FixedText;
            }
            else if (cType == ClusterType.KeyboardText)
            {
                return clusterNames.KeyboardText;
            }
            else if (cType == ClusterType.Numeric)
            {
                return clusterNames.Numeric;
            }
            else if (cType == ClusterType.InputNumeric)
            {
                return clusterNames.InputNumeric;
            }
            else if (cType == ClusterType.Select)
            {
                return clusterNames.Select;
            }
            else if (cType == ClusterType.MultiSelect)
            {
                return clusterNames.MultiSelect;
            }
            else if (cType == ClusterType.Check)
            {
                return clusterNames.Check;
            }
            else if (cType == ClusterType.MultipleChoiceNumber)
            {
                return clusterNames.MultipleChoiceNumber;
            }
            else if (cType == ClusterType.MCNCalculate)
            {
                return clusterNames.MCNCalculate;
            }
            else if (cType == ClusterType.Date)
            {
                return clusterNames.Date;
            }
            else if (cType == ClusterType.Time)
            {
                return clusterNames.Time;
            }
            else if (cType == ClusterType.Image)
            {
                return clusterNames.Image;
            }
            else if (cType == ClusterType.Calculate)
            {
                return clusterNames.Calculate;
            }
            else if (cType == ClusterType.TimeCalculate)
            {
                return clusterNames.TimeCalculate;
            }
            else if (cType == ClusterType.NumberHours)
            {
                return clusterNames.NumberHours;
            }
            else if (cType == ClusterType.CalendarDate)
            {
                return clusterNames.CalendarDate;
            }
            else if (cType == ClusterType.Registration)
            {
                return clusterNames.Registration;
            }
            else if (cType == ClusterType.RegistrationDate)
            {
                return clusterNames.RegistrationDate;
            }
            else if (cType == ClusterType.LatestUpdate)
            {
                return clusterNames.LatestUpdate;
            }
            else if (cType == ClusterType.LatestUpdateDate)
            {
                return clusterNames.LatestUpdateDate;
            }
            else if (cType == ClusterType.Create)
            {
                return clusterNames.Create;
            }
            else if (cType == ClusterType.Inspect)
            {
                return clusterNames.Inspect;
            }
            else if (cType == ClusterType.Approve)
            {
                return clusterNames.Approve;
            }
            else if (cType == ClusterType.Handwriting)
            {
                return clusterNames.Handwriting;
            }
            else if (cType == ClusterType.QRCode)
            {
                return clusterNames.QRCode;
            }
            else if (cType == ClusterType.CodeReader)
            {
                return clusterNames.CodeReader;
            }
            else if (cType == ClusterType.Gps)
            {
                return clusterNames.Gps;
            }
            else if (cType == ClusterType.SelectMaster)
            {
                return clusterNames.SelectMaster;
            }
            else if (cType == ClusterType.Action)
            {
                return clusterNames.Action;
            }
            else if (cType == ClusterType.LoginUser)
            {
                return clusterNames.LoginUser;
            }
            else
            {
                return clusterNames.KeyboardText;
            }
        }
        #endregion

        #region ﾌﾘｶﾞﾅ変換API
        /// <summary>
        /// COM interop declaration for the IME's phonetic interface. With InterfaceIsIUnknown, the
        /// method order fixes each vtable slot, so the Dummy entries hold the places of unused
        /// methods and must stay where they are for GetPhonetic to reach its slot. Strings cross as
        /// BSTR.
        /// </summary>
        [ComImport, Guid("019F7152-E6DB-11D0-83C3-00C04FDDB82E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IFELanguage
        {
            void Open();
            void Close();
            void Dummy5();
            void Dummy6();
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetPhonetic([MarshalAs(UnmanagedType.BStr)] string str, int start, int length);
            void Dummy8();
        }
        #endregion

        #region 音声内容を初期化
        /// <summary>
        /// After confirmation, ends the dialog with DialogResult true and Clear set to 1; this is
        /// the only path that sets 1. No grid data is written to GrammarData.
        /// </summary>
        private void btnClearGrammar_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.YesNo(La.VoiceSettingMessage15).No == true)
            {
                return;
            }
            this.DialogResult = true;
            GrammarData.Clear = 1;
            Close();
        }
        #endregion

        #region 読みを作成
        /// <summary>
        /// After confirmation, fills gaps in both master lists. An empty word list gets the kana
        /// reading of the cluster name or label, and an empty read-back gets the name or label
        /// itself; values already filled are never overwritten.
        /// </summary>
        private void btnCreateAnswerBack_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.YesNo(La.VoiceSettingMessage16).No == true)
            {
                return;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                foreach (GrammarMoveClusterListValue data in MoveClusterList)
                {
                    if (String.IsNullOrEmpty(data.AddWords))
                    {
                        // Kana readings come from CreateGrammarAddWords; an IME failure on any row
                        // ends the loop through the catch, and rows already filled keep their
                        // values.
                        data.AddWords = CreateGrammarAddWords(data.ClusterName);
                    }
                    if (String.IsNullOrEmpty(data.AnswerBack))
                    {
                        // The read-back is the plain name, so it may contain kanji; only AddWords
                        // has to be hiragana.
                        data.AnswerBack = data.ClusterName;
                    }
                }
                foreach (GrammarSelectItemListValue data in SelectItemList)
                {
                    if (String.IsNullOrEmpty(data.AddWords))
                    {
                        data.AddWords = CreateGrammarAddWords(data.Label);
                    }
                    if (String.IsNullOrEmpty(data.AnswerBack))
                    {
                        data.AnswerBack = data.Label;
                    }
                }
                // The grids are rebound to copies of the master lists, so any active search filter
                // no longer applies to what is shown.
                xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(MoveClusterList);
                xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(SelectItemList);
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region グリッド編集制限
        /// <summary>
        /// グリッド編集開始前処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamDataGridMoveClusterWords_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Refuses edits in the column whose header equals XamDataGridVoice12 for rows whose
            // type name is not one of the three numeric types, and shows a message. The test
            // compares localized type names taken from clusterNames.
            DataGridColumn exColumn = xamDataGridMoveClusterWords.CurrentColumn;
            // 補正語・補足語入力が対象
            if (exColumn != null && exColumn.Header.ToString() == La.XamDataGridVoice12)
            {
                // The row comes from SelectedItem; with no row selected the edit is allowed.
                GrammarMoveClusterListValue data = xamDataGridMoveClusterWords.SelectedItem as GrammarMoveClusterListValue;
                if (data != null && (data.ClusterType != clusterNames.Numeric && data.ClusterType != clusterNames.InputNumeric && data.ClusterType != clusterNames.NumberHours))
                {
                    MessageBox.Error(La.VoiceSettingMessage17);
                    e.Cancel = true;
                }
            }
        }
        #endregion

        #region 単語重複確認
        /// <summary>
        /// 単語重複確認
        /// </summary>
        /// <param name="mode">確認対象(0:音声移動枠,音声選択項目;1:音声移動枠;2:音声選択項目)</param>
        /// <returns></returns>
        private bool CheckDuplicationAddWords(int mode)
        {
            // Marks rows whose extra words clash and returns false if any row is marked. Mode 0
            // checks both grids, mode 1 field rows and mode 2 choice rows; the common grammar and
            // zero-reading checks always run. IsError is then the OR of a row's flags and turns
            // the row pink through ErrorRowStyle.
            bool chkAll = true;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                if (mode == 0 || mode == 1)
                {
                    // Grid edits are pulled in first so that the check sees what is on screen.
                    ReflectMoveClusterListData();
                    foreach (GrammarMoveClusterListValue moveData in MoveClusterList)
                    {
                        // Field flags are cleared before they are recomputed, so a fixed clash
                        // loses its pink row on the next check.
                        moveData.IsMoveClusterError = false;
                        moveData.IsCommonGrammarError = false;
                    }
                    foreach (GrammarSelectItemListValue moveData in SelectItemList)
                    {
                        moveData.IsCommonGrammarError = false;
                    }

                    #region 音声移動枠確認
                    // Two field rows clash when they are on the same sheet, have different indexes
                    // and share at least one word. For example, sheet 1 index 3 with あか,あお and
                    // sheet 1 index 5 with あお both get IsMoveClusterError, while the same words on
                    // sheets 1 and 2 do not clash.
                    foreach (GrammarMoveClusterListValue moveLine in MoveClusterList)
                    {
                        foreach (GrammarMoveClusterListValue moveData in MoveClusterList)
                        {
                            if ((moveLine.SheetNo == moveData.SheetNo) && 
                                (moveLine.ClusterId != moveData.ClusterId) && 
                                (String.IsNullOrEmpty(moveLine.AddWords) == false) && 
                                (String.IsNullOrEmpty(moveData.AddWords) == false)
                                )
                            {
                                // A row compared with itself never gets here, because the indexes
                                // must differ.
                                string[] lineWords = moveLine.AddWords.Split(',');
                                string[] dataWords = moveData.AddWords.Split(',');
                                bool exe = false;
                                foreach (string lWord in lineWords)
                                {
                                    foreach (string dWord in dataWords)
                                    {
                                        if (lWord == dWord)
                                        {
                                            exe = true;
                                            break;
                                        }
                                    }
                                    if (exe == true)
                                    {
                                        break;
                                    }
                                }
                                if (exe == true)
                                {
                                    moveLine.IsMoveClusterError = true;
                                    moveData.IsMoveClusterError = true;
                                }
                            }
                        }
                        // A field row also clashes with any choice row used on its sheet when the
                        // two share a word; both get IsCommonGrammarError.
                        foreach (GrammarSelectItemListValue selectData in SelectItemList)
                        {
                            bool exNo = false;
                            foreach (int sNo in selectData.SheetNo)
                            {
                                if (sNo == moveLine.SheetNo)
                                {
                                    exNo = true;
                                    break;
                                }
                            }
                            // Words shared with a choice item used only on other sheets do not
                            // count.
                            if (exNo == true && 
                                (String.IsNullOrEmpty(moveLine.AddWords) == false) && 
                                (String.IsNullOrEmpty(selectData.AddWords) == false)
                                )
                            {
                                string[] lineWords = moveLine.AddWords.Split(',');
                                string[] dataWords = selectData.AddWords.Split(',');
                                bool exe = false;
                                foreach (string lWord in lineWords)
                                {
                                    foreach (string dWord in dataWords)
                                    {
                                        if (lWord == dWord)
                                        {
                                            exe = true;
                                            break;
                                        }
                                    }
                                    if (exe == true)
                                    {
                                        break;
                                    }
                                }
                                if (exe == true)
                                {
                                    moveLine.IsCommonGrammarError = true;
                                    selectData.IsCommonGrammarError = true;
                                }
                            }
                        }
                    }
                    #endregion
                }

                // Choice section. It clears IsSelectItemError on all choice rows, and in mode 2
                // also IsCommonGrammarError, before checking them.
                if (mode == 0 || mode == 2)
                {
                    ReflectSelectItemListData();
                    foreach (GrammarSelectItemListValue moveData in SelectItemList)
                    {
                        moveData.IsSelectItemError = false;
                        if (mode == 2)
                        {
                            moveData.IsCommonGrammarError = false;
                        }
                    }
                    // Mode 2 also clears the common and field common-grammar flags, because it
                    // recomputes the choice-to-field comparison below.
                    if (mode == 2)
                    {
                        foreach (GrammarCommonListValue comData in CommonGrammarList)
                        {
                            comData.IsCommonGrammarError = false;
                        }
                        foreach (GrammarMoveClusterListValue moveData in MoveClusterList)
                        {
                            moveData.IsCommonGrammarError = false;
                        }
                    }

                    #region 音声選択項目確認
                    foreach (GrammarSelectItemListValue selectLine in SelectItemList)
                    {
                        foreach (GrammarSelectItemListValue selectData in SelectItemList)
                        {
                            // Two different Item and Label pairs clash when they are used on at
                            // least one common sheet and share a word; both get IsSelectItemError.
                            if ((selectLine.Item != selectData.Item || selectLine.Label != selectData.Label))
                            {
                                bool exe = false;
                                foreach (int lNo in selectLine.SheetNo)
                                {
                                    foreach (int dNo in selectData.SheetNo)
                                    {
                                        if (lNo == dNo)
                                        {
                                            exe = true;
                                            break;
                                        }
                                    }
                                    if (exe == true)
                                    {
                                        break;
                                    }
                                }
                                // Choice rows that share no sheet may use the same words freely.
                                if (exe == true && 
                                    String.IsNullOrEmpty(selectLine.AddWords) == false &&
                                    String.IsNullOrEmpty(selectData.AddWords) == false
                                    )
                                {
                                    string[] lineWords = selectLine.AddWords.Split(',');
                                    string[] dataWords = selectData.AddWords.Split(',');
                                    bool exs = false;
                                    foreach (string lWord in lineWords)
                                    {
                                        foreach (string dWord in dataWords)
                                        {
                                            if (lWord == dWord)
                                            {
                                                exs = true;
                                                break;
                                            }
                                        }
                                        if (exs == true)
                                        {
                                            break;
                                        }
                                    }
                                    if (exs == true)
                                    {
                                        selectLine.IsSelectItemError = true;
                                        selectData.IsSelectItemError = true;
                                    }
                                }
                            }
                        }
                        // Only mode 2 repeats the choice-to-field comparison from this side,
                        // marking both rows with IsCommonGrammarError.
                        if (mode == 2)
                        {
                            foreach (GrammarMoveClusterListValue moveLine in MoveClusterList)
                            {
                                bool exs = false;
                                foreach(int sNo in selectLine.SheetNo)
                                {
                                    if (sNo == moveLine.SheetNo)
                                    {
                                        exs = true;
                                        break;
                                    }
                                }
                                if (exs == true &&
                                    String.IsNullOrEmpty(selectLine.AddWords) == false &&
                                    String.IsNullOrEmpty(moveLine.AddWords) == false
                                    )
                                {
                                    string[] lineWords = selectLine.AddWords.Split(',');
                                    string[] dataWords = moveLine.AddWords.Split(',');
                                    bool find = false;
                                    foreach (string lWord in lineWords)
                                    {
                                        foreach (string dWord in dataWords)
                                        {
                                            if (lWord == dWord)
                                            {
                                                find = true;
                                                break;
                                            }
                                        }
                                        if (find == true)
                                        {
                                            break;
                                        }
                                    }
                                    if (find == true)
                                    {
                                        selectLine.IsCommonGrammarError = true;
                                        moveLine.IsCommonGrammarError = true;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }

                #region 数値確認
                // Common grammar flags are reset on every call, because the checks below always
                // run.
                foreach (GrammarCommonListValue comData in CommonGrammarList)
                {
                    comData.IsCommonGrammarError = false;
                }

                #region 音声移動枠数値確認
                // A field row clashes with a common grammar row when any of its words equals any
                // comma-separated VoiceValue entry; both are flagged.
                foreach (GrammarMoveClusterListValue moveLine in MoveClusterList)
                {
                    foreach (GrammarCommonListValue comData in CommonGrammarList)
                    {
                        // Rows or common entries with no words are skipped.
                        if (String.IsNullOrEmpty(moveLine.AddWords) == false &&
                            String.IsNullOrEmpty(comData.VoiceValue) == false
                            )
                        {
                            string[] addWords = moveLine.AddWords.Split(',');
                            string[] comVoices = comData.VoiceValue.Split(',');
                            bool find = false;
                            foreach (string word in addWords)
                            {
                                foreach (string voice in comVoices)
                                {
                                    if (word == voice)
                                    {
                                        find = true;
                                        break;
                                    }
                                }
                                if (find == true)
                                {
                                    break;
                                }
                            }
                            if (find == true)
                            {
                                moveLine.IsCommonGrammarError = true;
                                comData.IsCommonGrammarError = true;
                            }
                        }
                    }

                    // In digit-by-digit mode the chosen zero reading is treated as reserved, so a
                    // word equal to ぜろ, or まる when that is chosen, is flagged. In normal mode both
                    // zero buttons are unchecked and nothing is flagged here.
                    if (String.IsNullOrEmpty(moveLine.AddWords) == false)
                    {
                        string[] addWords = moveLine.AddWords.Split(',');
                        bool find = false;
                        foreach (string word in addWords)
                        {
                            if (rbtnReadZero.IsChecked == true)
                            {
                                if (word == "ぜろ")
                                {
                                    find = true;
                                    break;
                                }
                            }
                            if (rbtnReadMaru.IsChecked == true)
                            {
                                if (word == "まる")
                                {
                                    find = true;
                                    break;
                                }
                            }
                            if (find == true)
                            {
                                break;
                            }
                        }
                        if (find == true)
                        {
                            moveLine.IsCommonGrammarError = true;
                        }
                    }
                }
                #endregion

                #region 音声選択項目数値確認
                // Choice rows get the same common-grammar and zero-reading checks.
                foreach (GrammarSelectItemListValue moveLine in SelectItemList)
                {
                    foreach (GrammarCommonListValue comData in CommonGrammarList)
                    {
                        if (String.IsNullOrEmpty(moveLine.AddWords) == false &&
                            String.IsNullOrEmpty(comData.VoiceValue) == false
                            )
                        {
                            string[] addWords = moveLine.AddWords.Split(',');
                            string[] comVoices = comData.VoiceValue.Split(',');
                            bool find = false;
                            foreach (string word in addWords)
                            {
                                foreach (string voice in comVoices)
                                {
                                    if (word == voice)
                                    {
                                        find = true;
                                        break;
                                    }
                                }
                                if (find == true)
                                {
                                    break;
                                }
                            }
                            if (find == true)
                            {
                                moveLine.IsCommonGrammarError = true;
                                comData.IsCommonGrammarError = true;
                            }
                        }
                    }

                    if (String.IsNullOrEmpty(moveLine.AddWords) == false)
                    {
                        string[] addWords = moveLine.AddWords.Split(',');
                        bool find = false;
                        foreach (string word in addWords)
                        {
                            if (rbtnReadZero.IsChecked == true)
                            {
                                if (word == "ぜろ")
                                {
                                    find = true;
                                    break;
                                }
                            }
                            if (rbtnReadMaru.IsChecked == true)
                            {
                                if (word == "まる")
                                {
                                    find = true;
                                    break;
                                }
                            }
                            if (find == true)
                            {
                                break;
                            }
                        }
                        if (find == true)
                        {
                            moveLine.IsCommonGrammarError = true;
                        }
                    }
                }
                #endregion
                #endregion

                #region データグリッド反映
                foreach (GrammarMoveClusterListValue moveData in MoveClusterList)
                {
                    moveData.IsError = false;
                    // IsError combines a row's three flags, and any set flag makes the result
                    // false.
                    if (moveData.IsMoveClusterError == true || moveData.IsSelectItemError == true || moveData.IsCommonGrammarError == true)
                    {
                        moveData.IsError = true;
                        chkAll = false;
                    }
                }
                foreach (GrammarSelectItemListValue selectData in SelectItemList)
                {
                    selectData.IsError = false;
                    if (selectData.IsMoveClusterError == true || selectData.IsSelectItemError == true || selectData.IsCommonGrammarError == true)
                    {
                        selectData.IsError = true;
                        chkAll = false;
                    }
                }
                foreach (GrammarCommonListValue comData in CommonGrammarList)
                {
                    comData.IsError = false;
                    if (comData.IsCommonGrammarError == true)
                    {
                        comData.IsError = true;
                        chkAll = false;
                    }
                }
                #endregion

                // Rebinding to copies of the master lists shows every row with its new flags,
                // replacing any filtered view.
                xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(MoveClusterList);
                xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(SelectItemList);
                xamDataGridCommonGrammar.ItemsSource = new ObservableCollection<GrammarCommonListValue>(CommonGrammarList);
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            return chkAll;
        }
        #endregion

        #region グリッドセル編集完了
        /// <summary>
        /// Runs only in live-check mode. It writes the editor's text into AddWords of the matching
        /// master row and re-checks the field rows.
        /// </summary>
        private void xamDataGridMoveClusterWords_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (DuplicationMode == 1)
            {
                try
                {
                    // The edited text is read from the editor, because the bound property may not
                    // be updated yet when this event fires.
                    string word = (e.EditingElement as System.Windows.Controls.TextBox).Text;
                    int RowNo = e.Row.GetIndex();
                    // The row is found by its position in the grid's Items, then matched to the
                    // master row by sheet and index.
                    GrammarMoveClusterListValue data = xamDataGridMoveClusterWords.Items[RowNo] as GrammarMoveClusterListValue;
                    foreach (GrammarMoveClusterListValue moveData in MoveClusterList)
                    {
                        if ((moveData.SheetNo == data.SheetNo) && (moveData.ClusterId == data.ClusterId))
                        {
                            moveData.AddWords = word;
                            break;
                        }
                    }
                    CheckDuplicationAddWords(1);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Choice-grid version; it re-checks in mode 2.
        /// </summary>
        private void xamDataGridSelectItemWords_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (DuplicationMode == 1)
            {
                try
                {
                    string word = (e.EditingElement as System.Windows.Controls.TextBox).Text;
                    int RowNo = e.Row.GetIndex();
                    GrammarSelectItemListValue data = xamDataGridSelectItemWords.Items[RowNo] as GrammarSelectItemListValue;
                    foreach (GrammarSelectItemListValue selectData in SelectItemList)
                    {
                        if ((selectData.Item == data.Item) && (selectData.Label == data.Label))
                        {
                            selectData.AddWords = word;
                            break;
                        }
                    }
                    CheckDuplicationAddWords(2);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 音声移動枠貼付け
        /// <summary>
        /// Pastes a block of tab-separated text into the field grid, spreadsheet style. Lines go to
        /// consecutive rows, starting at the first selected row or at the top row when none is
        /// selected. Cells in a line go to consecutive columns, starting at the current column.
        /// Only positions 5 to 7 (words, read-back, read-back input) are written; earlier columns
        /// are read-only and skipped.
        /// </summary>
        private void menuItemAddWordsPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // An empty grid has no starting row, so nothing is pasted.
                if (xamDataGridMoveClusterWords.Items.Count == 0)
                {
                    return;
                }

                // Only clipboard text is used here, never the internal copy buffers.
                string word = System.Windows.Clipboard.GetText();
                if (word == null || word == "")
                {
                    MessageBox.Error(La.MainMessageEdit72);
                    return;
                }

                // The column position comes from matching the current column's header text against
                // the language strings set in the constructor; with no current column the position
                // is 0.
                int selectColmuns = 0;
                DataGridColumn column = xamDataGridMoveClusterWords.CurrentColumn;
                if (column != null)
                {
                    if (column.Header.ToString() == La.XamDataGridVoice2)             //シート番号
                    {
                        selectColmuns = 0;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice3)             //枠（欄）番
                    {
                        selectColmuns = 1;
                    }
                    else if (column.Header.ToString() == La.XamDataGridClustersData10)    //帳票番号
                    {
                        selectColmuns = 2;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice4)             //枠（欄）タイプ
                    {
                        selectColmuns = 3;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice5)             //枠（欄）名
                    {
                        selectColmuns = 4;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice9)             //追加単語群
                    {
                        selectColmuns = 5;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice10)            //補正語・補足語
                    {
                        selectColmuns = 6;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice11)            //補正語・補足語入力
                    {
                        selectColmuns = 7;
                    }
                }
                word = word.Replace("\r", "");
                string[] lines = word.Split('\n');

                // The starting row is the first in SelectedItems, which may not be the topmost
                // selected row.
                object selectedItem = xamDataGridMoveClusterWords.Items[0];
                if (xamDataGridMoveClusterWords.SelectedItems.Count > 0)
                {
                    selectedItem = xamDataGridMoveClusterWords.SelectedItems[0];
                }
                bool first = false;
                int lineCount = -1;
                // Rows before the starting row are passed over. From it on, each row uses up one
                // line, and a blank line leaves its row unchanged but still uses up its line.
                foreach (object ob in xamDataGridMoveClusterWords.Items) //コピー対象先の特定
                {
                    if (selectedItem == ob)
                    {
                        first = true;
                    }
                    if (first == true)
                    {
                        lineCount++;
                        if (lineCount >= lines.Count())
                        {
                            break;
                        }
                        if (!string.IsNullOrEmpty(lines[lineCount]))
                        {
                            string[] words = lines[lineCount].Split('\t');
                            GrammarMoveClusterListValue data = ob as GrammarMoveClusterListValue;
                            // colCount starts one below the current column so the first cell lands
                            // on it. For example, at position 5 the line あか,あお tab あか tab 1 sets
                            // the words to あか,あお, the read-back to あか and the input flag to true.
                            // Positions past 9 end the line, and position 8 is never written.
                            int colCount = selectColmuns - 1;
                            foreach (GrammarMoveClusterListValue displayData in DisplayMoveClusterList)
                            {
                                if ((displayData.SheetNo == data.SheetNo) && (displayData.ClusterId == data.ClusterId))
                                {
                                    for (int i = 0; i < words.Count(); i++)
                                    {
                                        colCount++;
                                        if (colCount > 9)
                                        {
                                            break;
                                        }
                                        if (colCount >= 5 && colCount != 8)
                                        {
                                            string setWord = words[i];
                                            if (colCount == 5)                //追加単語群
                                            {
                                                displayData.AddWords = setWord;
                                            }
                                            if (colCount == 6)                //補正語・補足語
                                            {
                                                displayData.AnswerBack = setWord;
                                            }
                                            if (colCount == 7)                //補正語・補足語入力
                                            {
                                                // Only true, TRUE, True and 1 set the flag; any
                                                // other text, including an empty cell, clears it.
                                                if (setWord == "true" || setWord == "TRUE" || setWord == "True" || setWord == "1")
                                                {
                                                    displayData.InputAnswerBack = true;
                                                }
                                                else
                                                {
                                                    displayData.InputAnswerBack = false;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Pasted words bypass ConvertToComma, so tabs inside a cell cannot occur, but
                // repeated words within a cell are kept as pasted.
                xamDataGridMoveClusterWords.ItemsSource = new ObservableCollection<GrammarMoveClusterListValue>(DisplayMoveClusterList);
                #region 検証
                // In live-check mode the pasted values are checked at once.
                if (DuplicationMode == 1)
                {
                    CheckDuplicationAddWords(1);
                }
                #endregion
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 選択項目貼付け
        /// <summary>
        /// Same block paste for the choice grid. Positions run from 0 to 4, and only 2 (words) and
        /// 3 (read-back) are written; the cluster names at position 4 are never overwritten, and
        /// positions past 4 end the line.
        /// </summary>
        private void menuItemSelectItemPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                if (xamDataGridSelectItemWords.Items.Count == 0)
                {
                    return;
                }

                string word = System.Windows.Clipboard.GetText();
                if (word == null || word == "")
                {
                    MessageBox.Error(La.MainMessageEdit72);
                    return;
                }

                int selectColmuns = 0;
                DataGridColumn column = xamDataGridSelectItemWords.CurrentColumn;
                if (column != null)
                {
                    if (column.Header.ToString() == La.XamDataGridVoice6)             //値
                    {
                        selectColmuns = 0;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice7)             //ラベル
                    {
                        selectColmuns = 1;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice9)             //追加単語群
                    {
                        selectColmuns = 2;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice10)             //補正語・補足語
                    {
                        selectColmuns = 3;
                    }
                    else if (column.Header.ToString() == La.XamDataGridVoice8)             //対象枠（欄）
                    {
                        selectColmuns = 4;
                    }
                }
                word = word.Replace("\r", "");
                string[] lines = word.Split('\n');

                // The starting row is chosen as in the field paste.
                object selectedItem = xamDataGridSelectItemWords.Items[0];
                if (xamDataGridSelectItemWords.SelectedItems.Count > 0)
                {
                    selectedItem = xamDataGridSelectItemWords.SelectedItems[0];
                }
                bool first = false;
                int lineCount = -1;
                foreach (object ob in xamDataGridSelectItemWords.Items) //コピー対象先の特定
                {
                    if (selectedItem == ob)
                    {
                        first = true;
                    }
                    if (first == true)
                    {
                        lineCount++;
                        if (lineCount >= lines.Count())
                        {
                            break;
                        }
                        if (!string.IsNullOrEmpty(lines[lineCount]))
                        {
                            string[] words = lines[lineCount].Split('\t');
                            GrammarSelectItemListValue data = ob as GrammarSelectItemListValue;
                            // For example, starting at the words column, the line あか tab あか writes
                            // both the words and the read-back.
                            int colCount = selectColmuns - 1;
                            foreach (GrammarSelectItemListValue displayData in DisplaySelectItemList)
                            {
                                if ((displayData.Label == data.Label) && (displayData.Item == data.Item))
                                {
                                    for (int i = 0; i < words.Count(); i++)
                                    {
                                        colCount++;
                                        if (colCount > 4)
                                        {
                                            break;
                                        }
                                        if (colCount >= 2 && colCount != 4)
                                        {
                                            string setWord = words[i];
                                            if (colCount == 2)                //追加単語群
                                            {
                                                displayData.AddWords = setWord;
                                            }
                                            if (colCount == 3)                //補正語・補足語
                                            {
                                                displayData.AnswerBack = setWord;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                xamDataGridSelectItemWords.ItemsSource = new ObservableCollection<GrammarSelectItemListValue>(DisplaySelectItemList);
                #region 検証
                if (DuplicationMode == 1)
                {
                    CheckDuplicationAddWords(2);
                }
                #endregion
            }
            catch
            {
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region 音声移動枠セル選択
        /// <summary>
        /// The read-back input column is read-only, so selecting one of its cells toggles the flag
        /// here instead. The matching display row's InputAnswerBack is flipped, and the grid is
        /// rebound to DisplayMoveClusterList itself.
        /// </summary>
        private void xamDataGridMoveClusterWords_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                // The column is identified by its localized header text.
                DataGridColumn column = xamDataGridMoveClusterWords.CurrentColumn;
                if (column != null)
                {
                    if (column.Header.ToString() == La.XamDataGridVoice11)            //補正語・補足語入力
                    {
                        GrammarMoveClusterListValue data = xamDataGridMoveClusterWords.SelectedItem as GrammarMoveClusterListValue;
                        if (data != null)
                        {
                            for (int i = 0; i < DisplayMoveClusterList.Count; i++)
                            {
                                if ((DisplayMoveClusterList[i].SheetNo == data.SheetNo) && (DisplayMoveClusterList[i].ClusterId == data.ClusterId))
                                {
                                    if (DisplayMoveClusterList[i].InputAnswerBack == true)
                                    {
                                        DisplayMoveClusterList[i].InputAnswerBack = false;
                                    }
                                    else
                                    {
                                        DisplayMoveClusterList[i].InputAnswerBack = true;
                                    }
                                }
                            }
                            // Setting ItemsSource to null first forces the grid to rebuild its
                            // rows. Afterwards the grid and DisplayMoveClusterList are the same
                            // collection, until another handler rebinds a copy.
                            xamDataGridMoveClusterWords.ItemsSource = null;
                            xamDataGridMoveClusterWords.ItemsSource = DisplayMoveClusterList;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 保存（読み上げ設定）
        /// <summary>
        /// Same save flow as the other save buttons, reachable from the number-reading tab.
        /// </summary>
        private void btnSaveReadNumber_Click(object sender, RoutedEventArgs e)
        {
            if (CheckData() == false)
            {
                return;
            }
            // 単語重複確認
            if (CheckDuplicationAddWords(0) == false)
            {
                if (MessageBox.YesNo(La.VoiceSettingMessage14).No == true)
                {
                    DuplicationMode = 1;
                    return;
                }
            }
            ReflectChangeData();
            this.DialogResult = true;
            GrammarData.Clear = 0;
            Close();
        }
        #endregion

		/// <summary>
		/// Closes without saving, like the other close buttons.
		/// </summary>
		private void btnCloseReadNumberGrammars_Click(object sender, RoutedEventArgs e)
		{
            GrammarData.Clear = 0;
            this.Close();
		}

		/// <summary>
		/// Enables the zero choices and selects ぜろ as the default. CreateInitGridData sets the
		/// stored zero choice only after checking this button, so this default does not override
		/// it.
		/// </summary>
		private void rbtnReadGrain_Checked(object sender, RoutedEventArgs e)
		{
            rbtnReadZero.IsEnabled = true;
            rbtnReadMaru.IsEnabled = true;
            lblReadZero.Foreground = Brushes.Black;
            rbtnReadZero.Foreground = Brushes.Black;
            rbtnReadMaru.Foreground = Brushes.Black;
            rbtnReadZero.IsChecked = true;
        }

        /// <summary>
        /// Normal reading unchecks and disables both zero buttons. ReflectChangeData then stores
        /// zero mode 0, and the zero-word check in CheckDuplicationAddWords finds nothing.
        /// </summary>
        private void rbtnReadNormal_Checked(object sender, RoutedEventArgs e)
		{
            rbtnReadZero.IsChecked = false;
            rbtnReadMaru.IsChecked = false;
            rbtnReadZero.IsEnabled = false;
            rbtnReadMaru.IsEnabled = false;
            lblReadZero.Foreground = Brushes.Gray;
            rbtnReadZero.Foreground = Brushes.Gray;
            rbtnReadMaru.Foreground = Brushes.Gray;
            // In live-check mode, words flagged only for the zero reading lose their pink rows at
            // once.
            if (DuplicationMode == 1)
            {
                CheckDuplicationAddWords(0);
            }
        }

        /// <summary>
        /// Changing the zero reading changes which word is reserved, so live-check mode re-runs the
        /// full check.
        /// </summary>
        private void rbtnReadZero_Checked(object sender, RoutedEventArgs e)
        {
            if (DuplicationMode == 1)
            {
                CheckDuplicationAddWords(0);
            }
        }

        /// <summary>
        /// Same as rbtnReadZero_Checked; in live-check mode the reserved word becomes まる.
        /// </summary>
        private void rbtnReadMaru_Checked(object sender, RoutedEventArgs e)
        {
            if (DuplicationMode == 1)
            {
                CheckDuplicationAddWords(0);
            }
        }
    }
}
