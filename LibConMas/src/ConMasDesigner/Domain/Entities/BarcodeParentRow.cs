/*
 * Represents the first barcode reading target and owns the list of component rows that follow it.
 * AddComponentRow and RemoveComponentRow accept only BarcodeComponentRow instances; they keep the
 * list and, on add, the child's back link. The overrides turn off the dictionary, date/time format
 * and time check options for this row. RemoveComponents also clears the area's division value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.ValueDefinitions;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// 読取対象設定情報の親行
    /// バーコードの読取対象１個目
    /// </summary>
    public class BarcodeParentRow : ReadingCondition
    {
        /// <summary>
        /// Filled only through AddComponentRow; the list keeps insertion order.
        /// </summary>
        public List<BarcodeComponentRow> components = new List<BarcodeComponentRow>();

        /// <summary>
        /// Unlike component rows, the division number is kept in this object and not in target
        /// data.
        /// </summary>
        public override int? DivideNo { get; set; }

        public BarcodeParentRow() : base()
        {
            RowType = ReadingConditionRowType.Parent;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so RowType is set to Parent before ID is
        /// assigned.
        /// </summary>
        public BarcodeParentRow(Guid id) : this()
        {
            ID = id;
        }

        /// <summary>
        /// 辞書使用ボタンの表示・非表示判定
        /// </summary>
        public override bool AvailableDictionary
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// 日付/時刻書式ボタン表示・非表示判定
        /// </summary>
        public override bool AvailableDateTimeFormat
        {
            // バーコードの最初の行は現在は日付時刻情報を修正できない。
            get { return false; }
        }
        /// <summary>
        /// 時刻書式ボタン表示・非表示判定
        /// </summary>
        public override bool AvailableTimeFormat
        {
            get { return false; }
        }

        /// <summary>
        /// 時刻判定ボタンのAvailable
        /// </summary>
        public override bool AvailableSetTimeDecision
        {
            get { return false; }
        }

        /// <summary>
        /// Area must be non-null. This clears the area's division value together with the list, so
        /// both reset at once.
        /// </summary>
        public void RemoveComponents()
        {
            Area.DivideValue = null;
            components.Clear();
        }
        /// <summary>
        /// Rows of any other type are ignored without error. A row added twice appears twice in the
        /// list.
        /// </summary>
        public void AddComponentRow(ReadingConditionRow row)
        {
            if (row is BarcodeComponentRow)
            {
                var child = (BarcodeComponentRow)row;
                this.components.Add(child);
                // Setting ParentRow subscribes the child to this row's PropertyChanged, so the
                // child re-raises AreaNo changes.
                child.ParentRow = this;
            }
        }

        /// <summary>
        /// Only the list entry is removed. The child's ParentRow and its event subscription stay in
        /// place.
        /// </summary>
        public void RemoveComponentRow(ReadingConditionRow row)
        {
            if (row is BarcodeComponentRow)
            {
                var child = (BarcodeComponentRow)row;
                this.components.Remove(child);
            }
        }
    }
}
