/*
 * Backs a window where each reading row gets a target: a sheet cluster, or a column of an output
 * table, plus an optional cluster for an evidence image. Rows are copied from a previous model.
 * CreateList builds per-sheet pages of clusters that are still free, and the current selection
 * narrows those pages to types that fit. Validation sets duplicate, type-mismatch and
 * missing-matching-column flags on rows, and Caution collects them; these flags gate the OK
 * command. Edits to column numbers are checked as they happen and rolled back from a stored copy
 * on error. OK writes the rows to Settings as Mappings, with the evidence mapping added last.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
using ConMasClient.Common;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using LibConMas.ImageDb;

namespace ConMasClient.ViewModels
{
    /// <summary>
    /// Raises PropertyChanged through its own event, while SetError, RemoveError, HasErrors and
    /// RaiseInputErrorEvent come from NotifyDataErrorInfoBaseClass and back the input-error message
    /// boxes.
    /// </summary>
    class MappingSettingWindowViewModel : NotifyDataErrorInfoBaseClass, INotifyPropertyChanged, IWindowViewModel
    {
        // PartialView: Mapping
        #region Settings property components

        private MappingSettings _settingsObject;

        /// <summary>
        /// The getter creates an empty MappingSettings on first read, so SetRowValueToModel can
        /// write MappingData without checking for null.
        /// </summary>
        public MappingSettings Settings
        {
            get
            {
                if (_settingsObject == null)
                {
                    _settingsObject = new MappingSettings();
                }
                return _settingsObject;
            }
            set
            {
                _settingsObject = value;
            }
        }

        #endregion

        private LanguageFile _la = new LanguageFile();

        /// <summary>
        /// _sheetId and _clusterId name the EdgeOCR cluster whose mapping is being edited, with a
        /// 1-based sheet number. They stay -1 unless the constructor gets a previous model with
        /// rows. The candidate lists and the duplicate check skip this cluster's own saved
        /// settings.
        /// </summary>
        private readonly int _sheetId = -1;

        private readonly int _clusterId = -1;

        /// <summary>
        /// Holds copies of the rows as last accepted. Row_PropertyChanged finds a row's copy by
        /// AreaNo and DividedNo, restores a rejected edit from it and writes an accepted edit into
        /// it.
        /// </summary>
        private List<MappingRow> _previousMappingRowValues = new List<MappingRow>();

        /// <summary>
        /// Master list of every cluster that could become a target, one entry per sheet with a
        /// 0-based SheetNo. SelectClusterSpecifiableInAllOutputTarget fills it and Filtering reads
        /// it, and the rows' own choices are never removed from it.
        /// </summary>
        private List<ClusterListSpecifiableInOutputTargetSet> _clusterListSpecifiableInOutputTarget = new List<ClusterListSpecifiableInOutputTargetSet>();
        /// <summary>
        /// The pages currently shown. _selectedSheetIndex indexes this list, so each time it is
        /// replaced the index must be put back in range, as SetClosestLowerSheetNo does.
        /// </summary>
        private List<ClusterListSpecifiableInOutputTargetSet> _afterFilteringForDisplay = new List<ClusterListSpecifiableInOutputTargetSet>();

        /// <summary>
        /// Candidate clusters on the current page. SetClusterList replaces the whole collection and
        /// raises the change notice itself, because this auto-property does not notify.
        /// </summary>
        public ObservableCollection<ClusterListSpecifiableInOutputTargetRow> OutputTargetRows { get; set; } = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>();
        /// <summary>
        /// The constructor and ChangeEvidenceImageItem add to this collection only when it is
        /// empty, and SetEvidenceImage reads index 0, so it holds at most one evidence row.
        /// </summary>
        public ObservableCollection<EvidenceImageItemRow> EvidenceImageItemRows { get; set; } = new ObservableCollection<EvidenceImageItemRow>();

        /// <summary>
        /// -1 means nothing is selected. The setters of this index and of _selectedIndex keep at
        /// least one of the two at -1.
        /// </summary>
        private int _selectedEvidenceImageIndex = -1;
        private AllConditionsSatisfiedFlag _allConditionsSatisfied = AllConditionsSatisfiedFlag.On;
        private int _selectedIndex = -1;
        
        #region View Model Constructor

        /// <summary>
        /// Copies the rows of previous into new MappingRow objects, so edits here leave previous
        /// unchanged. Rows, the stored copy and the evidence row are built only when previous and
        /// its Rows are non-null. Otherwise Rows stays null, and sheetid and clusterId are ignored.
        /// </summary>
        public MappingSettingWindowViewModel(MappingSettingWindowViewModel previous = null, int sheetid = -1, int clusterId = -1)
        {
            if (previous != null && previous.Rows != null)
            {
                _sheetId = sheetid;
                _clusterId = clusterId;

                List<MappingRow> rows = new List<MappingRow>();

                // Setting the flag to 0 runs ChangeEvidenceImageItem, which removes any evidence
                // row. The flag goes back to 1 only if a row with AreaNo 31 turns up below.
                IsSaveEvidenceImage = 0;

                foreach (MappingRow row in previous.Rows)
                {
                    // A row with AreaNo 31 becomes the evidence entry rather than a mapping row.
                    // This is the same AreaNo that SetEvidenceImage gives a new evidence row.
                    if (row.AreaNo != 31)
                    {
                        var m = new MappingRow(row);

                        // The name is filled only when the sheet and cluster resolve to an
                        // existing cluster in the context; otherwise it is blank. No error is
                        // shown because no property name is passed.
                        var ret = CheckSheetIdAndClusterId(m.SheetNo, m.ClusterIndex);
                        if (ret != null)
                        {
                            m.ClusterName = GetClusterName(ret.Value.sheetId, ret.Value.clusterId);
                        }
                        else
                        {
                            m.ClusterName = "";
                        }

                        rows.Add(m);
                    }
                    else
                    {
                        // When the destination is already Cluster, setting the flag to 1 adds an
                        // empty evidence row through ChangeEvidenceImageItem. That is why the
                        // branch for one existing row fills it in place. If several AreaNo 31 rows
                        // exist, the values of the last one remain.
                        IsSaveEvidenceImage = 1;

                        if (EvidenceImageItemRows.Count == 0)
                        {
                            EvidenceImageItemRow eItemRow = new EvidenceImageItemRow();
                            eItemRow.No = row.No;
                            eItemRow.ReadingConditionId = row.ReadingConditionId;
                            eItemRow.EvidenceImageSheetNo = row.SheetNo;
                            eItemRow.EvidenceImageClusterIndex = row.ClusterIndex;
                            EvidenceImageItemRows.Add(eItemRow);
                        }
                        else if (EvidenceImageItemRows.Count == 1)
                        {
                            EvidenceImageItemRows[0].No = row.No;
                            EvidenceImageItemRows[0].ReadingConditionId = row.ReadingConditionId;
                            EvidenceImageItemRows[0].EvidenceImageSheetNo = row.SheetNo;
                            EvidenceImageItemRows[0].EvidenceImageClusterIndex = row.ClusterIndex;
                        }
                    }
                }

                Rows = new ObservableCollection<MappingRow>(rows);

                // A single row has nothing to combine, so the all-conditions choice is hidden and
                // forced to Off. With two or more rows, the previous model's choice is kept.
                if (Rows.Count == 1)
                {
                    AllConditionsSatisfiedVisibility = Visibility.Hidden;
                    AllConditionsSatisfied = AllConditionsSatisfiedFlag.Off;
                }
                else
                {
                    AllConditionsSatisfiedVisibility = Visibility.Visible;
                    AllConditionsSatisfied = previous.AllConditionsSatisfied;
                }

                // The rows are copied a second time, so later edits to the live rows leave the
                // stored values unchanged.
                _previousMappingRowValues = new List<MappingRow>(rows.Select(row => new MappingRow(row)));

                // Sets the header check box from the copied rows' DuplicationJudgment values
                // before the window is shown.
                DuplicationJudgmentCheckedChanged();
            }

            // Every RaiseInputErrorEvent ends in an error message box through this handler.
            InputErrorEvent += MappingSettingWindowViewModel_InputErrorEvent;

            ToggleLayoutCommand = new DelegateCommand
            {
                ExecuteHandler = (args) => ToggleLayout()
            };
        }

        #endregion

        #region ToggleLayout Command
        /// <summary>
        /// This command is created once, in the constructor. The other commands are built anew on
        /// each get.
        /// </summary>
        public ICommand ToggleLayoutCommand { get; }
        #endregion

        #region Page Selection
        /// <summary>
        /// Page SheetNo values are 0-based, hence the +1: a page with SheetNo 2 is labelled as
        /// sheet 3. With no pages, the no-target text is shown instead.
        /// </summary>
        public string CurrentSheetName { get { return _afterFilteringForDisplay.Count == 0 ? _la.EdgeOCRMappingNoTarget : $"{_la.EdgeOCRMappingSheetNo} {_afterFilteringForDisplay[_selectedSheetIndex].SheetNo + 1}"; } }

        /// <summary>
        /// Shows the position among the filtered pages, for example (2/4) for the second of four
        /// pages. The text is empty when there are no pages.
        /// </summary>
        public string CurrentSheetNo { get { return _afterFilteringForDisplay.Count == 0 ? "" : $"({_selectedSheetIndex + 1}/{_afterFilteringForDisplay.Count})"; } }

        /// <summary>
        /// Index into _afterFilteringForDisplay of the page shown. It is reset to 0 for an empty
        /// list, so every reader checks Count before indexing.
        /// </summary>
        private int _selectedSheetIndex;

        private EvidenceImageItemRow? _selectedEvidenceImageItem;

        /// <summary>
        /// Selecting the evidence row narrows the candidates to clusters that can hold an image,
        /// but only once SelectedEvidenceImageIndex is set. The value is not compared with the old
        /// one, so selecting the same row again filters again.
        /// </summary>
        public EvidenceImageItemRow? SelectedEvidenceImageItem
        {
            get
            {
                return _selectedEvidenceImageItem;
            }
            set
            {
                _selectedEvidenceImageItem = value;
                OnPropertyChanged("SelectedEvidenceImageItem");

                if (SelectedEvidenceImageIndex != -1)
                {
                    SelectClusterSpecifiableInTargetRow();
                    CallPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A real index here clears the mapping-row selection, and SelectedIndex does the reverse.
        /// OutputSelection and DeleteSelection therefore act on one side only. Assigning -1 reaches
        /// the other setter, but its own cross-clear is skipped because one side is now -1, so the
        /// two setters don't call each other back and forth.
        /// </summary>
        public int SelectedEvidenceImageIndex
        {
            get
            {
                return _selectedEvidenceImageIndex;
            }
            set
            {
                if (!value.Equals(_selectedEvidenceImageIndex))
                {
                    _selectedEvidenceImageIndex = value;
                    OnPropertyChanged("SelectedEvidenceImageIndex");

                    if (SelectedIndex != -1 && SelectedEvidenceImageIndex != -1)
                    {
                        SelectedIndex = -1;
                        OnPropertyChanged("SelectedIndex");
                    }
                }
            }
        }

        private ClusterListSpecifiableInOutputTargetRow? _selectedOutputTargetItem;

        /// <summary>
        /// Notifying the two command property names makes bindings fetch new DelegateCommand
        /// instances, whose CanExecute then reflects the new candidate.
        /// </summary>
        public ClusterListSpecifiableInOutputTargetRow? SelectedOutputTargetItem
        {
            get
            {
                return _selectedOutputTargetItem;
            }
            set
            {
                _selectedOutputTargetItem = value;
                OnPropertyChanged("SelectedOutputTargetItem");
                OnPropertyChanged("OutputSelectionCommand");
                OnPropertyChanged("DeleteSelectionCommand");
            }
        }

        private int _selectedOutputTargetIndex;

        public int SelectedOutputTargetIndex
        {
            get
            {
                return _selectedOutputTargetIndex;
            }
            set
            {
                if (!value.Equals(_selectedOutputTargetIndex))
                {
                    _selectedOutputTargetIndex = value;
                    OnPropertyChanged("SelectedOutputTargetIndex");
                }
            }
        }
        #endregion

        #region ValidateMappingSettings 

        /// <summary>
        /// Runs the checks for the current destination, then the matching-column check, which
        /// applies to both, and last rebuilds Caution. Caution reads every flag, so it must run
        /// after the other checks. Evidence rows are validated only for the Cluster destination.
        /// </summary>
        public void ValidateMappingSettings()
        {
            if (ScanDataDestination == ScanDataDestination.Cluster)
            {
                ValidateMappingSettingsCluster();
                ValidateMappingSettingsClusterEvidence();
            }
            else
            {
                ValidateMappingSettingsOutputClumnNo();
            }

            SetIsExistMatchingNo();

            SetCautionMessage();
        }

        private void ValidateMappingSettingsCluster()
        {
            // Mappings saved on the cluster being edited are left out, so rows here are not
            // reported as duplicates of their own saved copies.
            var events = ParamModel.MainContext.EdgeOCRClusters.Where(x => x.SheetNo != _sheetId || x.ClusterIndex != _clusterId).ToList();

            var testData = GetMappingClusterExistData(events);


            foreach (var row in Rows)
            {
                // A row without a chosen cluster cannot clash or mismatch, so both of its flags
                // are cleared.
                if (row.SheetNo != null && row.ClusterIndex != null)
                {
                    SetIsDuplicateCluster(testData, row);

                    SetIsMismatchedCluster(row);
                }
                else
                {
                    row.HasDupliccationImportError = false;
                    row.HasMismatchedTypeImportError = false;
                }
            }
        }

        private void ValidateMappingSettingsClusterEvidence()
        {
            foreach (var imageItemRow in EvidenceImageItemRows)
            {
                if (imageItemRow.EvidenceImageSheetNo != null)
                {
                    // 証跡画像
                    var sheet = ParamModel.MainContext.Sheets.FirstOrDefault(s => s.SheetNo == (imageItemRow.EvidenceImageSheetNo - 1));
                    // The evidence SheetNo is 1-based and context sheets are 0-based, so evidence
                    // sheet 1 is looked up as SheetNo 0. A missing sheet or cluster leaves
                    // clusterType null, and ClusterType.Unknown (999) is checked in its
                    // place.
                    ClusterType? clusterType = sheet?.Clusters?.FirstOrDefault(c => c.Index == imageItemRow.EvidenceImageClusterIndex)?.ClusterType;
                    var checkResult = EdgeOCRMethods.IsEdgeOCRClusterOutputImage(clusterType ?? ClusterType.Unknown);

                    // The evidence row is flagged when its cluster cannot hold an image or another
                    // feature already uses it. OutputSelection always sets SheetNo and
                    // ClusterIndex together, so once SheetNo is set, ClusterIndex.Value is read
                    // alongside it.
                    if (!checkResult || !IsNotUsedByOtherFeatures(imageItemRow.EvidenceImageSheetNo.Value, imageItemRow.EvidenceImageClusterIndex.Value))
                    {
                        imageItemRow.HasMismatchedTypeImportError_Evidence = true;
                    }
                    else
                    {
                        imageItemRow.HasMismatchedTypeImportError_Evidence = false;
                    }
                }
                else
                {
                    imageItemRow.HasMismatchedTypeImportError_Evidence = false;
                }
            }
        }

        private void ValidateMappingSettingsOutputClumnNo()
        {
            // Only the first output table in the dictionary is used. When there is none, or
            // OutputTables is null, the row flags keep their earlier values.
            ClusterTable table = OutputTables?.FirstOrDefault().Value;
            if (table == null)
            {
                return;
            }
            foreach (var row in Rows)
            {
                if (row.OutputColumnNo != null)
                {
                    row.HasDupliccationImportError = IsDuplicateOutputColumnNo(row);
                    // The row is type-mismatched when its number is not the Index of any table
                    // column, or when the column found by position has a cluster type that doesn't
                    // fit the row's category.
                    row.HasMismatchedTypeImportError = !IsOutputColumn(row) || IsMismatchedOutputColumnNo(table, row);
                }
                else
                {
                    row.HasDupliccationImportError = false;
                    row.HasMismatchedTypeImportError = false;
                }
            }
        }

        /// <summary>
        /// The row counts itself among Rows, so a second use is needed there. For example, two rows
        /// both on sheet 2, cluster 5 give a count of 2, and both rows are flagged. A single use in
        /// another EdgeOCR cluster's saved mappings is enough to flag the row.
        /// </summary>
        private void SetIsDuplicateCluster(List<(int, int, Mapping)> mappings, MappingRow row)
        {
            if (mappings.Count(m => m.Item3.SheetNo == row.SheetNo && m.Item3.ClusterIndex == row.ClusterIndex) > 0 || Rows.Count(r => r.SheetNo == row.SheetNo && r.ClusterIndex == row.ClusterIndex) > 1)
            {
                row.HasDupliccationImportError = true;
            }
            else
            {
                row.HasDupliccationImportError = false;
            }
        }

        private void SetIsMismatchedCluster(MappingRow row)
        {
            // Row SheetNo is 1-based and context sheets are 0-based, hence the -1. A cluster that
            // can't be found is checked as ClusterType.Unknown (999).
            var sheet = ParamModel.MainContext.Sheets.FirstOrDefault(s => s.SheetNo == (row.SheetNo - 1));
            ClusterType? clusterType = sheet?.Clusters?.FirstOrDefault(c => c.Index == row.ClusterIndex)?.ClusterType;

            var tempClusterType = clusterType ?? ClusterType.Unknown;

            // GetFunc picks the type check from the category and the formats. The .Value reads
            // below cannot hit null, because ValidateMappingSettingsCluster calls this only for
            // rows that have both SheetNo and ClusterIndex.
            var func = GetFunc(row.Category, row.DateFormat, row.TimeFormat);

            var checkResult = func.Invoke(tempClusterType);

            if (!IsNotUsedByOtherFeatures(row.SheetNo.Value, row.ClusterIndex.Value) || !checkResult)
            {
                row.HasMismatchedTypeImportError = true;
            }
            else
            {
                row.HasMismatchedTypeImportError = false;
            }
        }

        /// <summary>
        /// The row counts itself, so a count above 1 means another row uses the same number. Rows
        /// with a null number would all match each other, which is why callers skip them.
        /// </summary>
        private bool IsDuplicateOutputColumnNo(MappingRow row)
        {
            if (Rows.Count(r => r.OutputColumnNo == row.OutputColumnNo) > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the column by position, OutputColumnNo - 1, and parses its ClusterType text into
        /// the enum. A row is not reported when the table is too short or the text does not parse.
        /// For example, with 3 columns and OutputColumnNo 5, colType stays null, TryParse fails and
        /// the result is false. OutputColumnNo must be non-null when this is called.
        /// </summary>
        private bool IsMismatchedOutputColumnNo(ClusterTable table, MappingRow row)
        {
            var func = GetFunc (row.Category, row.DateFormat, row.TimeFormat);


            string? colType = null;
            if (table.Columns.Count >= row.OutputColumnNo.Value)
            {
                colType = table.Columns[row.OutputColumnNo.Value - 1].ClusterType;
            }
            if (Enum.TryParse<ClusterType>(colType, out ClusterType type))
            {
                if (!func.Invoke(type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs for both destinations and sets the flag on every row whose matching column number
        /// is not a column Index of the matching table.
        /// </summary>
        private void SetIsExistMatchingNo()
        {
            foreach (var row in Rows)
            {
                if (!CheckMatchingTableNoExistence(row))
                {
                    row.HasMatchingColumnImportError = true;
                }
                else
                {
                    row.HasMatchingColumnImportError = false;
                }

            }
        }

        /// <summary>
        /// Rebuilds Caution from empty, one line per kind of problem in a fixed order: type
        /// mismatch, then duplication, then a missing matching column. The mismatch line names
        /// either a cluster or an output column, depending on the destination. Notifying OK makes
        /// the binding fetch a new OK command, whose CanExecute then reads the updated flags.
        /// </summary>
        private void SetCautionMessage()
        {
            Caution = "";
            if (Rows.Any(x => x.HasMismatchedTypeImportError) || EvidenceImageItemRows.Any(x=>x.HasMismatchedTypeImportError_Evidence))
            {
                if (ScanDataDestination == ScanDataDestination.Cluster)
                {
                    Caution = SetMessage(Caution, string.Format(_la.EdgeOCRMappingWarnMessage1, _la.DefaultClusterName));
                }
                else
                {
                    Caution = SetMessage(Caution, string.Format(_la.EdgeOCRMappingWarnMessage1, _la.EdgeOCROutputTableColumnNo));
                }
            }
            if (Rows.Any(x => x.HasDupliccationImportError))
            {
                Caution = SetMessage(Caution, _la.EdgeOCRMappingWarnMessage2);
            }
            if (Rows.Any(x => x.HasMatchingColumnImportError))
            {
                Caution = SetMessage(Caution, _la.EdgeOCRMappingWarnMessage3);
            }
            OnPropertyChanged("OK");
        }

        /// <summary>
        /// Inserts a line break only when text is already present, so Caution never starts with an
        /// empty line.
        /// </summary>
        private string SetMessage(string baseMessage, string additionalMessage)
        {
            if (baseMessage != "")
            {
                baseMessage += Environment.NewLine;
            }
            return baseMessage + string.Format(additionalMessage);
        }

        #endregion

        #region MatchingColumn Setting

        /// <summary>
        /// With no matching table, rows that still hold a matching column number trigger a prompt.
        /// Confirming clears those numbers and returns true; cancelling returns false and leaves
        /// the rows as they are. With a matching table, or with no such rows, it returns true
        /// without asking.
        /// </summary>
        public bool CheckReferenceMatchingTableIfColumnSet()
        {
            if (MatchingTable == null)
            {
                if (Rows.Any(row => row.MatchingColumnNo != null))
                {
                    if (ConMasClient.Common.MessageBox.OkCancel(_la.EdgeOCRMappingErrMessage4).Yes == true)
                    {
                        // If the row handlers are attached, each cleared number goes through
                        // Row_PropertyChanged. There the missing matching table lets the existence
                        // check pass, so the stored copy is updated as well.
                        foreach (var row in Rows.Where(row => row.MatchingColumnNo != null).ToList())
                        {
                            row.MatchingColumnNo = null;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            return true;
        }

        #endregion

        #region UpdateCommands
        /// <summary>
        /// Builds the candidate pages once the data is loaded. It fills the master list, then makes
        /// a display copy with new row objects so that removals here leave the master list intact.
        /// It then drops clusters already chosen by mapping rows or the evidence row. Along the way
        /// it refreshes each row's cluster name and applies matching-column eligibility, then shows
        /// the current page and validates everything.
        /// </summary>
        public void CreateList()
        {
            SelectClusterSpecifiableInAllOutputTarget();

            _afterFilteringForDisplay = _clusterListSpecifiableInOutputTarget.Select(x => new ClusterListSpecifiableInOutputTargetSet
            {
                SheetNo = x.SheetNo,
                SheetName = x.SheetName,
                OutputTargetRows = x.OutputTargetRows.Select(y => new ClusterListSpecifiableInOutputTargetRow()
                {
                    SpecifiableClusterIndex = y.SpecifiableClusterIndex,
                    SpecifiableClusterName = y.SpecifiableClusterName,
                    SpecifiableClusterType = y.SpecifiableClusterType
                }).ToList()
            }).ToList();

            foreach (var row in Rows)
            {
                if (row.SheetNo != null && row.ClusterIndex != null)
                {
                    row.ClusterName = GetClusterName(row.SheetNo.Value - 1, row.ClusterIndex.Value);

                    // A row on sheet 3 removes its cluster from the page with SheetNo 2. When that
                    // sheet has no page, nothing is removed.
                    _afterFilteringForDisplay.FirstOrDefault(i => i.SheetNo == row.SheetNo - 1)?.OutputTargetRows.RemoveAll(item2 => item2.SpecifiableClusterIndex == row.ClusterIndex);
                }
                // Runs for every row, including rows with no cluster, so a row that cannot use the
                // matching table always loses its matching column number.
                CheckMatchingTableNotTarget(row);
            }
            
            if(EvidenceImageItemRows.Count > 0)
            {

                foreach (var eRow in EvidenceImageItemRows)
                {
                    if (eRow.EvidenceImageSheetNo != null)
                    {
                        var sheetNo = eRow.EvidenceImageSheetNo;
                        var clusterIndex = eRow.EvidenceImageClusterIndex;
                        eRow.EvidenceImageClusterName = GetClusterName(sheetNo.Value - 1, clusterIndex.Value);

                        _afterFilteringForDisplay.FirstOrDefault(x => x.SheetNo == sheetNo - 1)?.OutputTargetRows.RemoveAll(x => x.SpecifiableClusterIndex == clusterIndex);
                    }
                }
            }


            SetClusterList(_afterFilteringForDisplay);

            ValidateMappingSettings();
        }

        /// <summary>
        /// Takes a 0-based sheet number. It returns null when the sheet, its cluster list or the
        /// cluster is absent.
        /// </summary>
        private string? GetClusterName(int sheetNo, int clusterIndex)
        {
            var sheet = ParamModel.MainContext.Sheets.FirstOrDefault(x => x.SheetNo == sheetNo);
            var cluster = sheet?.Clusters?.FirstOrDefault(c => c.Index == clusterIndex);
            return cluster?.Name;
        }

        /// <summary>
        /// Shows the page at _selectedSheetIndex, which must be within range whenever the list is
        /// non-empty. An empty list gives an empty collection.
        /// </summary>
        private void SetClusterList(List<ClusterListSpecifiableInOutputTargetSet> outputTargetSets)
        {
            if(outputTargetSets.Count == 0)
            {
                OutputTargetRows = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>();
            }
            else
            {
                OutputTargetRows = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>(outputTargetSets[_selectedSheetIndex].OutputTargetRows);
            }
            OnPropertyChanged("OutputTargetRows");
        }

        /// <summary>
        /// Collects, per sheet, the clusters that may become targets. A cluster qualifies when it
        /// is not the cluster being edited and is not used by another feature. Its type must also
        /// allow EdgeOCR output, no other EdgeOCR cluster may already map it, and no cell of the
        /// matching table may refer to it. Sheets with no qualifying cluster get no entry, and the
        /// results are added to the existing master list.
        /// </summary>
        private void SelectClusterSpecifiableInAllOutputTarget()
        {
            var events = ParamModel.MainContext.EdgeOCRClusters.Where(x => x.SheetNo != _sheetId || x.ClusterIndex != _clusterId).ToList();
            var settingClusterMappings = GetMappingClusterExistData(events);
            

            foreach (var sheet in ParamModel.MainContext.Sheets)
            {
                List<ClusterListSpecifiableInOutputTargetRow> outputTargetRow = new List<ClusterListSpecifiableInOutputTargetRow>();

                foreach (var cluster in sheet.Clusters)
                {
                    // _sheetId is 1-based, so it is compared with sheet.SheetNo + 1.
                    if (sheet.SheetNo + 1 == _sheetId && cluster.Index == _clusterId)
                    {
                        continue;
                    }
                    if (IsNotUsedByOtherFeatures(sheet.SheetNo + 1, cluster.Index) && 
                        EdgeOCRMethods.IsEdgeOCRClusterAllOutput(cluster.ClusterType) && 
                        !settingClusterMappings.Any(m => m.Item3.SheetNo - 1 == sheet.SheetNo && m.Item3.ClusterIndex == cluster.Index))
                    {
                        // The != true test lets the cluster through when there is no matching
                        // table, because the null-conditional then yields null.
                        if(MatchingTable?.Columns.Any(m => m.Cells != null && m.Cells.Any(c => c.SheetNo - 1 == sheet.SheetNo && c.Index == cluster.Index)) != true)
                        { 
                            ClusterListSpecifiableInOutputTargetRow row = new ClusterListSpecifiableInOutputTargetRow();
                            row.SpecifiableClusterIndex = cluster.Index;
                            row.SpecifiableClusterName = cluster.Name;
                            row.SpecifiableClusterType = cluster.ClusterType;

                            outputTargetRow.Add(row);
                        }
                    }
                }

                if (outputTargetRow.Any())
                {
                    ClusterListSpecifiableInOutputTargetSet outputTargetSet = new ClusterListSpecifiableInOutputTargetSet();

                    outputTargetSet.SheetNo = sheet.SheetNo;
                    outputTargetSet.SheetName = sheet.Name;
                    outputTargetSet.OutputTargetRows = new List<ClusterListSpecifiableInOutputTargetRow>(outputTargetRow);

                    _clusterListSpecifiableInOutputTarget.Add(outputTargetSet);
                }
            }
        }
        /// <summary>
        /// Flattens the saved mappings of the given EdgeOCR clusters into tuples of owner SheetNo,
        /// owner ClusterIndex and the mapping itself. A cluster with no settings or no mapping data
        /// adds nothing, and mappings without both a sheet and a cluster are dropped.
        /// </summary>
        private List<(int, int, Mapping)> GetMappingClusterExistData(List<EdgeOCRCluster> target)
        {
            return
               target.SelectMany(c => (c.MappingSettings?.MappingData?.Mappings ?? Array.Empty<Mapping>())
                   .Select(m => (c.SheetNo, c.ClusterIndex, m)))
                   .Where(x => x.m.SheetNo != null && x.m.ClusterIndex != null)
                   .ToList();
        }

        /// <summary>
        /// True when the shared check returns no message for this 1-based sheet number and cluster
        /// index, that is, when no other feature uses the cluster.
        /// </summary>
        private bool IsNotUsedByOtherFeatures(int sheetNo, int clusterIndex)
        {
            return string.IsNullOrEmpty(ConMasDesigner.Domain.Helpers.EdgeOCRMethods.CheckEdgeOCROutputClusterIsUsedByOtherFeature(new ClusterIdentification() { SheetNo = sheetNo, Index = clusterIndex }, ParamModel.MainContext));
        }

        /// <summary>
        /// Rebuilds the visible pages for the current selection. A selected mapping row shows
        /// clusters fitting its type, the evidence row shows clusters that can hold an image, and
        /// no selection shows the whole master list. The sheet shown before is remembered, so the
        /// view stays on that sheet or the nearest lower one.
        /// </summary>
        private void SelectClusterSpecifiableInTargetRow()
        {
            List<ClusterListSpecifiableInOutputTargetSet> afterFiltering = new List<ClusterListSpecifiableInOutputTargetSet>();

            int oldSheetNo = -1;
            if (_afterFilteringForDisplay.Count > 0)
            {
                oldSheetNo = _afterFilteringForDisplay[_selectedSheetIndex].SheetNo;
            }

            if (SelectedIndex != -1)
            {
                afterFiltering = Filtering(GetFunc(SelectedItem.Category, SelectedItem.DateFormat, SelectedItem.TimeFormat));
            }
            else if (SelectedEvidenceImageIndex != -1)
            {
                afterFiltering = Filtering(EdgeOCRMethods.IsEdgeOCRClusterOutputImage);
            }
            else
            {
                afterFiltering = _clusterListSpecifiableInOutputTarget;
            }

            SetClosestLowerSheetNo(afterFiltering, oldSheetNo);

            _afterFilteringForDisplay = afterFiltering;

            SetClusterList(afterFiltering);
        }

        /// <summary>
        /// The order matters: the category decides first, and only categories not covered fall back
        /// to the formats, where a date format wins over a time format. For example, another
        /// category with an empty DateFormat and a set TimeFormat gets the time check, and with
        /// both formats empty it gets the default check.
        /// </summary>
        private Func<ClusterType, bool> GetFunc(ReadingCategory category, string dateFormat, string timeFormat)
        {
            if (EdgeOCRMethods.IsMappingDefault(category))
            {
                return EdgeOCRMethods.IsEdgeOCRClusterOutputDefault;
            }
            else if (category == ReadingCategory.DateTime)
            {
                return EdgeOCRMethods.IsEdgeOCRClusterOutputDateTime;
            }
            else if (category == ReadingCategory.Time)
            {
                return EdgeOCRMethods.IsEdgeOCRClusterOutputTime;
            }
            else
            {
                if (!string.IsNullOrEmpty(dateFormat))
                {
                    return EdgeOCRMethods.IsEdgeOCRClusterOutputDateTime;
                }
                else if (string.IsNullOrEmpty(dateFormat) && !string.IsNullOrEmpty(timeFormat))
                {
                    return EdgeOCRMethods.IsEdgeOCRClusterOutputTime;
                }
                else
                {
                    return EdgeOCRMethods.IsEdgeOCRClusterOutputDefault;

                }
            }

        }

        /// <summary>
        /// Keeps candidates whose type passes checkMethod and that no mapping row or evidence row
        /// already uses; the master list still contains clusters the rows have taken. Pages keep
        /// the master order. i is the index of the page added last, and since the loop finishes one
        /// sheet before starting the next, a matching SheetNo is that last page as long as each
        /// sheet appears once in the master list.
        /// </summary>
        private List<ClusterListSpecifiableInOutputTargetSet> Filtering(Func<ClusterType, bool> checkMethod)
        {
            List<ClusterListSpecifiableInOutputTargetSet> afterFiltering = new List<ClusterListSpecifiableInOutputTargetSet>();

            int i = -1;

            foreach (var item in _clusterListSpecifiableInOutputTarget)
            {
                foreach (var item2 in item.OutputTargetRows)
                {
                    // 評価単位がクラスタタイプに合致かつ、すでに取り込んだ時点のメモリに保存されている行とクラスタが重複していない場合、抽出する
                    if (checkMethod.Invoke(item2.SpecifiableClusterType) && !Rows.Any(r => r.SheetNo - 1 == item.SheetNo && r.ClusterIndex == item2.SpecifiableClusterIndex) &&
                        !EvidenceImageItemRows.Any(r => r.EvidenceImageSheetNo - 1 == item.SheetNo && r.EvidenceImageClusterIndex == item2.SpecifiableClusterIndex))
                    {
                        if (afterFiltering.Any(p => p.SheetNo == item.SheetNo))
                        {
                            afterFiltering[i].OutputTargetRows.Add(item2);
                        }
                        else
                        {
                            ClusterListSpecifiableInOutputTargetSet set = new ClusterListSpecifiableInOutputTargetSet();

                            set.SheetNo = item.SheetNo;
                            set.SheetName = item.SheetName;
                            set.OutputTargetRows = new List<ClusterListSpecifiableInOutputTargetRow>() { item2 };

                            afterFiltering.Add(set);
                            i++;
                        }
                    }
                }
            }
            return afterFiltering;
        }

        /// <summary>
        /// Picks the page with the largest sheet number not above the previous one, or else the
        /// first page. For example, sheets 0, 2 and 5 with a previous sheet of 3 give index 1, and
        /// a previous sheet of -1 matches nothing and gives index 0. An empty list sets the index
        /// to 0.
        /// </summary>
        private void SetClosestLowerSheetNo(List<ClusterListSpecifiableInOutputTargetSet> page, int sheetNo)
        {
            if (page.Count == 0)
            {
                _selectedSheetIndex = 0;
            }
            else
            {
                var ret = page.Select(x => x.SheetNo).OrderBy(x => x).ToList().FindLastIndex(x => x <= sheetNo);
                _selectedSheetIndex = ret >= 0 ? ret : 0;
            }

            // Drops the chosen candidate when the previous sheet's page no longer lists its
            // cluster index, for example right after it was assigned to a row.
            if (SelectedOutputTargetIndex != -1 && SelectedOutputTargetItem != null &&
         !page.Where(p => p.SheetNo == sheetNo)
            .Any(p => p.OutputTargetRows
            .Any(row => row.SpecifiableClusterIndex == SelectedOutputTargetItem.SpecifiableClusterIndex)))
            {
                SelectedOutputTargetIndex = -1;
                SelectedOutputTargetItem = null;
            }
        }

        /// <summary>
        /// A new command is built on each get, so CanExecute is read again whenever this name is
        /// notified. It needs a chosen candidate plus either a selected evidence row or a selected
        /// mapping row.
        /// </summary>
        public ICommand OutputSelectionCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => SelectedOutputTargetItem != null && ((SelectedEvidenceImageIndex != -1 && SelectedEvidenceImageItem != null) || (SelectedIndex != -1 && SelectedItem != null)),
                    ExecuteHandler = (args) =>
                    {
                        OutputSelection();
                        CallPropertyChanged();
                    }
                };
            }
        }

        /// <summary>
        /// Writes the chosen candidate into the selected row and stores the sheet 1-based, so page
        /// SheetNo 0 becomes 1. It then rechecks errors if any were showing, and filters again so
        /// that the cluster leaves the candidate list.
        /// </summary>
        private void OutputSelection()
        {
            if (SelectedOutputTargetItem == null)
            {
                return;
            }

            if (SelectedEvidenceImageIndex != -1 && SelectedEvidenceImageItem != null)
            {
                SelectedEvidenceImageItem.EvidenceImageSheetNo = _afterFilteringForDisplay[_selectedSheetIndex].SheetNo + 1;
                SelectedEvidenceImageItem.EvidenceImageClusterIndex = SelectedOutputTargetItem.SpecifiableClusterIndex;
                SelectedEvidenceImageItem.EvidenceImageClusterName = SelectedOutputTargetItem.SpecifiableClusterName;

                ClearEvidenceClusterImportError();
            }

            if (SelectedIndex != -1 && SelectedItem != null)
            {
                SelectedItem.SheetNo = _afterFilteringForDisplay[_selectedSheetIndex].SheetNo + 1;
                SelectedItem.ClusterIndex = SelectedOutputTargetItem.SpecifiableClusterIndex;
                SelectedItem.ClusterName = SelectedOutputTargetItem.SpecifiableClusterName;

                ClearClusterImportError();
            }

            SelectClusterSpecifiableInTargetRow();
        }

        private void ClearClusterImportError()
        {

            // エラーがないなら何もしない
            if (!Rows.Any(r => r.HasDupliccationImportError || r.HasMismatchedTypeImportError))
            {
                return;
            }

            // 重複のエラーをクリアするために全ての行をチェックし直す
            ValidateMappingSettingsCluster();

            // エラーメッセージ表示を再更新する
            SetCautionMessage();
        }

        private void ClearEvidenceClusterImportError()
        {
            // エラーがないなら何もしない
            if (!EvidenceImageItemRows.Any(r => r.HasMismatchedTypeImportError_Evidence))
            {
                return;
            }

            // エラーをクリアするために全ての行をチェックし直す
            ValidateMappingSettingsClusterEvidence();

            // エラーメッセージ表示を再更新する
            SetCautionMessage();
        }

        /// <summary>
        /// Enabled only when the selected side already has a cluster assigned. The evidence side is
        /// tested first.
        /// </summary>
        public ICommand DeleteSelectionCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => CanExecuteDeleteSelection(),
                    ExecuteHandler = (args) =>
                    {
                        DeleteSelection();
                        CallPropertyChanged();
                    }
                };
            }
        }

        private bool CanExecuteDeleteSelection()
        {
            if (SelectedEvidenceImageIndex != -1 && SelectedEvidenceImageItem != null)
            {
                return SelectedEvidenceImageItem.EvidenceImageSheetNo != null;
            }

            if (SelectedIndex != -1 && SelectedItem != null)
            {
                return SelectedItem.SheetNo != null;
            }

            return false;
        }

        /// <summary>
        /// Clears the sheet, cluster and name of the selected row, rechecks errors and filters
        /// again. Filtering rebuilds from the master list and now finds no row using the cluster,
        /// so the freed cluster reappears among the candidates without being added back.
        /// </summary>
        private void DeleteSelection()
        {
            if (SelectedEvidenceImageIndex != -1 && SelectedEvidenceImageItem != null)
            {
                if (SelectedEvidenceImageItem.EvidenceImageSheetNo != null)
                {
                    SelectedEvidenceImageItem.EvidenceImageSheetNo = null;
                    SelectedEvidenceImageItem.EvidenceImageClusterIndex = null;
                    SelectedEvidenceImageItem.EvidenceImageClusterName = "";

                    ClearEvidenceClusterImportError();
                }
            }

            if (SelectedIndex != -1 && SelectedItem != null)
            {
                if (SelectedItem.SheetNo != null)
                {
                    SelectedItem.SheetNo = null;
                    SelectedItem.ClusterIndex = null;
                    SelectedItem.ClusterName = "";

                    ClearClusterImportError();
                }
            }
            SelectClusterSpecifiableInTargetRow();
        }

        /// <summary>
        /// The move commands are enabled only when there is more than one page and the move would
        /// change the index. Each one shows the new page and notifies the labels and commands
        /// again.
        /// </summary>
        public ICommand MoveFirstSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => _selectedSheetIndex > 0 && _afterFilteringForDisplay.Count > 1,
                    ExecuteHandler = (args) =>
                    {
                        _selectedSheetIndex = 0;
                        SetClusterList(_afterFilteringForDisplay);
                        CallPropertyChanged();
                    }
                };
            }
        }

        public ICommand MovePreviousSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => _selectedSheetIndex > 0 && _afterFilteringForDisplay.Count > 1,
                    ExecuteHandler = (args) =>
                    {
                        if (_selectedSheetIndex != 0)
                        {
                            _selectedSheetIndex -= 1;
                            SetClusterList(_afterFilteringForDisplay);
                            CallPropertyChanged();
                        }
                    }
                };
            }
        }

        public ICommand MoveNextSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => _selectedSheetIndex < _afterFilteringForDisplay.Count() - 1 && _afterFilteringForDisplay.Count > 1,
                    ExecuteHandler = (args) =>
                    {
                        if (_selectedSheetIndex != _afterFilteringForDisplay.Count() - 1)
                        {
                            _selectedSheetIndex += 1;
                            SetClusterList(_afterFilteringForDisplay);
                            CallPropertyChanged();
                        }
                    }
                };
            }
        }

        public ICommand MoveLastSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => _selectedSheetIndex < _afterFilteringForDisplay.Count() - 1 && _afterFilteringForDisplay.Count > 1,
                    ExecuteHandler = (args) =>
                    {
                        _selectedSheetIndex = _afterFilteringForDisplay.Count() - 1;
                        SetClusterList(_afterFilteringForDisplay);
                        CallPropertyChanged();
                    }
                };
            }
        }

        /// <summary>
        /// The commands are rebuilt on each get, so notifying their names is what refreshes which
        /// buttons are enabled, along with the two page labels.
        /// </summary>
        private void CallPropertyChanged()
        {
            OnPropertyChanged("MoveFirstSheetCommand");
            OnPropertyChanged("MovePreviousSheetCommand");
            OnPropertyChanged("MoveNextSheetCommand");
            OnPropertyChanged("MoveLastSheetCommand");
            OnPropertyChanged("CurrentSheetName");
            OnPropertyChanged("CurrentSheetNo");
            OnPropertyChanged("OutputSelectionCommand");
            OnPropertyChanged("DeleteSelectionCommand");
        }
        #endregion

        #region ToggleLayout

        /// <summary>
        /// Places the OK button and sizes the grid for the destination. Cluster gives column 0 with
        /// spans 1 and 1; an output table gives column 2 with spans 3 and 2. The
        /// ScanDataDestination setter does not call this, so it runs through ToggleLayoutCommand or
        /// a direct call.
        /// </summary>
        public void ToggleLayout()
        {
            OKGridColumn = (ScanDataDestination == ScanDataDestination.Cluster) ? 0 : 2;

            DataGridColumnSpan = (ScanDataDestination == ScanDataDestination.Cluster) ? 1 : 3;

            DataGridRowSpan = (ScanDataDestination == ScanDataDestination.Cluster) ? 1 : 2;
        }

        private int _oKGridColumn;

        public int OKGridColumn
        {
            get
            {
                return _oKGridColumn;
            }
            set
            {
                _oKGridColumn = value;
                OnPropertyChanged("OKGridColumn");
            }
        }

        private int _dataGridColumnSpan;

        public int DataGridColumnSpan
        {
            get
            {
                return _dataGridColumnSpan;
            }
            set
            {
                _dataGridColumnSpan = value;
                OnPropertyChanged("DataGridColumnSpan");
            }
        }

        private int _dataGridRowSpan;

        public int DataGridRowSpan
        {
            get
            {
                return _dataGridRowSpan;
            }
            set
            {
                _dataGridRowSpan = value;
                OnPropertyChanged("DataGridRowSpan");
            }
        }

        private int _isSaveEvidenceImage;
        /// <summary>
        /// Only the value 1 turns the evidence row on. Every set, even to the same value, runs
        /// ChangeEvidenceImageItem again.
        /// </summary>
        public int IsSaveEvidenceImage
        {
            get
            {
                return _isSaveEvidenceImage;
            }
            set
            {
                _isSaveEvidenceImage = value;
                OnPropertyChanged("IsSaveEvidenceImage");
                ChangeEvidenceImageItem();
            }
        }

        /// <summary>
        /// The evidence row exists only while the destination is Cluster and the flag is 1. In that
        /// case one empty row is added if none exists, and the evidence selection is reset. In
        /// every other case the row is removed and Caution is rebuilt, since its evidence error no
        /// longer applies.
        /// </summary>
        private void ChangeEvidenceImageItem()
        {
            if (ScanDataDestination == ScanDataDestination.Cluster && IsSaveEvidenceImage == 1)
            {
                EvidenceImageItemVisibility = Visibility.Visible;

                if (EvidenceImageItemRows.Count == 0)
                {
                    EvidenceImageItemRow eItemRow = new EvidenceImageItemRow();
                    EvidenceImageItemRows.Add(eItemRow);
                    OnPropertyChanged("EvidenceImageItemRows");
                    SelectedEvidenceImageIndex = -1;
                }
            }
            else
            {
                EvidenceImageItemVisibility = Visibility.Collapsed;
                if (EvidenceImageItemRows.Count > 0)
                {
                    EvidenceImageItemRows.Clear();
                    OnPropertyChanged("EvidenceImageItemRows");
                    SetCautionMessage();
                }

            }
        }

        private Visibility _evidenceImageItemVisibility;
        public Visibility EvidenceImageItemVisibility
        {
            get
            {
                return _evidenceImageItemVisibility;
            }
            set
            {
                _evidenceImageItemVisibility = value;
                OnPropertyChanged("EvidenceImageItemVisibility");
            }
        }

        private ScanDataDestination _scanDataDestination;

        #endregion

        void MappingSettingWindowViewModel_InputErrorEvent(object sender, InputErrorEventArgs e)
        {
            ConMasClient.Common.MessageBox.Error(e.Message);
        }

        #region ContentRendered
        /// <summary>
        /// Attaches Row_PropertyChanged once per row and marks the row, so a later render does not
        /// attach the handler twice. Rows added afterwards, such as the evidence row in
        /// SetEvidenceImage, get no handler.
        /// </summary>
        public void OnContentRendered()
        {
            foreach (MappingRow row in Rows)
            {
                if (row != null && row.PropertyChangedHandlerSet == false)
                {
                    row.PropertyChanged += Row_PropertyChanged;
                    row.PropertyChangedHandlerSet = true;
                }
            }
        }

        /// <summary>
        /// Checks edits to OutputColumnNo and MatchingColumnNo as they happen. On failure it shows
        /// the message box, removes the error and restores the value from the stored copy. The
        /// restore raises this handler again, which then returns early because the value equals the
        /// stored one.
        /// </summary>
        private void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = sender as MappingRow;

            // 出力対象カラムNo
            if (e.PropertyName == "OutputColumnNo")
            {
                // The stored copy is found by AreaNo and DividedNo, the pair that identifies a row
                // there.
                var oldRow = _previousMappingRowValues.FirstOrDefault(c => c.AreaNo == row.AreaNo && c.DividedNo == row.DividedNo);
                if (row.OutputColumnNo == oldRow.OutputColumnNo)
                {
                    return;
                }

                ClusterTable table = OutputTables?.FirstOrDefault().Value;
                // 列の行を編集する、なので、それをチェックして、
                if (!IsOutputColumn(row))
                {
                    // The mismatch and duplicate checks below run only while no error is recorded,
                    // so the first of them to fail decides the message.
                    SetError(e.PropertyName, SetErrorMessagesByCategory(row));
                }

                if (!HasErrors && row.OutputColumnNo != null && IsMismatchedOutputColumnNo(table, row))
                {
                    SetError(e.PropertyName, SetErrorMessagesByCategory(row));
                }

                if (!HasErrors && row.OutputColumnNo != null && IsDuplicateOutputColumnNo(row))
                {
                    SetError(e.PropertyName, _la.EdgeOCRMappingErrMessage3);
                }

                if (row.OutputColumnNo != null)
                {
                    // Runs whenever a column is chosen, even after an earlier check failed. It
                    // asks whether any cluster of that table column is used by a voice recognition
                    // dictionary.
                    string? errMessage = EdgeOCRMethods.IsThereClusterUsedByVoiceRecognitionDictionary(EdgeOCRMethods.GetOfClusterIdsFromTableColumn(table, row.OutputColumnNo.Value), ParamModel.MainContext);
                    if (!string.IsNullOrEmpty(errMessage))
                    {
                        SetError(e.PropertyName, errMessage);
                    }
                }

                // On success, the row flags are rechecked only if some were set. Then the column
                // name is shown, and the stored copy takes the new number so the next edit
                // compares against it.
                if (!HasErrors)
                {
                    if (Rows.Any(r => r.HasDupliccationImportError || r.HasMismatchedTypeImportError))
                    {
                        ValidateMappingSettingsOutputClumnNo();
                        SetCautionMessage();
                    }

                    _setColumnName(row);

                    oldRow.OutputColumnNo = row.OutputColumnNo;
                }
                else
                {
                    RaiseInputErrorEvent(e.PropertyName);
                    RemoveError(e.PropertyName);
                    row.OutputColumnNo = oldRow.OutputColumnNo;
                }
            }


            // 一致資料表カラムNo
            if (e.PropertyName == "MatchingColumnNo")
            {
                var oldRow = _previousMappingRowValues.FirstOrDefault(c => c.AreaNo == row.AreaNo && c.DividedNo == row.DividedNo);
                if (row.MatchingColumnNo == oldRow.MatchingColumnNo)
                {
                    return;
                }
                // A number that is not a column of the matching table is rejected at once. With no
                // matching table, or with a null number, any value passes.
                if (!CheckMatchingTableNoExistence(row))
                {
                    SetError(e.PropertyName, _la.EdgeOCRMappingErrMessage2);
                    RaiseInputErrorEvent(e.PropertyName);
                    RemoveError(e.PropertyName);
                    row.MatchingColumnNo = oldRow.MatchingColumnNo;
                }
                else
                {
                    if (row.HasMatchingColumnImportError)
                    {
                        row.HasMatchingColumnImportError = false;
                        SetCautionMessage();
                    }

                    oldRow.MatchingColumnNo = row.MatchingColumnNo;
                }
            }

            // _isAllChecked is true while AllCheckedChanged sets every row, so the header is not
            // recalculated once per row in the middle of that loop.
            if (e.PropertyName == "DuplicationJudgment" && !_isAllChecked)
            {
                DuplicationJudgmentCheckedChanged();
            }
        }

        /// <summary>
        /// Follows the same order as GetFunc, so the message names the cluster type that the check
        /// required. The default category comes first, then Date or a date format, then Time or a
        /// time format alone.
        /// </summary>
        private string SetErrorMessagesByCategory(MappingRow row)
        {
            string result = _la.EdgeOCRMappingErrMessage1 + Environment.NewLine;

            if (EdgeOCRMethods.IsMappingDefault(row.Category))
            {
                return result + _la.EdgeOCRMappingClusterTypeDefault;
            }
            else if (row.Category == ReadingCategory.DateTime || !string.IsNullOrEmpty(row.DateFormat))
            {
                return result + _la.EdgeOCRMappingClusterTypeDate;
            }
            else if (row.Category == ReadingCategory.Time || (string.IsNullOrEmpty(row.DateFormat) && !string.IsNullOrEmpty(row.TimeFormat)))
            {
                return result + _la.EdgeOCRMappingClusterTypeTime;
            }
            else
            {
                return result + _la.EdgeOCRMappingClusterTypeDefault;
            }
        }

        /// <summary>
        /// Builds text of the form S{sheet}C{cluster}, for example S2C7 for sheet 2 and cluster 7,
        /// using _sheetId when sheetId is null. The text is then parsed by
        /// ExtractSheetIdAndClusterId. The pair is returned only if the context has that sheet with
        /// that cluster index; otherwise, or when parsing throws, the result is null. An error is
        /// shown only when propertyName is given.
        /// </summary>
        private (int sheetId, int clusterId)? CheckSheetIdAndClusterId(int? sheetId, int? clusterId, string propertyName = "")
        {
            (int sheetId, int clusterId)? ret = null;
            string clusterText;
            if (sheetId == null)
            {
                clusterText = $"S{_sheetId}C{clusterId}";

            }
            else
            {
                clusterText = $"S{sheetId}C{clusterId}";
            }

            try
            {
                ret = EdgeOCRMethods.ExtractSheetIdAndClusterId(clusterText, _sheetId);
                if (ret != null && ParamModel.MainContext.Sheets.Any(sheet => sheet.SheetNo == ret.Value.sheetId && sheet.Clusters.Any(cluster => cluster.Index == ret.Value.clusterId)))
                {
                    return (ret.Value.sheetId, ret.Value.clusterId);
                }
            }
            catch (Exception e)
            {
                if (propertyName != "")
                {
                    SetError(propertyName, _la.EdgeOCRTimeDecisionMessage10 + e.Message);
                    RaiseInputErrorEvent(propertyName);
                }
            }
            return null;
        }

        private void _setColumnNameAtAllRows()
        {
            foreach (var row in Rows)
            {
                _setColumnName(row);
            }
        }
        /// <summary>
        /// Returns false only when the destination is an output table, a table exists, and no
        /// column's Index equals the row's number. A null number, the Cluster destination or a
        /// missing table all count as valid.
        /// </summary>
        private bool IsOutputColumn(MappingRow row)
        {
            if (row.OutputColumnNo == null)
            {
                return true;
            }
            else
            {

                ClusterTable table = OutputTables?.FirstOrDefault().Value;
                // 列の行を編集する、なので、それをチェックして、
                if (ScanDataDestination == ScanDataDestination.Table)
                {
                    if (table != null && table.Columns.FirstOrDefault(c => c.Index == row.OutputColumnNo) == null)
                    {
                        return false;
                    }
                }
                return true;
            }

        }
        /// <summary>
        /// Looks the name up by column Index in the first output table. For the Cluster
        /// destination, or with no table, only a null number clears the name and any other name is
        /// left unchanged.
        /// </summary>
        private void _setColumnName(MappingRow row)
        {
            if (row.OutputColumnNo == null)
            {
                row.OutputColumnName = "";
            }

            ClusterTable table = OutputTables?.FirstOrDefault().Value;
            if (ScanDataDestination == ScanDataDestination.Table && table != null)
            {
                var column = table.Columns.FirstOrDefault(c => c.Index == row.OutputColumnNo);
                if (column != null)
                {
                    row.OutputColumnName = column.Name;
                }
                else
                {
                    row.OutputColumnName = "";
                }
            }
        }

        private bool CheckMatchingTableNoExistence(MappingRow row)
        {
            if (MatchingTable != null)
            {
                if (row.MatchingColumnNo != null && MatchingTable.Columns.FirstOrDefault(c => c.Index == row.MatchingColumnNo) == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A row whose category cannot use the matching table loses its matching column number and
        /// shows the not-target marker. Barcode rows qualify only when they have neither a date
        /// format nor a time format.
        /// </summary>
        private void CheckMatchingTableNotTarget(MappingRow row)
        {
            if (EdgeOCRMethods.IsMatchingTableTarget(row.Category) || (EdgeOCRMethods.IsBarcode(row.Category) && string.IsNullOrEmpty(row.DateFormat) && string.IsNullOrEmpty(row.TimeFormat)))
            {
                row.NonTargetMatchingVisibility = Visibility.Collapsed;
            }
            else
            {
                row.MatchingColumnNo = null;
                row.NonTargetMatchingVisibility = Visibility.Visible;
            }
        }

        #endregion

        private void _setTimeDecision(object args)
        {
        }

        #region Common

        public bool WindowResult { get; set; }

        /// <summary>
        /// Notifies only on an actual change. Layout, evidence visibility and validation are not
        /// refreshed by this setter.
        /// </summary>
        public ScanDataDestination ScanDataDestination
        {
            get
            {
                return _scanDataDestination;
            }
            set
            {
                if (!value.Equals(_scanDataDestination))
                {
                    _scanDataDestination = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region TablePart
        #region TableUiPart
        private ClusterTable _table;
        /// <summary>
        /// Supplies the context, the scan conditions and the cluster setting. CreateList, the
        /// validation methods, OK and SetEvidenceImage all read it, so it has to be assigned before
        /// any of them runs.
        /// </summary>
        internal EdgeOCRInputParameterModel ParamModel;
        /// <summary>
        /// generateTable reserves 5 header rows (four column properties, then column numbers) and 3
        /// header columns (row label, row name, row number) ahead of the data cells.
        /// </summary>
        private const int CountRowsOfHeaders = 5, CountColumnsOfHeaders = 3;
        private TableToViewEnum _tableRoView;
        private bool _outputTableIsChecked;
        private bool _matchingTableIsChecked;

        /// <summary>
        /// Notifies every property derived from the table shown, then refreshes the column names on
        /// all rows. Those names come from the first output table, not from Table.
        /// </summary>
        public ClusterTable Table
        {
            get
            {
                return _table;
            }
            set
            {
                _table = value;

                OnPropertyChanged("RowCount");
                OnPropertyChanged("Table");
                OnPropertyChanged("TableIndex");
                OnPropertyChanged("TableName");
                OnPropertyChanged("TableData");

                _setColumnNameAtAllRows();
            }
        }

        public List<int> OutputTableIndexies
        {
            get
            {
                return OutputTables.Keys.ToList();
            }
        }
        /// <summary>
        /// Keyed by table index. Only the first entry is used for the checks, the column names and
        /// the output-table view.
        /// </summary>
        public Dictionary<int, ClusterTable> OutputTables { get; set; }

        public ClusterTable MatchingTable { get; set; }

        private void setCurrentTable()
        {
            switch (TableToView)
            {
                case TableToViewEnum.OutputTable:
                    Table = OutputTables?.FirstOrDefault().Value;
                    break;
                case TableToViewEnum.MatchingTable:
                    Table = MatchingTable;
                    break;
            }
        }

        public String TableName
        {
            get
            {
                return Table?.TableName;
            }
        }

        public int? TableIndex
        {
            get
            {
                return Table?.TableIndex;
            }
        }

        public TextGridViewModel TableData
        {
            get
            {
                return generateTable();
            }
        }

        /// <summary>
        /// Returns null when no table or index is set. For example, a table with 2 rows and 3
        /// columns gives a 7 by 6 grid: header labels in column 1, rows 0 to 3; the repeated row
        /// label in column 0 from row 5; row names in column 1; row numbers in column 2; column
        /// numbers in row 4; column properties in rows 0 to 3; and data from row 5, column 3.
        /// </summary>
        private TextGridViewModel generateTable()
        {
            if (!TableIndex.HasValue || Table == null)
            {
                return null;
            }
            var textGrid = new TextGridViewModel();

            textGrid.RowCount = CountRowsOfHeaders + RowCount;
            textGrid.ColumnCount = CountColumnsOfHeaders + ColumnCount;

            List<TextGridCell> cells = new List<TextGridCell>();

            // 列ヘッダ
            var columnHeaders = new[] { CommonResource.ColumnName, CommonResource.ColumnKey, CommonResource.ColumnType, CommonResource.ClusterType };
            cells.AddRange(_generateRowHeaders(columnHeaders, 0, 1));

            // 行ヘッダ
            var rowHeaders = Enumerable.Repeat(CommonResource.RowName, RowCount);
            cells.AddRange(_generateRowHeaders(rowHeaders, CountRowsOfHeaders, 0));

            cells.AddRange(_generateCellsOfRowName());

            cells.AddRange(_generateCellsOfRowNumber());

            cells.AddRange(_genarateCellsOfColumnHeader());

            cells.AddRange(_generateCellsOfColumnNumber());

            cells.AddRange(_genarateClusterCells(Table));

            textGrid.Cells = cells;
            return textGrid;
        }
        /// <summary>
        /// ヘッダーのテキストをセルとしてフィールド
        /// </summary>
        /// <returns>ヘッダーのセルのコレクション</returns>
        static IEnumerable<TextGridCell> _generateRowHeaders(IEnumerable<string> listOfText, int rowOffset = 0, int columnIndex = 0)
        {
            return listOfText.Select((text, i) => new TextGridCell
            {
                RowIndex = i + rowOffset,
                ColumnIndex = columnIndex,
                Text = text,
                UIType = typeof(System.Windows.Controls.TextBlock)
            });
        }

        /// <summary>
        /// Row names are editable text boxes. Grid row i shows table row i - 5, after the header
        /// rows.
        /// </summary>
        IEnumerable<TextGridCell> _generateCellsOfRowName()
        {
            return Enumerable.Range(CountRowsOfHeaders, RowCount)
               .Select(i => new TextGridCell
               {
                   RowIndex = i,
                   ColumnIndex = 1,
                   Text = Table.Rows[i - CountRowsOfHeaders].Name,
                   UIType = typeof(System.Windows.Controls.TextBox)
               });
        }

        IEnumerable<TextGridCell> _generateCellsOfRowNumber()
        {
            return Enumerable.Range(0, RowCount)
               .Select(i => new TextGridCell
               {
                   RowIndex = CountRowsOfHeaders + i,
                   ColumnIndex = CountColumnsOfHeaders - 1,
                   Text = (i + 1).ToString(),
                   UIType = typeof(TextBlock),
                   HAlign = System.Windows.HorizontalAlignment.Center,
               });
        }

        IEnumerable<TextGridCell> _generateCellsOfColumnNumber()
        {
            return Enumerable.Range(0, ColumnCount)
               .Select(i => new TextGridCell
               {
                   RowIndex = CountRowsOfHeaders - 1,
                   ColumnIndex = CountColumnsOfHeaders + i,
                   Text = (i + 1).ToString(),
                   UIType = typeof(TextBlock),
                   HAlign = System.Windows.HorizontalAlignment.Center,
               });
        }

        IEnumerable<TextGridCell> _genarateCellsOfColumnHeader()
        {

            // Fills header rows 0 to 3 with each column's name, key, localized column type and
            // localized cluster type.
            return _genarateHeaderCells(0, col => col.Name)
                .Concat(_genarateHeaderCells(1, col => col.Key))
                .Concat(_genarateHeaderCells(2, col => _columnTypeName(col.ColumnType)))
                .Concat(_genarateHeaderCells(3, col => _clusterTypeName(col.ClusterType)));
        }


        string _columnTypeName(string baseName)
        {
            return CommonHelperMethods.GetLocalizeOfTableColumnTypeName(baseName);
        }
        string _clusterTypeName(string baseName)
        {
            return CommonHelperMethods.GetLocalizeOfCulsterTypeName(baseName);
        }

        IEnumerable<TextGridCell> _genarateHeaderCells(int rowIndex, Func<ClusterTable.Column, string> propSelecter)
        {
            return Table.Columns.Select((col, i) => new TextGridCell
            {
                RowIndex = rowIndex,
                ColumnIndex = CountColumnsOfHeaders + i,
                Text = propSelecter(col),
                UIType = typeof(System.Windows.Controls.TextBox)
            });
        }

        /// <summary>
        /// Static and lazy: cells are created only when the result is enumerated. Each shows the
        /// cell's Index and Name joined by a dot, so index 4 named X shows 4.X. Every table row
        /// needs at least as many cells as there are columns.
        /// </summary>
        static IEnumerable<TextGridCell> _genarateClusterCells(ClusterTable table)
        {
            if (table == null) yield break;

            var RowCount = table?.Rows?.Count;
            var ColumnCount = table?.Columns?.Count;

            // データのセル
            for (int r = 0; r < RowCount; r++)
            {
                var row = table.Rows[r];
                for (int c = 0; c < ColumnCount; c++)
                {
                    var cell = row.Cells[c];
                    yield return new TextGridCell
                    {
                        RowIndex = CountRowsOfHeaders + r,
                        ColumnIndex = CountColumnsOfHeaders + c,
                        Text = $"{cell.Index}.{cell.Name}",
                        UIType = typeof(System.Windows.Controls.TextBox)
                    };
                }
            }

        }

        public TextGridViewModel ColumnIndexies
        {
            get
            {
                return new TextGridViewModel()
                {
                    RowCount = 1,
                    ColumnCount = ColumnCount,
                    Cells = Enumerable.Range(0, ColumnCount)
                    .Select(i => new TextGridCell
                    {
                        RowIndex = 0,
                        ColumnIndex = i,
                        Text = (i + 1).ToString(),
                        UIType = typeof(TextBlock)
                    }).ToList()
                };
            }
        }

        /// <summary>
        /// Table is read when this property is read, but the cells are created only when the grid
        /// enumerates them.
        /// </summary>
        public TextGridViewModel ClusterCells
        {
            get
            {
                return new TextGridViewModel()
                {
                    RowCount = RowCount,
                    ColumnCount = ColumnCount,
                    Cells = _genarateClusterCells(Table)
                };
            }
        }

        public int RowCount { get { return Table?.Rows?.Count ?? 0; } }

        public int ColumnCount { get { return Table?.Columns?.Count ?? 0; } }

        public Visibility VisibilityOfTable
        {
            get
            {
                if (MatchingTable != null || (OutputTables != null && OutputTables.Count() != 0))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public TableToViewEnum TableToView
        {
            get
            {
                return _tableRoView;
            }
            set
            {
                _tableRoView = value;
                setCurrentTable();
                OnPropertyChanged("TableToView");
            }
        }

        public Visibility TableButtonVisibility
        {
            get
            {
                //出力起票先がクラスタか出力対象カラム、マッチング対象ファイルがない場合は、ボタンを非表示（Collapsed）とする
                if (MatchingTable == null || ScanDataDestination != ScanDataDestination.Table)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Works with MatchingTableIsChecked as a radio pair: turning one on turns the other off.
        /// The change test stops the two setters from calling each other without end. Turning a
        /// side off on its own leaves TableToView as it was.
        /// </summary>
        public bool OutputTableIsChecked
        {
            get
            {
                return _outputTableIsChecked;
            }

            set
            {
                if (OutputTableIsChecked != value)
                {
                    _outputTableIsChecked = value;

                    if (_outputTableIsChecked == true)
                    {
                        MatchingTableIsChecked = false;
                    }

                    OnPropertyChanged("OutputTableIsChecked");

                    if (_outputTableIsChecked == true)
                    {
                        TableToView = TableToViewEnum.OutputTable;
                    }
                }
            }
        }

        public bool MatchingTableIsChecked
        {
            get
            {
                return _matchingTableIsChecked;
            }

            set
            {
                if (MatchingTableIsChecked != value)
                {
                    _matchingTableIsChecked = value;

                    if (_matchingTableIsChecked == true)
                    {
                        OutputTableIsChecked = false;
                    }

                    OnPropertyChanged("MatchingTableIsChecked");

                    if (_matchingTableIsChecked == true)
                    {
                        TableToView = TableToViewEnum.MatchingTable;
                    }
                }
            }
        }

        #endregion
        #endregion

        #region DataGrid Properties

        private bool? _allCheck;

        /// <summary>
        /// A three-state header box: true, false, or null when the rows differ. Only a real change
        /// to true or false rewrites every row.
        /// </summary>
        public bool? AllCheck
        {
            get
            {
                return _allCheck;
            }
            set
            {
                if (!value.Equals(_allCheck))
                {
                    _allCheck = value;
                    OnPropertyChanged("AllCheck");

                    AllCheckedChanged();
                }
            }
        }

        public AllConditionsSatisfiedFlag AllConditionsSatisfied
        {
            get
            {
                return _allConditionsSatisfied;
            }
            set
            {
                _allConditionsSatisfied = value;
                OnPropertyChanged();
            }
        }

        private Visibility _allConditionsSatisfiedVisibility;

        public Visibility AllConditionsSatisfiedVisibility
        { 
            get
            { 
                return _allConditionsSatisfiedVisibility; 
            }
            set 
            { 
                _allConditionsSatisfiedVisibility = value;
                OnPropertyChanged();
            } 
        }
        /// <summary>
        /// Assigned by the constructor only when a previous model with rows is given. Most methods
        /// here read it without a null check.
        /// </summary>
        public ObservableCollection<MappingRow> Rows { get; set; }

        private MappingRow? _selectedItem;

        /// <summary>
        /// Selecting a mapping row narrows the candidates to cluster types fitting its category and
        /// formats, provided SelectedIndex is not -1.
        /// </summary>
        public MappingRow? SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");

                if (SelectedIndex != -1)
                {
                    SelectClusterSpecifiableInTargetRow();
                    CallPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Mirrors SelectedEvidenceImageIndex: a real index here clears the evidence selection.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (!value.Equals(_selectedIndex))
                {
                    _selectedIndex = value;
                    OnPropertyChanged("SelectedIndex");

                    if (SelectedIndex != -1 && SelectedEvidenceImageIndex != -1)
                    {
                        SelectedEvidenceImageIndex = -1;
                        OnPropertyChanged("SelectedEvidenceImageIndex");
                    }
                }
            }
        }

        /// <summary>
        /// SetEvidenceImage uses this object's ID for the evidence row when the scan conditions
        /// hold no evidence-image condition.
        /// </summary>
        public ConMasDesigner.Domain.Entities.ReadingCondition condition = new ConMasDesigner.Domain.Entities.ReadingCondition();

        public Visibility MatchingColumnNoVisibility
        {
            get
            {
                if (MatchingTable != null)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        private string _caution;
        public string Caution
        {
            get
            {
                return _caution;
            }
            set
            {
                _caution = value;
                OnPropertyChanged("Caution");
            }
        }

        private const string ErrorKey_OutputCluster = "Output Cluster";

        /// <summary>
        /// Enabled only when no mapping row has a mismatch, duplicate or missing-matching-column
        /// flag; evidence flags are not part of this test. On execute, the chosen clusters are
        /// checked first, and a failure stops with a message. Otherwise the mappings are written
        /// before the evidence row, which relies on MappingData existing, and then the window
        /// closes.
        /// </summary>
        public ICommand OK
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = (args) => HasNoImportErrors(),
                    ExecuteHandler = (args) =>
                    {
                        checkOutputClusters();
                        if (HasErrors)
                        {
                            RaiseInputErrorEvent(ErrorKey_OutputCluster);
                            return;
                        }
                        WindowResult = true;
                        SetRowValueToModel();
                        SetEvidenceImage();

                        ViewService.CloseWindow(args);
                    }
                };
            }
        }


        private bool HasNoImportErrors()
        {
            if (!Rows.Any(x => x.HasMismatchedTypeImportError) &&
                !Rows.Any(x => x.HasDupliccationImportError) &&
                !Rows.Any(x => x.HasMatchingColumnImportError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Applies only to the Cluster destination. Each chosen cluster is checked against other
        /// features, using the setting's SheetNo when a row's sheet is null. Any message is
        /// recorded under ErrorKey_OutputCluster for the OK handler to show.
        /// </summary>
        private void checkOutputClusters()
        {
            if (ScanDataDestination == ScanDataDestination.Table)
            {
                return;
            }
            var sheetNo = ParamModel.EdgeOCRClusterSetting.SheetNo;
            var outputClusters = Rows.Where(row => row.ClusterIndex != null).Select(row => new ClusterIdentification
            {
                SheetNo = row.SheetNo ?? sheetNo,
                Index = row.ClusterIndex.Value
            });
            foreach (var c in outputClusters)
            {
                var errMessage = EdgeOCRMethods.CheckEdgeOCROutputClusterIsUsedByOtherFeature(c, ParamModel.MainContext);
                if (!string.IsNullOrEmpty(errMessage))
                {
                    SetError(ErrorKey_OutputCluster, errMessage);
                    return;
                }
                RemoveError(ErrorKey_OutputCluster);
            }
        }

        private bool RequiredCheck()
        {
            if (ScanDataDestination != ScanDataDestination.Table)
            {
                return true;
            }
            var sheets = Rows.GroupBy(d => d.AreaNo);
            foreach (var sheet in sheets)
            {
                if (!sheet.Any(d => d.OutputColumnNo != null))
                {
                    SetError("OK", "読取データ列No.を全て入力してください" + "\n" + "分解設定している場合、同一読取No.内には少なくとも1つの読取データ列No.が必要です。");
                    RaiseInputErrorEvent("OK");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the stored mappings with one per row, in Rows order, numbered from 1; three
        /// rows get orders 1, 2 and 3. MappingData is created when it is missing.
        /// </summary>
        internal void SetRowValueToModel()
        {
            var mappnigns = new List<Mapping>();
            int order = 1;
            foreach (var row in Rows)
            {
                mappnigns.Add(EdgeOCRMethods.ToMapping(order, row));
                order++;
            }
            if (Settings.MappingData == null)
            {
                Settings.MappingData = new MappingData();
            }
            Settings.MappingData.Mappings = mappnigns.ToArray();
        }
        
        /// <summary>
        /// Appends the evidence mapping after SetRowValueToModel has filled MappingData. If the
        /// scan conditions already hold an evidence-image condition, the row keeps the stored
        /// condition id and No. Otherwise condition gets AreaNo 31 and the evidence category, and
        /// the row's No is one past the mapping count, for example 4 when three mappings exist. The
        /// row is added to Rows as well.
        /// </summary>
        public void SetEvidenceImage()
        {
            if (IsSaveEvidenceImage == 1 && EvidenceImageItemRows.Count == 1)
            {
                if (EvidenceImageItemRows[0].EvidenceImageSheetNo != null)
                {
                    MappingRow evidenceImageRow;
                    if (ParamModel.ScanConditions.Any(c => c.ReadingCategory == ReadingCategory.EvidenceImage))
                    {
                        evidenceImageRow = new(EvidenceImageItemRows[0].ReadingConditionId)
                        {
                            No = EvidenceImageItemRows[0].No
                        };
                    }
                    else
                    {
                        condition.AreaNo = 31;
                        condition.ReadingCategory = ReadingCategory.EvidenceImage;
                        evidenceImageRow = new(condition.ID)
                        {
                            No = Settings.MappingData.Mappings.Count() + 1
                        };
                    }
                    evidenceImageRow.AreaNo = 31;
                    evidenceImageRow.SheetNo = EvidenceImageItemRows[0].EvidenceImageSheetNo;
                    evidenceImageRow.ClusterIndex = EvidenceImageItemRows[0].EvidenceImageClusterIndex;
                    evidenceImageRow.DuplicationJudgment = DuplicationJudgment.Excluded;
                    Rows.Add(evidenceImageRow);

                    var temp = new List<Mapping>(Settings.MappingData.Mappings);
                    temp.Add(EdgeOCRMethods.ToMapping(evidenceImageRow.No, evidenceImageRow));
                    Settings.MappingData.Mappings = temp.ToArray();
                    return;
                }
            }
            // When the option is on but no cluster was chosen, the option is turned off and the
            // row list emptied, so nothing is saved for it.
            if (IsSaveEvidenceImage == 1)
            {
                if (EvidenceImageItemRows[0].EvidenceImageSheetNo == null)
                {
                    IsSaveEvidenceImage = 0;
                    EvidenceImageItemRows.Clear();
                }
            }
        }

        #endregion

        #region DataGrid Size

        private double _scanCategoryWidth;

        public double ScanCategoryWidth
        {
            get
            {
                return _scanCategoryWidth;
            }
            set
            {
                if (_scanCategoryWidth != value)
                {
                    _scanCategoryWidth = value;
                    OnPropertyChanged();
                    UpdateMappingGridHedderWidth();
                }
            }
        }

        private double _mappingCategoryWidth;

        /// <summary>
        /// Unlike the other width setters, this one does not recalculate, so
        /// UpdateMappingGridHedderWidth can set it without looping.
        /// </summary>
        public double MappingCategoryWidth
        {
            get
            {
                return _mappingCategoryWidth;
            }
            set
            {
                if (_mappingCategoryWidth != value)
                {
                    _mappingCategoryWidth = value;
                    OnPropertyChanged();

                }
            }
        }

        private double _mappingCategoryWidthTotal;

        public double MappingCategoryWidthTotal
        {
            get
            {
                return _mappingCategoryWidthTotal;
            }
            set
            {
                if (_mappingCategoryWidthTotal != value)
                {
                    _mappingCategoryWidthTotal = value;
                    OnPropertyChanged();
                    UpdateMappingGridHedderWidth();
                }
            }
        }

        private double _dataGridWidth;

        public double DataGridWidth
        {
            get
            {
                return _dataGridWidth;
            }
            set
            {
                if (_dataGridWidth != value)
                {
                    _dataGridWidth = value;
                    OnPropertyChanged();
                    UpdateMappingGridHedderWidth();
                }
            }
        }

        /// <summary>
        /// The mapping columns get whatever is left after the scan column when the grid is wider
        /// than both together, and their full total otherwise. For example, with a grid of 500, a
        /// scan column of 150 and a total of 300, 500 exceeds 450, so they get 350. A grid of 400
        /// gives 300.
        /// </summary>
        private void UpdateMappingGridHedderWidth()
        {
            // 取込開始列Noカラムの文字が入らなくなるのを防ぐため、タブを短くしても取込開始列Noカラム、範囲下限設定条件カラムは小さくしないようにする
            if (DataGridWidth > ScanCategoryWidth + MappingCategoryWidthTotal)
            {
                MappingCategoryWidth = Math.Max(0, DataGridWidth - ScanCategoryWidth);
            }
            else
            {
                MappingCategoryWidth = MappingCategoryWidthTotal;
            }
        }
        #endregion

        #region DataGrid Check

        private bool _isAllChecked = false;

        /// <summary>
        /// A null value leaves the rows unchanged.
        /// </summary>
        private void AllCheckedChanged()
        {
            _isAllChecked = true;

            if (AllCheck == true)
            {
                foreach (var row in Rows)
                {
                    row.DuplicationJudgment = DuplicationJudgment.Target;
                }
            }
            else if (AllCheck == false)
            {
                foreach (var row in Rows)
                {
                    row.DuplicationJudgment = DuplicationJudgment.Excluded;
                }
            }

            _isAllChecked = false;
        }

        /// <summary>
        /// All() is true for an empty list, so with no rows the header is set to true. A result of
        /// true or false also rewrites every row to that same value through AllCheckedChanged.
        /// </summary>
        private void DuplicationJudgmentCheckedChanged()
        {
            if (Rows.All(x => x.DuplicationJudgment == DuplicationJudgment.Target))
            {
                AllCheck = true;
            }
            else if (Rows.All(x => x.DuplicationJudgment == DuplicationJudgment.Excluded))
            {
                AllCheck = false;
            }
            else
            {
                AllCheck = null;
            }
        }
    }

    #endregion
}
