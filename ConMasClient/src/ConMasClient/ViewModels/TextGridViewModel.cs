/*
 * Holds the cells of a text grid together with its row and column counts for binding. The three
 * properties are plain auto-properties that never call OnPropertyChanged, so a bound view sees
 * only the values present when it reads them. Cells is an IEnumerable of TextGridCell, and nothing
 * here checks it against RowCount and ColumnCount.
 */
using ConMasDesigner.Domain.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ConMasClient.ViewModels
{
    /// <summary>
    /// テキストグリッドのビューモデル
    /// </summary>
    public class TextGridViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// セルデータの一覧
        /// </summary>
        public IEnumerable<TextGridCell> Cells { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public Int32 RowCount { get; set; }

        /// <summary>
        /// 列数
        /// </summary>
        public Int32 ColumnCount { get; set; }

        /// <summary>
        /// PropertyChanged相当
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged
        /// </summary>
        /// <param name="name"></param>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
