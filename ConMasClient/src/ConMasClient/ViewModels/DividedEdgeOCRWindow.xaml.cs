/*
 * Backs a WPF dialog that configures how a barcode's text is divided into numbered parts, with one
 * grid row per part. The constructor loads an existing DivideSetting only when it holds more than
 * one part. After that, property setters drive the dialog: changing the split mode or delimiter
 * style runs SetEncodePanelDisplayControl to show or hide panels and columns, then SetInitData to
 * reset dependent values, then SetGridData to resize the row list. Numeric entries pass through
 * the base class's Validate, and a rejected value is not stored. The OK command runs three checks
 * in order and only then copies the rows back into DivideSetting and closes the window.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;

using LibConMas;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Service;

using ConMasClient.Common;

namespace ConMasClient.ViewModels
{
    /// <summary>
    /// View model for the whole dialog. Each grid row is a DividedEdgeOCRCondition held in
    /// DivideDataGrid.
    /// </summary>
    public class DividedEdgeOCRWindowViewModel : NotifyDataErrorInfoBaseClass, INotifyPropertyChanged, ConMasDesigner.Domain.Service.IWindowViewModel
    {
        /// <summary>
        /// All error messages in this class go through this delegate, so replacing it changes how
        /// errors are shown. OnInputErrorEvent tolerates it being null, but the check methods call
        /// it directly.
        /// </summary>
        public Action<string> MessageBoxShowError;

        private LanguageFile _la = new LanguageFile();

        /// <summary>
        /// These flags start false or null. The constructor's call to SetEncodePanelDisplayControl
        /// gives them their first real values.
        /// </summary>
        private bool _encodePanelIsEnabled = false;
        private Brush _encodePanelForeground = null;
        private bool _lengthPanelVisibility = false;
        private int? _minLength = null;
        private int? _maxLength = null;
        private ContainsGTIN _edgeOCRContainsGTIN = ContainsGTIN.No;
        private bool _edgeOCRcontainsGTINIsVisiblity = false;
        private bool _startByteVisibility = false;
        private bool _bytesVisibility = false;
        private bool _applicationIdVisibility = false;
        private bool _lengthVisibility = false;
        private bool _matchingByteMinVisibility = false;
        private bool _matchingByteMaxVisibility = false;
        private ReadingCategory _lblReadingCategory;


        /// <summary>
        /// Rows bound to the grid. The constructor may replace the whole collection; everywhere
        /// else it is cleared or resized in place. Its setter raises no change notification.
        /// </summary>
        public ObservableCollection<DividedEdgeOCRCondition> DivideDataGrid { get; set; } = new ObservableCollection<DividedEdgeOCRCondition>();


        /// <summary>
        /// Holds either the caller's own object, when one was loaded, or a fresh instance.
        /// SetDivideSetting writes into it on OK, so a loaded caller object is changed in place.
        /// </summary>
        public DivideSetting DivideSetting { get; set; } = new DivideSetting();

        private DoDoNot _barcodeDecomposition = DoDoNot.DoNot;
        private EncodingType? _divideEncodeSelection = EncodingType.Auto;

        /// <summary>
        /// The default of 2 is the lower bound of the ExRange on EdgeOCRDivideNumber. SetInitData
        /// restores it when splitting is turned off.
        /// </summary>
        private int _edgeOCRDivideNumber = 2;
        private DelimiterType? _delimiterTypeSelection = DelimiterType.Unformed;
        /// <summary>
        /// Starts true, and nothing in this class changes it.
        /// </summary>
        private bool _dividedNoVisibility = true;


        /// <summary>
        /// number is appended to the localized label to form LblNo. readingCategory is only stored
        /// for display.
        /// </summary>
        public DividedEdgeOCRWindowViewModel(DivideSetting divideInfos, int? matchingByteMin, int? matchingByteMax, int number, ReadingCategory readingCategory)
        {
            // Routes the base class's input error event to the message box handler before any
            // validating setter runs below.
            InputErrorEvent += OnInputErrorEvent;

            MessageBoxShowError = msg => MessageBox.Error(msg);

            // A setting with zero or one part opens the dialog in no-split mode. Every property
            // then keeps its default.
            if (divideInfos != null && divideInfos.TargetData.Count() > 1)
            {
                DivideSetting = divideInfos;
                // Because the field starts as DoNot, this assignment fires the setter: panels are
                // updated, the grid is cleared, and then refilled with EdgeOCRDivideNumber blank
                // rows. These rows are replaced at the end of this block.
                BarcodeDecomposition = DoDoNot.Do;
                DivideEncodeSelection = divideInfos.EncodeType;
                // If the stored count differs from 2, the setter validates it and resizes the grid
                // again. The grid contents are discarded below in any case.
                EdgeOCRDivideNumber = divideInfos.TargetData.Count();
                // A delimiter other than Unformed fires that setter too. It clears the grid and
                // resets GTIN, MinLength and MaxLength before the rows are rebuilt.
                DelimiterTypeSelection = divideInfos.DelimiterType;
                // Any value other than Yes, including null, is shown as No.
                EdgeOCRContainsGTIN = divideInfos.ContainsGTIN == ContainsGTIN.Yes ? ContainsGTIN.Yes : ContainsGTIN.No;

                // The grid is rebuilt from the stored parts rather than from the blank rows made
                // above, so stored values survive the resets fired by the earlier setters. Each
                // value passes through the row's validating setters. ApplicationId is mapped from
                // null to an empty string because that setter calls Equals on the incoming value.
                DivideDataGrid = new ObservableCollection<DividedEdgeOCRCondition>(
                    divideInfos.TargetData
                    .Select(c => new DividedEdgeOCRCondition(DelimiterTypeSelection)
                    {
                        DividedNo = c.DividedNo,
                        StartByte = c.StartByte,
                        Bytes = c.Bytes,
                        ApplicationId = c.ApplicationId ?? "",
                        Length = c.Length,
                        MatchingByteMin = c.MatchingByteMin,
                        MatchingByteMax = c.MatchingByteMax,
                    }));
            }

            // Assigned after the loading block on purpose: SetInitData, fired above, sets both to
            // null, and doing this earlier would lose the caller's values.
            MinLength = matchingByteMin;
            MaxLength = matchingByteMax;
            // Called unconditionally so the no-split path also gets its panel state. The loading
            // path has already called it once through the setters.
            SetEncodePanelDisplayControl();
            LblNo = _la.LblNo + number;
            LblReadingCategory = readingCategory;
        }


        /// <summary>
        /// Handler for the base class's InputErrorEvent, subscribed in the constructor. It shows
        /// the event's message through MessageBoxShowError, if that is set.
        /// </summary>
        void OnInputErrorEvent(object sender, InputErrorEventArgs e)
        {
            MessageBoxShowError?.Invoke(e.Message);
        }
        /// <summary>
        /// Stays false unless the OK command passes all three checks.
        /// </summary>
        public bool WindowResult { get; set; }

        public DoDoNot BarcodeDecomposition
        {
            get
            {
                return _barcodeDecomposition;
            }
            set
            {
                // The equality guard stops the nested setter calls inside SetInitData from
                // recursing indefinitely.
                if (!value.Equals(_barcodeDecomposition))
                {
                    _barcodeDecomposition = value;
                    OnPropertyChanged();
                    // Order matters. Panels are set first, SetInitData then resets values, and
                    // SetGridData last builds rows for the new mode. Turning splitting on
                    // therefore yields EdgeOCRDivideNumber blank rows numbered from 1, and turning
                    // it off leaves an empty grid.
                    SetEncodePanelDisplayControl();
                    SetInitData();
                    SetGridData();
                }
            }
        }


        public bool EncodePanelIsEnabled
        {
            get
            {
                return _encodePanelIsEnabled;
            }
            set
            {
                if (!value.Equals(_encodePanelIsEnabled))
                {
                    _encodePanelIsEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public Brush EncodePanelForeground
        {
            get
            {
                return _encodePanelForeground;
            }
            set
            {
                if (!value.Equals(_encodePanelForeground))
                {
                    _encodePanelForeground = value;
                    OnPropertyChanged();
                }
            }
        }

        public EncodingType? DivideEncodeSelection
        {
            get
            {
                return _divideEncodeSelection;
            }
            set
            {
                if (!value.Equals(_divideEncodeSelection))
                {
                    _divideEncodeSelection = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Accepted range is 2 to 300 parts.
        /// </summary>
        [ExRange(2, 300)]
        public int EdgeOCRDivideNumber
        {
            get
            {
                return _edgeOCRDivideNumber;
            }
            set
            {
                if (!value.Equals(_edgeOCRDivideNumber))
                {
                    // Validate is given the property name, and the property carries the ExRange
                    // attribute. When HasErrors is set afterwards, the value is dropped and the
                    // previous count stays in force.
                    Validate(value, "EdgeOCRDivideNumber");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(EdgeOCRDivideNumber));
                        return;
                    }
                    _edgeOCRDivideNumber = value;
                    OnPropertyChanged();
                    // Resizes the grid to the new count. Going from 3 to 5 appends rows numbered 4
                    // and 5; going from 5 to 2 removes rows 3 to 5 and keeps the entries in rows 1
                    // and 2.
                    SetGridData();
                }
            }
        }

        public DelimiterType? DelimiterTypeSelection
        {
            get
            {
                return _delimiterTypeSelection;
            }
            set
            {
                if (!value.Equals(_delimiterTypeSelection))
                {
                    // Rows are created with the delimiter type current at that moment. So a
                    // delimiter change goes through SetInitData, which clears the grid, and then
                    // SetGridData, which rebuilds it with rows of the new type.
                    _delimiterTypeSelection = value;
                    OnPropertyChanged();
                    SetEncodePanelDisplayControl(); // Display control of other items
                    SetInitData();
                    SetGridData();
                }
            }
        }


        public bool LengthPanelVisibility
        {
            get
            {
                return _lengthPanelVisibility;
            }
            set
            {
                if (!value.Equals(_lengthPanelVisibility))
                {
                    _lengthPanelVisibility = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// MinLength and MaxLength share the range 1 to 99999. CheckMinMaxValues compares them only
        /// when OK is pressed.
        /// </summary>
        [ExRange(1, 99999)]
        public int? MinLength
        {
            get
            {
                return _minLength;
            }
            set
            {
                if (!value.Equals(_minLength))
                {
                    // A rejected value leaves the previous one in place, just as with
                    // EdgeOCRDivideNumber.
                    Validate(value, "MinLength");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(MinLength));
                        return;
                    }
                    _minLength = value;
                    OnPropertyChanged();
                }
            }
        }

        [ExRange(1, 99999)]
        public int? MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                if (!value.Equals(_maxLength))
                {
                    Validate(value, "MaxLength");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(MaxLength));
                        return;
                    }
                    _maxLength = value;
                    OnPropertyChanged();
                }
            }
        }


        public ContainsGTIN EdgeOCRContainsGTIN
        {
            get
            {
                return _edgeOCRContainsGTIN;
            }
            set
            {
                if (!value.Equals(_edgeOCRContainsGTIN))
                {
                    _edgeOCRContainsGTIN = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Every branch of SetEncodePanelDisplayControl sets this to false.
        /// </summary>
        public bool EdgeOCRContainsGTINIsVisiblity
        {
            get
            {
                return _edgeOCRcontainsGTINIsVisiblity;
            }
            set
            {
                if (!value.Equals(_edgeOCRcontainsGTINIsVisiblity))
                {
                    _edgeOCRcontainsGTINIsVisiblity = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool DividedNoVisibility
        {
            get
            {
                return _dividedNoVisibility;
            }
            set
            {
                if (!value.Equals(_dividedNoVisibility))
                {
                    _dividedNoVisibility = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Per-column visibility flags for the grid. SetEncodePanelDisplayControl sets all six
        /// together for each mode and delimiter.
        /// </summary>
        public bool StartByteVisibility
        {
            get
            {
                return _startByteVisibility;
            }
            set
            {
                if (!value.Equals(_startByteVisibility))
                {
                    _startByteVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool BytesVisibility
        {
            get
            {
                return _bytesVisibility;
            }
            set
            {
                if (!value.Equals(_bytesVisibility))
                {
                    _bytesVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool ApplicationIdVisibility
        {
            get
            {
                return _applicationIdVisibility;
            }
            set
            {
                if (!value.Equals(_applicationIdVisibility))
                {
                    _applicationIdVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool LengthVisibility
        {
            get
            {
                return _lengthVisibility;
            }
            set
            {
                if (!value.Equals(_lengthVisibility))
                {
                    _lengthVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool MatchingByteMinVisibility
        {
            get
            {
                return _matchingByteMinVisibility;
            }
            set
            {
                if (!value.Equals(_matchingByteMinVisibility))
                {
                    _matchingByteMinVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool MatchingByteMaxVisibility
        {
            get
            {
                return _matchingByteMaxVisibility;
            }
            set
            {
                if (!value.Equals(_matchingByteMaxVisibility))
                {
                    _matchingByteMaxVisibility = value;
                    OnPropertyChanged();
                }
            }
        }


        public string TitleDividedEdgeOCRWindow => _la.TitleDividedEdgeOCRWindow;

        /// <summary>
        /// Fixed at construction: the localized label text followed directly by the number passed
        /// to the constructor, with no separator.
        /// </summary>
        public string LblNo { get; }

        public ReadingCategory LblReadingCategory
        {
            get
            {
                return _lblReadingCategory;
            }
            set
            {
                if (!value.Equals(_lblReadingCategory))
                {
                    _lblReadingCategory = value;
                    // Passes the name explicitly. The result is the same as the caller-member
                    // default the other setters rely on.
                    OnPropertyChanged(nameof(LblReadingCategory));
                }
            }
        }

        public string LblReadingCategoryTxt => _la.LblReadingCategoryTxt;

        public string LblBarcodeDecompositon => _la.LblBarcodeDecompositon;

        public string LblDo => _la.LblDo;

        public string LblDoNot => _la.LblDoNot;

        public string LblDivideEncode => _la.LblDivideEncode;

        public string LblEdgeOCRDivideNumber => _la.LblEdgeOCRDivideNumber;

        public string LblEdgeOCRDelimiterType => _la.LblEdgeOCRDelimiterType;

        public string LblReadableBarcode => _la.LblReadableBarcode;

        public string LblMinlength => _la.LblMinlength;

        public string LblMaxlength => _la.LblMaxlength;

        public string LblEdgeOCRContainsGTIN => _la.LblEdgeOCRContainsGTIN;

        public string Cancel => _la.MsgCancel;

        string _headerDividedNo;
        /// <summary>
        /// Every branch of SetEncodePanelDisplayControl sets this to the same localized header.
        /// </summary>
        public string HeaderDividedNo
        {
            get
            {
                return _headerDividedNo;
            }
            set
            {
                if (!value.Equals(_headerDividedNo))
                {
                    _headerDividedNo = value;
                    OnPropertyChanged();
                }
            }
        }

        public string HeaderStartByte => _la.HeaderStartByte;

        public string HeaderBytes => _la.HeaderBytes;

        public string HeaderApplicationId => _la.HeaderApplicationId;

        public string HeaderLength => _la.HeaderLength;

        public string HeaderMatchingByteMin => _la.HeaderMatchingByteMin;

        public string HeaderMatchingByteMax => _la.HeaderMatchingByteMax;

        object _selectedItem;
        /// <summary>
        /// Unlike most setters here, this one has no equality guard, so every assignment raises a
        /// change notification, even for the same value.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        int _selectedIndex;

        /// <summary>
        /// Also raises a notification on every assignment, with no equality check.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// A new command instance is built each time this property is read.
        /// </summary>
        public ICommand OK => new DelegateCommand()
        {
            ExecuteHandler = args =>
            {
                // The checks short-circuit in this order, so only the first failure shows a
                // message. After any failure the dialog stays open and nothing is written to
                // DivideSetting.
                if (!RequiredCheck() || !CheckMinMaxValues() || !CheckGridMinMaxValues())
                {
                    return;
                }
                // Set before the window closes so the caller can read the result afterwards.
                WindowResult = true;
                SetDivideSetting();
                ViewService.CloseWindow(args);
            }
        };

        /// <summary>
        /// Initial data is set when the barcode is deconstructed/not deconstructed.
        /// </summary>
        private void SetInitData()
        {
            // In split mode, every delimiter type gets the same reset: rows are dropped, GTIN
            // becomes No, and both length limits become null. SetGridData then refills the rows.
            if (BarcodeDecomposition == DoDoNot.Do)
            {
                switch (DelimiterTypeSelection)
                {
                    // Unformed
                    case DelimiterType.Unformed:
                        // Row entries are discarded, not carried over, whenever the delimiter or
                        // split mode changes.
                        DivideDataGrid.Clear(); // Initial data is minimal, any changes will not be maintained. 
                        EdgeOCRContainsGTIN = ContainsGTIN.No;
                        MinLength = null;
                        MaxLength = null;
                        break;
                    // with OCR delimiter, GS1 Type ECC200
                    case DelimiterType.WithoutOCRDelimiterEcc200:
                    // with indentifier
                    case DelimiterType.WithIndetifier:
                    // List of bytes
                    case DelimiterType.Bytes:
                    default:
                        DivideDataGrid.Clear(); // Initial data is minimal, any changes will not be maintained. 
                        EdgeOCRContainsGTIN = ContainsGTIN.No;
                        MinLength = null;
                        MaxLength = null;
                        break;
                }

            }
            else
            {
                // Restores every split option to its default. Each assignment goes through its
                // setter, which in turn calls SetGridData or SetInitData again. The equality
                // guards stop the chain once the values already match.
                DivideDataGrid.Clear(); // Initial data is minimal, any changes will not be maintained. 
                DivideEncodeSelection = EncodingType.Auto;
                // Reaches the EdgeOCRDivideNumber setter, whose SetGridData call clears the grid
                // again because the mode is DoNot.
                EdgeOCRDivideNumber = 2;
                DelimiterTypeSelection = DelimiterType.Unformed;
                EdgeOCRContainsGTIN = ContainsGTIN.No;
                MinLength = null;
                MaxLength = null;
            }
        }


        /// <summary>
        /// Rows are added or deleted, depending on the matching number of divisions.
        /// </summary>
        private void SetGridData(int value = 0)
        {
            // Rows are only added or removed at the end, so entries in the rows that remain are
            // kept.
            if (BarcodeDecomposition == DoDoNot.Do)
            {
                if (DivideDataGrid.Count < EdgeOCRDivideNumber)
                {
                    for (int i = 0, DiffCount = EdgeOCRDivideNumber - DivideDataGrid.Count; i < DiffCount; i++)
                    {
                        DividedEdgeOCRCondition condition = new DividedEdgeOCRCondition(DelimiterTypeSelection);
                        DivideDataGrid.Add(condition);

                        // Numbers each new row by its position. For example, growing from 2 rows
                        // to 4 gives the new rows DividedNo 3 and 4.
                        DivideDataGrid[DivideDataGrid.Count - 1].DividedNo = DivideDataGrid.Count;
                    }
                }
                else if (DivideDataGrid.Count > EdgeOCRDivideNumber)
                {
                    for (int i = 0, DiffCount = DivideDataGrid.Count - EdgeOCRDivideNumber; i < DiffCount; i++)
                    {
                        DivideDataGrid.RemoveAt(DivideDataGrid.Count - 1);
                    }
                }
            }
            else
            {
                DivideDataGrid.Clear();
            }
        }

        /// <summary>
        /// Displays panels according to delimiter format.
        /// </summary>
        private void SetEncodePanelDisplayControl()
        {
            // Split mode enables the encoding panel and shows it in black. No-split mode disables
            // it and greys it out.
            if (BarcodeDecomposition == DoDoNot.Do)
            {
                EncodePanelIsEnabled = true;
                EncodePanelForeground = Brushes.Black;

                switch (DelimiterTypeSelection)
                {
                    //List of bytes
                    case DelimiterType.Bytes:
                        {
                            // A list of bytes is split by position. Only the start-byte and
                            // byte-count columns are shown, together with the overall length
                            // panel.
                            LengthPanelVisibility = true;
                            EdgeOCRContainsGTINIsVisiblity = false;
                            HeaderDividedNo = _la.HeaderDividedNo;
                            StartByteVisibility = true;
                            BytesVisibility = true;
                            ApplicationIdVisibility = false;
                            LengthVisibility = false;
                            MatchingByteMinVisibility = false;
                            MatchingByteMaxVisibility = false;

                        }
                        break;
                    default:
                        {
                            // Every other delimiter type hides the length panel. It shows only the
                            // per-row minimum and maximum columns.
                            LengthPanelVisibility = false;
                            EdgeOCRContainsGTINIsVisiblity = false;
                            HeaderDividedNo = _la.HeaderDividedNo;
                            StartByteVisibility = false;
                            BytesVisibility = false;
                            ApplicationIdVisibility = false;
                            LengthVisibility = false;
                            MatchingByteMinVisibility = true;
                            MatchingByteMaxVisibility = true;
                        }
                        break;
                }
            }
            else
            {
                EncodePanelIsEnabled = false;
                EncodePanelForeground = Brushes.Gray;
                // In no-split mode only the overall length limits apply, so that panel is shown.
                LengthPanelVisibility = true;
                EdgeOCRContainsGTINIsVisiblity = false;
                HeaderDividedNo = _la.HeaderDividedNo;
                StartByteVisibility = false;
                BytesVisibility = false;
                ApplicationIdVisibility = false;
                LengthVisibility = false;
                MatchingByteMinVisibility = true;
                MatchingByteMaxVisibility = true;
            }
        }

        /// <summary>
        /// Copies the dialog state into DivideSetting. In both branches ContainsGTIN is written as
        /// null, whatever EdgeOCRContainsGTIN holds.
        /// </summary>
        private void SetDivideSetting()
        {
            if (BarcodeDecomposition == DoDoNot.Do)
            {
                DivideSetting.EncodeType = DivideEncodeSelection;
                DivideSetting.DelimiterType = DelimiterTypeSelection;
                DivideSetting.ContainsGTIN = null;

                // Existing TargetData entries are reused by index and overwritten; only missing
                // ones are created.
                for (int i = 0; i < DivideDataGrid.Count; i++)
                {
                    if (DivideSetting.TargetData.Count > i)
                    {
                        SetGridRow(i, DivideSetting.TargetData[i]);
                    }
                    else
                    {
                        DivideSetting.TargetData.Add(SetGridRow(i, new TargetData()));
                    }
                }
                // Trims stored parts the grid no longer has. For example, 4 stored parts and 2
                // rows overwrites entries 0 and 1 and removes entries 2 and 3.
                while (DivideSetting.TargetData.Count > DivideDataGrid.Count)
                {
                    DivideSetting.TargetData.RemoveAt(DivideSetting.TargetData.Count - 1);
                }
            }
            else
            {
                // No-split mode leaves DivideSetting with no encoding, no delimiter and no parts.
                DivideSetting.EncodeType = null;
                DivideSetting.DelimiterType = null;
                DivideSetting.ContainsGTIN = null;
                DivideSetting.TargetData.Clear();
            }
        }

        /// <summary>
        /// Copies all seven fields of row i, whatever the delimiter type. It returns the same
        /// instance it was given, so the result can be passed straight to Add.
        /// </summary>
        private TargetData SetGridRow(int i, TargetData gridRow)
        {
            gridRow.DividedNo = DivideDataGrid[i].DividedNo;
            gridRow.StartByte = DivideDataGrid[i].StartByte;
            gridRow.Bytes = DivideDataGrid[i].Bytes;
            gridRow.ApplicationId = DivideDataGrid[i].ApplicationId;
            gridRow.Length = DivideDataGrid[i].Length;
            gridRow.MatchingByteMin = DivideDataGrid[i].MatchingByteMin;
            gridRow.MatchingByteMax = DivideDataGrid[i].MatchingByteMax;
            return gridRow;
        }

        private bool CheckMinMaxValues()
        {
            // Runs only when both limits are set, and equal values pass. For example, MinLength 10
            // with MaxLength 5 fails; MinLength 5 with MaxLength 5 passes.
            if (MinLength != null && MaxLength != null && MaxLength < MinLength)
            {
                MessageBoxShowError(_la.EdgeOCRDividedMessage2);
                return false;
            }
            return true;

        }

        private bool CheckGridMinMaxValues()
        {
            // Only the listed delimiter types have their per-row ranges compared. Any other type
            // passes this check without it.
            switch (DelimiterTypeSelection)
            {
                // Unformed
                case DelimiterType.Unformed:
                // with OCR delimiter
                case DelimiterType.WithOCRDelimiter:
                // with OCR delimiter, GS1 Type ECC200
                case DelimiterType.WithoutOCRDelimiterEcc200:
                // with indentifier

                case DelimiterType.WithIndetifier:

                    // A row fails only when both its values are set and the maximum is below the
                    // minimum. For example, min 8 and max 3 fails, while min 8 with no max passes.
                    if (DivideDataGrid.Any(item => item.MatchingByteMin != null && item.MatchingByteMax != null && item.MatchingByteMax < item.MatchingByteMin))
                    {
                        MessageBoxShowError(_la.EdgeOCRDividedMessage3);
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Controls enterability of edits
        /// </summary>
        private bool RequiredCheck()
        {
            // Only a list of bytes in split mode has required row fields. Every other case passes.
            if (BarcodeDecomposition == DoDoNot.Do)
            {
                switch (DelimiterTypeSelection)
                {
                    // List of bytes
                    case DelimiterType.Bytes:
                        // Every row needs both a start byte and a byte count. An empty grid passes
                        // because All returns true for no items.
                        if (DivideDataGrid.All(item => item.StartByte != null && item.Bytes != null))
                        {
                            return true;
                        }
                        else
                        {
                            // The message is formatted with the two column headers, so the user
                            // sees which fields are required.
                            MessageBoxShowError(string.Format(_la.EdgeOCRDividedMessage1, _la.HeaderStartByte, _la.HeaderBytes));
                            return false;
                        }
                    default:
                        break;
                }
            }
            return true;
        }


        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }


    /// <summary>
    /// One row of the split grid, describing one numbered part. Its numeric fields validate
    /// themselves as they are set.
    /// </summary>
    public class DividedEdgeOCRCondition : NotifyDataErrorInfoBaseClass, INotifyPropertyChanged
    {
        /// <summary>
        /// Each row reports its own input errors through this delegate. By default it shows an
        /// error message box.
        /// </summary>
        public Action<string> MessageBoxShowError;

        public DividedEdgeOCRCondition(DelimiterType? delimiterType)
        {
            // Subscribed before any setter can run, so errors raised while the row is being
            // initialized are reported.
            InputErrorEvent += OnInputErrorEvent;

            MessageBoxShowError = msg => MessageBox.Error(msg);

            // Captured at construction. Rows are rebuilt rather than updated when the delimiter
            // changes.
            this._delimiterType = delimiterType;
        }
        void OnInputErrorEvent(object sender, InputErrorEventArgs e)
        {
            MessageBoxShowError?.Invoke(e.Message);
        }

        private DelimiterType? _delimiterType;

        private int? _dividedNo = null;
        private int? _startByte = null;
        private int? _bytes = null;
        private string _applicationId = null;
        private int? _length = null;
        private int? _matchingByteMin = null;
        private int? _matchingByteMax = null;


        public int? DividedNo
        {
            get
            {
                return _dividedNo;
            }
            set
            {
                if (!value.Equals(_dividedNo))
                {
                    // Validate is given the property name. When HasErrors is set afterwards, the
                    // value is dropped and the previous one kept.
                    Validate(value, "DividedNo");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(DividedNo));
                        return;
                    }
                    _dividedNo = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts at 0, unlike the other numeric fields, which start at 1.
        /// </summary>
        [ExRange(0, 99999)]
        public int? StartByte
        {
            get
            {
                return _startByte;
            }
            set
            {
                if (!value.Equals(_startByte))
                {
                    Validate(value, "StartByte");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(StartByte));
                        return;
                    }
                    _startByte = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The byte count must be at least 1, up to 99999.
        /// </summary>
        [ExRange(1, 99999)]
        public int? Bytes
        {
            get
            {
                return _bytes;
            }
            set
            {
                if (!value.Equals(_bytes))
                {
                    Validate(value, "Bytes");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(Bytes));
                        return;
                    }
                    _bytes = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ApplicationId
        {
            get
            {
                return _applicationId;
            }
            set
            {
                // Equals is called on the incoming value, which is why the view model maps null to
                // an empty string before assigning.
                if (!value.Equals(_applicationId))
                {
                    // The value is stored only when CheckApplicationId returns true. Otherwise the
                    // old value stays.
                    if (!CheckApplicationId(value))
                    {
                        return;
                    }
                    _applicationId = value;
                    OnPropertyChanged();
                }
            }
        }

        [ExRange(1, 99999)]
        public int? Length
        {
            get
            {
                return _length;
            }
            set
            {
                if (!value.Equals(_length))
                {
                    Validate(value, "Length");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(Length));
                        return;
                    }
                    _length = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// MatchingByteMin and MatchingByteMax are each range-checked here. Their order against
        /// each other is compared only by CheckGridMinMaxValues when OK is pressed.
        /// </summary>
        [ExRange(1, 99999)]
        public int? MatchingByteMin
        {
            get
            {
                return _matchingByteMin;
            }
            set
            {
                if (!value.Equals(_matchingByteMin))
                {
                    Validate(value, "MatchingByteMin");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(MatchingByteMin));
                        return;
                    }
                    _matchingByteMin = value;
                    OnPropertyChanged();
                }
            }
        }

        [ExRange(1, 99999)]
        public int? MatchingByteMax
        {
            get
            {
                return _matchingByteMax;
            }
            set
            {
                if (!value.Equals(_matchingByteMax))
                {
                    Validate(value, "MatchingByteMax");
                    if (HasErrors)
                    {
                        RaiseInputErrorEventResetErrors(nameof(MatchingByteMax));
                        return;
                    }
                    _matchingByteMax = value;
                    OnPropertyChanged();
                }
            }
        }


        private bool CheckApplicationId(string value = "")
        {
            return true;
        }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name, so the setters above pass no argument.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
