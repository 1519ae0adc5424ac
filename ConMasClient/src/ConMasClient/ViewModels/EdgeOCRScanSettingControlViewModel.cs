/*
 * Holds the editable list of OCR reading rows behind the scan-setting screen and the commands that
 * add, delete and reorder those rows. ConditionRows is the one shared list. Area rows (Normal or
 * Parent) carry an AreaNo that must stay in sequence, barcode component rows follow directly after
 * their parent, and evidence-image rows sit after all others. Every row put into the list must be
 * wired through SetHandlerToRow so that its property changes, row buttons and validation come back
 * here. ReplaceRow and the move helpers keep a parent and its components together while AreaNo
 * values are swapped or shifted, and canvas rectangles are matched to rows by ID, not by position.
 */
using ConMasClient.Common;
using ConMasDesigner.Domain;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ConMasClient.ViewModels
{
    public partial class EdgeOCRScanSettingControlViewModel : NotifyDataErrorInfoBaseClass, INotifyPropertyChanged, IWindowViewModel
    {
        /// <summary>
        /// Parameter model shared with the caller; its EdgeOCRClusterSetting is read when a file is
        /// loaded and copied for export.
        /// </summary>
        internal EdgeOCRInputParameterModel ParamModel;
        private const string DialogFilterXML = "(*.xml)|*.xml;";
        /// <summary>
        /// Cluster taken from ParamModel when a file is loaded; the import writes the restored
        /// background image into it.
        /// </summary>
        private EdgeOCRCluster edgeOcrCluster;
        /// <summary>
        /// Cluster read from the last loaded XML file; the import checks may correct it before it
        /// is applied to the screen.
        /// </summary>
        private EdgeOCRCluster clusterRestored;
        /// <summary>
        /// Import checks, built on first use and then reused for later imports.
        /// </summary>
        private List<CheckerForImportedCluster> _checkerList;
        private bool _caution;
        private object _selectedItem;
        private bool _selectedRectIsFixed;
        /// <summary>
        /// Position in ConditionRows of the selected row; the commands treat -1 as no selection.
        /// </summary>
        private int _selectedIndex;
        private string _message;
        private SelectDictionaryWindowViewModel _selectDictionaryVm;
        private int _imgWidth;
        private int _imgHeight;
        /// <summary>
        /// Zoom stored as a power of two; Scale is 2 raised to this value.
        /// </summary>
        private double _exponentOfScale;
        private double? _witdthRatio;
        private double _svWidth;
        private double _svHeight;
        private CanvasChild _backgroundImage;
        /// <summary>
        /// Chosen master list; whenever it changes, every row's DictionarySelected flag is set to
        /// whether a master is chosen.
        /// </summary>
        private int? _selectedMasterId;
        public ReadingMode ReadingMode { get; set; }
        public bool ReadingModeIsSingleScan => ReadingMode == ReadingMode.SingleScan;
        /// <summary>
        /// The row list bound to the screen; it is replaced as a whole on copy and import, so
        /// handlers must be attached again afterwards.
        /// </summary>
        public ObservableCollection<ReadingConditionRow> ConditionRows = new ObservableCollection<ReadingConditionRow>();
        public ObservableCollection<CanvasChild> CanvasElements { get; set; } = new ObservableCollection<CanvasChild>();

        public bool WindowResult { get; set; }

        public IEnumerable<ReadingConditionRow> Conditions => ConditionRows;

        public IEnumerable<ReadingConditionRow> ConditionsExceptEvidenceImage => ConditionRows.Where(r => r.ReadingCategory != ReadingCategory.EvidenceImage);

        /// <summary>
        /// Counts every row except evidence images, component rows included; the move commands use
        /// it as the end of the movable range.
        /// </summary>
        public int RowCount => ConditionsExceptEvidenceImage.Count();

        /// <summary>
        /// Only area rows, plain or barcode parent, without component rows; each has its own
        /// AreaNo.
        /// </summary>
        public IEnumerable<ReadingCondition> AreaRows => ConditionRows.Where(row => row.RowType == ReadingConditionRowType.Normal || row.RowType == ReadingConditionRowType.Parent).OfType<ReadingCondition>();

        public event PropertyChangedEventHandler PropertyChanged;

        public EdgeOCRScanSettingControlViewModel()
        {

        }

        /// <summary>
        /// Builds an independent copy of another screen state. The rows are copied first because
        /// setting SelectedMasterId updates the DictionarySelected flag on every existing row.
        /// </summary>
        public EdgeOCRScanSettingControlViewModel(EdgeOCRScanSettingControlViewModel previous)
        {
            CopyFromPreviousViewModel(previous);

            SetHandlersToRows();

            SelectedMasterId = previous.SelectedMasterId;
            SelectedMasterName = previous.SelectedMasterName;

            // Assigning BackgroundImage recomputes WidthRatio from the pixel size, so the previous
            // ratio is assigned again afterwards.
            if (previous.BackgroundImage is CanvasChild.Image image)
            {
                BackgroundImage = new CanvasChild.Image(image.ImageSrc);
                WidthRatio = previous.WidthRatio;
            }
        }

        private void CopyFromPreviousViewModel(EdgeOCRScanSettingControlViewModel previous)
        {
            // Areas are deep-copied so that edits here do not change the previous screen's rows.
            IEnumerable<Area> areas = previous.ConditionRows.ToAreas().Select(area => area.DeepCopy());
            ConditionRows = new ObservableCollection<ReadingConditionRow>(areas.ToReadingConditionRows());

            // The copied rows are new objects, so each takes the ID of the previous row with the
            // same AreaNo; canvas rectangles are linked to rows by that ID.
            foreach (ReadingCondition row in AreaRows)
            {
                ReadingCondition matchingRow = previous.AreaRows.FirstOrDefault(r => r.AreaNo == row.AreaNo);
                row.ID = matchingRow.ID;
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Attaches the handlers to every current row; this is needed after ConditionRows has been
        /// rebuilt.
        /// </summary>
        public void SetHandlersToRows()
        {
            foreach (ReadingConditionRow row in ConditionRows)
            {
                SetHandlerToRow(row);
            }
        }

        /// <summary>
        /// Dispatches row button clicks by command name; any other name is ignored.
        /// </summary>
        private void Condition_RowButtonClick(object sender, RowButtonClickEventArgs e)
        {
            var row = sender as ReadingConditionRow;
            if (e.CommandName == "SetDivideInfo")
            {
                _openDividedEdgeOCRWindow(row, e);
            }
            if (e.CommandName == "OpenTimeDecisionSetting")
            {
                _openTimeDecisionSettingWindow(row, e);
            }
        }

        /// <summary>
        /// 日時判断設定ダイアログを開く
        /// </summary>
        /// <param name="row"></param>
        /// <param name="e"></param>
        private void _openTimeDecisionSettingWindow(ReadingConditionRow row, RowButtonClickEventArgs e)
        {
            // Barcode segment rows keep their date rule on the segment's target data, while all
            // other rows use the rule on their area.
            var dateDetermination = default(DateDetermination);
            if (row.RowType == ReadingConditionRowType.Component)
            {
                var targetData = (row as BarcodeComponentRow).TargetData;
                dateDetermination = targetData.DateDetermination;
            }
            else
            {
                dateDetermination = row.Area.DateDetermination;
            }
            var timeDecisionSettingViewModelNew = new TimeDecisionSettingWindowViewModel(
                ParamModel, dateDetermination, row.DateFormat,row.TimeFormat);
            ViewService.OpenWindow("TimeDecisionSettingWindow", timeDecisionSettingViewModelNew, () =>
            {
                // Runs only after the dialog is confirmed; a rule that fails
                // IsVaildDateDetermination is stored as null, which removes it from the row.
                var data = timeDecisionSettingViewModelNew.dateDetermination;
                data = data.IsVaildDateDetermination() ? data : null;
                // 取得可能な箇所にデータを格納
                row.DateDetermination = data;
            }, e.Owner);
        }

        /// <summary>
        /// 文字数確定読取のダイアログを開く
        /// </summary>
        /// <param name="row"></param>
        /// <param name="e"></param>
        private void _openDividedEdgeOCRWindow(ReadingConditionRow row, RowButtonClickEventArgs e)
        {
            // The dialog edits the split parts together with the minimum and maximum character
            // counts of the area.
            var condition = row as ReadingCondition;
            var divideInfo = condition.DivideInfo;
            var dividedVM = new DividedEdgeOCRWindowViewModel(divideInfo, condition.MatchingByteMin, condition.MatchingByteMax, condition.AreaNo, condition.ReadingCategory);
            ViewService.OpenWindow("DividedEdgeOCRWindow", dividedVM, () =>
            {
                // With no parts left there is no split: DivideInfo becomes null, and ReplaceRow
                // turns the row back into a plain area row.
                condition.DivideInfo = dividedVM.DivideSetting.TargetData.Count > 0 ? dividedVM.DivideSetting : null;
                condition.MatchingByteMin = dividedVM.MinLength;
                condition.MatchingByteMax = dividedVM.MaxLength;
                SelectedItem = ReplaceRow(condition);
            }, e.Owner);
        }

        /// <summary>
        /// Rebuilds a row after its split setting or category changed, keeping its ID, Area and
        /// list position. A row with DivideInfo becomes a BarcodeParentRow whose component rows are
        /// kept, added or removed to match DivideInfo.TargetData; otherwise every component row of
        /// the area is removed. Example: rows for parts 1 and 2 exist and TargetData lists 1, 2 and
        /// 3, so rows 1 and 2 stay, part 3 is inserted after them, and nothing is removed.
        /// </summary>
        private ReadingCondition ReplaceRow(ReadingCondition condition)
        {
            var indexAtCurrentRow = ConditionRows.IndexOf(condition);

            // 文字数確定読取のダイアログでOKボタン押下時の処理
            if (!condition.ReadingCategory.IsBarcode())
            {
                // Only barcode categories keep a divide value on the area.
                condition.Area.DivideValue = null;
            }
            var areaId = condition.ID;
            var newRow = condition.DivideInfo != null
                        ? new BarcodeParentRow(areaId)
                        : new ReadingCondition(areaId);
            newRow.Area = condition.Area;
            newRow.DivideInfo = condition.DivideInfo;
            // The new row takes the old row's place and needs its own handlers, since it is a
            // different object.
            ConditionRows.Remove(condition);
            ConditionRows.Insert(indexAtCurrentRow, newRow);
            SetHandlerToRow(newRow);

            if (newRow.DivideInfo != null)
            {
                var parent = newRow as BarcodeParentRow;
                // Lazy query that reads ConditionRows again each time it is enumerated.
                var currentSubRows = ConditionRows.Where(r => r is BarcodeComponentRow && r.AreaNo == parent.AreaNo);
                foreach (var child in currentSubRows.Where(s => newRow.DivideInfo.TargetData.Any(td => td.DividedNo == s.DivideNo)))
                {
                    parent.AddComponentRow(child);
                }

                var newSubRows = newRow.DivideInfo.TargetData
                                .Where(td => !currentSubRows.Any(s => s.DivideNo == td.DividedNo))
                                .Select(td => parent.CreateSubRow(td));
                // New parts are inserted after the component rows that already exist.
                indexAtCurrentRow += currentSubRows.Count();

                foreach (var subRow in newSubRows)
                {
                    ConditionRows.Insert(++indexAtCurrentRow, subRow);
                    SetHandlerToRow(subRow);
                    parent.AddComponentRow(subRow);
                }

                // ToList takes a snapshot of the rows to drop before the list is changed.
                foreach (var removed in currentSubRows.Where(s => !newRow.DivideInfo.TargetData.Any(td => td.DividedNo == s.DivideNo)).ToList())
                {
                    ConditionRows.Remove(removed);
                }
            }
            else
            {
                RemoveSubRow(newRow.AreaNo);
            }
            return newRow;
        }

        /// <summary>
        /// ReadingConditionRowのイベントにハンドラを設定する
        /// </summary>
        /// <param name="row"></param>
        private void SetHandlerToRow(ReadingConditionRow row)
        {
            row.PropertyChanged += Condition_PropertyChanged;
            row.RowButtonClick += Condition_RowButtonClick;
            row.RowValuesValidate += Row_RowValuesValidate;
        }

        /// <summary>
        /// 読取条件の1行の値のチェックを行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Row_RowValuesValidate(object sender, RowValuesValidateEventArgs e)
        {
            // 日付形式の入力チェックを行う
            if (e.PropertyName == "TimeFormat")
            {
                if (MessageBox.OkCancel(ConMasDesigner.Domain.ValueDefinitions.CommonResource.WhetherToDeleteDateTimeDecisionSetting).Ok)
                {
                    e.IsOK = true;
                }
            }
        }

        /// <summary>
        /// Removes all component rows of one area and clears the parent's own component list, so
        /// that both stay in step.
        /// </summary>
        private void RemoveSubRow(int areaNo)
        {
            var subRows = ConditionRows.Where(r => r is BarcodeComponentRow && r.AreaNo == areaNo).ToList();
            foreach (var subRow in subRows)
            {
                ConditionRows.Remove(subRow);
            }
            if (ConditionRows.FirstOrDefault(r => r.AreaNo == areaNo && r is BarcodeParentRow) is BarcodeParentRow parent)
            {
                parent.RemoveComponents();
            }
        }

        private void _setTimeDecision(object args)
        {
        }

        /// <summary>
        /// True when the selection lies among the non-evidence rows and is an area row rather than
        /// a component row.
        /// </summary>
        private bool AnyRowExists() => SelectedIndex != -1 && SelectedIndex < RowCount && ConditionRows[SelectedIndex] is ReadingCondition;

        /// <summary>
        /// A new command object is created on every read, so raising PropertyChanged with the
        /// command's name makes the binding fetch a fresh one and evaluate CanExecute again.
        /// </summary>
        public ICommand AddCondition => new DelegateCommand()
        {
            CanExecuteHandler = rs =>
            {
                // Allows up to 30 area rows; evidence images are not counted.
                return AreaRowsExceptEvidenceImage.Count() < 30;
            },
            ExecuteHandler = ss =>
            {
                var condition = new ReadingCondition();
                // Numbers continue the sequence: with 4 areas the new one gets AreaNo 5.
                condition.AreaNo = AreaRowsExceptEvidenceImage.Count() + 1;
                condition.DictionarySelected = SelectedMasterId.HasValue;
                // The new row goes right after the last non-evidence row, which can be a component
                // row, so evidence-image rows stay at the end; with no such row it goes first.
                var lastRow = ConditionRows.LastOrDefault(r => r.ReadingCategory != ReadingCategory.EvidenceImage);
                var insertAt = 0;
                if (lastRow != null)
                {
                    insertAt = _getIndex(lastRow) + 1;
                }
                ConditionRows.Insert(insertAt, condition);
                SelectedItem = condition;

                //新しい項目用のrectを調整
                if (ReadingMode == ReadingMode.FixedArea)
                {
                    // In rectangle mode the default rectangle is moved off the top-left corners of
                    // the existing ones before the canvas is rebuilt.
                    ShiftRect(condition.Rect, AreaRows.Where(c => c != condition));
                    UpdateCanvasElements();
                }

                SetHandlerToRow(condition);
                OnPropertyChanged("Count");
                OnPropertyChanged("Export");
                OnPropertyChanged("AddCondition");
            }
        };

        /// <summary>
        /// 座標があらかじめ用意された一定の範囲内になるように調整する
        /// </summary>
        /// <param name="rect"></param>
        private static void ShiftRect(ReadingCondition.Rectangle rect, IEnumerable<ReadingCondition> conditions)
        {
            // Moves rect until its top-left corner differs from that of every other rectangle,
            // keeping its size. Attempt count adds (count%10)/9 of the space right of it (1 -
            // Right) to Left and count/29 of the space below it (1 - Bottom) to Top; count 0 is
            // the start point. Example: Left 0.1, Top 0.1, Right 0.2, Bottom 0.15 at count 1 gives
            // Left about 0.189 and Top about 0.129. The loop ends at count 29 or when an edge
            // would pass 1, keeping the last position.
            var count = 0;
            var newLeft = rect.Left;
            var newTop = rect.Top;
            while (conditions.Any(c => c.Rect != null
                                       && c.Rect.Left == newLeft
                                       && c.Rect.Top == newTop))
            {
                newLeft = rect.Left + (1 - rect.Right) * (count % 10) / 9;
                newTop = rect.Top + (1 - rect.Bottom) * count / 29;
                if (rect.Right + newLeft - rect.Left > 1 || rect.Bottom + newTop - rect.Top > 1 || count >= (30 - 1))
                {
                    break;
                }

                count++;
            }
            rect.Right += newLeft - rect.Left;
            rect.Bottom += newTop - rect.Top;
            rect.Left = newLeft;
            rect.Top = newTop;
        }

        private void Condition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = sender as ReadingConditionRow;

            // A renumbered area passes its new AreaNo to the Index of the canvas rectangle with
            // the same ID.
            if (e.PropertyName == "AreaNo")
            {
                var areaRow = row as ReadingCondition;
                var rects = CanvasElements.OfType<CanvasChild.Rect>();
                if (areaRow != null && rects != null && rects.Any())
                {
                    var r = rects.FirstOrDefault(r => r.ReadingConditionId == areaRow.ID);
                    if (r != null)
                    {
                        r.Index = areaRow.AreaNo;
                    }
                }
            }

            // A barcode parent whose category changed is rebuilt so that its type and component
            // rows match; the replacement row becomes the selection.
            if (e.PropertyName == namePropCat)
            {
                if (row is BarcodeParentRow)
                {
                    var condition = ReplaceRow(row as BarcodeParentRow);
                    row = condition;
                    condition.OnReadingCategoryChanged();
                    SelectedItem = condition;
                }
            }

            if (e.PropertyName == namePropName)
            {
                CheckNameLengthOfCondition(row);
            }
        }

        /// <summary>
        /// All rows share one name-length error entry, so it is cleared only when no row has a name
        /// over 100 characters; an empty name clears it directly. The error text is then shown at
        /// the bottom of the screen.
        /// </summary>
        private void CheckNameLengthOfCondition(ReadingConditionRow condition)
        {
            // 入力が空のときはエラーを削除
            if (String.IsNullOrEmpty(condition?.TargetName))
            {
                RemoveError(namePropName);
            }
            else if (condition.TargetName.Length > 100)
            {
                SetError(namePropName, CommonResource.OnNameOfArea);
            }
            else
            {
                // 他にエラーがないときはエラーを削除
                if (!ConditionRows.Any(c => !String.IsNullOrEmpty(c.TargetName) && c.TargetName.Length > 100))
                {
                    RemoveError(namePropName);
                }
            }

            DisplayErrorMessageToBottom();
        }
        /// <summary>
        /// 確定時に全項目のエラーメッセージを画面下部に表示
        /// </summary>
        private void DisplayErrorMessageToBottom()
        {
            // Joins every pending error into Message, and Caution is raised when that text is not
            // blank.
            Message = GetAllErrorMessages();
            Caution = !String.IsNullOrWhiteSpace(Message);
        }

        /// <summary>
        /// Enabled only while AnyRowExists holds.
        /// </summary>
        public ICommand DeleteCondition => new DelegateCommand()
        {
            CanExecuteHandler = rs =>
            {
                return AnyRowExists();
            },
            ExecuteHandler = argd =>
            {
                var item = SelectedItem as ReadingCondition;
                if (item == null)
                {
                    return;
                }
                // The component rows are removed before the area itself. The area just above is
                // then selected, or the top row when area 1 was deleted.
                var areaNo = item.AreaNo;
                RemoveSubRow(areaNo);

                ConditionRows.Remove(item);
                if (areaNo > 1)
                {
                    var prevCondition = AreaRows.First(a => a.AreaNo == (areaNo - 1));
                    var prevIndex = _getIndex(prevCondition);
                    SelectedIndex = prevIndex;
                }
                else
                {
                    SelectedIndex = 0;
                }

                // Later areas move down by one to close the gap: deleting area 2 of 4 turns areas
                // 3 and 4 into 2 and 3. A row numbered 31 keeps its number.
                var affectedConditions = AreaRows.Where(a => a.AreaNo > areaNo);
                foreach (var c in affectedConditions)
                {
                    if (c.AreaNo != 31)
                    {
                        c.AreaNo -= 1;
                    }
                }

                // The canvas drops the rectangle whose ID no longer matches any area.
                UpdateCanvasElements();
                OnPropertyChanged("Count");
                OnPropertyChanged("AddCondition");
                OnPropertyChanged("DeleteCondition");
                OnPropertyChanged("Export");
            }
        };

        /// <summary>
        /// Moves the selected area, with all of its component rows, above the previous area and
        /// swaps their AreaNo values; when a component is selected, its parent is moved.
        /// </summary>
        public ICommand MoveUp => new DelegateCommand()
        {
            CanExecuteHandler = args =>
            {
                return AvailableMoveUp();
            },
            ExecuteHandler = argd =>
            {
                var subRow = SelectedItem as BarcodeComponentRow;
                var condition = (subRow != null) ? subRow.ParentRow : SelectedItem as ReadingCondition;

                // 移動元
                var conditionIndex = _getIndex(condition);
                // Offset of the selection from its parent, so that a selected component stays
                // selected after the move.
                var selectedIndex = SelectedIndex - conditionIndex;

                // 移動先
                var newIndex = conditionIndex;
                // Steps back past component rows to the previous area row. Example: for rows A1,
                // B2, b-1, b-2, C3 with C3 selected, the search stops at B2 at index 1; C becomes
                // 2, B becomes 3, and the list reads A1, C2, B3, b-1, b-2.
                do
                {
                    newIndex--;
                } while (!(ConditionRows[newIndex] is ReadingCondition) && newIndex > 0);

                // 移動処理
                ConditionRows[conditionIndex].AreaNo--;
                ConditionRows[newIndex].AreaNo++;
                _moveRows(conditionIndex, newIndex);

                // SelectedIndex is updated only when the target position is above 0.
                if ((newIndex + selectedIndex) > 0)
                {
                    SelectedIndex = newIndex + selectedIndex;
                }

                OnPropertyChanged("MoveUp");
                OnPropertyChanged("MoveDown");
            }
        };

        /// <summary>
        /// 指定された位置に移動する
        /// </summary>
        /// <param name="oldIndex">移動元</param>
        /// <param name="newIndex">移動先</param>
        private void _moveRows(int oldIndex, int newIndex)
        {
            // Moves the row at oldIndex up to newIndex and, for a barcode parent, brings each
            // component in order directly below it. The component indexes are looked up lazily
            // inside the loop, after the earlier moves, because every move shifts the positions.
            var condition = ConditionRows[oldIndex];
            ConditionRows.Move(oldIndex, newIndex);
            if (condition is BarcodeParentRow parent)
            {
                foreach (var subRow in parent.components.Select(subRow =>
                         {
                             return _getIndex(subRow);
                         }))
                {
                    ConditionRows.Move(subRow, ++newIndex);
                }
            }
        }

        /// <summary>
        /// Downward variant: the parent lands at newIndex, then each component, taken from above
        /// it, is moved to the same newIndex. Example: A1, a-1, a-2, B2, C3 with A moved to index 3
        /// gives a-1, a-2, B2, A1, C3, and after both components move it gives B2, A1, a-1, a-2,
        /// C3.
        /// </summary>
        private void _moveRowsToBelow(int oldIndex, int newIndex)
        {
            var condition = ConditionRows[oldIndex];
            ConditionRows.Move(oldIndex, newIndex);
            if (condition is BarcodeParentRow parent)
            {
                foreach (BarcodeComponentRow subRow in parent.components)
                {
                    var index = _getIndex(subRow);
                    ConditionRows.Move(index, newIndex);
                }
            }
        }


        /// <summary>
        /// Moving up is allowed when the selected area, or the parent of a selected component, is
        /// not an evidence image and is not at index 0.
        /// </summary>
        private bool AvailableMoveUp()
        {
            var condition = SelectedItem as ReadingConditionRow;
            if (condition == null || condition.ReadingCategory == ReadingCategory.EvidenceImage)
            {
                return false;
            }
            var subRow = SelectedItem as BarcodeComponentRow;
            if (subRow != null)
            {
                condition = subRow.ParentRow;
            }
            return _getIndex(condition) > 0;
        }

        /// <summary>
        /// Moving down is allowed when the last row of the selected group, which is the last
        /// component for a barcode parent, lies above the last non-evidence row.
        /// </summary>
        private bool AvailableMoveDown()
        {
            var condition = SelectedItem as ReadingConditionRow;
            if (condition == null)
            {
                return false;
            }
            var subRow = SelectedItem as BarcodeComponentRow;
            if (subRow != null)
            {
                condition = subRow.ParentRow;
            }
            var index = _getIndex(condition);
            if (condition is BarcodeParentRow parent)
            {
                index = parent.components.Max(c => _getIndex(c));
            }
            var rowCount = ConditionRows.Count(r => r.ReadingCategory != ReadingCategory.EvidenceImage);

            return (index < rowCount - 1);
        }

        /// <summary>
        /// Finds a row's position by reference, scanning ConditionRows from the start; an empty
        /// list gives -1.
        /// </summary>
        private int _getIndex(ReadingConditionRow row)
        {
            var range = Enumerable.Range(0, ConditionRows.Count());
            if (!range.Any())
            {
                return -1;
            }
            return range.FirstOrDefault(r => ConditionRows[r] == row);
        }

        /// <summary>
        /// Moves the selected area group below the next area group and swaps their AreaNo values.
        /// </summary>
        public ICommand MoveDown => new DelegateCommand()
        {
            CanExecuteHandler = args =>
            {
                return AvailableMoveDown();
            },
            ExecuteHandler = argd =>
            {
                var subRow = SelectedItem as BarcodeComponentRow;
                var condition = (subRow != null) ? subRow.ParentRow : SelectedItem as ReadingCondition;

                // 移動元
                var conditionIndex = _getIndex(condition);
                var selectedIndex = SelectedIndex - conditionIndex;

                // 移動先
                var newIndex = conditionIndex;
                // Steps forward until it reaches a plain area row or the last component of another
                // barcode group; parent rows are stepped over so that the whole following group is
                // passed. RowCount keeps the search among non-evidence rows.
                do
                {
                    newIndex++;
                    if (ConditionRows[newIndex].RowType == ReadingConditionRowType.Normal
                            || (ConditionRows[newIndex].RowType == ReadingConditionRowType.Component
                                && (newIndex == RowCount - 1
                                    || ConditionRows[newIndex + 1].RowType != ReadingConditionRowType.Component)
                                && ConditionRows[newIndex].AreaNo != condition.AreaNo))
                    {
                        break;
                    }
                } while (newIndex < RowCount - 1);

                var row1 = ConditionRows[conditionIndex];
                row1.AreaNo++;
                var row2 = ConditionRows[newIndex];
                var row2Condition = row2 as BarcodeComponentRow;
                // When the target is a component, the AreaNo that changes is its parent's.
                if (row2Condition != null)
                {
                    row2 = row2Condition.ParentRow;
                }
                row2.AreaNo--;
                _moveRowsToBelow(conditionIndex, newIndex);

                // The moved row's position is read again, because the components that were above
                // it have shifted it.
                conditionIndex = _getIndex(row1);

                if (conditionIndex + selectedIndex < RowCount - 1)
                {
                    SelectedIndex = conditionIndex + selectedIndex;
                }

                OnPropertyChanged("MoveDown");
                OnPropertyChanged("MoveUp");
            }
        };
    }
}
