/*
 * Represents one master registration row with display helpers for a list view. IsAvailable decides
 * whether a master can be used right now, from its mobile save setting and expiry date. Checked,
 * IsCheckBoxAvailable and AvailableVisibility are all built on that check. Date texts are stored
 * as strings and parsed when needed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.ValueDefinitions;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// マスター登録情報の１行を表現する。
    /// </summary>
    public class MasterInfoRow : System.ComponentModel.INotifyPropertyChanged, IHasGroupCanUse
    {
        public int MasterId { get; set; }

        public string Key { get; set; }

        public string MasterName { get; set; }

        public string MasterType { get; set; }

        public MobileSave MobileSave { get; set; }

        public string ModileSaveDisplayString
        {
            get
            {
                // Only MobileSave.Available shows the available text; every other value shows the
                // unavailable text.
                return MobileSave == MobileSave.Available ?
                                   CommonResource.Available :
                                   CommonResource.Unavailable;
            }
        }
        public string Expire { get; set; }

        public string RegistTime { get; set; }
        public string RegistUser { get; set; }

        public string UpdateTime { get; set; }
        /// <summary>
        /// Parsed on every read; text that is null or fails to parse gives DateTime.MinValue.
        /// </summary>
        public DateTime UpdateTimeValue { get { return _getDateTimeValue(UpdateTime); } }

        private DateTime _getDateTimeValue(string textDateTime)
        {
            DateTime value = default;
            // The return value is ignored, because a failed parse already leaves default(DateTime)
            // in value.
            DateTime.TryParse(textDateTime, out value);
            return value;
        }
        public string UpdateUser { get; set; }

        public List<string> LabelId { get; set; }

        public List<int> Group { get; set; }

        #region Event, Notification

        private bool _isSelected;
        /// <summary>
        /// シリアライズを無視する対象
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                // Checked is derived from IsSelected, so it is announced together with it.
                OnPropertyChanged(nameof(Checked));
            }
        }

        /// <summary>
        /// 表示用にチェック済みかどうかを判定して提供する。
        /// IsAvailable()がfalseであればfalseを返す。
        /// </summary>

        public bool Checked
        {
            get
            {
                // An unavailable master never reads as checked, even if IsSelected is true.
                return IsAvailable(this) && IsSelected;
            }
        }

        public Visibility AvailableVisibility
        {
            get
            {
                // Collapsed rather than Hidden, so the check box takes no layout space when the
                // master is unavailable.
                return IsCheckBoxAvailable ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public bool IsCheckBoxAvailable
        {
            get
            {
                return IsAvailable(this);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string name = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        #endregion


        /// <summary>
        /// マスタデータが現在使用可能か？を判定する。
        /// </summary>
        /// <param name="masterRow"></param>
        /// <returns></returns>
        public static bool IsAvailable(MasterInfoRow masterRow)
        {
            // 端末保存が設定済みかどうか
            if (masterRow.MobileSave == MobileSave.Unavailable)
            {
                return false;
            }
            // 有効期限が設定済みかどうか
            if (!string.IsNullOrWhiteSpace(masterRow.Expire) &&
                DateTime.TryParse(masterRow.Expire, out DateTime expire))
            {
                // 有効期限が切れていないか
                if (DateTime.Now > expire)
                {
                    return false;
                }
            }
            return true;
        }

    }

}
