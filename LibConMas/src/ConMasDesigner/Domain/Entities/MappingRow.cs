/*
 * Acts as one editable row of the mapping grid, tied to a reading condition by its Guid. Most
 * setters raise PropertyChanged only when the value actually changes. The import-error flags also
 * refresh the brush properties that colour the cluster and matching cells. CopyValue and the copy
 * constructor carry the mapping values between rows, and SetPreviousValue keeps old values under
 * their property names.
 */
using System.ComponentModel;
using System;
using LibConMas;
using System.Windows.Media;
using System.Windows;
using ConMasDesigner.Domain.Enums;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace ConMasDesigner.Domain.Entities
{
    public class MappingRow : INotifyPropertyChanged
    {
        /// <summary>
        /// ReadingConditionId has a private setter, so the constructors are the only place it is
        /// set.
        /// </summary>
        public MappingRow(Guid readingConditionId)
        {
            ReadingConditionId = readingConditionId;
        }
        /// <summary>
        /// CopyValue leaves ReadingConditionId alone, so the copy constructor sets it first. The
        /// import-error flags, NonTargetMatchingVisibility and PreviousValue are not copied and
        /// start at their defaults.
        /// </summary>
        public MappingRow(MappingRow another)
        {
            ReadingConditionId = another.ReadingConditionId;
            CopyValue(another, this);
        }
        /// <summary>
        /// 値をコピーするメソッド。
        /// </summary>
        public static void CopyValue(MappingRow from, MappingRow to)
        {
            // Writes through the target's setters, so each changed value raises PropertyChanged on
            // to. NameForMappingSetting raises even when unchanged, while No, DateFormat and
            // TimeFormat are plain properties and raise nothing.
            to.No = from.No;
            to.AreaNo = from.AreaNo;
            to.NameForMappingSetting = from.NameForMappingSetting;
            to.DividedNo = from.DividedNo;
            to.Category = from.Category;
            to.SheetNo = from.SheetNo;
            to.ClusterIndex = from.ClusterIndex;
            to.ClusterName = from.ClusterName;
            to.OutputColumnNo = from.OutputColumnNo;
            to.OutputColumnName = from.OutputColumnName;
            to.MatchingColumnNo = from.MatchingColumnNo;
            to.DuplicationJudgment = from.DuplicationJudgment;
            to.DateFormat = from.DateFormat;
            to.TimeFormat = from.TimeFormat;
        }
        private LanguageFile _la = new LanguageFile();
        public Guid ReadingConditionId { get; private set; }
        public int No { get; set; }

        private int _areaNo;
        public int AreaNo
        {
            get { return _areaNo; }
            set
            {
                // Value types compare by value, so assigning the current area number again raises
                // nothing.
                if (!value.Equals(_areaNo))
                {
                    _areaNo = value;
                    OnPropertyChanged(nameof(AreaNo));
                }
            }
        }

        private int? _dividedNo;
        public int? DividedNo
        {
            get { return _dividedNo; }
            set
            {
                // Nullable Equals treats two nulls as equal, so setting null over null raises
                // nothing.
                if (!_dividedNo.Equals(value))
                {
                    _dividedNo = value;
                    OnPropertyChanged(nameof(DividedNo));
                }
            }
        }

        public string DividedNoString
        {
            get
            {
                // A DividedNo of 3 reads "3"; a null one reads "-".
                if (DividedNo.HasValue == false)
                {
                    return "-";
                }
                return DividedNo.Value.ToString();
            }
        }

        private int? _sheetNo;
        public int? SheetNo
        {
            get { return _sheetNo; }
            set
            {
                if (value != _sheetNo)
                {
                    _sheetNo = value;
                    OnPropertyChanged(nameof(SheetNo));
                }
            }
        }
        private string _nameForMappingSetting;
        public string NameForMappingSetting
        {
            get
            {
                return _nameForMappingSetting;
            }
            set
            {
                // There is no equality check here, so every assignment, even of the same name,
                // raises a change.
                _nameForMappingSetting = value;
                OnPropertyChanged(nameof(NameForMappingSetting));
            }
        }

        private ReadingCategory _category;
        public ReadingCategory Category
        {
            get { return _category; }
            set
            {
                if (!value.Equals(_category))
                {
                    _category = value;
                    OnPropertyChanged(nameof(Category));
                }
            }
        }

        private int? _clusterIndex;
        public int? ClusterIndex
        {
            get { return _clusterIndex; }
            set
            {
                // ClusterIndex, MatchingColumnNo, OutputColumnNo and DuplicationJudgment call
                // Equals on the new value, which treats null and null as equal, so clearing a
                // number that is already empty raises nothing.
                if (!value.Equals(_clusterIndex))
                {
                    _clusterIndex = value;
                    OnPropertyChanged(nameof(ClusterIndex));
                }
            }
        }

        private string _clusterName;
        public string ClusterName
        {
            get { return _clusterName; }
            set
            {
                // Strings compare by value, so assigning an equal string built elsewhere raises
                // nothing.
                if (value != _clusterName)
                {
                    _clusterName = value;
                    OnPropertyChanged(nameof(ClusterName));
                }
            }
        }

        private bool _hasDuplicationImportError;
        /// <summary>
        /// Both import-error flags also raise ClusterColor, so the cluster cell repaints when
        /// either flag flips.
        /// </summary>
        public bool HasDupliccationImportError
        {
            get { return _hasDuplicationImportError; }
            set
            {
                if (!value.Equals(_hasDuplicationImportError))
                {
                    _hasDuplicationImportError = value;
                    OnPropertyChanged(nameof(HasDupliccationImportError));
                    OnPropertyChanged(nameof(ClusterColor));
                }
            }
        }

        private bool _hasMismatchedTypeImportError;
        public bool HasMismatchedTypeImportError
        {
            get { return _hasMismatchedTypeImportError; }
            set
            {
                if (!value.Equals(_hasMismatchedTypeImportError))
                {
                    _hasMismatchedTypeImportError = value;
                    OnPropertyChanged(nameof(HasMismatchedTypeImportError));
                    OnPropertyChanged(nameof(ClusterColor));
                }
            }
        }

        public Brush ClusterColor
        {
            get
            {
                // Red when either a duplication or a type mismatch was flagged on import, black
                // otherwise: true and false gives red, false and false gives black.
                if (HasDupliccationImportError || HasMismatchedTypeImportError)
                {
                    // Brushes.Red is a shared frozen brush, so rows do not each allocate their
                    // own.
                    return Brushes.Red;
                }
                return Brushes.Black;
            }
        }

        private int? _matchingColumnNo;
        public int? MatchingColumnNo
        {
            get { return _matchingColumnNo; }
            set
            {
                if (!value.Equals(_matchingColumnNo))
                {
                    _matchingColumnNo = value;
                    OnPropertyChanged(nameof(MatchingColumnNo));
                }
            }
        }


        private Visibility _nonTargetMatchingVisibility;
        public Visibility NonTargetMatchingVisibility
        {
            get { return _nonTargetMatchingVisibility; }
            set
            {
                if (!value.Equals(_nonTargetMatchingVisibility))
                {
                    _nonTargetMatchingVisibility = value;
                    OnPropertyChanged(nameof(NonTargetMatchingVisibility));
                }
            }
        }

        private bool _hasMatchingColumnImportError;
        public bool HasMatchingColumnImportError
        {
            get { return _hasMatchingColumnImportError; }
            set
            {
                if (!value.Equals(_hasMatchingColumnImportError))
                {
                    _hasMatchingColumnImportError = value;
                    OnPropertyChanged(nameof(HasMatchingColumnImportError));
                    // MatchingColumnNoColor depends only on this flag, so it is refreshed here.
                    OnPropertyChanged(nameof(MatchingColumnNoColor));
                }
            }
        }

        public Brush MatchingColumnNoColor
        {
            get
            {
                if (HasMatchingColumnImportError)
                {
                    return Brushes.Red;
                }
                return Brushes.Black;
            }
        }

        private int? _outputColumnNo;
        public int? OutputColumnNo
        {
            get { return _outputColumnNo; }
            set
            {
                if (!value.Equals(_outputColumnNo))
                {
                    _outputColumnNo = value;
                    OnPropertyChanged(nameof(OutputColumnNo));
                }
            }
        }

        private string _outputColumnName;
        public string OutputColumnName
        {
            get { return _outputColumnName; }
            set
            {
                if (value != _outputColumnName)
                {
                    _outputColumnName = value;
                    OnPropertyChanged(nameof(OutputColumnName));
                }
            }
        }

        public string DateTimeFormat
        {
            get
            {
                // Both empty or null gives null. If one is empty, the other is returned alone, so
                // a date "yyyy/MM/dd" with no time gives "yyyy/MM/dd". When both are set they are
                // joined by Environment.NewLine, which is CR LF on Windows, so the text shows on
                // two lines.
                if ((string.IsNullOrEmpty(DateFormat)) && (string.IsNullOrEmpty(TimeFormat)))
                {
                    return null;
                }
                if ((string.IsNullOrEmpty(DateFormat)) || (string.IsNullOrEmpty(TimeFormat)))
                {
                    return DateFormat + TimeFormat;
                }
                return DateFormat + Environment.NewLine + TimeFormat;
            }
        }
        /// <summary>
        /// Plain properties: changing them raises no notification, either for themselves or for
        /// DateTimeFormat.
        /// </summary>
        public string DateFormat { get; set; }
        public string TimeFormat { get; set; }

        private DuplicationJudgment _duplicationJudgment;
        public DuplicationJudgment DuplicationJudgment
        {
            get { return _duplicationJudgment; }
            set
            {
                if (!value.Equals(_duplicationJudgment))
                {
                    _duplicationJudgment = value;
                    OnPropertyChanged(nameof(DuplicationJudgment));
                }
            }
        }
        public bool PropertyChangedHandlerSet = false;
        /// <summary>
        /// Keyed by property name. Add throws ArgumentException if the same name is recorded twice
        /// without the earlier entry being removed.
        /// </summary>
        public Dictionary<string, object> PreviousValue = new Dictionary<string, object>();
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 変更前の値を記録する
        /// </summary>
        public void SetPreviousValue(object value, [CallerMemberName] string name = null)
        {
            // CallerMemberName fills name with the calling member, so a setter that calls
            // SetPreviousValue(oldValue) stores the value under its own property name.
            PreviousValue.Add(name, value);
        }
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            // The null-conditional call skips raising when nothing is subscribed. With
            // CallerMemberName a setter could leave out the name, though the setters here pass
            // nameof explicitly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
