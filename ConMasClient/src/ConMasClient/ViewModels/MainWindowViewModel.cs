/*
 * Keeps one condition-setting view model per sheet number and cluster index in a two-level
 * dictionary. LoadViewModel builds the entries and RemoveViewModel drops them. Only the EdgeOCR
 * type creates a new entry. The other lookups index the dictionaries directly, so LoadViewModel
 * must run for a sheet and cluster before they are called. Input error events from each created
 * view model are passed to MessageBoxShowError, which the owner sets.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ConMasClient.ViewModels
{
    public class MainWindowViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// メッセージボックス表示用メソッド
        /// </summary>
        internal Action<string> MessageBoxShowError;

        /// <summary>
        /// The outer key is the sheet number and the inner key is the cluster index. A sheet key
        /// stays only while it holds at least one entry (see RemoveViewModel).
        /// </summary>
        Dictionary<int, Dictionary<int, ClusterParameterViewModel>> _viewModels = new Dictionary<int, Dictionary<int, ClusterParameterViewModel>>();
        public MainWindowViewModel()
        {

        }

        /// <summary>
        /// 開いている定義。作る EdgeOCR のビューモデルへ渡す。
        /// </summary>
        public ConMasClient.Data.TopReport TopReport { get; set; }

        void OnInputErrorEvent(object sender, ConMasDesigner.Domain.Helpers.InputErrorEventArgs e)
        {
            // If MessageBoxShowError has not been set, the message is dropped without notice.
            MessageBoxShowError?.Invoke(e.Message);
        }

        internal InputParameterModel InputParams(int sheetNo, int clusterIndex)
        {
            return _viewModels[sheetNo][clusterIndex].InputParameterModel;
        }

        #region Implement of INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        #endregion Implement of INotifyPropertyChanged


        /// <summary>
        /// 条件設定の View Model をロードする
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="sheetNo"></param>
        /// <param name="clusterIndex"></param>
        /// <returns></returns>
        public ClusterParameterViewModel LoadViewModel(string typeName, int sheetNo, int clusterIndex, InputParameterModel inputParams)
        {
            if (!_viewModels.ContainsKey(sheetNo))
            {
                _viewModels[sheetNo] = new Dictionary<int, ClusterParameterViewModel>();
            }

            // For any other type name nothing is created, so the return below yields the existing
            // entry or throws KeyNotFoundException if there is none. An EdgeOCR call replaces any
            // entry already at that index.
            if (typeName == "EdgeOCR")
            {
                ClusterEdgeOCRViewModel viewModel = new ClusterEdgeOCRViewModel();
                viewModel.TopReport = TopReport;
                viewModel.SetParameters(inputParams);
                viewModel.InputErrorEvent += OnInputErrorEvent;
                _viewModels[sheetNo][clusterIndex] = viewModel;
            }

            return _viewModels[sheetNo][clusterIndex];
        }

        /// <summary>
        /// 条件設定の View Model を破棄する
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="clusterIndex"></param>
        /// <returns></returns>
        public void RemoveViewModel(int sheetNo, int clusterIndex)
        {
            if (_viewModels.ContainsKey(sheetNo))
            {
                // Removing a missing index does nothing. The empty inner dictionary is then
                // dropped, so the sheet key disappears with its last cluster.
                _viewModels[sheetNo].Remove(clusterIndex);
                if (_viewModels[sheetNo].Count == 0)
                {
                    _viewModels.Remove(sheetNo);
                }
            }
        }

        public bool HasErrors(int sheetNo, int clusterIndex)
        {
            return _viewModels[sheetNo][clusterIndex].HasErrors;
        }

        public string GetErrorMessage(int sheetNo, int clusterIndex)
        {
            // Each message becomes one line, so two messages give two lines.
            return String.Join(Environment.NewLine, _viewModels[sheetNo][clusterIndex].GetErrorMessages(nameof(GetErrorMessage)));
        }

        public void WriteBackInputsToModel(int sheetNo, int clusterIndex)
        {
            _viewModels[sheetNo][clusterIndex].WriteBackInputsToModel();
        }


        /// <summary>
        /// テーブル間のリレーションシップチェックを行います。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="sheetNo"></param>
        /// <param name="clusterIndex"></param>
        /// <returns></returns>
        public bool CheckTableRelations(string key, int sheetNo, int clusterIndex)
        {
            // Types other than EdgeOCR, and entries that are not ClusterEdgeOCRViewModel, count as
            // valid and return true. For EdgeOCR, an unloaded sheet or index still throws here.
            if (key == "EdgeOCR")
            {
                if (_viewModels[sheetNo][clusterIndex] is ClusterEdgeOCRViewModel viewModel)
                {
                    return viewModel.IsTableValid();
                }
            }

            return true;
        }
    }
}
