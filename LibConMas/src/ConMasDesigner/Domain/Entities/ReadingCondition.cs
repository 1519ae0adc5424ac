/*
 * Presents one OCR reading area as an editable reading-condition row. Almost every property reads
 * and writes straight through to the wrapped Area, so edits land directly in that Area. A change
 * of ReadingCategory, seen through the row's own PropertyChanged event, resets the values that
 * depend on the category and notifies the dependent bindings. Rect gives an editable view of the
 * area's edges and is rebuilt whenever Area is replaced.
 */
using System.Windows;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.ValueDefinitions;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using System.Linq;
using Microsoft.Win32;
using LibConMas;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using System;


namespace ConMasDesigner.Domain.Entities
{
    public class ReadingCondition : ReadingConditionRow
    {
        private LanguageFile _la = CommonObjects.LanguageFile;

        /// <summary>
        /// The _area initializer runs before this body, so TargetName can already write Area.Name.
        /// The handler is attached only after ReadingCategory is set, so that first assignment
        /// cannot run OnReadingCategoryChanged, and the DivideSetting created here survives. Rect
        /// is built last, once Area is final, and starts at the default box.
        /// </summary>
        public ReadingCondition() : base()
        {
            RowType = ReadingConditionRowType.Normal;
            ID = Guid.NewGuid();
            TargetName = string.Empty;

            ReadingCategory = ReadingCategory.Default;

            DivideInfo = new DivideSetting();

            DateFormat = string.Empty;
            TimeFormat = string.Empty;
            PropertyChanged += ReadingCondition_PropertyChanged;
            SetUseDictionaryVisibility();
            _setRectDefault();
        }

        public ReadingCondition(Guid id) : this()
        {
            ID = id;
        }

        private void ReadingCondition_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ReadingCategory))
            {
                OnReadingCategoryChanged();
            }
        }

        // ReSharper disable once InconsistentNaming
        public Guid ID { get; set; }

        // Algorithmにおけるid属性に対応したID。

        public override int? DivideNo
        {
            // Always null for this row type, whatever the area's divide settings.
            get { return null; }
        }

        public override string TargetName
        {
            get
            {
                return Area.Name;
            }
            set
            {
                if (value != Area.Name)
                {
                    Area.Name = value;
                    OnPropertyChanged(nameof(TargetName));
                }
            }
        }

        /// <summary>
        /// Clears what belonged to the old category: the regex is replaced by the new category's
        /// one, DivideInfo becomes null (so DivideInfoString shows none), and both byte bounds are
        /// cleared. Dictionary use may be forced off before the bindings are told to refresh.
        /// </summary>
        public void OnReadingCategoryChanged()
        {
            Regexp = EdgeOCRMethods.GetRegExStringByCategory(ReadingCategory);

            if (DivideInfo != null)
            {
                DivideInfo = null;
            }

            MatchingByteMin = null;
            MatchingByteMax = null;


            SetUseDictionaryVisibility();

            OnPropertyChanged(nameof(DivideInfoString));
            OnPropertyChanged(nameof(AvailableDateTimeFormat));
            OnPropertyChanged(nameof(AvailableTimeFormat));
            OnPropertyChanged(nameof(AvailableDictionary));

            // Both formats are blanked first so that no format from the old category stays.
            // DateTime then takes the date format marked IsDefault, and Time takes the time format
            // marked IsDefault, or null when none is marked.
            DateFormat = string.Empty;
            TimeFormat = string.Empty;
            if (ReadingCategory == ReadingCategory.DateTime)
            {
                DateFormat = DateFormats.FirstOrDefault(df => df.IsDefault)?.Format;
            }
            if (ReadingCategory == ReadingCategory.Time)
            {
                TimeFormat = TimeFormats.FirstOrDefault(df => df.IsDefault)?.Format;
            }

            OnPropertyChanged(nameof(DateFormat));
            OnPropertyChanged(nameof(TimeFormat));
            OnPropertyChanged(nameof(DateFormats));
            OnPropertyChanged(nameof(TimeFormats));
            OnPropertyChanged(nameof(AvailableSetTimeDecision));
            OnPropertyChanged(nameof(AvailableDivide));
            OnPropertyChanged(nameof(HasDateDeterminationString));
            OnPropertyChanged(nameof(AvailableDateDetermination));
        }

        /// <summary>
        /// Regexp, MatchingByteMin and MatchingByteMax write through to Area and raise a change
        /// only when the value differs, so assigning the same value again notifies nothing.
        /// </summary>
        public string Regexp
        {
            get { return Area.Regexp; }
            set
            {
                if (Area.Regexp != value)
                {
                    Area.Regexp = value;
                    OnPropertyChanged(nameof(Regexp));
                }
            }
        }

        public int? MatchingByteMin
        {
            get { return Area.MatchingByteMin; }
            set
            {
                if (value != Area.MatchingByteMin)
                {
                    Area.MatchingByteMin = value;
                    OnPropertyChanged(nameof(MatchingByteMin));
                }
            }
        }

        public int? MatchingByteMax
        {
            get { return Area.MatchingByteMax; }
            set
            {
                if (value != Area.MatchingByteMax)
                {
                    Area.MatchingByteMax = value;
                    OnPropertyChanged(nameof(MatchingByteMax));
                }
            }
        }

        public DivideSetting DivideInfo
        {
            get
            {
                return Area.DivideValue;
            }
            set
            {
                // DivideSetting has no equality override, so this compares references. Assigning a
                // different instance with the same contents still notifies, and DivideInfoString
                // is refreshed with it.
                if (value != Area.DivideValue)
                {
                    Area.DivideValue = value;
                    OnPropertyChanged(nameof(DivideInfo));
                    OnPropertyChanged(nameof(DivideInfoString));
                }
            }
        }

        public string DivideInfoString
        {
            get
            {
                // Shows the can-be text only when a divide setting exists and has an encode type.
                // A null DivideInfo, or one without EncodeType, shows none.
                if (DivideInfo != null && DivideInfo.EncodeType != null)
                {
                    return CommonObjects.LanguageFile.EdgeOCRcanbe;
                }
                else
                {
                    return _la.EdgeOCRnone;
                }
            }
        }

        public override string DateTimeFormat
        {
            get { return Area.DateTimeFormat; }
            set
            {
                if (value != Area.DateTimeFormat)
                {
                    Area.DateTimeFormat = value;
                    OnPropertyChanged(nameof(DateTimeFormat));
                    // Also refreshes AvailableSetTimeDecision, which depends on the format.
                    OnPropertyChanged(nameof(AvailableSetTimeDecision));
                }
            }
        }

        public override UsingDictionary UseDictionary
        {
            get
            {
                return Area.UseDictionary;
            }
            set
            {
                // Unlike the other setters there is no equality check, so every assignment raises
                // a change.
                Area.UseDictionary = value;
                OnPropertyChanged(nameof(UseDictionary));
            }
        }

        public Visibility CheckBoxVisibility
        {
            get
            {
                if (EdgeOCRMethods.IsUseDictionaryTarget(ReadingCategory))
                {
                    return Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the check box's layout space, whereas UseDictionaryVisibility
                    // collapses it.
                    return Visibility.Hidden;
                }
            }
        }


        private Visibility _useDictionaryVisibility;
        public Visibility UseDictionaryVisibility
        {
            get { return _useDictionaryVisibility; }
            set
            {
                if (!value.Equals(_useDictionaryVisibility))
                {
                    _useDictionaryVisibility = value;
                    OnPropertyChanged(nameof(UseDictionaryVisibility));
                }
            }
        }
        /// <summary>
        /// Called on construction and on every category change. For a category that is not a
        /// dictionary target it also forces UseDictionary to NonUse, so a hidden option never stays
        /// switched on.
        /// </summary>
        private void SetUseDictionaryVisibility()
        {
            if (EdgeOCRMethods.IsUseDictionaryTarget(ReadingCategory))
            {
                UseDictionaryVisibility = Visibility.Visible;
            }
            else
            {
                UseDictionaryVisibility = Visibility.Collapsed;
                UseDictionary = UsingDictionary.NonUse;
            }
        }

        public override DateDetermination DateDetermination
        {
            get { return Area.DateDetermination; }
            set
            {
                // Always notifies, and also refreshes the two derived properties that depend on
                // the determination.
                Area.DateDetermination = value;
                OnPropertyChanged(nameof(DateDetermination));
                OnPropertyChanged(nameof(HasDateDetermination));
                OnPropertyChanged(nameof(HasDateDeterminationString));
            }
        }
        private Area _area = new Area();
        public override Area Area
        {
            get
            {
                return _area;
            }
            set
            {
                // Replacing the area rebuilds Rect so that it edits the new Area rather than the
                // old one. The new area's edges are kept, not reset to the default box.
                if (_area != value)
                {
                    _area = value;
                    _generateRectFromArea();
                    OnPropertyChanged(nameof(Area));
                }
            }
        }
        #region 窓矩形情報

        /// <summary>
        /// A live view over one Area: every read and write goes straight to its edges. If it is
        /// built without an area, any property access throws NullReferenceException.
        /// </summary>
        public class Rectangle
        {
            private Entities.EdgeOCRSettings.Area _area;

            public Rectangle(Entities.EdgeOCRSettings.Area area = null)
            {
                _area = area;
            }
            public double Left { get { return _area.Left; } set { _area.Left = value; } }
            public double Right { get { return _area.Right; } set { _area.Right = value; } }
            public double Top { get { return _area.Top; } set { _area.Top = value; } }
            public double Bottom { get { return _area.Bottom; } set { _area.Bottom = value; } }
            public int No
            {
                get
                {
                    return _area.AreaNo;
                }
            }
        }

        Rectangle _rect;
        public Rectangle Rect
        {
            get
            {
                return _rect;
            }
            set
            {
                _rect = value;
                OnPropertyChanged(nameof(Rect));
            }
        }

        private void _generateRectFromArea()
        {
            Rect = new Rectangle(Area);
        }
        #endregion
        private void _setRectDefault()
        {
            _generateRectFromArea();
            this.SetRectToDefaultPosition();
        }
        /// <summary>
        /// Writes into Area through Rect, giving a box 0.4 wide and 0.2 high centred at 0.5, 0.5.
        /// </summary>
        internal void SetRectToDefaultPosition()
        {
            Rect.Left = 0.3;
            Rect.Right = 0.7;
            Rect.Top = 0.4;
            Rect.Bottom = 0.6;
        }
    }
}
