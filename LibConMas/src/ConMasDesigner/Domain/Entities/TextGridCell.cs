/*
 * Describes one text cell of a grid: its zero-based row and column, its text, its horizontal
 * alignment and a UI type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ConMasDesigner.Domain.Entities
{
    public class TextGridCell
    {

        /// <summary>
        /// 縦を0始まりで数えたインデックス
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// 横を0始まりで数えたインデックス
        /// </summary>
        public int ColumnIndex { get; set; }

        public string Text { get; set; }
        /// <summary>
        /// 文字寄せを左・中央・右のどれにするか。
        /// 初期値はHorizontalAlignment.Rightにする
        /// </summary>
        public HorizontalAlignment HAlign { get; set; } = HorizontalAlignment.Right;

        /// <summary>
        /// Holds a Type value and stays null until assigned.
        /// </summary>
        public Type UIType { get; set; }
    }

}
