/*
 * Drives a dialog for picking one stored value dictionary (MasterInfoRow). OnLoaded fetches the
 * label tree and the dictionary list as XML through MasterInfoService, drops entries the user's
 * groups may not use, and sorts both. Labels are then nested into a tree under two fixed entries,
 * "all" and "nothing". Choosing a tree node resets the filter on MasterListView and tries to
 * restore the last available row that was chosen. SelectedRow keeps each row's IsSelected flag in
 * step and rejects unavailable rows with a message. The OK command closes the window with
 * WindowResult set.
 */
using ConMasClient.Common;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ConMasClient.ViewModels
{
    class SelectDictionaryWindowViewModel : INotifyPropertyChanged, IWindowViewModel
    {
        /// <summary>
        /// Only MasterInfoService is copied from an existing view model; labels, list, selection
        /// and PreviousMasterId start empty. Without a service, OnLoaded does nothing.
        /// </summary>
        public SelectDictionaryWindowViewModel(SelectDictionaryWindowViewModel vm = null)
        {
            if (vm == null)
            {
                return;
            }
            MasterInfoService = vm.MasterInfoService;
        }

        /// <summary>
        /// Set before loading; after the list is built, the row with this MasterId is preselected
        /// if it passes the current filter.
        /// </summary>
        internal int? PreviousMasterId { get; set; }

        public bool WindowResult { get; set; }

        public ICommand OK
        {
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = args =>
                    {
                        WindowResult = true;
                        // A row whose IsSelected flag was cleared after being chosen is not
                        // returned as the choice. Setting null also runs OnMasterSelectionChanged
                        // and clears Message.
                        if (SelectedRow != null && !SelectedRow.IsSelected)
                        {
                            SelectedRow = null;
                        }
                        ViewService.CloseWindow(args);
                    }
                };
            }
        }

        public ICommand OpenCloseAllNode
        {
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = args =>
                    {
                        if (args is NodeState _NodeState)
                        {
                            _setTreeExpand(_NodeState);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Applies one expanded state to every node at every depth, then raises LabelList so the
        /// tree view rereads the nodes. A null list is ignored.
        /// </summary>
        private void _setTreeExpand(NodeState state)
        {
            bool _isExpand = NodeState.Expand == state;

            if (LabelList == null)
            {
                return;
            }

            foreach (var node in LabelList)
            {
                _setExpandValueToNode(node, _isExpand);
            }
            OnPropertyChanged(nameof(LabelList));
        }

        /// <summary>
        /// Recurses through Children with no depth limit, so a label tree that loops back on itself
        /// would never return.
        /// </summary>
        public void _setExpandValueToNode(LocalLabelNode node, bool value)
        {
            node.IsExpanded = value;

            if (node.Children != null && node.Children.Count > 0)
            {
                foreach (var n in node.Children)
                {
                    _setExpandValueToNode(n, value);
                }
            }
        }

        public MasterInfoService MasterInfoService { get; set; }

        private ObservableCollection<LocalLabelNode> _labelList;
        public ObservableCollection<LocalLabelNode> LabelList
        {
            get { return _labelList; }
            set
            {
                _labelList = value;
                OnPropertyChanged(nameof(LabelList));
            }
        }

        /// <summary>
        /// These sentinel nodes are static, so every dialog instance shares the same two objects.
        /// FilterMasterList recognises them by reference, not by Uid, and OnLoaded puts them first
        /// in the tree.
        /// </summary>
        public static LocalLabelNode _NodeAll = new LocalLabelNode()
        {
            Name =  CommonObjects.LanguageFile.TreeNodeAll,
            Uid = "-99",
            IsExpanded = true,
            IsSelected = true,
        };
        public static LocalLabelNode _NodeNothing = new LocalLabelNode()
        {
            Name =  CommonObjects.LanguageFile.TreeNodeNothing,
            Uid = "-1",
            IsExpanded = true,
        };

        /// <summary>
        /// Default view over the sorted, permission-filtered dictionary rows; FilterMasterList
        /// replaces its Filter predicate.
        /// </summary>
        public ICollectionView MasterListView { get; set; }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        private LocalLabelNode _selectedLabelNode;
        public LocalLabelNode SelectedLabelNode
        {
            get { return _selectedLabelNode; }
            set
            {
                _selectedLabelNode = value;
                OnPropertyChanged(nameof(SelectedLabelNode));
            }
        }

        private MasterInfoRow _selectedRow;
        /// <summary>
        /// Remembers the most recent available row passed to SelectedRow. Clearing the selection
        /// leaves it unchanged, so switching labels can bring the row back.
        /// </summary>
        private MasterInfoRow _lastKnownSelectedRow;
        // 新規作成 なし以外も設定できるように修正
        // 前回選択されていた値を引き継げるよう考慮
        public MasterInfoRow SelectedRow
        {
            get { return _selectedRow; }
            set {
                // Null is always accepted and clears the selection. An unavailable row is refused:
                // the current selection stays, and Message tells the user why.
                if (value != null && MasterInfoRow.IsAvailable(value))
                {
                    _lastKnownSelectedRow = value;
                }
                if (value == null || MasterInfoRow.IsAvailable(value))
                {
                    Message = string.Empty;
                    var prev = _selectedRow;
                    _selectedRow = value;
                    OnMasterSelectionChanged(prev, _selectedRow);
                    OnPropertyChanged(nameof(SelectedRow));
                }
                else
                {
                    Message = CommonResource.AvailableMaster;
                }
            }
        }


        /// <summary>
        /// 選択状態が変化した時に呼ばれる
        /// </summary>
        /// <param name="prev">変化前の項目</param>
        /// <param name="current">変化後の項目</param>
        private void OnMasterSelectionChanged(MasterInfoRow prev, MasterInfoRow current)
        {
            // Mirrors the selection onto the rows themselves, so at most one row has IsSelected
            // set. The OK command later relies on that flag.
            if (prev != null)
            {
                prev.IsSelected = false;
            }
            if (current != null)
            {
                current.IsSelected = true;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public ICommand Loaded
        {
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = async args =>
                    {
                        await OnLoaded();
                    }
                };
            }
        }

        public ICommand OnSelectedNodeChanged
        {
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = args =>
                    {
                        var node = args as LocalLabelNode;
                        FilterMasterList(node);
                    }
                };
            }
        }
        
        /// <summary>
        /// On註釈項目列選択状態をクリアする
        /// </summary>
        public ICommand OnMouseLeftButtonDown
        {
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = param =>
                    {
                        if (param is MouseButtonEventArgs e)
                        {
                            DependencyObject depObj = e.OriginalSource as DependencyObject;
                            // The click may land on a cell's inner element, so parents are walked
                            // up to the enclosing DataGridRow. If none exists, depObj ends as
                            // null.
                            while (depObj != null && !(depObj is DataGridRow))
                                depObj = System.Windows.Media.VisualTreeHelper.GetParent(depObj);
                            // A second click on the row already chosen deselects it. Marking the
                            // event handled keeps the grid from processing the click further.
                            if (depObj is DataGridRow dataGridRow && dataGridRow.Item == SelectedRow)
                            {
                                SelectedRow = null;
                                e.Handled = true;
                            }
                        }
                    }
                };
            }
        }
        
        /// <summary>
        /// Called with no node, it behaves as "all": the filter is removed and SelectedLabelNode
        /// becomes null.
        /// </summary>
        private void FilterMasterList(LocalLabelNode node = null)
        {
            SelectedLabelNode = node;
            string labelId = SelectedLabelNode?.Uid;
            if (MasterListView != null)
            {
                //「すべて」だったら、フィルターを解除
                if (SelectedLabelNode == null || SelectedLabelNode == _NodeAll)
                {
                    MasterListView.Filter = null;
                }
                //「なし」だったら、LabelIdが無いものをフィルター
                else if (SelectedLabelNode == _NodeNothing)
                {
                    MasterListView.Filter = obj => (obj as MasterInfoRow).LabelId == null;
                }
                //ラベルが選ばれていたら
                else
                {
                    // labelId is captured once, so this predicate keeps using the Uid chosen now
                    // even if SelectedLabelNode changes later.
                    MasterListView.Filter = obj =>
                    {
                        var _MasterInfoRow = obj as MasterInfoRow;
                        var _labelId = labelId;
                        return _MasterInfoRow.LabelId != null && _MasterInfoRow.LabelId.Contains(_labelId);
                    };
                }
                OnPropertyChanged(nameof(MasterListView));

                // After each filter change, the remembered row is chosen again only if it is still
                // visible and available. Otherwise the selection is cleared, so a hidden row is
                // never left selected.
                if (_lastKnownSelectedRow != null && MasterListView.Contains(_lastKnownSelectedRow))
                {
                    if (MasterInfoRow.IsAvailable(_lastKnownSelectedRow))
                    {
                        SelectedRow = _lastKnownSelectedRow;
                    }
                    else
                    {
                        SelectedRow = null;
                    }
                }
                else
                {
                    SelectedRow = null;
                }
            }
        }

        /// <summary>
        /// Both lists are loaded in order: labels first, then dictionaries. The wait cursor is
        /// shown for the whole load and removed in finally, even on error.
        /// </summary>
        public async Task OnLoaded()
        {
            if (MasterInfoService != null)
            {
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    #region 註釈ラベルツリーデータ構築

                    var labelXml = await MasterInfoService.GetTreeXmlAsync();
                    var labelData = new MasterLabelTreeData();
                    XElementMapper.ToObject(labelData, labelXml);
                    // Labels are filtered before nesting, so a label hidden by group permissions
                    // also disappears as a parent.
                    var labelSource = await _filterByPermissionsAsync(labelData.LocalLabels);
                    labelSource = Sort(labelSource);
                    var treeData = new List<LocalLabelNode>();

                    treeData.Add(_NodeAll);
                    treeData.Add(_NodeNothing);
                    
                    // Sorting comes first and GroupBy keeps that order, so siblings stay in
                    // DisplayNumber order. A group whose key matches a remaining LabelId is
                    // appended to that label's Children. Otherwise the group goes to the top level
                    // after "all" and "nothing". Example: if B's UpperLabelId equals A's LabelId,
                    // B goes under A; if A was filtered out, B appears as a root.
                    foreach (var gr in labelSource.GroupBy(l => l.UpperLabelId))
                    {

                        var upper = labelSource.FirstOrDefault(l => l.LabelId == gr.Key);
                        if (upper != null)
                            upper.Children.AddRange(gr);
                        else
                            treeData.AddRange(gr);
                    }

                    LabelList = new ObservableCollection<LocalLabelNode>(treeData);
                    #endregion

                    #region 値情報データ構築

                    var masterXml = await MasterInfoService.GetMasterListXmlAsync();
                    var masterData = new MasterInfoData();
                    XElementMapper.ToObject(masterData, masterXml);
                    var masterSource = await _filterByPermissionsAsync(masterData.Masters);
                    masterSource = Sort(masterSource);
                    // Dictionaries are sorted newest UpdateTimeValue first. FilterMasterList then
                    // starts the view unfiltered.
                    MasterListView = CollectionViewSource.GetDefaultView(masterSource);
                    FilterMasterList();

                    // PreviousMasterId is used only when that row survived the permission filter
                    // and is visible. If it is missing, the selection is cleared; an unavailable
                    // row is refused by SelectedRow.
                    if (PreviousMasterId != null)
                    {
                        var prev = masterSource.FirstOrDefault(m => m.MasterId == PreviousMasterId);
                        if (prev != null && MasterListView.Contains(prev))
                        {
                            SelectedRow = prev;
                        }
                        else
                        {
                            SelectedRow = null;
                        }
                    }
                    #endregion

                    Message = CommonResource.RecordValueAsDictionary;
                }
                catch (ApplicationException appEx)
                {
                    // Application exceptions show their own message to the user; any other failure
                    // shows a fixed localized message. Both are logged in full.
                    Log.Error("SelectDictionary", "{0}", appEx.ToString());
                    Common.MessageBox.Error(appEx.Message);
                }
                catch (Exception ex)
                {
                    Log.Error("SelectDictionary", "{0}", ex.ToString());
                    Common.MessageBox.Error(CommonObjects.LanguageFile.CustomMasterMessage14);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
        }

        private IEnumerable<T> _filterByPermissions<T>(IEnumerable<T> source)
            where T : IHasGroupCanUse
        {
            var ug = MasterInfoService.UserGroupList;
            if(ug.Count() == 1 && ug[0] == -999)
            {
                //特別なグループ番号が設定されている場合、フィルターを行わない
                return source;
            }

            return _filterByGroup(source);
        }
        /// <summary>
        /// When the user's group list is exactly the single value -999, every item is returned
        /// unchanged. Otherwise each item is checked against the groups.
        /// </summary>
        private async Task<IEnumerable<T>> _filterByPermissionsAsync<T>(IEnumerable<T> source)
            where T : IHasGroupCanUse
        {
            var ug = await MasterInfoService.GetUserGroupListAsync();
            if (ug.Count == 1 && ug[0] == -999)
            {
                //特別なグループ番号が設定されている場合、フィルターを行わない
                return source;
            }

            return await _filterByGroupAsync(source);
        }

        private IEnumerable<T> _filterByGroup<T>(IEnumerable<T> source)
            where T : IHasGroupCanUse
        {
            var ugList = MasterInfoService.UserGroupList;

            foreach (var item in source)
            {
                //項目のgroupが設定されているなら、ユーザが所属するグループに合致もしているか検査。なければ除外
                if (item.Group != null && item.Group.Count > 0)
                {
                    if (item.Group.Intersect(ugList).Any())
                    {
                        yield return item;
                    }
                }
                else
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Items with no Group list, or an empty one, are visible to everyone. Otherwise at least
        /// one of the item's groups must be in the user's list. Example: groups {3,5} against the
        /// user's {5} keep the item; against {7} they drop it.
        /// </summary>
        private async Task<IEnumerable<T>> _filterByGroupAsync<T>(IEnumerable<T> source)
            where T : IHasGroupCanUse
        {
            var ugList = await MasterInfoService.GetUserGroupListAsync();

            List<T> result = new List<T>();
            foreach (var item in source)
            {
                //項目のgroupが設定されているなら、ユーザが所属するグループに合致もしているか検査。なければ除外
                if (item.Group != null && item.Group.Count > 0)
                {
                    if (item.Group.Intersect(ugList).Any())
                    {
                        result.Add(item);
                    }
                }
                else
                {
                    result.Add(item);
                }
            }
            return result;
        }

        #region ソート
        /// <summary>
        /// Labels are ordered by ascending DisplayNumber. The result is lazy and is sorted again
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<LocalLabelNode> Sort(IEnumerable<LocalLabelNode> source)
        {
            return source.OrderBy(l => l.DisplayNumber);
        }
        #endregion

        /// <summary>
        /// Dictionary rows are ordered with the most recently updated first.
        /// </summary>
        public IEnumerable<MasterInfoRow> Sort(IEnumerable<MasterInfoRow> source)
        {
            return source.OrderByDescending(l => l.UpdateTimeValue);
        }
    }
}
