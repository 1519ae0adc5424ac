/*
 * Represents a barcode reading target row after the first one, which follows a BarcodeParentRow.
 * Name, division number, date/time format and date check are all read and written through the
 * attached TargetData. Assigning ParentRow subscribes to the parent, so an AreaNo change on the
 * parent is re-announced as this row's own AreaNo change. These rows never offer a dictionary or
 * division.
 */
using System;
using System.Windows;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.ValueDefinitions;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// 読取対象設定情報の子行
    /// バーコードの読取対象２個目以降の行
    /// </summary>
    public class BarcodeComponentRow : ReadingConditionRow
    {
        /// <summary>
        /// Must be assigned before DivideNo, TargetName, DateTimeFormat or DateDetermination is
        /// read or written, because all four go straight through it.
        /// </summary>
        public TargetData TargetData;

        private BarcodeParentRow _parentRow;
        /// <summary>
        /// The value must not be null, because the setter subscribes to its PropertyChanged at
        /// once; every assignment adds one more subscription.
        /// </summary>
        public BarcodeParentRow ParentRow
        {
            get { return _parentRow; }
            set
            {
                _parentRow = value;
                _parentRow.PropertyChanged += _parentRow_PropertyChanged;
            }
        }
        /// <summary>
        /// Only AreaNo is relayed from the parent; the parent's other property changes are ignored
        /// here.
        /// </summary>
        private void _parentRow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AreaNo))
            {
                OnPropertyChanged(nameof(AreaNo));
            }
        }

        /// <summary>
        /// A Component row type makes IsComponetRow true and IsNormalRow false.
        /// </summary>
        public BarcodeComponentRow() : base()
        {
            RowType = ReadingConditionRowType.Component;
        }

        /// <summary>
        /// 分割番号
        /// </summary>
        public override int? DivideNo
        {
            get { return TargetData.DividedNo; }
            set
            {
                // Uses Equals on the nullable int, so null to null counts as no change and raises
                // no notification.
                if (!value.Equals(TargetData.DividedNo))
                {
                    TargetData.DividedNo = value;
                    OnPropertyChanged(nameof(DivideNo));
                }
            }
        }

        public override String TargetName
        {
            get { return TargetData.Name; }
            set
            {
                if (value != TargetData.Name)
                {
                    TargetData.Name = value;
                    OnPropertyChanged(nameof(TargetName));
                }
            }
        }
        public override String DateTimeFormat
        {
            get { return TargetData.DateTimeFormat; }
            set
            {
                if (value != TargetData.DateTimeFormat)
                {
                    TargetData.DateTimeFormat = value;
                    // AvailableSetTimeDecision in the base row depends on DateFormat, which is
                    // parsed again from DateTimeFormat, so both notifications are needed for bound
                    // buttons to refresh.
                    OnPropertyChanged(nameof(DateTimeFormat));
                    OnPropertyChanged(nameof(AvailableSetTimeDecision));
                }
            }
        }
        public override DateDetermination DateDetermination
        {
            get { return TargetData.DateDetermination; }
            set
            {
                if (value != TargetData.DateDetermination)
                {
                    TargetData.DateDetermination = value;
                    // HasDateDetermination and HasDateDeterminationString are both computed from
                    // DateDetermination, so they are raised alongside it.
                    OnPropertyChanged(nameof(DateDetermination));
                    OnPropertyChanged(nameof(HasDateDetermination));
                    OnPropertyChanged(nameof(HasDateDeterminationString));
                }
            }
        }

        // 2段目はすべて辞書に記録しない。
        public override bool AvailableDictionary { get { return false; } }

        // 2段目は分割できない
        public override bool AvailableDivide { get { return false; } }
    }
}
