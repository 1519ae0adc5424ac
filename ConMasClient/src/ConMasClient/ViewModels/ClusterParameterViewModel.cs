/*
 * Base of the per-cluster parameter view models that MainWindowViewModel keeps for each sheet and cluster:
 * holds the cluster's InputParameterModel, reports property changes and (through
 * NotifyDataErrorInfoBaseClass) input errors.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Helpers;
using LibConMas.ImageDb;

namespace ConMasClient.ViewModels
{
    public abstract class ClusterParameterViewModel : NotifyDataErrorInfoBaseClass, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 編集中のクラスターの入力パラメータ
        /// </summary>
        public InputParameterModel InputParameterModel { get; private set; }

        /// <summary>
        /// 編集中のクラスターの種別（派生クラスのコンストラクタが決める）
        /// </summary>
        public ClusterType ClusterType { get; protected set; }

        public virtual void SetParameters(InputParameterModel inputParametersModel)
        {
            InputParameterModel = inputParametersModel;
        }

        /// <summary>
        /// 画面の入力値をモデルへ書き戻す
        /// </summary>
        public virtual void WriteBackInputsToModel()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
