/*
 * Represents one row of the reading target grid, with notifications for binding. The row combines
 * a reading area with a target name, a division number, dictionary use, date and time formats and
 * a date check. The date and time formats are stored as one DateTimeFormat string. DateFormat and
 * TimeFormat reparse that string on every read and recombine it on every write, using candidate
 * format lists chosen by ReadingCategory. Button availability is also derived from
 * ReadingCategory. Button clicks and time format validation go out through events for the view to
 * handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.ValueDefinitions;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// 読取対象設定情報の個別帳票のデータグリッドの1行を表現する。
    /// バーコードの場合は縦列のうちに書いてあるバーコード用の議事情報（文字とデータマトリクス）
    /// も含める
    /// </summary>
    public class ReadingConditionRow : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Virtual so subclasses can use it; derived rows set Parent or Component in their
        /// constructors.
        /// </summary>
        public virtual ReadingConditionRowType RowType { get; set; }

        public bool IsNormalRow { get { return RowType == ReadingConditionRowType.Normal; } }
        public bool IsComponetRow { get { return RowType == ReadingConditionRowType.Component; } }

        /// <summary>
        /// AreaNo and ReadingCategory read and write through it, so it must be non-null before
        /// either is used.
        /// </summary>
        public virtual Area Area { get; set; }

        public virtual int AreaNo
        {
            get { return Area.AreaNo; }
            set
            {
                if (!value.Equals(Area.AreaNo))
                {
                    Area.AreaNo = value;
                    OnPropertyChanged(nameof(AreaNo));
                }
            }
        }

        public virtual int? DivideNo { get; set; }
        /// <summary>
        /// Shows "-" when DivideNo is null, otherwise the number, for example "2".
        /// </summary>
        public string DivideNoString { get { return DivideNo.HasValue ? DivideNo.ToString() : "-"; } }

        public virtual string TargetName { get; set; }

        public virtual ReadingCategory ReadingCategory
        {
            get { return Area.ReadingCategory; }
            set
            {
                if (value != Area.ReadingCategory)
                {
                    Area.ReadingCategory = value;
                    OnPropertyChanged(nameof(ReadingCategory));
                }
            }
        }

        public virtual UsingDictionary UseDictionary { get; set; }

        private bool _dictionarySelected;
        /// <summary>
        /// Always notifies. Setting false also forces UseDictionary to NonUse and announces that;
        /// setting true leaves UseDictionary as it was.
        /// </summary>
        public bool DictionarySelected
        {
            get
            {
                return _dictionarySelected;
            }
            set
            {
                _dictionarySelected = value;
                OnPropertyChanged(nameof(DictionarySelected));
                if (!_dictionarySelected)
                {
                    UseDictionary = UsingDictionary.NonUse;
                    OnPropertyChanged(nameof(UseDictionary));
                }
            }
        }


        private string _dateformat;
        public string DateFormat
        {
            // Reparsing on each read keeps _dateformat in line with a DateTimeFormat that may have
            // been set directly or stored elsewhere by a subclass.
            get
            {
                // 外から値を変更されている可能性があるので最新化。
                SplitDateTime(DateTimeFormat);
                return _dateformat;
            }
            set
            {
                if (value != _dateformat)
                {
                    // A date check only makes sense with a date part, so clearing the date format
                    // clears it.
                    if(string.IsNullOrEmpty(value))
                    {
                        // 値の設定がない場合は時刻補正設定をクリアする。
                        DateDetermination = null;
                    }
                    _dateformat = value;
                    // Joins the date part and the cached time part with one space; Trim drops the
                    // space when either part is empty.
                    DateTimeFormat = (_dateformat + " " + _timeformat).Trim();
                    OnPropertyChanged(nameof(DateFormat));
                    // The time check button, its setting label and the date check availability all
                    // depend on the date format, so each is announced.
                    OnPropertyChanged(nameof(AvailableSetTimeDecision));
                    OnPropertyChanged(nameof(HasDateDeterminationString));
                    OnPropertyChanged(nameof(AvailableDateDetermination));
                }
            }
        }



        /// <summary>
        /// Starts empty rather than null. Overridden by component rows to store the value in target
        /// data.
        /// </summary>
        public virtual string DateTimeFormat
        {
            get; set;
        } = string.Empty;

        public FormatsDefinition DateFormatInfo { get; set; }
        public FormatsDefinition TimeFormatInfo { get; set; }
        public bool AvailableDateDetermination
        {
            // False whenever no date format info is attached.
            get { return DateFormatInfo?.AvailableDateDetermination ?? false; }
        }


        /// <summary>
        /// 日付書式情報と時刻書式情報を取り出す。
        /// </summary>
        /// <param name="value"></param>
        public void SplitDateTime(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _dateformat = string.Empty;
                _timeformat = string.Empty;
                return;
            }
            // The candidate lists depend on ReadingCategory; for categories with empty lists
            // nothing matches.
            var df = DateFormats.FirstOrDefault(f => !string.IsNullOrEmpty(f.Format) && value.StartsWith(f.Format));
            if (df != null)
            {
                _dateformat = df.Format;
                value = value.Substring(_dateformat.Length).Trim();
            }
            else
            {
                _dateformat = string.Empty;
            }
            var tf = TimeFormats.FirstOrDefault(f => value == f.Format);
            if (tf != null)
            {
                _timeformat = tf.Format;
            }
            else
            {
                _timeformat = string.Empty;
            }
        }

        /// <summary>
        /// 時刻書式
        /// "HH:mm:ss"となる。
        /// </summary>
        private string _timeformat;
        public string TimeFormat
        {
            get
            {
                // 外から値を変更されている可能性があるので最新化。
                SplitDateTime(DateTimeFormat);
                return _timeformat;
            }
            set
            {
                if (value != _timeformat)
                {
                    // 時刻書式が変更されたときに、すでに日付判定が設定されていて、
                    // 設定と一致していない場合は日付判定の設定を解除する。
                    if (HasDateDetermination)
                    {
                        // A conflict arises when the date check range is Date and the time is
                        // being cleared, or the range is Time and a time is being set.
                        if (((DateDetermination.RangeTimeUnit == TimeUnit.Date) && string.IsNullOrEmpty(value))
                            || ((DateDetermination.RangeTimeUnit == TimeUnit.Time) && !string.IsNullOrEmpty(value)))
                        {
                            // IsOK starts false, so with no subscriber, or a subscriber that does
                            // not approve, the change is rolled back.
                            var args = _makeRowValuesValidateArgs(value);
                            RowValuesValidate?.Invoke(this, args);
                            if (args.IsOK)
                            {
                                DateDetermination = null;
                            }
                            else
                            {
                                string oldValue = _timeformat;

                                // The new value is still applied below straight away. This task
                                // puts the old value back later: on the UI context when one
                                // exists, otherwise on the thread pool.
                                new Task(() =>
                                {
                                    _timeformat = oldValue;
                                    // DataGridの値を更新するあたりが原因で更新されないため、
                                    UpdateDateTimeFormat();
                                    OnPropertyChanged(nameof(TimeFormat));
                                }).Start(System.Threading.SynchronizationContext.Current != null ?
                                                 (TaskScheduler.FromCurrentSynchronizationContext() ?? TaskScheduler.Default) :
                                                 TaskScheduler.Default);
                            }
                        }
                    }

                    // Reached in every branch, including the one where the rollback task has been
                    // scheduled.
                    _timeformat = value;
                    UpdateDateTimeFormat();
                    OnPropertyChanged(nameof(TimeFormat));
                }
            }
        }

        /// <summary>
        /// TimeFormat,DateFormatのフィールドでのみ更新が行われているので、
        /// DateTimeFormatへの更新が必要。
        /// </summary>
        private void UpdateDateTimeFormat()
        {
            // Same joining rule as the DateFormat setter: one space between the parts, trimmed
            // when either is empty.
            DateTimeFormat = (_dateformat + " " + _timeformat).Trim();
        }

        /// <summary>
        /// The value argument is not used; only PropertyName is filled, and IsOK stays false.
        /// </summary>
        private RowValuesValidateEventArgs _makeRowValuesValidateArgs(string value)
        {
            var args = new RowValuesValidateEventArgs
            {
                PropertyName = nameof(TimeFormat)
            };
            return args;
        }

        /// <summary>
        /// 時刻判定のオブジェクト。
        /// </summary>
        public virtual DateDetermination DateDetermination { get; set; }

        /// <summary>
        /// 時刻判定が設定されているかどうか。
        /// </summary>
        public virtual bool HasDateDetermination { get { return DateDetermination != null; } }
        /// <summary>
        /// 時刻判定が設定されているかどうか、文字列により返す。
        /// </summary>
        public string HasDateDeterminationString
        {
            get
            {
                // Availability is checked before existence, so an unavailable row shows "-" even
                // if a date check object is still attached.
                if (!AvailableSetTimeDecision) { return "-"; }
                if (!HasDateDetermination) { return CommonResource.WithoutSetting; }
                return CommonResource.WithSetting;
            }
        }


        #region Dictionaries

        /// <summary>
        /// A shared empty sequence returned by DateFormats and TimeFormats for categories with no
        /// candidates.
        /// </summary>
        public static IEnumerable<FormatsDefinition> EmptyFormatsArray = new FormatsDefinition[0];

        #endregion


        /// <summary>
        /// 日付/時刻書式ボタン表示・非表示判定
        /// </summary>
        public virtual bool AvailableDateTimeFormat
        {
            // DateTime categories and every barcode category offer the date/time format button.
            get { return ReadingCategory == ReadingCategory.DateTime || EdgeOCRMethods.IsBarcode(ReadingCategory); }
        }
        /// <summary>
        /// 時刻書式ボタン表示・非表示判定
        /// </summary>
        public virtual bool AvailableTimeFormat
        {
            get { return ReadingCategory == ReadingCategory.Time ||
                    ReadingCategory == ReadingCategory.DateTime ||
                    EdgeOCRMethods.IsBarcode(ReadingCategory); }
        }

        /// <summary>
        /// 日付の書式の候補取得
        /// </summary>
        public IEnumerable<FormatsDefinition> DateFormats
        {
            get
            {
                // DateTime uses the plain date list, barcodes use the list that includes an
                // unspecified option, and every other category gets the empty list.
                return ReadingCategory == ReadingCategory.DateTime ?
                    FormatsDefinition.DateFormats :
                    EdgeOCRMethods.IsBarcode(ReadingCategory) ?
                        FormatsDefinition.DateFormatsWithUnspecified :
                        EmptyFormatsArray;
            }
        }
        /// <summary>
        /// 時刻の書式の候補取得
        /// </summary>
        public IEnumerable<FormatsDefinition> TimeFormats
        {
            get
            {
                // Time uses the plain time list; barcodes and DateTime use the list with an
                // unspecified option.
                return ReadingCategory == ReadingCategory.Time ? FormatsDefinition.TimeFormats :
                    EdgeOCRMethods.IsBarcode(ReadingCategory) ||
                        ReadingCategory == ReadingCategory.DateTime ?
                    FormatsDefinition.TimeFormatsWithUnspecified :
                    EmptyFormatsArray;
            }
        }

        /// <summary>
        /// 辞書使用ボタンの表示・非表示判定
        /// </summary>
        public virtual bool AvailableDictionary
        {
            get { return EdgeOCRMethods.IsUseDictionaryTarget(ReadingCategory); }
        }

        /// <summary>
        /// 時刻判定ボタンのAvailable
        /// </summary>
        public virtual bool AvailableSetTimeDecision
        {
            // && binds tighter than ||, so DateTime is always available, while a barcode needs a
            // non-empty DateFormat, which is reparsed on this read.
            get { return ReadingCategory == ReadingCategory.DateTime ||
                        EdgeOCRMethods.IsBarcode(ReadingCategory) && !string.IsNullOrEmpty(DateFormat); }
        }

        /// <summary>
        /// 分割ボタンのAvailable
        /// </summary>
        public virtual bool AvailableDivide
        {
            // Only barcode categories can be divided in the base row.
            get { return EdgeOCRMethods.IsBarcode(ReadingCategory); }
        }

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string name = null)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region ICommands


        public event System.EventHandler<RowButtonClickEventArgs> RowButtonClick;

        /// <summary>
        /// 分割ボタンのクリックに対するデリゲートオブジェクト
        /// </summary>
        public System.Windows.Input.ICommand SetDivideInfo
        {
            // A new DelegateCommand is made on every read. Its parameter is passed on as Owner,
            // and CommandName tells handlers which button was pressed.
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = (object args) =>
                    {
                        RowButtonClickEventArgs arg = new RowButtonClickEventArgs{ CommandName = nameof(SetDivideInfo), Owner = args };
                        RowButtonClick?.Invoke(this, arg);
                    }
                };
            }
        }

        /// <summary>
        /// 時刻補正を修正する。
        /// ビューに対してタブの切り替えを依頼する
        /// </summary>
        public System.Windows.Input.ICommand OpenTimeDecisionSetting
        {
            // Same pattern as SetDivideInfo; handlers tell the two commands apart by CommandName.
            get
            {
                return new DelegateCommand
                {
                    ExecuteHandler = ( object args) =>
                    {
                        RowButtonClickEventArgs arg = new RowButtonClickEventArgs { CommandName = nameof(OpenTimeDecisionSetting), Owner = args };
                        RowButtonClick?.Invoke(this, arg);
                    }
                };
            }
        }

        #endregion

        /// <summary>
        /// 値が変わった時のイベント。
        /// 値の妥当性を判定する処理結果を返すと、変更を取り消すかどうかを判定する。
        /// </summary>
        public event EventHandler<RowValuesValidateEventArgs> RowValuesValidate;
    }

    /// <summary>
    /// The Object property is never filled by the commands in this row.
    /// </summary>
    public class RowButtonClickEventArgs : EventArgs
    {
        public string CommandName { get; set; }
        public object Object { get; set; }
        public object Owner { get; set; }
    }

    /// <summary>
    /// IsOK defaults to false, which callers treat as rejecting the change.
    /// </summary>
    public class RowValuesValidateEventArgs : EventArgs
    {
        public string PropertyName { get; set; }
        public bool IsOK { get; set; }
    }
}
