/*
 * Holds one row of evidence-photo item data for binding in a WPF view, raising PropertyChanged
 * when the sheet number, cluster index, cluster name or error flag changes. The import-error flag
 * drives EvidenceColor, so a type-mismatch error turns the row's evidence text from black to red.
 * No, AreaNo and ReadingConditionId are plain auto-properties and raise no notification when set.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LibConMas;
using System.Windows.Media;
using System.Windows;
using ConMasDesigner.Domain.ValueDefinitions;
using ConMasDesigner.Domain.Service;
using System.Windows.Controls;
using ConMasClient.Common;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Entities;

namespace ConMasClient.ViewModels
{
    public class EvidenceImageItemRow : INotifyPropertyChanged
    {
        public int No { get; set; }
        public int AreaNo { get; set; }

        public Guid ReadingConditionId { get; set; }

        private int? _evidenceImageSheetNo;
        public int? EvidenceImageSheetNo
        {
            get { return _evidenceImageSheetNo; }
            set
            {
                _evidenceImageSheetNo = value;
                OnPropertyChanged(nameof(EvidenceImageSheetNo));
            }
        }


        private int? _evidenceImageClusterIndex;
        public int? EvidenceImageClusterIndex
        {
            get { return _evidenceImageClusterIndex; }
            set
            {
                _evidenceImageClusterIndex = value;
                OnPropertyChanged(nameof(EvidenceImageClusterIndex));
            }
        }

        private string _evidenceImageClusterName;
        public string EvidenceImageClusterName
        {
            get { return _evidenceImageClusterName; }
            set
            {
                _evidenceImageClusterName = value;
                OnPropertyChanged(nameof(EvidenceImageClusterName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region 「証拠写真欄」のエラー結果反映

        /// <summary>
        /// Backing flag for the evidence type-mismatch error; it starts false, so a new row shows
        /// in black.
        /// </summary>
        bool _hasMismatchedTypeImportError_Evidence = false;

        /// <summary>
        /// Computed from the flag on every read and has no backing field. Its change is announced
        /// only by the HasMismatchedTypeImportError_Evidence setter.
        /// </summary>
        public Brush EvidenceColor
        {
            get
            {
                return HasMismatchedTypeImportError_Evidence ? Brushes.Red : Brushes.Black;
            }
        }

        public bool HasMismatchedTypeImportError_Evidence { 
            get { return _hasMismatchedTypeImportError_Evidence; } 
            set
            {
                // Notifications are raised only on a real change, so setting the same value twice
                // updates nothing. EvidenceColor is notified as well because a bound brush would
                // otherwise keep its old colour.
                if (!value.Equals(_hasMismatchedTypeImportError_Evidence))
                {
                    _hasMismatchedTypeImportError_Evidence = value;
                    OnPropertyChanged(nameof(HasMismatchedTypeImportError_Evidence));
                    OnPropertyChanged(nameof(EvidenceColor));
                }
            }
        }

        #endregion
    }
}
