/*
 * Edits the settings of one OCR reading cluster: the reading mode, the reading-condition areas and
 * the rows that send each read value to a form cluster or a table column. SetParameters loads the
 * stored EdgeOCRCluster into two child view models, one for reading conditions and one for mapping
 * rows. Each dialog works on a new view model built from the current one, and the current one is
 * replaced only in the window callback. Changing the mode or the output destination asks before
 * discarding mapping work, then clears whatever no longer applies. Before the mapping window
 * opens, IsTableValid checks that every chosen table exists, does not overlap another role or
 * another cluster, and is not used by a Scandit cluster. WriteBackInputsToModel copies the edited
 * values back onto ParamModel.
 */
using ConMasClient.Common;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using TopReport = ConMasClient.Data.TopReport;

namespace ConMasClient.ViewModels
{
    /// <summary>
    /// エッジOCRクラスタ のビューモデル
    /// </summary>
    public class ClusterEdgeOCRViewModel : ClusterParameterViewModel
    {
        /// <summary>
        /// Source of every localized prompt and error text shown here. The table-role labels from
        /// it are also compared as strings in IsValueAlreadySet, so those labels must stay distinct
        /// from one another.
        /// </summary>
        private LanguageFile _la = CommonObjects.LanguageFile;

        /// <summary>
        /// Holds the current reading conditions. The reading-conditions window callback and
        /// _initializeScanSettings replace it with a new instance, so a reference kept elsewhere
        /// stops tracking edits.
        /// </summary>
        private EdgeOCRScanSettingControlViewModel scanSettingViewModel;
        /// <summary>
        /// Holds the mapping rows and MappingSettings. It starts with null settings and -1 ids and
        /// is replaced only when the mapping window callback runs.
        /// </summary>
        private MappingSettingWindowViewModel _mappingSettingVm;
        /// <summary>
        /// Set to -1 until SetParameters copies the stored sheet number and cluster index.
        /// IsValueAlreadySet uses this pair to skip this cluster when it scans the report's other
        /// clusters.
        /// </summary>
        private int sheetId = -1;
        private int clusterId = -1;

        /// <summary>
        /// 編集中の定義（テーブル・Scandit・EdgeOCR クラスターの一覧を引く）。MainWindowViewModel が渡す。
        /// </summary>
        public TopReport TopReport { get; set; }
        /// <summary>
        /// True only while SetParameters assigns ReadingMode, so the setter's reset in
        /// _initializeScanSettings returns at once and does not wipe the cluster being loaded.
        /// </summary>
        private bool _isInitializing;

        /// <summary>
        /// Constructor
        /// </summary>
        public ClusterEdgeOCRViewModel()
        {
            // The child view models start empty so the bindings have objects to read before
            // SetParameters fills them.
            ClusterType = ClusterType.EdgeOCR;
            scanSettingViewModel = new EdgeOCRScanSettingControlViewModel();
            _mappingSettingVm = new MappingSettingWindowViewModel(null, -1, -1);
        }

        /// <summary>
        /// コマンド（読取り条件)
        /// </summary>
        public ICommand OpenWindowOfReadingConditions
        {
            // Each read returns a new DelegateCommand. The handler uses the view model's state at
            // execution time, not at binding time.
            get { return new DelegateCommand { ExecuteHandler = _openWindowOfReadingConditions }; }
        }

        /// <summary>
        /// コマンド（配置設定ウィンドウ）
        /// </summary>
        public ICommand OpenWindowOfMappingSetting
        {
            get { return new DelegateCommand { ExecuteHandler = _openWindowOfMappingSetting }; }
        }

        /// <summary>
        /// パラメータモデル
        /// </summary>
        private EdgeOCRInputParameterModel ParamModel
        {
            // The "as" cast gives null when InputParameterModel is another type. Every member
            // below that dereferences ParamModel would then throw NullReferenceException.
            get { return InputParameterModel as EdgeOCRInputParameterModel; }
        }

        /// <summary>
        /// パラメータモデルからクラスタの初期値をセットする
        /// </summary>
        /// <param name="inputParametersModel"></param>
        public override void SetParameters(InputParameterModel inputParametersModel)
        {
            // The base call must run first, because it supplies the InputParameterModel that
            // ParamModel casts and every later line reads.
            base.SetParameters(inputParametersModel);

            //読取条件情報
            scanSettingViewModel.ParamModel = ParamModel;
            MasterInfoService = ParamModel.MasterInfoService;

            //EdgeOCRクラスタ情報
            EdgeOCRCluster edgeOcrCluster = ParamModel.EdgeOCRClusterSetting;
            sheetId = edgeOcrCluster.SheetNo;
            clusterId = edgeOcrCluster.ClusterIndex;

            // Assigning ReadingMode inside the guard still raises property change and may ask the
            // user about existing areas. Only the reset of the loaded cluster is skipped.
            _isInitializing = true;
            ReadingMode = edgeOcrCluster.ReadingMode;
            _isInitializing = false;

            // A SingleScan cluster with no areas is rebuilt as a fresh single-area cluster. The
            // rest of the stored settings are then not loaded.
            if (edgeOcrCluster.ReadingMode == ReadingMode.SingleScan && edgeOcrCluster.Areas.Count() == 0)
            {
                _initializeScanSettings();
                return;
            }

            // Conditions are loaded before the mapping rows, because _generatMappingRows and
            // SyncMappingRows read scanSettingViewModel.AreaRows to pair each row with a condition
            // ID.
            scanSettingViewModel.ConditionRows = new ObservableCollection<ReadingConditionRow>(edgeOcrCluster.Areas.ToReadingConditionRows());
            scanSettingViewModel.SelectedMasterId = edgeOcrCluster.MasterTableId;
            scanSettingViewModel.SelectedMasterName = edgeOcrCluster.MasterTableName;
            scanSettingViewModel.RestoreBackgroundImage(edgeOcrCluster.BackgroundImage);
            scanSettingViewModel.WidthRatio = edgeOcrCluster.WidthRatio;


            //処理設定情報
            MappingSettings mappingSetting = edgeOcrCluster.MappingSettings;
            // The destination is set before the table numbers. Its setter calls ClearUselessData,
            // and for a non-Table destination that clears the table numbers, so assigning them
            // afterwards keeps the stored values.
            ScanDataDestination = mappingSetting.OutputMode;
            // Each table setter validates its list. A stored number that no longer exists or is
            // used by voice recognition is not taken, and the property keeps its previous value.
            ScanDataTableNo = mappingSetting.OutputTableNo;
            // The collation setter clears MatchingColumnNo on the current rows. Rows are built
            // only afterwards, so the loaded matching columns survive.
            CollationDataTableNo = mappingSetting.MatchingTableNo;
            VerificationErrorDataTableNo = mappingSetting.UnmatchedDataTableNo;
            DateTimeJudgmentErrorDataTableNo = mappingSetting.DateTimeValidationErrorsTableNo;

            IsLocked = mappingSetting.IsLocked;

            // The flag is set on the view model and the stored MappingSettings are attached as
            // Settings. Later clears and WriteBackInputsToModel read and write through that
            // object.
            _mappingSettingVm.AllConditionsSatisfied = mappingSetting.AllConditionsSatisfied;
            _mappingSettingVm.Settings = mappingSetting;

            // Rows are rebuilt from the stored mappings against the now-loaded conditions.
            _generatMappingRows(mappingSetting);

            // Syncing afterwards adds rows for conditions that have no stored mapping, drops rows
            // whose condition is gone, and puts the rows in order.
            SyncMappingRows();

            // The reading-conditions child was reloaded without going through the ReadingMode
            // setter, so the mapping button's enabled state is refreshed by hand.
            OnPropertyChanged("IsEnabledMappingSetteing");
        }

        /// <summary>
        /// 配置設定動的の初期化
        /// </summary>
        /// <param name="mappingSetting"></param>
        private void _generatMappingRows(MappingSettings mappingSetting)
        {
            // The rows are keyed by area number. ToDictionary throws ArgumentException if two
            // conditions share an AreaNo.
            Dictionary<int, Guid> conditions =
                scanSettingViewModel.AreaRows.ToDictionary(c => c.AreaNo, c => c.ID);

            // Missing mapping data is replaced on the stored settings object itself with an empty
            // array, so GenerateMappingRow always gets a sequence and later writes go to a real
            // MappingData.
            if (mappingSetting.MappingData == null || mappingSetting.MappingData.Mappings == null)
            {
                mappingSetting.MappingData = new MappingData() { Mappings = new Mapping[0] };
            }

            var rows = mappingSetting.MappingData.Mappings.GenerateMappingRow(conditions);

            // A new collection replaces the old one, so no rows from an earlier load remain.
            _mappingSettingVm.Rows = new ObservableCollection<MappingRow>(rows);
        }



        /// <summary>
        /// クラスタの値をパラメータモデルに反映
        /// </summary>
        public override void WriteBackInputsToModel()
        {
            // This is the inverse of SetParameters: the view-model values are copied onto the
            // EdgeOCRCluster that ParamModel currently holds. Areas are not copied here, because
            // they are written when the reading window callback or the evidence-image handling
            // runs.
            base.WriteBackInputsToModel();

            EdgeOCRCluster edgeOcrCluster = ParamModel.EdgeOCRClusterSetting;

            edgeOcrCluster.ReadingMode = ReadingMode;

            MappingSettings mappingSetting = edgeOcrCluster.MappingSettings;
            mappingSetting.OutputMode = ScanDataDestination;

            mappingSetting.OutputTableNo = ScanDataTableNo;
            mappingSetting.MatchingTableNo = CollationDataTableNo;
            mappingSetting.UnmatchedDataTableNo = VerificationErrorDataTableNo;
            mappingSetting.DateTimeValidationErrorsTableNo = DateTimeJudgmentErrorDataTableNo;

            mappingSetting.IsLocked = IsLocked;
            mappingSetting.AllConditionsSatisfied = _mappingSettingVm.AllConditionsSatisfied;

            // The mapping data comes from the mapping view model's Settings, which is the object
            // the mapping window edited.
            var _mappingData = _mappingSettingVm.Settings.MappingData;
            // With a null Mappings array, the lifted comparison "null > 0" is false. Both null and
            // empty therefore store null rather than an empty mapping set.
            if (_mappingData != null && _mappingData.Mappings?.Count() > 0)
            {
                mappingSetting.MappingData = _mappingData;
            }
            else
            {
                mappingSetting.MappingData = null;
            }


        }


        /// <summary>
        /// 読取り条件ウィンドウを開く
        /// </summary>
        /// <param name="args">引数</param>
        private void _openWindowOfReadingConditions(object args)
        {
            //あらかじめ値を詰め込んだVMを作成
            var scanSettingViewModelNew = new EdgeOCRScanSettingControlViewModel(scanSettingViewModel);

            // The new dialog view model gets the service, mode and model that it cannot take from
            // the copied scan settings.
            scanSettingViewModelNew.MasterInfoService = MasterInfoService;
            scanSettingViewModelNew.ReadingMode = ReadingMode;
            scanSettingViewModelNew.ParamModel = ParamModel;

            // FixedArea is the fallback window for every mode other than Flexible and SingleScan.
            string windowName = "FixedAreaEdgeOCRScanSettingWindow";
            switch (ReadingMode)
            {
                case ReadingMode.Flexible:
                    windowName = "FlexibleEdgeOCRScanSettingWindow";
                    break;
                case ReadingMode.SingleScan:
                    windowName = "SingleScanEdgeOCRScanSettingWindow";
                    break;
            }

            // The dialog edits only scanSettingViewModelNew. The current settings are replaced,
            // and the cluster updated, only inside this callback.
            ViewService.OpenWindow(windowName, scanSettingViewModelNew, () =>
            {
                // The old view model is kept so ClearMappingCluster can compare each condition
                // before and after the edit.
                EdgeOCRScanSettingControlViewModel pastValues = scanSettingViewModel;
                scanSettingViewModel = scanSettingViewModelNew;

                EdgeOCRCluster edgeOcrCluster = ParamModel.EdgeOCRClusterSetting;
                // The edited conditions, master table, background image and width ratio are
                // written to the stored cluster at once, so the model and the view model agree
                // before the rows are reconciled.
                edgeOcrCluster.Areas = scanSettingViewModel.ConditionRows.ToAreas().ToArray();
                edgeOcrCluster.MasterTableId = scanSettingViewModel.SelectedMasterId;
                edgeOcrCluster.MasterTableName = scanSettingViewModel.SelectedMasterName;
                scanSettingViewModel.WritebackBGImageToSetting(edgeOcrCluster);
                edgeOcrCluster.WidthRatio = scanSettingViewModel.WidthRatio;

                // Rows are synced first so they match the new condition set. ClearMappingCluster
                // then blanks the destinations of rows whose condition changed kind or format, and
                // SetRowValueToModel pushes the result into the mapping data.
                SyncMappingRows();
                ClearMappingCluster(pastValues, scanSettingViewModel);
                _mappingSettingVm.SetRowValueToModel();
            }, args);

            // Raised after the call because the callback may have changed the number of areas.
            OnPropertyChanged("IsEnabledMappingSetteing");
        }

        /// <summary>
        /// Backing field for ReadingMode. Until SetParameters assigns it, it holds the enum's
        /// default value.
        /// </summary>
        private ReadingMode _mode;

        public ReadingMode ReadingMode
        {
            get { return _mode; }
            set
            {
                // Only a real change acts. If areas already exist the user must confirm, because
                // _initializeScanSettings discards all areas and mappings.
                if (!value.Equals(_mode))
                {
                    if (scanSettingViewModel.AreaRows.Count() > 0)
                    {
                        // On Cancel the field is left as it was and no change notification is
                        // raised. A bound control may need to re-read the value to show the old
                        // mode again.
                        if (MessageBox.OkCancel(_la.EdgeOCRClusterMessage10).Cancel)
                        {
                            return;
                        }
                    }

                    _mode = value;
                    _initializeScanSettings();
                    OnPropertyChanged();
                    OnPropertyChanged("IsEnabledMappingSetteing");
                }
            }
        }


        /// <summary>
        /// 読取り条件が設定された場合の初期化処理
        /// </summary>
        private void _initializeScanSettings()
        {
            // During SetParameters the stored cluster is being loaded, so nothing is reset.
            if (_isInitializing)
            {
                return;
            }

            // INFO: InputParameterModelを毎回差し替えているのでモデルの参照が無効になる問題を暫定で回避
            EdgeOCRCluster edgeOcrCluster = ParamModel.EdgeOCRClusterSetting;

            int sheetId = edgeOcrCluster.SheetNo;
            int clusterId = edgeOcrCluster.ClusterIndex;

            // A new EdgeOCRCluster replaces the stored one. Only the sheet number and cluster
            // index carry over, so areas, master table, image and mapping settings start from the
            // new object's defaults.
            edgeOcrCluster = ParamModel.EdgeOCRClusterSetting = new EdgeOCRCluster();
            edgeOcrCluster.SheetNo = sheetId;
            edgeOcrCluster.ClusterIndex = clusterId;

            //読取条件情報
            edgeOcrCluster.ReadingMode = ReadingMode;

            if (ReadingMode == ReadingMode.SingleScan)
            {
                // SingleScan always starts with exactly one area numbered 1. The other modes start
                // with whatever Areas the new cluster holds.
                edgeOcrCluster.Areas = new[] { new Area()
                {
                    AreaNo = 1
                } };
            }
            // A new reading-conditions view model is created, so the master selection, background
            // and width ratio of the old one are dropped.
            scanSettingViewModel = new EdgeOCRScanSettingControlViewModel();

            scanSettingViewModel.ConditionRows =
                new ObservableCollection<ReadingConditionRow>(edgeOcrCluster.Areas.ToReadingConditionRows());

            // SingleScan syncs the existing rows against its single new condition. The other modes
            // rebuild the rows from the new cluster's mapping settings, which drops every earlier
            // row.
            if (ReadingMode == ReadingMode.SingleScan)
            {
                SyncMappingRows();
            }
            else
            {
                _generatMappingRows(edgeOcrCluster.MappingSettings);
            }

            // Writes the reset rows into the mapping model so it and the rows agree.
            _mappingSettingVm.SetRowValueToModel();

            //処理設定情報
            IsLocked = ScanDataLocked.Editable;
            // Resetting the destination to NotOutput goes through its setter. If a Table
            // destination had mappings, this may prompt the user, and it clears the table numbers.
            CollationDataTableNo = null;
            ScanDataDestination = ScanDataDestination.NotOutput;
        }


        private ScanDataDestination _scanDataDestination;

        /// <summary>
        /// スキャンデータの出力先の方法
        /// </summary>
        public ScanDataDestination ScanDataDestination
        {
            get { return _scanDataDestination; }
            set
            {
                // HasMappedValues runs before the field changes, so it judges the rows against the
                // old destination.
                if (!value.Equals(_scanDataDestination))
                {
                    if (HasMappedValues())
                    {
                        if (MessageBox.OkCancel(_la.EdgeOCRClusterMessage11).Cancel)
                        {
                            return;
                        }
                    }

                    // ClearUselessData reads the new destination. The four enabled flags are then
                    // raised so the table inputs and the mapping button follow the new value.
                    _scanDataDestination = value;
                    OnPropertyChanged();
                    ClearUselessData();
                    OnPropertyChanged("IsEnabledScanDataTableNo");
                    OnPropertyChanged("IsEnabledVerificationErrorDataTableNo");
                    OnPropertyChanged("IsEnabledDateTimeJudgmentErrorDataTableNo");
                    OnPropertyChanged("IsEnabledMappingSetting");
                }
            }
        }

        /// <summary>
        /// 配置設定の内容は消去される場合のメッセージ表示条件
        /// スキャンデータの出力先に応じてメッセージを表示
        /// True:表示必要、False:不要
        /// </summary>
        /// <returns></returns>
        private bool HasMappedValues()
        {
            // Prj.1 行がないなら消去されないため、メッセージ不要
            if (_mappingSettingVm.Rows == null || _mappingSettingVm.Rows.Count <= 0)
            {
                // With no rows there is nothing to lose, so no confirmation is asked.
                return false;
            }

            // When leaving a destination other than Table, the work at risk is the form-cluster
            // targets and matching columns, or the all-conditions flag.
            if (_scanDataDestination != ScanDataDestination.Table)
            {
                // Prj.2 一致する場合とたどり着けない場合、スクリプトには格納しないため、メッセージ不要
                if (_mappingSettingVm.AllConditionsSatisfied == AllConditionsSatisfiedFlag.On ||
                      _mappingSettingVm.Rows.Any(row => row.ClusterIndex.HasValue || row.MatchingColumnNo.HasValue))
                {
                    return true;
                }
            }
            else
            {
                // When leaving Table, the work at risk is any output column, matching column or
                // Target duplicate check, or the all-conditions flag.
                if (_scanDataDestination != ScanDataDestination.NotOutput)
                {
                    if (_mappingSettingVm.AllConditionsSatisfied == AllConditionsSatisfiedFlag.On ||
                          _mappingSettingVm.Rows.Any(row =>
                          (row.OutputColumnNo != null || row.MatchingColumnNo != null ||
                          row.DuplicationJudgment == DuplicationJudgment.Target)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void ClearUselessData()
        {
            // Any destination other than Table drops the table numbers and the column targets in
            // the rows. Table drops the form-cluster targets instead.
            if (_scanDataDestination != ScanDataDestination.Table)
            {
                ClearTableNumbers();
                ClearTableColumnNumberInMapping();
            }
            else if (_scanDataDestination != ScanDataDestination.NotOutput)
            {
                ClearOutputClusterIndexies();
            }        
        }

        /// <summary>
        /// スキャンデータの出力先スクリプトの場合
        /// </summary>
        private void ClearOutputClusterIndexies()
        {
            // Both the rows shown in the window and the stored Mapping objects are cleared, so the
            // two stay in step.
            if (_mappingSettingVm.Rows != null)
            {
                foreach (MappingRow row in _mappingSettingVm.Rows)
                {
                    row.SheetNo = null;
                    row.ClusterIndex = null;
                    row.MatchingColumnNo = null;
                }
            }

            MappingData mappingData = _mappingSettingVm.Settings?.MappingData;
            if (mappingData != null)
            {
                foreach (Mapping mapping in mappingData.Mappings)
                {
                    mapping.ClusterIndex = null;
                    mapping.SheetNo = null;
                    mapping.MatchingColumnNo = null;
                }
            }

            // When an evidence-image condition exists, the rows and mappings for area 31 and the first
            // evidence-image condition are removed, and the areas are written back so the stored cluster
            // no longer holds that condition. While SetParameters loads the cluster the rows are not
            // built yet, so the stored cluster is kept as it is.
            if (_mappingSettingVm.Rows != null && scanSettingViewModel.ConditionRows.Any(x => x.ReadingCategory == ReadingCategory.EvidenceImage))
            {
                _mappingSettingVm.Rows = new ObservableCollection<MappingRow>(_mappingSettingVm.Rows.Where(x => x.AreaNo != 31));
                mappingData.Mappings = mappingData.Mappings.Where(x => x.AreaNo != 31).ToArray();
                var rem = scanSettingViewModel.ConditionRows
                    .FirstOrDefault(r => r.ReadingCategory == ReadingCategory.EvidenceImage);
                scanSettingViewModel.ConditionRows.Remove(rem);
                _writeBackAreas(scanSettingViewModel.AreaRows);
            }

            // The all-conditions flag is turned off both on the view model and in the stored
            // settings, since WriteBackInputsToModel copies from the view model.
            _mappingSettingVm.AllConditionsSatisfied = AllConditionsSatisfiedFlag.Off;

            if (_mappingSettingVm.Settings != null)
            {
                _mappingSettingVm.Settings.AllConditionsSatisfied = AllConditionsSatisfiedFlag.Off;
            }
        }

        private void _writeBackAreas(IEnumerable<ReadingConditionRow> conditionRows)
        {
            // Replaces the stored area list with the given rows, in their current order.
            var areaArray = conditionRows.ToAreas().ToArray();
            ParamModel.EdgeOCRClusterSetting.Areas = areaArray;
        }

        private ScanDataLocked _isLocked;

        /// <summary>
        /// 読み込みデータのロック方法
        /// </summary>
        public ScanDataLocked IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (!value.Equals(_isLocked))
                {
                    _isLocked = value;
                    OnPropertyChanged();
                }
            }
        }

        private int[] _scanDataTableNo;

        /// <summary>
        /// スキャンデータのテーブル番号
        /// </summary>
        public int[] ScanDataTableNo
        {
            get { return _scanDataTableNo; }
            set
            {
                // Duplicates are removed before validation. For example, {3, 3, 4} is checked and
                // stored as {3, 4}. Null skips validation and clears the list.
                int[] validated = value?.Distinct().ToArray();

                // On failure the error is reported under the property name and the old value
                // stays. Mapping enablement depends on this list, so it is raised only on success.
                if (!_validateOutputTableNumbers(nameof(ScanDataTableNo), validated))
                {
                    return;
                }

                _scanDataTableNo = validated;
                OnPropertyChanged();
                OnPropertyChanged("IsEnabledMappingSetting");
            }
        }

        private bool _validateOutputTableNumbers(string propertyName, IEnumerable<int> numbers)
        {
            // A null list always passes; only a non-null list is checked against the tables.
            if (numbers != null)
            {
                string message = _getMessageOfChecking(numbers);

                if (!string.IsNullOrEmpty(message))
                {
                    SetError(propertyName, message);
                    RaiseInputErrorEvent(propertyName);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 入力した最後のテーブル番号を確認するためのメッセージ
        /// </summary>
        /// <param name="numbers"></param>
        /// <returns></returns>
        private string _getMessageOfChecking(IEnumerable<int> numbers)
        {
            // Only tables known to ParamModel.ClusterTables count as existing here. IsTableExists
            // checks against TopReport.Tables instead.
            var tables = ParamModel.ClusterTables; // dict_table_no

            // FIRST GET NUMBERS THAT NOT EXIST ON TABLES
            var nonExistingNumbers =
                 numbers.Where(n => !tables.ContainsKey(n));

            // Missing numbers are reported first, all together. For example, {2, 5} with only
            // table 2 present gives a TableDoesNotExist message listing "5", and the voice check
            // is not run.
            if (nonExistingNumbers.Any())
            {
                return string.Format(
                    CommonResource.TableDoesNotExist,
                    string.Join(",", nonExistingNumbers)
                );
            }

            // THEN CHECK IF THOSE EXISTING IS BEING USED BY VOICE RECOGNITION
            foreach (int number in numbers.Except(nonExistingNumbers))
            {
                // Every number reaching this point exists, so the indexer cannot miss.
                var table = tables[number];

                var ids = table.GetClusterIdsFromTable();
                // The first table whose clusters are used by a voice-recognition dictionary stops
                // the scan, and its message is returned.
                string usedByVoiceDict = ids.IsThereClusterUsedByVoiceRecognitionDictionary(ParamModel.MainContext);

                if (!string.IsNullOrEmpty(usedByVoiceDict))
                {
                    return usedByVoiceDict;
                }
            }

            // An empty string means every number passed.
            return string.Empty;
        }


        /// <summary>
        /// 入力したテーブル番号が正しいテーブル番号ではないかを確認
        /// </summary>
        private bool _validateTableNumber(string propertyName, int tableNo)
        {
            // Only existence is checked here. The caller builds and reports the error message.
            if (!ParamModel.ClusterTables.ContainsKey(tableNo))
            {
                return false;
            }

            return true;
        }

        public bool IsEnabledMappingSetteing
        {
            get
            {
                // Mapping can be configured only once at least one reading area exists.
                return scanSettingViewModel.AreaRows.Count() > 0;
            }
        }

        public bool IsEnabledScanDataTableNo
        {
            get
            {
                // The three error-table inputs share one rule: they are editable only for a Table
                // destination.
                return ScanDataDestination == ScanDataDestination.Table;
            }
        }

        public bool IsEnabledVerificationErrorDataTableNo
        {
            get
            {
                return ScanDataDestination == ScanDataDestination.Table;
            }
        }

        public bool IsEnabledDateTimeJudgmentErrorDataTableNo
        {
            get
            {
                return ScanDataDestination == ScanDataDestination.Table;
            }
        }

        public bool IsEnabledMappingSetting
        {
            get
            {
                // NotOutput always allows mapping. Table needs at least one output table chosen,
                // and any other destination disables it.
                return ScanDataDestination == ScanDataDestination.NotOutput ||
                    ScanDataDestination == ScanDataDestination.Table && ScanDataTableNo != null && ScanDataTableNo.Any();
            }
        }

        /// <summary>
        /// スキャンデータの出力先を「しない」に合わせてフィールドをクリアする
        /// </summary>
        private void ClearTableNumbers()
        {
            // Goes through the setters, whose null path skips validation and raises change
            // notification.
            ScanDataTableNo = null;
            VerificationErrorDataTableNo = null;
            DateTimeJudgmentErrorDataTableNo = null;
        }

        private void ClearTableColumnNumberInMapping()
        {
            if (_mappingSettingVm.Rows != null)
            {
                foreach (MappingRow row in _mappingSettingVm.Rows)
                {
                    row.OutputColumnNo = null;
                    row.MatchingColumnNo = null;
                    // Column targets and the Target duplicate check apply only to table output, so
                    // all three are reset on every row and on every stored mapping below.
                    row.DuplicationJudgment = DuplicationJudgment.Excluded;
                }
            }

            MappingData mappingData = _mappingSettingVm.Settings?.MappingData;
            if (mappingData != null)
            {
                foreach (Mapping mapping in mappingData.Mappings)
                {
                    mapping.OutputColumnNo = null;
                    mapping.MatchingColumnNo = null;
                    mapping.Unique = DuplicationJudgment.Excluded;
                }
            }

            _mappingSettingVm.AllConditionsSatisfied = AllConditionsSatisfiedFlag.Off;

            if (_mappingSettingVm.Settings != null)
            {
                _mappingSettingVm.Settings.AllConditionsSatisfied = AllConditionsSatisfiedFlag.Off;
            }
        }

        private int? _collationDataTableNo;

        /// <summary>
        /// 照合データのテーブル番号
        /// </summary>
        public int? CollationDataTableNo
        {
            get
            {
                return _collationDataTableNo;
            }
            set
            {
                // Validation runs only on a real change. Setting null clears the table without any
                // check.
                if (_collationDataTableNo != value)
                {
                    // An unknown table number is reported and not stored, so the previous
                    // collation table stays selected.
                    if (value.HasValue && !_validateTableNumber(nameof(CollationDataTableNo), value.Value))
                    {
                        var message = string.Format(CommonResource.TableDoesNotExist, value);
                        SetError(nameof(CollationDataTableNo), message);
                        RaiseInputErrorEvent(nameof(CollationDataTableNo));

                        return;
                    }

                    // Matching columns belong to the old table, so every row's MatchingColumnNo is
                    // cleared after the change.
                    _collationDataTableNo = value;

                    OnPropertyChanged();
                    ClearMatchingColumnNoValue();
                }
            }
        }

        private int[] _verificationErrorDataTableNo;

        /// <summary>
        /// 照合エラーデータのテーブル番号
        /// </summary>
        public int[] VerificationErrorDataTableNo
        {
            get { return _verificationErrorDataTableNo; }
            set
            {
                // Same rule as ScanDataTableNo: duplicates are dropped, null clears, and an
                // invalid list leaves the old value.
                int[] validated = value?.Distinct().ToArray();

                if (!_validateOutputTableNumbers(nameof(VerificationErrorDataTableNo), validated))
                {
                    return;
                }

                _verificationErrorDataTableNo = validated;
                OnPropertyChanged();
            }
        }

        private int[] _dateTimeJudgmentErrorDataTableNo;

        /// <summary>
        /// 日時判定エラーデータのテーブル番号
        /// </summary>
        public int[] DateTimeJudgmentErrorDataTableNo
        {
            get { return _dateTimeJudgmentErrorDataTableNo; }
            set
            {
                // Same rule as ScanDataTableNo: duplicates are dropped, null clears, and an
                // invalid list leaves the old value.
                int[] validated = value?.Distinct().ToArray();

                if (!_validateOutputTableNumbers(nameof(DateTimeJudgmentErrorDataTableNo), validated))
                {
                    return;
                }

                _dateTimeJudgmentErrorDataTableNo = validated;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 入力された値に基づいて配置設定ウィンドウにインプットします
        /// </summary>
        private void _applyInputs(MappingSettingWindowViewModel vm)
        {
            // Table definitions come from ParamModel.ClusterTables. Numbers that are not in that
            // dictionary are silently left out of what the window receives.
            var tables = ParamModel.ClusterTables;

            // The output tables are the subset of ClusterTables whose keys were chosen, or null
            // when none are set.
            vm.OutputTables = ScanDataTableNo != null
                ? tables.Where(entry => ScanDataTableNo.Contains(entry.Key)).ToDictionary(tbl => tbl.Key, tbl => tbl.Value)
                : null;

            // The matching table is passed only when the number exists, so the window never
            // receives a dangling number.
            vm.MatchingTable = CollationDataTableNo.HasValue && tables.ContainsKey(CollationDataTableNo.Value)
                ? tables[CollationDataTableNo.Value]
                : null;

            vm.ScanDataDestination = ScanDataDestination;

            // The destination is set before ToggleLayout, since the layout depends on it.
            vm.ToggleLayout();
            if (ScanDataDestination == ScanDataDestination.Table)
            {
                vm.TableToView = TableToViewEnum.OutputTable;
            }
            else
            {
                // For any destination other than Table, this view model's own table numbers are
                // cleared, not only the window's view of them.
                ClearTableNumbers();
                vm.TableToView = TableToViewEnum.MatchingTable;
            }


            
            // With both a matching table and table output present, the window opens with the
            // output table checked.
            if (vm.MatchingTable != null && ScanDataDestination == ScanDataDestination.Table)
            {
                vm.OutputTableIsChecked = true;
                vm.MatchingTableIsChecked = false;
            }

        }

        /// <summary>
        /// スリットOCR、グリットOCR、QRコードの対応する読取条件に基づいて配置設定ウィンドウに行を追加し同期する
        /// </summary>
        private void SyncMappingRows()
        {
            var mappingSettings = _mappingSettingVm;

            // This guard matters only if the field were null; the constructor always assigns it.
            if (mappingSettings == null) return;

            if (mappingSettings.Rows == null)
                mappingSettings.Rows = new ObservableCollection<MappingRow>();

            var conditions = scanSettingViewModel.AreaRows;

            var rows = mappingSettings.Rows;

            // The condition for area 31 takes the ID of the existing area-31 row, so the ID filter
            // below keeps that row linked to it.
            var con1 = conditions.FirstOrDefault(c => c.AreaNo == 31);
            if (con1 != null)
            {
                var row1 = rows.FirstOrDefault(r => r.AreaNo == 31);
                con1.ID = row1.ReadingConditionId;
            }

            // With only one real condition, "all conditions satisfied" has nothing to combine, so
            // the flag is turned off.
            if (conditions.Count(c => c.AreaNo != 31) == 1)
            {
                mappingSettings.AllConditionsSatisfied = AllConditionsSatisfiedFlag.Off;
            }

            // Rows whose condition no longer exists are removed at once, before the per-condition
            // pass.
            var ids = conditions.Select(c => c.ID);
            var toBeRemoved = rows.Where(row => !ids.Contains(row.ReadingConditionId)).ToList();

            foreach (var row in toBeRemoved)
                rows.Remove(row);

            toBeRemoved.Clear();

            // Each condition ends with either one undivided row, or one row per divided part in
            // its DivideInfo.TargetData.
            foreach (var condition in conditions)
            {
                var cDivideInfo = condition.DivideInfo;
                // This query is lazy, so it sees rows added during the loop.
                var rmfConditions = rows.Where(r => r.ReadingConditionId == condition.ID);

                if (cDivideInfo != null && cDivideInfo.TargetData != null && cDivideInfo.TargetData.Count > 0)
                {

                    foreach (var data in cDivideInfo.TargetData)
                    {
                        // For example, with parts 1 and 2 and one existing row whose DividedNo is
                        // null: part 1 reuses that row and sets it to 1, and part 2 finds no free
                        // row, so a new row is added.
                        var row = rmfConditions.FirstOrDefault(t => t.DividedNo == data.DividedNo);
                        if (row == null)
                        {
                            // Reusing the undivided row keeps the destinations the user already
                            // set when a condition becomes divided.
                            var emptyRow = rmfConditions.Any(t => t.DividedNo == null);
                            if (emptyRow)
                            {
                                row = rmfConditions.First(t => t.DividedNo == null);
                                SetValueFromCondition(row, condition, data);
                                row.DividedNo = data.DividedNo;
                                continue;
                            }
                        }

                        // This refreshes a found row or appends a new one for this part.
                        row = AddNewRowIfNotExists(condition, row, data);
                    }

                    // Rows for parts that no longer exist are queued, not removed, while the lazy
                    // query is still being enumerated.
                    var cDividedNos = cDivideInfo.TargetData.Select(t => t.DividedNo);
                    foreach (var row in rmfConditions)
                    {
                        if (!cDividedNos.Contains(row.DividedNo)) toBeRemoved.Add(row);
                    }
                }
                else
                {
                    // Without divided parts, the first row for the condition becomes the undivided
                    // one. Its part number is cleared and its name is refreshed; the other rows
                    // are queued for removal.
                    var targetRow = rmfConditions.FirstOrDefault();
                    if (targetRow != null)
                    {
                        targetRow.DividedNo = null;
                        targetRow.NameForMappingSetting = condition.TargetName;
                    }

                    foreach (var row in rmfConditions)
                    {
                        if (row != targetRow)
                        {
                            toBeRemoved.Add(row);
                        }
                    }

                    // This creates the row when the condition had none. Otherwise it only
                    // refreshes the row's area, category, name and formats.
                    AddNewRowIfNotExists(condition, targetRow);
                }
            }

            // Queued rows are removed only after every condition has been processed.
            foreach (var row in toBeRemoved)
            {
                rows.Remove(row);
            }

            // New rows were appended at the end, so the collection is reordered in place.
            SortMappingRow(rows);
        }

        private MappingRow AddNewRowIfNotExists(ReadingCondition condition, MappingRow targetRow, TargetData dividedData = null)
        {
            var rows = _mappingSettingVm.Rows;
            // Only a missing row is created. An existing row is kept with its destinations and
            // only gets its display values refreshed below.
            if (targetRow == null)
            {
                // The row is tied to the condition by ID, and takes a part number only when the
                // divided data carries one.
                targetRow = new MappingRow(condition.ID);
                if (dividedData != null)
                {
                    if (dividedData.DividedNo.HasValue)
                    {
                        targetRow.DividedNo = dividedData.DividedNo.Value;
                    }
                }
                targetRow.AreaNo = condition.AreaNo;
                // New rows go at the end; SyncMappingRows sorts them afterwards.
                rows.Add(targetRow);
            }

            // Display values are refreshed for both new and existing rows.
            SetValueFromCondition(targetRow, condition, dividedData);

            return targetRow;
        }

        private static void SetValueFromCondition(MappingRow row, ReadingCondition condition, TargetData targetData)
        {
            // INFO: UPDATE ALWAYS
            row.AreaNo = condition.AreaNo;
            row.Category = condition.ReadingCategory;

            // An undivided row takes its name and separate date and time formats from the
            // condition. A divided part takes its name from the part and splits the part's
            // combined format.
            if (targetData == null || targetData.DividedNo == null)
            {
                row.NameForMappingSetting = condition.TargetName;
                row.DateFormat = condition.DateFormat;
                row.TimeFormat = condition.TimeFormat;
            }
            else
            {
                (string dateFormat, string timeFormat) = SplitDateTimeFormat(targetData.DateTimeFormat);
                row.NameForMappingSetting = targetData.Name;
                row.DateFormat = dateFormat;
                row.TimeFormat = timeFormat;
            }
        }

        private static (string dateFormat, string timeFormat) SplitDateTimeFormat(string dateTimeFormat)
        {
            // An empty or null format gives no date and no time format.
            if (string.IsNullOrEmpty(dateTimeFormat))
            {
                return (null, null);
            }

            string dateFormatValue = null;
            string timeFormatValue = null;

            // The first date format in list order that prefixes the string wins. If one format is
            // a prefix of another, the earlier one in DateFormats decides.
            FormatsDefinition dateFormat =
                FormatsDefinition.DateFormats.FirstOrDefault(f => !string.IsNullOrEmpty(f.Format) &&
                                                                  dateTimeFormat.StartsWith(f.Format));
            if (dateFormat != null)
            {
                dateFormatValue = dateFormat.Format;
                // The date prefix is cut off and surrounding spaces are trimmed, so the remainder
                // can be compared as a time format.
                dateTimeFormat = dateTimeFormat.Substring(dateFormatValue.Length).Trim();
            }

            // The remainder must equal a time format exactly. With no date prefix the whole string
            // is compared, so a time-only string gives no date and that time; any other remainder
            // gives a null time.
            FormatsDefinition timeFormat =
                FormatsDefinition.TimeFormats.FirstOrDefault(f => f.Format == dateTimeFormat);
            if (timeFormat != null)
            {
                timeFormatValue = timeFormat.Format;
            }

            return (dateFormatValue, timeFormatValue);
        }


        private void ClearMappingCluster(EdgeOCRScanSettingControlViewModel previousData,
               EdgeOCRScanSettingControlViewModel updatedData)
        {

            foreach (var update in updatedData.AreaRows)
            {
                // Conditions are matched by ID. New conditions have no earlier version and are
                // left alone.
                var previous = previousData.AreaRows.FirstOrDefault(r => r.ID == update.ID);
                if (previous != null)
                {
                    // A changed reading category makes every existing target of that condition
                    // meaningless, so all of its rows lose their destinations.
                    if (update.ReadingCategory != previous.ReadingCategory)
                    {
                        ClearRowsById(previous.ID);
                    }
                    else if (update.ReadingCategory.IsBarcode())
                    {
                        // Barcodes of the same category keep their rows unless the part layout or
                        // the date/time formats change.
                        ClearIfDivideInfoChanged(previous, update);
                    }
                }
            }
        }

        private void ClearRowsById(Guid id, int? dividedNo = null)
        {
            // With a part number only that part's row matches, otherwise every row of the
            // condition matches. The rows stay; only their destinations are cleared.
            bool rm(MappingRow m)
            {
                if (dividedNo.HasValue)
                {
                    return m.ReadingConditionId == id && m.DividedNo == dividedNo.Value;
                }

                return m.ReadingConditionId == id;
            }

            // The Where query is enumerated once here. Clearing fields does not change which rows
            // match.
            var rows = _mappingSettingVm.Rows.Where(rm);
            foreach (var row in rows)
            {
                ClearValueMappingCluster(row);
            }
        }

        private void ClearIfDivideInfoChanged(ReadingCondition previousCondition, ReadingCondition updatedCondition)
        {
            // A null DivideInfo or TargetData makes the lifted comparison false, so either one
            // counts as "not divided".
            var uDicFlag = updatedCondition.DivideInfo?.TargetData?.Count > 0;
            var pDicFlag = previousCondition.DivideInfo?.TargetData?.Count > 0;

            // dividedNoがセットされているかどうか
            if (uDicFlag)
            {
                // Switching between divided and undivided changes which rows exist, so all rows of
                // the condition are cleared.
                if (!pDicFlag)
                {
                    ClearRowsById(updatedCondition.ID);
                }
                else
                {
                    ClearIfSplitDateTimeFormatChanged(previousCondition, updatedCondition);
                }
            }
            else
            {
                if (pDicFlag)
                {
                    ClearRowsById(updatedCondition.ID);
                }
                else
                {
                    ClearIfSimpleDateTimeFormatChanged(previousCondition, updatedCondition);
                }
            }
        }

        // 日時の形式が変更されたかどうか
        private void ClearIfSplitDateTimeFormatChanged(ReadingCondition previousCondition, ReadingCondition updatedCondition)
        {
            // Compared part by part, matched on DividedNo. A part that is new in the update is
            // skipped.
            foreach (var upTarget in updatedCondition.DivideInfo.TargetData)
            {
                var target = previousCondition.DivideInfo.TargetData
                    .FirstOrDefault(x => x.DividedNo == upTarget.DividedNo);

                if (target == null) continue;

                (string dateFormat, string timeFormat) =
                    SplitDateTimeFormat(upTarget.DateTimeFormat);
                (string dateFormatValue, string timeFormatValue) =
                    SplitDateTimeFormat(target.DateTimeFormat);

                // A clear happens when a date format appears or disappears. Without a date, it
                // also happens when any format appears or disappears. For example, "time only" to
                // "nothing" clears, while swapping one date format for another does not.
                if (string.IsNullOrEmpty(dateFormat) != string.IsNullOrEmpty(dateFormatValue) ||
                    string.IsNullOrEmpty(dateFormat) && string.IsNullOrEmpty(dateFormat + timeFormat) !=
                    string.IsNullOrEmpty(dateFormatValue + timeFormatValue)) // saveDICFlag
                {
                    ClearRowsById(updatedCondition.ID, upTarget.DividedNo);
                }
            }
        }

        /// <summary>
        /// Same rule for undivided conditions, using the separate date and time fields. A
        /// time-format change matters only when there is no date format.
        /// </summary>
        private void ClearIfSimpleDateTimeFormatChanged(ReadingCondition previousCondition, ReadingCondition updatedCondition)
        {
            // 日付の形式
            if (string.IsNullOrEmpty(updatedCondition.DateFormat) !=
                string.IsNullOrEmpty(previousCondition.DateFormat) ||
                string.IsNullOrEmpty(updatedCondition.DateFormat) &&
                (string.IsNullOrEmpty(updatedCondition.TimeFormat) !=
                 string.IsNullOrEmpty(previousCondition.TimeFormat)))
            {
                ClearRowsById(updatedCondition.ID);
            }
        }

        // 配置情報無しの場合
        private void ClearValueMappingCluster(MappingRow row)
        {
            // Only the destinations are cleared. Part number, names, formats and the duplicate
            // check stay on the row.
            row.SheetNo = null;
            row.ClusterIndex = null;
            row.ClusterName = null;
            row.OutputColumnNo = null;
            row.MatchingColumnNo = null;
        }


        private void SortMappingRow(IList<MappingRow> mappingrows)
        {
            // Ordered by area, then part number. With the default comparer a null part number
            // sorts before any number, so an undivided row comes first.
            List<MappingRow> mappingRows = mappingrows
                .OrderBy(x => x.AreaNo)
                .ThenBy(x => x.DividedNo)
                .ToList();

            ObservableCollection<MappingRow> rows = _mappingSettingVm.Rows;

            // Move reorders the collection the window is bound to rather than replacing it. For
            // example, [3, 1/2, 1/1] moves 1/1 to index 0 and then 1/2 to index 1.
            for (int i = 0; i < mappingRows.Count; i++)
            {
                var row = mappingRows[i];
                var index = rows.IndexOf(row);

                if (index != i)
                {
                    // This assumes the list passed in is this same Rows collection; a row not
                    // found in it would give an index of -1.
                    rows.Move(index, i);
                }
            }
        }

        /// <summary>
        /// 配置設定ウィンドウを開く
        /// </summary>
        /// <param name="args">引数</param>
        private void _openWindowOfMappingSetting(object args)
        {
            // IsTableValid returns true when a check failed and has already been reported, so the
            // window does not open.
            if (IsTableValid()) return;

            // The dialog gets a new view model seeded from the current one, so cancelling leaves
            // the current mappings as they were.
            var vmNew = new MappingSettingWindowViewModel(_mappingSettingVm, sheetId, clusterId);

            // Table inputs are pushed in before the cross-feature check. For a non-Table
            // destination this also clears this view model's table numbers.
            _applyInputs(vmNew);

            // Chk.16 異なる文字認識テーブルを複数回参照していないかどうか確認する
            if (ScanDataDestination != ScanDataDestination.NotOutput || CollationDataTableNo != null)
            {
                // Skipped only when nothing is output and no collation table is set, since then no
                // table is referenced.
                string message = ParamModel.CheckClustersInTableUsedOtherFeatures(ScanDataTableNo, CollationDataTableNo,
                    VerificationErrorDataTableNo, DateTimeJudgmentErrorDataTableNo);

                if (!string.IsNullOrEmpty(message))
                {
                    MessageBox.Error(message);
                    return;
                }
            }

            // CheckReferenceMatchingTableIfColumnSet
            if (!vmNew.CheckReferenceMatchingTableIfColumnSet()) return;

            // CreateList needs ParamModel, so the model is assigned first.
            vmNew.ParamModel = ParamModel;
            vmNew.CreateList();

            // The callback makes the edited view model current. Without it, _mappingSettingVm
            // stays the old instance.
            ViewService.OpenWindow("MappingSettingWindow", vmNew, () =>
            {
                _mappingSettingVm = vmNew;
            }, args);

            // This reads whichever view model is current after the call returns, so it sees vmNew
            // only when the callback has already replaced it.
            if (_mappingSettingVm.WindowResult)
            {
                // When evidence images are on, the window's condition is added as the single
                // evidence-image area, unless one already exists. The areas are then written back to the
                // stored cluster.
                if (_mappingSettingVm.IsSaveEvidenceImage == 1)
                {
                    if (scanSettingViewModel.ConditionRows.Any(x => x.ReadingCategory == ReadingCategory.EvidenceImage) == false)
                    {
                        scanSettingViewModel.ConditionRows.Add(_mappingSettingVm.condition);
                        _writeBackAreas(scanSettingViewModel.AreaRows);
                    }
                }
                else
                {
                    // When the value is 0 the first evidence-image condition is removed and the areas are
                    // written back. Any other value leaves the conditions untouched.
                    if (scanSettingViewModel.ConditionRows.Any(x => x.ReadingCategory == ReadingCategory.EvidenceImage && _mappingSettingVm.IsSaveEvidenceImage == 0))
                    {
                        var rem = scanSettingViewModel.ConditionRows
                        .FirstOrDefault(r => r.ReadingCategory == ReadingCategory.EvidenceImage);
                        scanSettingViewModel.ConditionRows.Remove(rem);
                        _writeBackAreas(scanSettingViewModel.AreaRows);
                    }
                }
            }
        }

        /// <summary>
        /// エラーチェック
        /// 画面下部の配置設定ウィンドウチェック
        /// </summary>
        public bool IsTableValid()
        {
            // The method name serves as the error key, so the mapping-check error is reported
            // apart from the per-property errors.
            string methodName = MethodBase.GetCurrentMethod().Name;

            // The checks run in order and stop at the first failure, each reporting its own error,
            // so the user sees one problem at a time. A true result means invalid.
            if (IsRequired() == false ||
                IsTableExists() == false ||
                IsEdgeOCRTableExists() == false ||
                IsTableUnusedByScandit() == false)
                return true;


            // The mapping check runs on a snapshot of the unsaved inputs, not on the stored
            // cluster. The context is passed as a function so it is read only when needed.
            var result = new CheckerForEdgeOCRSettings(BuildCurrentStateForValidation(), () => ParamModel.MainContext)
                .Check_MappingSettings();
            if (!result.IsOK)
            {
                SetError(methodName, result.Message);
                RaiseInputErrorEvent(methodName);
                RemoveError(methodName);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 配置設定の内容を判定するために
        /// 入力されたデータに基づいて一時状態を構築
        /// </summary>
        private EdgeOCRCluster BuildCurrentStateForValidation()
        {
            // Sheet, cluster index and background image come from the stored cluster. Everything
            // else comes from the live inputs, so unsaved edits are checked too.
            var src = ParamModel.EdgeOCRClusterSetting;

            // Areas are built from a copy of the current condition rows, so validation cannot
            // change them.
            var cluster = new EdgeOCRCluster
            {
                SheetNo = src.SheetNo,
                ClusterIndex = src.ClusterIndex,

                ReadingMode = ReadingMode,
                MasterTableId = scanSettingViewModel.SelectedMasterId,
                MasterTableName = scanSettingViewModel.SelectedMasterName,
                WidthRatio = scanSettingViewModel.WidthRatio,

                BackgroundImage = src.BackgroundImage,

                Areas = scanSettingViewModel.ConditionRows.ToAreas().ToArray(),
            };

            // 配置設定
            var m = new MappingSettings
            {
                OutputMode = ScanDataDestination,
                OutputTableNo = ScanDataTableNo,
                MatchingTableNo = CollationDataTableNo,
                UnmatchedDataTableNo = VerificationErrorDataTableNo,
                DateTimeValidationErrorsTableNo = DateTimeJudgmentErrorDataTableNo,
                IsLocked = IsLocked,
                AllConditionsSatisfied = _mappingSettingVm.AllConditionsSatisfied,
            };

            // This matches WriteBackInputsToModel: mapping data is attached only when it holds at
            // least one mapping.
            var md = _mappingSettingVm.Settings?.MappingData;
            if (md != null && (md.Mappings?.Count()) > 0)
            {
                m.MappingData = md;
            }

            cluster.MappingSettings = m;
            return cluster;
        }



        /// <summary>
        /// 配置設定の照合列番号をクリアする。
        /// </summary>
        private void ClearMatchingColumnNoValue()
        {
            // Only the rows are cleared; the stored Mapping objects keep their matching columns
            // until the rows are written back.
            if (_mappingSettingVm.Rows != null)
            {
                foreach (MappingRow row in _mappingSettingVm.Rows)
                {
                    row.MatchingColumnNo = null;
                }
            }
        }

        /// <summary>
        /// 配置設定で必須の情報が入力されているかを確認
        /// </summary>
        /// <returns></returns>
        private bool IsRequired()
        {
            // Only a Table destination needs output tables; no other input is required here.
            if (ScanDataDestination == ScanDataDestination.Table)
            {
                if (ScanDataTableNo == null || ScanDataTableNo.Length == 0)
                {
                    SetError(MethodBase.GetCurrentMethod().Name, _la.EdgeOCRClusterMessage1);
                    RaiseInputErrorEvent(MethodBase.GetCurrentMethod().Name);
                    RemoveError(MethodBase.GetCurrentMethod().Name);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 指定されたテーブルがそもそも存在していない
        /// </summary>
        /// <returns></returns>
        private bool IsTableExists()
        {
            string message = null;

            if (ScanDataDestination == ScanDataDestination.Table)
            {
                // Missing output, verification and date-time tables are collected separately, each
                // ordered ascending, against the tables of TopReport.
                var outputTables = (ScanDataTableNo ?? Array.Empty<int>())
                                    .Where(item => !TopReport.Tables.Any(x => x.No == item)).ToList().OrderBy(x => x);
                var verificationTables = (VerificationErrorDataTableNo ?? Array.Empty<int>())
                                   .Where(item => !TopReport.Tables.Any(x => x.No == item)).ToList().OrderBy(x => x);
                var dateTimeTables = (DateTimeJudgmentErrorDataTableNo ?? Array.Empty<int>())
                                   .Where(item => !TopReport.Tables.Any(x => x.No == item)).ToList().OrderBy(x => x);

                if (outputTables.Any())
                {
                    // Each kind of missing table adds one line. For example, missing output tables
                    // 5 and 7 add a line with the output-table label, "No.: " and "5,7".
                    message = AppendWithNewLineIfNotEmpty(message, _la.EdgeOCRClusterOutputTable + "No.: " + string.Join(",", outputTables));
                }
                if (CollationDataTableNo.HasValue && !TopReport.Tables.Any(x => CollationDataTableNo == x.No))
                {
                    message = AppendWithNewLineIfNotEmpty(message, _la.EdgeOCRClusterCollationDataTable + "No.: " + CollationDataTableNo);
                }
                if (verificationTables.Any())
                {
                    message = AppendWithNewLineIfNotEmpty(message, _la.EdgeOCRClusterVerificationErrorDataTable + "No.: " + string.Join(",", verificationTables));
                }
                if (dateTimeTables.Any())
                {
                    message = AppendWithNewLineIfNotEmpty(message, _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable + "No.: " + string.Join(",", dateTimeTables));
                }

            }
            else
            {
                // Without a Table destination, only a set collation table is checked.
                if(CollationDataTableNo.HasValue && !TopReport.Tables.Any(x => CollationDataTableNo == x.No))
                {
                    message = AppendWithNewLineIfNotEmpty(message, _la.EdgeOCRClusterCollationDataTable + "No. : " + CollationDataTableNo);
                }
            }

            // A non-null message means at least one line was added. It is prefixed with the common
            // message and reported, and the check fails.
            if (message != null)
            {
                SetError(MethodBase.GetCurrentMethod().Name, _la.EdgeOCRClusterMessage3 + message);
                RaiseInputErrorEvent(MethodBase.GetCurrentMethod().Name);
                RemoveError(MethodBase.GetCurrentMethod().Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Joins with a newline only when the first text is non-empty, so the message never starts
        /// with a blank line.
        /// </summary>
        private string AppendWithNewLineIfNotEmpty(string text1, string text2)
        {
            if (!string.IsNullOrEmpty(text1))
            {
                return (text1 + System.Environment.NewLine + text2);
            }
            else
            {
                return text2;
            }
        }

        /// <summary>
        /// 文字認識テーブルがスキャンディットのスキャンテーブルとして利用されている
        /// </summary>
        /// <returns></returns>
        private bool IsTableUnusedByScandit()
        {
            // No Scandit clusters in the report means no conflict is possible.
            if (TopReport.ScanditClusters.Count == 0)
            {
                return true;
            }

            // The single collation table is wrapped as an array so it can go through the same list
            // check.
            int[] collation = CollationDataTableNo.HasValue ? new int[] { CollationDataTableNo.Value } : Array.Empty<int>();

            // The lists are checked in order, and the first one that conflicts reports its error
            // and stops the rest.
            if (IsScandit(ScanDataTableNo, _la.EdgeOCRClusterOutputTable)
                && IsScandit(collation, _la.EdgeOCRClusterCollationDataTable)
                && IsScandit(VerificationErrorDataTableNo, _la.EdgeOCRClusterVerificationErrorDataTable)
                && IsScandit(DateTimeJudgmentErrorDataTableNo, _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable))
            {
                return true;
            }
            return false;
        }

        private bool IsScandit(int[] table, string name)
        {
            // An empty or null list has nothing to conflict with.
            if (table == null || table.Length == 0)
            {
                return true;
            }

            // A number is added once per match. For example, table 3 used by two Scandit clusters
            // is listed as "3,3".
            var itemList = new List<int>();
            foreach (ScanditClusterData scandit in TopReport.ScanditClusters)
            {
                // Scandit stores table numbers as text. Values that do not parse as integers are
                // ignored.
                if (int.TryParse(scandit.MatchingTableNo, out int mtableNo))
                {
                    itemList.AddRange(table.Where(x => x == mtableNo).ToList());
                }

                foreach (MatrixScanOutputTable opt in scandit.OutputTables)
                {
                    if (int.TryParse(opt.TableNo, out int tableNo))
                    {
                        itemList.AddRange(table.Where(x => x == tableNo).ToList());
                    }
                }

                foreach (MatrixScanOutputTable unopt in scandit.UnmatchedDataTables)
                {
                    if (int.TryParse(unopt.TableNo, out int tableNo))
                    {
                        itemList.AddRange(table.Where(x => x == tableNo).ToList());
                    }
                }

            }

            // Matches are sorted and reported under IsTableUnusedByScandit with the role label of
            // the list.
            if (itemList.Any())
            {
                itemList.Sort();
                SetError(nameof(IsTableUnusedByScandit), string.Format(_la.EdgeOCRClusterMessage4, name, String.Join(",", itemList)));
                RaiseInputErrorEvent(nameof(IsTableUnusedByScandit));
                RemoveError(nameof(IsTableUnusedByScandit));

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 入力されたEdgeOCR用のテーブル番号が他のテーブル番号に重複していないか
        /// </summary>
        /// <returns></returns>
        private bool IsEdgeOCRTableExists()
        {
            // For a Table destination, no number may appear in two of the four roles at once. For
            // example, output {2, 3} with verification {3} fails and lists 3.
            if (ScanDataDestination == ScanDataDestination.Table)
            {
                int[] collation = CollationDataTableNo.HasValue ? new int[] { CollationDataTableNo.Value } : Array.Empty<int>();

                // The six pair checks cover every pair of the four roles and stop at the first
                // overlap.
                if (IsTableNumberExists(ScanDataTableNo, collation, _la.EdgeOCRClusterOutputTable, _la.EdgeOCRClusterCollationDataTable) == false ||
                    IsTableNumberExists(ScanDataTableNo, VerificationErrorDataTableNo, _la.EdgeOCRClusterOutputTable, _la.EdgeOCRClusterVerificationErrorDataTable) == false ||
                    IsTableNumberExists(ScanDataTableNo, DateTimeJudgmentErrorDataTableNo, _la.EdgeOCRClusterOutputTable, _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable) == false ||
                    IsTableNumberExists(collation, VerificationErrorDataTableNo, _la.EdgeOCRClusterCollationDataTable, _la.EdgeOCRClusterVerificationErrorDataTable) == false ||
                    IsTableNumberExists(collation, DateTimeJudgmentErrorDataTableNo, _la.EdgeOCRClusterCollationDataTable, _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable) == false ||
                    IsTableNumberExists(VerificationErrorDataTableNo, DateTimeJudgmentErrorDataTableNo, _la.EdgeOCRClusterVerificationErrorDataTable, _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable) == false)
                {
                    return false;
                }
                // After the in-cluster checks pass, the numbers must also be free of other
                // clusters' use.
                if (IsAnotherItemsExist())
                {
                    return true;
                }

                return false;
            }
            else
            {
                // Without a Table destination only collation is in play. No collation table passes
                // at once; otherwise the other clusters decide.
                if (!CollationDataTableNo.HasValue || IsAnotherItemsExist())
                {
                    return true;
                }

                return false;
            }
        }

        private bool IsTableNumberExists(int[] table1, int[] table2, string name1, string name2)
        {
            // Reports the overlapping numbers in ascending order under IsEdgeOCRTableExists. True
            // means no overlap.
            var isExists = IsNumberExists(table1, table2);

            if (isExists.Item1 != false)
            {
                SetError(nameof(IsEdgeOCRTableExists), string.Format(_la.EdgeOCRClusterMessage2, String.Join(",", isExists.Item2.OrderBy(x => x))));
                RaiseInputErrorEvent(nameof(IsEdgeOCRTableExists));
                RemoveError(nameof(IsEdgeOCRTableExists));

                return false;
            }

            return true;
        }

        private (bool, List<int>) IsNumberExists(int[] table1, int[] table2)
        {
            // A null on either side counts as no overlap; otherwise the common numbers are
            // returned.
            if (table1 == null ||
                table2 == null ||
                table1.Intersect(table2).Any() == false)
            {
                return (false, null);
            }

            return (true, table1.Intersect(table2).ToList());
        }

        private bool IsAnotherItemsExist()
        {
            // Each role's list is compared in turn with other clusters' use; the first conflict
            // reports and stops.
            int[] collation = CollationDataTableNo.HasValue ? new int[] { CollationDataTableNo.Value } : Array.Empty<int>();

            if (IsValueAlreadySet(ScanDataTableNo, _la.EdgeOCRClusterOutputTable) == false ||
                IsValueAlreadySet(collation, _la.EdgeOCRClusterCollationDataTable) == false ||
                IsValueAlreadySet(VerificationErrorDataTableNo, _la.EdgeOCRClusterVerificationErrorDataTable) == false ||
                IsValueAlreadySet(DateTimeJudgmentErrorDataTableNo, _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable) == false)
            {
                return false;
            }

            return true;
        }


        private bool IsValueAlreadySet(int[] table, string name)
        {
            // A null list has nothing to compare.
            if (table == null) return true;

            // Other clusters are those with a different sheet or cluster index. Before
            // SetParameters both ids are -1, so every cluster counts as other.
            var curclusters = TopReport.EdgeOCRClusters.Where(x => (x.SheetNo != sheetId) || (x.ClusterIndex != clusterId)).ToList();
            List<int> values = new List<int>();
            foreach (EdgeOCRCluster cluster in curclusters)
            {
                (bool isExist, List<int> foundValues) = IsNumberExists(cluster.MappingSettings.OutputTableNo, table);
                // A table may be reused in the same role: another cluster's output table is
                // flagged only when checked here in a different role. The roles are told apart by
                // their localized labels.
                if (isExist && name != _la.EdgeOCRClusterOutputTable)
                {
                    values.AddRange(foundValues);
                }

                // For example, when this cluster's output list holds 4 and another cluster uses 4
                // as its collation table, 4 is flagged.
                if (cluster.MappingSettings.MatchingTableNo != null && table.Contains((int)cluster.MappingSettings.MatchingTableNo) && name != _la.EdgeOCRClusterCollationDataTable)
                {
                    values.Add((int)cluster.MappingSettings.MatchingTableNo);
                }

                (bool isUnmatchedDataExist, List<int> unmatchedDataValues) =
                    IsNumberExists(cluster.MappingSettings.UnmatchedDataTableNo, table);
                if (isUnmatchedDataExist && name != _la.EdgeOCRClusterVerificationErrorDataTable)
                {
                    values.AddRange(unmatchedDataValues);
                }

                (bool isDatetimeValidationExist, List<int> datetimeValidationValues) =
                    IsNumberExists(cluster.MappingSettings.DateTimeValidationErrorsTableNo, table);

                if (isDatetimeValidationExist && name != _la.EdgeOCRClusterDateTimeJudgmentErrorDataTable)
                {
                    values.AddRange(datetimeValidationValues);
                }
            }
            // Every conflicting number from all other clusters is listed in ascending order in one
            // error.
            if (values.Count()>0)
            {
                SetError(nameof(IsEdgeOCRTableExists),
                    string.Format(_la.EdgeOCRClusterMessage9, String.Join(",", values.OrderBy(x => x))));
                RaiseInputErrorEvent(nameof(IsEdgeOCRTableExists));
                RemoveError(nameof(IsEdgeOCRTableExists));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copied from ParamModel in SetParameters and passed to the reading-conditions window.
        /// </summary>
        public MasterInfoService MasterInfoService { get; set; }
    }
}
