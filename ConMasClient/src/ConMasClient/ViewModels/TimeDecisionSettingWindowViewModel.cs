/*
 * Backs the dialog that edits one DateDetermination. In range mode the user names two date or
 * timestamp clusters that bound the value. In reading mode each bound is a number or a cluster
 * reference, placed before or after the reading time. The constructor applies the incoming
 * setting, fixes the day or hour unit, builds per-sheet candidate lists once, then filters them
 * for the current mode. Input setters normalize and validate, then refresh labels, the example
 * sentence and the filtered list. OK runs five checks in a fixed order, fills dateDetermination
 * and closes, and WindowResult tells the caller whether to read it.
 */
using LibConMas.ImageDb;
using LibConMas;
using ConMasClient.Data;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using ConMasClient.Common;
using System.Text;
using TopReport = ConMasClient.Data.TopReport;

namespace ConMasClient.ViewModels
{
    /// <summary>
    /// Most input setters normalize and validate first and return without storing on bad input.
    /// Those that do store also refresh dependent labels, the example sentence, the filtered list
    /// and command states, so assigning one property can run much more than a field write.
    /// </summary>
    public class TimeDecisionSettingWindowViewModel : NotifyDataErrorInfoBaseClass, INotifyPropertyChanged, IWindowViewModel
    {

        /// <summary>
        /// Every validation helper calls this without a null check, so it must be non-null before
        /// any input setter runs. The constructor attaches the message-box handler before the first
        /// setter is reached.
        /// </summary>
        public Action<string> MessageBoxShowError;

        /// <summary>
        /// Sheet number of the cluster being configured, counted one higher than BlankReport
        /// SheetNo. It is compared with SheetNo + 1 when excluding that cluster and is passed to
        /// ExtractSheetIdAndClusterId alongside entered text.
        /// </summary>
        private readonly int _sheetId;

        /// <summary>
        /// Index of the cluster being configured within its sheet. Together with _sheetId it
        /// identifies the one cluster that may never be offered or accepted as its own bound.
        /// </summary>
        private readonly int _clusterId;

        /// <summary>
        /// Source of sheets only when ParamModel is null. The second constructor passes null here,
        /// so on that path Sheets depends entirely on ParamModel.
        /// </summary>
        private readonly TopReport _topReport;

        /// <summary>
        /// Set once by DateTimeUnitSetting: DateTime when a time format was supplied, OnlyDate
        /// otherwise. It decides which range-mode clusters are listed, whether the example uses
        /// hours or days, the rule in UnitAndTimeCheck, and RangeTimeUnit in the result.
        /// </summary>
        private TimeUnit _dateTimeFomat;

        /// <summary>
        /// Position within _afterFilteringForDisplay, not a sheet number. With filtered sets for
        /// SheetNo 0 and 3, index 1 shows SheetNo 3. It is reset to 0 on a mode change and clamped
        /// by SetOutputTargetRows when refiltering shrinks the list.
        /// </summary>
        private int _selectedSheetIndex;

        /// <summary>
        /// When set, Sheets reads the sheets of its MainContext instead of _topReport, and the
        /// second constructor also takes the target sheet and cluster from it.
        /// </summary>
        internal EdgeOCRInputParameterModel ParamModel;

        /// <summary>
        /// 使用対象のシート取得
        /// </summary>
        private List<BlankReport> Sheets
        {
            get
            {
                // Without ParamModel the report's own list is returned as is. With it,
                // MainContext.Sheets is copied into a new list on every access, so each read of
                // Sheets inside a loop or lambda enumerates it again.
                if (ParamModel == null)
                {
                    return _topReport.Sheets;
                }

                // フル設定画面から使用する場合は編集中のパラメータが含まれたシートデータを使用する
                return ParamModel.MainContext.Sheets.ToList();
            }
        }

        /// <summary>
        /// EdgeOCR時刻決定情報データ
        /// </summary>
        public DateDetermination dateDetermination = new DateDetermination();

        /// <summary>
        /// 出力対象項目の構造体リスト
        /// </summary>
        private List<ClusterListSpecifiableInOutputTargetSet> _clusterListSpecifiableInOutputTarget = new List<ClusterListSpecifiableInOutputTargetSet>();

        /// <summary>
        /// 表示用に絞り込まれた、出力対象項目の構造体リスト
        /// </summary>
        private List<ClusterListSpecifiableInOutputTargetSet> _afterFilteringForDisplay = new List<ClusterListSpecifiableInOutputTargetSet>();

        /// <summary>
        /// LanguageFile
        /// </summary>
        private LanguageFile _la = new LanguageFile();

        /// <summary>
        /// 出力対象項目の表示対象リスト
        /// </summary>
        public ObservableCollection<ClusterListSpecifiableInOutputTargetRow> OutputTargetRows
        {
            // Always replaced with a new collection, never edited in place. SetOutputTargetRows
            // and SetClusterList raise the change notification themselves because this
            // auto-property raises none.
            get;
            set;
        } = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>();


        /// <summary>
        /// paramModel may be null, in which case topReport must supply the sheets. A null data, or
        /// data with neither bound filled for its mode, opens in range mode with default inputs.
        /// </summary>
        public TimeDecisionSettingWindowViewModel(DateDetermination data, int sheetid, int clusterId
            , TopReport topReport, string dateFormat = "", string timeFormat = "", EdgeOCRInputParameterModel paramModel = null)
        {

            // Assigned first so that Sheets already reads MainContext when the setters below
            // resolve cluster references.
            this.ParamModel = paramModel;
            // Forwards the base class's input error events to the same message box the validators
            // use.
            this.InputErrorEvent += OnInputErrorEvent;
            this.MessageBoxShowError += (msg) => { MessageBox.Error(msg); };

            // Set before any mode or value setter runs, because their lookups and self-exclusion
            // checks read these fields.
            _sheetId = sheetid;
            _clusterId = clusterId;
            _topReport = topReport;

            // 初期値として渡された値を画面に設定する
            if (data != null)
            {
                // MTOMの指定時刻未満刻みから取得した場合データが入っている
                if (data.JudgmentMode == TimeJudgmentMode.SpeciFyingTimeRange && (data.RangeEarliestCluster != "" || data.RangeLatestCluster != ""))
                {
                    // Range data counts only when at least one bound is non-empty. The mode field
                    // already defaults to SpecifyingTimeRange, so this assignment does not trigger
                    // the mode setter and no reset happens here.
                    TimeJudgmentModeSelection = data.JudgmentMode;
                    RangeEarliestCluster = data.RangeEarliestCluster;
                    RangeLatestCluster = data.RangeLatestCluster;
                    RangeTimeValidationStatusSelection = data.ValidationStatus;
                }
                // MTOMの領域からの相対刻みから取得した場合データが入っている
                else if (data.JudgmentMode == TimeJudgmentMode.BasedOnTimeOfReading && (data.Earliest != "" || data.Latest != ""))
                {
                    // The mode must be set before the values. Switching to BasedOnTimeOfReading
                    // runs the mode setter, whose SetDefaultValue clears every input, so values
                    // assigned earlier would be lost.
                    TimeJudgmentModeSelection = data.JudgmentMode;
                    ReadingEarliestCluster = data.Earliest;
                    ReadingLatestCluster = data.Latest;
                    EarliestTimeDirectionSelection = data.EarliestTimeDirection;
                    LatestTimeDirectionSelection = data.LatestTimeDirection;
                    ReadingTimeValidationStatusSelection = data.ValidationStatus;
                }
                // データがない場合はデフォルトの状態で表示
                else
                {
                    // No usable data: the mode stays at range mode and every input receives its
                    // default through SetDefaultValue.
                    TimeJudgmentModeSelection = TimeJudgmentMode.SpeciFyingTimeRange;
                    SetDefaultValue();
                }
            }
            else
            {
                // A null data ends up like empty data. The mode assignment is skipped, which
                // changes nothing because the field already defaults to range mode.
                SetDefaultValue();
            }

            // フォーマットの設定
            DateTimeUnitSetting(dateFormat, timeFormat);

            // The setters above built the example text and filtered lists while _dateTimeFomat was
            // still at its default and the candidate list was empty. So from here the visibility
            // is settled, the unit is fixed, the sentence rebuilt, the candidates built and the
            // filter rerun, in that order.
            VisibilitySetting();

            // 説明文作成
            ExampleSentenceCreation();

            // 出力先候補セットの作成
            SetClusterListSpecifiableInOutputTarget();

            // 絞り込みの実施
            FilterByTimeJudgmentMode();
        }

        /// <summary>
        ///  Edge-OCR時間決め設定画面表示時の初期値設定用コンストラクタ
        /// </summary>
        /// <param name="paramModel"></param>
        /// <param name="data"></param>
        /// <param name="dateFormat"></param>
        /// <param name="timeFormat"></param>
        public TimeDecisionSettingWindowViewModel(EdgeOCRInputParameterModel paramModel, DateDetermination data, string dateFormat = "", string timeFormat = "") 
            : this(data, paramModel.EdgeOCRClusterSetting.SheetNo, paramModel.EdgeOCRClusterSetting.ClusterIndex, null, dateFormat, timeFormat, paramModel) { }


        /// <summary>
        /// 数値の分類エラーイベント発生時の処理
        /// 入力不可能な文字がプロパティに入れなかった場合にMessageBoxShowErrorを実行させる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInputErrorEvent(object sender, InputErrorEventArgs e)
        {
            // Uses ?. unlike the validators, so an input error raised with no handler attached is
            // ignored.
            MessageBoxShowError?.Invoke(e.Message);
        }

        #region 出力対象項目の絞り込み

        /// <summary>
        /// 出力対象項目の構造体リスト作成
        /// </summary>
        private void SetClusterListSpecifiableInOutputTarget()
        {
            // シート情報を取得
            foreach (BlankReport sheet in Sheets)
            {
                // Builds one candidate set per sheet, keeping clusters usable in either mode and
                // dropping the cluster being configured; sheets with no candidates get no set. The
                // outer list is never cleared, so this runs once, from the constructor, and
                // FilterByTimeJudgmentMode derives each mode's view from it.
                List<ClusterListSpecifiableInOutputTargetRow> rows = new List<ClusterListSpecifiableInOutputTargetRow>();
                foreach (BlankCluster cluster in sheet.Clusters)
                {
                    // 出力対象項目が自分自身ではなく
                    if (_sheetId == cluster.SheetNo + 1 && _clusterId == cluster.Index)
                    {
                        // The target cluster is matched with SheetNo + 1 because _sheetId counts
                        // one higher than SheetNo.
                        continue;
                    }

                    // 時刻決め条件対象項目
                    if (IsSpeciFyingTimeRangeSupported(cluster.ClusterType) || IsBasedOnTimeOfReadingSupported(cluster.ClusterType))
                    {
                        // 出力対象項目の行へ追加
                        ClusterListSpecifiableInOutputTargetRow row = new ClusterListSpecifiableInOutputTargetRow
                        {
                            SpecifiableClusterIndex = cluster.Index,
                            SpecifiableClusterName = cluster.Name,
                            SpecifiableClusterType = cluster.ClusterType
                        };
                        // Rows for both modes are kept together here; the split by mode happens
                        // later through the cluster type stored on each row.
                        rows.Add(row);
                    }
                }
                // 出力対象項目が1つ以上ある場合
                if (rows.Any())
                {
                    // 出力対象項目の構造体の情報を追加
                    ClusterListSpecifiableInOutputTargetSet set = new ClusterListSpecifiableInOutputTargetSet
                    {
                        SheetNo = sheet.SheetNo,
                        SheetName = sheet.Name,
                        OutputTargetRows = new List<ClusterListSpecifiableInOutputTargetRow>(rows),
                    };
                    // Each set gets its own copy of the rows list. Filtering later adds the same
                    // row objects to fresh lists and leaves these lists unchanged.
                    _clusterListSpecifiableInOutputTarget.Add(set);
                }
            }
        }

        /// <summary>
        /// 時刻決めモードに合わせた絞り込みの実施
        /// </summary>
        private void FilterByTimeJudgmentMode()
        {
            // 絞り込んだ結果を入れるためのリスト
            List<ClusterListSpecifiableInOutputTargetSet> filteringClusterLists = new List<ClusterListSpecifiableInOutputTargetSet>();
            // Rebuilds the visible sets for the current mode. Range mode keeps date and timestamp
            // clusters, skips any already entered as a bound, and keeps only those whose UseTime
            // flag matches the unit; reading mode keeps the other types without either filter.
            // This index tracks the last set added. Each source set covers one sheet and is
            // visited in order, so a row whose sheet already has a filtered set always belongs to
            // that last set.
            int filterListIndex = -1;

            // 時刻モードが指定時刻モードの場合
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // 入力している時刻を取得
                (int earliestSheetId, int earliestClusterId)? earliestCluster = EdgeOCRMethods.ExtractSheetIdAndClusterId(RangeEarliestCluster, _sheetId);
                (int latestSheetId, int latestClusterId)? latestCluster = EdgeOCRMethods.ExtractSheetIdAndClusterId(RangeLatestCluster, _sheetId);

                // 出力クラスターの情報を取得
                foreach (ClusterListSpecifiableInOutputTargetSet clusterLists in _clusterListSpecifiableInOutputTarget)
                {
                    // 出力クラスターの各行毎の情報を取得
                    foreach (ClusterListSpecifiableInOutputTargetRow row in clusterLists.OutputTargetRows)
                    {
                        // 時刻を指定できるクラスタか
                        if (IsSpeciFyingTimeRangeSupported(row.SpecifiableClusterType))
                        {
                            // 指定時刻を含む時刻決め条件対象項目は含めない
                            if (earliestCluster != null && clusterLists.SheetNo == earliestCluster.Value.earliestSheetId && row.SpecifiableClusterIndex == earliestCluster.Value.earliestClusterId)
                            {
                                // Hides the cluster already entered as lower bound so it is not
                                // offered again. The parsed pair is compared with SheetNo
                                // directly, without the + 1 used in S*C* text.
                                continue;
                            }
                            // Same exclusion for the upper bound. When both bounds are set, two
                            // rows of that sheet can disappear.
                            if (latestCluster != null && clusterLists.SheetNo == latestCluster.Value.latestSheetId && row.SpecifiableClusterIndex == latestCluster.Value.latestClusterId)
                            {
                                continue;
                            }

                            // 時刻サポートのクラスタだったか
                            bool isTargetTimeSupported = TimeSupportedAvailabilityCheck(SetSheetNoClusterIndex(clusterLists.SheetNo + 1, row.SpecifiableClusterIndex));

                            // 日付利用時
                            // or 時刻利用時
                            if((_dateTimeFomat == TimeUnit.Date && isTargetTimeSupported == false)|| (_dateTimeFomat == TimeUnit.Time && isTargetTimeSupported == true))
                            {
                                // ターゲットと同じシート目の情報が存在する場合
                                if (filteringClusterLists.Any(p => p.SheetNo == clusterLists.SheetNo))
                                {
                                    // ターゲットと同じシート目の情報が存在している初めて出てきたインデックスの選択しているクラスタの項目に追加する
                                    filteringClusterLists[filterListIndex].OutputTargetRows.Add(row);
                                }
                                else
                                {
                                    // 初めて存在する場合
                                    filteringClusterLists.Add(new ClusterListSpecifiableInOutputTargetSet
                                    {
                                        SheetNo = clusterLists.SheetNo,
                                        SheetName = clusterLists.SheetName,
                                        OutputTargetRows = new List<ClusterListSpecifiableInOutputTargetRow>()
                                        {
                                            row
                                        }
                                    });
                                    // Advances together with each Add, so it always points at the
                                    // newest set; with a time format a date cluster needs
                                    // UseTime=1 in its InputParameter to reach here, and with a
                                    // date format it must lack it.
                                    filterListIndex++;
                                }
                            }
                        }
                    }                    
                }
            }
            // 時刻モードが読み取り時刻モードの場合
            else
            {
                // Reading mode lists every cluster of the reading types, including ones already
                // entered in a box, and applies no unit filter.
                foreach (ClusterListSpecifiableInOutputTargetSet clusterLists in _clusterListSpecifiableInOutputTarget)
                {
                    foreach (ClusterListSpecifiableInOutputTargetRow row in clusterLists.OutputTargetRows)
                    {
                        if (IsBasedOnTimeOfReadingSupported(row.SpecifiableClusterType))
                        {
                            // ターゲットと同じシート目の情報が存在する場合
                            if (filteringClusterLists.Any(p => p.SheetNo == clusterLists.SheetNo))
                            {
                                // ターゲットと同じシート目の情報が存在している初めて出てきたインデックスの選択しているクラスタの項目に追加する
                                filteringClusterLists[filterListIndex].OutputTargetRows.Add(row);
                            }
                            else
                            {
                                // 初めて存在する場合
                                filteringClusterLists.Add(new ClusterListSpecifiableInOutputTargetSet
                                {
                                    SheetNo = clusterLists.SheetNo,
                                    SheetName = clusterLists.SheetName,
                                    OutputTargetRows = new List<ClusterListSpecifiableInOutputTargetRow>()
                                    {
                                        row
                                    }
                                });
                                // Same last-set invariant as in range mode.
                                filterListIndex++;
                            }
                        }
                    }
                }
            }

            // 絞り込んだ構造体を退避
            _afterFilteringForDisplay = filteringClusterLists;
            // Stored before publishing because paging, CurrentSheetName and OutputSelection all
            // index this list with _selectedSheetIndex.
            SetOutputTargetRows(_afterFilteringForDisplay);
        }

        /// <summary>
        /// OutputTargetRowsにSetしていく
        /// </summary>
        /// <param name="outputTargetSets"></param>
        private void SetOutputTargetRows(List<ClusterListSpecifiableInOutputTargetSet> outputTargetSets)
        {
            // An empty result shows an empty grid and leaves _selectedSheetIndex as it is.
            // CurrentSheetName and CurrentSheetNo check the count before indexing.
            if (outputTargetSets.Count == 0)
            {
                // 設定を空にする
                OutputTargetRows = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>();
            }
            else
            {
                // Clamps the page when refiltering removed sets. With the index at 2 and only 2
                // sets left, it becomes 1, so the last remaining sheet is shown.
                if (outputTargetSets.Count <= _selectedSheetIndex)
                {
                    _selectedSheetIndex = outputTargetSets.Count - 1;
                }
                // 出力対象項目のサブセットを作成
                OutputTargetRows = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>(outputTargetSets[_selectedSheetIndex].OutputTargetRows);
            }
            OnPropertyChanged("OutputTargetRows");
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 親ウィンドウへ返す値
        /// OKが押されたらtrue
        /// </summary>
        public bool WindowResult { get; set; }

        /// <summary>
        /// 時刻決めモードの選択
        /// </summary>
        private TimeJudgmentMode? _timeJudgmentModeSelection = TimeJudgmentMode.SpeciFyingTimeRange;
        public TimeJudgmentMode? TimeJudgmentModeSelection
        {
            get => _timeJudgmentModeSelection;
            set
            {
                // A real change resets every input to its default, returns to the first filtered
                // sheet and refilters, so switching modes discards what was entered in either
                // mode.
                if (value != _timeJudgmentModeSelection)
                {
                    _timeJudgmentModeSelection = value;
                    OnPropertyChanged("TimeJudgmentModeSelection");

                    // Visibility and example follow the new mode first. The setters inside
                    // SetDefaultValue rebuild the example again for each value they change.
                    VisibilitySetting();
                    ExampleSentenceCreation();

                    // 未入力に対するデフォルト値の設定
                    SetDefaultValue();
                    // Reset after SetDefaultValue, whose setters may refilter with the old index,
                    // so the final filter starts at the first sheet.
                    _selectedSheetIndex = 0;
                    FilterByTimeJudgmentMode();

                    // Paging texts and command states depend on the new list and mode, so all of
                    // them are re-announced.
                    CallPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 時刻指定エリアの表示制御
        /// </summary>
        private bool _timeRangeVisibility;
        public bool TimeRangeVisibility
        {
            get { return _timeRangeVisibility; }
            set
            {
                if (!value.Equals(_timeRangeVisibility))
                {
                    _timeRangeVisibility = value;
                    OnPropertyChanged("TimeRangeVisibility");
                }
            }
        }

        /// <summary>
        /// 指定時刻(以上)
        /// </summary>
        private string _rangeEarliestCluster;
        public string RangeEarliestCluster
        {
            get { return _rangeEarliestCluster; }
            set
            {
                // NFKC plus upper-casing stores full-width or lower-case input such as 's１c２' as
                // 'S1C2'. Null becomes an empty string, so value is never null below.
                value = ToHalfWidthUpperCase(value);
                // Non-empty text that does not resolve to an existing cluster shows an error and
                // leaves the stored value and everything derived from it unchanged. Empty text
                // passes, which is how a bound is cleared.
                if (!ClusterExistenceCheckAndConversion(value))
                {
                    // 指定時刻を含む時刻決め条件対象項目が無い場合は何もしない
                    return;
                }
                if (!value.Equals(_rangeEarliestCluster))
                {
                    _rangeEarliestCluster = value;
                    // The label becomes empty whenever the text does not resolve, because
                    // ClusterNameSetting returns an empty string in that case.
                    OnPropertyChanged("RangeEarliestCluster");
                    // 時刻決めクラスタ項目名への設定
                    LblRangeClusterName1 = ClusterNameSetting(_rangeEarliestCluster);

                    // The refilter that follows matters because range mode hides the clusters
                    // entered as bounds. Changing this value can bring the old cluster back into
                    // the list and remove the new one.
                    ExampleSentenceCreation();

                    // ここに絞り込みを実施する処理
                    FilterByTimeJudgmentMode();

                    CallPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 指定時刻(以下)
        /// </summary>
        private string _rangeLatestCluster;
        public string RangeLatestCluster
        {
            get { return _rangeLatestCluster; }
            set
            {
                // Same normalization and validation as the lower bound. The two bounds are
                // compared with each other only when OK runs DuplicateClustersCheck.
                value = ToHalfWidthUpperCase(value);
                if (!ClusterExistenceCheckAndConversion(value))
                {
                    // 指定時刻を含む時刻決め条件対象項目が無い場合は何もしない
                    return;
                }
                if (!value.Equals(_rangeLatestCluster))
                {
                    _rangeLatestCluster = value;
                    OnPropertyChanged("RangeLatestCluster");
                    // 時刻決めクラスタ項目名への設定
                    LblRangeClusterName2 = ClusterNameSetting(_rangeLatestCluster);

                    ExampleSentenceCreation();

                    // ここに絞り込みを実施する処理
                    FilterByTimeJudgmentMode();

                    CallPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 時刻の単位(指定時刻モード)
        /// </summary>
        private string _lblRangeTimeDirection;
        public string LblRangeTimeDirection
        {
            get { return _lblRangeTimeDirection; }
            set
            {
                // Set only by DateTimeUnitSetting, to the day or the hour label.
                if (!value.Equals(_lblRangeTimeDirection))
                {
                    _lblRangeTimeDirection = value;
                    OnPropertyChanged("LblRangeTimeDirection");
                }
            }
        }


        /// <summary>
        /// 時刻の妥当性(指定時刻モード)の選択
        /// </summary>
        private TimeValidationStatus? _rangeTimeValidationStatusSelection;
        public TimeValidationStatus? RangeTimeValidationStatusSelection
        {
            get => _rangeTimeValidationStatusSelection;
            set
            {
                if (!value.Equals(_rangeTimeValidationStatusSelection))
                {
                    _rangeTimeValidationStatusSelection = value;
                    OnPropertyChanged("RangeTimeValidationStatusSelection");
                }
            }
        }

        /// <summary>
        /// 読み取り時刻エリアの表示制御
        /// </summary>
        private bool _timeOfReadingVisibility;
        public bool TimeOfReadingVisibility
        {
            get { return _timeOfReadingVisibility; }
            set
            {
                if (!value.Equals(_timeOfReadingVisibility))
                {
                    _timeOfReadingVisibility = value;
                    OnPropertyChanged("TimeOfReadingVisibility");
                }
            }
        }

        /// <summary>
        /// 指定時刻(何秒前)
        /// </summary>
        private string _readingEarliestCluster;
        public string ReadingEarliestCluster
        {
            get { return _readingEarliestCluster; }
            set
            {
                value = ToHalfWidthUpperCase(value);
                // Accepts either an integer from 0 to 999 or a reference to an existing cluster;
                // anything else shows a message and keeps the previous value. For example '12'
                // passes, as does 'S1C3' when that cluster exists, while '-1', '1000' and '1.5'
                // fail.
                if (!ReadingValidationCheck(value))
                {
                    // 指定時刻を含む時刻決め条件対象項目が無い場合は何もしない
                    return;
                }
                // Unlike the range setters this does not refilter, because the reading-mode list
                // does not depend on what is entered.
                if (!value.Equals(_readingEarliestCluster))
                {
                    _readingEarliestCluster = value;
                    OnPropertyChanged("ReadingEarliestCluster");
                    // 時刻決めクラスタ項目名への設定
                    LblReadingClusterName1 = ClusterNameSetting(_readingEarliestCluster);

                    // The example uses the number directly when the text is an integer, so
                    // entering 12 moves the sample bounds. A cluster reference makes the sample
                    // fall back to 5.
                    ExampleSentenceCreation();
                    
                    // Re-announcing the delete command lets its enabled state follow whether this
                    // box is now empty.
                    OnPropertyChanged("DeleteSelectionCommand");
                }
            }
        }

        /// <summary>
        /// 指定時刻の何秒前/後
        /// </summary>
        private TimeDirection? _earliestTimeDirectionSelection;
        public TimeDirection? EarliestTimeDirectionSelection
        {
            get => _earliestTimeDirectionSelection;
            set
            {
                // The sample range depends on the direction, so the example is rebuilt. Whether
                // the direction pair is valid is checked only on OK.
                if (!value.Equals(_earliestTimeDirectionSelection))
                {
                    _earliestTimeDirectionSelection = value;
                    OnPropertyChanged("EarliestTimeDirectionSelection");

                    ExampleSentenceCreation();
                }
            }
        }

        /// <summary>
        /// 指定時刻(何秒後)
        /// </summary>
        private string _readingLatestCluster;
        public string ReadingLatestCluster
        {
            get { return _readingLatestCluster; }
            set
            {
                value = ToHalfWidthUpperCase(value);
                // Same rules as the earliest reading bound: an integer from 0 to 999 or an
                // existing cluster.
                if (!ReadingValidationCheck(value))
                {
                    // 指定時刻を含む時刻決め条件対象項目が無い場合は何もしない
                    return;
                }
                if (!value.Equals(_readingLatestCluster))
                {
                    _readingLatestCluster = value;
                    OnPropertyChanged("ReadingLatestCluster");
                    // 時刻決めクラスタ項目名への設定
                    LblReadingClusterName2 = ClusterNameSetting(_readingLatestCluster);

                    ExampleSentenceCreation();

                    OnPropertyChanged("DeleteSelectionCommand");
                }
            }
        }

        /// <summary>
        /// 指定時刻の何秒前/後
        /// </summary>
        private TimeDirection? _latestTimeDirectionSelection;
        public TimeDirection? LatestTimeDirectionSelection
        {
            get => _latestTimeDirectionSelection;
            set
            {
                if (!value.Equals(_latestTimeDirectionSelection))
                {
                    _latestTimeDirectionSelection = value;
                    OnPropertyChanged("LatestTimeDirectionSelection");

                    ExampleSentenceCreation();
                }
            }
        }

        /// <summary>
        /// 時刻の単位(読み取り時刻モード)
        /// </summary>
        private string _lblReadingTimeDirection;
        public string LblReadingTimeDirection
        {
            get { return _lblReadingTimeDirection; }
            set
            {
                if (!value.Equals(_lblReadingTimeDirection))
                {
                    _lblReadingTimeDirection = value;
                    OnPropertyChanged("LblReadingTimeDirection");
                }
            }
        }

        /// <summary>
        /// 時刻の妥当性(読み取り時刻モード)の選択
        /// </summary>
        private TimeValidationStatus? _readingTimeValidationStatusSelection;
        public TimeValidationStatus? ReadingTimeValidationStatusSelection
        {
            get => _readingTimeValidationStatusSelection;
            set
            {
                if (!value.Equals(_readingTimeValidationStatusSelection))
                {
                    _readingTimeValidationStatusSelection = value;
                    OnPropertyChanged("ReadingTimeValidationStatusSelection");
                }
            }
        }


        /// <summary>
        /// 時刻決め説明文
        /// </summary>
        private string _timeDecisionExampleSentence;
        public string TimeDecisionExampleSentence
        {
            get { return _timeDecisionExampleSentence; }
            set
            {
                if (!value.Equals(_timeDecisionExampleSentence))
                {
                    _timeDecisionExampleSentence = value;
                    OnPropertyChanged("TimeDecisionExampleSentence");
                }
            }
        }

        /// <summary>
        /// 時刻決めクラスタ項目名及びクラスタ番号(指定時刻用)
        /// </summary>
        private string _lblRangeClusterName1;
        public string LblRangeClusterName1
        {
            get { return _lblRangeClusterName1; }
            set
            {
                if (!value.Equals(_lblRangeClusterName1))
                {
                    _lblRangeClusterName1 = value;
                    OnPropertyChanged("LblRangeClusterName1");
                }
            }
        }

        /// <summary>
        /// 時刻決めクラスタ項目名及びクラスタ番号(指定時刻用)
        /// </summary>
        private string _lblRangeClusterName2;
        public string LblRangeClusterName2
        {
            get { return _lblRangeClusterName2; }
            set
            {
                if (!value.Equals(_lblRangeClusterName2))
                {
                    _lblRangeClusterName2 = value;
                    OnPropertyChanged("LblRangeClusterName2");
                }
            }
        }

        /// <summary>
        /// 時刻決めクラスタ項目名及びクラスタ番号(読み取り時刻相対刻み用)
        /// </summary>
        private string _lblReadingClusterName1;
        public string LblReadingClusterName1
        {
            get { return _lblReadingClusterName1; }
            set
            {
                if (!value.Equals(_lblReadingClusterName1))
                {
                    _lblReadingClusterName1 = value;
                    OnPropertyChanged("LblReadingClusterName1");
                }
            }
        }

        /// <summary>
        /// 時刻決めクラスタ項目名及びクラスタ番号(読み取り時刻相対刻み用)
        /// </summary>
        private string _lblReadingClusterName2;
        public string LblReadingClusterName2
        {
            get { return _lblReadingClusterName2; }
            set
            {
                if (!value.Equals(_lblReadingClusterName2))
                {
                    _lblReadingClusterName2 = value;
                    OnPropertyChanged("LblReadingClusterName2");
                }
            }
        }

        /// <summary>
        /// These texts come straight from the language file and do not change while the dialog is
        /// open, so no notifications are raised for them.
        /// </summary>
        public string TimeDecisionSettingWindowTitle
        {
            get { return _la.TimeDecisionSettingWindowTitle; }
        }

        public string LblTimeJudgmentMode
        {
            get { return _la.LblTimeJudgmentMode; }
        }

        public string LblSpecifyingTimeRange
        {
            get { return _la.LblSpecifyingTimeRange; }
        }

        public string LblBasedOnTimeOfReading
        {
            get { return _la.LblBasedOnTimeOfReading; }
        }

        public string LblEarliestDate
        {
            get { return _la.LblEarliestDate; }
        }
        public string LblLatestDate
        {
            get { return _la.LblLatestDate; }
        }

        public string LblS1C0
        {
            get { return _la.LblS1C0; }
        }

        public string LblTimeUnit
        {
            get { return _la.LblTimeUnit; }
        }

        public string LblTimeValidationStatus
        {
            get { return _la.LblTimeValidationStatus; }
        }

        public string LblEarliest
        {
            get { return _la.LblEarliest; }
        }

        public string LblLatest
        {
            get { return _la.LblLatest; }
        }

        public string LblNumberS1C0
        {
            get { return _la.LblNumberS1C0; }
        }
        #endregion

        #region 一覧での選択

        private ClusterListSpecifiableInOutputTargetRow _selectedOutputTargetItem;
        public ClusterListSpecifiableInOutputTargetRow SelectedOutputTargetItem
        {
            get => _selectedOutputTargetItem;
            set
            {
                // Assigned without an equality check. Both commands are re-announced because
                // selection needs a selected item.
                _selectedOutputTargetItem = value;
                OnPropertyChanged("SelectedOutputTargetItem");
                OnPropertyChanged("OutputSelectionCommand");
                OnPropertyChanged("DeleteSelectionCommand");
            }
        }

        private int _selectedOutputTargetIndex;
        /// <summary>
        /// OutputSelectionCommand also requires this to differ from -1, the value WPF selectors
        /// report when nothing is selected.
        /// </summary>
        public int SelectedOutputTargetIndex
        {
            get { return _selectedOutputTargetIndex; }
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

        #region フォーカスのあたっているテキストボックス

        private DateTimeClusterType _focusedTextBox;
        public DateTimeClusterType FocusedTextBox
        {
            get => _focusedTextBox;
            set
            {
                // Tells the selection and delete commands which of the four boxes to act on. Both
                // are re-announced so their enabled state follows the focus.
                _focusedTextBox = value;
                OnPropertyChanged("FocusedTextBox");
                OnPropertyChanged("OutputSelectionCommand");
                OnPropertyChanged("DeleteSelectionCommand");
            }
        }

        #endregion

        #region 選択コマンド

        /// <summary>
        /// 入力テキストボックスに一覧の値を設定するコマンド
        /// </summary>
        public ICommand OutputSelectionCommand
        {
            get
            {
                // A new DelegateCommand is created on every read. Raising PropertyChanged for a
                // command name makes bindings fetch a fresh one, and that is how these commands'
                // enabled state gets re-evaluated.
                return new DelegateCommand
                {
                    CanExecuteHandler = args =>
                    {
                        // Enabled only when the focused box belongs to the current mode and a grid
                        // row is selected.
                        return CanExecuteSelection() && SelectedOutputTargetIndex != -1 && SelectedOutputTargetItem != null;
                    },
                    ExecuteHandler = args =>
                    {
                        // OutputSelection assigns through the box's setter, so a chosen reference
                        // is normalized, validated, labeled and refiltered exactly like typed
                        // input.
                        OutputSelection();
                        CallPropertyChanged();
                    }
                };
            }
        }

        /// <summary>
        /// 入力テキストボックスに一覧の値を設定できるか判定
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteSelection()
        {
            // Each mode accepts only its own two boxes, so focus left on a box of the hidden mode
            // disables selection.
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                if (FocusedTextBox == DateTimeClusterType.RangeEarliestCluster || FocusedTextBox == DateTimeClusterType.RangeLatestCluster)
                {
                    return true;
                }

            }
            else
            {
                if (FocusedTextBox == DateTimeClusterType.ReadingEarliestCluster || FocusedTextBox == DateTimeClusterType.ReadingLatestCluster)
                {
                    return true;
                }

            }
            // Reached when focus is on none of the four boxes or on a box of the other mode.
            return false;
        }

        /// <summary>
        /// 入力テキストボックスに一覧の値を設定
        /// </summary>
        private void OutputSelection()
        {
            // Builds the reference from the displayed page: that set's SheetNo plus one and the
            // row's index. A page for SheetNo 2 and a row with index 4 gives 'S3C4'.
            // _selectedSheetIndex must point into _afterFilteringForDisplay here.
            string ClusterValue = SetSheetNoClusterIndex(_afterFilteringForDisplay[_selectedSheetIndex].SheetNo + 1, SelectedOutputTargetItem.SpecifiableClusterIndex);

            // The range setters already refilter on their own. The refilter at the end of this
            // method matters mainly after a reading-mode assignment, whose setters do not filter.
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                if (FocusedTextBox == DateTimeClusterType.RangeEarliestCluster)
                {
                    RangeEarliestCluster = ClusterValue;
                }
                else if (FocusedTextBox == DateTimeClusterType.RangeLatestCluster)
                {
                    RangeLatestCluster = ClusterValue;
                }
            }
            else 
            {
                if (FocusedTextBox == DateTimeClusterType.ReadingEarliestCluster)
                {
                    ReadingEarliestCluster = ClusterValue;
                }
                else if (FocusedTextBox == DateTimeClusterType.ReadingLatestCluster)
                {
                    ReadingLatestCluster = ClusterValue;
                }
            }

            // ここに絞り込みを実施する処理
            FilterByTimeJudgmentMode();
        }

        /// <summary>
        /// シート番号とクラスター番号を型S*C*にして返す
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="clusterIndex"></param>
        /// <returns></returns>
        private string SetSheetNoClusterIndex(int sheetNo, int clusterIndex)
        {
            // Sheet numbers in this text are one greater than BlankReport SheetNo, and callers add
            // that 1 themselves. The index is written as is, so SheetNo 0 with cluster 7 becomes
            // 'S1C7'.
            return $"S{sheetNo}C{clusterIndex}";
        }

        #endregion

        #region 削除コマンド

        /// <summary>
        /// 入力テキストボックスの値を削除するコマンド
        /// </summary>
        public ICommand DeleteSelectionCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = args =>
                    {
                        return CanExecuteDeleteSelection();
                    },
                    ExecuteHandler = args =>
                    {
                        DeleteSelection();
                        CallPropertyChanged();
                    }
                };
            }
        }

        /// <summary>
        /// 入力テキストボックスの値を削除できるか判定
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteDeleteSelection()
        {
            // Deleting needs focus on a box of the current mode that holds text, so an empty box
            // leaves the command disabled.
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                if (FocusedTextBox == DateTimeClusterType.RangeEarliestCluster && !string.IsNullOrEmpty(RangeEarliestCluster))
                {
                    return true;
                }
                if (FocusedTextBox == DateTimeClusterType.RangeLatestCluster && !string.IsNullOrEmpty(RangeLatestCluster))
                {
                    return true;
                }
            }
            else
            {
                if (FocusedTextBox == DateTimeClusterType.ReadingEarliestCluster && !string.IsNullOrEmpty(ReadingEarliestCluster))
                {
                    return true;
                }
                if (FocusedTextBox == DateTimeClusterType.ReadingLatestCluster && !string.IsNullOrEmpty(ReadingLatestCluster))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 入力テキストボックスの値を削除
        /// </summary>
        private void DeleteSelection()
        {
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                if (FocusedTextBox == DateTimeClusterType.RangeEarliestCluster)
                {
                    // Clearing goes through the setters with an empty string, which passes both
                    // validators without a lookup, so the label, example and list follow.
                    RangeEarliestCluster = "";
                }
                else if (FocusedTextBox == DateTimeClusterType.RangeLatestCluster)
                {
                    RangeLatestCluster = "";
                }
            }
            else
            {
                if (FocusedTextBox == DateTimeClusterType.ReadingEarliestCluster)
                {
                    ReadingEarliestCluster = "";
                }
                else if (FocusedTextBox == DateTimeClusterType.ReadingLatestCluster)
                {
                    ReadingLatestCluster = "";
                }
            }

            // ここに絞り込みを実施する処理
            FilterByTimeJudgmentMode();
        }
        #endregion


        #region シート変更コマンド

        /// <summary>
        /// 最初のシートへ移動するボタンのコマンド
        /// </summary>
        public ICommand MoveFirstSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = args =>
                    {
                        // Enabled only when the first page is not shown already and more than one
                        // filtered sheet exists.
                        return _selectedSheetIndex > 0 && _afterFilteringForDisplay.Count > 1;
                    },
                    ExecuteHandler = args =>
                    {
                        _selectedSheetIndex = 0;
                        // SetClusterList does not clamp the index, which is fine here because the
                        // index was just placed inside the list.
                        SetClusterList(_afterFilteringForDisplay);

                        CallPropertyChanged();
                    }
                };
            }
        }


        /// <summary>
        /// 前のシートへ移動するボタンのコマンド
        /// </summary>
        public ICommand MovePreviousSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = args =>
                    {
                        return _selectedSheetIndex > 0 && _afterFilteringForDisplay.Count > 1;
                    },
                    ExecuteHandler = args =>
                    {
                        // Repeats the enable condition, so an Execute call while disabled leaves
                        // the index unchanged.
                        if (_selectedSheetIndex != 0)
                        {
                            _selectedSheetIndex--;
                            SetClusterList(_afterFilteringForDisplay);

                            CallPropertyChanged();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 次のシートへ移動するボタンのコマンド
        /// </summary>
        public ICommand MoveNextSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = args =>
                    {
                        // Enabled only when a later page exists. Count() is the LINQ extension and
                        // gives the same number as Count.
                        return _selectedSheetIndex < _afterFilteringForDisplay.Count() - 1 && _afterFilteringForDisplay.Count > 1;
                    },
                    ExecuteHandler = args =>
                    {
                        if (_selectedSheetIndex != _afterFilteringForDisplay.Count() - 1)
                        {
                            _selectedSheetIndex++;
                            SetClusterList(_afterFilteringForDisplay);

                            CallPropertyChanged();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 最後のシートへ移動するボタンのコマンド
        /// </summary>
        public ICommand MoveLastSheetCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteHandler = args =>
                    {
                        return _selectedSheetIndex < _afterFilteringForDisplay.Count() - 1 && _afterFilteringForDisplay.Count > 1;
                    },
                    ExecuteHandler = args =>
                    {
                        // Jumps to the last filtered set, so with 4 sets the index becomes 3.
                        _selectedSheetIndex = _afterFilteringForDisplay.Count() - 1;
                        SetClusterList(_afterFilteringForDisplay);

                        CallPropertyChanged();
                    }
                };
            }
        }

        /// <summary>
        /// シート名表示
        /// </summary>
        public string CurrentSheetName
        {
            get
            {
                if (_afterFilteringForDisplay.Count != 0)
                {
                    // Shows the sheet one-based after the language file's prefix, so SheetNo 2
                    // appears as 3.
                    return $"{_la.EdgeOCRMappingSheetNo} {_afterFilteringForDisplay[_selectedSheetIndex].SheetNo + 1}";
                }
                else
                {
                    // With no eligible clusters a fixed no-target text is shown instead of a sheet
                    // number.
                    return _la.EdgeOCRMappingNoTarget;
                }
            }
        }

        /// <summary>
        /// シートﾅﾝﾊﾞｰ
        /// </summary>
        public string CurrentSheetNo
        {
            get
            {
                // Page position as '(current/total)', for example '(2/5)' for index 1 of five
                // sets. Empty when nothing is listed.
                return _afterFilteringForDisplay.Count == 0 ? "" : $"({_selectedSheetIndex + 1}/{_afterFilteringForDisplay.Count})";
            }
        }

        /// <summary>
        /// プロパティ通知
        /// </summary>
        private void CallPropertyChanged()
        {
            // Re-announces everything that depends on _selectedSheetIndex,
            // _afterFilteringForDisplay or the entered boxes. The commands are included so their
            // enabled state is re-evaluated.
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

        #region 用紙切り替えの情報更新

        /// <summary>
        /// DataGrid更新の通知
        /// </summary>
        /// <param name="outputTargetSets"></param>
        private void SetClusterList(List<ClusterListSpecifiableInOutputTargetSet> outputTargetSets)
        {
            // Same as SetOutputTargetRows without the clamp. Only the paging commands call it,
            // after setting _selectedSheetIndex inside the list.
            if (outputTargetSets.Count == 0)
            {
                // 設定を空にする
                OutputTargetRows = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>();
            }
            else
            {
                // 出力対象項目のサブセットを作成
                OutputTargetRows = new ObservableCollection<ClusterListSpecifiableInOutputTargetRow>(outputTargetSets[_selectedSheetIndex].OutputTargetRows);
            }
            OnPropertyChanged("OutputTargetRows");
        }

        #endregion

        #region OKの実装

        /// <summary>
        /// OKボタンの実装
        /// </summary>
        public ICommand OK
        {
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = args =>
                    {
                        // The checks run in this order and stop at the first failure, which has
                        // already shown its message, and the dialog then stays open. Directions
                        // are checked before numbers, so an After/Before pair reports the
                        // direction error rather than a range error.
                        if (!BeforeAfterReverseCheck())
                        {
                            return;
                        }
                        if (!NumberRangeCheck())
                        {
                            return;
                        }
                        if (!ClusterTypeCheck())
                        {
                            return;
                        }
                        if (!DuplicateClustersCheck())
                        {
                            return;
                        }
                        if (!UnitAndTimeCheck())
                        {
                            return;
                        }
                        // Set only after every check passed, and before the result is filled and
                        // the window closes.
                        this.WindowResult = true;
                        // 結果を格納
                        SetResultData();

                        ViewService.CloseWindow(args);
                    }
                };
            }
        }

        /// <summary>
        /// 結果を格納
        /// </summary>
        private void SetResultData()
        {
            // Writes only the active mode's fields into dateDetermination and nulls the other
            // mode's fields, so the result never mixes range and reading values. RangeTimeUnit is
            // written in every branch, even when nothing was entered.
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // データを渡し元に返す
                // 何も入力されていない場合は、空白にする
                if (RangeEarliestCluster == "" && RangeLatestCluster == "")
                {
                    // Both boxes empty means no time check at all, so JudgmentMode and
                    // ValidationStatus become null as well.
                    dateDetermination.JudgmentMode = null;
                    dateDetermination.RangeEarliestCluster = null;
                    dateDetermination.RangeLatestCluster = null;
                    dateDetermination.RangeTimeUnit = _dateTimeFomat;
                    dateDetermination.Earliest = null;
                    dateDetermination.Latest = null;
                    dateDetermination.EarliestTimeDirection = null;
                    dateDetermination.LatestTimeDirection = null;
                    dateDetermination.ValidationStatus = null;
                }
                else
                {
                    dateDetermination.JudgmentMode = TimeJudgmentModeSelection;
                    dateDetermination.RangeEarliestCluster = RangeEarliestCluster;
                    dateDetermination.RangeLatestCluster = RangeLatestCluster;
                    dateDetermination.RangeTimeUnit = _dateTimeFomat;
                    dateDetermination.Earliest = null;
                    dateDetermination.Latest = null;
                    dateDetermination.EarliestTimeDirection = null;
                    dateDetermination.LatestTimeDirection = null;
                    dateDetermination.ValidationStatus = RangeTimeValidationStatusSelection;
                }
            }
            else
            {
                // データを渡し元に返す
                // 何も入力されていない場合は、空白にする
                if (ReadingEarliestCluster == "" && ReadingLatestCluster == "")
                {
                    // Same rule for reading mode: with both bounds empty the mode is cleared and
                    // only the unit is kept.
                    dateDetermination.JudgmentMode = null;
                    dateDetermination.RangeEarliestCluster = null;
                    dateDetermination.RangeLatestCluster = null;
                    dateDetermination.RangeTimeUnit = _dateTimeFomat;
                    dateDetermination.Earliest = null;
                    dateDetermination.Latest = null;
                    dateDetermination.EarliestTimeDirection = null;
                    dateDetermination.LatestTimeDirection = null;
                    dateDetermination.ValidationStatus = null;
                }
                else
                {
                    dateDetermination.JudgmentMode = TimeJudgmentModeSelection;
                    dateDetermination.RangeEarliestCluster = null;
                    dateDetermination.RangeLatestCluster = null;
                    dateDetermination.RangeTimeUnit = _dateTimeFomat;
                    // Earliest and Latest carry either integer text such as '5' or an S*C*
                    // reference, exactly as stored after normalization. Their meaning comes from
                    // the two direction fields next to them.
                    dateDetermination.Earliest = ReadingEarliestCluster;
                    dateDetermination.Latest = ReadingLatestCluster;
                    dateDetermination.EarliestTimeDirection = EarliestTimeDirectionSelection;
                    dateDetermination.LatestTimeDirection = LatestTimeDirectionSelection;
                    dateDetermination.ValidationStatus = ReadingTimeValidationStatusSelection;
                }
            }
        }

        /// <summary>
        /// 相対時の入力値チェック
        /// </summary>
        /// <param name="value">入力値</param>
        /// <returns>true:OK, false:NG</returns>
        private bool ReadingValidationCheck(string value)
        {
            // 整数と判定された場合は、0~999でなければfalseを返す
            if (int.TryParse(value, out int number))
            {
                // Integers must lie between 0 and 999 inclusive, so 0 and 999 pass while -1 and
                // 1000 show the first time-decision message.
                if (number < 0 || number > 999)
                {
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage1);
                    return false;
                }
                return true;
            }
            // 小数が入って入力された場合はfalseを返す
            if (double.TryParse(value, out double decimalNumber))
            {
                // Text that is not an int but parses as a double is refused as a number rather
                // than tried as a cluster reference. Examples are '2.5', or an integer too large
                // for int.
                MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage1);
                return false;
            }

            // クラスター番号の入力方法に対する入力値チェック
            return ClusterExistenceCheckAndConversion(value);
        }

        /// <summary>
        /// 指定時刻を含む時刻決め条件対象項目の判定
        /// </summary>
        /// <param name="value">入力値</param>
        /// <returns>true:OK, false:NG, cluster null:true</returns>
        private bool ClusterExistenceCheckAndConversion(string value)
        {
            // clusterが入力されていない場合は有効と判定
            if (string.IsNullOrEmpty(value))
            {
                // Empty input is valid everywhere; it is how a bound is left unset.
                return true;
            }
            // 台帳用紙番号及びクラスター番号が指定時刻を含む時刻決め条件対象項目とマッチするか判定
            if (CheckSheetIdAndClusterId(value) == null)
            {
                // Non-empty text that does not resolve to a sheet and cluster present in Sheets is
                // refused. Cluster type and self reference are not checked here; ClusterTypeCheck
                // tests them on OK.
                MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage2);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 時刻決めモードに対する選択クラスタパターンチェック
        /// </summary>
        /// <returns>true:OK, false:NG</returns>
        private bool ClusterTypeCheck()
        {
            // 時刻決めモードによるチェック
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // 台帳用紙番号及びクラスター番号のクラスタ種別取得
                (int sheetId, int clusterId)? earliestSheetAndClusterId = CheckSheetIdAndClusterId(RangeEarliestCluster);
                (int sheetId, int clusterId)? latestSheetAndClusterId = CheckSheetIdAndClusterId(RangeLatestCluster);

                // 指定時刻(以上)が指定時刻条件の対象項目か
                if (earliestSheetAndClusterId != null && !IsClusterSupported(earliestSheetAndClusterId.Value.sheetId, earliestSheetAndClusterId.Value.clusterId))
                {
                    // Each entered reference must name a cluster of a type allowed in range mode
                    // and must not be the cluster being configured. Empty or unresolved boxes are
                    // skipped because CheckSheetIdAndClusterId returns null for them.
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage3);
                    return false;
                }

                // 指定時刻(以下)が指定時刻条件の対象項目か
                if (latestSheetAndClusterId != null && !IsClusterSupported(latestSheetAndClusterId.Value.sheetId, latestSheetAndClusterId.Value.clusterId))
                {
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage3);
                    return false;
                }
            }
            // 読み取り時刻相対刻みの場合
            else
            {
                // 台帳用紙番号及びクラスター番号のクラスタ種別取得
                (int sheetId, int clusterId)? earliestSheetAndClusterId = CheckSheetIdAndClusterId(ReadingEarliestCluster);
                (int sheetId, int clusterId)? latestSheetAndClusterId = CheckSheetIdAndClusterId(ReadingLatestCluster);

                // 指定時刻(何秒前)が読み取り時刻相対指定条件の対象項目か
                if (earliestSheetAndClusterId != null && !IsClusterSupported(earliestSheetAndClusterId.Value.sheetId, earliestSheetAndClusterId.Value.clusterId))
                {
                    // Reading mode shows its own message but applies the same self and type tests,
                    // with IsClusterSupported choosing the reading types.
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage4);
                    return false;
                }

                // 指定時刻(何秒後)が読み取り時刻相対指定条件の対象項目か
                if (latestSheetAndClusterId != null && !IsClusterSupported(latestSheetAndClusterId.Value.sheetId, latestSheetAndClusterId.Value.clusterId))
                {
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage4);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 何秒前が後で、何秒後が前になっていないか
        /// </summary>
        /// <returns></returns>
        private bool BeforeAfterReverseCheck()
        {
            // Only earliest After combined with latest Before is refused. Before/Before,
            // After/After and Before/After pass here, and NumberRangeCheck orders the two
            // same-direction pairs.
            if (TimeJudgmentModeSelection == TimeJudgmentMode.BasedOnTimeOfReading)
            {
                if
                    (
                    EarliestTimeDirectionSelection == TimeDirection.After &&
                    LatestTimeDirectionSelection == TimeDirection.Before
                    )
                {
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage5);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 前から後になっていないか
        /// </summary>
        /// <returns></returns>
        private bool NumberRangeCheck()
        {
            if (TimeJudgmentModeSelection == TimeJudgmentMode.BasedOnTimeOfReading)
            {
                if
                    (
                    EarliestTimeDirectionSelection == TimeDirection.Before &&
                    LatestTimeDirectionSelection == TimeDirection.Before
                    )
                {
                    // With both Before, the earliest bound must reach at least as far back as the
                    // latest. Earliest 3 with latest 5 gives 3 < 5 and is refused, while 5 and 3
                    // pass. Cluster references are skipped because IsPositiveInteger fails for
                    // them.
                    if (IsPositiveInteger(ReadingEarliestCluster) && IsPositiveInteger(ReadingLatestCluster) &&
                        int.Parse(ReadingEarliestCluster) < int.Parse(ReadingLatestCluster))
                    {
                        MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage6);
                        return false;
                    }
                }
                if
                    (
                    EarliestTimeDirectionSelection == TimeDirection.After &&
                    LatestTimeDirectionSelection == TimeDirection.After
                    )
                {
                    // With both After, the earliest bound must not reach further forward. Earliest
                    // 5 with latest 3 gives 5 > 3 and is refused. Equal numbers pass in both
                    // cases.
                    if (IsPositiveInteger(ReadingEarliestCluster) && IsPositiveInteger(ReadingLatestCluster) &&
                        int.Parse(ReadingEarliestCluster) > int.Parse(ReadingLatestCluster))
                    {
                        MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage6);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// クラスターが重複していないか
        /// </summary>
        /// <returns></returns>
        private bool DuplicateClustersCheck()
        {
            // 時刻決めモードによるチェック
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // Only range mode checks for duplicates, and normalization makes 's1c2' and 'S1C2'
                // compare equal. Reading mode does not test whether both bounds are the same.
                if (!string.IsNullOrEmpty(RangeEarliestCluster) && !string.IsNullOrEmpty(RangeLatestCluster) && RangeEarliestCluster == RangeLatestCluster)
                {
                    // クラスターが重複
                    MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage7);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 指定時刻指定時の日付時刻形式と入力された時刻形式の整合性がとれているか
        /// </summary>
        /// <returns></returns>
        private bool UnitAndTimeCheck()
        {
            // 時刻決めモードによるチェック
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // 日付と時刻で日付のみの場合
                if (_dateTimeFomat == TimeUnit.Date)
                {
                    // 指定時刻に時刻ありの項目が指定されている
                    if (!string.IsNullOrEmpty(RangeEarliestCluster) && TimeSupportedAvailabilityCheck(RangeEarliestCluster) ||
                        !string.IsNullOrEmpty(RangeLatestCluster) && TimeSupportedAvailabilityCheck(RangeLatestCluster))
                    {
                        // && binds tighter than ||, so each half tests one box for being non-empty
                        // together with its UseTime flag. With only a date format, any bound whose
                        // InputParameter has UseTime=1 is refused.
                        MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage8);
                        return false;
                    }
                }

                // 日付と時刻で日付時刻の場合
                if (_dateTimeFomat == TimeUnit.Time)
                {
                    // 指定時刻が日付のみである
                    if (!string.IsNullOrEmpty(RangeEarliestCluster) && !TimeSupportedAvailabilityCheck(RangeEarliestCluster) ||
                        !string.IsNullOrEmpty(RangeLatestCluster) && !TimeSupportedAvailabilityCheck(RangeLatestCluster))
                    {
                        // With a time format, every non-empty bound needs UseTime=1. A cluster
                        // with no InputParameter counts as date only and is refused.
                        MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage9);
                        return false;
                    }
                }

            }

            return true;
        }

        #endregion

        /// <summary>
        /// デフォルト値の設定
        /// </summary>
        private void SetDefaultValue()
        {
            // Each assignment goes through its setter, so clearing a range box also refilters and
            // rebuilds the example. The reading directions default to Before and After, a pair
            // that BeforeAfterReverseCheck accepts.
            RangeEarliestCluster = "";
            RangeLatestCluster = "";
            RangeTimeValidationStatusSelection = TimeValidationStatus.OK;
            ReadingEarliestCluster = "";
            EarliestTimeDirectionSelection = TimeDirection.Before;
            ReadingLatestCluster = "";
            LatestTimeDirectionSelection = TimeDirection.After;
            ReadingTimeValidationStatusSelection = TimeValidationStatus.OK;

        }

        /// <summary>
        /// 時刻単位と日付単位の設定
        /// </summary>
        /// <param name="dateFormat"></param>
        /// <param name="timeFormat"></param>
        private void DateTimeUnitSetting(string dateFormat, string timeFormat)
        {
            // Only timeFormat decides the unit. A non-empty time format gives DateTime with the
            // hour label for both modes; otherwise the unit is OnlyDate with the day label. This
            // must run before ExampleSentenceCreation and the final filter, both of which read
            // _dateTimeFomat.
            if (!string.IsNullOrEmpty(timeFormat))
            {
                LblRangeTimeDirection = _la.EdgeOCRTimeDecisionTime;
                LblReadingTimeDirection = _la.EdgeOCRTimeDecisionTime;
                _dateTimeFomat = TimeUnit.Time;
            }
            else
            {
                LblRangeTimeDirection = _la.EdgeOCRTimeDecisionDay;
                LblReadingTimeDirection = _la.EdgeOCRTimeDecisionDay;
                _dateTimeFomat = TimeUnit.Date;
            }
        }

        /// <summary>
        /// 指定時刻と読み取り時刻の表示切替設定
        /// </summary>
        private void VisibilitySetting()
        {
            // Exactly one of the two areas is visible. Any mode other than SpecifyingTimeRange,
            // including null, shows the reading area.
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                TimeRangeVisibility = true;
                TimeOfReadingVisibility = false;
            }
            else
            {
                TimeRangeVisibility = false;
                TimeOfReadingVisibility = true;
            }
        }

        /// <summary>
        /// 時刻決めクラスタ項目名への設定
        /// </summary>
        /// <param name="value"></param>
        private string ClusterNameSetting(string value)
        {
            // Returns the cluster's Name, or an empty string when the text is empty or does not
            // resolve. The FirstOrDefault lookups are reached only after CheckSheetIdAndClusterId
            // confirmed that both sheet and cluster exist.
            string labelClusterName = "";

            // 台帳用紙番号及びクラスター番号の取得
            (int, int)? clusterAddress = CheckSheetIdAndClusterId(value);

            // 条件パターンチェック
            if (clusterAddress != null)
            {
                // クラスタ名を設定する
                labelClusterName = Sheets.Where(x => x.SheetNo == clusterAddress.Value.Item1).FirstOrDefault().Clusters.Where(c => c.Index == clusterAddress.Value.Item2).FirstOrDefault().Name;
            }
            return labelClusterName;
        }

        /// <summary>
        /// 説明文作成
        /// </summary>
        private void ExampleSentenceCreation()
        {
            // Builds the sample text shown under the inputs from language-file templates, using
            // the current local time: two lines in range mode, three in reading mode. It depends
            // on the mode, _dateTimeFomat and, in reading mode, on the entered numbers and
            // directions, so each setter that changes one of these calls it.
            string exampleList = "";

            // 時刻の説明の文字
            string timeDayFormat = _la.EdgeOCRDayFormat;
            string timeTimeFormat = _la.EdgeOCRDayTimeFormat;
            string timeDayTimeFormat = _la.EdgeOCRDayTimeSecondFormat;
            string lblTimeValidationStatusDay = _la.EdgeOCRTimeDecisionDay;
            string lblTimeValidationStatusTime = _la.EdgeOCRTimeDecisionTime;
            string beforeList = _la.EdgeOCRTimeDecisionBefore;
            string afterList = _la.EdgeOCRTimeDecisionAfter;

            // Read once so every sample value in this pass comes from the same instant.
            DateTime localTime = DateTime.Now;

            // 時刻決めモードで作成する説明文を作る
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // 指定時刻モードの計算
                DateTime specificationStartTime = new DateTime(localTime.Year, localTime.Month, localTime.Day, 9, 00, 00);
                // Range samples in the hour unit are fixed clock times on today's date: 9:30 and
                // 9:00:00 for the start, 17:30 and 17:59:59 for the end, each printed in a short
                // and a full format.
                DateTime specificationStartTimePlus30Min = new DateTime(localTime.Year, localTime.Month, localTime.Day, 9, 30, 00);
                DateTime specificationEndTime = new DateTime(localTime.Year, localTime.Month, localTime.Day, 17, 30, 00);
                DateTime specificationEndTimeMinus1Min = new DateTime(localTime.Year, localTime.Month, localTime.Day, 17, 59, 59);
                // 日付の計算
                DateTime beforDayTime = localTime.AddDays(-1);
                DateTime afterDayTime = localTime.AddDays(1);
                // Date-only range samples span yesterday from 00:00:00 to tomorrow at 23:59:59.
                DateTime beforDay = new DateTime(beforDayTime.Year, beforDayTime.Month, beforDayTime.Day, 00, 0, 0);
                DateTime afterDay = new DateTime(afterDayTime.Year, afterDayTime.Month, afterDayTime.Day, 23, 59, 59);

                if (_dateTimeFomat == TimeUnit.Time)
                {
                    exampleList = _la.EdgeOCRTimeDecisionExample1;
                    exampleList = exampleList + Environment.NewLine;
                    exampleList = exampleList + string.Format(_la.EdgeOCRTimeDecisionExample2, specificationStartTimePlus30Min.ToString(timeTimeFormat), specificationStartTime.ToString(timeDayTimeFormat),
                    specificationEndTime.ToString(timeTimeFormat), specificationEndTimeMinus1Min.ToString(timeDayTimeFormat));
                }
                else
                {
                    exampleList = _la.EdgeOCRTimeDecisionExample1;
                    exampleList = exampleList + Environment.NewLine;
                    exampleList = exampleList + string.Format(_la.EdgeOCRTimeDecisionExample2, beforDay.ToString(timeDayFormat), beforDay.ToString(timeDayTimeFormat),
                    afterDay.ToString(timeDayFormat), afterDay.ToString(timeDayTimeFormat));
                }
            }
            // 相対時間モードの計算
            else
            {
                // 妥当解説の数値の決定
                int timeAgo = IsPositiveInteger(ReadingEarliestCluster) ? int.Parse(ReadingEarliestCluster) : 5;
                // A non-integer entry, including a cluster reference or an empty box, falls back
                // to 5 for the sample.
                int timeFrom = IsPositiveInteger(ReadingLatestCluster) ? int.Parse(ReadingLatestCluster) : 5;

                // 妥当解説の時刻開始時間の作成
                DateTime early;
                string timeEarly;
                if (_dateTimeFomat == TimeUnit.Time)
                {
                    if (EarliestTimeDirectionSelection == TimeDirection.Before)
                    {
                        // Hour unit: the start is cut back to the whole hour. At 14:20 with 5
                        // Before the start is 09:00:00; with 5 After it is 19:00:00.
                        DateTime localTimeCalc = localTime.AddHours(timeAgo * -1);
                        early = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, localTimeCalc.Hour, 0, 0);
                        // The prefix joins the number, the unit label and the direction label, for
                        // example 5, the hour label and the before label.
                        timeEarly = timeAgo + lblTimeValidationStatusTime + beforeList;
                    }
                    else
                    {
                        DateTime localTimeCalc = localTime.AddHours(timeAgo);
                        early = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, localTimeCalc.Hour, 0, 0);
                        timeEarly = timeAgo + lblTimeValidationStatusTime + afterList;
                    }
                }
                else
                {
                    if (EarliestTimeDirectionSelection == TimeDirection.Before)
                    {
                        // Day unit: the start is midnight of the shifted day, so 5 Before from the
                        // 10th gives the 5th at 00:00:00.
                        DateTime localTimeCalc = localTime.AddDays(timeAgo * -1);
                        early = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, 0, 0, 0);
                        timeEarly = timeAgo + lblTimeValidationStatusDay + beforeList;
                    }
                    else
                    {
                        DateTime localTimeCalc = localTime.AddDays(timeAgo);
                        early = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, 0, 0, 0);
                        timeEarly = timeAgo + lblTimeValidationStatusDay + afterList;
                    }
                }

                // 妥当解説の時刻終了時間の作成
                DateTime later;
                string timeLater;
                if (_dateTimeFomat == TimeUnit.Time)
                {
                    if (LatestTimeDirectionSelection == TimeDirection.Before)
                    {
                        DateTime localTimeCalc = localTime.AddHours(timeFrom * -1);
                        // The end is the shifted hour's last second. At 14:20 with 5 Before it is
                        // 09:59:59; with 5 After it is 19:59:59.
                        later = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, localTimeCalc.Hour, 59, 59);
                        timeLater = timeFrom + lblTimeValidationStatusTime + beforeList;
                    }
                    else
                    {
                        DateTime localTimeCalc = localTime.AddHours(timeFrom);
                        later = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, localTimeCalc.Hour, 59, 59);
                        timeLater = timeFrom + lblTimeValidationStatusTime + afterList;
                    }
                }
                else
                {
                    if (LatestTimeDirectionSelection == TimeDirection.Before)
                    {
                        DateTime localTimeCalc = localTime.AddDays(timeFrom * -1);
                        // Day unit end is 23:59:59 of the shifted day, so 5 After from the 10th
                        // gives the 15th at 23:59:59.
                        later = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, 23, 59, 59);
                        timeLater = timeFrom + lblTimeValidationStatusDay + beforeList;
                    }
                    else
                    {
                        DateTime localTimeCalc = localTime.AddDays(timeFrom);
                        later = new DateTime(localTimeCalc.Year, localTimeCalc.Month, localTimeCalc.Day, 23, 59, 59);
                        timeLater = timeFrom + lblTimeValidationStatusDay + afterList;
                    }
                }

                exampleList = _la.EdgeOCRTimeDecisionExample1;
                exampleList = exampleList + Environment.NewLine;
                // Reading mode inserts a line with the current time before the range line.
                exampleList = exampleList + string.Format(_la.EdgeOCRTimeDecisionExample3, localTime.ToString(timeTimeFormat));
                exampleList = exampleList + Environment.NewLine;
                exampleList = exampleList + string.Format(_la.EdgeOCRTimeDecisionExample2, timeEarly, early.ToString(timeDayTimeFormat),
                timeLater, later.ToString(timeDayTimeFormat));
            }
            TimeDecisionExampleSentence = exampleList;
        }

        /// <summary>
        /// 文字列から台帳用紙番号とクラスタ番号を取得する
        /// </summary>
        /// <param name="value"></param>
        /// <returns>nullの場合はチェック後にnullだった場合とValueがnull</returns>
        private (int sheetId, int clusterId)? CheckSheetIdAndClusterId(string value)
        {
            (int sheetId, int clusterId)? clusterAddress;
            // Parses the text with ExtractSheetIdAndClusterId relative to _sheetId. It returns the
            // pair only if Sheets has a sheet with that SheetNo containing a cluster with that
            // Index, and null otherwise. An exception from parsing or lookup is shown by message
            // box and also yields null, so callers only test for null.
            try
            {
                clusterAddress = EdgeOCRMethods.ExtractSheetIdAndClusterId(value, _sheetId);

                if (clusterAddress != null)
                {
                    if (Sheets.Any(sheet => sheet.SheetNo == clusterAddress.Value.Item1) &&
                        Sheets.Any(sheet => sheet.SheetNo == clusterAddress.Value.Item1 && sheet.Clusters.Any(cluster => cluster.Index == clusterAddress.Value.Item2)))
                    {
                        // The sheet value is in SheetNo terms, so callers that compare it with
                        // _sheetId add 1.
                        return (clusterAddress.Value.Item1, clusterAddress.Value.Item2);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage10 + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 自画面に記載できるクラスタか(指定時刻及び読み取り時刻相対刻み)
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="clusterId"></param>
        /// <returns>true:OK, false:NG</returns>
        private bool IsClusterSupported(int sheetId, int clusterId)
        {
            // 自分自身の場合は対象外
            if (_sheetId == sheetId + 1 && _clusterId == clusterId)
            {
                // Refuses the cluster being configured, matched with SheetNo + 1 as in the
                // candidate list. Callers pass only pairs returned by CheckSheetIdAndClusterId, so
                // the lookups below find both sheet and cluster.
                return false;
            }

            // クラスター種別を取得
            ClusterType clusterType = ClusterType.Unknown;
            // The initial Unknown value is always overwritten by this lookup.
            clusterType = Sheets.Where(x => x.SheetNo == sheetId).FirstOrDefault().Clusters.Where(c =>
            { return c.Index == clusterId; }).FirstOrDefault().ClusterType;
            // 指定時刻モードの場合
            if (TimeJudgmentModeSelection == TimeJudgmentMode.SpeciFyingTimeRange)
            {
                // The mode picks the type set, so a Date cluster is refused in reading mode and
                // a Numeric cluster in range mode.
                if (IsSpeciFyingTimeRangeSupported(clusterType))
                {
                    return true;
                }
            }
            else
            {
                // 読み取り時刻相対刻みの場合
                if (IsBasedOnTimeOfReadingSupported(clusterType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 指定時刻条件として対応可能か
        /// </summary>
        /// <param name="clusterType"></param>
        /// <returns>true:対応可能, false:対応不可能</returns>
        private bool IsSpeciFyingTimeRangeSupported(ClusterType clusterType)
        {
            // 指定時刻条件対象項目
            if (clusterType == ClusterType.Date || clusterType == ClusterType.CalendarDate)
            {
                // Range bounds must be Date or CalendarDate clusters. This set and the reading
                // set share no type, so each candidate appears in one mode only.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 読み取り時刻相対刻み条件として対応可能か
        /// </summary>
        /// <param name="clusterType"></param>
        /// <returns>true:対応可能, false:対応不可能</returns>
        private bool IsBasedOnTimeOfReadingSupported(ClusterType clusterType)
        {
            // 読み取り時刻相対刻み条件対象項目
            if (clusterType == ClusterType.KeyboardText ||
                clusterType == ClusterType.InputNumeric ||
                clusterType == ClusterType.Numeric ||
                clusterType == ClusterType.Calculate ||
                clusterType == ClusterType.Select)
            {
                // Reading-mode references may point at keyboard text, input numeric, numeric,
                // calculate or select clusters.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 選択したフォーマットと合致しているか
        /// 時刻があるか
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool TimeSupportedAvailabilityCheck(string value)
        {
            // 台帳用紙番号及びクラスター番号の取得
            (int, int)? clusterAddress = CheckSheetIdAndClusterId(value);

            // 対象クラスタ指定時
            if (clusterAddress != null)
            {
                // MTOM取得用変数
                string getMTOM = "";

                // MTOMの取得
                getMTOM = Sheets.Where(x => x.SheetNo == clusterAddress.Value.Item1).FirstOrDefault().Clusters.Where(x => x.Index == clusterAddress.Value.Item2).FirstOrDefault().InputParameter;

                // MTOMの情報有の場合
                if (!string.IsNullOrEmpty(getMTOM))
                {
                    // True only when the parsed InputParameter has key 'UseTime' with value
                    // exactly '1'. 'A=1;UseTime=1' gives true, while 'UseTime=0' or 'UseTime= 1'
                    // gives false.
                    return ParseParameterText(getMTOM).Any(item => item.Key == "UseTime" && item.Value == "1");
                }

            }
            // Reached for empty or unresolved text and for clusters with no InputParameter, all of
            // which count as date only.
            return false;
        }

        /// <summary>
        /// 正の整数のかどうかの判定処理
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsPositiveInteger(string value)
        {
            // Accepts zero as well as positive values, and anything int.TryParse accepts, such as
            // ' 5' with surrounding spaces or '+5'.
            return int.TryParse(value, out int result) && result >= 0;
        }

        /// <summary>
        /// MTOMを辞書型に変換する
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public Dictionary<string, string> ParseParameterText(string text)
        {
            // Splits on single semicolons, treats a doubled semicolon as a literal one, then
            // splits each item at its first '='. For 'A=1;;2;B=x=y;' the items are 'A=1;2' and
            // 'B=x=y', giving A='1;2' and B='x=y'.
            Dictionary<string, string> parameterList = new Dictionary<string, string>();

            List<string> items = new List<string>();
            StringBuilder currentItem = new StringBuilder();

            for (int i = 0; i < text.Length; i++)
            {
                char currentChar = text[i];

                if (currentChar == ';')
                {
                    // A semicolon as the last character ends parsing, and whatever was collected
                    // is still added after the loop.
                    if (i == text.Length - 1)
                    {
                        // Skip the last semicolon
                        break;
                    }

                    // Checked before ending an item, so ';;' always yields a literal semicolon. In
                    // 'a;;;b' that gives 'a;' followed by a separator and then 'b'.
                    if (text[i + 1] == ';')
                    {
                        // Escaped semicolon
                        currentItem.Append(';');
                        i++; // Skip the next semicolon
                    }
                    else
                    {
                        // End of item
                        items.Add(currentItem.ToString());
                        currentItem.Clear();
                    }
                }
                else
                {
                    currentItem.Append(currentChar);
                }
            }

            // Add the last item
            if (currentItem.Length > 0)
            {
                // Only a non-empty remainder becomes an item.
                items.Add(currentItem.ToString());
            }

            // Parse key-value pairs
            foreach (var item in items)
            {
                // Only the first '=' splits, so values may themselves contain '='.
                int separatorIndex = item.IndexOf('=');

                // Skip "IndexOf =" == 0
                if (separatorIndex != 0 && separatorIndex != -1)
                {
                    // Items without '=' or starting with '=' are dropped. A key that appears twice
                    // keeps its last value, and 'K=' is kept with an empty value.
                    string key = item.Substring(0, separatorIndex);
                    string value = item.Substring(separatorIndex + 1);

                    // キーと値を登録
                    parameterList[key] = value;
                }
            }
            return parameterList;
        }

        /// <summary>
        /// 入力される文字を半角大文字に変更する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ToHalfWidthUpperCase(string value)
        {
            // 値が空白場合は空白を返す
            if (string.IsNullOrEmpty(value))
            {
                // Null and empty both become an empty string, which every setter treats as not
                // entered.
                return "";
            }
            try
            {
                // FormKC folds full-width letters and digits to their ASCII forms before ToUpper,
                // and ToUpper uses the current culture.
                return value.Normalize(NormalizationForm.FormKC).ToUpper();
            }
            catch (ArgumentException ex)
            {
                // Normalize throws ArgumentException for text with invalid code points such as a
                // lone surrogate. The error is shown and the input becomes empty, which then
                // passes validation and clears the box.
                MessageBoxShowError(_la.EdgeOCRTimeDecisionMessage10 + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Hides the inherited event. The class lists INotifyPropertyChanged itself, so bindings
        /// subscribe to this event, and OnPropertyChanged raises only this one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
